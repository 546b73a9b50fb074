using System;
using System.Collections;
using System.Windows.Forms;
using LaserDraw;
using Xunit;

namespace LaserDraw.Tests
{
    public class ClassCallTests
    {
        static readonly double Sq2 = Math.Sqrt(2);

        static void Near(double expected, double actual, double tol = 1e-9)
        {
            Assert.InRange(actual, expected - tol, expected + tol);
        }

        // A counter-clockwise 10 x 10 square round the origin, as the CAD tab's shapes.
        static ArrayList Square()
        {
            double[] p = { 5, -5, 5, 5, -5, 5, -5, -5, 5, -5 };
            ArrayList sq = new ArrayList();
            for (int i = 0; i < 4; i++)
                sq.Add(new MojiCadRecord(0, 0, 1, 0, p[2 * i], p[2 * i + 1], p[2 * i + 2], p[2 * i + 3], 0, 0, 0, false, false));
            return sq;
        }

        [Fact]
        public void PathJobsOffsetASquareToTheSideItsCutTypeNeeds()
        {
            ComboBox cutType = Ui.Get<ComboBox>("comboBoxCutType");
            CheckBox waku = Ui.Get<CheckBox>("checkBoxWakuChk");
            string pit = Ui.Text("textBoxXYPit");
            bool wakuOn = Ui.Do(() => waku.Checked);
            float sx = Form1.outSizeX, sy = Form1.outSizeY;
            Ui.Do(() => { Form1.CadData.Clear(); Form1.WakuDat2.Clear(); waku.Checked = false; });
            Ui.Call("cadLoopChkAdd", Square(), false);
            Ui.Call("cadEriaSet", false);                   // 100 x 100 frame
            Ui.SetText("textBoxXYPit", "2");
            // The loop is stored in RL 2's winding: clockwise, so its inside is on the right.
            MojiCadRecord first = Ui.Do(() => (MojiCadRecord)Form1.CadData[0]);
            Assert.Equal(2, first.RL);
            Assert.Equal(-5.0, first.Ye);
            try
            {
                for (int type = 0; type < 4; type++)
                {
                    Ui.Do(() => { cutType.SelectedIndex = type; });
                    Ui.Click("buttonMojiPath_Click");
                    Assert.Empty(Ui.TakeMessages());
                    double max = 0, inner = 99;
                    int cuts = 0;
                    foreach (NcRecord n in Ui.Do(() => new ArrayList(ClassNc.ncData)))
                    {
                        if (n.G != 1) continue;
                        cuts++;
                        double m = Math.Max(Math.Max(Math.Abs(n.Xs), Math.Abs(n.Ys)), Math.Max(Math.Abs(n.Xe), Math.Abs(n.Ye)));
                        double c = Math.Max(Math.Abs(n.Xs + n.Xe), Math.Abs(n.Ys + n.Ye)) / 2;
                        max = Math.Max(max, m);
                        inner = Math.Min(inner, c);
                    }
                    Assert.True(cuts >= 4, "type " + type);
                    if (type == 0) Near(5, max, 1e-6);                // the square itself
                    else if (type == 1) Near(4.9, max, 1e-6);         // pocket inside: tool 0.1 inward
                    else
                    {
                        // Raised square: the frame comes 0.1 inward, the square 0.1 outward and
                        // no cut runs through the square.
                        Near(49.9, max, 1e-6);
                        Assert.True(inner > 5.1 - 1e-6, "type " + type + " cuts at " + inner);
                    }
                }
            }
            finally
            {
                Ui.Click("buttonClear_Click");
                Ui.SetText("textBoxXYPit", pit);
                Ui.Do(() =>
                {
                    ClassCad.WakuDat.Clear(); ClassNc.ncData.Clear(); cutType.SelectedIndex = 0; waku.Checked = wakuOn;
                    Form1.outSizeX = sx; Form1.outSizeY = sy; Ui.Get<TabControl>("tabControl1").SelectedIndex = 0;
                });
            }
        }

