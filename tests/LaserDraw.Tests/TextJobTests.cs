using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using LaserDraw;
using Xunit;

namespace LaserDraw.Tests
{
    /// <summary>The 文字 tab: frame, inserted texts, the four cut types, the NC list and the .lmjc file.</summary>
    public class TextJobTests : IDisposable
    {
        static readonly string[] Boxes = { "textBoxMX", "textBoxMY", "textBoxCR", "textBoxXYPit" };
        readonly string[] saved;
        readonly int[] savedIdx;

        /// <summary>Frame 四角 100 x 80, pitch 1, 外枠も出力 off; the old settings come back in Dispose.</summary>
        public TextJobTests()
        {
            saved = Boxes.Select(Ui.Text).ToArray();
            savedIdx = Ui.Do(() => new[] { Combo("comboBoxWaku").SelectedIndex, Combo("comboBoxCutType").SelectedIndex, Ui.Get<CheckBox>("checkBoxWakuChk").Checked ? 1 : 0 });
            Ui.Do(() =>
            {
                ClassNc.ncData.Clear();
                Form1.CadData.Clear();
                Ui.Get<TabControl>("tabControl1").SelectedIndex = 1;
                string[] v = { "100", "80", "10", "1" };
                for (int i = 0; i < Boxes.Length; i++) Ui.SetText(Boxes[i], v[i]);
                Combo("comboBoxWaku").SelectedIndex = 1;
                Combo("comboBoxSeido").SelectedIndex = 1;
                Ui.Get<CheckBox>("checkBoxWakuChk").Checked = false;
            });
            Ui.Click("buttonWakuSet_Click_1");
        }

        public void Dispose()
        {
            Ui.Do(() =>
            {
                ClassNc.ncData.Clear();
                Form1.CadData.Clear();
                for (int i = 0; i < Boxes.Length; i++) Ui.SetText(Boxes[i], saved[i]);
                Combo("comboBoxWaku").SelectedIndex = savedIdx[0];
                Combo("comboBoxCutType").SelectedIndex = savedIdx[1];
                Ui.Get<CheckBox>("checkBoxWakuChk").Checked = savedIdx[2] == 1;
                Ui.Call("setToolButton", (byte)0);
                Ui.Get<TabControl>("tabControl1").SelectedIndex = 0;
            });
            Ui.TakeMessages();
        }

        static ComboBox Combo(string name) { return Ui.Get<ComboBox>(name); }

        static List<MojiCadRecord> Cad() { return Ui.Do(() => Form1.CadData.Cast<MojiCadRecord>().ToList()); }

        static List<NcRecord> Cuts(int g) { return Ui.Do(() => ClassNc.ncData.Cast<NcRecord>().Where(n => n.G == g).ToList()); }

        /// <summary>Contours in CadData order, each starting at a TopFlag.</summary>
        static List<List<MojiCadRecord>> Contours(IEnumerable<MojiCadRecord> cad)
        {
            List<List<MojiCadRecord>> r = new List<List<MojiCadRecord>>();
            foreach (MojiCadRecord d in cad)
            {
                if (d.TopFlag) r.Add(new List<MojiCadRecord>());
                r[r.Count - 1].Add(d);
            }
            return r;
        }

        /// <summary>Twice the signed area: positive for counter-clockwise (Y up).</summary>
        static double Area2(List<MojiCadRecord> c) { return c.Sum(d => d.Xs * d.Ye - d.Xe * d.Ys); }

        /// <summary>Even-odd test against every outline in CadData.</summary>
        static bool InGlyph(List<MojiCadRecord> cad, double x, double y)
        {
            bool r = false;
            foreach (MojiCadRecord d in cad)
                if ((d.Ys > y) != (d.Ye > y) && d.Xs + (y - d.Ys) * (d.Xe - d.Xs) / (d.Ye - d.Ys) > x) r = !r;
            return r;
        }

        static void AddSquare(uint grp, double h, bool cw, double cx = 0, double cy = 0)
        {
            double[] x = { h, -h, -h, h }, y = { h, h, -h, -h };
            for (int i = 0; i < 4; i++)
            {
                int a = cw ? 3 - i : i, b = cw ? (6 - i) % 4 : (i + 1) % 4;
                Form1.CadData.Add(new MojiCadRecord(grp, 0, 1, (byte)(cw ? 2 : 3), x[a] + cx, y[a] + cy, x[b] + cx, y[b] + cy, 0, 0, 0, false, i == 0));
            }
        }

