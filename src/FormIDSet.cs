/*
 * A modal dialog that takes a user name and licence ID and checks the pair with ClassID.chkID. A
 * rejected pair leaves the dialog open with a message. An accepted pair is copied into Form1's
 * static fields and written to LaserDraw.ini in the program's startup folder before the dialog
 * closes with OK. Cancel closes it through the button's own DialogResult.
 */
using System;
using System.Windows.Forms;

namespace LaserDraw
{
	/// <summary>
	/// ライセンス登録
	/// </summary>
	public partial class FormIDSet : Form
	{
		private System.Windows.Forms.Label labelName;
		private System.Windows.Forms.TextBox textBoxName;
		private System.Windows.Forms.Label labelID;
		private System.Windows.Forms.TextBox textBoxID;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;
		private System.ComponentModel.IContainer components = null;

		public FormIDSet()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The name and ID are checked with ClassID.chkID as FormMein_Load checks the stored pair.
		/// Only a pair that passes is kept and written under [Set]; otherwise the dialog stays open.
		/// </summary>
		private void buttonOK_Click(object sender, EventArgs e)
		{
			if (!ClassID.chkID(textBoxName.Text, textBoxID.Text))
			{
				MessageBox.Show("ライセンスIDが違います");
				return;
			}
			Form1.userName = textBoxName.Text;
			Form1.userID = textBoxID.Text;
			// The fields and flag are set before the ini write, so they hold the new pair even if
			// writing the file fails.
			Form1.SherUserFlag = true;

			//iniファイル書込み
			IniFile Myini = new IniFile();
			Myini.fileOpen(Application.StartupPath + "\\LaserDraw.ini");
			Myini.WriteString("Set", "Name", Form1.userName);
			Myini.WriteString("Set", "ID", Form1.userID);
			Myini.UpdataFile(Application.StartupPath + "\\LaserDraw.ini");
			Myini.fileClose();

			// buttonOK has no DialogResult of its own, unlike buttonCancel, so this assignment is
			// what closes the dialog with OK.
			this.DialogResult = DialogResult.OK;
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
			textBoxName = new System.Windows.Forms.TextBox();
			labelID = new System.Windows.Forms.Label();
			textBoxID = new System.Windows.Forms.TextBox();
			buttonOK = new System.Windows.Forms.Button();
			buttonCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// labelName
			// 
			labelName.AutoSize = true;
			labelName.Location = new System.Drawing.Point(12, 19);
			labelName.Name = "labelName";
			labelName.Size = new System.Drawing.Size(53, 12);
			labelName.TabIndex = 0;
			labelName.Text = "ユーザー名";
			// 
			// textBoxName
			// 
			textBoxName.Location = new System.Drawing.Point(90, 16);
			textBoxName.Name = "textBoxName";
			textBoxName.Size = new System.Drawing.Size(200, 19);
			textBoxName.TabIndex = 1;
			// 
			// labelID
			// 
			labelID.AutoSize = true;
			labelID.Location = new System.Drawing.Point(12, 50);
			labelID.Name = "labelID";
			labelID.Size = new System.Drawing.Size(69, 12);
			labelID.TabIndex = 2;
			labelID.Text = "ライセンスID";
			// 
			// textBoxID
			// 
			textBoxID.Location = new System.Drawing.Point(90, 47);
			textBoxID.Name = "textBoxID";
			textBoxID.Size = new System.Drawing.Size(200, 19);
			textBoxID.TabIndex = 3;
			// 
			// buttonOK
			// 
			buttonOK.Location = new System.Drawing.Point(134, 82);
			buttonOK.Name = "buttonOK";
			buttonOK.Size = new System.Drawing.Size(75, 23);
			buttonOK.TabIndex = 4;
			buttonOK.Text = "OK";
			buttonOK.UseVisualStyleBackColor = true;
			buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonCancel
			// 
			buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			buttonCancel.Location = new System.Drawing.Point(215, 82);
			buttonCancel.Name = "buttonCancel";
			buttonCancel.Size = new System.Drawing.Size(75, 23);
			buttonCancel.TabIndex = 5;
			buttonCancel.Text = "キャンセル";
			buttonCancel.UseVisualStyleBackColor = true;
			// 
			// FormIDSet
			// 
			this.AcceptButton = buttonOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = buttonCancel;
			this.ClientSize = new System.Drawing.Size(304, 119);
			this.Controls.Add(buttonCancel);
			this.Controls.Add(buttonOK);
			this.Controls.Add(textBoxID);
			this.Controls.Add(labelID);
			this.Controls.Add(textBoxName);
			this.Controls.Add(labelName);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormIDSet";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "ライセンス登録";
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
	}
}