        [Fact]
        public void EqualityFollowsTheAccuracyComboAndTheNcTolerances()
        {
            ComboBox seido = Ui.Get<ComboBox>("comboBoxSeido");
            Assert.Equal((double)0.0001f, ClassCall.eps);
            try
            {
                Ui.Do(() => { seido.SelectedIndex = 0; });
                Assert.Equal((double)0.001f, ClassCall.eps);
                Assert.True(ClassCall.chkEps(1, 1.0009));
                Assert.True(ClassCall.chkEps(0, 0, 0.0006, 0.0006));   // 0.00085 apart
                Assert.True(ClassCall.chkEps(-0.0009));
                Ui.Do(() => { seido.SelectedIndex = 4; });
                Assert.False(ClassCall.chkEps(1, 1.0000002));
                Assert.True(ClassCall.chkEps(1, 1.00000005));
            }
            finally
            {
                Ui.Do(() => { seido.SelectedIndex = 1; });
            }
            Assert.Equal((double)0.0001f, ClassCall.eps);
            Assert.False(ClassCall.chkEps(0, 0, 0.0001, 0));
            Assert.False(ClassCall.chkEps(0.00011));
            // NC words: 0.001 apart is another word; chkEpsNc2 takes each axis on its own.
            Assert.True(ClassCall.chkEpsNc(1, 1.0009));
            Assert.False(ClassCall.chkEpsNc(1, 1.0011));
            Assert.False(ClassCall.chkEpsNc(0, 0, 0.0008, 0.0008));
            Assert.True(ClassCall.chkEpsNc2(0, 0, 0.0008, 0.0008));
            Assert.False(ClassCall.chkEpsNc2(0, 0, 0.0011, 0));
            Assert.True(ClassCall.chkEpsNcZ(100, 100.0004));
            Assert.False(ClassCall.chkEpsNcZ(100, 100.0006));
        }

        [Theory]
        // direction from the centre (1,1); sweep from the first to the second point, counter-clockwise
        [InlineData(2, 1, 1, 2, 0, 90)]
        [InlineData(1, 2, 2, 1, 90, 270)]
        [InlineData(0, 1, 1, 0, 180, 90)]
        [InlineData(1, 0, 1, 0, 270, 0)]
        public void AnglesAndSweepsAreCountedCounterClockwise(double xs, double ys, double xe, double ye, double dir, double sweep)
        {
            Near(dir, ClassCall.angleCall_D(xs, ys, 1, 1));
            Near(dir * Math.PI / 180, ClassCall.angleCall_R(xs, ys, 1, 1));
            Near(sweep, ClassCall.kakudo_d(xs, ys, xe, ye, 1, 1));
            Near(sweep * Math.PI / 180, ClassCall.kakudo_r(xs, ys, xe, ye, 1, 1));
        }

        [Fact]
        public void SweepsAndArcTestsCrossTheZeroLine()
        {
            // 350 deg -> 10 deg is 20 deg; back again is 340 deg.
            double c = Math.Cos(10 * Math.PI / 180), s = Math.Sin(10 * Math.PI / 180);
            Near(20, ClassCall.kakudo_d(c, -s, c, s, 0, 0));
            Near(340, ClassCall.kakudo_d(c, s, c, -s, 0, 0));
            Assert.True(ClassCall.kakudoTest(c, -s, c, s, 0, 0, 2, 0));
            Assert.True(ClassCall.kakudoTest(c, -s, c, s, 0, 0, c, s));
            Assert.False(ClassCall.kakudoTest(c, -s, c, s, 0, 0, -1, 0));
            Assert.True(ClassCall.kakudoTest(c, s, c, -s, 0, 0, -1, 0));
            // Box of the arc 300 deg -> 30 deg, r 10: it passes 0 deg only.
            double xp = 5, yp = -10 * Math.Sin(Math.PI / 3), xm = 10 * Math.Cos(Math.PI / 6), ym = 5;
            ClassCall.getArcEria(ref xp, ref yp, ref xm, ref ym, 0, 0, 10, 300, 90);
            Near(10, xp); Near(5, xm); Near(5, yp); Near(-10 * Math.Sin(Math.PI / 3), ym);
            // Arc 90 -> 180 deg passes neither axis end.
            xp = 0; yp = 10; xm = -10; ym = 0;
            ClassCall.getArcEria(ref xp, ref yp, ref xm, ref ym, 0, 0, 10, 90, 90);
            Near(0, xp); Near(-10, xm); Near(10, yp); Near(0, ym);
            // Midpoint of the arc 0 -> 90 deg, r 2 round (1,1).
            T2Ddata t = ClassCall.tyuuten(3, 1, 1, 3, 1, 1, 2);
            Near(1 + Sq2, t.x); Near(1 + Sq2, t.y);
        }