        /// <summary>文字挿入: fills in the real dialog from a second thread while ShowDialog runs, and presses OK.</summary>
        static void InsertText(string text, string font, string height, string button = "buttonOK")
        {
            bool pressed = false;
            Thread t = new Thread(() =>
            {
                for (int i = 0; i < 100; i++)
                {
                    Thread.Sleep(100);
                    if (Ui.Do(() =>
                    {
                        Form d = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f is FormOutLineText);
                        if (d == null || pressed)
                        {
                            if (d != null) d.Close();       // OK was refused: close it so the test fails, not hangs
                            return pressed;
                        }
                        d.Controls["textBoxMoji"].Text = text;
                        ComboBox c = (ComboBox)d.Controls["comboBoxFont"];
                        c.SelectedIndex = c.FindStringExact(font);
                        d.Controls["textBoxHeight"].Text = height;
                        ((Button)d.Controls[button]).PerformClick();
                        pressed = true;
                        return false;
                    })) return;
                }
            });
            t.Start();
            Ui.Click("buttonAdd_Click");
            t.Join();
        }

        static void Mouse(string handler, MouseButtons b, double x, double y)
        {
            float px, py;
            ClassCad.getPicturZahyou(out px, out py, x, y);
            Ui.Call(handler, Ui.Get<PictureBox>("pictureBox1"), new MouseEventArgs(b, 1, (int)Math.Round(px), (int)Math.Round(py), 0));
        }

        static void PlaceAt(double x, double y)
        {
            Mouse("pictureBox1_MouseMove", MouseButtons.None, x, y);
            Mouse("pictureBox1_MouseDown", MouseButtons.Left, x, y);
            Mouse("pictureBox1_MouseUp", MouseButtons.Left, x, y);
        }

        static void AssertCentre(IEnumerable<MojiCadRecord> text, double x, double y)
        {
            double tol = 1.5 / ClassCad.bairitu;     // press and release fall on whole pixels
            Assert.InRange((text.Min(d => d.Xs) + text.Max(d => d.Xs)) / 2, x - tol, x + tol);
            Assert.InRange((text.Min(d => d.Ys) + text.Max(d => d.Ys)) / 2, y - tol, y + tol);
        }

