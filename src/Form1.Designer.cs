using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Generic;
using System.IO.Ports;

namespace LaserDraw
{
	/// <summary>
	/// メインフォーム
	/// </summary>
	public partial class Form1 : Form
	{
#region Windows フォーム デザイナで生成されたコード
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
			tabControl1 = new System.Windows.Forms.TabControl();
			tabPagePicture = new System.Windows.Forms.TabPage();
			checkBoxAllPath = new System.Windows.Forms.CheckBox();
			label32 = new System.Windows.Forms.Label();
			checkBoxPro = new System.Windows.Forms.CheckBox();
			label26 = new System.Windows.Forms.Label();
			panelAdress = new System.Windows.Forms.Panel();
			label13 = new System.Windows.Forms.Label();
			textBoxPowerCode1 = new System.Windows.Forms.TextBox();
			textBoxPowerCode3 = new System.Windows.Forms.TextBox();
			groupBox3 = new System.Windows.Forms.GroupBox();
			textBoxIX = new System.Windows.Forms.TextBox();
			label3 = new System.Windows.Forms.Label();
			textBoxIY = new System.Windows.Forms.TextBox();
			label4 = new System.Windows.Forms.Label();
			textBoxPowerCode2 = new System.Windows.Forms.TextBox();
			labelImageSize = new System.Windows.Forms.Label();
			buttonImagePath = new System.Windows.Forms.Button();
			checkBoxInvertFlag = new System.Windows.Forms.CheckBox();
			textBoxPitY = new System.Windows.Forms.TextBox();
			label29 = new System.Windows.Forms.Label();
			textBoxPitX = new System.Windows.Forms.TextBox();
			label28 = new System.Windows.Forms.Label();
			buttonOpen = new System.Windows.Forms.Button();
			tabPageMoji = new System.Windows.Forms.TabPage();
			comboBoxSeido = new System.Windows.Forms.ComboBox();
			labelSeido = new System.Windows.Forms.Label();
			checkBoxWakuChk = new System.Windows.Forms.CheckBox();
			labelXYPit = new System.Windows.Forms.Label();
			textBoxXYPit = new System.Windows.Forms.TextBox();
			labelCutType = new System.Windows.Forms.Label();
			comboBoxCutType = new System.Windows.Forms.ComboBox();
			buttonMojiPath = new System.Windows.Forms.Button();
			toolStrip1 = new System.Windows.Forms.ToolStrip();
			toolStripButtonCancel = new System.Windows.Forms.ToolStripButton();
			toolStripButtonMove = new System.Windows.Forms.ToolStripButton();
			toolStripButtonSize = new System.Windows.Forms.ToolStripButton();
			toolStripButtonDel = new System.Windows.Forms.ToolStripButton();
			buttonAdd = new System.Windows.Forms.Button();
			groupBox1 = new System.Windows.Forms.GroupBox();
			label8 = new System.Windows.Forms.Label();
			textBoxGridPit = new System.Windows.Forms.TextBox();
			label5 = new System.Windows.Forms.Label();
			label6 = new System.Windows.Forms.Label();
			textBoxMY = new System.Windows.Forms.TextBox();
			textBoxMX = new System.Windows.Forms.TextBox();
			labelCR = new System.Windows.Forms.Label();
			textBoxCR = new System.Windows.Forms.TextBox();
			comboBoxWaku = new System.Windows.Forms.ComboBox();
			label1 = new System.Windows.Forms.Label();
			buttonWakuSet = new System.Windows.Forms.Button();
			tabPageCAD = new System.Windows.Forms.TabPage();
			listBox1 = new System.Windows.Forms.ListBox();
			checkBoxListView = new System.Windows.Forms.CheckBox();
			buttonClear = new System.Windows.Forms.Button();
			toolStrip2 = new System.Windows.Forms.ToolStrip();
			toolStripButtonFit = new System.Windows.Forms.ToolStripButton();
			toolStripButtonCentar = new System.Windows.Forms.ToolStripButton();
			toolStripButton1 = new System.Windows.Forms.ToolStripButton();
			toolStripButton2 = new System.Windows.Forms.ToolStripButton();
			toolStripSeparatorS1 = new System.Windows.Forms.ToolStripSeparator();
			toolStripButtonAllAdd = new System.Windows.Forms.ToolStripButton();
			toolStripButtonAllClear = new System.Windows.Forms.ToolStripButton();
			toolStripButtonAdd = new System.Windows.Forms.ToolStripButton();
			toolStripButtonDell = new System.Windows.Forms.ToolStripButton();
			toolStripSeparatorS2 = new System.Windows.Forms.ToolStripSeparator();
			groupBox2 = new System.Windows.Forms.GroupBox();
			buttonCadEriaSet = new System.Windows.Forms.Button();
			textBoxCX = new System.Windows.Forms.TextBox();
			textBoxCY = new System.Windows.Forms.TextBox();
			label9 = new System.Windows.Forms.Label();
			label10 = new System.Windows.Forms.Label();
			buttonCadPath = new System.Windows.Forms.Button();
			button1 = new System.Windows.Forms.Button();
			tabPagePath = new System.Windows.Forms.TabPage();
			buttonNcSave2 = new System.Windows.Forms.Button();
			vScrollBar1 = new System.Windows.Forms.VScrollBar();
			label15 = new System.Windows.Forms.Label();
			textBoxLaserMein = new System.Windows.Forms.TextBox();
			buttonNcSave = new System.Windows.Forms.Button();
			buttonXYZ = new System.Windows.Forms.Button();
			buttonXY = new System.Windows.Forms.Button();
			label14 = new System.Windows.Forms.Label();
			checkBoxDoubleBuffa = new System.Windows.Forms.CheckBox();
			label7 = new System.Windows.Forms.Label();
			comboBoxGenten = new System.Windows.Forms.ComboBox();
			label16 = new System.Windows.Forms.Label();
			label21 = new System.Windows.Forms.Label();
			label2 = new System.Windows.Forms.Label();
			textBoxKakutyousi = new System.Windows.Forms.TextBox();
			textBoxLaserOff = new System.Windows.Forms.TextBox();
			textBoxLaserOn = new System.Windows.Forms.TextBox();
			textBoxFeed = new System.Windows.Forms.TextBox();
			checkBoxPrOut = new System.Windows.Forms.CheckBox();
			tabPageSerial = new System.Windows.Forms.TabPage();
			panelNcOut = new System.Windows.Forms.Panel();
			statusBar1 = new System.Windows.Forms.StatusBar();
			statusBarG90 = new System.Windows.Forms.StatusBarPanel();
			statusBarG00 = new System.Windows.Forms.StatusBarPanel();
			statusBarRpm = new System.Windows.Forms.StatusBarPanel();
			statusBarFeed = new System.Windows.Forms.StatusBarPanel();
			numericUpDown1 = new System.Windows.Forms.NumericUpDown();
			labelDC3 = new System.Windows.Forms.Label();
			panel1 = new System.Windows.Forms.Panel();
			buttonYm = new System.Windows.Forms.Button();
			buttonYp = new System.Windows.Forms.Button();
			buttonXm = new System.Windows.Forms.Button();
			buttonXp = new System.Windows.Forms.Button();
			labelDC1 = new System.Windows.Forms.Label();
			buttonClose = new System.Windows.Forms.Button();
			textBoxPosY = new System.Windows.Forms.TextBox();
			textBoxPosX = new System.Windows.Forms.TextBox();
			buttonHY = new System.Windows.Forms.Button();
			buttonHX = new System.Windows.Forms.Button();
			labelNc5 = new System.Windows.Forms.Label();
			labelNc4 = new System.Windows.Forms.Label();
			labelNc3 = new System.Windows.Forms.Label();
			labelNc2 = new System.Windows.Forms.Label();
			labelNc1 = new System.Windows.Forms.Label();
			buttonFileOpne = new System.Windows.Forms.Button();
			buttonSTOP = new System.Windows.Forms.Button();
			buttonPose = new System.Windows.Forms.Button();
			buttonRun = new System.Windows.Forms.Button();
			labelY = new System.Windows.Forms.Label();
			labelX = new System.Windows.Forms.Label();
			panel2 = new System.Windows.Forms.Panel();
			btnClear = new System.Windows.Forms.Button();
			buttonLaserSet = new System.Windows.Forms.Button();
			textBoxRxData = new System.Windows.Forms.TextBox();
			buttonReset = new System.Windows.Forms.Button();
			cmbCOMPort = new System.Windows.Forms.ComboBox();
			labelPort = new System.Windows.Forms.Label();
			label30 = new System.Windows.Forms.Label();
			btnOpen = new System.Windows.Forms.Button();
			textBoxMDI = new System.Windows.Forms.TextBox();
			groupBoxSerialSet = new System.Windows.Forms.GroupBox();
			checkBoxOP3 = new System.Windows.Forms.CheckBox();
			checkBoxOP2 = new System.Windows.Forms.CheckBox();
			checkBoxOP1 = new System.Windows.Forms.CheckBox();
			groupBox4 = new System.Windows.Forms.GroupBox();
			radioButtonMEGA = new System.Windows.Forms.RadioButton();
			radioButtonUNO = new System.Windows.Forms.RadioButton();
			buttonSetClose = new System.Windows.Forms.Button();
			panel4 = new System.Windows.Forms.Panel();
			radioButtonHomeMY = new System.Windows.Forms.RadioButton();
			radioButtonHomePY = new System.Windows.Forms.RadioButton();
			label18 = new System.Windows.Forms.Label();
			label31 = new System.Windows.Forms.Label();
			textBoxPPitX = new System.Windows.Forms.TextBox();
			panel3 = new System.Windows.Forms.Panel();
			radioButtonHomePX = new System.Windows.Forms.RadioButton();
			radioButtonHomeMX = new System.Windows.Forms.RadioButton();
			textBoxMinFeed = new System.Windows.Forms.TextBox();
			textBoxHomeFeed = new System.Windows.Forms.TextBox();
			label22 = new System.Windows.Forms.Label();
			label25 = new System.Windows.Forms.Label();
			textBoxMaxFeed = new System.Windows.Forms.TextBox();
			textBoxTolerance = new System.Windows.Forms.TextBox();
			label20 = new System.Windows.Forms.Label();
			label24 = new System.Windows.Forms.Label();
			label23 = new System.Windows.Forms.Label();
			textBoxPPitY = new System.Windows.Forms.TextBox();
			label19 = new System.Windows.Forms.Label();
			textBoxAccel = new System.Windows.Forms.TextBox();
			pictureBox1 = new System.Windows.Forms.PictureBox();
			menuStrip1 = new System.Windows.Forms.MenuStrip();
			ファイルToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			開くToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			名前をToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			toolStripMenuItemFile0 = new System.Windows.Forms.ToolStripMenuItem();
			toolStripMenuItemFile1 = new System.Windows.Forms.ToolStripMenuItem();
			toolStripMenuItemFile2 = new System.Windows.Forms.ToolStripMenuItem();
			toolStripMenuItemFile3 = new System.Windows.Forms.ToolStripMenuItem();
			toolStripMenuItemFile4 = new System.Windows.Forms.ToolStripMenuItem();
			toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			終了ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			ヘルプToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			バージョン情報ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			ライセンス登録ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			panelMsg = new System.Windows.Forms.Panel();
			labelMsg = new System.Windows.Forms.Label();
			buttonCancel = new System.Windows.Forms.Button();
			panelNcPath = new System.Windows.Forms.Panel();
			labelCadMsg = new System.Windows.Forms.Label();
			panelKakudai = new System.Windows.Forms.Panel();
			buttonOK = new System.Windows.Forms.Button();
			buttonToSmole = new System.Windows.Forms.Button();
			buttonToBig = new System.Windows.Forms.Button();
			serialPort1 = new System.IO.Ports.SerialPort(components);
			tabControl1.SuspendLayout();
			tabPagePicture.SuspendLayout();
			panelAdress.SuspendLayout();
			groupBox3.SuspendLayout();
			tabPageMoji.SuspendLayout();
			toolStrip1.SuspendLayout();
			groupBox1.SuspendLayout();
			tabPageCAD.SuspendLayout();
			toolStrip2.SuspendLayout();
			groupBox2.SuspendLayout();
			tabPagePath.SuspendLayout();
			tabPageSerial.SuspendLayout();
			panelNcOut.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)this.statusBarG90).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.statusBarG00).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.statusBarRpm).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.statusBarFeed).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.numericUpDown1).BeginInit();
			panel1.SuspendLayout();
			panel2.SuspendLayout();
			groupBoxSerialSet.SuspendLayout();
			groupBox4.SuspendLayout();
			panel4.SuspendLayout();
			panel3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)this.pictureBox1).BeginInit();
			menuStrip1.SuspendLayout();
			panelMsg.SuspendLayout();
			panelKakudai.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabControl1
			// 
			tabControl1.Controls.Add(this.tabPagePicture);
			tabControl1.Controls.Add(this.tabPageMoji);
			tabControl1.Controls.Add(this.tabPageCAD);
			tabControl1.Controls.Add(this.tabPagePath);
			tabControl1.Controls.Add(this.tabPageSerial);
			tabControl1.Dock = System.Windows.Forms.DockStyle.Right;
			tabControl1.Location = new System.Drawing.Point(605, 24);
			tabControl1.Name = "tabControl1";
			tabControl1.SelectedIndex = 0;
			tabControl1.Size = new System.Drawing.Size(235, 537);
			tabControl1.TabIndex = 0;
			tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
			// 
			// tabPagePicture
			// 
			tabPagePicture.BackColor = System.Drawing.Color.WhiteSmoke;
			tabPagePicture.Controls.Add(this.checkBoxAllPath);
			tabPagePicture.Controls.Add(this.label32);
			tabPagePicture.Controls.Add(this.checkBoxPro);
			tabPagePicture.Controls.Add(this.label26);
			tabPagePicture.Controls.Add(this.panelAdress);
			tabPagePicture.Controls.Add(this.textBoxPowerCode3);
			tabPagePicture.Controls.Add(this.groupBox3);
			tabPagePicture.Controls.Add(this.textBoxPowerCode2);
			tabPagePicture.Controls.Add(this.labelImageSize);
			tabPagePicture.Controls.Add(this.buttonImagePath);
			tabPagePicture.Controls.Add(this.checkBoxInvertFlag);
			tabPagePicture.Controls.Add(this.textBoxPitY);
			tabPagePicture.Controls.Add(this.label29);
			tabPagePicture.Controls.Add(this.textBoxPitX);
			tabPagePicture.Controls.Add(this.label28);
			tabPagePicture.Controls.Add(this.buttonOpen);
			tabPagePicture.Location = new System.Drawing.Point(4, 22);
			tabPagePicture.Name = "tabPagePicture";
			tabPagePicture.Padding = new System.Windows.Forms.Padding(3);
			tabPagePicture.Size = new System.Drawing.Size(227, 511);
			tabPagePicture.TabIndex = 1;
			tabPagePicture.Text = "画像";
			// 
			// checkBoxAllPath
			// 
			checkBoxAllPath.AutoSize = true;
			checkBoxAllPath.Location = new System.Drawing.Point(15, 371);
			checkBoxAllPath.Name = "checkBoxAllPath";
			checkBoxAllPath.Size = new System.Drawing.Size(164, 16);
			checkBoxAllPath.TabIndex = 74;
			checkBoxAllPath.Text = "送信時に全体パスを表示する";
			checkBoxAllPath.UseVisualStyleBackColor = true;
			// 
			// label32
			// 
			label32.AutoSize = true;
			label32.Location = new System.Drawing.Point(31, 305);
			label32.Name = "label32";
			label32.Size = new System.Drawing.Size(70, 12);
			label32.TabIndex = 73;
			label32.Text = "パワー最大値";
			// 
			// checkBoxPro
			// 
			checkBoxPro.AutoSize = true;
			checkBoxPro.Location = new System.Drawing.Point(20, 244);
			checkBoxPro.Name = "checkBoxPro";
			checkBoxPro.Size = new System.Drawing.Size(114, 16);
			checkBoxPro.TabIndex = 69;
			checkBoxPro.Text = "V2-オリジナル変換";
			checkBoxPro.UseVisualStyleBackColor = true;
			checkBoxPro.CheckedChanged += new System.EventHandler(this.checkBoxPro_CheckedChanged);
			// 
			// label26
			// 
			label26.AutoSize = true;
			label26.Location = new System.Drawing.Point(30, 284);
			label26.Name = "label26";
			label26.Size = new System.Drawing.Size(70, 12);
			label26.TabIndex = 72;
			label26.Text = "パワー最小値";
			// 
			// panelAdress
			// 
			panelAdress.Controls.Add(label13);
			panelAdress.Controls.Add(textBoxPowerCode1);
			panelAdress.Location = new System.Drawing.Point(6, 326);
			panelAdress.Name = "panelAdress";
			panelAdress.Size = new System.Drawing.Size(169, 27);
			panelAdress.TabIndex = 68;
			// 
			// label13
			// 
			label13.AutoSize = true;
			label13.Location = new System.Drawing.Point(10, 10);
			label13.Name = "label13";
			label13.Size = new System.Drawing.Size(89, 12);
			label13.TabIndex = 67;
			label13.Text = "制御変数アドレス";
			// 
			// textBoxPowerCode1
			// 
			textBoxPowerCode1.Location = new System.Drawing.Point(100, 3);
			textBoxPowerCode1.Name = "textBoxPowerCode1";
			textBoxPowerCode1.Size = new System.Drawing.Size(56, 19);
			textBoxPowerCode1.TabIndex = 64;
			textBoxPowerCode1.Text = "A";
			// 
			// textBoxPowerCode3
			// 
			textBoxPowerCode3.Location = new System.Drawing.Point(105, 302);
			textBoxPowerCode3.Name = "textBoxPowerCode3";
			textBoxPowerCode3.Size = new System.Drawing.Size(56, 19);
			textBoxPowerCode3.TabIndex = 71;
			textBoxPowerCode3.Text = "255";
			// 
			// groupBox3
			// 
			groupBox3.Controls.Add(textBoxIX);
			groupBox3.Controls.Add(label3);
			groupBox3.Controls.Add(textBoxIY);
			groupBox3.Controls.Add(label4);
			groupBox3.Location = new System.Drawing.Point(23, 104);
			groupBox3.Name = "groupBox3";
			groupBox3.Size = new System.Drawing.Size(169, 64);
			groupBox3.TabIndex = 61;
			groupBox3.TabStop = false;
			groupBox3.Text = "出力サイズ";
			// 
			// textBoxIX
			// 
			textBoxIX.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			textBoxIX.Location = new System.Drawing.Point(25, 30);
			textBoxIX.Name = "textBoxIX";
			textBoxIX.Size = new System.Drawing.Size(48, 19);
			textBoxIX.TabIndex = 58;
			textBoxIX.Text = "100";
			textBoxIX.TextChanged += new System.EventHandler(this.textBoxIX_TextChanged);
			// 
			// label3
			// 
			label3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			label3.AutoSize = true;
			label3.Location = new System.Drawing.Point(84, 33);
			label3.Name = "label3";
			label3.Size = new System.Drawing.Size(13, 12);
			label3.TabIndex = 59;
			label3.Text = "H";
			// 
			// textBoxIY
			// 
			textBoxIY.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			textBoxIY.Location = new System.Drawing.Point(103, 30);
			textBoxIY.Name = "textBoxIY";
			textBoxIY.Size = new System.Drawing.Size(48, 19);
			textBoxIY.TabIndex = 60;
			textBoxIY.Text = "50";
			textBoxIY.TextChanged += new System.EventHandler(this.textBoxIY_TextChanged);
			// 
			// label4
			// 
			label4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			label4.AutoSize = true;
			label4.Location = new System.Drawing.Point(5, 37);
			label4.Name = "label4";
			label4.Size = new System.Drawing.Size(14, 12);
			label4.TabIndex = 57;
			label4.Text = "W";
			// 
			// textBoxPowerCode2
			// 
			textBoxPowerCode2.Location = new System.Drawing.Point(106, 277);
			textBoxPowerCode2.Name = "textBoxPowerCode2";
			textBoxPowerCode2.Size = new System.Drawing.Size(56, 19);
			textBoxPowerCode2.TabIndex = 70;
			textBoxPowerCode2.Text = "0";
			// 
			// labelImageSize
			// 
			labelImageSize.AutoSize = true;
			labelImageSize.Location = new System.Drawing.Point(13, 78);
			labelImageSize.Name = "labelImageSize";
			labelImageSize.Size = new System.Drawing.Size(59, 12);
			labelImageSize.TabIndex = 3;
			labelImageSize.Text = "LaserDraw";
			// 
			// buttonImagePath
			// 
			buttonImagePath.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			buttonImagePath.ForeColor = System.Drawing.Color.Red;
			buttonImagePath.Location = new System.Drawing.Point(56, 429);
			buttonImagePath.Name = "buttonImagePath";
			buttonImagePath.Size = new System.Drawing.Size(110, 37);
			buttonImagePath.TabIndex = 56;
			buttonImagePath.Text = "変換";
			buttonImagePath.UseVisualStyleBackColor = true;
			buttonImagePath.Click += new System.EventHandler(this.buttonImagePath_Click);
			// 
			// checkBoxInvertFlag
			// 
			checkBoxInvertFlag.AutoSize = true;
			checkBoxInvertFlag.Location = new System.Drawing.Point(20, 222);
			checkBoxInvertFlag.Name = "checkBoxInvertFlag";
			checkBoxInvertFlag.Size = new System.Drawing.Size(72, 16);
			checkBoxInvertFlag.TabIndex = 50;
			checkBoxInvertFlag.Text = "反転変換";
			checkBoxInvertFlag.UseVisualStyleBackColor = true;
			// 
			// textBoxPitY
			// 
			textBoxPitY.Location = new System.Drawing.Point(145, 174);
			textBoxPitY.Name = "textBoxPitY";
			textBoxPitY.Size = new System.Drawing.Size(39, 19);
			textBoxPitY.TabIndex = 19;
			textBoxPitY.Text = "2";
			// 
			// label29
			// 
			label29.AutoSize = true;
			label29.Location = new System.Drawing.Point(103, 177);
			label29.Name = "label29";
			label29.Size = new System.Drawing.Size(37, 12);
			label29.TabIndex = 18;
			label29.Text = "Yピッチ";
			// 
			// textBoxPitX
			// 
			textBoxPitX.Location = new System.Drawing.Point(53, 174);
			textBoxPitX.Name = "textBoxPitX";
			textBoxPitX.Size = new System.Drawing.Size(39, 19);
			textBoxPitX.TabIndex = 17;
			textBoxPitX.Text = "2";
			// 
			// label28
			// 
			label28.AutoSize = true;
			label28.Location = new System.Drawing.Point(11, 177);
			label28.Name = "label28";
			label28.Size = new System.Drawing.Size(37, 12);
			label28.TabIndex = 16;
			label28.Text = "Xピッチ";
			// 
			// buttonOpen
			// 
			buttonOpen.ForeColor = System.Drawing.Color.Blue;
			buttonOpen.Location = new System.Drawing.Point(44, 22);
			buttonOpen.Name = "buttonOpen";
			buttonOpen.Size = new System.Drawing.Size(113, 37);
			buttonOpen.TabIndex = 1;
			buttonOpen.Text = "イメージを開く";
			buttonOpen.UseVisualStyleBackColor = true;
			buttonOpen.Click += new System.EventHandler(this.buttonOpen_Click);
			// 
			// tabPageMoji
			// 
			tabPageMoji.BackColor = System.Drawing.Color.WhiteSmoke;
			tabPageMoji.Controls.Add(this.comboBoxSeido);
			tabPageMoji.Controls.Add(labelSeido);
			tabPageMoji.Controls.Add(checkBoxWakuChk);
			tabPageMoji.Controls.Add(labelXYPit);
			tabPageMoji.Controls.Add(this.textBoxXYPit);
			tabPageMoji.Controls.Add(labelCutType);
			tabPageMoji.Controls.Add(this.comboBoxCutType);
			tabPageMoji.Controls.Add(this.buttonMojiPath);
			tabPageMoji.Controls.Add(this.toolStrip1);
			tabPageMoji.Controls.Add(this.buttonAdd);
			tabPageMoji.Controls.Add(this.groupBox1);
			tabPageMoji.Location = new System.Drawing.Point(4, 22);
			tabPageMoji.Name = "tabPageMoji";
			tabPageMoji.Padding = new System.Windows.Forms.Padding(3);
			tabPageMoji.Size = new System.Drawing.Size(227, 511);
			tabPageMoji.TabIndex = 0;
			tabPageMoji.Text = "文字";
			// 
			// comboBoxSeido
			// 
			comboBoxSeido.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			comboBoxSeido.Items.AddRange(new object[] {
            "0.001",
            "0.0001",
            "0.00001",
            "0.000001",
            "0.0000001"});
			comboBoxSeido.Location = new System.Drawing.Point(102, 366);
			comboBoxSeido.Name = "comboBoxSeido";
			comboBoxSeido.Size = new System.Drawing.Size(84, 20);
			comboBoxSeido.TabIndex = 107;
			comboBoxSeido.SelectedIndexChanged += new System.EventHandler(this.comboBoxSeido_SelectedIndexChanged);
			// 
			// labelSeido
			// 
			labelSeido.AutoSize = true;
			labelSeido.Location = new System.Drawing.Point(12, 369);
			labelSeido.Name = "labelSeido";
			labelSeido.Size = new System.Drawing.Size(84, 12);
			labelSeido.TabIndex = 106;
			labelSeido.Text = "計算チェック精度";
			// 
			// checkBoxWakuChk
			// 
			checkBoxWakuChk.AutoSize = true;
			checkBoxWakuChk.Location = new System.Drawing.Point(110, 334);
			checkBoxWakuChk.Name = "checkBoxWakuChk";
			checkBoxWakuChk.Size = new System.Drawing.Size(81, 16);
			checkBoxWakuChk.TabIndex = 105;
			checkBoxWakuChk.Text = "外枠も出力";
			checkBoxWakuChk.UseVisualStyleBackColor = true;
			// 
			// labelXYPit
			// 
			labelXYPit.AutoSize = true;
			labelXYPit.Location = new System.Drawing.Point(16, 334);
			labelXYPit.Name = "labelXYPit";
			labelXYPit.Size = new System.Drawing.Size(54, 12);
			labelXYPit.TabIndex = 103;
			labelXYPit.Text = "移動ピッチ";
			// 
			// textBoxXYPit
			// 
			textBoxXYPit.ImeMode = System.Windows.Forms.ImeMode.Off;
			textBoxXYPit.Location = new System.Drawing.Point(75, 332);
			textBoxXYPit.Name = "textBoxXYPit";
			textBoxXYPit.Size = new System.Drawing.Size(28, 19);
			textBoxXYPit.TabIndex = 104;
			textBoxXYPit.Text = "3.";
			// 
			// labelCutType
			// 
			labelCutType.AutoSize = true;
			labelCutType.Location = new System.Drawing.Point(31, 307);
			labelCutType.Name = "labelCutType";
			labelCutType.Size = new System.Drawing.Size(53, 12);
			labelCutType.TabIndex = 102;
			labelCutType.Text = "加工方法";
			// 
			// comboBoxCutType
			// 
			comboBoxCutType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			comboBoxCutType.FormattingEnabled = true;
			comboBoxCutType.Items.AddRange(new object[] {
            "輪郭",
            "凹み",
            "凸往復（X)",
            "凸往復（Y)"});
			comboBoxCutType.Location = new System.Drawing.Point(93, 301);
			comboBoxCutType.Name = "comboBoxCutType";
			comboBoxCutType.Size = new System.Drawing.Size(93, 20);
			comboBoxCutType.TabIndex = 101;
			comboBoxCutType.SelectedIndexChanged += new System.EventHandler(this.comboBoxCutType_SelectedIndexChanged);
			// 
			// buttonMojiPath
			// 
			buttonMojiPath.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			buttonMojiPath.ForeColor = System.Drawing.Color.Red;
			buttonMojiPath.Location = new System.Drawing.Point(58, 418);
			buttonMojiPath.Name = "buttonMojiPath";
			buttonMojiPath.Size = new System.Drawing.Size(110, 34);
			buttonMojiPath.TabIndex = 57;
			buttonMojiPath.Text = "変換";
			buttonMojiPath.UseVisualStyleBackColor = true;
			buttonMojiPath.Click += new System.EventHandler(this.buttonMojiPath_Click);
			// 
			// toolStrip1
			// 
			toolStrip1.Dock = System.Windows.Forms.DockStyle.None;
			toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            toolStripButtonCancel,
            toolStripButtonMove,
            toolStripButtonSize,
            toolStripButtonDel});
			toolStrip1.Location = new System.Drawing.Point(12, 265);
			toolStrip1.Name = "toolStrip1";
			toolStrip1.Size = new System.Drawing.Size(172, 25);
			toolStrip1.TabIndex = 4;
			// 
			// toolStripButtonCancel
			// 
			toolStripButtonCancel.Checked = true;
			toolStripButtonCancel.CheckState = System.Windows.Forms.CheckState.Checked;
			toolStripButtonCancel.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			toolStripButtonCancel.ForeColor = System.Drawing.Color.Blue;
			toolStripButtonCancel.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonCancel.Image")));
			toolStripButtonCancel.ImageTransparentColor = System.Drawing.Color.Magenta;
			toolStripButtonCancel.Name = "toolStripButtonCancel";
			toolStripButtonCancel.Size = new System.Drawing.Size(35, 22);
			toolStripButtonCancel.Text = "中止";
			toolStripButtonCancel.Click += new System.EventHandler(this.toolStripButtonCancel_Click);
			// 
			// toolStripButtonMove
			// 
			toolStripButtonMove.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			toolStripButtonMove.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonMove.Image")));
			toolStripButtonMove.ImageTransparentColor = System.Drawing.Color.Magenta;
			toolStripButtonMove.Name = "toolStripButtonMove";
			toolStripButtonMove.Size = new System.Drawing.Size(35, 22);
			toolStripButtonMove.Tag = "2";
			toolStripButtonMove.Text = "移動";
			toolStripButtonMove.Click += new System.EventHandler(this.toolStripButtonMove_Click);
			// 
			// toolStripButtonSize
			// 
			toolStripButtonSize.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			toolStripButtonSize.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonSize.Image")));
			toolStripButtonSize.ImageTransparentColor = System.Drawing.Color.Magenta;
			toolStripButtonSize.Name = "toolStripButtonSize";
			toolStripButtonSize.Size = new System.Drawing.Size(64, 22);
			toolStripButtonSize.Tag = "3";
			toolStripButtonSize.Text = "拡大/縮小";
			toolStripButtonSize.Click += new System.EventHandler(this.toolStripButtonSize_Click);
			// 
			// toolStripButtonDel
			// 
			toolStripButtonDel.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			toolStripButtonDel.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonDel.Image")));
			toolStripButtonDel.ImageTransparentColor = System.Drawing.Color.Magenta;
			toolStripButtonDel.Name = "toolStripButtonDel";
			toolStripButtonDel.Size = new System.Drawing.Size(35, 22);
			toolStripButtonDel.Tag = "4";
			toolStripButtonDel.Text = "削除";
			toolStripButtonDel.Click += new System.EventHandler(this.toolStripButtonDel_Click);
			// 
			// buttonAdd
			// 
			buttonAdd.ForeColor = System.Drawing.Color.Blue;
			buttonAdd.Location = new System.Drawing.Point(58, 221);
			buttonAdd.Name = "buttonAdd";
			buttonAdd.Size = new System.Drawing.Size(102, 30);
			buttonAdd.TabIndex = 3;
			buttonAdd.Text = "文字挿入";
			buttonAdd.UseVisualStyleBackColor = true;
			buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
			// 
			// groupBox1
			// 
			groupBox1.Controls.Add(label8);
			groupBox1.Controls.Add(textBoxGridPit);
			groupBox1.Controls.Add(label5);
			groupBox1.Controls.Add(label6);
			groupBox1.Controls.Add(textBoxMY);
			groupBox1.Controls.Add(textBoxMX);
			groupBox1.Controls.Add(labelCR);
			groupBox1.Controls.Add(textBoxCR);
			groupBox1.Controls.Add(comboBoxWaku);
			groupBox1.Controls.Add(label1);
			groupBox1.Controls.Add(buttonWakuSet);
			groupBox1.Location = new System.Drawing.Point(14, 13);
			groupBox1.Name = "groupBox1";
			groupBox1.Size = new System.Drawing.Size(192, 189);
			groupBox1.TabIndex = 2;
			groupBox1.TabStop = false;
			groupBox1.Text = "枠設定";
			// 
			// label8
			// 
			label8.AutoSize = true;
			label8.Location = new System.Drawing.Point(12, 131);
			label8.Name = "label8";
			label8.Size = new System.Drawing.Size(88, 12);
			label8.TabIndex = 66;
			label8.Text = "グリッドラインピッチ";
			// 
			// textBoxGridPit
			// 
			textBoxGridPit.Location = new System.Drawing.Point(106, 124);
			textBoxGridPit.Name = "textBoxGridPit";
			textBoxGridPit.Size = new System.Drawing.Size(54, 19);
			textBoxGridPit.TabIndex = 65;
			// 
			// label5
			// 
			label5.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			label5.AutoSize = true;
			label5.Location = new System.Drawing.Point(71, 50);
			label5.Name = "label5";
			label5.Size = new System.Drawing.Size(13, 12);
			label5.TabIndex = 63;
			label5.Text = "H";
			// 
			// label6
			// 
			label6.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			label6.AutoSize = true;
			label6.Location = new System.Drawing.Point(13, 25);
			label6.Name = "label6";
			label6.Size = new System.Drawing.Size(71, 12);
			label6.TabIndex = 61;
			label6.Text = "出力サイズ W";
			// 
			// textBoxMY
			// 
			textBoxMY.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			textBoxMY.Location = new System.Drawing.Point(91, 47);
			textBoxMY.Name = "textBoxMY";
			textBoxMY.Size = new System.Drawing.Size(48, 19);
			textBoxMY.TabIndex = 64;
			textBoxMY.Text = "50";
			// 
			// textBoxMX
			// 
			textBoxMX.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			textBoxMX.Location = new System.Drawing.Point(91, 22);
			textBoxMX.Name = "textBoxMX";
			textBoxMX.Size = new System.Drawing.Size(48, 19);
			textBoxMX.TabIndex = 62;
			textBoxMX.Text = "100";
			// 
			// labelCR
			// 
			labelCR.AutoSize = true;
			labelCR.Location = new System.Drawing.Point(50, 102);
			labelCR.Name = "labelCR";
			labelCR.Size = new System.Drawing.Size(51, 12);
			labelCR.TabIndex = 28;
			labelCR.Text = "コーナーR";
			// 
			// textBoxCR
			// 
			textBoxCR.ImeMode = System.Windows.Forms.ImeMode.Off;
			textBoxCR.Location = new System.Drawing.Point(106, 99);
			textBoxCR.Name = "textBoxCR";
			textBoxCR.Size = new System.Drawing.Size(36, 19);
			textBoxCR.TabIndex = 27;
			textBoxCR.Text = "10";
			// 
			// comboBoxWaku
			// 
			comboBoxWaku.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			comboBoxWaku.FormattingEnabled = true;
			comboBoxWaku.Items.AddRange(new object[] {
            "なし",
            "四角",
            "コーナーR",
            "円",
            "楕円"});
			comboBoxWaku.Location = new System.Drawing.Point(90, 73);
			comboBoxWaku.Name = "comboBoxWaku";
			comboBoxWaku.Size = new System.Drawing.Size(93, 20);
			comboBoxWaku.TabIndex = 26;
			// 
			// label1
			// 
			label1.AutoSize = true;
			label1.Location = new System.Drawing.Point(23, 81);
			label1.Name = "label1";
			label1.Size = new System.Drawing.Size(53, 12);
			label1.TabIndex = 25;
			label1.Text = "外枠形状";
			// 
			// buttonWakuSet
			// 
			buttonWakuSet.ForeColor = System.Drawing.Color.Blue;
			buttonWakuSet.Location = new System.Drawing.Point(53, 149);
			buttonWakuSet.Name = "buttonWakuSet";
			buttonWakuSet.Size = new System.Drawing.Size(102, 29);
			buttonWakuSet.TabIndex = 19;
			buttonWakuSet.Text = "更新";
			buttonWakuSet.UseVisualStyleBackColor = true;
			buttonWakuSet.Click += new System.EventHandler(this.buttonWakuSet_Click_1);
			// 
			// tabPageCAD
			// 
			tabPageCAD.BackColor = System.Drawing.Color.WhiteSmoke;
			tabPageCAD.Controls.Add(listBox1);
			tabPageCAD.Controls.Add(checkBoxListView);
			tabPageCAD.Controls.Add(buttonClear);
			tabPageCAD.Controls.Add(toolStrip2);
			tabPageCAD.Controls.Add(groupBox2);
			tabPageCAD.Controls.Add(buttonCadPath);
			tabPageCAD.Controls.Add(button1);
			tabPageCAD.Location = new System.Drawing.Point(4, 22);
			tabPageCAD.Name = "tabPageCAD";
			tabPageCAD.Size = new System.Drawing.Size(227, 511);
			tabPageCAD.TabIndex = 4;
			tabPageCAD.Text = "図形";
			// 
			// listBox1
			// 
			listBox1.Dock = System.Windows.Forms.DockStyle.Right;
			listBox1.FormattingEnabled = true;
			listBox1.ItemHeight = 12;
			listBox1.Location = new System.Drawing.Point(153, 0);
			listBox1.Name = "listBox1";
			listBox1.Size = new System.Drawing.Size(74, 508);
			listBox1.TabIndex = 109;
			listBox1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.listBox1_MouseUp);
			listBox1.SelectedIndexChanged += new System.EventHandler(this.listBox1_SelectedIndexChanged);
			listBox1.DragDrop += new System.Windows.Forms.DragEventHandler(this.listBox1_DragDrop);
			listBox1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.listBox1_MouseMove);
			listBox1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.listBox1_MouseDown);
			listBox1.DragEnter += new System.Windows.Forms.DragEventHandler(this.listBox1_DragEnter);
			// 
			// checkBoxListView
			// 
			checkBoxListView.AutoSize = true;
			checkBoxListView.Location = new System.Drawing.Point(28, 414);
			checkBoxListView.Name = "checkBoxListView";
			checkBoxListView.Size = new System.Drawing.Size(96, 16);
			checkBoxListView.TabIndex = 70;
			checkBoxListView.Text = "登録リスト表示";
			checkBoxListView.UseVisualStyleBackColor = true;
			checkBoxListView.CheckedChanged += new System.EventHandler(this.checkBoxListView_CheckedChanged);
			// 
			// buttonClear
			// 
			buttonClear.Location = new System.Drawing.Point(103, 13);
			buttonClear.Name = "buttonClear";
			buttonClear.Size = new System.Drawing.Size(80, 26);
			buttonClear.TabIndex = 69;
			buttonClear.Text = "初期化";
			buttonClear.UseVisualStyleBackColor = true;
			buttonClear.Click += new System.EventHandler(this.buttonClear_Click);
			// 
			// toolStrip2
			// 
			toolStrip2.Dock = System.Windows.Forms.DockStyle.None;
			toolStrip2.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			toolStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            toolStripButtonFit,
            toolStripButtonCentar,
            toolStripButton1,
            toolStripButton2,
            toolStripSeparatorS1,
            toolStripButtonAllAdd,
            toolStripButtonAllClear,
            toolStripButtonAdd,
            toolStripButtonDell,
            toolStripSeparatorS2});
			toolStrip2.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.VerticalStackWithOverflow;
			toolStrip2.Location = new System.Drawing.Point(28, 145);
			toolStrip2.Name = "toolStrip2";
			toolStrip2.Size = new System.Drawing.Size(132, 190);
			toolStrip2.TabIndex = 68;
			toolStrip2.Text = "toolStrip2";
			toolStrip2.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.toolStrip2_ItemClicked);
			// 
			// toolStripButtonFit
			// 
			toolStripButtonFit.BackColor = System.Drawing.Color.Silver;
			toolStripButtonFit.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			toolStripButtonFit.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonFit.Image")));
			toolStripButtonFit.ImageTransparentColor = System.Drawing.Color.Magenta;
			toolStripButtonFit.Name = "toolStripButtonFit";
			toolStripButtonFit.Size = new System.Drawing.Size(130, 19);
			toolStripButtonFit.Tag = "0";
			toolStripButtonFit.Text = "出力サイズにフィット";
			toolStripButtonFit.Click += new System.EventHandler(this.toolStripButtonFit_Click);
			// 
			// toolStripButtonCentar
			// 
			toolStripButtonCentar.BackColor = System.Drawing.Color.Silver;
			toolStripButtonCentar.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			toolStripButtonCentar.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonCentar.Image")));
			toolStripButtonCentar.ImageTransparentColor = System.Drawing.Color.Magenta;
			toolStripButtonCentar.Name = "toolStripButtonCentar";
			toolStripButtonCentar.Size = new System.Drawing.Size(130, 19);
			toolStripButtonCentar.Tag = "0";
			toolStripButtonCentar.Text = "出力サイズの中心へ移動";
			toolStripButtonCentar.Click += new System.EventHandler(this.toolStripButtonCentar_Click);
			// 
			// toolStripButton1
			// 
			toolStripButton1.BackColor = System.Drawing.Color.Silver;
			toolStripButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			toolStripButton1.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton1.Image")));
			toolStripButton1.ImageTransparentColor = System.Drawing.Color.Magenta;
			toolStripButton1.Name = "toolStripButton1";
			toolStripButton1.Size = new System.Drawing.Size(130, 19);
			toolStripButton1.Tag = "3";
			toolStripButton1.Text = "図形の移動（全て）";
			toolStripButton1.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
			toolStripButton1.Click += new System.EventHandler(this.toolStripButton1_Click);
			// 
			// toolStripButton2
			// 
			toolStripButton2.BackColor = System.Drawing.Color.Silver;
			toolStripButton2.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			toolStripButton2.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton2.Image")));
			toolStripButton2.ImageTransparentColor = System.Drawing.Color.Magenta;
			toolStripButton2.Name = "toolStripButton2";
			toolStripButton2.Size = new System.Drawing.Size(130, 19);
			toolStripButton2.Tag = "3";
			toolStripButton2.Text = "図形の移動（選択）";
			toolStripButton2.Click += new System.EventHandler(this.toolStripButton2_Click);
			// 
			// toolStripSeparatorS1
			// 
			toolStripSeparatorS1.Name = "toolStripSeparatorS1";
			toolStripSeparatorS1.Size = new System.Drawing.Size(130, 6);
			toolStripSeparatorS1.Tag = "0";
			// 
			// toolStripButtonAllAdd
			// 
			toolStripButtonAllAdd.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
			toolStripButtonAllAdd.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			toolStripButtonAllAdd.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonAllAdd.Image")));
			toolStripButtonAllAdd.ImageTransparentColor = System.Drawing.Color.Magenta;
			toolStripButtonAllAdd.Name = "toolStripButtonAllAdd";
			toolStripButtonAllAdd.Size = new System.Drawing.Size(130, 19);
			toolStripButtonAllAdd.Tag = "0";
			toolStripButtonAllAdd.Text = "加工登録　　（全て）";
			toolStripButtonAllAdd.Click += new System.EventHandler(this.toolStripButtonAllAdd_Click);
			// 
			// toolStripButtonAllClear
			// 
			toolStripButtonAllClear.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(0)))));
			toolStripButtonAllClear.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			toolStripButtonAllClear.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonAllClear.Image")));
			toolStripButtonAllClear.ImageTransparentColor = System.Drawing.Color.Magenta;
			toolStripButtonAllClear.Name = "toolStripButtonAllClear";
			toolStripButtonAllClear.Size = new System.Drawing.Size(130, 19);
			toolStripButtonAllClear.Tag = "0";
			toolStripButtonAllClear.Text = "加工登録解除（全て）";
			toolStripButtonAllClear.Click += new System.EventHandler(this.toolStripButtonAllClear_Click);
			// 
			// toolStripButtonAdd
			// 
			toolStripButtonAdd.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
			toolStripButtonAdd.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			toolStripButtonAdd.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonAdd.Image")));
			toolStripButtonAdd.ImageTransparentColor = System.Drawing.Color.Magenta;
			toolStripButtonAdd.Name = "toolStripButtonAdd";
			toolStripButtonAdd.Size = new System.Drawing.Size(130, 19);
			toolStripButtonAdd.Tag = "1";
			toolStripButtonAdd.Text = "加工登録　（選択）";
			toolStripButtonAdd.Click += new System.EventHandler(this.toolStripButtonAdd_Click);
			// 
			// toolStripButtonDell
			// 
			toolStripButtonDell.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(0)))));
			toolStripButtonDell.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			toolStripButtonDell.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonDell.Image")));
			toolStripButtonDell.ImageTransparentColor = System.Drawing.Color.Magenta;
			toolStripButtonDell.Name = "toolStripButtonDell";
			toolStripButtonDell.Size = new System.Drawing.Size(130, 19);
			toolStripButtonDell.Tag = "2";
			toolStripButtonDell.Text = "加工登録解除（選択）";
			toolStripButtonDell.Click += new System.EventHandler(this.toolStripButtonDell_Click);
			// 
			// toolStripSeparatorS2
			// 
			toolStripSeparatorS2.Name = "toolStripSeparatorS2";
			toolStripSeparatorS2.Size = new System.Drawing.Size(130, 6);
			toolStripSeparatorS2.Tag = "0";
			// 
			// groupBox2
			// 
			groupBox2.Controls.Add(buttonCadEriaSet);
			groupBox2.Controls.Add(textBoxCX);
			groupBox2.Controls.Add(textBoxCY);
			groupBox2.Controls.Add(label9);
			groupBox2.Controls.Add(label10);
			groupBox2.Location = new System.Drawing.Point(28, 45);
			groupBox2.Name = "groupBox2";
			groupBox2.Size = new System.Drawing.Size(145, 90);
			groupBox2.TabIndex = 66;
			groupBox2.TabStop = false;
			groupBox2.Text = "出力サイズ";
			// 
			// buttonCadEriaSet
			// 
			buttonCadEriaSet.ForeColor = System.Drawing.Color.Blue;
			buttonCadEriaSet.Location = new System.Drawing.Point(17, 55);
			buttonCadEriaSet.Name = "buttonCadEriaSet";
			buttonCadEriaSet.Size = new System.Drawing.Size(102, 29);
			buttonCadEriaSet.TabIndex = 65;
			buttonCadEriaSet.Text = "更新";
			buttonCadEriaSet.UseVisualStyleBackColor = true;
			buttonCadEriaSet.Click += new System.EventHandler(this.buttonCadEriaSet_Click);
			// 
			// textBoxCX
			// 
			textBoxCX.Location = new System.Drawing.Point(35, 30);
			textBoxCX.Name = "textBoxCX";
			textBoxCX.Size = new System.Drawing.Size(32, 19);
			textBoxCX.TabIndex = 62;
			textBoxCX.Text = "100";
			// 
			// textBoxCY
			// 
			textBoxCY.Location = new System.Drawing.Point(97, 30);
			textBoxCY.Name = "textBoxCY";
			textBoxCY.Size = new System.Drawing.Size(32, 19);
			textBoxCY.TabIndex = 64;
			textBoxCY.Text = "50";
			// 
			// label9
			// 
			label9.AutoSize = true;
			label9.Location = new System.Drawing.Point(78, 33);
			label9.Name = "label9";
			label9.Size = new System.Drawing.Size(13, 12);
			label9.TabIndex = 63;
			label9.Text = "H";
			// 
			// label10
			// 
			label10.AutoSize = true;
			label10.Location = new System.Drawing.Point(15, 37);
			label10.Name = "label10";
			label10.Size = new System.Drawing.Size(14, 12);
			label10.TabIndex = 61;
			label10.Text = "W";
			// 
			// buttonCadPath
			// 
			buttonCadPath.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			buttonCadPath.ForeColor = System.Drawing.Color.Red;
			buttonCadPath.Location = new System.Drawing.Point(37, 445);
			buttonCadPath.Name = "buttonCadPath";
			buttonCadPath.Size = new System.Drawing.Size(110, 35);
			buttonCadPath.TabIndex = 58;
			buttonCadPath.Text = "変換";
			buttonCadPath.UseVisualStyleBackColor = true;
			buttonCadPath.Click += new System.EventHandler(this.buttonCadPath_Click);
			// 
			// button1
			// 
			button1.Location = new System.Drawing.Point(17, 13);
			button1.Name = "button1";
			button1.Size = new System.Drawing.Size(80, 26);
			button1.TabIndex = 0;
			button1.Text = "DXFを開く";
			button1.UseVisualStyleBackColor = true;
			button1.Click += new System.EventHandler(this.buttonDxfOpen_Click);
			// 
			// tabPagePath
			// 
			tabPagePath.BackColor = System.Drawing.Color.WhiteSmoke;
			tabPagePath.Controls.Add(this.buttonNcSave2);
			tabPagePath.Controls.Add(this.vScrollBar1);
			tabPagePath.Controls.Add(this.label15);
			tabPagePath.Controls.Add(this.textBoxLaserMein);
			tabPagePath.Controls.Add(this.buttonNcSave);
			tabPagePath.Controls.Add(this.buttonXYZ);
			tabPagePath.Controls.Add(this.buttonXY);
			tabPagePath.Controls.Add(this.label14);
			tabPagePath.Controls.Add(this.checkBoxDoubleBuffa);
			tabPagePath.Controls.Add(this.label7);
			tabPagePath.Controls.Add(this.comboBoxGenten);
			tabPagePath.Controls.Add(this.label16);
			tabPagePath.Controls.Add(this.label21);
			tabPagePath.Controls.Add(this.label2);
			tabPagePath.Controls.Add(this.textBoxKakutyousi);
			tabPagePath.Controls.Add(this.textBoxLaserOff);
			tabPagePath.Controls.Add(this.textBoxLaserOn);
			tabPagePath.Controls.Add(this.textBoxFeed);
			tabPagePath.Controls.Add(this.checkBoxPrOut);
			tabPagePath.Location = new System.Drawing.Point(4, 22);
			tabPagePath.Name = "tabPagePath";
			tabPagePath.Size = new System.Drawing.Size(227, 511);
			tabPagePath.TabIndex = 3;
			tabPagePath.Text = "パス";
			// 
			// buttonNcSave2
			// 
			buttonNcSave2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			buttonNcSave2.Location = new System.Drawing.Point(36, 402);
			buttonNcSave2.Name = "buttonNcSave2";
			buttonNcSave2.Size = new System.Drawing.Size(169, 42);
			buttonNcSave2.TabIndex = 116;
			buttonNcSave2.Text = "NCデータに変換して通信を開始";
			buttonNcSave2.UseVisualStyleBackColor = true;
			buttonNcSave2.Click += new System.EventHandler(this.buttonNcSave2_Click);
			// 
			// vScrollBar1
			// 
			vScrollBar1.Dock = System.Windows.Forms.DockStyle.Left;
			vScrollBar1.LargeChange = 2;
			vScrollBar1.Location = new System.Drawing.Point(0, 0);
			vScrollBar1.Maximum = 1;
			vScrollBar1.Name = "vScrollBar1";
			vScrollBar1.Size = new System.Drawing.Size(19, 511);
			vScrollBar1.TabIndex = 115;
			vScrollBar1.Scroll += new System.Windows.Forms.ScrollEventHandler(this.vScrollBar1_Scroll);
			// 
			// label15
			// 
			label15.AutoSize = true;
			label15.Location = new System.Drawing.Point(28, 76);
			label15.Name = "label15";
			label15.Size = new System.Drawing.Size(95, 12);
			label15.TabIndex = 114;
			label15.Text = "レーザー起動コード";
			// 
			// textBoxLaserMein
			// 
			textBoxLaserMein.Location = new System.Drawing.Point(125, 73);
			textBoxLaserMein.Name = "textBoxLaserMein";
			textBoxLaserMein.Size = new System.Drawing.Size(70, 19);
			textBoxLaserMein.TabIndex = 113;
			// 
			// buttonNcSave
			// 
			buttonNcSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			buttonNcSave.Location = new System.Drawing.Point(36, 459);
			buttonNcSave.Name = "buttonNcSave";
			buttonNcSave.Size = new System.Drawing.Size(169, 42);
			buttonNcSave.TabIndex = 51;
			buttonNcSave.Text = "ファイルに保存";
			buttonNcSave.UseVisualStyleBackColor = true;
			buttonNcSave.Click += new System.EventHandler(this.buttonNCSave_Click);
			// 
			// buttonXYZ
			// 
			buttonXYZ.Location = new System.Drawing.Point(108, 22);
			buttonXYZ.Name = "buttonXYZ";
			buttonXYZ.Size = new System.Drawing.Size(57, 23);
			buttonXYZ.TabIndex = 22;
			buttonXYZ.Text = "XYZ";
			buttonXYZ.UseVisualStyleBackColor = true;
			buttonXYZ.Click += new System.EventHandler(this.buttonXYZ_Click);
			// 
			// buttonXY
			// 
			buttonXY.Location = new System.Drawing.Point(36, 22);
			buttonXY.Name = "buttonXY";
			buttonXY.Size = new System.Drawing.Size(57, 23);
			buttonXY.TabIndex = 21;
			buttonXY.Text = "XY";
			buttonXY.UseVisualStyleBackColor = true;
			buttonXY.Click += new System.EventHandler(this.buttonXY_Click);
			// 
			// label14
			// 
			label14.AutoSize = true;
			label14.Location = new System.Drawing.Point(65, 183);
			label14.Name = "label14";
			label14.Size = new System.Drawing.Size(53, 12);
			label14.TabIndex = 110;
			label14.Text = "出力原点";
			// 
			// checkBoxDoubleBuffa
			// 
			checkBoxDoubleBuffa.AutoSize = true;
			checkBoxDoubleBuffa.Location = new System.Drawing.Point(43, 288);
			checkBoxDoubleBuffa.Name = "checkBoxDoubleBuffa";
			checkBoxDoubleBuffa.Size = new System.Drawing.Size(157, 16);
			checkBoxDoubleBuffa.TabIndex = 105;
			checkBoxDoubleBuffa.Text = "OpenGLダブルバッファを有効";
			checkBoxDoubleBuffa.UseVisualStyleBackColor = true;
			// 
			// label7
			// 
			label7.AutoSize = true;
			label7.Location = new System.Drawing.Point(37, 103);
			label7.Name = "label7";
			label7.Size = new System.Drawing.Size(87, 12);
			label7.TabIndex = 100;
			label7.Text = "レーザーONコード";
			// 
			// comboBoxGenten
			// 
			comboBoxGenten.AutoCompleteCustomSource.AddRange(new string[] {
            "中心",
            "左上",
            "右上",
            "左下",
            "右下"});
			comboBoxGenten.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			comboBoxGenten.FormattingEnabled = true;
			comboBoxGenten.Items.AddRange(new object[] {
            "中心",
            "左上",
            "右上",
            "左下",
            "右下"});
			comboBoxGenten.Location = new System.Drawing.Point(125, 180);
			comboBoxGenten.Name = "comboBoxGenten";
			comboBoxGenten.Size = new System.Drawing.Size(70, 20);
			comboBoxGenten.TabIndex = 109;
			// 
			// label16
			// 
			label16.AutoSize = true;
			label16.Location = new System.Drawing.Point(32, 128);
			label16.Name = "label16";
			label16.Size = new System.Drawing.Size(93, 12);
			label16.TabIndex = 101;
			label16.Text = "レーザーOFFコード";
			// 
			// label21
			// 
			label21.AutoSize = true;
			label21.Location = new System.Drawing.Point(33, 213);
			label21.Name = "label21";
			label21.Size = new System.Drawing.Size(99, 12);
			label21.TabIndex = 104;
			label21.Text = "出力ファイル拡張子";
			// 
			// label2
			// 
			label2.AutoSize = true;
			label2.Location = new System.Drawing.Point(69, 158);
			label2.Name = "label2";
			label2.Size = new System.Drawing.Size(49, 12);
			label2.TabIndex = 108;
			label2.Text = "送り速度";
			// 
			// textBoxKakutyousi
			// 
			textBoxKakutyousi.Location = new System.Drawing.Point(138, 206);
			textBoxKakutyousi.Name = "textBoxKakutyousi";
			textBoxKakutyousi.Size = new System.Drawing.Size(57, 19);
			textBoxKakutyousi.TabIndex = 103;
			// 
			// textBoxLaserOff
			// 
			textBoxLaserOff.Location = new System.Drawing.Point(126, 125);
			textBoxLaserOff.Name = "textBoxLaserOff";
			textBoxLaserOff.Size = new System.Drawing.Size(70, 19);
			textBoxLaserOff.TabIndex = 99;
			// 
			// textBoxLaserOn
			// 
			textBoxLaserOn.Location = new System.Drawing.Point(126, 100);
			textBoxLaserOn.Name = "textBoxLaserOn";
			textBoxLaserOn.Size = new System.Drawing.Size(70, 19);
			textBoxLaserOn.TabIndex = 98;
			// 
			// textBoxFeed
			// 
			textBoxFeed.Location = new System.Drawing.Point(126, 155);
			textBoxFeed.Name = "textBoxFeed";
			textBoxFeed.Size = new System.Drawing.Size(70, 19);
			textBoxFeed.TabIndex = 107;
			// 
			// checkBoxPrOut
			// 
			checkBoxPrOut.AutoSize = true;
			checkBoxPrOut.Location = new System.Drawing.Point(43, 266);
			checkBoxPrOut.Name = "checkBoxPrOut";
			checkBoxPrOut.Size = new System.Drawing.Size(153, 16);
			checkBoxPrOut.TabIndex = 106;
			checkBoxPrOut.Text = "先頭と末尾に％を出力する";
			checkBoxPrOut.UseVisualStyleBackColor = true;
			// 
			// tabPageSerial
			// 
			tabPageSerial.BackColor = System.Drawing.Color.WhiteSmoke;
			tabPageSerial.Controls.Add(panelNcOut);
			tabPageSerial.Controls.Add(panel2);
			tabPageSerial.Location = new System.Drawing.Point(4, 22);
			tabPageSerial.Name = "tabPageSerial";
			tabPageSerial.Size = new System.Drawing.Size(227, 511);
			tabPageSerial.TabIndex = 5;
			tabPageSerial.Text = "通信";
			// 
			// panelNcOut
			// 
			panelNcOut.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			panelNcOut.Controls.Add(statusBar1);
			panelNcOut.Controls.Add(numericUpDown1);
			panelNcOut.Controls.Add(labelDC3);
			panelNcOut.Controls.Add(panel1);
			panelNcOut.Controls.Add(labelDC1);
			panelNcOut.Controls.Add(buttonClose);
			panelNcOut.Controls.Add(textBoxPosY);
			panelNcOut.Controls.Add(textBoxPosX);
			panelNcOut.Controls.Add(buttonHY);
			panelNcOut.Controls.Add(buttonHX);
			panelNcOut.Controls.Add(labelNc5);
			panelNcOut.Controls.Add(labelNc4);
			panelNcOut.Controls.Add(labelNc3);
			panelNcOut.Controls.Add(labelNc2);
			panelNcOut.Controls.Add(labelNc1);
			panelNcOut.Controls.Add(buttonFileOpne);
			panelNcOut.Controls.Add(buttonSTOP);
			panelNcOut.Controls.Add(buttonPose);
			panelNcOut.Controls.Add(buttonRun);
			panelNcOut.Controls.Add(labelY);
			panelNcOut.Controls.Add(labelX);
			panelNcOut.Dock = System.Windows.Forms.DockStyle.Top;
			panelNcOut.Enabled = false;
			panelNcOut.Location = new System.Drawing.Point(0, 169);
			panelNcOut.Name = "panelNcOut";
			panelNcOut.Size = new System.Drawing.Size(227, 339);
			panelNcOut.TabIndex = 17;
			// 
			// statusBar1
			// 
			statusBar1.Dock = System.Windows.Forms.DockStyle.None;
			statusBar1.Location = new System.Drawing.Point(4, 178);
			statusBar1.Name = "statusBar1";
			statusBar1.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
            statusBarG90,
            statusBarG00,
            statusBarRpm,
            statusBarFeed});
			statusBar1.ShowPanels = true;
			statusBar1.Size = new System.Drawing.Size(143, 22);
			statusBar1.SizingGrip = false;
			statusBar1.TabIndex = 110;
			// 
			// statusBarG90
			// 
			statusBarG90.Name = "statusBarG90";
			statusBarG90.Text = "G90";
			statusBarG90.Width = 30;
			// 
			// statusBarG00
			// 
			statusBarG00.Name = "statusBarG00";
			statusBarG00.Text = "G00";
			statusBarG00.Width = 30;
			// 
			// statusBarRpm
			// 
			statusBarRpm.Name = "statusBarRpm";
			statusBarRpm.Text = "S0";
			statusBarRpm.Width = 35;
			// 
			// statusBarFeed
			// 
			statusBarFeed.Name = "statusBarFeed";
			statusBarFeed.Text = "F1000";
			statusBarFeed.Width = 45;
			// 
			// numericUpDown1
			// 
			numericUpDown1.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			numericUpDown1.Increment = new decimal(new int[] {
            10,
            0,
            0,
            0});
			numericUpDown1.Location = new System.Drawing.Point(159, 178);
			numericUpDown1.Maximum = new decimal(new int[] {
            200,
            0,
            0,
            0});
			numericUpDown1.Minimum = new decimal(new int[] {
            10,
            0,
            0,
            0});
			numericUpDown1.Name = "numericUpDown1";
			numericUpDown1.Size = new System.Drawing.Size(55, 23);
			numericUpDown1.TabIndex = 111;
			numericUpDown1.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
			numericUpDown1.ValueChanged += new System.EventHandler(this.numericUpDown1_ValueChanged);
			// 
			// labelDC3
			// 
			labelDC3.AutoSize = true;
			labelDC3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
			labelDC3.Location = new System.Drawing.Point(193, 87);
			labelDC3.Name = "labelDC3";
			labelDC3.Size = new System.Drawing.Size(9, 12);
			labelDC3.TabIndex = 116;
			labelDC3.Text = " ";
			labelDC3.Visible = false;
			// 
			// panel1
			// 
			panel1.Controls.Add(buttonYm);
			panel1.Controls.Add(buttonYp);
			panel1.Controls.Add(buttonXm);
			panel1.Controls.Add(buttonXp);
			panel1.Location = new System.Drawing.Point(34, 247);
			panel1.Name = "panel1";
			panel1.Size = new System.Drawing.Size(138, 91);
			panel1.TabIndex = 113;
			// 
			// buttonYm
			// 
			buttonYm.Location = new System.Drawing.Point(49, 56);
			buttonYm.Name = "buttonYm";
			buttonYm.Size = new System.Drawing.Size(40, 30);
			buttonYm.TabIndex = 117;
			buttonYm.Tag = "4";
			buttonYm.Text = "↓";
			buttonYm.UseVisualStyleBackColor = true;
			buttonYm.MouseDown += new System.Windows.Forms.MouseEventHandler(this.button_MouseDown);
			buttonYm.MouseUp += new System.Windows.Forms.MouseEventHandler(this.button_MouseUp);
			// 
			// buttonYp
			// 
			buttonYp.Location = new System.Drawing.Point(49, 8);
			buttonYp.Name = "buttonYp";
			buttonYp.Size = new System.Drawing.Size(40, 30);
			buttonYp.TabIndex = 116;
			buttonYp.Tag = "3";
			buttonYp.Text = "↑";
			buttonYp.UseVisualStyleBackColor = true;
			buttonYp.MouseDown += new System.Windows.Forms.MouseEventHandler(this.button_MouseDown);
			buttonYp.MouseUp += new System.Windows.Forms.MouseEventHandler(this.button_MouseUp);
			// 
			// buttonXm
			// 
			buttonXm.Location = new System.Drawing.Point(3, 33);
			buttonXm.Name = "buttonXm";
			buttonXm.Size = new System.Drawing.Size(40, 30);
			buttonXm.TabIndex = 115;
			buttonXm.Tag = "2";
			buttonXm.Text = "←";
			buttonXm.UseVisualStyleBackColor = true;
			buttonXm.MouseDown += new System.Windows.Forms.MouseEventHandler(this.button_MouseDown);
			buttonXm.MouseUp += new System.Windows.Forms.MouseEventHandler(this.button_MouseUp);
			// 
			// buttonXp
			// 
			buttonXp.Location = new System.Drawing.Point(95, 33);
			buttonXp.Name = "buttonXp";
			buttonXp.Size = new System.Drawing.Size(40, 30);
			buttonXp.TabIndex = 114;
			buttonXp.Tag = "1";
			buttonXp.Text = "→";
			buttonXp.UseVisualStyleBackColor = true;
			buttonXp.MouseDown += new System.Windows.Forms.MouseEventHandler(this.button_MouseDown);
			buttonXp.MouseUp += new System.Windows.Forms.MouseEventHandler(this.button_MouseUp);
			// 
			// labelDC1
			// 
			labelDC1.AutoSize = true;
			labelDC1.BackColor = System.Drawing.Color.Green;
			labelDC1.Location = new System.Drawing.Point(178, 87);
			labelDC1.Name = "labelDC1";
			labelDC1.Size = new System.Drawing.Size(9, 12);
			labelDC1.TabIndex = 115;
			labelDC1.Text = " ";
			labelDC1.Visible = false;
			// 
			// buttonClose
			// 
			buttonClose.Location = new System.Drawing.Point(175, 143);
			buttonClose.Name = "buttonClose";
			buttonClose.Size = new System.Drawing.Size(47, 27);
			buttonClose.TabIndex = 111;
			buttonClose.Text = "閉じる";
			buttonClose.UseVisualStyleBackColor = true;
			buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
			// 
			// textBoxPosY
			// 
			textBoxPosY.BackColor = System.Drawing.Color.Black;
			textBoxPosY.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			textBoxPosY.Font = new System.Drawing.Font("MS UI Gothic", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			textBoxPosY.ForeColor = System.Drawing.Color.Yellow;
			textBoxPosY.Location = new System.Drawing.Point(41, 42);
			textBoxPosY.Name = "textBoxPosY";
			textBoxPosY.ReadOnly = true;
			textBoxPosY.Size = new System.Drawing.Size(96, 28);
			textBoxPosY.TabIndex = 110;
			textBoxPosY.Text = "000.000";
			textBoxPosY.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			textBoxPosY.Click += new System.EventHandler(this.textBoxPosY_Click);
			textBoxPosY.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxPosY_KeyPress);
			// 
			// textBoxPosX
			// 
			textBoxPosX.BackColor = System.Drawing.Color.Black;
			textBoxPosX.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			textBoxPosX.Font = new System.Drawing.Font("MS UI Gothic", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			textBoxPosX.ForeColor = System.Drawing.Color.Yellow;
			textBoxPosX.Location = new System.Drawing.Point(41, 6);
			textBoxPosX.Name = "textBoxPosX";
			textBoxPosX.ReadOnly = true;
			textBoxPosX.Size = new System.Drawing.Size(96, 28);
			textBoxPosX.TabIndex = 109;
			textBoxPosX.Text = "000.000";
			textBoxPosX.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			textBoxPosX.Click += new System.EventHandler(this.textBoxPosX_Click);
			textBoxPosX.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxPosX_KeyPress);
			// 
			// buttonHY
			// 
			buttonHY.Location = new System.Drawing.Point(162, 43);
			buttonHY.Name = "buttonHY";
			buttonHY.Size = new System.Drawing.Size(49, 27);
			buttonHY.TabIndex = 26;
			buttonHY.Text = "HomeY";
			buttonHY.UseVisualStyleBackColor = true;
			buttonHY.Click += new System.EventHandler(this.buttonHY_Click);
			// 
			// buttonHX
			// 
			buttonHX.Location = new System.Drawing.Point(162, 7);
			buttonHX.Name = "buttonHX";
			buttonHX.Size = new System.Drawing.Size(49, 27);
			buttonHX.TabIndex = 25;
			buttonHX.Text = "HomeX";
			buttonHX.UseVisualStyleBackColor = true;
			buttonHX.Click += new System.EventHandler(this.buttonHX_Click);
			// 
			// labelNc5
			// 
			labelNc5.AutoEllipsis = true;
			labelNc5.BackColor = System.Drawing.SystemColors.Window;
			labelNc5.Location = new System.Drawing.Point(1, 155);
			labelNc5.Name = "labelNc5";
			labelNc5.Size = new System.Drawing.Size(171, 19);
			labelNc5.TabIndex = 24;
			labelNc5.Tag = "";
			// 
			// labelNc4
			// 
			labelNc4.AutoEllipsis = true;
			labelNc4.BackColor = System.Drawing.SystemColors.Window;
			labelNc4.Location = new System.Drawing.Point(1, 136);
			labelNc4.Name = "labelNc4";
			labelNc4.Size = new System.Drawing.Size(171, 19);
			labelNc4.TabIndex = 23;
			labelNc4.Tag = "";
			// 
			// labelNc3
			// 
			labelNc3.AutoEllipsis = true;
			labelNc3.BackColor = System.Drawing.SystemColors.Window;
			labelNc3.Location = new System.Drawing.Point(1, 117);
			labelNc3.Name = "labelNc3";
			labelNc3.Size = new System.Drawing.Size(171, 19);
			labelNc3.TabIndex = 22;
			labelNc3.Tag = "";
			// 
			// labelNc2
			// 
			labelNc2.AutoEllipsis = true;
			labelNc2.BackColor = System.Drawing.SystemColors.Window;
			labelNc2.Location = new System.Drawing.Point(1, 98);
			labelNc2.Name = "labelNc2";
			labelNc2.Size = new System.Drawing.Size(171, 19);
			labelNc2.TabIndex = 21;
			labelNc2.Tag = "";
			// 
			// labelNc1
			// 
			labelNc1.AutoEllipsis = true;
			labelNc1.BackColor = System.Drawing.SystemColors.Window;
			labelNc1.Location = new System.Drawing.Point(1, 79);
			labelNc1.Name = "labelNc1";
			labelNc1.Size = new System.Drawing.Size(171, 19);
			labelNc1.TabIndex = 20;
			labelNc1.Tag = "";
			// 
			// buttonFileOpne
			// 
			buttonFileOpne.Location = new System.Drawing.Point(175, 110);
			buttonFileOpne.Name = "buttonFileOpne";
			buttonFileOpne.Size = new System.Drawing.Size(47, 27);
			buttonFileOpne.TabIndex = 19;
			buttonFileOpne.Text = "開く";
			buttonFileOpne.UseVisualStyleBackColor = true;
			buttonFileOpne.Click += new System.EventHandler(this.buttonFileOpne_Click);
			// 
			// buttonSTOP
			// 
			buttonSTOP.BackColor = System.Drawing.Color.OrangeRed;
			buttonSTOP.Enabled = false;
			buttonSTOP.ForeColor = System.Drawing.Color.Yellow;
			buttonSTOP.Location = new System.Drawing.Point(148, 204);
			buttonSTOP.Name = "buttonSTOP";
			buttonSTOP.Size = new System.Drawing.Size(63, 38);
			buttonSTOP.TabIndex = 18;
			buttonSTOP.Text = "停止";
			buttonSTOP.UseVisualStyleBackColor = false;
			buttonSTOP.Click += new System.EventHandler(this.buttonSTOP_Click);
			// 
			// buttonPose
			// 
			buttonPose.BackColor = System.Drawing.Color.Yellow;
			buttonPose.Location = new System.Drawing.Point(79, 204);
			buttonPose.Name = "buttonPose";
			buttonPose.Size = new System.Drawing.Size(63, 37);
			buttonPose.TabIndex = 17;
			buttonPose.Text = "一時停止";
			buttonPose.UseVisualStyleBackColor = false;
			buttonPose.Click += new System.EventHandler(this.buttonPose_Click);
			// 
			// buttonRun
			// 
			buttonRun.BackColor = System.Drawing.Color.Green;
			buttonRun.ForeColor = System.Drawing.Color.Yellow;
			buttonRun.Location = new System.Drawing.Point(11, 204);
			buttonRun.Name = "buttonRun";
			buttonRun.Size = new System.Drawing.Size(63, 37);
			buttonRun.TabIndex = 16;
			buttonRun.Text = "起動";
			buttonRun.UseVisualStyleBackColor = false;
			buttonRun.Click += new System.EventHandler(this.buttonRun_Click);
			// 
			// labelY
			// 
			labelY.BackColor = System.Drawing.Color.Black;
			labelY.Font = new System.Drawing.Font("MS UI Gothic", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			labelY.ForeColor = System.Drawing.Color.Yellow;
			labelY.Location = new System.Drawing.Point(16, 42);
			labelY.Name = "labelY";
			labelY.Size = new System.Drawing.Size(22, 28);
			labelY.TabIndex = 14;
			labelY.Text = "Y";
			labelY.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			labelY.Click += new System.EventHandler(this.labelY_Click);
			// 
			// labelX
			// 
			labelX.BackColor = System.Drawing.Color.Black;
			labelX.Font = new System.Drawing.Font("MS UI Gothic", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			labelX.ForeColor = System.Drawing.Color.Yellow;
			labelX.Location = new System.Drawing.Point(15, 6);
			labelX.Name = "labelX";
			labelX.Size = new System.Drawing.Size(23, 28);
			labelX.TabIndex = 12;
			labelX.Text = "X";
			labelX.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			labelX.Click += new System.EventHandler(this.labelX_Click);
			// 
			// panel2
			// 
			panel2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			panel2.Controls.Add(btnClear);
			panel2.Controls.Add(buttonLaserSet);
			panel2.Controls.Add(textBoxRxData);
			panel2.Controls.Add(buttonReset);
			panel2.Controls.Add(cmbCOMPort);
			panel2.Controls.Add(labelPort);
			panel2.Controls.Add(label30);
			panel2.Controls.Add(btnOpen);
			panel2.Controls.Add(textBoxMDI);
			panel2.Dock = System.Windows.Forms.DockStyle.Top;
			panel2.Location = new System.Drawing.Point(0, 0);
			panel2.Name = "panel2";
			panel2.Size = new System.Drawing.Size(227, 169);
			panel2.TabIndex = 110;
			// 
			// btnClear
			// 
			btnClear.Location = new System.Drawing.Point(5, 85);
			btnClear.Margin = new System.Windows.Forms.Padding(1, 2, 1, 2);
			btnClear.Name = "btnClear";
			btnClear.Size = new System.Drawing.Size(42, 28);
			btnClear.TabIndex = 28;
			btnClear.Text = "消去";
			btnClear.UseVisualStyleBackColor = true;
			btnClear.Click += new System.EventHandler(this.btnClear_Click);
			// 
			// buttonLaserSet
			// 
			buttonLaserSet.Location = new System.Drawing.Point(175, 129);
			buttonLaserSet.Name = "buttonLaserSet";
			buttonLaserSet.Size = new System.Drawing.Size(43, 25);
			buttonLaserSet.TabIndex = 119;
			buttonLaserSet.Text = "設定";
			buttonLaserSet.UseVisualStyleBackColor = true;
			buttonLaserSet.Click += new System.EventHandler(this.buttonLaserSet_Click);
			// 
			// textBoxRxData
			// 
			textBoxRxData.Location = new System.Drawing.Point(52, 74);
			textBoxRxData.Margin = new System.Windows.Forms.Padding(1, 2, 1, 2);
			textBoxRxData.Multiline = true;
			textBoxRxData.Name = "textBoxRxData";
			textBoxRxData.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			textBoxRxData.Size = new System.Drawing.Size(150, 39);
			textBoxRxData.TabIndex = 27;
			// 
			// buttonReset
			// 
			buttonReset.BackColor = System.Drawing.Color.Silver;
			buttonReset.Location = new System.Drawing.Point(57, 121);
			buttonReset.Name = "buttonReset";
			buttonReset.Size = new System.Drawing.Size(102, 41);
			buttonReset.TabIndex = 113;
			buttonReset.Text = "REST";
			buttonReset.UseVisualStyleBackColor = false;
			buttonReset.Click += new System.EventHandler(this.buttonReset_Click);
			// 
			// cmbCOMPort
			// 
			cmbCOMPort.FormattingEnabled = true;
			cmbCOMPort.Location = new System.Drawing.Point(52, 13);
			cmbCOMPort.Margin = new System.Windows.Forms.Padding(1, 2, 1, 2);
			cmbCOMPort.Name = "cmbCOMPort";
			cmbCOMPort.Size = new System.Drawing.Size(59, 20);
			cmbCOMPort.TabIndex = 16;
			cmbCOMPort.Text = "- Select -";
			// 
			// labelPort
			// 
			labelPort.AutoSize = true;
			labelPort.Location = new System.Drawing.Point(11, 16);
			labelPort.Name = "labelPort";
			labelPort.Size = new System.Drawing.Size(33, 12);
			labelPort.TabIndex = 15;
			labelPort.Text = "ポート";
			labelPort.Click += new System.EventHandler(this.labelPort_Click);
			// 
			// label30
			// 
			label30.AutoSize = true;
			label30.Location = new System.Drawing.Point(14, 50);
			label30.Name = "label30";
			label30.Size = new System.Drawing.Size(25, 12);
			label30.TabIndex = 25;
			label30.Text = "MDI";
			// 
			// btnOpen
			// 
			btnOpen.Location = new System.Drawing.Point(121, 10);
			btnOpen.Margin = new System.Windows.Forms.Padding(1, 2, 1, 2);
			btnOpen.Name = "btnOpen";
			btnOpen.Size = new System.Drawing.Size(81, 25);
			btnOpen.TabIndex = 17;
			btnOpen.Text = "通信Open";
			btnOpen.UseVisualStyleBackColor = true;
			btnOpen.Click += new System.EventHandler(this.btnOpen_Click);
			// 
			// textBoxMDI
			// 
			textBoxMDI.Location = new System.Drawing.Point(52, 47);
			textBoxMDI.Name = "textBoxMDI";
			textBoxMDI.Size = new System.Drawing.Size(150, 19);
			textBoxMDI.TabIndex = 22;
			textBoxMDI.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxMDI_KeyPress);
			// 
			// groupBoxSerialSet
			// 
			groupBoxSerialSet.Controls.Add(checkBoxOP3);
			groupBoxSerialSet.Controls.Add(checkBoxOP2);
			groupBoxSerialSet.Controls.Add(checkBoxOP1);
			groupBoxSerialSet.Controls.Add(groupBox4);
			groupBoxSerialSet.Controls.Add(buttonSetClose);
			groupBoxSerialSet.Controls.Add(panel4);
			groupBoxSerialSet.Controls.Add(label18);
			groupBoxSerialSet.Controls.Add(label31);
			groupBoxSerialSet.Controls.Add(textBoxPPitX);
			groupBoxSerialSet.Controls.Add(panel3);
			groupBoxSerialSet.Controls.Add(textBoxMinFeed);
			groupBoxSerialSet.Controls.Add(textBoxHomeFeed);
			groupBoxSerialSet.Controls.Add(label22);
			groupBoxSerialSet.Controls.Add(label25);
			groupBoxSerialSet.Controls.Add(textBoxMaxFeed);
			groupBoxSerialSet.Controls.Add(textBoxTolerance);
			groupBoxSerialSet.Controls.Add(label20);
			groupBoxSerialSet.Controls.Add(label24);
			groupBoxSerialSet.Controls.Add(label23);
			groupBoxSerialSet.Controls.Add(textBoxPPitY);
			groupBoxSerialSet.Controls.Add(label19);
			groupBoxSerialSet.Controls.Add(textBoxAccel);
			groupBoxSerialSet.Location = new System.Drawing.Point(412, 46);
			groupBoxSerialSet.Name = "groupBoxSerialSet";
			groupBoxSerialSet.Size = new System.Drawing.Size(187, 446);
			groupBoxSerialSet.TabIndex = 109;
			groupBoxSerialSet.TabStop = false;
			groupBoxSerialSet.Text = "コントローラー設定";
			groupBoxSerialSet.Visible = false;
			// 
			// checkBoxOP3
			// 
			checkBoxOP3.AutoSize = true;
			checkBoxOP3.Location = new System.Drawing.Point(18, 362);
			checkBoxOP3.Name = "checkBoxOP3";
			checkBoxOP3.Size = new System.Drawing.Size(156, 16);
			checkBoxOP3.TabIndex = 115;
			checkBoxOP3.Text = "レーザー出力ボリューム有効";
			checkBoxOP3.UseVisualStyleBackColor = true;
			// 
			// checkBoxOP2
			// 
			checkBoxOP2.AutoSize = true;
			checkBoxOP2.Location = new System.Drawing.Point(18, 341);
			checkBoxOP2.Name = "checkBoxOP2";
			checkBoxOP2.Size = new System.Drawing.Size(137, 16);
			checkBoxOP2.TabIndex = 114;
			checkBoxOP2.Text = "送り速度ボリューム有効";
			checkBoxOP2.UseVisualStyleBackColor = true;
			// 
			// checkBoxOP1
			// 
			checkBoxOP1.AutoSize = true;
			checkBoxOP1.Location = new System.Drawing.Point(18, 319);
			checkBoxOP1.Name = "checkBoxOP1";
			checkBoxOP1.Size = new System.Drawing.Size(141, 16);
			checkBoxOP1.TabIndex = 113;
			checkBoxOP1.Text = "ジョイスティックを使用する";
			checkBoxOP1.UseVisualStyleBackColor = true;
			// 
			// groupBox4
			// 
			groupBox4.Controls.Add(radioButtonMEGA);
			groupBox4.Controls.Add(radioButtonUNO);
			groupBox4.Location = new System.Drawing.Point(12, 267);
			groupBox4.Name = "groupBox4";
			groupBox4.Size = new System.Drawing.Size(163, 44);
			groupBox4.TabIndex = 112;
			groupBox4.TabStop = false;
			groupBox4.Text = "コントローラー";
			// 
			// radioButtonMEGA
			// 
			radioButtonMEGA.AutoSize = true;
			radioButtonMEGA.Checked = true;
			radioButtonMEGA.Location = new System.Drawing.Point(88, 20);
			radioButtonMEGA.Name = "radioButtonMEGA";
			radioButtonMEGA.Size = new System.Drawing.Size(55, 16);
			radioButtonMEGA.TabIndex = 1;
			radioButtonMEGA.TabStop = true;
			radioButtonMEGA.Text = "MEGA";
			radioButtonMEGA.UseVisualStyleBackColor = true;
			// 
			// radioButtonUNO
			// 
			radioButtonUNO.AutoSize = true;
			radioButtonUNO.Location = new System.Drawing.Point(17, 20);
			radioButtonUNO.Name = "radioButtonUNO";
			radioButtonUNO.Size = new System.Drawing.Size(47, 16);
			radioButtonUNO.TabIndex = 0;
			radioButtonUNO.Text = "UNO";
			radioButtonUNO.UseVisualStyleBackColor = true;
			// 
			// buttonSetClose
			// 
			buttonSetClose.Location = new System.Drawing.Point(64, 397);
			buttonSetClose.Name = "buttonSetClose";
			buttonSetClose.Size = new System.Drawing.Size(74, 33);
			buttonSetClose.TabIndex = 111;
			buttonSetClose.Text = "閉じる";
			buttonSetClose.UseVisualStyleBackColor = true;
			buttonSetClose.Click += new System.EventHandler(this.buttonSetClose_Click);
			// 
			// panel4
			// 
			panel4.Controls.Add(radioButtonHomeMY);
			panel4.Controls.Add(radioButtonHomePY);
			panel4.Location = new System.Drawing.Point(82, 233);
			panel4.Name = "panel4";
			panel4.Size = new System.Drawing.Size(94, 24);
			panel4.TabIndex = 110;
			// 
			// radioButtonHomeMY
			// 
			radioButtonHomeMY.AutoSize = true;
			radioButtonHomeMY.Checked = true;
			radioButtonHomeMY.Location = new System.Drawing.Point(49, 3);
			radioButtonHomeMY.Name = "radioButtonHomeMY";
			radioButtonHomeMY.Size = new System.Drawing.Size(36, 16);
			radioButtonHomeMY.TabIndex = 19;
			radioButtonHomeMY.TabStop = true;
			radioButtonHomeMY.Text = "-Y";
			radioButtonHomeMY.UseVisualStyleBackColor = true;
			// 
			// radioButtonHomePY
			// 
			radioButtonHomePY.AutoSize = true;
			radioButtonHomePY.Location = new System.Drawing.Point(4, 2);
			radioButtonHomePY.Name = "radioButtonHomePY";
			radioButtonHomePY.Size = new System.Drawing.Size(36, 16);
			radioButtonHomePY.TabIndex = 18;
			radioButtonHomePY.Text = "+Y";
			radioButtonHomePY.UseVisualStyleBackColor = true;
			// 
			// label18
			// 
			label18.AutoSize = true;
			label18.Location = new System.Drawing.Point(8, 28);
			label18.Name = "label18";
			label18.Size = new System.Drawing.Size(95, 12);
			label18.TabIndex = 0;
			label18.Text = "X軸パルス数/1mm";
			// 
			// label31
			// 
			label31.AutoSize = true;
			label31.Location = new System.Drawing.Point(19, 222);
			label31.Name = "label31";
			label31.Size = new System.Drawing.Size(53, 12);
			label31.TabIndex = 15;
			label31.Text = "原点復帰";
			// 
			// textBoxPPitX
			// 
			textBoxPPitX.Location = new System.Drawing.Point(109, 25);
			textBoxPPitX.Name = "textBoxPPitX";
			textBoxPPitX.Size = new System.Drawing.Size(67, 19);
			textBoxPPitX.TabIndex = 1;
			// 
			// panel3
			// 
			panel3.Controls.Add(radioButtonHomePX);
			panel3.Controls.Add(radioButtonHomeMX);
			panel3.Location = new System.Drawing.Point(82, 206);
			panel3.Name = "panel3";
			panel3.Size = new System.Drawing.Size(94, 25);
			panel3.TabIndex = 109;
			// 
			// radioButtonHomePX
			// 
			radioButtonHomePX.AutoSize = true;
			radioButtonHomePX.Location = new System.Drawing.Point(3, 4);
			radioButtonHomePX.Name = "radioButtonHomePX";
			radioButtonHomePX.Size = new System.Drawing.Size(36, 16);
			radioButtonHomePX.TabIndex = 16;
			radioButtonHomePX.Text = "+X";
			radioButtonHomePX.UseVisualStyleBackColor = true;
			// 
			// radioButtonHomeMX
			// 
			radioButtonHomeMX.AutoSize = true;
			radioButtonHomeMX.Checked = true;
			radioButtonHomeMX.Location = new System.Drawing.Point(49, 3);
			radioButtonHomeMX.Name = "radioButtonHomeMX";
			radioButtonHomeMX.Size = new System.Drawing.Size(36, 16);
			radioButtonHomeMX.TabIndex = 17;
			radioButtonHomeMX.TabStop = true;
			radioButtonHomeMX.Text = "-X";
			radioButtonHomeMX.UseVisualStyleBackColor = true;
			// 
			// textBoxMinFeed
			// 
			textBoxMinFeed.Location = new System.Drawing.Point(109, 75);
			textBoxMinFeed.Name = "textBoxMinFeed";
			textBoxMinFeed.Size = new System.Drawing.Size(67, 19);
			textBoxMinFeed.TabIndex = 5;
			// 
			// textBoxHomeFeed
			// 
			textBoxHomeFeed.Location = new System.Drawing.Point(109, 125);
			textBoxHomeFeed.Name = "textBoxHomeFeed";
			textBoxHomeFeed.Size = new System.Drawing.Size(67, 19);
			textBoxHomeFeed.TabIndex = 13;
			// 
			// label22
			// 
			label22.AutoSize = true;
			label22.Location = new System.Drawing.Point(42, 105);
			label22.Name = "label22";
			label22.Size = new System.Drawing.Size(61, 12);
			label22.TabIndex = 6;
			label22.Text = "早送り速度";
			// 
			// label25
			// 
			label25.AutoSize = true;
			label25.Location = new System.Drawing.Point(26, 130);
			label25.Name = "label25";
			label25.Size = new System.Drawing.Size(77, 12);
			label25.TabIndex = 12;
			label25.Text = "原点復帰速度";
			// 
			// textBoxMaxFeed
			// 
			textBoxMaxFeed.Location = new System.Drawing.Point(109, 100);
			textBoxMaxFeed.Name = "textBoxMaxFeed";
			textBoxMaxFeed.Size = new System.Drawing.Size(67, 19);
			textBoxMaxFeed.TabIndex = 7;
			// 
			// textBoxTolerance
			// 
			textBoxTolerance.Location = new System.Drawing.Point(109, 175);
			textBoxTolerance.Name = "textBoxTolerance";
			textBoxTolerance.Size = new System.Drawing.Size(67, 19);
			textBoxTolerance.TabIndex = 11;
			// 
			// label20
			// 
			label20.AutoSize = true;
			label20.Location = new System.Drawing.Point(10, 80);
			label20.Name = "label20";
			label20.Size = new System.Drawing.Size(93, 12);
			label20.TabIndex = 4;
			label20.Text = "デフォルト送り速度";
			// 
			// label24
			// 
			label24.AutoSize = true;
			label24.Location = new System.Drawing.Point(19, 180);
			label24.Name = "label24";
			label24.Size = new System.Drawing.Size(84, 12);
			label24.TabIndex = 10;
			label24.Text = "円弧トレランス値";
			// 
			// label23
			// 
			label23.AutoSize = true;
			label23.Location = new System.Drawing.Point(62, 155);
			label23.Name = "label23";
			label23.Size = new System.Drawing.Size(41, 12);
			label23.TabIndex = 8;
			label23.Text = "加速度";
			// 
			// textBoxPPitY
			// 
			textBoxPPitY.Location = new System.Drawing.Point(109, 50);
			textBoxPPitY.Name = "textBoxPPitY";
			textBoxPPitY.Size = new System.Drawing.Size(67, 19);
			textBoxPPitY.TabIndex = 3;
			// 
			// label19
			// 
			label19.AutoSize = true;
			label19.Location = new System.Drawing.Point(8, 55);
			label19.Name = "label19";
			label19.Size = new System.Drawing.Size(95, 12);
			label19.TabIndex = 2;
			label19.Text = "Y軸パルス数/1mm";
			// 
			// textBoxAccel
			// 
			textBoxAccel.Location = new System.Drawing.Point(109, 150);
			textBoxAccel.Name = "textBoxAccel";
			textBoxAccel.Size = new System.Drawing.Size(67, 19);
			textBoxAccel.TabIndex = 9;
			// 
			// pictureBox1
			// 
			pictureBox1.Location = new System.Drawing.Point(30, 168);
			pictureBox1.Name = "pictureBox1";
			pictureBox1.Size = new System.Drawing.Size(106, 99);
			pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
			pictureBox1.TabIndex = 1;
			pictureBox1.TabStop = false;
			pictureBox1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pictureBox1_MouseMove);
			pictureBox1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBox1_MouseDown);
			pictureBox1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictureBox1_MouseUp);
			// 
			// menuStrip1
			// 
			menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            ファイルToolStripMenuItem,
            ヘルプToolStripMenuItem});
			menuStrip1.Location = new System.Drawing.Point(0, 0);
			menuStrip1.Name = "menuStrip1";
			menuStrip1.Size = new System.Drawing.Size(840, 24);
			menuStrip1.TabIndex = 53;
			menuStrip1.Text = "menuStrip1";
			// 
			// ファイルToolStripMenuItem
			// 
			ファイルToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            開くToolStripMenuItem,
            名前をToolStripMenuItem,
            toolStripSeparator1,
            toolStripMenuItemFile0,
            toolStripMenuItemFile1,
            toolStripMenuItemFile2,
            toolStripMenuItemFile3,
            toolStripMenuItemFile4,
            toolStripSeparator2,
            終了ToolStripMenuItem});
			ファイルToolStripMenuItem.Name = "ファイルToolStripMenuItem";
			ファイルToolStripMenuItem.Size = new System.Drawing.Size(53, 20);
			ファイルToolStripMenuItem.Text = "ファイル";
			// 
			// 開くToolStripMenuItem
			// 
			開くToolStripMenuItem.Name = "開くToolStripMenuItem";
			開くToolStripMenuItem.Size = new System.Drawing.Size(161, 22);
			開くToolStripMenuItem.Text = "開く";
			開くToolStripMenuItem.Click += new System.EventHandler(this.開くToolStripMenuItem_Click);
			// 
			// 名前をToolStripMenuItem
			// 
			名前をToolStripMenuItem.Name = "名前をToolStripMenuItem";
			名前をToolStripMenuItem.Size = new System.Drawing.Size(161, 22);
			名前をToolStripMenuItem.Text = "名前を付けて保存";
			名前をToolStripMenuItem.Click += new System.EventHandler(this.名前をToolStripMenuItem_Click);
			// 
			// toolStripSeparator1
			// 
			toolStripSeparator1.Name = "toolStripSeparator1";
			toolStripSeparator1.Size = new System.Drawing.Size(158, 6);
			// 
			// toolStripMenuItemFile0
			// 
			toolStripMenuItemFile0.Name = "toolStripMenuItemFile0";
			toolStripMenuItemFile0.Size = new System.Drawing.Size(161, 22);
			toolStripMenuItemFile0.Click += new System.EventHandler(this.toolStripMenuItemFile0_Click);
			// 
			// toolStripMenuItemFile1
			// 
			toolStripMenuItemFile1.Name = "toolStripMenuItemFile1";
			toolStripMenuItemFile1.Size = new System.Drawing.Size(161, 22);
			toolStripMenuItemFile1.Click += new System.EventHandler(this.toolStripMenuItemFile0_Click);
			// 
			// toolStripMenuItemFile2
			// 
			toolStripMenuItemFile2.Name = "toolStripMenuItemFile2";
			toolStripMenuItemFile2.Size = new System.Drawing.Size(161, 22);
			toolStripMenuItemFile2.Click += new System.EventHandler(this.toolStripMenuItemFile0_Click);
			// 
			// toolStripMenuItemFile3
			// 
			toolStripMenuItemFile3.Name = "toolStripMenuItemFile3";
			toolStripMenuItemFile3.Size = new System.Drawing.Size(161, 22);
			toolStripMenuItemFile3.Click += new System.EventHandler(this.toolStripMenuItemFile0_Click);
			// 
			// toolStripMenuItemFile4
			// 
			toolStripMenuItemFile4.Name = "toolStripMenuItemFile4";
			toolStripMenuItemFile4.Size = new System.Drawing.Size(161, 22);
			toolStripMenuItemFile4.Click += new System.EventHandler(this.toolStripMenuItemFile0_Click);
			// 
			// toolStripSeparator2
			// 
			toolStripSeparator2.Name = "toolStripSeparator2";
			toolStripSeparator2.Size = new System.Drawing.Size(158, 6);
			// 
			// 終了ToolStripMenuItem
			// 
			終了ToolStripMenuItem.Name = "終了ToolStripMenuItem";
			終了ToolStripMenuItem.Size = new System.Drawing.Size(161, 22);
			終了ToolStripMenuItem.Text = "終了";
			終了ToolStripMenuItem.Click += new System.EventHandler(this.終了ToolStripMenuItem_Click);
			// 
			// ヘルプToolStripMenuItem
			// 
			ヘルプToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            バージョン情報ToolStripMenuItem,
            ライセンス登録ToolStripMenuItem});
			ヘルプToolStripMenuItem.Name = "ヘルプToolStripMenuItem";
			ヘルプToolStripMenuItem.Size = new System.Drawing.Size(48, 20);
			ヘルプToolStripMenuItem.Text = "ヘルプ";
			// 
			// バージョン情報ToolStripMenuItem
			// 
			バージョン情報ToolStripMenuItem.Name = "バージョン情報ToolStripMenuItem";
			バージョン情報ToolStripMenuItem.Size = new System.Drawing.Size(143, 22);
			バージョン情報ToolStripMenuItem.Text = "バージョン情報";
			バージョン情報ToolStripMenuItem.Click += new System.EventHandler(this.バージョン情報ToolStripMenuItem_Click);
			// 
			// ライセンス登録ToolStripMenuItem
			// 
			ライセンス登録ToolStripMenuItem.Name = "ライセンス登録ToolStripMenuItem";
			ライセンス登録ToolStripMenuItem.Size = new System.Drawing.Size(143, 22);
			ライセンス登録ToolStripMenuItem.Text = "ライセンス登録";
			ライセンス登録ToolStripMenuItem.Click += new System.EventHandler(this.ライセンス登録ToolStripMenuItem_Click);
			// 
			// panelMsg
			// 
			panelMsg.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			panelMsg.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			panelMsg.Controls.Add(labelMsg);
			panelMsg.Controls.Add(buttonCancel);
			panelMsg.Location = new System.Drawing.Point(109, 498);
			panelMsg.Name = "panelMsg";
			panelMsg.Size = new System.Drawing.Size(272, 40);
			panelMsg.TabIndex = 54;
			panelMsg.Visible = false;
			// 
			// labelMsg
			// 
			labelMsg.AutoSize = true;
			labelMsg.Location = new System.Drawing.Point(12, 15);
			labelMsg.Name = "labelMsg";
			labelMsg.Size = new System.Drawing.Size(174, 12);
			labelMsg.TabIndex = 109;
			labelMsg.Text = "中止するときはボタンを押してください";
			// 
			// buttonCancel
			// 
			buttonCancel.Location = new System.Drawing.Point(192, 7);
			buttonCancel.Name = "buttonCancel";
			buttonCancel.Size = new System.Drawing.Size(66, 28);
			buttonCancel.TabIndex = 15;
			buttonCancel.Text = "中止";
			buttonCancel.UseVisualStyleBackColor = true;
			buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// panelNcPath
			// 
			panelNcPath.AutoScroll = true;
			panelNcPath.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
			panelNcPath.Location = new System.Drawing.Point(36, 59);
			panelNcPath.Name = "panelNcPath";
			panelNcPath.Size = new System.Drawing.Size(87, 89);
			panelNcPath.TabIndex = 106;
			panelNcPath.Visible = false;
			panelNcPath.Paint += new System.Windows.Forms.PaintEventHandler(this.panelNcPath_Paint);
			panelNcPath.MouseMove += new System.Windows.Forms.MouseEventHandler(this.panelNcPath_MouseMove);
			panelNcPath.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panelNcPath_MouseDown);
			panelNcPath.MouseUp += new System.Windows.Forms.MouseEventHandler(this.panelNcPath_MouseUp);
			// 
			// labelCadMsg
			// 
			labelCadMsg.AutoSize = true;
			labelCadMsg.Dock = System.Windows.Forms.DockStyle.Top;
			labelCadMsg.Location = new System.Drawing.Point(0, 24);
			labelCadMsg.Name = "labelCadMsg";
			labelCadMsg.Size = new System.Drawing.Size(46, 12);
			labelCadMsg.TabIndex = 107;
			labelCadMsg.Text = "CadMsg";
			labelCadMsg.Visible = false;
			// 
			// panelKakudai
			// 
			panelKakudai.BackColor = System.Drawing.SystemColors.Control;
			panelKakudai.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			panelKakudai.Controls.Add(buttonOK);
			panelKakudai.Controls.Add(buttonToSmole);
			panelKakudai.Controls.Add(buttonToBig);
			panelKakudai.Location = new System.Drawing.Point(235, 304);
			panelKakudai.Name = "panelKakudai";
			panelKakudai.Size = new System.Drawing.Size(49, 87);
			panelKakudai.TabIndex = 108;
			panelKakudai.Visible = false;
			// 
			// buttonOK
			// 
			buttonOK.Location = new System.Drawing.Point(3, 58);
			buttonOK.Name = "buttonOK";
			buttonOK.Size = new System.Drawing.Size(41, 23);
			buttonOK.TabIndex = 2;
			buttonOK.Text = "確定";
			buttonOK.UseVisualStyleBackColor = true;
			buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonToSmole
			// 
			buttonToSmole.Location = new System.Drawing.Point(3, 29);
			buttonToSmole.Name = "buttonToSmole";
			buttonToSmole.Size = new System.Drawing.Size(41, 23);
			buttonToSmole.TabIndex = 1;
			buttonToSmole.Text = "縮小";
			buttonToSmole.UseVisualStyleBackColor = true;
			buttonToSmole.Click += new System.EventHandler(this.buttonToSmole_Click);
			// 
			// buttonToBig
			// 
			buttonToBig.Location = new System.Drawing.Point(3, 3);
			buttonToBig.Name = "buttonToBig";
			buttonToBig.Size = new System.Drawing.Size(41, 23);
			buttonToBig.TabIndex = 0;
			buttonToBig.Text = "拡大";
			buttonToBig.UseVisualStyleBackColor = true;
			buttonToBig.Click += new System.EventHandler(this.buttonToBig_Click);
			// 
			// serialPort1
			// 
			serialPort1.DataReceived += new System.IO.Ports.SerialDataReceivedEventHandler(this.serialPort1_DataReceived);
			// 
			// Form1
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(840, 561);
			this.Controls.Add(this.labelCadMsg);
			this.Controls.Add(this.panelNcPath);
			this.Controls.Add(this.groupBoxSerialSet);
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(tabControl1);
			this.Controls.Add(panelMsg);
			this.Controls.Add(panelKakudai);
			this.Controls.Add(menuStrip1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.KeyPreview = true;
			this.MinimumSize = new System.Drawing.Size(850, 600);
			this.Name = "Form1";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "LaserDraw-V2";
			this.Load += new System.EventHandler(this.FormMein_Load);
			this.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.Form1_MouseWheel);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormMein_FormClosing);
			this.Resize += new System.EventHandler(this.FormMein_Resize);
			tabControl1.ResumeLayout(false);
			tabPagePicture.ResumeLayout(false);
			tabPagePicture.PerformLayout();
			panelAdress.ResumeLayout(false);
			panelAdress.PerformLayout();
			groupBox3.ResumeLayout(false);
			groupBox3.PerformLayout();
			tabPageMoji.ResumeLayout(false);
			tabPageMoji.PerformLayout();
			toolStrip1.ResumeLayout(false);
			toolStrip1.PerformLayout();
			groupBox1.ResumeLayout(false);
			groupBox1.PerformLayout();
			tabPageCAD.ResumeLayout(false);
			tabPageCAD.PerformLayout();
			toolStrip2.ResumeLayout(false);
			toolStrip2.PerformLayout();
			groupBox2.ResumeLayout(false);
			groupBox2.PerformLayout();
			tabPagePath.ResumeLayout(false);
			tabPagePath.PerformLayout();
			tabPageSerial.ResumeLayout(false);
			panelNcOut.ResumeLayout(false);
			panelNcOut.PerformLayout();
			((System.ComponentModel.ISupportInitialize)this.statusBarG90).EndInit();
			((System.ComponentModel.ISupportInitialize)this.statusBarG00).EndInit();
			((System.ComponentModel.ISupportInitialize)this.statusBarRpm).EndInit();
			((System.ComponentModel.ISupportInitialize)this.statusBarFeed).EndInit();
			((System.ComponentModel.ISupportInitialize)this.numericUpDown1).EndInit();
			panel1.ResumeLayout(false);
			panel2.ResumeLayout(false);
			panel2.PerformLayout();
			groupBoxSerialSet.ResumeLayout(false);
			groupBoxSerialSet.PerformLayout();
			groupBox4.ResumeLayout(false);
			groupBox4.PerformLayout();
			panel4.ResumeLayout(false);
			panel4.PerformLayout();
			panel3.ResumeLayout(false);
			panel3.PerformLayout();
			((System.ComponentModel.ISupportInitialize)this.pictureBox1).EndInit();
			menuStrip1.ResumeLayout(false);
			menuStrip1.PerformLayout();
			panelMsg.ResumeLayout(false);
			panelMsg.PerformLayout();
			panelKakudai.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
	}
}
