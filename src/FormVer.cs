/*
 * An about dialog that shows the program name and the executing assembly's version, filled in
 * after the designer layout. OK closes it through its DialogResult.
 */
using System;
using System.Reflection;
using System.Windows.Forms;

namespace LaserDraw
{
	/// <summary>
	/// バージョン情報
	/// </summary>
	public partial class FormVer : Form
	{
		private System.Windows.Forms.Label labelName;
		private System.Windows.Forms.Label labelVersion;
		private System.Windows.Forms.Button buttonOK;
		private System.ComponentModel.IContainer components = null;

		public FormVer()
		{
			InitializeComponent();
			// Version.ToString gives all four parts, e.g. 1.2.0.0.
			labelVersion.Text = "バージョン " + Assembly.GetExecutingAssembly().GetName().Version.ToString();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

#region Windows フォーム デザイナで生成されたコード
		private void InitializeComponent()
		{
			labelName = new System.Windows.Forms.Label();
			labelVersion = new System.Windows.Forms.Label();
			buttonOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// labelName
			// 
			labelName.AutoSize = true;
			labelName.Location = new System.Drawing.Point(24, 20);
			labelName.Name = "labelName";
			labelName.Size = new System.Drawing.Size(60, 12);
			labelName.TabIndex = 0;
			labelName.Text = "LaserDraw";
			// 
			// labelVersion
			// 
			labelVersion.AutoSize = true;
			labelVersion.Location = new System.Drawing.Point(24, 44);
			labelVersion.Name = "labelVersion";
			labelVersion.Size = new System.Drawing.Size(60, 12);
			labelVersion.TabIndex = 1;
			labelVersion.Text = "バージョン";
			// 
			// buttonOK
			// 
			buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			buttonOK.Location = new System.Drawing.Point(152, 76);
			buttonOK.Name = "buttonOK";
			buttonOK.Size = new System.Drawing.Size(75, 23);
			buttonOK.TabIndex = 2;
			buttonOK.Text = "OK";
			buttonOK.UseVisualStyleBackColor = true;
			// 
			// FormVer
			// 
			this.AcceptButton = buttonOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(244, 113);
			this.Controls.Add(buttonOK);
			this.Controls.Add(labelVersion);
			this.Controls.Add(labelName);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormVer";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "バージョン情報";
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
	}
}