        [Fact]
        public void TwoTextsInsertedPlacedAndConvertedWithEachCutType()
        {
            // キャンセル adds nothing; a right click drops a text that is not placed yet.
            InsertText("X", "DejaVu Sans", "10", "buttonCancel");
            Assert.Empty(Cad());
            InsertText("X", "DejaVu Sans", "10");
            Mouse("pictureBox1_MouseDown", MouseButtons.Right, 0, 0);
            Assert.Empty(Cad());
            Assert.Equal(0, Ui.Get<byte>("toolSubFlag"));

            InsertText("LO", "DejaVu Sans", "10");
            Assert.Equal(3, Ui.Get<byte>("toolSubFlag"));
            List<MojiCadRecord> lo = Cad();
            Assert.True(lo.Count > 20 && lo.All(d => d.Chk && d.Grp == Form1.GrpCount));
            PlaceAt(-20, 10);
            lo = Cad();
            Assert.True(lo.All(d => !d.Chk));
            AssertCentre(lo, -20, 10);
            Assert.Equal(1, Ui.Get<byte>("toolSubFlag"));       // placed: back to 移動

            // The second text is placed by a click right on a corner of the first one.
            InsertText("A", "DejaVu Sans", "8");
            PlaceAt(lo[0].Xs, lo[0].Ys);
            List<MojiCadRecord> cad = Cad(), a = cad.Skip(lo.Count).ToList();
            Assert.Equal(lo, cad.Take(lo.Count));
            AssertCentre(a, lo[0].Xs, lo[0].Ys);

            // 移動: drag the A by one of its corners to (20, -15).
            double cx = (a.Min(d => d.Xs) + a.Max(d => d.Xs)) / 2 - a[0].Xs, cy = (a.Min(d => d.Ys) + a.Max(d => d.Ys)) / 2 - a[0].Ys;
            Ui.Click("toolStripButtonMove_Click");
            Mouse("pictureBox1_MouseDown", MouseButtons.Left, a[0].Xs, a[0].Ys);
            Mouse("pictureBox1_MouseMove", MouseButtons.Left, 20, -15);
            Mouse("pictureBox1_MouseUp", MouseButtons.Left, 20, -15);
            a = Cad().Skip(lo.Count).ToList();
            AssertCentre(a, 20 + cx, -15 + cy);

            // 拡大/縮小: 拡大 twice, then 確定, about the picked point.
            double w = a.Max(d => d.Xs) - a.Min(d => d.Xs);
            Ui.Click("toolStripButtonSize_Click");
            Mouse("pictureBox1_MouseDown", MouseButtons.Left, a[0].Xs, a[0].Ys);
            Assert.Equal(4, Ui.Get<byte>("toolSubFlag"));
            Ui.Click("buttonToBig_Click");
            Ui.Click("buttonToBig_Click");
            Ui.Click("buttonOK_Click");
            cad = Cad();
            a = cad.Skip(lo.Count).ToList();
            Assert.Equal(w * 1.05 * 1.05, a.Max(d => d.Xs) - a.Min(d => d.Xs), 4);
            Assert.True(cad.All(d => !d.Chk));
            Assert.Empty(Ui.TakeMessages());

            for (int type = 0; type < 4; type++)
            {
                Ui.Do(() => { Combo("comboBoxCutType").SelectedIndex = type; Ui.Get<TabControl>("tabControl1").SelectedIndex = 1; });
                Ui.Click("buttonMojiPath_Click");
                Assert.Empty(Ui.TakeMessages());
                Assert.Equal(3, Ui.Do(() => Ui.Get<TabControl>("tabControl1").SelectedIndex));
                List<NcRecord> g1 = Cuts(1);
                if (type == 0)
                {
                    // The outlines themselves, one rapid move to the start of each contour.
                    Assert.Equal(cad.Select(d => new[] { d.Xs, d.Ys, d.Xe, d.Ye }), g1.Select(n => new[] { n.Xs, n.Ys, n.Xe, n.Ye }));
                    Assert.Equal(Contours(cad).Count, Cuts(0).Count);
                }
                else if (type == 1)
                    Assert.True(g1.Count > 20 && g1.All(n => InGlyph(cad, n.Xs, n.Ys) && InGlyph(cad, n.Xe, n.Ye)));
                else
                {
                    // Rows (X) or columns (Y) across the frame that never enter a letter.
                    Assert.True(g1.Count(n => type == 2 ? n.Ys == n.Ye && Math.Abs(n.Xe - n.Xs) > 50 : n.Xs == n.Xe && Math.Abs(n.Ye - n.Ys) > 40) > 30);
                    Assert.DoesNotContain(g1, n => Enumerable.Range(1, 9).Any(k => InGlyph(cad, n.Xs + (n.Xe - n.Xs) * k / 10, n.Ys + (n.Ye - n.Ys) * k / 10)));
                }
            }

            Ui.Click("buttonNcSave2_Click");
            StringCollection list = Ui.Get<StringCollection>("sList");
            Assert.Equal(4, Ui.Do(() => Ui.Get<TabControl>("tabControl1").SelectedIndex));
            Assert.StartsWith("G90G00X", list[0]);
            Assert.Equal("M30", list[list.Count - 1]);
            Assert.Contains(list.Cast<string>(), l => l.StartsWith("G01X"));
        }

        [Theory]
        [InlineData("DejaVu Sans")]    // TrueType: outer contours clockwise
        [InlineData("Nimbus Sans")]    // CFF (package fonts-urw-base35): outer contours counter-clockwise in the font
        public void GlyphOutlinesAreClosedWithOuterClockwiseRL2AndHolesRL3(string font)
        {
            // Mono falls back to another font for an unknown name, so make sure this one is there.
            Assert.Contains(font, System.Drawing.FontFamily.Families.Select(f => f.Name));
            uint grp = Form1.GrpCount;
            Assert.Equal(0, Ui.Do(() => FormOutLineText.setMojiCadData(" ", font, 20)));
            Assert.Equal(grp, Form1.GrpCount);
            Assert.True(Ui.Do(() => FormOutLineText.setMojiCadData("O8", font, 20)) > 0);
            List<MojiCadRecord> cad = Cad();
            Assert.True(cad.All(d => d.Patern == 1 && d.Chk && d.Grp == grp + 1));
            Assert.Equal(0.0, cad.Min(d => d.Xs), 6);
            Assert.Equal(0.0, cad.Min(d => d.Ys), 6);
            Assert.Equal(Form1.TextWidth, cad.Max(d => d.Xs), 4);
            Assert.Equal(Form1.TextHeight, cad.Max(d => d.Ys), 4);
            Assert.InRange(Form1.TextHeight, 13, 17);        // 20 mm em, digits about 3/4 of it
            List<List<MojiCadRecord>> cs = Contours(cad);
            foreach (List<MojiCadRecord> c in cs)
            {
                for (int i = 0; i < c.Count; i++)
                {
                    MojiCadRecord n = c[(i + 1) % c.Count];
                    Assert.True(Math.Abs(c[i].Xe - n.Xs) < 1e-9 && Math.Abs(c[i].Ye - n.Ys) < 1e-9);
                    Assert.Equal(c[0].RL, c[i].RL);
                    Assert.Equal(c[0].No, c[i].No);
                }
                Assert.Equal(Area2(c) < 0 ? 2 : 3, c[0].RL);
            }
            // O: outer + hole; 8: outer + two holes.
            Assert.Equal(new[] { 0, 0, 1, 1, 1 }, cs.Select(c => c[0].No).OrderBy(n => n));
            foreach (int no in new[] { 0, 1 })
            {
                List<MojiCadRecord> outer = cs.Where(c => c[0].No == no).OrderBy(c => Area2(c)).First();
                Assert.Equal(2, outer[0].RL);
                Assert.Single(cs, c => c[0].No == no && c[0].RL == 2);
            }
        }