        [Theory]
        [InlineData(0, 0, 2, 2, 0, 2, 2, 0, true, 1, 1, true)]      // crossing
        [InlineData(0, 0, 1, 0, 1, 0, 1, 1, true, 1, 0, true)]      // touching at an end
        [InlineData(0, 0, 1, 0, 2, -1, 2, 1, false, 2, 0, true)]    // only the extended lines meet
        [InlineData(0, 0, 1, 0, 0, 1, 1, 1, false, 0, 0, false)]    // parallel
        public void LinesCross(double a1, double b1, double a2, double b2, double c1, double d1, double c2, double d2,
            bool onBoth, double x, double y, bool onLines)
        {
            TFPdata t = ClassCall.crosspoint(a1, b1, a2, b2, c1, d1, c2, d2);
            TFPdata n = ClassCall.crosspoint_N(a1, b1, a2, b2, c1, d1, c2, d2);
            Assert.Equal(onBoth, t.F);
            Assert.Equal(onLines, n.F);
            if (onLines) { Near(x, n.x); Near(y, n.y); }
        }

        [Fact]
        public void LineAndCircleCrossings()
        {
            // Circle r 5 round the origin; lines y=3, y=5 (tangent), y=6 (none).
            Assert.Equal(2, ClassCall.crosspoint2(-10, 3, 10, 3, 0, 0, 5).F);
            TFPdata2 t = ClassCall.crosspoint2(-10, 5, 10, 5, 0, 0, 5);
            Assert.Equal(1, t.F); Near(0, t.x1); Near(5, t.y1);
            Assert.Equal(0, ClassCall.crosspoint2(-10, 6, 10, 6, 0, 0, 5).F);
            // Only (4,3) lies on the quarter arc 0 -> 90 deg.
            t = ClassCall.crosspoint2Arc(-10, 3, 10, 3, 5, 0, 0, 5, 0, 0, 5);
            Assert.Equal(1, t.F); Near(4, t.x1); Near(3, t.y1);
            // On the upper half both lie; the one nearest (-9,0) is taken.
            TFPdata g = ClassCall.crosspoint2ArcGet(-10, 3, 10, 3, 5, 0, -5, 0, 0, 0, 5, -9, 0);
            Assert.True(g.F); Near(-4, g.x); Near(3, g.y);
            Assert.False(ClassCall.crosspoint2ArcGet(-10, 3, 10, 3, -5, 0, 5, 0, 0, 0, 5, 0, 0).F);
            // crosspoint2Get extends the line: (0,3)-(1,3) still meets the circle.
            g = ClassCall.crosspoint2Get(0, 3, 1, 3, 0, 0, 5, 10, 3);
            Assert.True(g.F); Near(4, g.x);
            g = ClassCall.crosspoint2Get(0, 3, 1, 3, 0, 0, 5, -10, 3);
            Near(-4, g.x);
            Assert.False(ClassCall.crosspoint2Get(0, 6, 1, 6, 0, 0, 5, 0, 0).F);
            // Within r of the segment (-10,0)-(10,0)?
            Assert.True(ClassCall.crosspoint2Chk(-10, 0, 10, 0, 0, 3, 3.1));
            Assert.False(ClassCall.crosspoint2Chk(-10, 0, 10, 0, 0, 3, 2.9));
            Assert.True(ClassCall.crosspoint2Chk(-10, 0, 10, 0, 12, 0, 2.1));
            Assert.False(ClassCall.lpTest_w(-10, 0, 10, 0, 12, 0, 1.9));
        }

        [Fact]
        public void CircleAndArcCrossings()
        {
            // Circles r 5 round (0,0) and (8,0) meet at (4,3) and (4,-3).
            TFPdata g = ClassCall.crosspoint3Get(0, 0, 5, 8, 0, 5, 4, 10);
            Assert.True(g.F); Near(4, g.x); Near(3, g.y);
            g = ClassCall.crosspoint3Get(0, 0, 5, 10, 0, 5, 0, 0);      // touching
            Assert.True(g.F); Near(5, g.x); Near(0, g.y);
            Assert.False(ClassCall.crosspoint3Get(0, 0, 5, 20, 0, 5, 0, 0).F);
            // Lower half arc (-5,0) -> (5,0) keeps only (4,-3), whatever point is given.
            g = ClassCall.crosspoint3ArcGet(-5, 0, 5, 0, 0, 0, 5, 8, 0, 5, 4, 10);
            Assert.True(g.F); Near(-3, g.y);
            Assert.False(ClassCall.crosspoint3ArcGet(5, 0, 0, 5, 0, 0, 5, 20, 0, 5, 0, 0).F);
            // Upper half of the first x left half (8,5) -> (8,-5) of the second: (4,3) only.
            TFPdata2 t = ClassCall.crosspoint4(5, 0, -5, 0, 8, 5, 8, -5, 0, 0, 5, 8, 0, 5);
            Assert.Equal(1, t.F); Near(4, t.x1); Near(3, t.y1);
            Assert.Equal(2, ClassCall.crosspoint4(0, -5, 0, 5, 8, 5, 8, -5, 0, 0, 5, 8, 0, 5).F);
            Assert.Equal(0, ClassCall.crosspoint4(-5, 0, 0, -5, 8, 5, 8, -5, 0, 0, 5, 8, 0, 5).F);
            g = ClassCall.crosspoint4Get(0, -5, 0, 5, 8, 5, 8, -5, 0, 0, 5, 8, 0, 5, 0, -9);
            Assert.True(g.F); Near(-3, g.y);
            // Within r of the upper half arc r 5? (0,7) is 2 off it; (0,-7) is 8.6 from its ends.
            Assert.True(ClassCall.crosspoint3ArcChk(5, 0, -5, 0, 0, 0, 5, 0, 7, 2.5));
            Assert.False(ClassCall.crosspoint3ArcChk(5, 0, -5, 0, 0, 0, 5, 0, -7, 2.5));
            Assert.True(ClassCall.crosspoint3ArcChk(5, 0, -5, 0, 0, 0, 5, 0, -7, 8.7));
        }

