/*
 * Keeps the main window's settings and drives the shape editor and toolpath conversion. On load,
 * settings are read from LaserDraw.ini next to the executable, and on close they are written back.
 * The selected tab sets selectMode ('I', 'M' or 'C'), which decides which converted data the save
 * buttons need. In the shape editor, toolSubFlag holds the current tool state across mouse events
 * and tool buttons. The mouse handlers select, drag, resize or delete the records in CadData,
 * using pstartX/pstartY as the pick point. cadMarkAllSub rebuilds CadData as chains of records
 * whose ends meet.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using LaserDraw;

namespace LaserDraw
{
	public partial class Form1 : System.Windows.Forms.Form
	{

		#region メインフォーム 

		void FormMein_Load(object sender, System.EventArgs e)
		{

			pictureBox1.Dock = DockStyle.Fill;
			panelNcPath.Dock = DockStyle.Fill;
			// The message panel with 中止 is added after pictureBox1, which would hide it.
			panelMsg.BringToFront();

			labelImageSize.Text = "";
			scanCOMPorts();

			try
			{
				//iniファイル読込み
				IniFile Myini = new IniFile();
				// Any exception while reading, including a bad SelectedIndex from the file, skips
				// the remaining keys and shows one message; controls set before the failure keep
				// their values.
				Myini.fileOpen(Application.StartupPath + "\\LaserDraw.ini");

				userName  = Myini.ReadString("Set", "Name", "");
				string id = Myini.ReadString("Set", "ID", "");
				// The license check decides whether NC saving is enabled and whether the license
				// menu item stays visible.
				SherUserFlag = ClassID.chkID(userName, id);

				if (SherUserFlag)   //シリアル番号チェック
				{
					buttonNcSave.Enabled = true;
					ライセンス登録ToolStripMenuItem.Visible = false;
				}
				else
				{
					buttonNcSave.Enabled = false;
				}

				comboBoxGenten.SelectedIndex     = Myini.ReadInt("Set", "OrignPoint", 0);
				
				textBoxFeed.Text                 = Myini.ReadString("Set", "Feed",      "100");
                textBoxLaserMein.Text            = Myini.ReadString("Set", "LaserMein", "");
				textBoxLaserOn.Text              = Myini.ReadString("Set", "LaserOn",   "G00A-0.1");
                textBoxLaserOff.Text             = Myini.ReadString("Set", "LaserOff",  "G00A0");				
				textBoxKakutyousi.Text           = Myini.ReadString("Set", "Kakutyousi", "txt");
                checkBoxDoubleBuffa.Checked      = Myini.ReadBool("Set", "DoubleBuffa", false);	
				// The OpenGL double-buffer flag is taken from the checkbox after it has been
				// loaded, so the two start out equal.
				OpenGLDoubleBufferFlag           = checkBoxDoubleBuffa.Checked;

				textBoxIX.Text                   = Myini.ReadString("Image", "SizeX",   "100");
				textBoxIY.Text                   = Myini.ReadString("Image", "SizeY",   "100");				
				textBoxPitX.Text                 = Myini.ReadString("Image", "PitX",     "0.5") ;
				textBoxPitY.Text                 = Myini.ReadString("Image", "PitY",       "1") ;
				checkBoxInvertFlag.Checked       = Myini.ReadBool("Image", "InvertFlag", false);
				textBoxPowerCode1.Text           = Myini.ReadString("Image", "PowerCode1",  "A");
				textBoxPowerCode2.Text           = Myini.ReadString("Image", "PowerCode2",  "255");
				textBoxPowerCode3.Text           = Myini.ReadString("Image", "PowerCode3",  "1");
				checkBoxPro.Checked              = Myini.ReadBool("Image", "ProFlag", true);
				checkBoxAllPath.Checked          = Myini.ReadBool("Image", "AllPath", false);

				comboBoxWaku.SelectedIndex       = Myini.ReadInt("Moji",  "WakuIndex",   0);
				textBoxMX.Text                   = Myini.ReadString("Moji", "SizeX",   "100");
				textBoxMY.Text                   = Myini.ReadString("Moji", "SizeY",    "80");
				textBoxCR.Text                   = Myini.ReadString("Moji", "CR",       "10");
				comboBoxWaku.SelectedIndex       = Myini.ReadInt("Moji",  "WakuIndex",   0);
				comboBoxCutType.SelectedIndex    = Myini.ReadInt("Moji",  "CutPatern",   0);
				textBoxGridPit.Text              = Myini.ReadString("Moji", "GridPit", "0");
				textBoxXYPit.Text                = Myini.ReadString("Moji", "XYPit",  "1");
				checkBoxWakuChk.Checked          = Myini.ReadBool("Moji", "WakuOutFlag", true);
				comboBoxSeido.SelectedIndex      = Myini.ReadInt("Moji",  "Seido",       1);

				textBoxCX.Text                   = Myini.ReadString("Cad",  "Cx",       "100");
				textBoxCY.Text                   = Myini.ReadString("Cad",  "Cy",       "100");

				cmbCOMPort.Text                  = Myini.ReadString("Serial", "port",    "COM1");
				textBoxPPitX.Text                = Myini.ReadString("Serial", "pitX",    "0.01");
				textBoxPPitY.Text                = Myini.ReadString("Serial", "pitY",    "0.01");
				textBoxMinFeed.Text              = Myini.ReadString("Serial", "minFeed", "100");
				// The status bar shows the minimum feed with an F prefix, e.g. "F100" with the
				// default value.
				statusBarFeed.Text               = "F" + textBoxMinFeed.Text;
				textBoxMaxFeed.Text              = Myini.ReadString("Serial", "G00Feed", "5000");
				textBoxAccel.Text                = Myini.ReadString("Serial", "accel",    "100");
				textBoxTolerance.Text            = Myini.ReadString("Serial", "tplerance", "0.05");
				textBoxHomeFeed.Text             = Myini.ReadString("Serial", "homeFeed", "200");
				radioButtonHomePX.Checked        = Myini.ReadBool("Serial", "homeX", true);
				radioButtonHomePY.Checked        = Myini.ReadBool("Serial", "homeY", true);
				radioButtonUNO.Checked           = Myini.ReadBool("Serial", "controller", true);

				checkBoxOP1.Checked              = Myini.ReadBool("Serial", "joystickOp1", false);
				checkBoxOP2.Checked              = Myini.ReadBool("Serial", "joystickOp2", false);
				checkBoxOP3.Checked              = Myini.ReadBool("Serial", "joystickOp3", false);

				// The stored tab index selects the starting tab, and the SelectedIndexChanged
				// handler then sets selectMode to match.
				tabControl1.SelectedIndex        = Myini.ReadInt("Mein", "TabIndex",    0);
				toolStripMenuItemFile0.Text      = Myini.ReadString("Menu", "No0",  "");
				toolStripMenuItemFile1.Text      = Myini.ReadString("Menu", "No1",  "");
				toolStripMenuItemFile2.Text      = Myini.ReadString("Menu", "No2",  "");
				toolStripMenuItemFile3.Text      = Myini.ReadString("Menu", "No3",  "");
				toolStripMenuItemFile4.Text      = Myini.ReadString("Menu", "No4",  "");

				Myini.fileClose();
			}
			catch
			{
				MessageBox.Show("設定読み込みでエラーがありました。設定項目を確認してください。");
			}

		}

		void FormMein_FormClosing(object sender, FormClosingEventArgs e)
		{
			// While the serial port is open, the open button's handler runs before settings are
			// saved.
			if (serialPort1.IsOpen) btnOpen_Click(sender, e);

			//iniファイル書込み
			IniFile Myini = new IniFile();
			Myini.fileOpen(Application.StartupPath + "\\LaserDraw.ini");

			//アクティブタブの記録
			if (selectMode == 'I') Myini.WriteInt("Mein", "TabIndex",  0);
			else if (selectMode == 'M') Myini.WriteInt("Mein", "TabIndex", 1);
			else if (selectMode == 'C') Myini.WriteInt("Mein", "TabIndex", 2);

			Myini.WriteInt("Moji",  "WakuIndex",  comboBoxWaku.SelectedIndex);

			Myini.WriteString("Image", "SizeX", textBoxIX.Text);
			Myini.WriteString("Image", "SizeY", textBoxIY.Text);
			Myini.WriteString("Image", "PitX", textBoxPitX.Text);
			Myini.WriteString("Image", "PitY", textBoxPitY.Text);
			Myini.WriteBool("Image", "InvertFlag", checkBoxInvertFlag.Checked);
			Myini.WriteString("Image", "PowerCode1", textBoxPowerCode1.Text);
			Myini.WriteString("Image", "PowerCode2", textBoxPowerCode2.Text);
			Myini.WriteString("Image", "PowerCode3", textBoxPowerCode3.Text);
			Myini.WriteBool("Image", "ProFlag", checkBoxPro.Checked);
			Myini.WriteBool("Image", "AllPath", checkBoxAllPath.Checked);

			Myini.WriteInt("Set",   "OrignPoint", comboBoxGenten.SelectedIndex);
			Myini.WriteString("Set", "Feed",      textBoxFeed.Text);
			Myini.WriteString("Set", "LaserMein", textBoxLaserMein.Text);
			Myini.WriteString("Set", "LaserOn",   textBoxLaserOn.Text);
            Myini.WriteString("Set", "LaserOff", textBoxLaserOff.Text);
			Myini.WriteString("Set", "Kakutyousi", textBoxKakutyousi.Text);
			Myini.WriteBool("Set", "DoubleBuffa", checkBoxDoubleBuffa.Checked);

			Myini.WriteString("Moji", "SizeX", textBoxMX.Text);
			Myini.WriteString("Moji", "SizeY", textBoxMY.Text);
			Myini.WriteString("Moji", "CR", textBoxCR.Text);
			Myini.WriteInt("Moji", "WakuIndex", comboBoxWaku.SelectedIndex);
			Myini.WriteInt("Moji", "CutPatern", comboBoxCutType.SelectedIndex);
			Myini.WriteString("Moji", "GridPit", textBoxGridPit.Text);
			Myini.WriteString("Moji", "XYPit", textBoxXYPit.Text);
			Myini.WriteBool("Moji", "WakuOutFlag", checkBoxWakuChk.Checked);
			Myini.WriteInt("Moji", "Seido", comboBoxSeido.SelectedIndex);

			Myini.WriteString("Cad", "Cx", textBoxCX.Text);
			Myini.WriteString("Cad", "Cy", textBoxCY.Text);

			Myini.WriteString("Serial", "port",     cmbCOMPort.Text);
			Myini.WriteString("Serial", "pitX",     textBoxPPitX.Text);
			Myini.WriteString("Serial", "pitY",     textBoxPPitY.Text);
			Myini.WriteString("Serial", "minFeed",  textBoxMinFeed.Text);
			Myini.WriteString("Serial", "G00Feed",  textBoxMaxFeed.Text);
			Myini.WriteString("Serial", "accel",    textBoxAccel.Text);
			Myini.WriteString("Serial", "tplerance", textBoxTolerance.Text);
			Myini.WriteString("Serial", "homeFeed", textBoxHomeFeed.Text);
			Myini.WriteBool("Serial",   "homeX",    radioButtonHomePX.Checked);
			Myini.WriteBool("Serial",   "homeY",    radioButtonHomePY.Checked);
			Myini.WriteBool("Serial",   "controller", radioButtonUNO.Checked);

			Myini.WriteBool("Serial", "joystickOp1", checkBoxOP1.Checked);
			Myini.WriteBool("Serial", "joystickOp2", checkBoxOP2.Checked);
			Myini.WriteBool("Serial", "joystickOp3", checkBoxOP3.Checked);

			Myini.WriteString("Menu", "No0",  toolStripMenuItemFile0.Text);
			Myini.WriteString("Menu", "No1",  toolStripMenuItemFile1.Text);
			Myini.WriteString("Menu", "No2",  toolStripMenuItemFile2.Text);
			Myini.WriteString("Menu", "No3",  toolStripMenuItemFile3.Text);
			Myini.WriteString("Menu", "No4",  toolStripMenuItemFile4.Text);

			// The values are only in memory until UpdataFile writes them to the same path.
			Myini.UpdataFile(Application.StartupPath + "\\LaserDraw.ini");
			Myini.fileClose();
		}

		void FormMein_Resize(object sender, System.EventArgs e)
		{
			// Tabs 3 and 4 show the toolpath panel, which is cleared and redrawn at the new size;
			// the text and CAD tabs only refit their canvas.
			if (tabControl1.SelectedIndex == 3 || tabControl1.SelectedIndex == 4)
			{
				ViewClear();
				ViewSet();
				Draw();
			}
			else if (selectMode == 'M' || selectMode == 'C') setCanvas(1);

		}

		void buttonNCSave_Click(object sender, System.EventArgs e)
		{
			// Each clause only matters in its own mode. For example, in mode 'M' with ncData empty
			// the second clause fails and the message is shown; in mode 'I' only lineData is
			// checked.
			if ((selectMode != 'I' || lineData.Count >= 1) &&
				(selectMode != 'M' || ClassNc.ncData.Count >= 1) &&
				(selectMode != 'C' || ClassNc.ncData.Count >= 1)) saveFileSub();
			else MessageBox.Show("変換が実行されていません");
		}

		void buttonNcSave2_Click(object sender, System.EventArgs e)
		{
			if ((selectMode != 'I' || lineData.Count >= 1) &&
				(selectMode != 'M' || ClassNc.ncData.Count >= 1) &&
				(selectMode != 'C' || ClassNc.ncData.Count >= 1))
			{
				// After saving, the view moves to tab 4.
				saveFileSub2();
				tabControl1.SelectedIndex = 4;
				labelNcSet(0, true);
			}
			else MessageBox.Show("変換が実行されていません");
		}

		void tabControl1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			labelCadMsg.Visible = false;
			listBox1.Visible = false;

			// Moving to an input tab for a different mode than before throws away ncData, because
			// it was converted for the old mode; the message tells the user.
			if (tabControl1.SelectedIndex == 0)
			{
				if (selectMode != 'I' && ClassNc.ncData.Count > 0)
				{
					MessageBox.Show("タブの切替により、以前の変換済データは無効になりました");
					ClassNc.ncData.Clear();   
				}
				selectMode = 'I';
				setTextToViewMax();
				pictureBox1.Image = OrignalImage;
			}
			else if (tabControl1.SelectedIndex == 1)
			{
				if (selectMode != 'M' && ClassNc.ncData.Count > 0)
				{
					MessageBox.Show("タブの切替により、以前の変換済データは無効になりました");
					ClassNc.ncData.Clear();   
				}
				selectMode = 'M';
				setTextToViewMax();
				wakuLineSet();
			}
			else if (tabControl1.SelectedIndex == 2)
			{
				if (selectMode != 'C' && ClassNc.ncData.Count > 0)
				{
					MessageBox.Show("タブの切替により、以前の変換済データは無効になりました");
					ClassNc.ncData.Clear();   
				}
				selectMode = 'C';
				setTextToViewMax();
				cadEriaSet(false);
				if (checkBoxListView.Checked) listBox1.Visible = true;
			}
			// pictureBox1 and panelNcPath both fill the form, so only one of them is shown at a
			// time.
			if (tabControl1.SelectedIndex == 3 || tabControl1.SelectedIndex == 4)
			{
				panelNcPath.Visible = true;
				pictureBox1.Visible = false;
			}
			else
			{
				panelNcPath.Visible = false;
				pictureBox1.Visible = true;
			}
		}

		void textBox1_TextChanged(object sender, System.EventArgs e)
		{
		}

		private bool NcSaveSubText()
		{
			return false;
		}

		/// <summary>
		/// Leaving a tool state clears the selection, and leaving resize (21) or its panel state
		/// (4) also hides the resize panel. Only states 0, 1, 20 and 21 highlight a button; any
		/// other value leaves all four black.
		/// </summary>
		void setToolButton(byte value)
		{
			if (toolSubFlag > 0)
			{
				cadChkClear();
				if (toolSubFlag == 21 || toolSubFlag == 4) panelKakudai.Visible = false;
			}

			toolSubFlag = value;
			toolStripButtonCancel.Checked = false;
			toolStripButtonMove.Checked = false;
			toolStripButtonSize.Checked = false;
			toolStripButtonDel.Checked = false;

			toolStripButtonCancel.ForeColor = Color.Black;
			toolStripButtonMove.ForeColor = Color.Black;
			toolStripButtonSize.ForeColor = Color.Black;
			toolStripButtonDel.ForeColor = Color.Black;

			if (value == 0)
			{
				toolStripButtonCancel.Checked = true;
				toolStripButtonCancel.ForeColor = Color.Blue;
			}
			else if (value == 1)
			{
				toolStripButtonMove.Checked = true;
				toolStripButtonMove.ForeColor = Color.Blue;
			}
			else if (value == 20)
			{
				toolStripButtonDel.Checked = true;
				toolStripButtonDel.ForeColor = Color.Blue;
			}
			else if (value == 21)
			{
				toolStripButtonSize.Checked = true;
				toolStripButtonSize.ForeColor = Color.Blue;
			}

			// The hint label is hidden only when no tool is active.
			if (value == 0) labelCadMsg.Visible = false;
			else labelCadMsg.Visible = true;   
		}

		void buttonAdd_Click(object sender, System.EventArgs e)
		{
			FormOutLineText win2 = new FormOutLineText();
			win2.ShowDialog();

			if (win2.DialogResult == DialogResult.OK)
			{
				// The pick point starts at the center of the text size, so the drag that follows
				// is measured from there.
				pstartX  = TextWidth / 2f;
				pstartY  = TextHeight / 2f;
				// Setting the flag to 0 first makes setToolButton skip cadChkClear, so the
				// existing selection flags are kept; state 3 then makes mouse moves drag them.
				toolSubFlag = 0;
				setToolButton(1);
				toolSubFlag = 3;
				labelCadMsg.Text = "ドラッグ＆クリックで移動 +[Shift]=水平";
			}
			win2.Dispose();
		}

		void buttonWakuSet_Click_1(object sender, System.EventArgs e)
		{
			setToolButton(0);
			cadChkClear();
			wakuLineSet();
		}

		void pictureBox1_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// The press position is stored before any tool check.
			mmsX = e.X;
			mmsY = e.Y;

			if (toolSubFlag > 0)
			{
				// A right click cancels the current tool. In state 3, a placed text that was not
				// dropped is deleted without asking.
				if (e.Button == MouseButtons.Right)
				{
					if (toolSubFlag == 3) cadDeleteSub(false);
					setToolButton(0);
					cadChkClear();
					return;
				}
				float x, y;
				int n;

				if (toolSubFlag == 30)
				{
					// States 30 and 31 mark or unmark the shape under the pointer and keep the
					// tool active; a miss (n < 0) does nothing.
					ClassCad.getCadZahyou(out x, out y, e.X, e.Y);
					n = ClassCad.lineTest(x, y);
					if (n >= 0) cadMarkSub(n);
					return;
				}
				else if (toolSubFlag == 31)
				{
					ClassCad.getCadZahyou(out x, out y, e.X, e.Y);
					n = ClassCad.lineTest(x, y);
					if (n >= 0) cadMarkNotSub(n);
					return;
				}
				else if (toolSubFlag == 32)
				{
					ClassCad.getCadZahyou(out x, out y, e.X, e.Y);
					pstartX = x;
					pstartY = y;
					// State 32 checks every record, so the following drag moves the whole drawing
					// from this pick point.
					for (int i = 0; i < CadData.Count; i++)
					{
						MojiCadRecord rs = (MojiCadRecord)CadData[i];
						rs.Chk = true;
						CadData[i] = rs;
					}
					return;
				}

				// States 2 and 3 are already dragging, so a press does not pick again. In every
				// other state a hit selects the shape and stores the pick point, then moves to
				// drag (1 to 2), asks before deleting (20) or opens the resize panel at the
				// pointer (21).
				if (toolSubFlag != 2 && toolSubFlag != 3)
				{
					ClassCad.getCadZahyou(out x, out y, e.X, e.Y);
					n = ClassCad.lineTest(x, y);
					if (n >= 0)
					{
						setChkData(n);
						pstartX = x;
						pstartY = y;
						if (toolSubFlag == 1) toolSubFlag = 2;
						else if (toolSubFlag == 20) cadDeleteSub(true);
						else if (toolSubFlag == 21) cadKakudaiStart(e.X, e.Y);
					}

				}
			}
		}

		void pictureBox1_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// While dragging, each checked record is drawn shifted but is not written back into
			// CadData; cadMoveSub does that on mouse up.
			if (toolSubFlag == 2 || toolSubFlag == 3 || toolSubFlag == 32)
			{
				cadView();
				MojiCadRecord rs;
				float dx, dy;

				ClassCad.getCadZahyou(out dx, out dy, e.X, e.Y);

				// The offset is the pick point minus the pointer, so subtracting it moves a record
				// by the pointer motion. For example, pick x 10 and pointer x 14 give dx = -4, and
				// Xs 20 is drawn at 24. Shift keeps y fixed and Ctrl keeps x fixed.
				if ((Control.ModifierKeys & Keys.Shift) == Keys.Shift)
				{
					dy = 0;
					dx = pstartX - dx;
				}
				else if ((Control.ModifierKeys & Keys.Control) == Keys.Control)
				{
					dx = 0;
					dy = pstartY - dy;
				}
				else
				{
					dx = pstartX - dx;
					dy = pstartY - dy;
				}

				for (int i = 0; i < CadData.Count; i++)
				{
					rs = (MojiCadRecord)CadData[i];
					if (rs.Chk)
					{
						rs.Xs -= dx;
						rs.Ys -= dy;
						rs.Xe -= dx;
						rs.Ye -= dy;
						rs.Cx -= dx;
						rs.Cy -= dy;

						onePaint(rs);
					}
				}
			}
		}

		void pictureBox1_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (toolSubFlag == 2 || toolSubFlag == 3 || toolSubFlag == 32) cadMoveSub(e.X, e.Y);
		}

		void toolStripButtonCancel_Click(object sender, System.EventArgs e)
		{
			// Cancelling while a new text is being placed removes it, as with a right click.
			if (toolSubFlag == 3) cadDeleteSub(false);
			setToolButton(0);
			cadChkClear();
		}

		void toolStripButtonMove_Click(object sender, System.EventArgs e)
		{
			setToolButton(1);
			labelCadMsg.Text = "図形を選択→ドラッグ＆ドロップで移動 +[Shift]=水平　+[Ctrl]=垂直";
		}

		void toolStripButtonSize_Click(object sender, System.EventArgs e)
		{
			setToolButton(21);
			labelCadMsg.Text = "図形を選択して拡大、縮小";
		}

		void toolStripButtonDel_Click(object sender, System.EventArgs e)
		{
			setToolButton(20);
			labelCadMsg.Text = "図形を選択して削除";
		}

		void buttonToBig_Click(object sender, System.EventArgs e)
		{
			cadView();
			// kakudaiKeisu is the total factor since the panel opened. Records are not written
			// back here, so each click scales the stored coordinates by the running total; two
			// clicks give 1.05 × 1.05 = 1.1025, and a point 10 units from the pick point is drawn
			// 11.025 away.
			kakudaiKeisu = (float)(kakudaiKeisu * 1.05);
			MojiCadRecord rs;
			double k = kakudaiKeisu;
			for (int i = 0; i < CadData.Count; i++)
			{
				rs = (MojiCadRecord)CadData[i];
				if (rs.Chk)
				{
					rs.Xs = pstartX + ((rs.Xs - pstartX) * k);
					rs.Ys = pstartY + ((rs.Ys - pstartY) * k);
					rs.Xe = pstartX + ((rs.Xe - pstartX) * k);
					rs.Ye = pstartY + ((rs.Ye - pstartY) * k);
					// Only patterns 2 and 3 have their center and radius scaled; for other
					// patterns only the end points are scaled.
					if (rs.Patern == 2 || rs.Patern == 3)
					{
						rs.Cx = pstartX + ((rs.Cx - pstartX) * k);
						rs.Cy = pstartY + ((rs.Cy - pstartY) * k);
						rs.R = rs.R * k;
					}
					onePaint(rs);
				}
			}
		}

		void buttonToSmole_Click(object sender, System.EventArgs e)
		{
			cadView();
			// Each click multiplies the total by 0.95; as with enlarging, only a preview is drawn.
			kakudaiKeisu = (float)(kakudaiKeisu * 0.95);
			MojiCadRecord rs;
			double k = kakudaiKeisu;

			for (int i = 0; i < CadData.Count; i++)
			{
				rs = (MojiCadRecord)CadData[i];
				if (rs.Chk)
				{
					rs.Xs = pstartX + ((rs.Xs - pstartX) * k);
					rs.Ys = pstartY + ((rs.Ys - pstartY) * k);
					rs.Xe = pstartX + ((rs.Xe - pstartX) * k);
					rs.Ye = pstartY + ((rs.Ye - pstartY) * k);
					if (rs.Patern == 2 || rs.Patern == 3)
					{
						rs.Cx = pstartX + ((rs.Cx - pstartX) * k);
						rs.Cy = pstartY + ((rs.Cy - pstartY) * k);
						rs.R = rs.R * k;
					}					
					onePaint(rs);
				}
			}
		}

		void buttonOK_Click(object sender, System.EventArgs e)
		{
			// The accumulated factor is applied to CadData only when OK is pressed.
			cadKakudaiSub();
			panelKakudai.Visible = false;
		}
		#endregion


		#region NCパス
		void buttonMojiPath_Click(object sender, System.EventArgs e)
		{
			// A visible message panel means a conversion is running. DoEvents in NcOutSub lets
			// this button be clicked again, so the click is ignored.
			if (panelMsg.Visible) return;

			setToolButton(0);
			cadChkClear();

			// Conversion goes ahead if there are at least two shapes or the outer frame has four
			// or more points.
			if (CadData.Count < 2 && ClassCad.WakuDat.Count < 4)
			{
				MessageBox.Show("図形が作成されていません");
				return;
			}
			try 
			{
				// The pitch is taken as a positive value, so "-2" becomes 2; text that is not a
				// number stops here.
				ClassNc.XYPit = Math.Abs(Convert.ToDouble(textBoxXYPit.Text));
			}
			catch 
			{
				MessageBox.Show("入力数値が不正です");
				return;
			}

			// Cut types above 0 need the outer frame, and types 2 and 3 step by XYPit, so a zero
			// pitch is refused for them.
			if (comboBoxCutType.SelectedIndex > 0)
			{
				if (ClassCad.WakuDat.Count < 4)
				{
					MessageBox.Show("外周の輪郭(外枠)が作成されていません\nオフセット計算チェックのため必ず表示サイズの[更新]をしてください");
					return;
				}
				if (ClassNc.XYPit == 0 && (comboBoxCutType.SelectedIndex == 2 || comboBoxCutType.SelectedIndex == 3))
				{
					MessageBox.Show("移動ピッチが0です");
					return;
				}
			}

			if (NcOutSub(comboBoxCutType.SelectedIndex, checkBoxWakuChk.Checked)) 
			{
				tabControl1.SelectedIndex = 3;
				Stop = true;
				this.Cursor = Cursors.Default;
				// The scroll bar range is one more than the number of NC lines, and the value
				// starts at the maximum.
				vScrollBar1.Maximum = ClassNc.ncData.Count + 1;
				vScrollBar1.Value = vScrollBar1.Maximum;

				buttonXYZ_Click(sender, e);
			}
			return;
		}

		void buttonCancel_Click(object sender, System.EventArgs e)
		{
			// NcOutSub checks this flag after the conversion returns.
			Stop = true;
			panelMsg.Visible = false;
		}

		private bool NcOutSub(int index, bool wakuChk)
		{
			// Stop is cleared so that a true value afterwards can only come from the cancel
			// button.
			Stop = false;
			this.Cursor = Cursors.WaitCursor;
			panelMsg.Visible = true;
			buttonCancel.Focus();
			// DoEvents lets the panel and cursor change show and lets the cancel button take
			// clicks during the conversion.
			Application.DoEvents();
			ClassNc.ncData.Clear();
			nList.Clear();
			ClassNc ncmoji = new ClassNc();

			// Cut type index selects the conversion, with 2 and 3 being the same routine on the X
			// or Y axis. Any other index converts nothing and returns true with ncData empty.
			if (index == 0) ncmoji.setNcMojiData1(wakuChk);
			else if (index == 1) ncmoji.setNcMojiData2();
			else if (index == 2) ncmoji.setNcMojiData3('X');
			else if (index == 3) ncmoji.setNcMojiData3('Y');

			// Stop is true here only if buttonCancel_Click ran during the conversion; it has
			// hidden the panel, the cursor is put back here and the caller gets false.
			if (Stop) { this.Cursor = Cursors.Default; return false; }
			else
			{
				panelMsg.Visible = false;
				// Stop is set to true again after a finished conversion, the same value the
				// success path in buttonMojiPath sets.
				Stop = true;
				return true;
			}
		}
		#endregion

		#region 描画サブ

		/// <summary>
		/// Commits a drag. The offset is found as in MouseMove from the release point, written into
		/// each checked record, and the record is unchecked.
		/// </summary>
		void cadMoveSub(int ex, int ey)
		{
			MojiCadRecord rs;
			float dx, dy;
			ClassCad.getCadZahyou(out dx, out dy, ex, ey);

			if ((Control.ModifierKeys & Keys.Shift) == Keys.Shift)
			{
				dy = 0;
				dx = pstartX - dx;
			}
			else if ((Control.ModifierKeys & Keys.Control) == Keys.Control)
			{
				dx = 0;
				dy = pstartY - dy;
			}
			else
			{
				dx = pstartX - dx;
				dy = pstartY - dy;
			}

			for (int i = 0; i < CadData.Count; i++)
			{
				rs = (MojiCadRecord)CadData[i];
				if (rs.Chk)
				{
					rs.Xs -= dx;
					rs.Ys -= dy;
					rs.Xe -= dx;
					rs.Ye -= dy;
					// Centers are moved only for patterns 2, 3 and 4; the mouse-move preview moves
					// them for every pattern.
					if (rs.Patern == 2 || rs.Patern == 3 || rs.Patern == 4)
					{
						rs.Cx -= dx;
						rs.Cy -= dy;
					}
					rs.Chk = false;
					CadData[i] = rs;
				}
			}
			cadView();

			// State 2 is a drag begun in move mode and 3 a placed new text; both go back to 1 so
			// the next shape can be picked. Other states keep their value.
			if (toolSubFlag == 2 || toolSubFlag == 3)
			{
				toolSubFlag = 1;
				labelCadMsg.Text = "図形を選択→ドラッグ＆ドロップで移動 +[Shift]=水平　+[Ctrl]=垂直";
			}

		}

		void cadKakudaiStart(int eX, int eY)
		{
			// The factor starts at 1 for each resize, and the panel opens at the click point.
			// State 4 stops further clicks from picking again until OK.
			kakudaiKeisu = 1;
			panelKakudai.Top = eY ;
			panelKakudai.Left = eX;
			panelKakudai.Visible = true;
			panelKakudai.BringToFront();
			toolSubFlag = 4;
		}

		/// <summary>
		/// Writes the accumulated factor into each checked record about the pick point, unchecks
		/// it, and returns to state 21 so another shape can be picked.
		/// </summary>
		void cadKakudaiSub()
		{
			MojiCadRecord rs;
			double k = kakudaiKeisu;
			for (int i = 0; i < CadData.Count; i++)
			{
				rs = (MojiCadRecord)CadData[i];
				if (rs.Chk)
				{
					rs.Xs = pstartX + ((rs.Xs - pstartX) * k);
					rs.Ys = pstartY + ((rs.Ys - pstartY) * k);
					rs.Xe = pstartX + ((rs.Xe - pstartX) * k);
					rs.Ye = pstartY + ((rs.Ye - pstartY) * k);
					if (rs.Patern == 2 || rs.Patern == 3)
					{
						rs.Cx = pstartX + ((rs.Cx - pstartX) * k);
						rs.Cy = pstartY + ((rs.Cy - pstartY) * k);
						rs.R = rs.R * k;
					}
					rs.Chk = false;
					CadData[i] = rs;
				}
			}
			cadView();
			toolSubFlag = 21;
		}

		/// <summary>
		/// Ungroups the checked records. Each run of checked records with the same No gets a new
		/// group number, and its No is set to 0. For example, checked records with No 0, 0, 1, 2
		/// get groups G+1, G+1, G+2, G+3; maxNo is 2 and the message reports 3.
		/// </summary>
		void cadBunkatuSub(int no)
		{
			MojiCadRecord rs = (MojiCadRecord)CadData[no];

			getGrpNo = rs.Grp;
			int nowNo = 0;
			GrpCount++;
			int maxNo = 0;

			for (int i = 0; i < CadData.Count; i++)
			{
				rs = (MojiCadRecord)CadData[i];
				// A checked record whose No differs from the last one starts a new group, so No
				// values 0, 1, 0 give three groups.
				if (rs.Chk && rs.No != nowNo)
				{
					GrpCount++;
					nowNo = rs.No;
					if (nowNo > maxNo) maxNo = nowNo;
				}
				if (rs.Chk && rs.No == nowNo)
				{
					rs.Grp = GrpCount;
					rs.No = 0;
					rs.Chk = false;
					CadData[i] = rs;
				}
			}
			cadView();
			if (maxNo > 0) labelCadMsg.Text = "図形を選択してグループを解除 （" + Convert.ToString(maxNo + 1) + "このグループを解除しました）";
			else labelCadMsg.Text = "図形を選択してグループを解除 （選択図形のループはありません）";
		}

		void cadKetugouStart(int no)
		{
			MojiCadRecord rs = (MojiCadRecord)CadData[no];
			getGrpNo = rs.Grp;
			toolSubFlag = 24;
		}

		/// <summary>
		/// addNo ends one past the highest No in the target group, or 1 if that group is empty.
		/// Adding it to the joined shapes' No keeps their numbers apart from the group's own.
		/// </summary>
		void cadKetugouSub(int no)
		{
			MojiCadRecord rs;
			int addNo = 1;
			for (int i = 0; i < CadData.Count; i++)
			{
				rs = (MojiCadRecord)CadData[i];
				if (rs.Grp == getGrpNo)
				{
					if (rs.No >= addNo) addNo = rs.No + 1;
				}
			}

			for (int i = 0; i < CadData.Count; i++)
			{
				rs = (MojiCadRecord)CadData[i];
				// Records already in the target group keep their numbers. For example, if the
				// group uses No 0 to 2, addNo is 3 and a joined record with No 1 becomes 4.
				if (rs.Chk && rs.Grp != getGrpNo)
				{
					rs.Grp = getGrpNo;
					rs.No = rs.No + addNo;
					CadData[i] = rs;
				}
			}
			cadView();
		}

		void cadDeleteSub(bool msg)
		{
			// With msg false the checked records are deleted without asking. Answering No only
			// clears the selection.
			if ( (!msg) || 
				(MessageBox.Show("選択した図形を削除しますか？", "確認", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes) )
			{
				MojiCadRecord rs;

				for (int i = 0; i < CadData.Count; i++)
				{
					rs = (MojiCadRecord)CadData[i];
					if (rs.Chk)
					{
						CadData.RemoveAt(i);
						// After RemoveAt, the next record moves into index i, so i is stepped back
						// to test it.
						i--;
					}
				}
				cadView();
			}
			else cadChkClear();
		}

		/// <summary>
		/// Rebuilds CadData as connected chains. All records are moved to a1; b2 collects the
		/// current chain, and each finished chain is passed to cadLoopChkAdd. Copies get 0 for the
		/// first two arguments and 2 for the fourth, and the last flag is true only on a chain's
		/// first record.
		/// </summary>
		void cadMarkAllSub()
		{
			MojiCadRecord Abc;
			ArrayList a1 = new ArrayList();
			ArrayList b2 = new ArrayList();
			listBox1.Items.Clear();
			maxID = 0;

			for (int i1 = 0; i1 < CadData.Count; i1++)
			{
				a1.Add(CadData[i1]);
			}

			CadData.Clear();
			// The start point begins at -99999, so the first pass only links a record whose end
			// lies there; otherwise a circle, or else a1[0], starts the first chain.
			double sx = -99999, sy = -99999;
			bool newF = false;
			while (a1.Count > 0)
			{
				bool linkF = false;
				for (int i = 0; i < a1.Count; i++)
				{
					Abc = (MojiCadRecord)a1[i];
					newF = false;
					if (Abc.Patern < 1 || Abc.Patern > 4) { }
					else
					{
						// A circle (pattern 4) is taken only when no chain is open. It becomes a
						// chain alone, from the point at Cx + R and Cy through Cx - R and Cy;
						// linkF stays false, so it is closed at once.
						if (Abc.Patern == 4 && b2.Count == 0)
						{
							b2.Add(new MojiCadRecord(0, 0, Abc.Patern, 2, Abc.Cx + Abc.R, Abc.Cy, Abc.Cx - Abc.R, Abc.Cy, Abc.Cx, Abc.Cy, Abc.R, false, true));
							sx = Abc.Cx + Abc.R;
							sy = Abc.Cy;
							a1.RemoveAt(i);
							linkF = false;
							newF = true;
							break;
						}
						else if (Abc.Patern == 1)
						{
							// A line may join at either end; if its far end matches, it is stored
							// with its ends swapped, so each stored line runs from the chain point
							// to its next point.
							if (ClassCall.chkEps(sx, sy, Abc.Xs, Abc.Ys))
							{
								b2.Add(new MojiCadRecord(0, 0, Abc.Patern, 2, Abc.Xs, Abc.Ys, Abc.Xe, Abc.Ye, Abc.Cx, Abc.Cy, Abc.R, false, false));
								sx = Abc.Xe;
								sy = Abc.Ye;
								a1.RemoveAt(i);
								linkF = true;
								break;
							}
							else if (ClassCall.chkEps(sx, sy, Abc.Xe, Abc.Ye))
							{
								b2.Add(new MojiCadRecord(0, 0, Abc.Patern, 2, Abc.Xe, Abc.Ye, Abc.Xs, Abc.Ys, Abc.Cx, Abc.Cy, Abc.R, false, false));
								sx = Abc.Xs;
								sy = Abc.Ys;
								a1.RemoveAt(i);
								linkF = true;
								break;
							}
						}
						else if (Abc.Patern == 2 || Abc.Patern == 3)
						{
							// An arc is stored as pattern 2 when entered at Xe and left at Xs, and
							// as pattern 3 when entered at Xs and left at Xe; its end points stay
							// as they are.
							if (ClassCall.chkEps(sx, sy, Abc.Xe, Abc.Ye))
							{
								b2.Add(new MojiCadRecord(0, 0, 2, 2, Abc.Xs, Abc.Ys, Abc.Xe, Abc.Ye, Abc.Cx, Abc.Cy, Abc.R, false, false));
								sx = Abc.Xs;
								sy = Abc.Ys;
								a1.RemoveAt(i);
								linkF = true;
								break;
							}
							else if (ClassCall.chkEps(sx, sy, Abc.Xs, Abc.Ys))
							{
								b2.Add(new MojiCadRecord(0, 0, 3, 2, Abc.Xs, Abc.Ys, Abc.Xe, Abc.Ye, Abc.Cx, Abc.Cy, Abc.R, false, false));
								sx = Abc.Xe;
								sy = Abc.Ye;
								a1.RemoveAt(i);
								linkF = true;
								break;
							}
						}
					}

				}

				// When no record in a1 continues the chain, the chain is closed and a new one is
				// started from a1[0].
				if (!linkF)
				{
					//新しいグループ作成
					if (b2.Count > 0)
					{
						cadLoopChkAdd(b2, false);
						b2.Clear();
					}
					// After a circle, the circle itself is the new group, so no extra record is
					// taken from a1; a circle at a1[0] is left for the next pass to take.
					if (!newF && ((MojiCadRecord)a1[0]).Patern != 4)
					{
						Abc = (MojiCadRecord)a1[0];
						b2.Add(new MojiCadRecord(0, 0, Abc.Patern, 2, Abc.Xs, Abc.Ys, Abc.Xe, Abc.Ye, Abc.Cx, Abc.Cy, Abc.R, false, true));
						a1.RemoveAt(0);
						// A seed of pattern 2 continues from its Xs, matching the arc rule above;
						// other patterns continue from Xe.
						if (Abc.Patern == 2)
						{
							sx = Abc.Xs;
							sy = Abc.Ys;
						}
						else
						{
							sx = Abc.Xe;
							sy = Abc.Ye;
						}

					}

				}

			}
			// The last open chain is closed after a1 runs out.
			if (b2.Count > 0) cadLoopChkAdd(b2, false);

			cadView();

		}
		#endregion



	}

}