        /// <summary>Outer 20 x 20 clockwise (RL 2) with a 10 x 10 counter-clockwise hole (RL 3), frame 100 x 80, pitch 1.</summary>
        [Fact]
        public void FourCutTypesOnASquareWithAHole()
        {
            Ui.Do(() => { AddSquare(1, 10, true); AddSquare(1, 5, false); Ui.Get<CheckBox>("checkBoxWakuChk").Checked = true; });
            List<MojiCadRecord> cad = Cad();
            Func<NcRecord, double[]> xy = n => new[] { n.Xs, n.Ys, n.Xe, n.Ye };
            Func<double, double> round4 = v => Math.Round(v, 4);
            for (int type = 0; type < 4; type++)
            {
                Ui.Do(() => Combo("comboBoxCutType").SelectedIndex = type);
                Ui.Click("buttonMojiPath_Click");
                Assert.Empty(Ui.TakeMessages());
                List<NcRecord> nc = Ui.Do(() => ClassNc.ncData.Cast<NcRecord>().ToList()), g1 = Cuts(1);
                if (type == 0)
                {
                    // 外枠も出力: the frame first, then each contour after a rapid move to its start.
                    Assert.Equal(new[] { 0, 1, 1, 1, 1, 0, 1, 1, 1, 1, 0, 1, 1, 1, 1 }, nc.Select(n => (int)n.G));
                    Assert.Equal(new double[] { 50, 40, -50, 40 }, xy(nc[1]));
                    Assert.Equal(cad.Select(d => new[] { d.Xs, d.Ys, d.Xe, d.Ye }), g1.Skip(4).Select(xy));
                }
                else if (type == 1)
                {
                    // Recess: tool 0.1 inside, then 1 mm steps until the rings from outside and hole meet.
                    Assert.Equal(new[] { 5.1, 6.1, 7.1, 7.9, 8.9, 9.9 }, g1.Select(n => round4(Math.Max(Math.Abs(n.Xs), Math.Abs(n.Ys)))).Distinct().OrderBy(v => v));
                }
                else
                {
                    // Raised square: frame in by 0.1 + pitch/2, square out by 0.6, hole in by 0.6.
                    // Lines every 1 mm from 1 mm inside the frame offset (38.4 / 48.4); at 0.4 they skip the ring.
                    Func<double, double[][]> at = v => g1.Where(n => type == 2 ? n.Ys == n.Ye && round4(n.Ys) == v : n.Xs == n.Xe && round4(n.Xs) == v)
                        .Select(n => type == 2 ? new[] { n.Xs, n.Xe } : new[] { n.Ys, n.Ye }).Select(p => new[] { round4(p.Min()), round4(p.Max()) }).OrderBy(p => p[0]).ToArray();
                    double e = type == 2 ? 49.4 : 39.4;
                    Assert.Equal(new[] { new[] { -e, -10.6 }, new[] { -4.4, 4.4 }, new[] { 10.6, e } }, at(0.4));
                    foreach (double v in new[] { 20.4, type == 2 ? 38.4 : 48.4 }) Assert.Equal(new[] { new[] { -e, e } }, at(v));
                }
            }
        }