        [Theory]
        // Line (0,0)->(10,0): true moves it to the right of its travel (y -1), false to the left.
        [InlineData(true, -1)]
        [InlineData(false, 1)]
        public void LinesMoveToTheSideRlChooses(bool rl, double y)
        {
            TFPdata2 t = ClassCall.ofsetL(0, 0, 10, 0, 1, rl);
            Assert.Equal(2, t.F);
            Near(0, t.x1); Near(y, t.y1); Near(10, t.x2); Near(y, t.y2);
            Assert.Equal(0, ClassCall.ofsetL(1, 1, 1, 1, 1, rl).F);
        }

        [Theory]
        // Arc (5,0) -> (0,5) round the origin. Patern 3 runs counter-clockwise, so its right is
        // outward; Patern 2 runs clockwise, so its right is inward.
        [InlineData(3, true, 6)]
        [InlineData(3, false, 4)]
        [InlineData(2, true, 4)]
        [InlineData(2, false, 6)]
        public void ArcsMoveToTheSideRlChooses(byte patern, bool rl, double r)
        {
            TFPdata3 t = ClassCall.ofsetC(patern, 5, 0, 0, 5, 0, 0, 5, 1, rl);
            Assert.Equal(2, t.F);
            Near(r, t.r); Near(r, t.x1); Near(0, t.y1); Near(0, t.x2); Near(r, t.y2);
            Assert.Equal(0, ClassCall.ofsetC(patern, 5, 0, 0, 5, 0, 0, 5, 6, patern == 2).F);   // inward past the centre
        }

        [Fact]
        public void NumbersTextAndTurns()
        {
            Assert.Equal("1.500", ClassCall.format3(1.5));
            Assert.Equal("-12.346", ClassCall.format3(-12.3456));
            Assert.Equal("0.000", ClassCall.format3(-0.0004));
            Assert.Equal(70, ClassCall.strToIntDef(" 70", 0));
            Assert.Equal(-99999, ClassCall.strToIntDef("ENTITIES", -99999));
            Assert.Equal(0, ClassCall.strToIntDef("1.5", 0));
            Assert.Equal(3, ClassCall.strToIntDef(null, 3));
            // (2,1) turned about (1,1): 90 deg to (1,2), -90 deg to (1,0), 45 deg to (1+r/2, 1+r/2).
            T2Ddata t = ClassCall.rotertion(2, 1, 1, 1, 90);
            Near(1, t.x); Near(2, t.y);
            t = ClassCall.rotertion(2, 1, 1, 1, -90);
            Near(1, t.x); Near(0, t.y);
            t = ClassCall.rotertion(2, 1, 1, 1, 45);
            Near(1 + Sq2 / 2, t.x); Near(1 + Sq2 / 2, t.y);
            // Circle through three points: centre (1,2), radius 5.
            TFPdata2 c = ClassCall.santen2(6, 2, 1, 7, -4, 2);
            Assert.Equal(1, c.F); Near(1, c.x1); Near(2, c.y1); Near(5, c.x2);
            Assert.Equal(0, ClassCall.santen2(0, 0, 1, 1, 2, 2).F);
            double a = 1, b = 2;
            ClassCall.swapDouble(ref a, ref b);
            Assert.Equal(2.0, a);
            Near(Math.PI, ClassCall.degToRad(180));
            Near(90, ClassCall.radToDeg(Math.PI / 2));
        }
    }
}
