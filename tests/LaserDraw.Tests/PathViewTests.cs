/*
 * Tests drive Form1's パス view through the Ui helper on the form's UI thread. Each view test
 * switches to tab index 3 with OnPathTab, writes private fields such as view_W, CenterX or the
 * rotation angles, calls the handlers by name with built mouse arguments, and reads the fields
 * back. All tests work on the one shared form, so values left by one test stay for the next, and
 * each test sets every field its checks depend on. SetCenter saves and restores the statics and
 * controls it changes so that later tests see the form's own settings.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace LaserDraw.Tests
{
    /// <summary>
    /// The rules of the パス view that need no look at the screen: the clear colour, the output
    /// origin and how XY, XYZ, the wheel and mouse drags set the view.
    /// </summary>
    public class PathViewTests
    {
        /// <summary>
        /// The cases sit on both sides of each band edge, so a step of one shows where a band
        /// starts: 22 still gives 0 while 23 gives 0.1, and 229 gives 0.9 while 230 reaches 1.
        /// </summary>
        [Theory]
        [InlineData(0, 0f)]
        [InlineData(22, 0f)]
        [InlineData(23, 0.1f)]
        [InlineData(128, 0.5f)]
        [InlineData(229, 0.9f)]
        [InlineData(230, 1f)]
        [InlineData(255, 1f)]
        public void Get255GivesTenthsInBandsOf23(byte rgb, float expected)
        {
            Assert.Equal(expected, Form1.get255(rgb));
        }

        /// <summary>Runs a check with the パス tab open, then goes back to the tab that was open.</summary>
        static void OnPathTab(Action check)
        {
            TabControl tabs = Ui.Get<TabControl>("tabControl1");
            // The index is read before switching so that the finally block can return to whatever
            // tab was open, even when the check throws.
            int before = Ui.Do(() => tabs.SelectedIndex);
            Ui.Do(() => { tabs.SelectedIndex = 3; });
            try { check(); }
            finally { Ui.Do(() => { tabs.SelectedIndex = before; }); }
        }

        /// <summary>
        /// Builds a one-click MouseEventArgs; delta is the wheel movement at 120 a notch, and 0 for
        /// button events.
        /// </summary>
        static MouseEventArgs At(MouseButtons b, int x, int y, int delta = 0)
        {
            return new MouseEventArgs(b, 1, x, y, delta);
        }

        [Fact]
        public void XyAndXyzShowTheWholeSizeFlatOrTurned()
        {
            OnPathTab(() =>
            {
                // viewMax 80 is the size XYZ should show, and the odd view_W and centre values
                // show that the button overwrites them rather than leaving them as they were.
                Ui.Set("viewMax", (ushort)80);
                Ui.Set("view_W", 3f);
                Ui.Set("CenterX", 5f);
                Ui.Set("CenterY", -7f);
                Ui.Click("buttonXYZ_Click");
                Assert.Equal(new[] { -30f, 0f, -30f }, new[] { Ui.Get<float>("x_Rot"), Ui.Get<float>("y_Rot"), Ui.Get<float>("z_Rot") });
                Assert.Equal(80f, Ui.Get<float>("view_W"));
                Size s = Ui.Do(() => Ui.Get<Panel>("panelNcPath").Size);
                // The half-height follows the panel's shape, so a square stays square.
                Assert.Equal(80f * s.Height / s.Width, Ui.Get<float>("view_H"), 3);
                Assert.Equal(0f, Ui.Get<float>("CenterX"));
                Assert.Equal(0f, Ui.Get<float>("CenterY"));

                // XY flattens the view again; only the angles are checked here, as the size was
                // checked after XYZ.
                Ui.Click("buttonXY_Click");
                Assert.Equal(new[] { 0f, 0f, 0f }, new[] { Ui.Get<float>("x_Rot"), Ui.Get<float>("y_Rot"), Ui.Get<float>("z_Rot") });
            });
        }

        [Fact]
        public void WheelZoomsByFifteenPercentANotchUpToThreeNotchesAndStopsAtItsLimits()
        {
            OnPathTab(() =>
            {
                // viewMax 100 puts the zoom-out limit at viewMax*100 = 10000, which is used below.
                Ui.Set("viewMax", (ushort)100);
                Ui.Set("view_W", 100f);
                Ui.Set("view_H", 50f);
                // One notch up (3 lines) zooms in: 1 - 3/100*5 = 0.85.
                Ui.Call("Form1_MouseWheel", Ui.Form, At(MouseButtons.None, 10, 10, 120));
                Assert.Equal(85f, Ui.Get<float>("view_W"), 3);
                Assert.Equal(42.5f, Ui.Get<float>("view_H"), 3);
                // Two notches down zoom out by 1 + 6/100*5 = 1.3.
                Ui.Call("Form1_MouseWheel", Ui.Form, At(MouseButtons.None, 10, 10, -240));
                // 85 × 1.3 = 110.5; view_H changes too, but from here on only view_W is checked.
                Assert.Equal(110.5f, Ui.Get<float>("view_W"), 3);
                // A spin of 6 notches counts as 3: 1 - 9/100*5 = 0.55.
                Ui.Call("Form1_MouseWheel", Ui.Form, At(MouseButtons.None, 10, 10, 720));
                // 110.5 × 0.55 = 60.775.
                Assert.Equal(60.775f, Ui.Get<float>("view_W"), 3);

                // 9000 * 1.15 passes viewMax*100 = 10000, and 0.011 * 0.85 falls under 0.01:
                // both steps are left out.
                Ui.Set("view_W", 9000f);
                // -120 is one notch down, a factor of 1.15, so 9000 would become 10350.
                Ui.Call("Form1_MouseWheel", Ui.Form, At(MouseButtons.None, 10, 10, -120));
                Assert.Equal(9000f, Ui.Get<float>("view_W"));
                Ui.Set("view_W", 0.011f);
                Ui.Call("Form1_MouseWheel", Ui.Form, At(MouseButtons.None, 10, 10, 120));
                Assert.Equal(0.011f, Ui.Get<float>("view_W"));
            });
        }

        [Fact]
        public void LeftDragMovesTheViewWithTheMouseAndRightDragTurnsIt()
        {
            OnPathTab(() =>
            {
                // The half-width in pixels divided by view_W gives pixels per unit, so view_W =
                // (w/2)/4 makes four pixels a unit on a panel of any size.
                int w = Ui.Do(() => Ui.Get<Panel>("panelNcPath").Width);
                // Four pixels per unit.
                Ui.Set("view_W", (w / 2) / 4f);
                Ui.Set("CenterX", 0f);
                Ui.Set("CenterY", 0f);
                Ui.Call("panelNcPath_MouseDown", Ui.Form, At(MouseButtons.Left, 100, 100));
                // Two moves are sent so the result shows that each one counts from the last point,
                // not from the press: 20 + 20 pixels across and 12 + 8 up add to 40 and 20.
                Ui.Call("panelNcPath_MouseMove", Ui.Form, At(MouseButtons.Left, 120, 88));
                Ui.Call("panelNcPath_MouseMove", Ui.Form, At(MouseButtons.Left, 140, 80));
                Ui.Call("panelNcPath_MouseUp", Ui.Form, At(MouseButtons.Left, 140, 80));
                // 40 pixels right and 20 up move the centre 10 units left and 5 down, so the
                // path follows the mouse.
                Assert.Equal(-10f, Ui.Get<float>("CenterX"), 3);
                Assert.Equal(-5f, Ui.Get<float>("CenterY"), 3);
                // After MouseUp the drag is over and moveFlag is false.
                Assert.False(Ui.Get<bool>("moveFlag"));

                Ui.Set("x_Rot", -30f);
                Ui.Set("z_Rot", -30f);
                // The drag goes 10 pixels right and 4 down, so z_Rot goes -30 + 10 = -20 and x_Rot
                // goes -30 + 4 = -26.
                Ui.Call("panelNcPath_MouseDown", Ui.Form, At(MouseButtons.Right, 50, 50));
                Ui.Call("panelNcPath_MouseMove", Ui.Form, At(MouseButtons.Right, 60, 54));
                Ui.Call("panelNcPath_MouseUp", Ui.Form, At(MouseButtons.Right, 60, 54));
                // Without Ctrl, a sideways drag turns about Z and an up-down drag about X, one
                // degree a pixel.
                Assert.Equal(-26f, Ui.Get<float>("x_Rot"));
                Assert.Equal(-20f, Ui.Get<float>("z_Rot"));
                Assert.False(Ui.Get<bool>("rotFlag"));
            });
        }

        [Fact]
        public void ShiftDragZoomsOntoTheBoxAndABackwardBoxZoomsOutTwice()
        {
            OnPathTab(() =>
            {
                Size s = Ui.Do(() => Ui.Get<Panel>("panelNcPath").Size);
                int cx = s.Width / 2, cy = s.Height / 2;
                // view_W = cx/4 again makes four pixels a unit.
                Ui.Set("view_W", cx / 4f);
                Ui.Set("view_H", 30f);
                Ui.Set("CenterX", 0f);
                Ui.Set("CenterY", 0f);
                // A box 80 wide and 40 high, its middle 10 pixels below the panel's middle: the
                // centre goes 2.5 units down and the width of 80 pixels (20 units) fills the panel.
                Ui.Call("panelNcPath_MouseDown", Ui.Form, At(MouseButtons.Middle, cx - 40, cy - 10));
                // kakudai is set between press and release so the release does the box zoom, and
                // the release clears it again.
                Ui.Set("kakudai", true);
                Ui.Call("panelNcPath_MouseUp", Ui.Form, At(MouseButtons.Left, cx + 40, cy + 30));
                Assert.Equal(0f, Ui.Get<float>("CenterX"), 3);
                Assert.Equal(-2.5f, Ui.Get<float>("CenterY"), 3);
                Assert.Equal(10f, Ui.Get<float>("view_W"), 1);
                // view_H shrinks by the same 80/width ratio as view_W, which went from cx/4 to 10.
                Assert.Equal(30f * 80 / s.Width, Ui.Get<float>("view_H"), 3);
                Assert.False(Ui.Get<bool>("kakudai"));

                // The box is drawn right to left, again 80 pixels wide with its middle at the
                // panel's middle, so view_W doubles from 10 to 20 instead of shrinking.
                Ui.Set("view_W", 10f);
                Ui.Call("panelNcPath_MouseDown", Ui.Form, At(MouseButtons.Middle, cx + 40, cy - 10));
                Ui.Set("kakudai", true);
                Ui.Call("panelNcPath_MouseUp", Ui.Form, At(MouseButtons.Left, cx - 40, cy + 10));
                Assert.Equal(20f, Ui.Get<float>("view_W"), 3);
                // A box of 5 pixels or less is a click and leaves the view as it was.
                Ui.Call("panelNcPath_MouseDown", Ui.Form, At(MouseButtons.Middle, cx, cy));
                Ui.Set("kakudai", true);
                // 3 across by 4 down is within 5 pixels on each side and is exactly 5 as a
                // diagonal.
                Ui.Call("panelNcPath_MouseUp", Ui.Form, At(MouseButtons.Left, cx + 3, cy + 4));
                Assert.Equal(20f, Ui.Get<float>("view_W"), 3);
                Assert.Equal(-2.5f, Ui.Get<float>("CenterY"), 3);
            });
        }

        /// <summary>Sets the fields setCenter reads, runs it and puts the old values back.</summary>
        static bool SetCenter(int origin, string laserOn, string feed)
        {
            // The values read here are put back in finally, even if setCenter throws.
            float sx = Form1.outSizeX, sy = Form1.outSizeY;
            ComboBox genten = Ui.Get<ComboBox>("comboBoxGenten");
            int g = Ui.Do(() => genten.SelectedIndex);
            string on = Ui.Text("textBoxLaserOn"), f = Ui.Text("textBoxFeed");
            try
            {
                // A 100 by 50 output size makes the half-size shifts 50 and 25.
                Form1.outSizeX = 100;
                Form1.outSizeY = 50;
                Ui.Do(() => { genten.SelectedIndex = origin; });
                Ui.SetText("textBoxLaserOn", laserOn);
                Ui.SetText("textBoxFeed", feed);
                // setCenter's own result is returned, false when it refuses the parameters.
                return (bool)Ui.Call("setCenter");
            }
            finally
            {
                Form1.outSizeX = sx;
                Form1.outSizeY = sy;
                Ui.Do(() => { genten.SelectedIndex = g; });
                Ui.SetText("textBoxLaserOn", on);
                Ui.SetText("textBoxFeed", f);
            }
        }

        /// <summary>
        /// Origin 0 leaves the offset at zero, and 1 to 4 give the four sign pairs of ±50 in X and
        /// ±25 in Y.
        /// </summary>
        [Theory]
        [InlineData(0, 0, 0)]
        [InlineData(1, 50, -25)]
        [InlineData(2, -50, -25)]
        [InlineData(3, 50, 25)]
        [InlineData(4, -50, 25)]
        public void SetCenterShiftsByHalfTheSizeForTheChosenOrigin(int origin, double x, double y)
        {
            // G00A-0.1 and 120 are accepted, so only the origin varies.
            Assert.True(SetCenter(origin, "G00A-0.1", "120"));
            Assert.Equal(x, Ui.Get<double>("ofsetX"));
            Assert.Equal(y, Ui.Get<double>("ofsetY"));
        }

        [Fact]
        public void SetCenterReadsTheLaserCodesAndFeedOrRefusesBadOnes()
        {
            // A leading # turns addOnOffFlag on and is dropped, leaving M03 in laserOnCode.
            Assert.True(SetCenter(0, "#M03", "250"));
            Assert.True(Ui.Get<bool>("addOnOffFlag"));
            Assert.Equal("M03", Ui.Get<string>("laserOnCode"));
            Assert.Equal((ushort)250, Ui.Get<ushort>("feed1"));
            // Without #, the flag is off and the code is kept whole.
            Assert.True(SetCenter(0, "G00A-0.1", "100"));
            Assert.False(Ui.Get<bool>("addOnOffFlag"));
            Assert.Equal("G00A-0.1", Ui.Get<string>("laserOnCode"));
            // Messages queued so far are cleared so that only the three refusals below are
            // counted.
            Ui.TakeMessages();

            Assert.False(SetCenter(0, "", "100"));
            // 70000 is above 65535, the largest ushort, and feed1 is a ushort; it is refused just
            // as the empty code and the word are.
            Assert.False(SetCenter(0, "G00A-0.1", "70000"));
            Assert.False(SetCenter(0, "G00A-0.1", "fast"));
            Assert.Equal(new[] { "出力パラメータの値が不正です", "出力パラメータの値が不正です", "出力パラメータの値が不正です" }, Ui.TakeMessages());
        }
    }
}