        /// <summary>Cut type 1 on a square, 2 on a square and 3 on a square with a hole (the hole last).</summary>
        [Theory]
        [InlineData(1)]
        [InlineData(2)]
        [InlineData(3)]
        public void AnUnregisteredShapeAfterTheLastContourChangesNoCut(int type)
        {
            Ui.Do(() => { AddSquare(1, 10, true); if (type == 3) AddSquare(1, 5, false); Combo("comboBoxCutType").SelectedIndex = type; });
            Ui.Click("buttonMojiPath_Click");
            List<NcRecord> alone = Ui.Do(() => ClassNc.ncData.Cast<NcRecord>().ToList());
            Assert.True(alone.Count(n => n.G == 1) > 10);
            // A line left unregistered on the 図形 tab (RL 0) stays in CadData after the square.
            Ui.Do(() => Form1.CadData.Add(new MojiCadRecord(0, 0, 1, 0, 20, 0, 30, 0, 0, 0, 0, false, false)));
            Ui.Click("buttonMojiPath_Click");
            Assert.Equal(alone, Ui.Do(() => ClassNc.ncData.Cast<NcRecord>().ToList()));
        }

        [Fact]
        public void FillYMovesRapidToItsFirstColumnWhenASquareSplitsIt()
        {
            // Square 42..48 at x, out by 0.6: the first column, x = 48.4, runs above and below it.
            Ui.Do(() => { AddSquare(1, 3, true, 45); Combo("comboBoxCutType").SelectedIndex = 3; });
            Ui.Click("buttonMojiPath_Click");
            List<NcRecord> nc = Ui.Do(() => ClassNc.ncData.Cast<NcRecord>().ToList());
            int k = nc.FindIndex(n => n.G == 1 && n.Xs == n.Xe && Math.Round(n.Xs, 4) == 48.4);
            Assert.Equal(new[] { 0, 48.4, 39.4, 48.4, 39.4 }, new[] { nc[k - 1].G, nc[k - 1].Xe, nc[k - 1].Ye, nc[k].Xs, nc[k].Ys }.Select(v => Math.Round(v, 4)));
        }

        /// <summary>
        /// Fill X (2) or Y (3) in a frame given by its corners (counter-clockwise, from the first): the
        /// rows reach the far side of the frame, and no cut is written twice.
        /// </summary>
        [Theory]
        [InlineData(2, "10 -40 50 0 20 40 -40 30 -50 -20", -38)]     // from the lowest corner
        [InlineData(3, "-50 -20 10 -40 50 0 20 40 -40 30", -48)]     // from the leftmost corner
        [InlineData(2, "45 5 45 35 5 35 5 5", 7)]                    // away from the origin
        [InlineData(3, "45 5 45 35 5 35 5 5", 7)]
        public void FillOfAFrameReachesItsFarSideAndCutsEachLineOnce(int type, string corners, double far)
        {
            double[] p = corners.Split(' ').Select(double.Parse).ToArray();
            Ui.Do(() =>
            {
                ClassCad.WakuDat.Clear();
                for (int i = 0; i < p.Length; i += 2)
                    ClassCad.WakuDat.Add(new WakuRecord(1, p[i], p[i + 1], p[(i + 2) % p.Length], p[(i + 3) % p.Length], 0, 0, 0, true));
                Combo("comboBoxCutType").SelectedIndex = type;
            });
            Ui.Click("buttonMojiPath_Click");
            List<NcRecord> g1 = Cuts(1);
            Assert.True(g1.Where(n => type == 2 ? n.Ys == n.Ye : n.Xs == n.Xe).Min(n => type == 2 ? n.Ys : n.Xs) < far);
            Assert.Equal(g1.Count, g1.Distinct().Count());
            Assert.Empty(Ui.TakeMessages());
        }

