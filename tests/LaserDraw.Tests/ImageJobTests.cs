using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace LaserDraw.Tests
{
    /// <summary>
    /// The image job (画像 tab): picture → grey → scan path (lineData) → NC list, and the .limc file.
    /// The file dialogs of the handlers are answered by AnswerFileDialog, so the handlers run as
    /// they are.
    /// </summary>
    public class ImageJobTests : IDisposable
    {
        static readonly Color K = Color.Black, W = Color.White;
        static readonly string[] Kept = { "textBoxIX", "textBoxIY", "textBoxPitX", "textBoxPitY", "textBoxFeed", "textBoxLaserMein",
            "textBoxPowerCode1", "textBoxPowerCode2", "textBoxPowerCode3", "checkBoxPro", "checkBoxInvertFlag", "checkBoxPrOut",
            "radioButtonUNO", "radioButtonMEGA", "comboBoxGenten", "toolStripMenuItemFile0", "toolStripMenuItemFile1",
            "toolStripMenuItemFile2", "toolStripMenuItemFile3", "toolStripMenuItemFile4", "tabControl1" };
        readonly List<object> saved = new List<object>();
        readonly ArrayList savedLineData;
        readonly Image image, original;
        readonly float sizeX = Form1.outSizeX, sizeY = Form1.outSizeY;

        // The form is shared by all tests: what these tests change is put back afterwards.
        public ImageJobTests()
        {
            Ui.Do(() => { foreach (string n in Kept) saved.Add(Prop(n).GetValue(Ui.Get<object>(n), null)); });
            savedLineData = new ArrayList(Ui.Get<ArrayList>("lineData"));
            image = Ui.Do(() => Ui.Get<PictureBox>("pictureBox1").Image);
            original = Ui.Get<Image>("OrignalImage");
        }

        public void Dispose()
        {
            Ui.Do(() =>
            {
                Ui.Get<Button>("buttonImagePath").Focus();
                for (int i = 0; i < Kept.Length; i++)
                    if (!(Ui.Get<object>(Kept[i]) is RadioButton) || (bool)saved[i]) Prop(Kept[i]).SetValue(Ui.Get<object>(Kept[i]), saved[i], null);
                Ui.Set("Stop", true);
                Form1.outSizeX = sizeX;
                Form1.outSizeY = sizeY;
                Ui.Set("OrignalImage", original);
                Ui.Get<PictureBox>("pictureBox1").Image = image;
                Ui.Get<ArrayList>("lineData").Clear();
                Ui.Get<ArrayList>("lineData").AddRange(savedLineData);
            });
            Ui.TakeMessages();
        }

        static PropertyInfo Prop(string name)
        {
            Type t = Ui.Get<object>(name).GetType();
            return t.GetProperty(name.StartsWith("text") || name.StartsWith("tool") ? "Text" : name.StartsWith("check") || name.StartsWith("radio") ? "Checked" : "SelectedIndex");
        }

        static string Temp(string name)
        {
            string dir = Path.Combine(Path.GetTempPath(), "ld-image-tests");
            Directory.CreateDirectory(dir);
            return Path.Combine(dir, name);
        }

        /// <summary>Saves a picture whose pixel [row, column] is px[row, column].</summary>
        static string MakePicture(string name, ImageFormat format, Color[,] px)
        {
            string path = Temp(name);
            using (Bitmap b = new Bitmap(px.GetLength(1), px.GetLength(0)))
            {
                for (int y = 0; y < px.GetLength(0); y++)
                    for (int x = 0; x < px.GetLength(1); x++) b.SetPixel(x, y, px[y, x]);
                b.Save(path, format);
            }
            return path;
        }

        /// <summary>
        /// Runs a handler that shows an Open/Save file dialog and answers the dialog with path, the
        /// way a user types a name and presses Open/Save (Mono's FileDialog form).
        /// </summary>
        static void AnswerFileDialog(string path, string handler, object sender)
        {
            const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            System.Windows.Forms.Timer t = null;
            Ui.Do(() =>
            {
                t = new System.Windows.Forms.Timer { Interval = 50 };
                t.Tick += (s, e) =>
                {
                    foreach (Form f in Application.OpenForms)
                    {
                        if (f.GetType().Name != "DialogForm") continue;
                        object d = f.GetType().GetField("owner", all).GetValue(f);
                        // Mono makes the pictures' thumbnails on a thread that holds this lock while
                        // it waits for the UI thread; closing the dialog then would wait for the
                        // lock for ever. So the click is made only while the lock is free.
                        object v = typeof(FileDialog).GetField("mwfFileView", all).GetValue(d);
                        object c = v.GetType().GetField("thumbCreator", all).GetValue(v);
                        object l = c == null ? new object() : c.GetType().GetField("lockobject", all).GetValue(c);
                        if (!Monitor.TryEnter(l)) return;
                        try
                        {
                            t.Stop();
                            ((Control)typeof(FileDialog).GetField("fileNameComboBox", all).GetValue(d)).Text = path;
                            ((Button)typeof(FileDialog).GetField("openSaveButton", all).GetValue(d)).PerformClick();
                        }
                        finally { Monitor.Exit(l); }
                        return;
                    }
                };
                t.Start();
            });
            try { Ui.Call(handler, sender ?? Ui.Form, EventArgs.Empty); }
            finally { Ui.Do(() => t.Dispose()); }
        }

        static void Settings(bool pro, bool invert, string ix, string iy, string pitX, string pitY)
        {
            Ui.Do(() =>
            {
                Ui.Get<TabControl>("tabControl1").SelectedIndex = 0;
                Ui.Get<Button>("buttonImagePath").Focus();
                Ui.Get<CheckBox>("checkBoxPro").Checked = pro;
                Ui.Get<CheckBox>("checkBoxInvertFlag").Checked = invert;
                Ui.Get<RadioButton>("radioButtonUNO").Checked = true;
                Ui.Get<ComboBox>("comboBoxGenten").SelectedIndex = 0;
            });
            Ui.SetText("textBoxIX", ix);
            Ui.SetText("textBoxIY", iy);
            Ui.SetText("textBoxPitX", pitX);
            Ui.SetText("textBoxPitY", pitY);
            Ui.SetText("textBoxFeed", "100");
            Ui.SetText("textBoxLaserMein", "");
            Ui.SetText("textBoxPowerCode1", "A");
            Ui.SetText("textBoxPowerCode2", "255");
            Ui.SetText("textBoxPowerCode3", "0");
            Ui.TakeMessages();
        }

        static List<Form1.LineRecord> Trace()
        {
            return Ui.Do(() =>
            {
                List<Form1.LineRecord> r = new List<Form1.LineRecord>();
                foreach (object o in Ui.Get<ArrayList>("lineData")) r.Add((Form1.LineRecord)o);
                return r;
            });
        }

        static string Rec(Form1.LineRecord r)
        {
            return r.Xs + ">" + r.Xe + "@" + r.Ys + ":" + r.Z;
        }

        static byte Grey(int x, int y)
        {
            return Ui.Do(() => ((Bitmap)Ui.Get<PictureBox>("pictureBox1").Image).GetPixel(x, y).R);
        }

        static List<string> Lines()
        {
            return Ui.Do(() => { List<string> r = new List<string>(); foreach (string s in Ui.Get<StringCollection>("sList")) r.Add(s); return r; });
        }

        [Fact]
        public void ImageJobFromOpenThroughPathToNcList()
        {
            string png = MakePicture("job.png", ImageFormat.Png, new Color[,] { { K, K, W, W }, { W, W, K, K } });
            Settings(true, false, "10", "10", "1", "1");
            AnswerFileDialog(png, "buttonOpen_Click", null);

            // Shown in grey; IY follows the aspect of the picture (2/4) from IX, then as IX is typed.
            Assert.Equal(new byte[] { 0, 255, 255, 0 }, new[] { Grey(0, 0), Grey(2, 0), Grey(0, 1), Grey(3, 1) });
            Assert.Equal("5.0", Ui.Text("textBoxIY"));
            Ui.Do(() => { Ui.Get<TextBox>("textBoxIX").Focus(); Ui.Get<TextBox>("textBoxIX").Text = "4"; });
            Assert.Equal("2.0", Ui.Text("textBoxIY"));

            Ui.Click("buttonImagePath_Click");
            Assert.Equal(3, Ui.Do(() => Ui.Get<TabControl>("tabControl1").SelectedIndex));
            // 3 rows (Y 1, 0, -1) of 3 run-in + 4 cells + 3 run-out, back and forth.
            List<Form1.LineRecord> p = Trace();
            Assert.Equal(30, p.Count);
            Assert.Equal("-5>-4@1:0", Rec(p[0]));
            Assert.Equal("-2>-1@1:255", Rec(p[3]));
            Assert.Equal("5>4@0:0", Rec(p[10]));
            Assert.Equal("2>1@0:255", Rec(p[13]));
            Assert.Equal("1>2@-1:255", Rec(p[26]));

            Ui.Click("buttonNcSave2_Click");
            Assert.Equal(4, Ui.Do(() => Ui.Get<TabControl>("tabControl1").SelectedIndex));
            // Power = 255 - Z; the powers of a row, "*", the Y step to the row and G06 to its end.
            string[] expected = (
                "G90G00X-5.000Y1.000 S0 F100 >255 >255 >255 >0 >0 >255 >255 >255 >255 >255 * G06X5.000 " +
                "<255 <255 <255 <0 <0 <255 <255 <255 <255 <255 * G01Y0.000 G06X-5.000 " +
                ">255 >255 >255 >255 >255 >0 >0 >255 >255 * G01Y-1.000 G06X4.000 M30").Split(' ');
            Assert.Equal(expected, Lines());
            Assert.Equal(expected.Length, Ui.Get<ArrayList>("nList").Count);
            Assert.Equal("1 : G90G00X-5.000Y1.000", Ui.Text("labelNc1"));
            Assert.Equal("5 : >255", Ui.Text("labelNc5"));
            // Saving to a file needs a licence.
            Assert.False(Ui.Do(() => Ui.Get<Button>("buttonNcSave").Enabled));
            Assert.Empty(Ui.TakeMessages());
        }

        [Fact]
        public void GreyLevelsAndTheInvertFlag()
        {
            // Grey = (299 R + 587 G + 114 B) / 1000; transparent counts as white paper.
            Color[,] px = { { K, W, Color.FromArgb(255, 0, 0), Color.FromArgb(0, 0, 255), Color.FromArgb(10, 20, 30), Color.FromArgb(0, 0, 0, 0) } };
            AnswerFileDialog(MakePicture("grey.png", ImageFormat.Png, px), "buttonOpen_Click", null);
            byte[] grey = { 0, 255, 76, 29, 18, 255 };
            for (int i = 0; i < 6; i++) Assert.Equal(grey[i], Grey(i, 0));

            // One cell per pixel; the first row's cells follow the 3 run-in cells. Without 反転変換
            // the level is the darkness (255 - grey), with it the grey itself.
            foreach (bool invert in new[] { false, true })
            {
                Settings(true, invert, "6", "1", "1", "1");
                Ui.Click("buttonImagePath_Click");
                List<Form1.LineRecord> p = Trace();
                for (int i = 0; i < 6; i++) Assert.Equal(invert ? grey[i] : 255 - grey[i], p[3 + i].Z);
            }

            // Every kind the open dialog offers (Mono loads them as 32bppRgb, 8bpp indexed and
            // 24bppRgb). 248 passes the gif palette unchanged; jpg is lossy, so only near.
            Color[,] halves = new Color[8, 16];
            for (int y = 0; y < 8; y++) for (int x = 0; x < 16; x++) halves[y, x] = x < 8 ? K : Color.FromArgb(248, 248, 248);
            foreach (ImageFormat f in new[] { ImageFormat.Bmp, ImageFormat.Gif, ImageFormat.Jpeg })
            {
                AnswerFileDialog(MakePicture("halves." + f, f, halves), "buttonOpen_Click", null);
                int tol = f == ImageFormat.Jpeg ? 3 : 0;
                Assert.InRange(Grey(3, 4), 0, tol);
                Assert.InRange(Grey(12, 4), 248 - tol, 248 + tol);
            }
            Assert.Empty(Ui.TakeMessages());
        }

        [Fact]
        public void ProKeepsEveryCellAndNonProJoinsNearLevels()
        {
            // One picture row, 6 cells of 1 from X -3 to 3; rows at Y 0.5 and -0.5.
            byte[,] dot = { { 100, 102, 103, 200, 0, 0 } };
            Ui.Set("outSizeX", 6f);
            Ui.Set("outSizeY", 1f);
            Ui.Set("pitX", 1f);
            Ui.Set("pitY", 1f);
            Ui.Set("Stop", false);

            Ui.Do(() => Ui.Get<CheckBox>("checkBoxPro").Checked = true);
            Ui.Call("MakeDotDataLaser", dot);
            List<Form1.LineRecord> p = Trace();
            Assert.Equal(24, p.Count);
            Assert.Equal("-6>-5@0.5:0", Rec(p[0]));
            Assert.Equal("-3>-2@0.5:100", Rec(p[3]));
            Assert.Equal("-1>0@0.5:103", Rec(p[5]));
            Assert.Equal("5>6@0.5:0", Rec(p[11]));
            Assert.Equal("6>5@-0.5:0", Rec(p[12]));
            Assert.Equal("-2>-3@-0.5:100", Rec(p[20]));

            // Without Pro, a run goes on while a level differs from the run's first by less than 4;
            // the cell that breaks it stands alone, and the last record takes the last cell's level.
            Ui.Do(() => Ui.Get<CheckBox>("checkBoxPro").Checked = false);
            Ui.Call("MakeDotDataLaser", dot);
            Assert.Equal(new[] {
                "-3>0@0.5:100", "0>1@0.5:200", "1>2@0.5:0", "2>3@0.5:0",
                "3>1@-0.5:0", "1>0@-0.5:200", "0>-1@-0.5:103", "-1>-3@-0.5:100" }, Trace().ConvertAll(Rec));
        }

        [Fact]
        public void NonProNcListAndTheFileWritersGiveTheSameLines()
        {
            AnswerFileDialog(MakePicture("writer.png", ImageFormat.Png, new Color[,] { { K, K, W, W }, { W, W, K, K } }), "buttonOpen_Click", null);
            foreach (bool pro in new[] { false, true })
            {
                Settings(pro, false, "4", "2", "1", "1");
                Ui.Do(() => Ui.Get<CheckBox>("checkBoxPrOut").Checked = false);
                Ui.Click("buttonImagePath_Click");
                Ui.Click("buttonNcSave2_Click");
                List<string> list = Lines();
                // Non-Pro: runs X -2..0 (255), 0..1, 1..2 (0) on Y 1, back on Y 0, again on Y -1;
                // a word is written only when it changes, the power as A = 255 - Z.
                if (!pro) Assert.Equal(("G01A255.000F100 G90G00X-2.000Y1.000 A0.000 G01X0.000 X1.000A255.000 X2.000 " +
                    "Y0.000A0.000 X0.000 X-1.000A255.000 X-2.000 Y-1.000 X0.000 X1.000A0.000 X2.000 M30").Split(' '), list);

                // ファイルに保存 (licence only) resets the modal state as saveFileSub does, then writes.
                Ui.Set("endX", -9999.0);
                Ui.Set("endY", -9999.0);
                Ui.Set("endZ", -9999.0);
                Ui.Set("endFeed", 0);
                Ui.Set("modalG", (byte)0);
                string nc = Temp("writer.txt");
                Assert.True((bool)Ui.Call(pro ? "ncFileSaveSubImage2" : "ncFileSaveSubImage1", nc));
                Assert.Equal(list, File.ReadAllLines(nc));
                // A folder that is not there: the error is shown and the cursor comes back.
                Assert.False((bool)Ui.Call(pro ? "ncFileSaveSubImage2" : "ncFileSaveSubImage1", Temp("none/writer.txt")));
                Assert.Single(Ui.TakeMessages());
                Assert.Equal(Cursors.Default, Ui.Do(() => Ui.Form.Cursor));
            }
            Assert.Empty(Ui.TakeMessages());
        }

        [Fact]
        public void ProRefusesAnXPitchFinerThanTheControllerHolds()
        {
            AnswerFileDialog(MakePicture("pitch.png", ImageFormat.Png, new Color[,] { { K, W } }), "buttonOpen_Click", null);
            // UNO holds 500 cells a line, MEGA 2000: 200 / 500 = 0.4, 200 / 2000 = 0.1.
            object[,] cases = {
                { true, "UNO", "0.39", "分割メモリー容量を超えました。Xピッチを0.4以上に設定して下さい" },
                { true, "UNO", "0.4", null },
                { true, "MEGA", "0.09", "分割メモリー容量を超えました。Xピッチを0.1以上に設定して下さい" },
                { true, "MEGA", "0.1", null },
                { false, "UNO", "0.09", null } };
            for (int i = 0; i < cases.GetLength(0); i++)
            {
                Settings((bool)cases[i, 0], false, "200", "1", (string)cases[i, 2], "1");
                Ui.Do(() => Ui.Get<RadioButton>("radioButton" + cases[i, 1]).Checked = true);
                Ui.Do(() => Ui.Get<ArrayList>("lineData").Clear());
                Assert.Equal(cases[i, 3] == null, (bool)Ui.Call("NcOutSubImage"));
                Assert.Equal(cases[i, 3] == null ? new string[0] : new[] { (string)cases[i, 3] }, Ui.TakeMessages().ToArray());
                Assert.Equal(cases[i, 3] == null, Trace().Count > 0);
            }
        }

        [Fact]
        public void CancelStopsTheConversion()
        {
            AnswerFileDialog(MakePicture("cancel.png", ImageFormat.Png, new Color[,] { { K, W } }), "buttonOpen_Click", null);
            Settings(true, false, "100", "50", "0.5", "0.1");
            // The click is queued before 変換 and reaches the program during the conversion.
            bool shown = false;
            Ui.Do(() =>
            {
                Ui.Form.BeginInvoke((MethodInvoker)delegate
                {
                    // The message panel with 中止 is up, above the picture.
                    Control.ControlCollection c = Ui.Form.Controls;
                    shown = Ui.Get<Panel>("panelMsg").Visible && c.GetChildIndex(Ui.Get<Panel>("panelMsg")) < c.GetChildIndex(Ui.Get<PictureBox>("pictureBox1"));
                    Ui.Click("buttonCancel_Click");
                });
                Ui.Click("buttonImagePath_Click");
            });
            Assert.True(shown);
            Assert.Empty(Trace());
            Assert.Equal(0, Ui.Do(() => Ui.Get<TabControl>("tabControl1").SelectedIndex));
            Assert.False(Ui.Do(() => Ui.Get<Panel>("panelMsg").Visible));
        }

        [Fact]
        public void LimcFileKeepsPictureAndSettings()
        {
            Color g = Color.FromArgb(200, 200, 200);
            AnswerFileDialog(MakePicture("limc.png", ImageFormat.Png, new Color[,] { { K, g, W }, { W, K, g } }), "buttonOpen_Click", null);
            Settings(true, true, "30", "20", "0.25", "0.5");
            Ui.SetText("textBoxFeed", "321");
            Ui.Do(() => Ui.Get<ComboBox>("comboBoxGenten").SelectedIndex = 3);
            string limc = Temp("job.limc");
            File.Delete(limc);
            AnswerFileDialog(limc, "名前をToolStripMenuItem_Click", null);
            Assert.Equal(limc, Ui.Do(() => Ui.Get<ToolStripMenuItem>("toolStripMenuItemFile0").Text));

            string[] fields = { "textBoxIX", "textBoxIY", "textBoxPitX", "textBoxPitY", "textBoxFeed" };
            string[] values = { "30", "20", "0.25", "0.5", "321" };
            for (int pass = 0; pass < 2; pass++)
            {
                AnswerFileDialog(MakePicture("other.png", ImageFormat.Png, new Color[,] { { W } }), "buttonOpen_Click", null);
                Settings(true, false, "1", "1", "1", "1");
                if (pass == 0) AnswerFileDialog(limc, "開くToolStripMenuItem_Click", null);
                else Ui.Call("toolStripMenuItemFile0_Click", Ui.Get<ToolStripMenuItem>("toolStripMenuItemFile0"), EventArgs.Empty);

                Assert.Equal(new byte[] { 0, 200, 255, 255, 0, 200 }, new[] { Grey(0, 0), Grey(1, 0), Grey(2, 0), Grey(0, 1), Grey(1, 1), Grey(2, 1) });
                for (int i = 0; i < fields.Length; i++) Assert.Equal(values[i], Ui.Text(fields[i]));
                Assert.True(Ui.Do(() => Ui.Get<CheckBox>("checkBoxInvertFlag").Checked));
                Assert.Equal(3, Ui.Do(() => Ui.Get<ComboBox>("comboBoxGenten").SelectedIndex));
            }
            Assert.Empty(Ui.TakeMessages());
        }
    }
}
