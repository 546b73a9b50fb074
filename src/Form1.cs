/*
 * Loads a picture, converts it to grey and turns it into laser scan records, which it then
 * previews in a panel through an OpenGL wrapper. A loaded image is copied twice: OrignalImage
 * keeps one copy, and pictureBox1.Image holds the working copy that NcOutSubImage reads.
 * NcOutSubImage checks the size and pitch fields, converts the picture into a byte array of grey
 * levels, and passes it to MakeDotDataLaser. MakeDotDataLaser fills the shared lineData list with
 * a back-and-forth raster of segments, each carrying its grey level as Z. Draw then renders
 * lineData, or ClassNc.ncData in the 'M' and 'C' modes, up to the record selected by vScrollBar1,
 * using the projection that ViewClear and ViewSet set up. The cancel button sets Stop, and the
 * Application.DoEvents calls during long work let that click be handled.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Collections.Specialized;

namespace LaserDraw
{
    public partial class Form1 : Form
    {
        private System.Windows.Forms.TabPage tabPageMoji;
        private System.Windows.Forms.TabPage tabPagePicture;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label labelCR;
        private System.Windows.Forms.TextBox textBoxCR;
        public System.Windows.Forms.ComboBox comboBoxWaku;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button buttonWakuSet;
        private System.Windows.Forms.Button buttonNcSave;
        /// <summary>
        /// Flips the boolean that NcOutSubImage passes to setBitmapToDotUnsafeFaster when it builds
        /// the grey-level array.
        /// </summary>
        private System.Windows.Forms.CheckBox checkBoxInvertFlag;
        private System.Windows.Forms.TextBox textBoxPitY;
        private System.Windows.Forms.Label label29;
        private System.Windows.Forms.TextBox textBoxPitX;
        private System.Windows.Forms.Label label28;
        private System.Windows.Forms.Button buttonOpen;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton toolStripButtonCancel;
        private System.Windows.Forms.ToolStripButton toolStripButtonMove;
        private System.Windows.Forms.ToolStripButton toolStripButtonSize;
        private System.Windows.Forms.ToolStripButton toolStripButtonDel;
        private System.Windows.Forms.Button buttonAdd;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem ファイルToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 開くToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 名前をToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemFile0;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemFile1;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemFile2;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemFile3;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemFile4;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem 終了ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem ヘルプToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem バージョン情報ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem ライセンス登録ToolStripMenuItem;
        private System.Windows.Forms.Panel panelMsg;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.CheckBox checkBoxPrOut;
        private System.Windows.Forms.CheckBox checkBoxDoubleBuffa;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.TextBox textBoxKakutyousi;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox textBoxLaserOff;
        private System.Windows.Forms.TextBox textBoxLaserOn;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox textBoxFeed;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.ComboBox comboBoxGenten;
        private System.Windows.Forms.Button buttonImagePath;
        private System.Windows.Forms.Button buttonMojiPath;
        private System.Windows.Forms.Panel panelNcPath;
        private System.Windows.Forms.TabPage tabPagePath;
        private System.Windows.Forms.Button buttonXYZ;
        private System.Windows.Forms.Button buttonXY;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox textBoxMY;
        private System.Windows.Forms.TextBox textBoxMX;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox textBoxIY;
        private System.Windows.Forms.TextBox textBoxIX;
        private System.Windows.Forms.Label labelCadMsg;
        private System.Windows.Forms.Panel panelKakudai;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonToSmole;
        private System.Windows.Forms.Button buttonToBig;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox textBoxGridPit;
        private System.Windows.Forms.Label labelCutType;
        public System.Windows.Forms.ComboBox comboBoxCutType;
        private System.Windows.Forms.Label labelImageSize;
        private System.Windows.Forms.Label labelXYPit;
        private System.Windows.Forms.TextBox textBoxXYPit;
        private System.Windows.Forms.Label labelMsg;
        private System.Windows.Forms.TabPage tabPageCAD;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Button buttonCadPath;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.TextBox textBoxCY;
        private System.Windows.Forms.TextBox textBoxCX;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Button buttonCadEriaSet;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.TextBox textBoxPowerCode1;
        private System.Windows.Forms.Panel panelAdress;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.TextBox textBoxLaserMein;
        private System.Windows.Forms.CheckBox checkBoxWakuChk;
        private System.Windows.Forms.ToolStrip toolStrip2;
        private System.Windows.Forms.ToolStripButton toolStripButtonFit;
        private System.Windows.Forms.ToolStripButton toolStripButtonCentar;
        private System.Windows.Forms.ToolStripButton toolStripButtonAllAdd;
        private System.Windows.Forms.ToolStripButton toolStripButtonAllClear;
        private System.Windows.Forms.ToolStripButton toolStripButtonAdd;
        private System.Windows.Forms.ToolStripButton toolStripButtonDell;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparatorS1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparatorS2;
        private System.Windows.Forms.ListBox listBox1;
        private System.Windows.Forms.Button buttonClear;
        private System.Windows.Forms.CheckBox checkBoxListView;
        public System.Windows.Forms.TabControl tabControl1;
        /// <summary>
        /// Its Value limits how many records Draw renders. buttonImagePath_Click sets Maximum to
        /// lineData.Count + 1 and moves Value to it, so a fresh path is drawn whole.
        /// </summary>
        private System.Windows.Forms.VScrollBar vScrollBar1;
        private System.Windows.Forms.ComboBox comboBoxSeido;
        private System.Windows.Forms.Label labelSeido;
        private System.Windows.Forms.TabPage tabPageSerial;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.RadioButton radioButtonHomeMY;
        private System.Windows.Forms.RadioButton radioButtonHomePY;
        private System.Windows.Forms.Label label31;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.RadioButton radioButtonHomePX;
        private System.Windows.Forms.RadioButton radioButtonHomeMX;
        private System.Windows.Forms.TextBox textBoxHomeFeed;
        private System.Windows.Forms.Label label25;
        private System.Windows.Forms.TextBox textBoxTolerance;
        private System.Windows.Forms.Label label24;
        private System.Windows.Forms.TextBox textBoxPPitY;
        private System.Windows.Forms.TextBox textBoxAccel;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.TextBox textBoxMaxFeed;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.TextBox textBoxMinFeed;
        private System.Windows.Forms.TextBox textBoxPPitX;
        private System.Windows.Forms.Button btnClear;
        private System.Windows.Forms.TextBox textBoxRxData;
        private System.Windows.Forms.Label label30;
        private System.Windows.Forms.TextBox textBoxMDI;
        private System.Windows.Forms.Button btnOpen;
        private System.Windows.Forms.Label labelPort;
        private System.Windows.Forms.ComboBox cmbCOMPort;
        private System.Windows.Forms.Panel panelNcOut;
        private System.Windows.Forms.Button buttonClose;
        private System.Windows.Forms.TextBox textBoxPosY;
        private System.Windows.Forms.TextBox textBoxPosX;
        private System.Windows.Forms.Button buttonHY;
        private System.Windows.Forms.Button buttonHX;
        private System.Windows.Forms.Label labelNc5;
        private System.Windows.Forms.Label labelNc4;
        private System.Windows.Forms.Label labelNc3;
        private System.Windows.Forms.Label labelNc2;
        private System.Windows.Forms.Label labelNc1;
        private System.Windows.Forms.Button buttonFileOpne;
        private System.Windows.Forms.Button buttonSTOP;
        private System.Windows.Forms.Button buttonPose;
        private System.Windows.Forms.Button buttonRun;
        private System.Windows.Forms.Label labelY;
        private System.Windows.Forms.Label labelX;
        private System.IO.Ports.SerialPort serialPort1;
        private System.Windows.Forms.Button buttonNcSave2;
        /// <summary>
        /// When checked, MakeDotDataLaser adds three zero-power cells before and after every scan
        /// line and keeps each cell as its own record. NcOutSubImage also checks the per-line cell
        /// count against the board limit.
        /// </summary>
        private System.Windows.Forms.CheckBox checkBoxPro;
        private System.Windows.Forms.TextBox textBoxPowerCode3;
        private System.Windows.Forms.TextBox textBoxPowerCode2;
        private System.Windows.Forms.Label label26;
        private System.Windows.Forms.Label label32;
        private System.Windows.Forms.GroupBox groupBoxSerialSet;
        private System.Windows.Forms.Button buttonReset;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button buttonYm;
        private System.Windows.Forms.Button buttonYp;
        private System.Windows.Forms.Button buttonXm;
        private System.Windows.Forms.Button buttonXp;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Label labelDC3;
        private System.Windows.Forms.Label labelDC1;
        private System.Windows.Forms.Button buttonLaserSet;
        private System.Windows.Forms.NumericUpDown numericUpDown1;
        private System.Windows.Forms.StatusBar statusBar1;
        private System.Windows.Forms.StatusBarPanel statusBarG90;
        private System.Windows.Forms.StatusBarPanel statusBarG00;
        private System.Windows.Forms.StatusBarPanel statusBarRpm;
        private System.Windows.Forms.StatusBarPanel statusBarFeed;
        private System.Windows.Forms.Button buttonSetClose;
        private System.Windows.Forms.CheckBox checkBoxAllPath;
        private System.Windows.Forms.GroupBox groupBox4;
        /// <summary>
        /// The selected board sets the per-line cell limit for Pro output: 500 for UNO and 2000 for
        /// MEGA.
        /// </summary>
        private System.Windows.Forms.RadioButton radioButtonUNO;
        private System.Windows.Forms.RadioButton radioButtonMEGA;
        private System.Windows.Forms.ToolStripButton toolStripButton1;
        private System.Windows.Forms.ToolStripButton toolStripButton2;
        private System.Windows.Forms.CheckBox checkBoxOP3;
        private System.Windows.Forms.CheckBox checkBoxOP2;
        private System.Windows.Forms.CheckBox checkBoxOP1;

        private System.ComponentModel.IContainer components = null;


        private string addFileName = "";
        public Bitmap bmp = new Bitmap(100, 100);
        private uint maxID = 0;
        private bool addOnOffFlag = false;
        private string laserOnCode = "";
        private string laserOffCode = "";

        /// <summary>
        /// Holds its own grey copy of the loaded picture, apart from the copy that is shown and
        /// edited in pictureBox1.
        /// </summary>
        private Bitmap OrignalImage;

        /// <summary>
        /// Scan pitch read from textBoxPitX and textBoxPitY in NcOutSubImage. pitX is also the
        /// length given to every cell record.
        /// </summary>
        private float pitX;
        private float pitY;
        private ushort feed1 = 100;
        private double ofsetX = 0;
        private double ofsetY = 0;

        /// <summary>
        /// Whole-number width taken from the active mode's X-size box by setTextToViewMax.
        /// ViewClear copies it into view_W, and ViewSet uses it for the depth range.
        /// </summary>
        private ushort viewMax;
        /// <summary>
        /// view_W and view_H are half the visible width and height passed to glOrtho. CenterX and
        /// CenterY are the centre of the view.
        /// </summary>
        private float view_W, view_H, CenterX, CenterY;
        /// <summary>
        /// Rendering context for panelNcPath. Its m_uint_AttemptedInitialization flag guards the
        /// one-time setup in ViewClear, and its m_IntPtr_HDC is the surface that Draw swaps.
        /// </summary>
        private GARMEREX.DEMO glMein = new GARMEREX.DEMO();

        /// <summary>
        /// Rotation angles in degrees, applied about X, then Y, then Z in ViewSet.
        /// </summary>
        private float x_Rot = 0, y_Rot = 0, z_Rot = 0;


        /// <summary>
        /// While either flag is set, Draw renders only every 30th record.
        /// </summary>
        private bool rotFlag = false;
        private bool moveFlag = false;
        private bool kakudai = false;
        private float moveTempX;
        private float moveTempY;
        private double endX = 0, endY = 0, endZ = 0;
        private byte modalG = 0;
        private int endFeed = 0;
        private byte toolSubFlag = 0;

        private float kakudaiKeisu = 1f;
        private byte wheelPit = 5;

        /// <summary>
        /// True only while Draw is running.
        /// </summary>
        private bool DrawFlag = false;
        private float pstartX;
        private float pstartY;

        private uint getGrpNo = 0;//実行中の図形
        private int mmsX;   //マウス押下位置
        private int mmsY;   //マウス押下位置


        SolidBrush brushColer;

        private int DragStartIdx = -1;

        private string RecStr = "";

        private bool SerialStop = true;
        private bool PauseFlag = false;
        StringCollection sList = new StringCollection();


        public bool DC1 = false;
        public bool DC3 = false;

        private string feedOverride = "";

        private NcRecord NonData = new NcRecord(true);

        int pathcount = 0;

        public Form1()
        {
            // Creates the form's controls, so every handler below depends on this having run
            // first.
            InitializeComponent();
        }


        private string tempPosX;
        private string tempPosY;

        private void buttonOpen_Click(object sender, System.EventArgs e)
        {
            OpenFileDialog openFileDlg = new OpenFileDialog();
            openFileDlg.Filter = "画像ファイル( bmp, jpg, png, gif )|*.bmp;*.jpg;*.png;*.gif";
            System.Windows.Forms.DialogResult result = openFileDlg.ShowDialog();

            if (result == System.Windows.Forms.DialogResult.OK)
            {
                Bitmap tempBitmap;
                //ファイル　OPEN後　Bitmapオブジェクトを開放しても
                //ファイルがロックされてしまうので
                //読込んだデータをＱインスタンス変数へ転写
                //その後　Bitmapオブジェクトを破棄する。
                tempBitmap = new Bitmap(openFileDlg.FileName);
                // Q is a copy of the loaded bitmap, so tempBitmap can be disposed at once.
                Bitmap Q = new Bitmap(tempBitmap);

                tempBitmap.Dispose();
                //Bitmapオブジェクト開放済み

                //白黒へ変換
                //new Bitmap(Q)で独自のBitmapオブジェクトを作成し使用
                BitmapGrey bGrey = new BitmapGrey(new System.Drawing.Bitmap(Q));
                // BitmapGrey was handed its own copy of Q, so Q can be released before the grey
                // conversion runs.
                Q.Dispose();
                bGrey.MakeGreyUnsafeFaster();


                //加工データ保管用画像メモリー
                OrignalImage = new System.Drawing.Bitmap(bGrey.Bitmap);

                //編集データ保管者画像メモリー
                pictureBox1.Image = new System.Drawing.Bitmap(bGrey.Bitmap);
                // OrignalImage and pictureBox1.Image are each built from bGrey.Bitmap before bGrey
                // is disposed.
                bGrey.Dispose();

                // Keeps IX and works out IY from the new image's aspect ratio. If IX does not
                // parse, both boxes are set to the image's pixel width and height.
                if (!setYText())
                {
                    textBoxIX.Text = Convert.ToString(pictureBox1.Image.Size.Width);
                    textBoxIY.Text = Convert.ToString(pictureBox1.Image.Size.Height);
                }
                setTextToViewMax();
                statusStrip1TextSet();


                // Clears records built from the previous image so they are not drawn over the new
                // one.
                lineData.Clear();
            }
        }

        /// <summary>
        /// Sets IY to IX times height/width, written with one or two decimals, and returns false if
        /// any step throws. For example, a 200×100 image with IX "50" gives ratio 0.5 and IY
        /// "25.0". A missing image or non-numeric IX lands in the catch.
        /// </summary>
        private bool setYText()
        {
            try
            {
                double ratio = (double)pictureBox1.Image.Height / (double)pictureBox1.Image.Width;
                double dnum = Convert.ToSingle(textBoxIX.Text) * ratio;
                textBoxIY.Text = string.Format("{0:0.0#}", dnum);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Sets viewMax from the X-size box of the mode named by selectMode: 'I' image, 'M', or
        /// 'C'. The value is truncated to a whole number, so "12.7" gives 12. With any other mode
        /// the default of 10 is used. A parse failure also gives 10.
        /// </summary>
        private void setTextToViewMax()
        {
            float viewSize = 10;
            try
            {
                if (selectMode == 'I') viewSize = Convert.ToSingle(textBoxIX.Text);
                if (selectMode == 'M') viewSize = Convert.ToSingle(textBoxMX.Text);
                if (selectMode == 'C') viewSize = Convert.ToSingle(textBoxCX.Text);
                viewMax = (ushort)viewSize;
            }
            catch
            {
                viewMax = 10;
            }
        }


        /// <summary>
        /// Does nothing when no image is loaded. Otherwise it shows the pixel size as width X
        /// height.
        /// </summary>
        private void statusStrip1TextSet()
        {
            if (pictureBox1.Image == null) return;
            labelImageSize.Text = "イメージサイズ = "+
                Convert.ToString(pictureBox1.Image.Width) + "X" +
                Convert.ToString(pictureBox1.Image.Height);
        }

        /// <summary>
        /// Builds lineData from a grey-level array indexed [row, column]. Rows run top to bottom.
        /// Even rows scan left to right and odd rows scan right to left, so the head never makes a
        /// return jump. Each cell becomes a segment of length pitX carrying its grey level as Z.
        /// Without Pro, neighbouring cells with close levels are merged.
        /// </summary>
        void MakeDotDataLaser(byte[,] dot)
        {
            lineData.Clear();

            Cursor = Cursors.WaitCursor;

            // Point is used here as a width-height pair: X is the number of columns and Y the
            // number of rows.
            Point size = new Point(dot.GetLength(1), dot.GetLength(0));

            // Pixels per output unit, taken from the height. It is also used to map X to columns,
            // so columns line up only while IX:IY matches the image's aspect ratio, which setYText
            // and textBoxIY_TextChanged keep.
            double ratioY = size.Y / outSizeY;

            // lnX counts cells per scan line and lnY counts line steps. For example, outSizeX 100
            // and pitX 0.3 give lnX 333.
            int lnX = Convert.ToInt32(outSizeX / pitX);
            int lnY = Convert.ToInt32(outSizeY / pitY);
            // sinS and sinP are the real cell sizes after rounding to whole counts, so the cells
            // exactly fill the output size. With the lnX example, sinS is 100/333, about 0.3003.
            double sinS = outSizeX / lnX;
            double sinP = outSizeY / lnY;
            // The path is centred on the origin: lines start at -outSizeX/2, and rows start at
            // +outSizeY/2 and move downwards (stY - cyy).
            double stX = -outSizeX / 2f;
            double stY = +outSizeY / 2f;

            int xx = 0;
            int yy = 0;
            double cxx = 0;
            double cyy = 0;

            ArrayList subData = new ArrayList();

            LineRecord ln;

            // Cells whose grey levels differ from the run's first cell by less than 4 join the
            // same merged segment.
            byte epsZ = 4;

            // The bound is inclusive, so lnY + 1 rows are produced and the last row lands on the
            // bottom edge.
            for (int cy = 0; cy <= lnY; cy++)
            {
                // 中止 (buttonCancel_Click) sets Stop; DoEvents lets that click through.
                if (Stop) return;
                Application.DoEvents();
                subData.Clear();

                cyy = cy * sinP;
                // Maps the row's distance from the top to a pixel row, clamped to the array. For
                // example, with 300 rows, outSizeY 100 and cyy 50.2, yy is 150.
                yy = (int)(cyy * ratioY);
                if (yy > size.Y - 1) yy = size.Y - 1;
                else if (yy < 0) yy = 0;

                if (cy % 2 == 0)
                {
                    if (checkBoxPro.Checked)
                    {
                        // Adds three zero-power run-in cells left of the edge, at offsets -3, -2
                        // and -1 cells, so the head is already moving when the image starts.
                        for (int i = 3; i > 0; i--)
                        {
                            cxx = i * sinS;
                                        subData.Add(new LineRecord(stX - cxx, stY - cyy,
                                        stX - cxx + pitX, stY - cyy, 0));
                        }
                    }



                    for (int cx = 0; cx < lnX; cx++)
                    {
                        cxx = cx * sinS;

                        xx = (int)(cxx * ratioY);
                        if (xx > size.X - 1) xx = size.X - 1;
                        else if (xx < 0) xx = 0;

                        subData.Add(new LineRecord(stX + cxx, stY - cyy,
                       stX + cxx + pitX, stY - cyy, dot[yy, xx]));
                    }

                    if (checkBoxPro.Checked)
                    {

                        // Adds three zero-power run-out cells at cells lnX to lnX+2, past the
                        // right edge.
                        for (int i = 0; i < 3; i++)
                        {
                            cxx = (i + lnX) * sinS;
                            subData.Add(new LineRecord(stX + cxx, stY - cyy,
                                stX + cxx + pitX, stY - cyy, 0));
                        }
                    }


                }
                else
                {

                    // Odd rows mirror the even rows: the run-in starts past the right edge at
                    // cells lnX+2 down to lnX. Each record is written end to start, so it runs
                    // leftwards.
                    if (checkBoxPro.Checked)
                    {
                        for (int i = 2; i >= 0; i--)
                        {
                            cxx = (i + lnX) * sinS;
                            subData.Add(new LineRecord(stX + cxx + pitX, stY - cyy,
                            stX + cxx, stY - cyy, 0));
                        }

                    }

                    for (int cx = lnX - 1; cx >= 0; cx -= 1)
                    {
                        cxx = cx * sinS;

                        xx = (int)(cxx * ratioY);
                        if (xx > size.X - 1) xx = size.X - 1;
                        else if (xx < 0) xx = 0;

                        subData.Add(new LineRecord(stX + cxx + pitX,stY - cyy,
                        stX + cxx, stY - cyy, dot[yy, xx]));

                    }

                    if (checkBoxPro.Checked)
                    {


                        // Run-out cells to the left of the edge for a leftward row, written end to
                        // start like the row's other cells.
                        for (int i = 1; i <= 3; i++)
                        {
                            cxx = i * sinS;
                            subData.Add(new LineRecord(stX - cxx + pitX, stY - cyy,
                                stX - cxx, stY - cyy, 0));
                        }
                    }
                }


                if (checkBoxPro.Checked)//[Pro]チェックの場合は
                {
                    for (int j = 0; j < subData.Count; j++)
                    {
                        ln = (LineRecord)subData[j];
                        lineData.Add(ln);
                    }

                }
                else//[Pro]チェックなしの場合レーザーON-OFF点数削減
                {

                    // These hold the segment being merged. It starts at the first cell of the row
                    // and takes its level, tZ, from that cell.
                    double tXs = -9999, tYs = -9999, tXe = -9999, tYe = -9999;
                    int tZ = -9999;

                    for (int j = 0; j < subData.Count; j++)
                    {
                        ln = (LineRecord)subData[j];
                        if (j == 0)
                        {
                            tXs = ln.Xs; tYs = ln.Ys; tXe = ln.Xe; tYe = ln.Ye;
                            tZ = ln.Z;
                        }
                        else if(!checkBoxPro.Checked)
                        {
                            // Comparing against the run's first level, rather than the last
                            // cell's, keeps drift inside a run below 4.
                            if (Math.Abs(tZ - ln.Z) < epsZ)
                            {
                                tXe = ln.Xe; tYe = ln.Ye;
                            }
                            else
                            {
                                 // At a level change, the current run is written out unless
                                 // chkEpsNc rejects its start and end points. Then the changing
                                 // cell is written as its own segment with its own level, and a
                                 // new run begins at that cell's end. For example, levels 10, 11,
                                 // 200, 201 give a segment of the first two cells at 10, then the
                                 // third cell at 200.
                                 if (!ClassCall.chkEpsNc(tXs, tYs, tXe, tYe)) 
                                    lineData.Add(new LineRecord(
                                     tXs, tYs, tXe, tYe, tZ));

                                lineData.Add(new LineRecord(
                                tXe, tYe,
                                ln.Xe, ln.Ye, ln.Z));

    
                                tXs = ln.Xe; tYs = ln.Ye; 
                                tXe = ln.Xe; tYe = ln.Ye;
                                tZ = ln.Z;
                            }

                        }


                        // At the row's end, the open run is closed at the last cell's end. It
                        // takes that cell's level, which in the 10, 11, 200, 201 example is 201.
                        if (j == (subData.Count - 1))
                        {
                            lineData.Add(new LineRecord(
                                        tXs, tYs,
                                        ln.Xe, ln.Ye, ln.Z));
                        }
                    }
                }



            }


        }

        /// <summary>
        /// Joins segments in list order whenever a segment's end matches the next one's start
        /// within chkEps. Each joined run is written to lineData with Z 0. A gap closes the run and
        /// starts a new one at the next segment.
        /// </summary>
        private void datOutputToRight(ArrayList dataList)
        {
            double tXs = 0, tYs = 0, tXe = 0, tYe = 0;
            LineRecord ln;
            for (int j = 0; j < dataList.Count; j++)
            {
                ln = (LineRecord)dataList[j];
                if (j == 0)
                {
                    tXs = ln.Xs; tYs = ln.Ys; tXe = ln.Xe; tYe = ln.Ye;
                }
                else
                {
                    if (ClassCall.chkEps(tXe, ln.Xs) && ClassCall.chkEps(tYe, ln.Ys))
                    {
                        tXe = ln.Xe; tYe = ln.Ye;
                    }
                    else
                    {
                        lineData.Add(new LineRecord(
                         tXs, tYs,
                         tXe, tYe, 0));

                        tXs = ln.Xs; tYs = ln.Ys; tXe = ln.Xe; tYe = ln.Ye;

                    }
                }

                if (j == (dataList.Count - 1))
                {
                    lineData.Add(new LineRecord(
                                tXs, tYs,
                                ln.Xe, ln.Ye, 0));
                }


            }
        }


        /// <summary>
        /// Like datOutputToRight but walks the list backwards and reverses every segment, so each
        /// start becomes the end. Runs join when the current end matches the next segment's end,
        /// and the final segment closes at its own start. Every record written has Z 0.
        /// </summary>
        private void datOutputToLeft(ArrayList dataList)
        {
            double tXs = 0, tYs = 0, tXe = 0, tYe = 0;
            LineRecord ln;
            for (int j = dataList.Count - 1; j >= 0; j--)
            {
                ln = (LineRecord)dataList[j];
                if (j == (dataList.Count - 1))
                {
                    tXs = ln.Xe; tYs = ln.Ye;
                    tXe = ln.Xs; tYe = ln.Ys;
                }
                else
                {
                    if (ClassCall.chkEps(tXe, ln.Xe) && ClassCall.chkEps(tYe, ln.Ye))
                    {
                        tXe = ln.Xs; tYe = ln.Ys;
                    }
                    else
                    {
                        lineData.Add(new LineRecord(
                         tXs, tYs,
                         tXe, tYe, 0));

                        tXs = ln.Xe; tYs = ln.Ye;
                        tXe = ln.Xs; tYe = ln.Ys;
                    }
                }

                if (j == 0)
                {
                    lineData.Add(new LineRecord(
                                tXs, tYs,
                                ln.Xs, ln.Ys, 0));

                }
            }
        }



        /// <summary>
        /// 走査線のDataを作成し
        /// キャンパスの状態に書込む
        /// Logo部は読み飛ばし。
        /// </summary>
        /// <returns></returns>
        private bool NcOutSubImage()
        {
            // Returns true only when the scan records were built without error and without being
            // cancelled.
            bool retrunBool = false;
            if (pictureBox1.Image == null)
            {
                MessageBox.Show("イメージが読込まれていません");
                return false;
            }


            try
            {
                // Any non-numeric size or pitch throws here and is reported through the catch
                // below. A zero pitch also ends there, because Convert.ToInt32 of an infinite
                // quotient throws an overflow.
                outSizeX = Convert.ToSingle(textBoxIX.Text);
                outSizeY = Convert.ToSingle(textBoxIY.Text);
                pitY = Convert.ToSingle(textBoxPitY.Text);
                pitX = Convert.ToSingle(textBoxPitX.Text);

                if (checkBoxPro.Checked)
                {
                    // Cells per scan line for the Pro check. For example, outSizeX 200 with pitX
                    // 0.3 gives 667, which exceeds the UNO limit. The message then asks for a
                    // pitch of at least 200/500 = 0.4.
                    int np = Convert.ToInt32(outSizeX / pitX);

                    if (np > 500 && radioButtonUNO.Checked)
                    {
                        float cor = outSizeX / 500f;
                        MessageBox.Show("分割メモリー容量を超えました。Xピッチを" + cor.ToString("0.##") + "以上に設定して下さい");
                        return false;
                    }
                    else if (np > 2000 && radioButtonMEGA.Checked)
                    {
                        float cor = outSizeX / 2000f;
                        MessageBox.Show("分割メモリー容量を超えました。Xピッチを" + cor.ToString("0.##") + "以上に設定して下さい");
                        return false;
                    }

                }




                panelMsg.Visible = true;//画像展開中の表示
                buttonCancel.Focus();//キャンセルボタンを画像展開中だけアクティブ
                // Cleared before the build, because MakeDotDataLaser quits as soon as Stop is
                // true.
                Stop = false;
                Application.DoEvents();

                byte[,] dot;
                //一旦白黒へ変換しReOpenする。
                BitmapGrey bGrey = new BitmapGrey(new System.Drawing.Bitmap(pictureBox1.Image));
                if (checkBoxInvertFlag.Checked) bGrey.setBitmapToDotUnsafeFaster(out dot, false);
                else bGrey.setBitmapToDotUnsafeFaster(out dot, true);

                bGrey.Dispose();


                MakeDotDataLaser(dot);


                // A cancelled build leaves lineData partly filled and returns false.
                if (!Stop)
                {
                    retrunBool = true;
                    statusStrip1TextSet();
                }

            }
            catch
            {
                MessageBox.Show("エラーが発生しました");

            }
            finally
            {
                // Runs on success, error and cancel alike, so the wait cursor and the progress
                // panel never stay up. Stop is reset to false.
                Cursor = Cursors.Default;
                panelMsg.Visible = false;
                Stop = false;
            }

            return retrunBool;
        }

        private void buttonImagePath_Click(object sender, System.EventArgs e)
        {
            // A visible progress panel means a build is already under way. DoEvents inside the
            // build can route this click here again, so the click is ignored.
            if (panelMsg.Visible) return;

            if (NcOutSubImage())
            {
                // After a good build, switches to tab index 3 and sets Stop. It then moves the
                // scroll bar to its maximum so every new record is inside the drawing limit, and
                // calls buttonXYZ_Click with the same arguments.
                tabControl1.SelectedIndex = 3;
                Stop = true;
                vScrollBar1.Maximum = lineData.Count + 1;
                vScrollBar1.Value = vScrollBar1.Maximum;
                buttonXYZ_Click(sender, e);

            }

        }

        private void textBoxIX_TextChanged(object sender, System.EventArgs e)
        {
            // Only a change typed into IX updates IY. setYText writes IY, which raises
            // textBoxIY_TextChanged, but that handler acts only when IY has focus, so the two
            // boxes do not update each other in a loop.
            if (textBoxIX.Focused)
            {
                setYText();
            }

            setTextToViewMax();
        }

        private void textBoxIY_TextChanged(object sender, System.EventArgs e)
        {
            if (textBoxIY.Focused)
            {
                try
                {
                    // Works out IX as IY divided by height/width. For example, a 200×100 image
                    // with IY "25" gives IX "50.0". Parse errors, and the missing image before any
                    // load, are ignored.
                    double ratio = (double)pictureBox1.Image.Height / (double)pictureBox1.Image.Width;
                    double dnum = Convert.ToSingle(textBoxIY.Text) / ratio;
                    textBoxIX.Text = string.Format("{0:0.0#}", dnum);
                }
                catch
                {
                }
            }

        }

        private void ViewClear()
        {
            // The wrapper is set up on panelNcPath's handle only once. The flag is set before the
            // call, so a failed setup is not retried.
            if (glMein.m_uint_AttemptedInitialization == 0)
            {
                glMein.m_uint_AttemptedInitialization = 1;
                glMein.OneTimeInitialize(panelNcPath.Handle);

            }



            view_W = viewMax;//最大画面サイズ
            // Makes the vertical half-extent follow the panel's shape. For example, a 400×300
            // panel with viewMax 100 gives view_W 100 and view_H 75.
            view_H = (float)panelNcPath.Size.Height / (float)panelNcPath.Size.Width * view_W;
            CenterX = 0;
            CenterY = 0;
        }

        public void centerDraw()
        {
            // Draws the three axes from the origin, X in red, Y in green and Z in blue, each one
            // fifth of view_W long.
            float cenLen = (float)(view_W / 5f);

            GARMEREX.GL.glBegin(GARMEREX.GL.GL_LINES);
            GARMEREX.GL.glColor3f(1, 0, 0);
            GARMEREX.GL.glVertex3f(0, 0, 0);
            GARMEREX.GL.glVertex3f(cenLen, 0f, 0);

            GARMEREX.GL.glColor3f(0, 1, 0);
            GARMEREX.GL.glVertex3f(0, 0, 0);
            GARMEREX.GL.glVertex3f(0, cenLen, 0);


            GARMEREX.GL.glColor3f(0, 0, 1);
            GARMEREX.GL.glVertex3f(0, 0, 0);
            GARMEREX.GL.glVertex3f(0, 0, cenLen);
            GARMEREX.GL.glEnd();
        }

        //表示領域の設定
        public void ViewSet()
        {



            // Resets the matrix, then maps the whole panel to a box of 2·view_W by 2·view_H around
            // the centre. The depth range is ±viewMax·100, so rotated paths are not clipped. The
            // rotations come after the projection and apply in the order X, Y, Z.
            GARMEREX.GL.glLoadIdentity();

            int pnlHi = panelNcPath.Size.Height;      
            GARMEREX.GL.glViewport(0, 0, panelNcPath.Size.Width, pnlHi);
            GARMEREX.GL.glOrtho(CenterX - view_W, CenterX + view_W,
                CenterY - view_H, CenterY + view_H,
                -viewMax * 100, viewMax * 100);
            GARMEREX.GL.glRotatef(x_Rot, 1, 0, 0);
            GARMEREX.GL.glRotatef(y_Rot, 0, 1, 0);
            GARMEREX.GL.glRotatef(z_Rot, 0, 0, 1);




        }

        static public float get255(byte rgb)
        {
            // Rounds a 0–255 colour channel to one of eleven steps of 0.1, each band 23 wide. For
            // example, 128 gives 0.5, and anything from 230 up gives 1.
            if (rgb < 23) return 0f;
            else if (rgb < 46) return 0.1f;
            else if (rgb < 69) return 0.2f;
            else if (rgb < 92) return 0.3f;
            else if (rgb < 115) return 0.4f;
            else if (rgb < 138) return 0.5f;
            else if (rgb < 161) return 0.6f;
            else if (rgb < 184) return 0.7f;
            else if (rgb < 207) return 0.8f;
            else if (rgb < 230) return 0.9f;
            else return 1f;
        }

        static public void glColorSet(byte color)
        {
             // Indexes 0 to 7 pick black, blue, red, purple, green, cyan, yellow and white. Any
             // other index falls back to blue, the same as 1.
             if (color == 0) GARMEREX.GL.glColor3f(0.0f, 0.0f, 0.0f);
                else if (color == 1) GARMEREX.GL.glColor3f(0.0f, 0.0f, 1.0f);
                else if (color == 2) GARMEREX.GL.glColor3f(1.0f, 0.0f, 0.0f);
                else if (color == 3) GARMEREX.GL.glColor3f(0.5f, 0.0f, 0.5f);
                else if (color == 4) GARMEREX.GL.glColor3f(0.0f, 1.0f, 0.0f);
                else if (color == 5) GARMEREX.GL.glColor3f(0.0f, 1.0f, 1.0f);
                else if (color == 6) GARMEREX.GL.glColor3f(1.0f, 1.0f, 0.0f);
                else if (color == 7) GARMEREX.GL.glColor3f(1.0f, 1.0f, 1.0f);
                else GARMEREX.GL.glColor3f(0.0f, 0.0f, 1.0f);
        }

        private void glColorSet2(byte z)
        {
            // Shows power as darkness: level 0 is white and 255 is black. For example, z 51 gives
            // 0.8.
            float d = 1f - z / 255f;
            GARMEREX.GL.glColor3f(d, d, d);

        }

        private void glColorSet3(byte z)
        {
            // Same darkness scale as glColorSet2, but with green held at zero, so levels show in a
            // magenta tint.
            float d = 1f - z / 255f;
            GARMEREX.GL.glColor3f(d, 0f, d);

        }


        public void Draw()
        {
            DrawFlag = true;
            // Clears to the panel's back colour, rounded by get255, then draws the axes before the
            // path.
            GARMEREX.GL.glClearColor(get255(panelNcPath.BackColor.R),
                get255(panelNcPath.BackColor.G), get255(panelNcPath.BackColor.B),
                0f);
            GARMEREX.GL.glClear(GARMEREX.GL.GL_COLOR_BUFFER_BIT | GARMEREX.GL.GL_DEPTH_BUFFER_BIT);
            GARMEREX.GL.glLineWidth(1f);
            centerDraw();
            int lp;
            try
            {
                if(selectMode == 'I' && lineData.Count>0)
                {
                    glColorSet(0);
                    LineRecord lr;
                    lp = 1;
                    // While the view is being moved or rotated, drawing every 30th record keeps
                    // the redraw quick.
                    if (moveFlag || rotFlag) lp = 30;
                    for (int j = 0; j < lineData.Count; j += lp)
                    {
                        // In image mode the record at the scroll value is still drawn. In the 'M'
                        // and 'C' branch below, drawing stops before that index.
                        if (j > vScrollBar1.Value)
                        {
                            break;
                        }

                        lr = (LineRecord)lineData[j];
                        glColorSet2((byte)lr.Z);
                        viewLine(lr.Xs, lr.Ys, lr.Xe, lr.Ye);
                    }


                }
                else if (selectMode == 'M' || selectMode == 'C')
                {
                    lp = 1;
                    if (moveFlag || rotFlag) lp = 30;
                    glColorSet(0);
                    NcRecord dt;
                    for (int j = 0; j < ClassNc.ncData.Count; j += lp)
                    {
                        if (j >= vScrollBar1.Value)
                        {//vScroll位置まで
                            break;
                        }

                        dt = (NcRecord)ClassNc.ncData[j];

                        //図形描画
                        if (dt.G == 1) viewLine(dt.Xs, dt.Ys, dt.Xe, dt.Ye);
                        else if (dt.G == 3 || dt.G == 2)
                            viewArc17(dt.G, (float)dt.Xs, (float)dt.Ys,
                            (float)dt.Xe, (float)dt.Ye, (float)dt.Cx, (float)dt.Cy,
                            (float)dt.R);
                        else if (dt.G == 4)
                            viewCacle(dt.G, (float)dt.Cx, (float)dt.Cy,
                            (float)dt.R);

                    }
                }
            }
            catch
            {
            }

            // <--OpenGLに渡して描く命令群はここまで
            GARMEREX.GL.glFlush();
            // Errors while drawing are swallowed above, so the buffer is always flushed and
            // swapped, even if only part of the path was drawn.
            GARMEREX.WGL.wglSwapBuffers(glMein.m_IntPtr_HDC);


            DrawFlag = false;
            GARMEREX.GL.glDisable(GARMEREX.GL.GL_DEPTH_TEST);
        }



    }
}