        /// <summary>更新 with each 外枠形状 for 100 x 80 (record at index i as "Patern Xs Ys Xe Ye Cx Cy R").</summary>
        [Theory]
        [InlineData(0, "10", 4, 0, "1 50 40 -50 40 0 0 0")]               // なし: the work area
        [InlineData(1, "10", 4, 2, "1 -50 -40 50 -40 0 0 0")]
        [InlineData(2, "10", 8, 1, "3 -40 40 -50 30 -40 30 10")]          // rounded corner
        [InlineData(2, "-10", 8, 1, "2 -50 30 -40 40 -50 40 10")]         // notch round the corner
        [InlineData(3, "10", 4, 0, "3 0 50 -50 0 0 0 50")]                // circle: H follows W
        [InlineData(4, "10", 36, 1, "1 49.2404 6.9459 46.9846 13.6808 0 0 0")]  // ellipse in 10° steps
        [InlineData(4, "7", 51, 50, "1 49.621 -4.9155 50 0 0 0 0")]         // 7° does not divide 360: the last chord still closes it
        public void FrameShapes(int shape, string cr, int count, int i, string rec)
        {
            Ui.Do(() => { Combo("comboBoxWaku").SelectedIndex = shape; Ui.SetText("textBoxCR", cr); });
            Ui.Click("buttonWakuSet_Click_1");
            Assert.Equal(count, ClassCad.WakuDat.Count);
            WakuRecord w = (WakuRecord)ClassCad.WakuDat[i];
            Assert.Equal(rec, string.Join(" ", new[] { w.Patern, w.Xs, w.Ys, w.Xe, w.Ye, w.Cx, w.Cy, w.R }.Select(v => Math.Round(v, 4) + 0)));
            Assert.Equal(shape == 3 ? "100" : "80", Ui.Text("textBoxMY"));
            Assert.Empty(Ui.TakeMessages());
        }

        [Fact]
        public void ConvertWithoutShapesOrFrameOrWithZeroPitchGivesItsMessage()
        {
            Ui.Do(() => ClassCad.WakuDat.Clear());
            Ui.Click("buttonMojiPath_Click");
            Assert.Equal(new[] { "図形が作成されていません" }, Ui.TakeMessages());
            Ui.Do(() => { AddSquare(1, 10, true); Combo("comboBoxCutType").SelectedIndex = 1; });
            Ui.Click("buttonMojiPath_Click");
            Assert.Equal(new[] { "外周の輪郭(外枠)が作成されていません\nオフセット計算チェックのため必ず表示サイズの[更新]をしてください" }, Ui.TakeMessages());
            Ui.Do(() => { Combo("comboBoxWaku").SelectedIndex = 4; Ui.SetText("textBoxCR", "31"); });
            Ui.Click("buttonWakuSet_Click_1");
            Assert.Equal(new[] { "分割角度は1度以上30度以下に設定してください" }, Ui.TakeMessages());
            Ui.SetText("textBoxCR", "30");
            Ui.Click("buttonWakuSet_Click_1");
            Ui.Do(() => { Combo("comboBoxCutType").SelectedIndex = 3; Ui.SetText("textBoxXYPit", "0"); });
            Ui.Click("buttonMojiPath_Click");
            Assert.Equal(new[] { "移動ピッチが0です" }, Ui.TakeMessages());
            Ui.SetText("textBoxXYPit", "x");
            Ui.Click("buttonMojiPath_Click");
            Assert.Equal(new[] { "入力数値が不正です" }, Ui.TakeMessages());
            Assert.Empty(ClassNc.ncData);
        }

        [Fact]
        public void LmjcFileKeepsTheSettingsAndTheShapes()
        {
            string path = Path.Combine(Path.GetTempPath(), "textjob.lmjc");
            Ui.Do(() =>
            {
                AddSquare(7, 10, true);
                AddSquare(7, 5, false);
                AddSquare(9, 2, true);
                Combo("comboBoxWaku").SelectedIndex = 2;
                Combo("comboBoxCutType").SelectedIndex = 3;
                Ui.SetText("textBoxXYPit", "0.5");
            });
            List<MojiCadRecord> saved = Cad();
            Assert.True((bool)Ui.Call("saveSubMoji", path));
            Ui.Do(() =>
            {
                Form1.CadData.Clear();
                Ui.SetText("textBoxMX", "1");
                Combo("comboBoxCutType").SelectedIndex = 0;
            });
            Assert.True((bool)Ui.Call("openSubMoji", path));
            File.Delete(path);
            Assert.Equal("100", Ui.Text("textBoxMX"));
            Assert.Equal("0.5", Ui.Text("textBoxXYPit"));
            Assert.Equal(3, Ui.Do(() => Combo("comboBoxCutType").SelectedIndex));
            Assert.Equal(8, ClassCad.WakuDat.Count);            // the コーナーR frame is rebuilt
            // Groups are numbered again from 1 in the order they come.
            for (int i = 0; i < saved.Count; i++)
            {
                MojiCadRecord a = saved[i];
                a.Grp = i < 8 ? 1u : 2u;
                Assert.Equal(a, Cad()[i]);
            }
            Assert.Equal(saved.Count, Cad().Count);
            Assert.Equal(2u, Form1.GrpCount);
            Assert.Empty(Ui.TakeMessages());
        }
    }
}
