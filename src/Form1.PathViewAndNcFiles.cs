/*
 * Renders the NC tool path preview in an OpenGL panel, handles mouse and wheel view control for
 * that panel and for the CAD picture box, and turns the current drawing into NC program text.
 * Output goes either straight to a Shift-JIS file (the ncFileSave* methods) or into the parallel
 * lists sList and nList (the ncListSave* methods), where nList holds one geometry record per text
 * line for Draw2 to replay. Every output path first calls setCenter, which reads the origin
 * offset, laser codes and feed, and then resets the shared modal state endX, endY, endZ, endFeed
 * and modalG. The set*Code helpers read and update that state, so each axis word, power word or G
 * code is written only when it changes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Text;
using System.Threading;

namespace LaserDraw
{
    public partial class Form1 : Form
    {
        #region GL描画
        /// <summary>
        /// Draws the preview in three passes: the optional raster lines from lineData, then nList
        /// records 0 to endCount, then a marker at the last record reached. Every exception is
        /// swallowed, so a partly drawn frame is still flushed and swapped.
        /// </summary>
        public void Draw2(int endCount)
        {
                // DrawFlag stays true until the buffers are swapped. Form1_MouseWheel returns
                // early while it is set, so a wheel zoom cannot start in the middle of a frame.
                DrawFlag = true;
            GARMEREX.GL.glClearColor(get255(panelNcPath.BackColor.R), get255(panelNcPath.BackColor.G), get255(panelNcPath.BackColor.B), 0.0F);
            GARMEREX.GL.glClear(GARMEREX.GL.GL_COLOR_BUFFER_BIT | GARMEREX.GL.GL_DEPTH_BUFFER_BIT);
                GARMEREX.GL.glLineWidth(1);
                // While a drag rotates or pans the view, only every 30th record is drawn to keep
                // the redraw quick. With 3000 records that is 100 segments.
                int skip=1;
                try
                {
                    if (moveFlag || rotFlag) skip = 30;
                    // The whole lineData set is drawn underneath only in image mode ('I') and only
                    // when checkBoxAllPath is checked. Each segment is coloured from its Z level
                    // through glColorSet2.
                    if (selectMode == 'I' && lineData.Count > 0 && checkBoxAllPath.Checked)
                    {
                        LineRecord lData;
                        for (int i = 0; i < lineData.Count; i = i + skip)
                        {
                            if (i > lineData.Count) break;
                            lData=(LineRecord)lineData[i];
                            glColorSet2((byte)lData.Z);
                            viewLine(lData.Xs, lData.Ys, lData.Xe, lData.Ye);
                        }
                    }
                    // nc starts as an empty record so the marker step below has something to test
                    // when the loop runs zero times.
                    NcRecord nc=new NcRecord();
                    // Both bounds apply. An endCount past the end of nList stops at the last
                    // record, and a negative endCount draws nothing. With skip at 30, the last
                    // record drawn can fall short of endCount.
                    for (int i = 0; i <= endCount&&i<nList.Count; i = i + skip)
                    {
                        nc = (NcRecord)nList[i];
                        // Records with Chk set are skipped, and every drawn record uses colour 3.
                        // G1 is drawn as a line, G2 and G3 as arcs, and G4 as a full circle. Other
                        // G values, such as the rapid records stored with G 0 or 5, draw nothing.
                        if (nc.Chk) continue;
                        glColorSet(3);
                        if (nc.G == 1) viewLine(nc.Xs, nc.Ys, nc.Xe, nc.Ye); 
                        else if (nc.G == 3 || nc.G == 2) viewArc17(nc.G, (float)nc.Xs, (float)nc.Ys, (float)nc.Xe, (float)nc.Ye, (float)nc.Cx, (float)nc.Cy, (float)nc.R);
                        else if (nc.G == 4) viewCacle(nc.G, (float)nc.Cx, (float)nc.Cy, (float)nc.R);
                    }
                    // nc now holds the last record the loop visited. A vertical marker goes at the
                    // point where its move begins. G2 records are written end to start (see
                    // ncFileSaveSubCad), so their marker sits at Xe, Ye.
                    if (!nc.Chk)
                    {
                        if (nc.G == 2) viewLine(nc.Xe, nc.Ye);
                        else viewLine(nc.Xs, nc.Ys);
                    }
                }
                catch
                {
                }
                GARMEREX.GL.glFlush();
                GARMEREX.WGL.wglSwapBuffers(glMein.m_IntPtr_HDC);
            DrawFlag = false;
                GARMEREX.GL.glDisable(GARMEREX.GL.GL_DEPTH_TEST);
        }
        /// <summary>
        /// Draws an arc as a line strip, counterclockwise from (xs, ys) to (xe, ye) about (cx, cy),
        /// with a point every 0.1 radian at radius r. startKaku is the start point's angle around
        /// the centre, and the loop treats endKaku as the swept angle. For a sweep of 1.57 rad,
        /// 1.57 / 0.1 = 15.7, so i runs from 1 to 15 and the strip has 17 points, including the two
        /// exact endpoints.
        /// </summary>
        private void viewArc17(byte patern, float xs, float ys, float xe, float ye, float cx, float cy, float r)
        {
            float startKaku;
            float endKaku;
            float addKaku = (float)0.1;
            float x;
            float y;
            float xq;
            float yq;
            GARMEREX.GL.glBegin(GARMEREX.GL.GL_LINE_STRIP);
            startKaku = (float)ClassCall.angleCall_R(xs, ys, cx, cy);    //開始角度の取得
            endKaku = (float)ClassCall.kakudo_r(xs, ys, xe, ye, cx, cy);
            xq = xs;
            yq = ys;
            // The exact start and end points are sent instead of computed ones, so the strip meets
            // neighbouring segments even when r or the angles carry rounding error.
            GARMEREX.GL.glVertex3f(xq, yq, 0);
            for (int i = 1; i < (endKaku / addKaku); i++)
            {
                x = (float)(cx + (Math.Cos(startKaku + (i * addKaku)) * r));
                y = (float)(cy + (Math.Sin(startKaku + (i * addKaku)) * r));
                GARMEREX.GL.glVertex3f(x, y, 0);
            }
            GARMEREX.GL.glVertex3f(xe, ye, 0);
            GARMEREX.GL.glEnd();
        }
        /// <summary>
        /// Draws a full circle as a line strip that starts and ends at (cx + r, cy), the same point
        /// the G4 output rapids to. 2π / 0.1 ≈ 62.8, so i runs from 1 to 62, giving 64 points
        /// including the closing one.
        /// </summary>
        private void viewCacle(byte patern, float cx, float cy, float r)
        {
            float endKaku;
            float addKaku = (float)0.1;
            float x;
            float y;
            GARMEREX.GL.glBegin(GARMEREX.GL.GL_LINE_STRIP);
            endKaku = (float)Math.PI * 2;
            GARMEREX.GL.glVertex3f(cx + r, cy, 0);
            for (int i = 1; i < (endKaku / addKaku); i++)
            {
                x = (float)(cx + (Math.Cos(i * addKaku) * r));
                y = (float)(cy + (Math.Sin(i * addKaku) * r));
                GARMEREX.GL.glVertex3f(x, y, 0);
            }
            GARMEREX.GL.glVertex3f(cx+r, cy, 0);
            GARMEREX.GL.glEnd();
        }
        /// <summary>
        /// A single segment in the z = 0 plane. The caller sets the colour.
        /// </summary>
        private void viewLine(double xs, double ys, double xe, double ye)
        {
            GARMEREX.GL.glBegin(GARMEREX.GL.GL_LINES);
            GARMEREX.GL.glVertex3f((float)xs, (float)ys, 0);
            GARMEREX.GL.glVertex3f((float)xe, (float)ye, 0);
            GARMEREX.GL.glEnd();
        }
        /// <summary>
        /// Position marker: a vertical segment 20 units tall at (x, y), drawn in colour 1. It
        /// changes the current GL colour, which Draw2 sets again per record anyway.
        /// </summary>
        private void viewLine(double x, double y)
        {
            glColorSet(1);
            GARMEREX.GL.glBegin(GARMEREX.GL.GL_LINES);
            GARMEREX.GL.glVertex3f((float)x, (float)y, 0);
            GARMEREX.GL.glVertex3f((float)x, (float)y, 20);
            GARMEREX.GL.glEnd();
        }
        #endregion

        #region マウスによる描画操作
        /// <summary>
        /// The right button rotates, left with Shift draws a zoom frame, and a plain left drag
        /// pans. Other buttons set no mode. The press position is kept in moveTempX and moveTempY
        /// as the reference for the drag.
        /// </summary>
        private void panelNcPath_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right) rotFlag = true;
            else if (e.Button == MouseButtons.Left) 
                if ((Control.ModifierKeys & Keys.Shift) == Keys.Shift) kakudai = true;
                else moveFlag = true;
            moveTempX = e.X;
            moveTempY = e.Y;
        }

        private void panelNcPath_MouseMove(object sender, MouseEventArgs e)
        {
            // Rotate and pan update moveTempX and moveTempY on every event, so dx and dy are
            // per-event steps. The zoom frame never updates them, so the press point stays fixed
            // as one corner.
            if (rotFlag || moveFlag)
            {
                float dx = e.X - moveTempX;
                float dy = e.Y - moveTempY;
                moveTempX = e.X;
                moveTempY = e.Y;
                if (rotFlag)
                {
                    // With Ctrl held, only y_Rot changes, by whichever of dx or dy is larger in
                    // size. Otherwise a vertical drag turns about x and a horizontal drag turns
                    // about z.
                    if ((Control.ModifierKeys & Keys.Control) == Keys.Control)
                    {
                        if (Math.Abs(dx) > Math.Abs(dy)) y_Rot += dx;
                        else y_Rot += dy;
                    }
                    else
                    {
                        x_Rot += dy;
                        z_Rot += dx;
                    }
                    ViewSet();
                    Draw();
                }
                else if (moveFlag)
                {
                    // s is pixels per model unit across half the panel. A panel 800 px wide with
                    // view_W at 100 gives s = 4, so a 40 px drag to the right moves CenterX by
                    // -10. Y is added instead of subtracted because screen y grows downward.
                    float s = (float)((panelNcPath.Width / 2) / view_W);
                    CenterX -= dx / s;
                    CenterY += dy / s;
                    ViewSet();
                    Draw();
                }
            }
            else if (kakudai)
            {
                #region 拡大フレーム描画
                // The GL buffers are swapped and the thread sleeps 50 ms. Then the rectangle from
                // the press point to the cursor is drawn with GDI straight onto the panel, outside
                // the GL image.
                GARMEREX.WGL.wglSwapBuffers(glMein.m_IntPtr_HDC);
                System.Threading.Thread.Sleep(50);
                using(Graphics g = panelNcPath.CreateGraphics())
                {
                    Pen p = new Pen(Color.Wheat, 2);
                    g.DrawLine(p, moveTempX, moveTempY, e.X, moveTempY);
                    g.DrawLine(p, e.X, moveTempY, e.X, e.Y);
                    g.DrawLine(p, e.X, e.Y, moveTempX, e.Y);
                    g.DrawLine(p, moveTempX, e.Y, moveTempX, moveTempY);

                    //Drawingオブジェクトの破棄
                    g.Flush();
                    p.Dispose();
                }
                #endregion
            }
        }

        private void panelNcPath_MouseUp(object sender, MouseEventArgs e)
        {
            // The flags are cleared before Draw because Draw2 thins the drawing to every 30th
            // record while either one is set.
            if (rotFlag || moveFlag)
            {
                rotFlag = false;
                moveFlag = false;
                Draw();
            }
            else if (kakudai)
            {
                kakudai = false;
                // When ClassCall.lCall of the two corners is 5 or less, the frame counts as a
                // click: the view stays as it was and is only redrawn.
                if (ClassCall.lCall(moveTempX, moveTempY, e.X, e.Y) > 5)
                {
                    // First the centre moves to the middle of the frame. With ddd at 4 px per unit
                    // on an 800 x 600 panel, a frame centred at (500, 200) shifts CenterX by +25
                    // and CenterY by +25, since screen y is flipped.
                    float ddd = (float)(panelNcPath.Width / 2 / view_W);
                    float _xx = e.X + (moveTempX - e.X) / 2;
                    float _yy = e.Y + (moveTempY - e.Y) / 2;
                    CenterX += (_xx - (panelNcPath.Width / 2)) / ddd;
                    CenterY += ((panelNcPath.Height / 2) - _yy) / ddd;
                    float dx = Math.Abs(moveTempX - e.X);
                    float dy = Math.Abs(moveTempY - e.Y);
                    float bairitu = 1;
                    // The scale comes from the frame's longer side. A 200 x 100 px frame on an 800
                    // px wide panel gives bairitu 4, so dragging to the right shrinks view_W from
                    // 100 to 25. Dragging to the left ignores the frame size and doubles the view
                    // instead.
                    if (dx > dy) bairitu = panelNcPath.Width / dx;
                    else bairitu = panelNcPath.Height / dy;
                    if (e.X > moveTempX)
                    {
                        view_W /= bairitu;
                        view_H /= bairitu;
                    }
                    else
                    {
                        view_W *= 2;
                        view_H *= 2;
                    }
                    ViewSet();
                }
                Draw();
            }
        }
        #endregion

        /// <summary>
        /// A repaint triggers a GL redraw only when tab index 3 or 4 is selected.
        /// </summary>
        private void panelNcPath_Paint(object sender, PaintEventArgs e)
        {
            if (tabControl1.SelectedIndex == 3 || tabControl1.SelectedIndex == 4) Draw();
        }
        /// <summary>
        /// One wheel handler serves two views: the GL preview when panelNcPath is visible,
        /// otherwise the CAD picture box on tab 2. In both cases Delta is clamped to ±360.
        /// </summary>
        private void Form1_MouseWheel(object sender, MouseEventArgs e)
        {
            float chousei = 5f;
            if (panelNcPath.Visible)
            {
                if (DrawFlag) return;
                int dz = e.Delta;
                if (dz > 360) dz = 360;
                else if (dz < -360) dz = -360;
                // dz * MouseWheelScrollLines / 120 is integer arithmetic. One notch (120) with 3
                // lines gives 3, so zooming out multiplies view_W by 1 + 3/100*5 = 1.15 and
                // zooming in multiplies it by 0.85. A small delta such as 30 with 1 line gives 0,
                // which lands in the second branch with a factor of 1 and no change.
                float dzz = dz * SystemInformation.MouseWheelScrollLines / 120;
                if (dzz < 0)
                {
                    // A negative delta enlarges view_W, capped at viewMax * 100, and a positive
                    // one shrinks it, floored at 0.01. A step that would cross a limit is dropped
                    // whole, not clipped.
                    dzz = 1 + Math.Abs(dzz) / 100 * chousei;
                    if (view_W * dzz > viewMax * 100) return;
                }
                else if (dzz >= 0)
                {
                    dzz = 1 - Math.Abs(dzz) / 100 * chousei;
                    if (view_W * dzz < .01) return;
                }
                view_W *= dzz;
                view_H *= dzz;
                ViewSet();
                Draw();
            }
            else if (tabControl1.SelectedIndex == 2)
            {
                int delta = e.Delta;
                if (delta > 360) delta = 360;
                else if (delta < -360) delta = -360;
                // The same integer step is scaled by wheelPit here. ClassCad.bairitu is kept
                // between 0.01 and 3000, and a negative or zero delta lowers it. A zero step still
                // runs cadView with a factor of 1.
                float zoom = delta * SystemInformation.MouseWheelScrollLines / 120;
                if (zoom <= 0)
                {
                    zoom = 1 - Math.Abs(zoom) / 100 * wheelPit;
                    if (ClassCad.bairitu * zoom < .01) return;
                }
                else if (zoom > 0)
                {
                    zoom = 1 + Math.Abs(zoom) / 100 * wheelPit;
                    if (ClassCad.bairitu * zoom > 3000) return;
                }

                ClassCad.bairitu *= zoom;
                // Zooms about the cursor. dx and dy are the centre's offset from the cursor in
                // form coordinates, and scaling that offset by zoom keeps the point under the
                // cursor fixed. A centre 200 px left of the cursor with zoom 1.15 ends up 230 px
                // left of it.
                float dx = ClassCad.center.x + pictureBox1.Left - e.X;
                float dy = ClassCad.center.y + pictureBox1.Top - e.Y;
                ClassCad.center.x = e.X - pictureBox1.Left + (dx * zoom);
                ClassCad.center.y = e.Y - pictureBox1.Top + (dy * zoom);
                cadView();
            }
        }
        /// <summary>
        /// Resets all three rotations to zero before the view is rebuilt and redrawn.
        /// </summary>
        private void buttonXY_Click(object sender, EventArgs e)
        {
            x_Rot = 0;
            y_Rot = 0;
            z_Rot = 0;
            ViewClear();
            ViewSet();
            Draw();
        }
        /// <summary>
        /// Sets a tilted view: -30 about x and z, 0 about y.
        /// </summary>
        private void buttonXYZ_Click(object sender, EventArgs e)
        {            
            x_Rot = -30;
            y_Rot =  00;
            z_Rot =-30;
            ViewClear();
            ViewSet();
            Draw();
        }
        /// <summary>
        /// Reads the output parameters every writer uses. comboBoxGenten picks the output origin,
        /// and the offsets are added to every written coordinate. With outSizeX 200, outSizeY 100
        /// and index 1, ofsetX is 100 and ofsetY is -50, so drawing point (0, 0) is written as X100
        /// Y-50. An index outside 0 to 4 keeps the previous offsets.
        /// </summary>
        private bool setCenter()
        {
            try
            {
                switch (comboBoxGenten.SelectedIndex)
                {
                    case 0:
                        ofsetX = 0;
                        ofsetY = 0; break;
                    case 1:
                        ofsetX = (double)outSizeX / 2;
                        ofsetY = (double)-outSizeY / 2; break;
                    case 2:
                        ofsetX = (double)-outSizeX / 2;
                        ofsetY = (double)-outSizeY / 2; break;
                    case 3:
                        ofsetX = (double)outSizeX / 2;
                        ofsetY = (double)outSizeY / 2; break;
                    case 4:
                        ofsetX = (double)-outSizeX / 2;
                        ofsetY = (double)outSizeY / 2; break;
                }
                // A leading '#' sets addOnOffFlag and is stripped from laserOnCode. An empty
                // textBoxLaserOn makes Text[0] throw, which the catch turns into the error message
                // and false.
                if (textBoxLaserOn.Text[0] == '#')
                {
                    addOnOffFlag = true;
                    laserOnCode = textBoxLaserOn.Text.Substring(1);
                }
                else
                {
                    addOnOffFlag = false;
                    laserOnCode = textBoxLaserOn.Text;
                }
                laserOffCode = textBoxLaserOff.Text;
                // The feed must parse as a 16-bit unsigned value, 0 to 65535. Anything else, a
                // blank box included, also ends in the message.
                feed1 = Convert.ToUInt16(textBoxFeed.Text);
                return true;
            }
            catch 
            {
                MessageBox.Show("出力パラメータの値が不正です");
                return false;
            }
        }
        /// <summary>
        /// Asks for a file name, then resets the modal state and hands off to the writer for the
        /// current selectMode. Cancelling the dialog writes nothing.
        /// </summary>
        private void saveFileSub()
        {
            if (!setCenter()) return;
            SaveFileDialog sfd = new SaveFileDialog();
            //[ファイルの種類]に表示される選択肢を指定する
            //指定しないとすべてのファイルが表示される
            sfd.Filter = "NCファイル |*." + textBoxKakutyousi.Text;
            //ダイアログを表示する
            DialogResult dr = sfd.ShowDialog();
            //[保存]ボタンがクリックされたとき
            if (dr == DialogResult.OK)
            {
                // -9999 means nothing has been written yet. The first X, Y and Z almost always
                // differ from it, so the set*Code helpers emit full words at the start of the
                // program. modalG 0 makes the first G01, G02 or G03 print its G code.
                endX = -9999;
                endY = -9999;
                endZ = -9999;
                endFeed = 0;
                modalG = 0;
                // The chosen name is given textBoxKakutyousi's extension even if the user typed a
                // different one.
                sfd.FileName = System.IO.Path.ChangeExtension(sfd.FileName, textBoxKakutyousi.Text);
                if (selectMode == 'I')
                {
                    if (!checkBoxPro.Checked) ncFileSaveSubImage1(sfd.FileName);
                    else if (checkBoxPro.Checked) ncFileSaveSubImage2(sfd.FileName);
                }
                else if (selectMode == 'M') ncFileSaveSubCad(sfd.FileName);
                else if (selectMode == 'C') ncFileSaveSubCad(sfd.FileName);
            }
            sfd.Dispose();
        }
        /// <summary>
        /// Runs the same checks and reset as saveFileSub, but fills sList and nList instead of a
        /// file. The reset is needed because the set*Code helpers compare against state left over
        /// from any earlier output.
        /// </summary>
        private void saveFileSub2()
        {
            if (!setCenter()) return;
            endX = -9999;
            endY = -9999;
            endZ = -9999;
            endFeed = 0;
            modalG = 0;
            if (selectMode == 'I')
            {
                if (!checkBoxPro.Checked) ncListSaveSubImage1();
                else if (checkBoxPro.Checked) ncListSaveSubImage2();
            }
            else if (selectMode == 'M') ncListSaveSubCad();
            else if (selectMode == 'C') ncListSaveSubCad();
        }
        /// <summary>
        /// Returns false without a message when lineData is empty. keisu is the change in power per
        /// Z level over 0 to 255: zp 100 and zm 20 give 80/255 ≈ 0.314. A parse error shows a
        /// message and switches to tab 0. adress is taken as typed.
        /// </summary>
        private bool setPowerChk(ref string adress,ref double zp,ref double zm,ref double keisu)
        {
            if (lineData.Count <= 0) return false;
            else
            {
                try
                {
                    adress = textBoxPowerCode1.Text;
                    zp = Convert.ToDouble(textBoxPowerCode2.Text);
                    zm = Convert.ToDouble(textBoxPowerCode3.Text);
                    keisu = (zp - zm) / 255;
                    return true;
                }
                catch
                {
                    MessageBox.Show("パワー制御出力の数値が不正です");
                    tabControl1.SelectedIndex = 0;
                    return false;
                }
            }
        }
        /// <summary>
        /// Raster output for image mode. Each lineData record except the last becomes one line
        /// holding a direction ('&lt;' when Xs &gt; Xe, else '&gt;') and a floored power. Rows are
        /// split by a '*' line and a G06 move to the row's starting X.
        /// </summary>
        private bool ncFileSaveSubImage2(string fName)
        {
            string adress = "";
            double zp = 0;
            double zm = 0;
            double keisu = 0;
            if (!setPowerChk(ref adress, ref zp, ref zm, ref keisu)) return false;
            try
            {
                this.Cursor = Cursors.WaitCursor;
                // The file is replaced, not appended to, and is encoded as Shift-JIS.
                StreamWriter stream = new StreamWriter(fName, false, Encoding.GetEncoding("Shift-JIS"));
                // The '%' lines frame the program only when checkBoxPrOut is checked.
                if (checkBoxPrOut.Checked) stream.WriteLine("%");
                LineRecord lData;
                bool first = true;
                string dirStr = ">";
                for (int i = 0; i < lineData.Count; i++)
                {
                    lData = (LineRecord)lineData[i];
                    // The first record writes the header: an absolute rapid to its start, the
                    // laser main code with S0, and the feed. Its own power line still follows
                    // below.
                    if (i == 0)
                    {
                        stream.WriteLine("G90G00" + setXCode(lData.Xs + ofsetX) + setYCode(lData.Ys + ofsetY));
                        stream.WriteLine(textBoxLaserMein.Text + "S0");
                        stream.WriteLine("F" + feed1.ToString());
                    }
                    else if (!ClassCall.chkEpsNc(endY, lData.Ys + ofsetY) || i == lineData.Count-1)
                    {
                        stream.WriteLine("*");
                        if (first) first = false;
                        else
                        {
                            stream.WriteLine("G01Y" + ClassCall.format3(endY));
                        }
                        endY = lData.Ye + ofsetY;
                        stream.WriteLine("G06" + setXCode(lData.Xs + ofsetX));
                    }
                     // The last record gets no power line and only closes the final row through
                     // the break above.
                     if (i < lineData.Count - 1)
                     {
                         if (lData.Xs > lData.Xe) dirStr = "<";
                         else dirStr = ">";
                         // Raster power per segment: zp minus the level Z times keisu, rounded
                         // down. With zp=100 and zm=0, keisu=100/255, so Z=0 gives 100 and Z=255
                         // gives 0. Z is the darkness (255 for black unless 反転変換), so dark
                         // pixels take zm, the パワー最大値 field.
                         stream.WriteLine(dirStr+Convert.ToString(Math.Floor(zp - lData.Z * keisu)));
                     }
              }
               stream.WriteLine("M30");
               if (checkBoxPrOut.Checked) stream.WriteLine("%");
               stream.Close();
               this.Cursor = Cursors.Default;
               return true;
            }
            catch (Exception e)
            {
                this.Cursor = Cursors.Default;
                MessageBox.Show(e.Message);
                return false;
            }
        }
        /// <summary>
        /// Builds the same lines as ncFileSaveSubImage2 into sList, adding exactly one nList entry
        /// per line. Lines without motion get NonData and moves get line records. x and y track the
        /// preview position in drawing coordinates, without ofsetX or ofsetY.
        /// </summary>
        private bool ncListSaveSubImage2()
        {
            string adress = "";
            double zp = 0;
            double zm = 0;
            double keisu = 0;
            if (!setPowerChk(ref adress, ref zp, ref zm, ref keisu)) return false;
            sList.Clear();
            nList.Clear();
            LineRecord lData;
            double x=0;
            double y=0;
            double y2=0;
            try
            {
                this.Cursor = Cursors.WaitCursor;
                bool first = true;
                string dirStr = ">";
                for (int i = 0; i < lineData.Count; i++)
                {
                    lData = (LineRecord)lineData[i];
                    if (i == 0)
                    {
                        x = lData.Xs;
                        y = lData.Ys;
                        sList.Add("G90G00" + setXCode(lData.Xs + ofsetX) + setYCode(lData.Ys + ofsetY));
                        // The start is stored as a zero-length G1 record, so Draw2's marker has a
                        // position even before any move.
                        nList.Add(new NcRecord(1, lData.Xs, lData.Ys, lData.Xs, lData.Ys, 0, 0, 0));
                        sList.Add(textBoxLaserMein.Text + "S0");
                        nList.Add(NonData);
                        sList.Add("F" + feed1.ToString());
                        nList.Add(NonData);
                    }
                    else if (!ClassCall.chkEpsNc(endY, lData.Ys + ofsetY) || i == lineData.Count-1)
                    {
                        sList.Add("*");
                        nList.Add(NonData);
                        // i is at least 1 here, so i-1 is valid. The preview's Y move ends at the
                        // previous record's Ye in drawing coordinates, while the text line uses
                        // endY, which includes the offset.
                        LineRecord preData=(LineRecord)lineData[i-1];
                        y2 = preData.Ye;
                        if (first)
                        {
                            first = false;
                        }
                        else
                        {
                            sList.Add("G01Y" + ClassCall.format3(endY));
                            nList.Add(new NcRecord(1, x, y, x, y2, 0, 0, 0));
                            y = y2;
                        }
                        endY = lData.Ye + ofsetY;
                        sList.Add("G06" + setXCode(lData.Xs + ofsetX));
                        // The G06 line becomes a horizontal preview segment at the current y, from
                        // x to the new row's start.
                        nList.Add(new NcRecord(1, x, y, lData.Xs, y, 0, 0, 0));
                        x = lData.Xs;
                    }
                        if (i < lineData.Count - 1)
                        {
                            if (lData.Xs > lData.Xe) dirStr = "<";
                            else dirStr = ">";
                            sList.Add(dirStr + Convert.ToString(Math.Floor(zp - lData.Z * keisu)));
                            nList.Add(NonData);
                        }
                }
                sList.Add("M30");
                nList.Add(NonData);
                this.Cursor = Cursors.Default;
                return true;

            }
            catch (FileNotFoundException e)
            {
                this.Cursor = Cursors.Default;
                MessageBox.Show(e.Message);
                return false;
            }
        }
        /// <summary>
        /// Power-per-segment output. Each lineData record becomes a G01 move whose power word
        /// (adress followed by the value) is zp - Z * keisu, not rounded: zp 100, zm 20 and Z 128
        /// give about 59.84. setZCode drops the word when the power matches the last one written.
        /// </summary>
        private bool ncFileSaveSubImage1(string fName)
        {
            string adress = "";
            double zp = 0;
            double zm = 0;
            double keisu = 0;
            if (!setPowerChk(ref adress, ref zp, ref zm, ref keisu)) return false;
            LineRecord lData;
            bool first = true;
            try
            {
                this.Cursor = Cursors.WaitCursor;
                StreamWriter stream = new StreamWriter(fName, false, Encoding.GetEncoding("Shift-JIS"));
                if (checkBoxPrOut.Checked) stream.WriteLine("%");
                for (int i = 0; i < lineData.Count; i++)
                {
                    lData = (LineRecord)lineData[i];
                    if (first)
                    {
                        first = false;
                        // The first line sets G01 with the Z = 0 power zp and the feed before the
                        // rapid. G90G00 then switches to rapid, and the later G01 switches back.
                        stream.WriteLine("G01" + setZCode(adress, zp) + "F" + feed1.ToString());
                        stream.WriteLine("G90G00" + setXCode(lData.Xs + ofsetX) + setYCode(lData.Ys + ofsetY));
                        if (textBoxLaserMein.Text != "") stream.WriteLine(textBoxLaserMein.Text);
                        stream.WriteLine(setZCode(adress, zp - lData.Z * keisu));
                        stream.WriteLine("G01" + setXCode(lData.Xe + ofsetX) + setYCode(lData.Ye + ofsetY));
                    }
                    else
                    {
                        // endX and endY hold the last written position including the offset, so
                        // this test must run before the setXCode and setYCode calls below change
                        // them. A gap produces two lines: a modal G01 move to the segment start
                        // carrying the new power, then the move to its end. A connected segment
                        // needs only its end point and power.
                        if (!ClassCall.chkEpsNc(endX, lData.Xs + ofsetX) || !ClassCall.chkEpsNc(endY, lData.Ys + ofsetY))
                        {
                            stream.WriteLine(setXCode(lData.Xs + ofsetX) + setYCode(lData.Ys + ofsetY) + setZCode(adress, zp - lData.Z * keisu));
                            stream.WriteLine(setXCode(lData.Xe + ofsetX) + setYCode(lData.Ye + ofsetY));
                        }
                        else
                        {
                            stream.WriteLine(setXCode(lData.Xe + ofsetX) + setYCode(lData.Ye + ofsetY) + setZCode(adress, zp - lData.Z * keisu));
                        }
                    }
                }
                stream.WriteLine("M30");
                if (checkBoxPrOut.Checked) stream.WriteLine("%");
                stream.Close();
                this.Cursor = Cursors.Default;
                return true;
            }
            catch (Exception e)
            {
                this.Cursor = Cursors.Default;
                MessageBox.Show(e.Message);
                return false;
            }
        }
        /// <summary>
        /// List version of ncFileSaveSubImage1. The power and laser lines get NonData, moves get G1
        /// records, and the opening rapid gets a G 5 record, which Draw2 does not draw as a line.
        /// </summary>
        private bool ncListSaveSubImage1()
        {
            string adress = "";
            double zp = 0;
            double zm = 0;
            double keisu = 0;
            if (!setPowerChk(ref adress, ref zp, ref zm, ref keisu)) return false;
            LineRecord lData;
            bool first = true;
            sList.Clear();
            nList.Clear();
            double x=0;
            double y=0;
            try
            {
                this.Cursor = Cursors.WaitCursor;
                for (int i = 0; i < lineData.Count; i++)
                {
                    lData = (LineRecord)lineData[i];
                    if (first)
                    {
                        first = false;
                        x = lData.Xs;
                        // The feed goes on the first power line, as in ncFileSaveSubImage1.
                        sList.Add("G01" + setZCode(adress, zp) + "F" + feed1.ToString());
                        nList.Add(NonData);
                        sList.Add("G90G00" + setXCode(lData.Xs + ofsetX) + setYCode(lData.Ys + ofsetY));
                        nList.Add(new NcRecord(5, lData.Xs, lData.Ys, lData.Xs, lData.Ys, 0, 0, 0));
                        if (textBoxLaserMein.Text != "")
                        {
                            sList.Add(textBoxLaserMein.Text);
                            nList.Add(NonData);
                        }
                        sList.Add(setZCode(adress, zp - lData.Z * keisu));
                        nList.Add(NonData);
                        sList.Add("G01" + setXCode(lData.Xe + ofsetX) + setYCode(lData.Ye + ofsetY));
                        // The first move's preview record starts at (x, Ys), the target of the
                        // opening rapid.
                        nList.Add(new NcRecord(1, x, lData.Ys, lData.Xe, lData.Ye, 0, 0, 0));
                        x = lData.Xe;
                        y = lData.Ye;
                    }
                    else
                    {
                        if (!ClassCall.chkEpsNc(endX, lData.Xs + ofsetX) || !ClassCall.chkEpsNc(endY, lData.Ys + ofsetY))
                        {
                            sList.Add(setXCode(lData.Xs + ofsetX) + setYCode(lData.Ys + ofsetY) + setZCode(adress, zp - lData.Z * keisu));
                            nList.Add(new NcRecord(1, x, y, lData.Xs, lData.Ys, 0, 0, 0));
                            x = lData.Xs;
                            y = lData.Ys;
                            sList.Add(setXCode(lData.Xe + ofsetX) + setYCode(lData.Ye + ofsetY));
                            nList.Add(new NcRecord(1, x, y, lData.Xe, lData.Ye, 0, 0, 0));
                            x = lData.Xe;
                            y = lData.Ye;
                        }
                        else
                        {
                            sList.Add(setXCode(lData.Xe + ofsetX) + setYCode(lData.Ye + ofsetY) + setZCode(adress, zp - lData.Z * keisu));
                            nList.Add(new NcRecord(1, x, y, lData.Xe, lData.Ye, 0, 0, 0));
                            x = lData.Xe;
                            y = lData.Ye;
                        }
                    }
                }
                sList.Add("M30");
                nList.Add(NonData);
                this.Cursor = Cursors.Default;
                return true;
            }
            catch (FileNotFoundException e)
            {
                this.Cursor = Cursors.Default;
                MessageBox.Show(e.Message);
                return false;
            }
        }
        /// <summary>
        /// Writes ClassNc.ncData as a G-code program, one record at a time, and returns false with
        /// no file when it is empty. The header rapids to the first record's travel start, sets the
        /// feed and turns the laser on. setGCode runs for every record, so modalG also follows G0
        /// records and the next cutting move prints its G code again.
        /// </summary>
        private bool ncFileSaveSubCad(string fName)
        {
            if(ClassNc.ncData.Count<=0)return false;
            NcRecord nc;
            string gCode = "";
            string code = "";
            try
            {
                this.Cursor = Cursors.WaitCursor;
                StreamWriter stream = new StreamWriter(fName, false, Encoding.GetEncoding("Shift-JIS"));
                if (checkBoxPrOut.Checked) stream.WriteLine("%");
                for (int i = 0; i < ClassNc.ncData.Count; i++)
                {
                    nc = (NcRecord)ClassNc.ncData[i];
                    gCode = setGCode(nc.G);

                    if (i == 0)
                    {
                        // A G2 record is written from its end to its start, so its travel begins
                        // at Xe, Ye.
                        if (nc.G == 2) stream.WriteLine("G90G00" + setXCode(nc.Xe + ofsetX) + setYCode(nc.Ye + ofsetY));
                        else stream.WriteLine("G90G00" + setXCode(nc.Xs + ofsetX) + setYCode(nc.Ys + ofsetY));
                        stream.WriteLine("F" + feed1.ToString());
                        stream.WriteLine(textBoxLaserMein.Text + laserOnCode);
                    }
                    if (nc.G == 0)
                    {
                        // A rapid is written only when its target differs from the last written
                        // position according to ClassCall.chkEps. In that case the laser goes off,
                        // the G00 move runs and the laser comes back on.
                        if (!ClassCall.chkEps(endX, endY, nc.Xs + ofsetX, nc.Ys + ofsetY))
                        {
                            stream.WriteLine(laserOffCode);
                            stream.WriteLine("G00" + setXCode(nc.Xs + ofsetX) + setYCode(nc.Ys + ofsetY));
                            stream.WriteLine(laserOnCode);
                        }
                    }
                    else
                    {
                        if (nc.G == 1) code = gCode+setXCode(nc.Xe + ofsetX) + setYCode(nc.Ye + ofsetY);
                        else if (nc.G == 3)
                        {
                            code = setXCode(nc.Xe + ofsetX) + setYCode(nc.Ye + ofsetY);
                            if (code != "") code = gCode + code + "I" + ClassCall.format3(nc.Cx - nc.Xs) + "J" + ClassCall.format3(nc.Cy - nc.Ys);
                        }
                        else if (nc.G == 2)
                        {
                            code = setXCode(nc.Xs + ofsetX) + setYCode(nc.Ys + ofsetY);
                            if (code != "") code = gCode + code + "I" + ClassCall.format3(nc.Cx - nc.Xe) + "J" + ClassCall.format3(nc.Cy - nc.Ye);
                        }
                        else if (nc.G == 4)
                        {
                            stream.WriteLine(laserOffCode);
                            stream.WriteLine("G00" + setXCode(nc.Cx + nc.R + ofsetX) + setYCode(nc.Cy + ofsetY));
                            stream.WriteLine(laserOnCode);
                            modalG = 2;
                            code = "G02I" + ClassCall.format3(-nc.R) + "J" + ClassCall.format3(0);
                        }
                        if (code != "") stream.WriteLine(code);
                    }
                }
                // The laser is switched off before the closing M30.
                stream.WriteLine(laserOffCode);
                stream.WriteLine("M30");
                if (checkBoxPrOut.Checked) stream.WriteLine("%");
                stream.Close();
                this.Cursor = Cursors.Default;
                return true;
            }
            catch (Exception e)
            {
                this.Cursor = Cursors.Default;
                MessageBox.Show(e.Message);
                return false;
            }
        }
        /// <summary>
        /// List version of ncFileSaveSubCad, pairing each sList line with one nList entry. The
        /// laser, feed and end lines get NonData, the opening rapid gets a G 5 record, and rapids
        /// and cutting moves get the source record itself. For a G4 record, both the rapid and the
        /// G02 line carry the circle record, so Draw2 shows the circle as soon as the preview
        /// reaches the rapid.
        /// </summary>
        private bool ncListSaveSubCad()
        {
            if (ClassNc.ncData.Count <= 0) return false;
            NcRecord nc;
            string gCode = "";
            string code = "";
            sList.Clear();
            nList.Clear();
            try
            {
                this.Cursor = Cursors.WaitCursor;
                for (int i = 0; i < ClassNc.ncData.Count; i++)
                {
                    nc = (NcRecord)ClassNc.ncData[i];
                    gCode = setGCode(nc.G);

                    if (i == 0)
                    {
                        if (nc.G == 2)
                        {
                            sList.Add("G90G00" + setXCode(nc.Xe + ofsetX) + setYCode(nc.Ye + ofsetY));
                            nList.Add(new NcRecord(5, nc.Xe, nc.Ye, nc.Xe, nc.Ye, 0, 0, 0));
                        }
                        else
                        {
                            sList.Add("G90G00" + setXCode(nc.Xs + ofsetX) + setYCode(nc.Ys + ofsetY));
                            nList.Add(new NcRecord(5, nc.Xs, nc.Ys, nc.Xs, nc.Ys, 0, 0, 0));
                        }
                        // Two header lines are added before their two NonData entries. The counts
                        // still match, so the indexes stay aligned.
                        sList.Add("F" + feed1.ToString());
                        sList.Add(textBoxLaserMein.Text + laserOnCode);
                        nList.Add(NonData);
                        nList.Add(NonData);
                    }
                    if (nc.G == 0)
                    {
                        if (!ClassCall.chkEps(endX, endY, nc.Xs + ofsetX, nc.Ys + ofsetY))
                        {
                            sList.Add(laserOffCode);
                            nList.Add(NonData);
                            sList.Add("G00" + setXCode(nc.Xs + ofsetX) + setYCode(nc.Ys + ofsetY));
                            nList.Add(nc);
                            sList.Add(laserOnCode);
                            nList.Add(NonData);
                        }
                    }
                    else
                    {
                        if (nc.G == 1) code = gCode + setXCode(nc.Xe + ofsetX) + setYCode(nc.Ye + ofsetY);
                        else if (nc.G == 3)
                        {
                            code = setXCode(nc.Xe + ofsetX) + setYCode(nc.Ye + ofsetY);
                            if (code != "") code = gCode + code + "I" + ClassCall.format3(nc.Cx - nc.Xs) + "J" + ClassCall.format3(nc.Cy - nc.Ys);
                        }
                        else if (nc.G == 2)
                        {
                            code = setXCode(nc.Xs + ofsetX) + setYCode(nc.Ys + ofsetY);
                            if (code != "") code = gCode + code + "I" + ClassCall.format3(nc.Cx - nc.Xe) + "J" + ClassCall.format3(nc.Cy - nc.Ye);
                        }
                        else if (nc.G == 4)
                        {
                            sList.Add(laserOffCode);
                            nList.Add(NonData);
                            sList.Add("G00" + setXCode(nc.Cx + nc.R + ofsetX) + setYCode(nc.Cy + ofsetY));
                            nList.Add(nc);
                            sList.Add(laserOnCode);
                            nList.Add(NonData);
                            modalG = 2;
                            code = "G02I" + ClassCall.format3(-nc.R) + "J" + ClassCall.format3(0);
                        }
                        if (code != ""){
                            sList.Add(code);
                            nList.Add(nc);
                        }
                    }
                }
                sList.Add(laserOffCode);
                nList.Add(NonData);
                sList.Add("M30");
                nList.Add(NonData);
                this.Cursor = Cursors.Default;
                return true;
            }
            catch (FileNotFoundException e)
            {
                this.Cursor = Cursors.Default;
                MessageBox.Show(e.Message);
                return false;
            }
        }
        /// <summary>
        /// Returns the modal G word: "G0" plus g only when g differs from modalG, otherwise an
        /// empty string. Two G1 records in a row give "G01" and then "". modalG is updated even
        /// when the caller discards the result.
        /// </summary>
        private string setGCode(byte g)
        {
            if (modalG != g)
            {
                modalG = g;
                return "G0" + Convert.ToString(g);
            }
            else return "";
        }
        /// <summary>
        /// Returns an X word only when x differs from endX beyond ClassCall.chkEpsNc's tolerance,
        /// and stores x as the last written X. Because of this side effect, the order of calls
        /// changes what later calls and endX comparisons see.
        /// </summary>
        private string setXCode(double x)
        {
            if (!ClassCall.chkEpsNc(endX, x))
            {
                endX = x;
                return "X" + ClassCall.format3(x);
            }
            else return "";
        }
        /// <summary>
        /// Works the same way for Y, updating endY, which the raster writers also compare directly
        /// to detect row changes.
        /// </summary>
        private string setYCode(double y)
        {
            if (!ClassCall.chkEpsNc(endY, y))
            {
                endY = y;
                return "Y" + ClassCall.format3(y);
            }
            else return "";
        }
        /// <summary>
        /// Returns the power word, adress followed by the value, compared with endZ through
        /// chkEpsNcZ, a tolerance separate from the X and Y one.
        /// </summary>
        private string setZCode(string adress, double z)
        {
            if (!ClassCall.chkEpsNcZ(endZ, z))
            {
                endZ = z;
                return adress + ClassCall.format3(z);
            }
            else return "";
        }
        /// <summary>
        /// Returns an F word only when feed differs from endFeed. After the reset, endFeed is 0, so
        /// a first feed of 0 is never written.
        /// </summary>
        private string setFeed(int feed)
        {
            if (feed != endFeed)
            {
                endFeed = feed;
                return "F" + Convert.ToString(feed);
            }
            else return "";
        }
    }
}
