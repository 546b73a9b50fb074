/*
 * A dialog that turns typed text, in a chosen installed font and height in millimetres, into
 * closed outlines of straight CAD records appended to Form1.CadData. setMojiCadData builds each
 * character's outlines from a flattened GraphicsPath laid out at a 100-unit em size. It scales
 * them to the height, shifts them to the origin and sets winding and RL. It also updates
 * Form1.GrpCount, TextWidth and TextHeight.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace LaserDraw
{
	/// <summary>
	/// 文字挿入ダイアログ。OK で文字の輪郭を直線に分割して Form1.CadData に追加する
	/// </summary>
	public class FormOutLineText : Form
	{
		private Label label1;
		private Label label2;
		private Label label3;
		private TextBox textBoxMoji;
		private ComboBox comboBoxFont;
		private TextBox textBoxHeight;
		private Button buttonOK;
		private Button buttonCancel;

		public FormOutLineText()
		{
			InitializeComponent();
			foreach (FontFamily ff in FontFamily.Families) comboBoxFont.Items.Add(ff.Name);
			// FindStringExact gives -1 when the form's font is not listed, and Math.Max turns that
			// into the first entry.
			comboBoxFont.SelectedIndex = Math.Max(0, comboBoxFont.FindStringExact(this.Font.FontFamily.Name));
		}

		private void InitializeComponent()
		{
			label1 = new System.Windows.Forms.Label();
			label2 = new System.Windows.Forms.Label();
			label3 = new System.Windows.Forms.Label();
			textBoxMoji = new System.Windows.Forms.TextBox();
			comboBoxFont = new System.Windows.Forms.ComboBox();
			textBoxHeight = new System.Windows.Forms.TextBox();
			buttonOK = new System.Windows.Forms.Button();
			buttonCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			label1.AutoSize = true;
			label1.Location = new System.Drawing.Point(12, 15);
			label1.Name = "label1";
			label1.Text = "文字";
			// 
			// textBoxMoji
			// 
			textBoxMoji.Location = new System.Drawing.Point(90, 12);
			textBoxMoji.Name = "textBoxMoji";
			textBoxMoji.Size = new System.Drawing.Size(220, 19);
			textBoxMoji.TabIndex = 0;
			// 
			// label2
			// 
			label2.AutoSize = true;
			label2.Location = new System.Drawing.Point(12, 44);
			label2.Name = "label2";
			label2.Text = "フォント";
			// 
			// comboBoxFont
			// 
			comboBoxFont.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			comboBoxFont.Location = new System.Drawing.Point(90, 41);
			comboBoxFont.Name = "comboBoxFont";
			comboBoxFont.Size = new System.Drawing.Size(220, 20);
			comboBoxFont.TabIndex = 1;
			// 
			// label3
			// 
			label3.AutoSize = true;
			label3.Location = new System.Drawing.Point(12, 73);
			label3.Name = "label3";
			label3.Text = "文字高さ(mm)";
			// 
			// textBoxHeight
			// 
			textBoxHeight.ImeMode = System.Windows.Forms.ImeMode.Off;
			textBoxHeight.Location = new System.Drawing.Point(90, 70);
			textBoxHeight.Name = "textBoxHeight";
			textBoxHeight.Size = new System.Drawing.Size(60, 19);
			textBoxHeight.TabIndex = 2;
			textBoxHeight.Text = "10";
			// 
			// buttonOK
			// 
			buttonOK.Location = new System.Drawing.Point(130, 104);
			buttonOK.Name = "buttonOK";
			buttonOK.Size = new System.Drawing.Size(85, 28);
			buttonOK.TabIndex = 3;
			buttonOK.Text = "OK";
			buttonOK.UseVisualStyleBackColor = true;
			buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonCancel
			// 
			buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			buttonCancel.Location = new System.Drawing.Point(225, 104);
			buttonCancel.Name = "buttonCancel";
			buttonCancel.Size = new System.Drawing.Size(85, 28);
			buttonCancel.TabIndex = 4;
			buttonCancel.Text = "キャンセル";
			buttonCancel.UseVisualStyleBackColor = true;
			// 
			// FormOutLineText
			// 
			this.AcceptButton = buttonOK;
			this.CancelButton = buttonCancel;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(324, 144);
			this.Controls.Add(label1);
			this.Controls.Add(textBoxMoji);
			this.Controls.Add(label2);
			this.Controls.Add(comboBoxFont);
			this.Controls.Add(label3);
			this.Controls.Add(textBoxHeight);
			this.Controls.Add(buttonOK);
			this.Controls.Add(buttonCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormOutLineText";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "文字挿入";
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		void buttonOK_Click(object sender, System.EventArgs e)
		{
			float h;
			try
			{
				// Convert.ToSingle throws on empty or non-numeric text, which the catch reports.
				h = Convert.ToSingle(textBoxHeight.Text);
			}
			catch
			{
				MessageBox.Show("入力数値が不正です");
				return;
			}
			// Because of short-circuiting, setMojiCadData is not called when h is zero or
			// negative; both cases share one message.
			if (h <= 0 || setMojiCadData(textBoxMoji.Text, comboBoxFont.Text, h) == 0)
			{
				MessageBox.Show("文字が入力されていません");
				return;
			}
			this.DialogResult = DialogResult.OK;
		}

		/// <summary>
		/// 文字列を輪郭の直線(Patern 1)にして Form1.CadData に追加し、追加したレコード数を返す。
		/// 新しい Grp を1つ、No は文字の位置。座標は mm、Y 上向きで (0,0)-(TextWidth,TextHeight) に置く。
		/// 外形は時計回り、穴は反時計回りにそろえ、RL は cadLoopChkAdd と同じく getRLchk で決める
		/// </summary>
		public static int setMojiCadData(string moji, string fontName, float height)
		{
			// 文字ごとの輪郭: 先頭から i+1 文字の図形のうち、i 文字までに無かった分が i 文字目
			ArrayList figs = new ArrayList();
			ArrayList figNo = new ArrayList();
			// k maps 100-unit font coordinates to mm, e.g. a height of 10 gives k = 0.1.
			double k = height / 100.0, area = 0;
			float minX = float.MaxValue, minY = float.MaxValue, maxX = float.MinValue, maxY = float.MinValue;
			using (FontFamily ff = new FontFamily(fontName))
			{
				for (int i = 0; i < moji.Length; i++)
				{
					GraphicsPath gp = new GraphicsPath();
					// Laying out the whole prefix keeps each character at its place in the full
					// string. Figures already collected (n < figNo.Count) are skipped, so only the
					// new character's outlines are kept.
					gp.AddString(moji.Substring(0, i + 1), ff, (int)FontStyle.Regular, 100f, new PointF(0, 0), StringFormat.GenericTypographic);
					// A flatness of 2/height font units is always 0.02 mm after scaling by k =
					// height/100.
					gp.Flatten(new Matrix(), 2f / height);
					PointF[] pts = gp.PointCount > 0 ? gp.PathPoints : new PointF[0];
					byte[] ty = gp.PointCount > 0 ? gp.PathTypes : new byte[0];
					gp.Dispose();
					int n = 0;
					ArrayList f = null;
					for (int j = 0; j < pts.Length; j++)
					{
						// A type value of 0 under the PathTypeMask bits marks the start of a new
						// figure.
						if ((ty[j] & 7) == 0)
						{
							f = (n++ < figNo.Count) ? null : new ArrayList();
							if (f != null) figs.Add(f);
						}
						if (f == null) continue;
						// Y is negated so the outlines point upward.
						PointF p = new PointF(pts[j].X, -pts[j].Y);
						if (f.Count > 0 && near(p, (PointF)f[f.Count - 1])) continue;
						f.Add(p);
						minX = Math.Min(minX, p.X); maxX = Math.Max(maxX, p.X);
						minY = Math.Min(minY, p.Y); maxY = Math.Max(maxY, p.Y);
					}
					while (figNo.Count < figs.Count) figNo.Add(i);
				}
			}
			for (int i = 0; i < figs.Count; i++)
			{
				ArrayList f = (ArrayList)figs[i];
				// A closing point that repeats the first is dropped, because the edge loop below
				// closes the outline anyway.
				if (f.Count > 1 && near((PointF)f[0], (PointF)f[f.Count - 1])) f.RemoveAt(f.Count - 1);
				for (int j = 0; j < f.Count; j++)
				{
					PointF p = (PointF)f[j], q = (PointF)f[(j + 1) % f.Count];
					// The shoelace sum over all outlines gives one signed area whose sign decides
					// the reversal below.
					area += (double)p.X * q.Y - (double)q.X * p.Y;
				}
			}
			int cnt = 0;
			uint grp = Form1.GrpCount + 1;
			for (int i = 0; i < figs.Count; i++)
			{
				ArrayList f = (ArrayList)figs[i];
				if (f.Count < 3) continue;
				// 外形が反時計回りのフォント(CFF)は全輪郭を逆向きにする
				if (area > 0) f.Reverse();
				ArrayList lines = new ArrayList();
				for (int j = 0; j < f.Count; j++)
				{
					PointF p = (PointF)f[j], q = (PointF)f[(j + 1) % f.Count];
					lines.Add(new MojiCadRecord(grp, (int)figNo[i], 1, 0, (p.X - minX) * k, (p.Y - minY) * k,
						(q.X - minX) * k, (q.Y - minY) * k, 0, 0, 0, true, j == 0));
				}
				byte rl = ClassCad.getRLchk(lines) ? (byte)3 : (byte)2;
				foreach (MojiCadRecord r in lines)
				{
					MojiCadRecord d = r;
					d.RL = rl;
					Form1.CadData.Add(d);
					cnt++;
				}
			}
			// With nothing added, GrpCount and the text size keep their old values.
			if (cnt == 0) return 0;
			Form1.GrpCount = grp;
			Form1.TextWidth = (float)((maxX - minX) * k);
			Form1.TextHeight = (float)((maxY - minY) * k);
			return cnt;
		}

		static bool near(PointF a, PointF b)
		{
			return Math.Abs(a.X - b.X) + Math.Abs(a.Y - b.Y) < 0.001f;
		}
	}
}
