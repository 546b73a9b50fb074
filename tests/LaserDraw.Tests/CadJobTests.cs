/*
 * xUnit tests that drive the CAD tab of the one main window through the Ui helper, from DXF text
 * to registered groups, the cutting path and the NC lines. Each case builds DXF text from a
 * compact entity notation, writes it to a temp folder, reads it with ClassDxf, and copies lines,
 * arcs and circles into Form1.CadData as the open button does. It then calls the window's handlers
 * by name and compares short text descriptions of ClassDxf.DxfDat, CadData and ClassNc.ncData. The
 * window and these static lists are shared by every test, so Dispose puts sizes, data, list view
 * box and tab back and drains the messages.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace LaserDraw.Tests
{
    /// <summary>
    /// The CAD job (図形 tab): DXF drawing → registered shapes → cutting path → NC list.
    /// </summary>
    public class CadJobTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so these fields hold the size boxes as that
        /// test found them, and Dispose writes them back.
        /// </summary>
        readonly string cx = Ui.Text("textBoxCX"), cy = Ui.Text("textBoxCY");

        /// <summary>Leaves the window as the other tests expect it: sizes back, CAD data cleared, first tab.</summary>
        public void Dispose()
        {
            Ui.SetText("textBoxCX", cx);
            Ui.SetText("textBoxCY", cy);
            // The clearing runs on the UI thread through Ui.Do, because the list box and tab
            // control belong to the window.
            Ui.Do(() =>
            {
                Ui.Get<ListBox>("listBox1").Items.Clear();
                Form1.CadData.Clear();
                ClassNc.ncData.Clear();
                Ui.Get<CheckBox>("checkBoxListView").Checked = false;
                // Tab 0 is put back last; ToCadTab selects tab 2 again at the start of each CAD
                // test.
                Ui.Get<TabControl>("tabControl1").SelectedIndex = 0;
            });
            // Messages left by this test are taken here, so that the next test's
            // Assert.Empty(Ui.TakeMessages()) only sees its own.
            Ui.TakeMessages();
        }

        /// <summary>
        /// Every test writes into this one folder; File.WriteAllText overwrites, so a name such as
        /// job.dxf is reused by each case.
        /// </summary>
        static readonly string Dir = Path.Combine(Path.GetTempPath(), "ld-cadjob");
        // A square drawn counter-clockwise as four LINEs, (10,10) to (30,30).
        const string Square = "LINE 8 0 10 10 20 10 11 30 21 10|LINE 8 0 10 30 20 10 11 30 21 30|LINE 8 0 10 30 20 30 11 10 21 30|LINE 8 0 10 10 20 30 11 10 21 10";
        /// <summary>
        /// It starts with "|" so that it can be appended to Square. The CIRCLE has centre (50,20)
        /// and radius 5. The ARC has centre (70,20) and radius 5 and runs from 0 to 180 degrees, so
        /// it goes from (75,20) to (65,20).
        /// </summary>
        const string CircleAndArc = "|CIRCLE 8 0 10 50 20 20 40 5|ARC 8 0 10 70 20 20 40 5 50 0 51 180";

        /// <summary>
        /// Short name for the static CadData list, which all tests and the window share.
        /// </summary>
        static ArrayList Cad { get { return Form1.CadData; } }

        /// <summary>"KIND code value code value ...|KIND ..." as DXF code/value lines.</summary>
        static string Ents(string s)
        {
            // An empty string gives no lines, so Dxf with no blocks writes an empty BLOCKS
            // section.
            if (s == "") return "";
            // Each "|"-separated part becomes one entity that starts with group code 0 and the
            // kind.
            return string.Concat(s.Split('|').Select(e =>
            {
                string[] t = e.Trim().Split(' ');
                string r = "0\n" + t[0] + "\n";
                for (int i = 1; i + 1 < t.Length; i += 2) r += t[i] + "\n" + t[i + 1] + "\n";
                return r;
            }));
        }

        static string Dxf(string ents, string blocks = "")
        {
            // Only BLOCKS and ENTITIES sections are written, with no header or tables, and the
            // file ends with "0 EOF".
            return "0\nSECTION\n2\nBLOCKS\n" + Ents(blocks) + "0\nENDSEC\n0\nSECTION\n2\nENTITIES\n" + Ents(ents) + "0\nENDSEC\n0\nEOF\n";
        }

        static string WriteFile(string name, string text)
        {
            Directory.CreateDirectory(Dir);
            string p = Path.Combine(Dir, name);
            File.WriteAllText(p, text);
            return p;
        }

        static bool ReadDxf(string path)
        {
            // fileOpenDxf runs on the UI thread and returns false on a missing or locked file. On
            // success, what it read is left in the static ClassDxf.DxfDat.
            return Ui.Do(() => new ClassDxf().fileOpenDxf(path));
        }

        /// <summary>
        /// DXFを開く: buttonDxfOpen_Click first shows an OpenFileDialog, so its dialog-free steps are run
        /// here in its order: ClassDxf.fileOpenDxf, lines/arcs/circles into CadData, douitusakujyo, cadView.
        /// </summary>
        static void OpenDxf(string text)
        {
            // The result is not checked here; the tests that need it call ReadDxf directly.
            ReadDxf(WriteFile("job.dxf", text));
            Ui.Do(() =>
            {
                // Only patterns 1, 3 and 4 (line, arc, circle, as DxfDesc names them) are copied.
                // Ellipses (2) and points (5) read from the file never reach CadData. Each copy
                // starts ungrouped, which CadDesc prints as 0/0.
                ArrayList dxfDat = ClassDxf.DxfDat;
                Ui.Get<ListBox>("listBox1").Items.Clear();
                Cad.Clear();
                foreach (DxfDataRecord d in dxfDat)
                    if (d.Patern == 1 || d.Patern == 3 || d.Patern == 4)
                        Cad.Add(new MojiCadRecord(0, 0, d.Patern, 0, d.Xs, d.Ys, d.Xe, d.Ye, d.Cx, d.Cy, d.R, false, false));
                // DxfDat is emptied after the copy, so the next read starts from an empty list.
                dxfDat.Clear();
            });
            // Runs after the copy, as the button does; the duplicate test shows it offering to
            // drop repeated shapes through a message.
            Ui.Call("douitusakujyo");
            Ui.Call("cadView");
        }

        static void ToCadTab()
        {
            // Tab 2 holds the CAD view that pictureBox1 and listBox1 belong to.
            Ui.Do(() => { Ui.Get<TabControl>("tabControl1").SelectedIndex = 2; });
            Ui.Do(() => { Ui.Get<CheckBox>("checkBoxListView").Checked = true; });
            // Drops whatever the tab switch reported, so a test's later message checks start
            // empty.
            Ui.TakeMessages();
        }

        static string N(double v)
        {
            // Rounds to three decimals and drops trailing zeros, always with a period. A value
            // that rounds to zero from below can print as "-0"; it is mapped to "0" so the
            // expected strings stay plain.
            string s = Math.Round(v, 3).ToString("0.###", CultureInfo.InvariantCulture);
            return s == "-0" ? "0" : s;
        }

        static string P(double x, double y) { return N(x) + "," + N(y); }

        /// <summary>
        /// Describes one read record by its pattern: 1 line, 2 ellipse, 3 arc, 4 circle, and any
        /// other pattern by Cx,Cy alone. A POINT at (3,4), for example, prints "5:3,4".
        /// </summary>
        static string DxfDesc(DxfDataRecord d)
        {
            switch (d.Patern)
            {
                case 1: return "1:" + P(d.Xs, d.Ys) + ">" + P(d.Xe, d.Ye);
                // For an ellipse, r and q are the length and angle of the major axis, Xs>Xe is the
                // span along it, and Ys is the ratio. A major axis of (3,4) gives r5 q0.927, as
                // the theory data expects.
                case 2: return "2:c" + P(d.Cx, d.Cy) + " r" + N(d.R) + " q" + N(d.Qp) + " " + N(d.Xs) + ">" + N(d.Xe) + " k" + N(d.Ys);
                case 3: return "3:" + P(d.Xs, d.Ys) + ">" + P(d.Xe, d.Ye) + " c" + P(d.Cx, d.Cy) + " r" + N(d.R);
                case 4: return "4:c" + P(d.Cx, d.Cy) + " r" + N(d.R);
                default: return d.Patern + ":" + P(d.Cx, d.Cy);
            }
        }

        /// <summary>Each CadData record as group(* = chain head)/RL/Patern: walking start>end.</summary>
        static string CadDesc()
        {
            // Arcs come in from DXF as pattern 3. After a loop is registered clockwise they are
            // expected as pattern 2, and for those the end is printed before the start.
            return string.Join(" | ", Cad.Cast<MojiCadRecord>().Select(d => d.Grp + (d.TopFlag ? "*" : "") + "/" + d.RL + "/" + d.Patern + ":" +
                (d.Patern == 4 ? "c" + P(d.Cx, d.Cy) + " r" + N(d.R) : d.Patern == 2 ? P(d.Xe, d.Ye) + ">" + P(d.Xs, d.Ys) : P(d.Xs, d.Ys) + ">" + P(d.Xe, d.Ye))));
        }

        static string NcDesc()
        {
            // Centre and radius are shown only for G2/G3. A G0 record has equal start and end, the
            // point the head travels to.
            return string.Join(" | ", ClassNc.ncData.Cast<NcRecord>().Select(n => n.G + ":" + P(n.Xs, n.Ys) + ">" + P(n.Xe, n.Ye) + (n.G > 1 ? " c" + P(n.Cx, n.Cy) + " r" + N(n.R) : "")));
        }

        static string[] ListItems()
        {
            return Ui.Do(() => Ui.Get<ListBox>("listBox1").Items.Cast<object>().Select(o => o.ToString()).ToArray());
        }

        /// <summary>Picture-box pixel of a drawing point (ClassCad.getPicturZahyou).</summary>
        static Point Px(double x, double y)
        {
            // The formula scales by bairitu and shifts by center, flipping Y because picture rows
            // grow downward. With bairitu 2 and center (100,100), the drawing point (5,3) is pixel
            // (110,94).
            float b = ClassCad.bairitu;
            T2DdataF c = ClassCad.center;
            return new Point((int)Math.Round(x * b + c.x), (int)Math.Round(-y * b + c.y));
        }

        static void Mouse(string handler, Point p)
        {
            // A single left click at that pixel, sent with pictureBox1 as the sender, as the
            // handler would receive it from the control.
            Ui.Call(handler, Ui.Get<PictureBox>("pictureBox1"), new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0));
        }

        [Fact]
        public void DxfDrawingBecomesTheNcListThroughTheMainWindow()
        {
            ToCadTab();
            OpenDxf(Dxf(Square + CircleAndArc));
            Assert.Equal(6, Cad.Count);
            // 加工登録（全て）gives three groups: the four square lines chain into one, and the circle and
            // the arc stand alone.
            Ui.Click("toolStripButtonAllAdd_Click");
            Assert.Equal(new[] { "ID1", "ID2", "ID3" }, ListItems());
            // Making the path switches the window to tab 3.
            Ui.Click("buttonCadPath_Click");
            Assert.Equal(3, Ui.Do(() => Ui.Get<TabControl>("tabControl1").SelectedIndex));
            // The circle is cut first, then the square clockwise from (10,10) although it was
            // drawn counter-clockwise, then the arc, which keeps its counter-clockwise G3. A G0 to
            // its start comes before each open start point.
            Assert.Equal("4:55,20>45,20 c50,20 r5 | 0:10,10>10,10 | 1:10,10>10,30 | 1:10,30>30,30 | 1:30,30>30,10 | 1:30,10>10,10 | 0:75,20>75,20 | 3:75,20>65,20 c70,20 r5", NcDesc());
            // Saving the NC list switches to tab 4 and fills sList.
            Ui.Click("buttonNcSave2_Click");
            Assert.Equal(4, Ui.Do(() => Ui.Get<TabControl>("tabControl1").SelectedIndex));
            // Each cut is bracketed by G00A-0.1 and G00A0, and a coordinate that did not change is
            // left out. The circle is one G02 with its centre 5 to the left (I-5), and the
            // square's sides are written Y30, X30, Y10, X10.
            Assert.Equal(new[] {
                "G90G00X55.000Y20.000", "F100", "G00A-0.1",
                "G00A0", "G00", "G00A-0.1", "G02I-5.000J0.000",
                "G00A0", "G00X10.000Y10.000", "G00A-0.1", "G01Y30.000", "X30.000", "Y10.000", "X10.000",
                "G00A0", "G00X75.000Y20.000", "G00A-0.1", "G03X65.000I-5.000J0.000",
                "G00A0", "M30" }, Ui.Get<StringCollection>("sList").Cast<string>().ToArray());
            Assert.Empty(Ui.TakeMessages());
        }

        /// <summary>
        /// In the last case, the block LINE (0,0)-(1,0) is scaled by 2, turned 90 degrees and moved
        /// to (10,5), so it becomes 10,5&gt;10,7. The block ARC of radius 1 from 0 to 90 degrees
        /// becomes radius 2 about (10,5), from (10,7) to (8,5).
        /// </summary>
        [Theory]
        [InlineData("LINE 8 0 10 0 20 0 11 10 21 0", "", "1:0,0>10,0")]
        [InlineData("ARC 8 0 10 0 20 0 40 10 50 0 51 90", "", "3:10,0>0,10 c0,0 r10")]
        [InlineData("CIRCLE 8 0 10 5 20 5 40 3|POINT 8 0 10 3 20 4", "", "4:c5,5 r3 | 5:3,4")]
        // Full ellipse, major axis (3,4), ratio 0.5: two halves turned by pi.
        [InlineData("ELLIPSE 8 0 10 1 20 2 11 3 21 4 40 0.5 41 0 42 6.283185307179586", "", "2:c1,2 r5 q0.927 5>-5 k0.5 | 2:c1,2 r5 q4.069 5>-5 k0.5")]
        // Quarter from parameter pi/2 to pi: it starts on the minor axis (projection 0).
        [InlineData("ELLIPSE 8 0 10 0 20 0 11 4 21 0 40 0.5 41 1.5707963267948966 42 3.141592653589793", "", "2:c0,0 r4 q0 0>-4 k0.5")]
        // Block ellipse inserted at (10,5), scale 2, turned 90 degrees: axes doubled, axis turned by pi/2.
        [InlineData("INSERT 8 0 2 E 10 10 20 5 41 2 42 2 50 90", "BLOCK 8 0 2 E 70 0 10 0 20 0|ELLIPSE 8 0 10 1 20 0 11 2 21 0 40 0.5|ENDBLK 8 0",
            "2:c10,7 r4 q4.712 4>-4 k0.5 | 2:c10,7 r4 q7.854 4>-4 k0.5")]
        // Bulge 1 on both vertices of a closed two-vertex LWPOLYLINE: a circle as two half arcs.
        [InlineData("LWPOLYLINE 8 0 90 2 70 1 10 0 20 0 42 1 10 10 20 0 42 1", "", "3:0,0>10,0 c5,0 r5 | 3:10,0>0,0 c5,0 r5")]
        // Closed slot: the last vertex's bulge makes the closing segment an arc.
        [InlineData("LWPOLYLINE 8 0 90 4 70 1 10 60 20 0 10 70 20 0 42 1 10 70 20 10 10 60 20 10 42 1", "",
            "1:60,0>70,0 | 3:70,0>70,10 c70,5 r5 | 1:70,10>60,10 | 3:60,10>60,0 c60,5 r5")]
        // Flag 129 is closed (bit 1) with linetype generation (bit 128): each gets its closing segment.
        [InlineData("LWPOLYLINE 8 0 90 3 70 129 10 0 20 0 10 10 20 0 10 10 20 10|POLYLINE 8 0 66 1 70 129|VERTEX 8 0 10 20 20 0|VERTEX 8 0 10 30 20 0|VERTEX 8 0 10 30 20 10|SEQEND 8 0", "",
            "1:0,0>10,0 | 1:10,0>10,10 | 1:10,10>0,0 | 1:20,0>30,0 | 1:30,0>30,10 | 1:30,10>20,0")]
        // Negative bulge: clockwise half circle, kept as the counter-clockwise arc from its end.
        [InlineData("POLYLINE 8 0 66 1 70 0|VERTEX 8 0 10 0 20 0 42 -1|VERTEX 8 0 10 10 20 0|VERTEX 8 0 10 10 20 10|SEQEND 8 0", "",
            "3:10,0>0,0 c5,0 r5 | 1:10,0>10,10")]
        // A repeated vertex adds no segment and loses none after it, in the drawing and in a block.
        [InlineData("POLYLINE 8 0 66 1 70 0|VERTEX 8 0 10 0 20 0|VERTEX 8 0 10 10 20 0|VERTEX 8 0 10 10 20 0|VERTEX 8 0 10 10 20 10|SEQEND 8 0|INSERT 8 0 2 B 10 20 20 0",
            "BLOCK 8 0 2 B 70 0 10 0 20 0|POLYLINE 8 0 66 1 70 0|VERTEX 8 0 10 0 20 0|VERTEX 8 0 10 5 20 0|VERTEX 8 0 10 5 20 0|VERTEX 8 0 10 5 20 5|SEQEND 8 0|ENDBLK 8 0",
            "1:0,0>10,0 | 1:10,0>10,10 | 1:20,0>25,0 | 1:25,0>25,5")]
        // Block inserted at (10,5), scale 2, turned 90 degrees.
        [InlineData("INSERT 8 0 2 B 10 10 20 5 41 2 42 2 50 90",
            "BLOCK 8 0 2 B 70 0 10 0 20 0|LINE 8 0 10 0 20 0 11 1 21 0|CIRCLE 8 0 10 1 20 0 40 0.5|ARC 8 0 10 0 20 0 40 1 50 0 51 90|LWPOLYLINE 8 0 90 2 70 0 10 0 20 0 42 1 10 2 20 0|ENDBLK 8 0",
            "1:10,5>10,7 | 4:c10,7 r1 | 3:10,7>8,5 c10,5 r2 | 3:10,5>10,9 c10,7 r2")]
        public void ReaderTurnsEachEntityKindIntoRecords(string ents, string blocks, string expected)
        {
            Assert.True(ReadDxf(WriteFile("kind.dxf", Dxf(ents, blocks))));
            // Records are compared in the order the reader produced them, joined by " | ".
            Assert.Equal(expected, string.Join(" | ", Ui.Do(() => ClassDxf.DxfDat.Cast<DxfDataRecord>().Select(DxfDesc).ToArray())));
        }

        [Fact]
        public void APolylineAndABlockInsertGetGroupsOfTheirOwn()
        {
            Assert.True(ReadDxf(WriteFile("groups.dxf", Dxf("LWPOLYLINE 8 0 90 2 70 0 10 0 20 0 10 10 20 0|INSERT 8 0 2 B 10 20 20 0",
                "BLOCK 8 0 2 B 70 0 10 0 20 0|LINE 8 0 10 0 20 0 11 1 21 0|ENDBLK 8 0"))));
            // The two-vertex polyline gives one record with group 1, and the insert's one LINE
            // gives a record with group 2.
            Assert.Equal(new uint[] { 1, 2 }, Ui.Do(() => ClassDxf.DxfDat.Cast<DxfDataRecord>().Select(d => d.Grp).ToArray()));
        }

        [Fact]
        public void DecimalsAreReadAndWrittenWithAPeriodUnderACommaLocale()
        {
            // The UI thread runs each Ui.Do under the culture of the test's thread.
            CultureInfo own = CultureInfo.CurrentCulture;
            // de-DE writes decimals with a comma, so parsing or printing under the current culture
            // would fail these checks.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                Assert.True(ReadDxf(WriteFile("comma.dxf", Dxf("LINE 8 0 10 0.5 20 1.25 11 10.5 21 1.25"))));
                Assert.Equal("1:0.5,1.25>10.5,1.25", DxfDesc((DxfDataRecord)ClassDxf.DxfDat[0]));
                // The writer's file read back gives the same line.
                string path = Path.Combine(Dir, "saved.dxf");
                // CadData is replaced by one line record so the writer has only that to save.
                Ui.Do(() => { Cad.Clear(); Cad.Add(new MojiCadRecord(0, 0, 1, 0, 0.5, 1.25, 10.5, 1.25, 0, 0, 0, false, false)); });
                Assert.True(Ui.Do(() => new ClassDxfSave().FileSaveDxf(path, false)));
                Assert.True(ReadDxf(path));
                Assert.Equal("1:0.5,1.25>10.5,1.25", DxfDesc((DxfDataRecord)ClassDxf.DxfDat[0]));
            }
            finally
            {
                // The test thread's culture is put back even if an assertion fails, so later tests
                // run as before.
                CultureInfo.CurrentCulture = own;
            }
        }

        [Fact]
        public void OpenDropsDuplicatesShowsOnlyLinesArcsCirclesAndClearEmptiesIt()
        {
            ToCadTab();
            string missing = Path.Combine(Dir, "none.dxf");
            // A path that does not exist returns false and shows the not-found message with the
            // path in it.
            Assert.False(ReadDxf(missing));
            Assert.Equal(new[] { "ファイル " + missing + " は見つかりません！" }, Ui.TakeMessages());
            string locked = WriteFile("locked.dxf", Dxf(Square));
            // FileShare.None keeps the file open for the whole read, so fileOpenDxf's access fails
            // and it returns false.
            using (new FileStream(locked, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                Assert.False(ReadDxf(locked));
            Assert.Equal(new[] { "ファイルのアクセスに失敗しました" }, Ui.TakeMessages());
            // The same line drawn twice (once reversed), the same circle twice, a point and an
            // ellipse (not shown), and a bulged polyline that must not count as a duplicate.
            OpenDxf(Dxf("LINE 8 0 10 0 20 0 11 10 21 0|LINE 8 0 10 10 20 0 11 0 21 0|CIRCLE 8 0 10 5 20 5 40 3|CIRCLE 8 0 10 5 20 5 40 3|POINT 8 0 10 1 20 1|" +
                "ELLIPSE 8 0 10 0 20 0 11 3 21 0 40 0.5 41 0 42 3.141592653589793|LWPOLYLINE 8 0 90 3 70 0 10 0 20 20 42 1 10 10 20 20 10 10 20 30"));
            // The reversed line and the repeated circle are the two duplicates counted.
            Assert.Equal(new[] { "2個の重複図形があります。削除しますか？\r\n削除しない場合は出力時に正しく認識できない場合があります。" }, Ui.TakeMessages());
            // The point and the ellipse never reach CadData, and the bulged polyline stays as its
            // half arc and line.
            Assert.Equal("0/0/1:0,0>10,0 | 0/0/4:c5,5 r3 | 0/0/3:0,20>10,20 | 0/0/1:10,20>10,30", CadDesc());
            Ui.Click("toolStripButtonAllAdd_Click");
            // クリア empties both CadData and the registered list.
            Ui.Click("buttonClear_Click");
            Assert.Empty(Cad);
            Assert.Empty(ListItems());

            // Two arcs alike but for the end's Y (60° and 300° from (10,0)) are no duplicates.
            OpenDxf(Dxf("ARC 8 0 10 0 20 0 40 10 50 0 51 60|ARC 8 0 10 0 20 0 40 10 50 0 51 300"));
            Assert.Empty(Ui.TakeMessages());
            Assert.Equal(2, Cad.Count);
        }

        [Fact]
        public void RegisteringChainsShapesIntoGroupsAndStoresEveryClosedLoopClockwise()
        {
            ToCadTab();
            // Square A counter-clockwise (LWPOLYLINE), square B clockwise as scattered LINEs, an open
            // chain of two lines and a slot with two half arcs drawn counter-clockwise.
            OpenDxf(Dxf("LWPOLYLINE 8 0 90 4 70 1 10 0 20 0 10 10 20 0 10 10 20 10 10 0 20 10|" +
                "LINE 8 0 10 20 20 10 11 30 21 10|LINE 8 0 10 30 20 0 11 30 21 10|LINE 8 0 10 20 20 0 11 30 21 0|LINE 8 0 10 20 20 10 11 20 21 0|" +
                "LINE 8 0 10 40 20 0 11 50 21 0|LINE 8 0 10 50 20 10 11 50 21 0|" +
                "LWPOLYLINE 8 0 90 4 70 1 10 60 20 0 10 70 20 0 42 1 10 70 20 10 10 60 20 10 42 1"));
            Ui.Click("toolStripButtonAllAdd_Click");
            Assert.Equal(new[] { "ID1", "ID2", "ID3", "ID4" }, ListItems());
            // Each closed loop is expected clockwise with RL 2, whatever its drawn direction or
            // order; the open chain has RL 4.
            string a = "1*/2/1:0,0>0,10 | 1/2/1:0,10>10,10 | 1/2/1:10,10>10,0 | 1/2/1:10,0>0,0";
            // B's group number is filled in through {0}, because it changes when B is registered
            // again; the head's number is put in front of "*" by the concatenation below.
            string b = "*/2/1:20,10>30,10 | {0}/2/1:30,10>30,0 | {0}/2/1:30,0>20,0 | {0}/2/1:20,0>20,10";
            string o = "3*/4/1:40,0>50,0 | 3/4/1:50,0>50,10";
            string s = "4*/2/2:60,0>60,10 | 4/2/1:60,10>70,10 | 4/2/2:70,10>70,0 | 4/2/1:70,0>60,0";
            Assert.Equal(a + " | 2" + string.Format(b, 2) + " | " + o + " | " + s, CadDesc());

            // 加工登録解除（選択）on square B's top edge, then 加工登録（選択）on it again: a new ID at the end.
            Ui.Click("toolStripButtonDell_Click");
            Mouse("pictureBox1_MouseDown", Px(25, 10));
            Assert.Equal(new[] { "ID1", "ID3", "ID4" }, ListItems());
            // B's records go back to group 0 but keep the clockwise direction they were given.
            Assert.Contains("0/0/1:30,10>30,0", CadDesc());
            Ui.Click("toolStripButtonAdd_Click");
            Mouse("pictureBox1_MouseDown", Px(25, 10));
            Assert.Equal(new[] { "ID1", "ID3", "ID4", "ID5" }, ListItems());
            // Registered again, B gets ID5 and its records move to the end of CadData.
            Assert.Equal(a + " | " + o + " | " + s + " | 5" + string.Format(b, 5), CadDesc());

            // 出力サイズ 150 x 50 + 更新, 中心へ移動, then フィット: the extent (0..75, 0..10) includes the slot's
            // outer half arcs, so the scale is 150 / 75 = 2 about the centre (37.5, 5).
            Ui.SetText("textBoxCX", "150");
            Ui.SetText("textBoxCY", "50");
            // 更新 takes the typed sizes; outSizeX is checked right after.
            Ui.Click("buttonCadEriaSet_Click");
            Assert.Equal(150f, Form1.outSizeX);
            Ui.Click("toolStripButtonCentar_Click");
            // 中心へ移動 subtracts the extent's centre (37.5,5), so (0,0) becomes (-37.5,-5).
            Assert.StartsWith("1*/2/1:-37.5,-5>-37.5,5", CadDesc());
            Ui.Click("toolStripButtonFit_Click");
            // フィット doubles about the origin: (-37.5,-5) becomes (-75,-10); B's edge at x 20
            // becomes (20-37.5)*2 = -35; the slot arc end at x 70 becomes 65.
            Assert.StartsWith("1*/2/1:-75,-10>-75,10", CadDesc());
            Assert.EndsWith("5/2/1:-35,-10>-35,10", CadDesc());
            Assert.Contains("4/2/2:65,10>65,-10", CadDesc());
            MojiCadRecord arc = Cad.Cast<MojiCadRecord>().First(d => d.Grp == 4 && d.Patern == 2 && d.Cx > 50);
            // The slot's right arc centre (70,5) goes to (65,0) and its radius 5 to 10.
            Assert.Equal("65,0 10", P(arc.Cx, arc.Cy) + " " + N(arc.R));

            // 図形の移動（選択）drags square A 20 px right; 図形の移動（全て）drags everything 10 px down.
            float k = ClassCad.bairitu;
            Ui.Click("toolStripButton2_Click");
            Point p = Px(-75, 0);
            Mouse("pictureBox1_MouseDown", p);
            // A 20 px drag right moves only square A by 20 / k, so the open chain keeps its fitted
            // values (40-37.5)*2 = 5 and (50-37.5)*2 = 25.
            Mouse("pictureBox1_MouseUp", new Point(p.X + 20, p.Y));
            Assert.InRange(((MojiCadRecord)Cad[0]).Xs, -75 + 20 / k - 0.001, -75 + 20 / k + 0.001);
            Assert.Contains("3*/4/1:5,-10>25,-10", CadDesc());
            Ui.Click("toolStripButton1_Click");
            p = Px(0, 0);
            Mouse("pictureBox1_MouseDown", p);
            // A 10 px drag down lowers every shape by 10 / k, because picture rows grow downward.
            Mouse("pictureBox1_MouseUp", new Point(p.X, p.Y + 10));
            // No record is left marked after the move.
            Assert.True(Cad.Cast<MojiCadRecord>().All(d => !d.Chk));
            MojiCadRecord open = Cad.Cast<MojiCadRecord>().First(d => d.Grp == 3);
            Assert.InRange(open.Ye, -10 - 10 / k - 0.001, -10 - 10 / k + 0.001);
            Assert.InRange(open.Xs, 5 - 0.001, 5 + 0.001);
            // The tool mode is ended before the final message check.
            Ui.Click("toolStripButtonCancel_Click");
            Assert.Empty(Ui.TakeMessages());
        }

        /// <summary>Holds Shift in Mono's X11 keyboard state, where a key press puts it, while a runs.</summary>
        static void WithShift(Action a)
        {
            // Mono keeps its keyboard state in a static field of XplatUIX11, reached here by
            // reflection.
            const BindingFlags all = BindingFlags.Static | BindingFlags.Instance | BindingFlags.NonPublic;
            object kb = typeof(Form).Assembly.GetType("System.Windows.Forms.XplatUIX11").GetField("Keyboard", all).GetValue(null);
            byte[] keys = (byte[])kb.GetType().GetField("key_state_table", all).GetValue(kb);
            // 0x80 is the pressed bit of a key state entry. The finally block clears it again, so
            // Shift never stays held for later tests.
            keys[(int)Keys.ShiftKey] = 0x80;
            try { a(); }
            finally { keys[(int)Keys.ShiftKey] = 0; }
        }

        [Fact]
        public void RegisteringLeavesEarlierGroupsWholeAndGivesACircleItsOwnGroup()
        {
            ToCadTab();
            // 加工登録（全て）: a circle, a line from its right point and a second circle.
            OpenDxf(Dxf("CIRCLE 8 0 10 0 20 0 40 5|LINE 8 0 10 5 20 0 11 20 21 0|CIRCLE 8 0 10 40 20 0 40 5"));
            Ui.Click("toolStripButtonAllAdd_Click");
            // Each shape gets its own group, even the line that starts at the first circle's right
            // point.
            Assert.Equal("1*/4/4:c0,0 r5 | 2*/4/1:5,0>20,0 | 3*/4/4:c40,0 r5", CadDesc());

            // 加工登録（選択）on the chain (0,0)-(10,0)-(10,10), then on the line that ends at its start;
            // then, with Shift, on an open chain, which stays an open path.
            OpenDxf(Dxf("LINE 8 0 10 0 20 0 11 10 21 0|LINE 8 0 10 10 20 0 11 10 21 10|LINE 8 0 10 -10 20 0 11 0 21 0|" +
                "LINE 8 0 10 30 20 0 11 40 21 0|LINE 8 0 10 40 20 0 11 40 21 10"));
            Ui.Click("toolStripButtonAdd_Click");
            // A click on the middle of (0,0)-(10,0) registers the whole two-line chain as group 4.
            Mouse("pictureBox1_MouseDown", Px(5, 0));
            // The line ending at that chain's start gets a new group 5 and does not join group 4.
            Mouse("pictureBox1_MouseDown", Px(-5, 0));
            // With Shift held, the click asks for an outer frame. The chain is open, so it is
            // registered as an ordinary line (group 6) and a message explains this.
            WithShift(() => Mouse("pictureBox1_MouseDown", Px(35, 0)));
            Assert.Equal("4*/4/1:0,0>10,0 | 4/4/1:10,0>10,10 | 5*/4/1:-10,0>0,0 | 6*/4/1:30,0>40,0 | 6/4/1:40,0>40,10", CadDesc());
            Assert.Equal(new[] { "指定した図形は閉じていないため外枠に指定できません\r\n通常のライン登録となります。" }, Ui.TakeMessages());
        }

        [Fact]
        public void DraggingAListRowChangesTheCuttingOrderAndSelectingARowHighlightsIt()
        {
            ToCadTab();
            OpenDxf(Dxf(Square + CircleAndArc));
            Ui.Click("toolStripButtonAllAdd_Click");
            ListBox list = Ui.Get<ListBox>("listBox1");
            Rectangle r0 = Ui.Do(() => list.GetItemRectangle(0)), r2 = Ui.Do(() => list.GetItemRectangle(2));
            // Mouse down on row 2 and release on row 0 drag ID3 to the top of the list.
            Ui.Call("listBox1_MouseDown", list, new MouseEventArgs(MouseButtons.Left, 1, r2.X + 5, r2.Y + r2.Height / 2, 0));
            Ui.Call("listBox1_MouseMove", list, new MouseEventArgs(MouseButtons.Left, 0, r0.X + 5, r0.Y + r0.Height / 2, 0));
            Ui.Call("listBox1_MouseUp", list, new MouseEventArgs(MouseButtons.Left, 1, r0.X + 5, r0.Y + r0.Height / 2, 0));
            Assert.Equal(new[] { "ID3", "ID1", "ID2" }, ListItems());
            Ui.Click("buttonCadPath_Click");
            // The cutting order follows the new list: the arc comes first, then the others.
            Assert.StartsWith("0:75,20>75,20 | 3:75,20>65,20 c70,20 r5 | 4:55,20>45,20 c50,20 r5 | 0:10,10>10,10 | 1:10,10>10,30", NcDesc());
            // CadData is reordered too, so group 3's records lead.
            Assert.Equal("3", CadDesc().Substring(0, 1));

            // Making the path left tab 3 selected, so the CAD tab is selected again before the
            // highlight check.
            ToCadTab();
            Ui.Do(() => { list.SelectedIndex = 1; });
            Point p = Px(55, 20);
            // Selecting row 1 redraws; the pixel at drawing point (55,20) must be Aqua.
            Assert.Equal(Color.Aqua.ToArgb(), Ui.Do(() => ((Bitmap)Ui.Get<PictureBox>("pictureBox1").Image).GetPixel(p.X, p.Y).ToArgb()));
            Assert.Empty(Ui.TakeMessages());
        }

        [Fact]
        public void SavedCadFileReadsBackFromTheRecentFilesMenuAndConvertsTheSame()
        {
            ToCadTab();
            OpenDxf(Dxf(Square + CircleAndArc));
            Ui.Click("toolStripButtonAllAdd_Click");
            Ui.SetText("textBoxCX", "120");
            Ui.SetText("textBoxCY", "80");
            Ui.Click("buttonCadPath_Click");
            // Descriptions of the converted job, to compare after reading the file back.
            string cad = CadDesc(), nc = NcDesc();
            // ファイル > 名前を付けて保存 shows a SaveFileDialog, then runs saveSubCad and fileNameSet.
            string path = Path.Combine(Dir, "job.lcac");
            ToCadTab();
            // saveSubCad returns whether the file was written.
            Assert.True((bool)Ui.Call("saveSubCad", path));
            // fileNameSet puts the path into the first recent-files item, as checked below.
            Ui.Call("fileNameSet", path);

            Ui.Click("buttonClear_Click");
            Ui.SetText("textBoxCX", "100");
            Ui.Do(() => { Ui.Get<TabControl>("tabControl1").SelectedIndex = 0; });
            // Leaving the CAD tab after the data changed gives this one message.
            Assert.Equal(new[] { "タブの切替により、以前の変換済データは無効になりました" }, Ui.TakeMessages());
            ToolStripMenuItem recent = Ui.Get<ToolStripMenuItem>("toolStripMenuItemFile0");
            Assert.Equal(path, Ui.Do(() => recent.Text));
            // Opening through the recent item switches to tab 2 and restores the sizes, shapes,
            // list and conversion.
            Ui.Call("toolStripMenuItemFile0_Click", recent, EventArgs.Empty);
            Assert.Equal(2, Ui.Do(() => Ui.Get<TabControl>("tabControl1").SelectedIndex));
            Assert.Equal("120", Ui.Text("textBoxCX"));
            Assert.Equal(cad, CadDesc());
            Assert.Equal(new[] { "ID1", "ID2", "ID3" }, ListItems());
            Ui.Click("buttonCadPath_Click");
            Assert.Equal(nc, NcDesc());

            // A group taken off the list (加工登録解除: the circle, record 4) stays off it when read back.
            Ui.Call("cadMarkNotSub", 4);
            Assert.True((bool)Ui.Call("saveSubCad", path));
            // The same recent item reads the rewritten file.
            Ui.Call("toolStripMenuItemFile0_Click", recent, EventArgs.Empty);
            Assert.Equal(new[] { "ID1", "ID3" }, ListItems());
            Assert.Empty(Ui.TakeMessages());
        }
    }
}
