/*
 * Builds chains of shapes in the shared Form1.CadData list, draws them and the outline onto the
 * bitmap shown in pictureBox1, and handles the outline size, the file menu and two dialogs.
 * cadMarkSub pulls a shape and the lines and arcs joined end to end after it out of CadData.
 * cadLoopChkAdd then gives the chain a group ID, flags its first record with TopFlag, sets RL from
 * whether it closes and which modifier keys are held, and appends it to CadData or, as the user
 * outline, to WakuDat2. cadMarkNotSub and cadRoopNotSub later release or reverse a chain, relying
 * on its records lying together in CadData from the TopFlag record on. Most edits end in cadView,
 * which redraws everything with the shared ClassCad.myPen; each drawing method sets the pen color,
 * width or dash style it needs before use.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace LaserDraw
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Starts a chain at CadData[no] and grows it from its open end only, so starting from a
        /// middle segment links the shapes beyond its Xe side but not those at its Xs side. A
        /// record that already has both a group and a role is ignored. Each linked shape is removed
        /// from CadData as it is found, and cadLoopChkAdd appends the whole chain back at the end,
        /// which is what keeps chain records next to each other.
        /// </summary>
        private void cadMarkSub(int no)
        {
            ArrayList chain = new ArrayList();
            MojiCadRecord cadData = (MojiCadRecord)Form1.CadData[no];
            if (cadData.Grp > 0U && cadData.RL > 0)
                return;
            // The Control state is read here, before the chain is built, and is passed on to
            // choose which way a closed chain runs.
            bool keysControl = false;
            if ((Control.ModifierKeys & Keys.Control) == Keys.Control)
                keysControl = true;
            // The starting record is removed before the scan so it can never be matched against
            // itself.
            Form1.CadData.RemoveAt(no);
            chain.Add(cadData);
            // A circle (Patern 4) has no ends, so it goes alone to cadLoopChkAdd; a one-record
            // chain is never a loop there and gets RL 4.
            if (cadData.Patern == 4)
            {
                this.cadLoopChkAdd(chain, keysControl);
                this.cadView();
            }
            else
            {
                // (sx, sy) is the open end of the chain so far. Patern 2 is an arc stored with
                // its ends in the opposite order (every paint call passes Xe,Ye first for it), so
                // its open end is Xs,Ys.
                double sx = cadData.Xe;
                double sy = cadData.Ye;
                if (cadData.Patern == 2)
                {
                    sx = cadData.Xs;
                    sy = cadData.Ys;
                }
                bool linkF = true;
                // Each pass scans CadData from index 0 and stops at the first match, because
                // RemoveAt shifts the later indices; the loop ends after a full pass finds
                // nothing. Linking n shapes takes n + 1 passes.
                while (linkF)
                {
                    linkF = false;
                    for (int index = 0; index < Form1.CadData.Count; ++index)
                    {
                        cadData = (MojiCadRecord)Form1.CadData[index];
                        // Only lines (1) and arcs (2, 3) can link. Circles, any other Patern
                        // values and shapes already in a group with a role are skipped.
                        if (cadData.Patern >= 1 && cadData.Patern <= 3 && !(cadData.Grp > 0U && cadData.RL > 0))
                        {
                            if (cadData.Patern == 1)
                            {
                                // A line touching at its Xs is added as stored and its Xe becomes
                                // the new open end; one touching at its Xe is added with its ends
                                // swapped, so every line in the chain runs from Xs to Xe in chain
                                // order.
                                if (ClassCall.chkEps(sx, sy, cadData.Xs, cadData.Ys))
                                {
                                    Form1.CadData.RemoveAt(index);
                                    // The added record is a new one with Grp 0, RL 0 and both
                                    // flags false, so any Chk mark on the linked shape is dropped;
                                    // only the starting record keeps its own field values.
                                    chain.Add(new MojiCadRecord(0U, 0, cadData.Patern, 0, cadData.Xs, cadData.Ys, cadData.Xe, cadData.Ye, cadData.Cx, cadData.Cy, cadData.R, false, false));
                                    sx = cadData.Xe;
                                    sy = cadData.Ye;
                                    linkF = true;
                                    break;
                                }
                                if (ClassCall.chkEps(sx, sy, cadData.Xe, cadData.Ye))
                                {
                                    Form1.CadData.RemoveAt(index);
                                    chain.Add(new MojiCadRecord(0U, 0, cadData.Patern, 0, cadData.Xe, cadData.Ye, cadData.Xs, cadData.Ys, cadData.Cx, cadData.Cy, cadData.R, false, false));
                                    sx = cadData.Xs;
                                    sy = cadData.Ys;
                                    linkF = true;
                                    break;
                                }
                            }
                            else if (cadData.Patern == 2 || cadData.Patern == 3)
                            {
                                // Arcs keep their stored points and the direction goes into
                                // Patern: touching at Xe gives Patern 2 with Xs as the new open
                                // end, touching at Xs gives Patern 3 with Xe as the open end. An
                                // arc of either kind can therefore come out as either kind.
                                if (ClassCall.chkEps(sx, sy, cadData.Xe, cadData.Ye))
                                {
                                    Form1.CadData.RemoveAt(index);
                                    chain.Add(new MojiCadRecord(0U, 0, 2, 0, cadData.Xs, cadData.Ys, cadData.Xe, cadData.Ye, cadData.Cx, cadData.Cy, cadData.R, false, false));
                                    sx = cadData.Xs;
                                    sy = cadData.Ys;
                                    linkF = true;
                                    break;
                                }
                                if (ClassCall.chkEps(sx, sy, cadData.Xs, cadData.Ys))
                                {
                                    Form1.CadData.RemoveAt(index);
                                    chain.Add(new MojiCadRecord(0U, 0, 3, 0, cadData.Xs, cadData.Ys, cadData.Xe, cadData.Ye, cadData.Cx, cadData.Cy, cadData.R, false, false));
                                    sx = cadData.Xe;
                                    sy = cadData.Ye;
                                    linkF = true;
                                    break;
                                }
                            }
                        }
                    }
                }
                this.cadLoopChkAdd(chain, keysControl);
                this.cadView();
            }
        }

        /// <summary>
        /// Takes a chain in drawing order, decides whether it closes, and writes TopFlag, RL and
        /// Grp into each record before appending them in order. Modifier keys are read again here:
        /// Shift asks for the chain to become the outline, and Control joins it to the current
        /// group maxID instead of opening a new one.
        /// </summary>
        private void cadLoopChkAdd(ArrayList temp, bool KeysControl)
        {
            if (temp.Count == 0)
                return;
            bool wakuFlag = false;
            bool joinFlag = false;
            if ((Control.ModifierKeys & Keys.Shift) == Keys.Shift)
                wakuFlag = true;
            if ((Control.ModifierKeys & Keys.Control) == Keys.Control)
            {
                joinFlag = true;
            }
            else
            {
                // Without Control a new group ID is created and listed; with Control maxID is left
                // as it is, so the chain shares the most recent group and its list entry.
                this.maxID++;
                this.listBox1.Items.Add("ID" + this.maxID.ToString());
            }
            bool loopFlag = false;
            bool rlFlag = false;
            // A closed chain needs at least three records; one or two shapes are always treated as
            // open, even when their ends meet.
            if (temp.Count > 2)
            {
                // The start of the first record and the open end of the last depend on Patern: a
                // line or Patern 3 arc starts at Xs,Ys and ends at Xe,Ye, while a Patern 2 arc
                // starts at Xe,Ye and ends at Xs,Ys. The four branches cover each pairing of
                // these.
                MojiCadRecord topRec = (MojiCadRecord)temp[0];
                MojiCadRecord endRec = (MojiCadRecord)temp[temp.Count - 1];
                if ((topRec.Patern == 1 || topRec.Patern == 3) && (endRec.Patern == 1 || endRec.Patern == 3) && ClassCall.chkEps(topRec.Xs, topRec.Ys, endRec.Xe, endRec.Ye))
                    loopFlag = true;
                else if ((topRec.Patern == 1 || topRec.Patern == 3) && endRec.Patern == 2 && ClassCall.chkEps(topRec.Xs, topRec.Ys, endRec.Xs, endRec.Ys))
                    loopFlag = true;
                else if (topRec.Patern == 2 && (endRec.Patern == 1 || endRec.Patern == 3) && ClassCall.chkEps(topRec.Xe, topRec.Ye, endRec.Xe, endRec.Ye))
                    loopFlag = true;
                else if (topRec.Patern == 2 && endRec.Patern == 2 && ClassCall.chkEps(topRec.Xe, topRec.Ye, endRec.Xs, endRec.Ys))
                    loopFlag = true;
                if (loopFlag)
                {
                    // After this step rlFlag always equals KeysControl: when ClassCad.getRLchk
                    // gives the other value, setRootNot reverses the chain. Holding Control at
                    // selection thus gives a closed chain RL 3, and not holding it gives RL 2.
                    rlFlag = ClassCad.getRLchk(temp);
                    if (KeysControl != rlFlag)
                    {
                        this.setRootNot(ref temp);
                        rlFlag = KeysControl;
                    }
                }
            }
            // An outline request on an open chain falls back to an ordinary open chain after a
            // message. Control had skipped creating an ID above, so one is created here and the
            // chain gets a group of its own.
            if (wakuFlag)
            {
                if (!loopFlag)
                {
                    MessageBox.Show("指定した図形は閉じていないため外枠に指定できません\r\n通常のライン登録となります。");
                    if (joinFlag)
                    {
                        this.maxID++;
                        this.listBox1.Items.Add("ID" + this.maxID.ToString());
                    }
                }
                else if (Form1.WakuDat2.Count > 0)
                {
                    // Only one user outline is kept: the records of an earlier one go back into
                    // CadData with RL 0 and Grp 0, as ordinary unchained shapes, before the new
                    // chain takes their place.
                    for (int index = 0; index < Form1.WakuDat2.Count; ++index)
                    {
                        MojiCadRecord cadRecord = (MojiCadRecord)Form1.WakuDat2[index];
                        cadRecord.RL = 0;
                        cadRecord.Grp = 0U;
                        Form1.CadData.Add(cadRecord);
                    }
                    Form1.WakuDat2.Clear();
                }
            }
            for (int index = 0; index < temp.Count; ++index)
            {
                MojiCadRecord cadRecord = (MojiCadRecord)temp[index];
                // TopFlag marks the first record, which cadRoopNotSub uses to find where a chain
                // starts.
                if (index == 0)
                    cadRecord.TopFlag = true;
                else
                    cadRecord.TopFlag = false;
                // RL ends as 2 for an outline whatever the Control reversal did, 2 or 3 for other
                // closed chains by rlFlag, and 4 for an open chain. Example: Shift held on a
                // closed chain gives RL 2, and the records go to WakuDat2 instead of CadData.
                if (wakuFlag && loopFlag)
                    cadRecord.RL = 2;
                else if (loopFlag && !rlFlag)
                    cadRecord.RL = 2;
                else if (loopFlag && rlFlag)
                    cadRecord.RL = 3;
                else
                    cadRecord.RL = 4;
                cadRecord.Grp = this.maxID;
                if (loopFlag && wakuFlag)
                    Form1.WakuDat2.Add(cadRecord);
                else
                    Form1.CadData.Add(cadRecord);
            }
        }

        /// <summary>
        /// Ungroups the chain holding CadData[no]: its ID leaves listBox1 and every record with
        /// that Grp is reset to Grp 0, RL 0 and TopFlag false. With chains joined by Control, all
        /// of them are released at once. The records stay in place, so cadMarkSub can pick them up
        /// again; a record already at Grp 0 and RL 0 is left alone.
        /// </summary>
        private void cadMarkNotSub(int no)
        {
            MojiCadRecord cadData = (MojiCadRecord)Form1.CadData[no];
            if ((int)cadData.Grp == 0 && cadData.RL == 0)
                return;
            uint grp = cadData.Grp;
            this.listBox1.Items.Remove("ID" + grp.ToString());
            for (int index = 0; index < Form1.CadData.Count; ++index)
            {
                cadData = (MojiCadRecord)Form1.CadData[index];
                if ((int)cadData.Grp == (int)grp)
                {
                    cadData.Grp = 0U;
                    cadData.RL = 0;
                    cadData.TopFlag = false;
                    Form1.CadData[index] = cadData;
                }
            }
            this.cadView();
        }

        /// <summary>
        /// Reverses the direction of the chain holding CadData[no] in place, and with it switches
        /// its RL between 2 and 3.
        /// </summary>
        private void cadRoopNotSub(int no)
        {
            int topNo = -1;
            ArrayList chain = new ArrayList();
            MojiCadRecord cadData;
            if (((MojiCadRecord)Form1.CadData[no]).TopFlag)
            {
                topNo = no;
            }
            else
            {
                // The scan goes backward to the nearest TopFlag. If none is found, topNo stays -1
                // and only a repaint happens.
                for (int index = no - 1; index >= 0; --index)
                {
                    cadData = (MojiCadRecord)Form1.CadData[index];
                    if (cadData.TopFlag)
                    {
                        topNo = index;
                        break;
                    }
                }
            }
            // The chain is taken as the run from topNo up to, but not including, the next record
            // with TopFlag set, or to the end of CadData.
            if (topNo > -1)
            {
                for (int index = topNo; index < Form1.CadData.Count; ++index)
                {
                    cadData = (MojiCadRecord)Form1.CadData[index];
                    if (index == topNo || !cadData.TopFlag)
                        chain.Add(cadData);
                    else
                        break;
                }
            }
            if (chain.Count > 0)
            {
                int index1 = 0;
                // Records are read from last to first and written back from topNo upward, so the
                // run is reversed in place. Example: A (top), B and C at 5, 6 and 7 become C, B
                // and A, with C now flagged as top.
                for (int index2 = chain.Count - 1; index2 >= 0; --index2)
                {
                    MojiCadRecord cadRecord = (MojiCadRecord)chain[index2];
                    if (index2 == chain.Count - 1)
                        cadRecord.TopFlag = true;
                    else
                        cadRecord.TopFlag = false;
                    // RL 2 and 3 trade places and any other RL is kept. Lines swap ends and arcs
                    // switch between Patern 2 and 3, as in setRootNot, so each shape still joins
                    // the next one in the new order.
                    if (cadRecord.RL == 2)
                        cadRecord.RL = 3;
                    else if (cadRecord.RL == 3)
                        cadRecord.RL = 2;
                    if (cadRecord.Patern == 1)
                    {
                        ClassCall.swapDouble(ref cadRecord.Xs, ref cadRecord.Xe);
                        ClassCall.swapDouble(ref cadRecord.Ys, ref cadRecord.Ye);
                    }
                    else if (cadRecord.Patern == 2)
                        cadRecord.Patern = 3;
                    else if (cadRecord.Patern == 3)
                        cadRecord.Patern = 2;
                    Form1.CadData[topNo + index1++] = cadRecord;
                }
            }
            this.cadView();
        }

        /// <summary>
        /// Searches CadData for repeated shapes, marks every later copy with Chk, then offers to
        /// delete the marked records. A record already marked is not used as a reference for later
        /// comparisons, and only records with equal Patern are compared.
        /// </summary>
        private void douitusakujyo()
        {
            int dupCount = 0;
            for (int index1 = 0; index1 < Form1.CadData.Count; ++index1)
            {
                MojiCadRecord cadData1 = (MojiCadRecord)Form1.CadData[index1];
                if (!cadData1.Chk)
                {
                    for (int index2 = index1 + 1; index2 < Form1.CadData.Count; ++index2)
                    {
                        MojiCadRecord cadData2 = (MojiCadRecord)Form1.CadData[index2];
                        if ((int)cadData1.Patern == (int)cadData2.Patern)
                        {
                            bool dupFlag = false;
                            if (cadData1.Patern == 1)
                            {
                                // Lines match when both ends agree within ClassCall.eps in the
                                // same or the opposite order, so a segment and its reverse count
                                // as copies.
                                if (ClassCall.lCall(cadData1.Xs, cadData1.Ys, cadData2.Xs, cadData2.Ys) < ClassCall.eps && ClassCall.lCall(cadData1.Xe, cadData1.Ye, cadData2.Xe, cadData2.Ye) < ClassCall.eps || ClassCall.lCall(cadData1.Xs, cadData1.Ys, cadData2.Xe, cadData2.Ye) < ClassCall.eps && ClassCall.lCall(cadData1.Xe, cadData1.Ye, cadData2.Xs, cadData2.Ys) < ClassCall.eps)
                                    dupFlag = true;
                            }
                            else if (cadData1.Patern == 2 || cadData1.Patern == 3)
                            {
                                // Arcs match only when all seven stored values agree within eps
                                // and Patern is equal, so one arc stored once as Patern 2 and once
                                // as Patern 3 is not a copy.
                                if (Math.Abs(cadData1.Xs - cadData2.Xs) < ClassCall.eps && Math.Abs(cadData1.Xe - cadData2.Xe) < ClassCall.eps && Math.Abs(cadData1.Cx - cadData2.Cx) < ClassCall.eps && Math.Abs(cadData1.Cy - cadData2.Cy) < ClassCall.eps && Math.Abs(cadData1.Ys - cadData2.Ys) < ClassCall.eps && Math.Abs(cadData1.R - cadData2.R) < ClassCall.eps && Math.Abs(cadData1.Ye - cadData2.Ye) < ClassCall.eps)
                                    dupFlag = true;
                            }
                            else if (cadData1.Patern == 4)
                            {
                                // Circles match by center and radius alone.
                                if (Math.Abs(cadData1.Cx - cadData2.Cx) < ClassCall.eps && Math.Abs(cadData1.Cy - cadData2.Cy) < ClassCall.eps && Math.Abs(cadData1.R - cadData2.R) < ClassCall.eps)
                                    dupFlag = true;
                            }
                            if (dupFlag)
                            {
                                cadData2.Chk = true;
                                Form1.CadData[index2] = cadData2;
                                // dupCount counts flagged copies. A shape that matches several earlier
                                // ones is flagged again each time but may be counted more than
                                // once.
                                ++dupCount;
                            }
                        }
                    }
                }
            }
            // On Cancel, or when nothing repeats, the method returns with the Chk marks still set
            // and without a redraw.
            if (dupCount <= 0 || MessageBox.Show(Convert.ToString(dupCount) + "個の重複図形があります。削除しますか？\r\n削除しない場合は出力時に正しく認識できない場合があります。", "重複線削除", MessageBoxButtons.OKCancel) != DialogResult.OK)
                return;
            this.cadDelete2();
        }

        /// <summary>
        /// Removes every record whose Chk is set, whichever step set it. The loop runs from the end
        /// so that each removal shifts only records already visited.
        /// </summary>
        public void cadDelete2()
        {
            for (int index = Form1.CadData.Count - 1; index >= 0; --index)
            {
                if (((MojiCadRecord)Form1.CadData[index]).Chk)
                    Form1.CadData.RemoveAt(index);
            }
        }

        /// <summary>
        /// Reverses the order of the records in dat and flips each shape so the chain runs the
        /// other way. RL and TopFlag are untouched; cadLoopChkAdd sets them after calling this.
        /// </summary>
        public void setRootNot(ref ArrayList dat)
        {
            // The items are copied first because dat is overwritten slot by slot while its old
            // order is still needed.
            ArrayList workList = new ArrayList();
            for (int index = 0; index < dat.Count; ++index)
                workList.Add(dat[index]);
            int n = workList.Count;
            // n counts down from Count, so slot 0 gets the last item. For example, with 3
            // items the slots get items 2, 1 and 0.
            for (int index2 = 0; index2 < workList.Count; ++index2)
                dat[index2] = workList[n = n - 1];
            for (int index2 = 0; index2 < dat.Count; ++index2)
            {
                MojiCadRecord cadRecord = (MojiCadRecord)dat[index2];
                // A line swaps its two ends, an arc keeps its points and only switches between
                // Patern 2 and 3, and circles or other Patern values pass through unchanged.
                if (cadRecord.Patern == 1)
                {
                    ClassCall.swapDouble(ref cadRecord.Xs, ref cadRecord.Xe);
                    ClassCall.swapDouble(ref cadRecord.Ys, ref cadRecord.Ye);
                }
                else if (cadRecord.Patern == 2)
                    cadRecord.Patern = 3;
                else if (cadRecord.Patern == 3)
                    cadRecord.Patern = 2;
                dat[index2] = cadRecord;
            }
        }

        /// <summary>
        /// Sizes pictureBox1 to by times the visible panel, makes a bitmap of that size, and sets
        /// the center and the scale bairitu so that the whole outSizeX by outSizeY area fits, then
        /// redraws.
        /// </summary>
        private void setCanvas(byte by)
        {
            // The scroll is reset first so the box sits at the panel's origin before its size
            // changes.
            this.panelNcPath.HorizontalScroll.Value = 0;
            this.panelNcPath.VerticalScroll.Value = 0;
            this.pictureBox1.Top = 0;
            this.pictureBox1.Left = this.panelNcPath.Left;
            this.pictureBox1.Width = this.panelNcPath.Width * by;
            this.pictureBox1.Height = this.panelNcPath.Height * by;
            // A zero width or height would make the Bitmap constructor throw, so the old bitmap
            // and scale are kept in that case.
            if (this.pictureBox1.Width == 0 || this.pictureBox1.Height == 0)
                return;
            this.bmp = new Bitmap(this.pictureBox1.Width, this.pictureBox1.Height);
            // Width / 2 is integer division: an 801-pixel box gets center.x 400.
            ClassCad.center.x = this.pictureBox1.Width / 2;
            ClassCad.center.y = this.pictureBox1.Height / 2;
            // The axis with the smaller pixels-per-unit ratio limits the scale, and the factor
            // 1.05 leaves a 5% margin. Example: an 800 by 600 box for a 100 by 50 area gives 8
            // against 12, so the width limits it and bairitu is 800 / 105, about 7.62.
            if ((float)this.pictureBox1.Width / Form1.outSizeX > (float)this.pictureBox1.Height / Form1.outSizeY)
                ClassCad.bairitu = (float)(this.pictureBox1.Height / (Form1.outSizeY * 1.05));
            else
                ClassCad.bairitu = (float)(this.pictureBox1.Width / (Form1.outSizeX * 1.05));
            this.cadView();
        }

        /// <summary>
        /// Draws the outline in PenColorWaku. In mode 'C' a chain chosen as outline (WakuDat2) is
        /// drawn instead of ClassCad.WakuDat; in every other case WakuDat is drawn.
        /// </summary>
        private void wakuLine(Graphics gr)
        {
            ClassCad.myPen.Color = ClassCad.PenColorWaku;
            if (Form1.selectMode == 'C' && Form1.WakuDat2.Count > 0)
            {
                for (int index = 0; index < Form1.WakuDat2.Count; ++index)
                {
                    MojiCadRecord cadRecord = (MojiCadRecord)Form1.WakuDat2[index];
                    if (cadRecord.Patern == 1)
                        ClassCad.subLinePaint(gr, cadRecord.Xs, cadRecord.Ys, cadRecord.Xe, cadRecord.Ye);
                    else if (cadRecord.Patern == 2)
                        ClassCad.subArcPaintG2(gr, cadRecord.Xe, cadRecord.Ye, cadRecord.Xs, cadRecord.Ys, cadRecord.Cx, cadRecord.Cy, cadRecord.R);
                    else if (cadRecord.Patern == 3)
                        ClassCad.subArcPaintG3(gr, cadRecord.Xs, cadRecord.Ys, cadRecord.Xe, cadRecord.Ye, cadRecord.Cx, cadRecord.Cy, cadRecord.R);
                }
            }
            else
            {
                for (int index = 0; index < ClassCad.WakuDat.Count; ++index)
                {
                    WakuRecord wakuRecord = (WakuRecord)ClassCad.WakuDat[index];
                    if (wakuRecord.Patern == 1)
                        ClassCad.subLinePaint(gr, wakuRecord.Xs, wakuRecord.Ys, wakuRecord.Xe, wakuRecord.Ye);
                    else if (wakuRecord.Patern == 2)
                        ClassCad.subArcPaintG2(gr, wakuRecord.Xe, wakuRecord.Ye, wakuRecord.Xs, wakuRecord.Ys, wakuRecord.Cx, wakuRecord.Cy, wakuRecord.R);
                    else if (wakuRecord.Patern == 3)
                        ClassCad.subArcPaintG3(gr, wakuRecord.Xs, wakuRecord.Ys, wakuRecord.Xe, wakuRecord.Ye, wakuRecord.Cx, wakuRecord.Cy, wakuRecord.R);
                }
            }
        }

        /// <summary>
        /// Redraws the whole bitmap from the data: it clears to cadBackColor, draws CadData by
        /// mode, adds the outline on top, and hands the bitmap to pictureBox1. In modes other than
        /// 'C' and 'M' only the outline is drawn.
        /// </summary>
        private void cadView()
        {
            Graphics graphics = Graphics.FromImage(this.bmp);
            graphics.Clear(ClassCad.cadBackColor);
            // Any exception while drawing is swallowed; the finally block still shows the bitmap
            // as far as it was drawn and disposes the Graphics.
            try
            {
                if (Form1.selectMode == 'C')
                {
                    for (int index = 0; index < Form1.CadData.Count; ++index)
                    {
                        MojiCadRecord cadData = (MojiCadRecord)Form1.CadData[index];
                        // Chk wins over RL, so a marked shape shows getLineColor whatever its
                        // role; RL 0 is an unchained shape, 2 and 3 the two directions of a closed
                        // chain, and 4 an open chain.
                        if (cadData.Chk)
                            ClassCad.myPen.Color = ClassCad.getLineColor;
                        else if (cadData.RL == 0)
                            ClassCad.myPen.Color = ClassCad.PenColor0;
                        else if (cadData.RL == 2)
                            ClassCad.myPen.Color = ClassCad.PenColorR;
                        else if (cadData.RL == 3)
                            ClassCad.myPen.Color = ClassCad.PenColorL;
                        else if (cadData.RL == 4)
                            ClassCad.myPen.Color = ClassCad.PenColorOpen;
                        else
                            ClassCad.myPen.Color = ClassCad.PenColor0;
                        if (cadData.Patern == 1)
                            ClassCad.subLinePaint(graphics, cadData.Xs, cadData.Ys, cadData.Xe, cadData.Ye);
                        else if (cadData.Patern == 2)
                            ClassCad.subArcPaintG2(graphics, cadData.Xe, cadData.Ye, cadData.Xs, cadData.Ys, cadData.Cx, cadData.Cy, cadData.R);
                        else if (cadData.Patern == 3)
                            ClassCad.subArcPaintG3(graphics, cadData.Xs, cadData.Ys, cadData.Xe, cadData.Ye, cadData.Cx, cadData.Cy, cadData.R);
                        else if (cadData.Patern == 4)
                            ClassCad.subCacle(graphics, cadData.Cx, cadData.Cy, cadData.R);
                    }
                }
                else if (Form1.selectMode == 'M')
                {
                    // The grid is drawn first so the shapes paint over it.
                    this.subGridLine(graphics);
                    for (int index = 0; index < Form1.CadData.Count; ++index)
                    {
                        MojiCadRecord cadData = (MojiCadRecord)Form1.CadData[index];
                        // Here marked shapes are drawn only while toolSubFlag is 1 or less or 20
                        // or more, and are hidden otherwise. Open chains (RL 4) are never drawn,
                        // and since only Patern 1 to 3 are handled below, circles are not drawn in
                        // this mode either.
                        if (cadData.Chk)
                        {
                            if (this.toolSubFlag <= 1 || this.toolSubFlag >= 20)
                                ClassCad.myPen.Color = ClassCad.getLineColor;
                            else
                                continue;
                        }
                        else if (cadData.RL != 4)
                        {
                            if (cadData.RL == 2)
                                ClassCad.myPen.Color = ClassCad.PenColorR;
                            else if (cadData.RL == 3)
                                ClassCad.myPen.Color = ClassCad.PenColorL;
                            else
                                ClassCad.myPen.Color = ClassCad.PenColor0;
                        }
                        else
                            continue;
                        if (cadData.Patern == 1)
                            ClassCad.subLinePaint(graphics, cadData.Xs, cadData.Ys, cadData.Xe, cadData.Ye);
                        else if (cadData.Patern == 2)
                            ClassCad.subArcPaintG2(graphics, cadData.Xe, cadData.Ye, cadData.Xs, cadData.Ys, cadData.Cx, cadData.Cy, cadData.R);
                        else if (cadData.Patern == 3)
                            ClassCad.subArcPaintG3(graphics, cadData.Xs, cadData.Ys, cadData.Xe, cadData.Ye, cadData.Cx, cadData.Cy, cadData.R);
                    }
                }
                // The outline goes last, over the grid and every shape.
                this.wakuLine(graphics);
            }
            catch
            {
            }
            finally
            {
                this.pictureBox1.Image = this.bmp;
                graphics.Dispose();
            }
        }

        /// <summary>
        /// Draws a white dash-dot grid centered on the origin across the outSizeX by outSizeY area,
        /// with a line every gridPit units as read from textBoxGridPit.
        /// </summary>
        private void subGridLine(Graphics gr)
        {
            float gridPit = 0f;
            try
            {
                gridPit = Convert.ToSingle(this.textBoxGridPit.Text);
            }
            catch
            {
                // Text that does not parse is replaced by "0", and the pitch stays 0.
                this.textBoxGridPit.Text = "0";
            }
            ClassCad.myPen.Color = Color.White;
            ClassCad.myPen.DashStyle = DashStyle.DashDot;
            // For example, with outSizeY 100 and a pitch of 10, nY is 5, which gives the center
            // line plus 5 lines above and 5 below. index > 0 keeps the center line from being
            // drawn twice.
            int nY = (int)(Form1.outSizeY / 2f / gridPit);
            for (int index = 0; index <= nY; ++index)
            {
                ClassCad.subLinePaint(gr, Form1.outSizeX / 2f, (float)index * gridPit, -Form1.outSizeX / 2f, (float)index * gridPit);
                if (index > 0)
                    ClassCad.subLinePaint(gr, Form1.outSizeX / 2f, (float)index * -gridPit, -Form1.outSizeX / 2f, (float)index * -gridPit);
            }
            // Vertical lines follow the same pattern: with outSizeX 200 and a pitch of 10, nX is
            // 10, giving 21 lines from -100 to 100.
            int nX = (int)(Form1.outSizeX / 2f / gridPit);
            for (int index = 0; index <= nX; ++index)
            {
                ClassCad.subLinePaint(gr, (float)index * gridPit, Form1.outSizeY / 2f, (float)index * gridPit, -Form1.outSizeY / 2f);
                if (index > 0)
                    ClassCad.subLinePaint(gr, (float)index * -gridPit, Form1.outSizeY / 2f, (float)index * -gridPit, -Form1.outSizeY / 2f);
            }
            // myPen is shared by every drawing method, so the dash style goes back to Solid here
            // or later shapes would be dashed too.
            ClassCad.myPen.DashStyle = DashStyle.Solid;
        }

        /// <summary>
        /// Draws one record onto the current bitmap without clearing it or redrawing the rest.
        /// Colors follow cadView's mode 'C' rules, except that RL 4 gets PenColor0.
        /// </summary>
        public void onePaint(MojiCadRecord d)
        {
            using (Graphics graphics = Graphics.FromImage(this.bmp))
            {
                if (d.Chk)
                    ClassCad.myPen.Color = ClassCad.getLineColor;
                else if (d.RL == 2)
                    ClassCad.myPen.Color = ClassCad.PenColorR;
                else if (d.RL == 3)
                    ClassCad.myPen.Color = ClassCad.PenColorL;
                else
                    ClassCad.myPen.Color = ClassCad.PenColor0;
                if (d.Patern == 1)
                    ClassCad.subLinePaint(graphics, d.Xs, d.Ys, d.Xe, d.Ye);
                else if (d.Patern == 2)
                    ClassCad.subArcPaintG2(graphics, d.Xe, d.Ye, d.Xs, d.Ys, d.Cx, d.Cy, d.R);
                else if (d.Patern == 3)
                    ClassCad.subArcPaintG3(graphics, d.Xs, d.Ys, d.Xe, d.Ye, d.Cx, d.Cy, d.R);
                else if (d.Patern == 4)
                    ClassCad.subCacle(graphics, d.Cx, d.Cy, d.R);
                this.pictureBox1.Image = this.bmp;
            }
        }

        /// <summary>
        /// Draws one record over the bitmap in getLineColor at width 3, then sets the shared pen
        /// back to width 1, since no other drawing method here sets the width.
        /// </summary>
        public void onePaint2(MojiCadRecord d)
        {
            using (Graphics graphics = Graphics.FromImage(this.bmp))
            {
                ClassCad.myPen.Color = ClassCad.getLineColor;
                ClassCad.myPen.Width = 3f;
                if (d.Patern == 1)
                    ClassCad.subLinePaint(graphics, d.Xs, d.Ys, d.Xe, d.Ye);
                else if (d.Patern == 2)
                    ClassCad.subArcPaintG2(graphics, d.Xe, d.Ye, d.Xs, d.Ys, d.Cx, d.Cy, d.R);
                else if (d.Patern == 3)
                    ClassCad.subArcPaintG3(graphics, d.Xs, d.Ys, d.Xe, d.Ye, d.Cx, d.Cy, d.R);
                else if (d.Patern == 4)
                    ClassCad.subCacle(graphics, d.Cx, d.Cy, d.R);
                this.pictureBox1.Image = this.bmp;
            }
            ClassCad.myPen.Width = 1f;
        }

        /// <summary>
        /// Clears every Chk mark and the status label, then redraws; records not marked are not
        /// rewritten.
        /// </summary>
        private void cadChkClear()
        {
            this.labelCadMsg.Text = "";
            for (int index = 0; index < Form1.CadData.Count; ++index)
            {
                MojiCadRecord cadData = (MojiCadRecord)Form1.CadData[index];
                if (cadData.Chk)
                {
                    cadData.Chk = false;
                    Form1.CadData[index] = cadData;
                }
            }
            this.cadView();
        }

        /// <summary>
        /// Marks every record sharing the Grp of CadData[no], which selects a whole group, then
        /// redraws. If that record has Grp 0, every ungrouped record has the same value and all of
        /// them are marked. Marks set earlier are kept.
        /// </summary>
        private void setChkData(int no)
        {
            MojiCadRecord cadData = (MojiCadRecord)Form1.CadData[no];
            uint grp = cadData.Grp;
            for (int index = 0; index < Form1.CadData.Count; ++index)
            {
                cadData = (MojiCadRecord)Form1.CadData[index];
                if ((int)cadData.Grp == (int)grp)
                    cadData.Chk = true;
                Form1.CadData[index] = cadData;
            }
            this.cadView();
        }

        /// <summary>
        /// Clearing the marks comes before the rebuild, so the redraw inside wakuLineSet shows no
        /// stale marks.
        /// </summary>
        private void buttonWakuSet_Click(object sender, EventArgs e)
        {
            this.setToolButton(0);
            this.cadChkClear();
            this.wakuLineSet();
        }

        /// <summary>
        /// Builds ClassCad.WakuDat from textBoxMX, textBoxMY and the shape chosen in comboBoxWaku,
        /// then rebuilds the canvas. Any parse failure shows one message, and every rejected value
        /// stops the method before WakuDat is cleared, so the old outline stays.
        /// </summary>
        private void wakuLineSet()
        {
            try
            {
                Form1.outSizeX = Convert.ToSingle(this.textBoxMX.Text);
                Form1.outSizeY = Convert.ToSingle(this.textBoxMY.Text);
                // Sizes of 0.1 or less are rejected, which also keeps the ellipse ratio below from
                // dividing by zero.
                if (Form1.outSizeX <= 0.1 || Form1.outSizeY <= 0.1)
                {
                    MessageBox.Show("幅又は高さが小さすぎます");
                }
                else
                {
                    double xSi = Form1.outSizeX / 2.0;
                    double ySi = Form1.outSizeY / 2.0;
                    // Index 2 gives a rectangle with shaped corners, 3 a circle and 4 an ellipse;
                    // 0, 1 and no selection fall through to a plain rectangle.
                    if (this.comboBoxWaku.SelectedIndex > 1)
                    {
                        if (this.comboBoxWaku.SelectedIndex == 2)
                        {
                            // A value of 0 or more gives convex corners made of Patern 3 arcs
                            // centered cr inside each corner; a negative value cuts each corner
                            // inward with a Patern 2 arc of radius -cr centered on the corner
                            // itself. With cr 0 the arcs have zero radius.
                            float cr = Convert.ToSingle(this.textBoxCR.Text);
                            ClassCad.WakuDat.Clear();
                            if (cr >= 0.0)
                            {
                                // The eight records form one closed chain in drawing order,
                                // starting along the top edge from right to left. Example: xSi 50,
                                // ySi 30 and cr 5 give a top line from (45, 30) to (-45, 30), then
                                // a corner arc around (-45, 25) to (-50, 25).
                                ClassCad.WakuDat.Add(new WakuRecord(1, xSi - cr, ySi, -xSi + cr, ySi, 0.0, 0.0, 0.0, true));
                                ClassCad.WakuDat.Add(new WakuRecord(3, -xSi + cr, ySi, -xSi, ySi - cr, -xSi + cr, ySi - cr, (double)cr, true));
                                ClassCad.WakuDat.Add(new WakuRecord(1, -xSi, ySi - cr, -xSi, -ySi + cr, 0.0, 0.0, 0.0, true));
                                ClassCad.WakuDat.Add(new WakuRecord(3, -xSi, -ySi + cr, -xSi + cr, -ySi, -xSi + cr, -ySi + cr, (double)cr, true));
                                ClassCad.WakuDat.Add(new WakuRecord(1, -xSi + cr, -ySi, xSi - cr, -ySi, 0.0, 0.0, 0.0, true));
                                ClassCad.WakuDat.Add(new WakuRecord(3, xSi - cr, -ySi, xSi, -ySi + cr, xSi - cr, -ySi + cr, (double)cr, true));
                                ClassCad.WakuDat.Add(new WakuRecord(1, xSi, -ySi + cr, xSi, ySi - cr, 0.0, 0.0, 0.0, true));
                                ClassCad.WakuDat.Add(new WakuRecord(3, xSi, ySi - cr, xSi - cr, ySi, xSi - cr, ySi - cr, (double)cr, true));
                            }
                            else
                            {
                                double r = (double)-cr;
                                ClassCad.WakuDat.Add(new WakuRecord(1, xSi - r, ySi, -xSi + r, ySi, 0.0, 0.0, 0.0, true));
                                // Each Patern 2 record lists its later point first, since such an
                                // arc runs from Xe,Ye to Xs,Ys; this one runs from (-xSi + r,
                                // ySi), where the top line ends, to (-xSi, ySi - r).
                                ClassCad.WakuDat.Add(new WakuRecord(2, -xSi, ySi - r, -xSi + r, ySi, -xSi, ySi, r, true));
                                ClassCad.WakuDat.Add(new WakuRecord(1, -xSi, ySi - r, -xSi, -ySi + r, 0.0, 0.0, 0.0, true));
                                ClassCad.WakuDat.Add(new WakuRecord(2, -xSi + r, -ySi, -xSi, -ySi + r, -xSi, -ySi, r, true));
                                ClassCad.WakuDat.Add(new WakuRecord(1, -xSi + r, -ySi, xSi - r, -ySi, 0.0, 0.0, 0.0, true));
                                ClassCad.WakuDat.Add(new WakuRecord(2, xSi, -ySi + r, xSi - r, -ySi, xSi, -ySi, r, true));
                                ClassCad.WakuDat.Add(new WakuRecord(1, xSi, -ySi + r, xSi, ySi - r, 0.0, 0.0, 0.0, true));
                                ClassCad.WakuDat.Add(new WakuRecord(2, xSi - r, ySi, xSi, ySi - r, xSi, ySi, r, true));
                            }
                        }
                        else if (this.comboBoxWaku.SelectedIndex == 3)
                        {
                            // The circle takes its diameter from the width: the height box is
                            // overwritten with it and outSizeY updated before setCanvas uses it,
                            // and xSi serves as the radius.
                            this.textBoxMY.Text = this.textBoxMX.Text;
                            Form1.outSizeY = Convert.ToSingle(this.textBoxMY.Text);
                            double r = xSi;
                            ClassCad.WakuDat.Clear();
                            // Four Patern 3 quarter arcs around the origin, each starting where
                            // the one before ends: from the top to the left, the bottom, the right
                            // and back to the top.
                            ClassCad.WakuDat.Add(new WakuRecord(3, 0.0, r, -xSi, 0.0, 0.0, 0.0, xSi, true));
                            ClassCad.WakuDat.Add(new WakuRecord(3, -xSi, 0.0, 0.0, -r, 0.0, 0.0, xSi, true));
                            ClassCad.WakuDat.Add(new WakuRecord(3, 0.0, -r, xSi, 0.0, 0.0, 0.0, xSi, true));
                            ClassCad.WakuDat.Add(new WakuRecord(3, xSi, 0.0, 0.0, r, 0.0, 0.0, xSi, true));
                        }
                        else if (this.comboBoxWaku.SelectedIndex == 4)
                        {
                            // For the ellipse textBoxCR holds the step in degrees; outside 1 to 30
                            // the method returns before the old outline is cleared.
                            float qPit = Convert.ToSingle(this.textBoxCR.Text);
                            if (qPit < 1.0 || qPit > 30.0)
                            {
                                MessageBox.Show("分割角度は1度以上30度以下に設定してください");
                                return;
                            }
                            // yl is the height-to-width ratio used to scale the y values of a
                            // circle of radius xSi. Example: 100 by 60 gives xSi 50 and yl 0.6.
                            double yl = ySi / xSi;
                            ClassCad.WakuDat.Clear();
                            this.daenSetSub(xSi, yl, qPit);
                        }
                    }
                    else
                    {
                        ClassCad.WakuDat.Clear();
                        ClassCad.WakuDat.Add(new WakuRecord(1, xSi, ySi, -xSi, ySi, 0.0, 0.0, 0.0, true));
                        ClassCad.WakuDat.Add(new WakuRecord(1, -xSi, ySi, -xSi, -ySi, 0.0, 0.0, 0.0, true));
                        ClassCad.WakuDat.Add(new WakuRecord(1, -xSi, -ySi, xSi, -ySi, 0.0, 0.0, 0.0, true));
                        ClassCad.WakuDat.Add(new WakuRecord(1, xSi, -ySi, xSi, ySi, 0.0, 0.0, 0.0, true));
                    }
                    // setCanvas recomputes the scale for the new outSizeX and outSizeY and
                    // redraws.
                    this.setCanvas(1);
                }
            }
            catch
            {
                MessageBox.Show("枠サイズの入力数値が不正です");
            }
        }

        /// <summary>
        /// Sets the output area from textBoxCX and textBoxCY as a plain rectangle outline and
        /// rebuilds the canvas. With wakuClearFlag, a chain held in WakuDat2 first goes back to
        /// CadData as ordinary shapes, as in cadLoopChkAdd, so wakuLine draws the rectangle in its
        /// place.
        /// </summary>
        private void cadEriaSet(bool wakuClearFlag)
        {
            if (wakuClearFlag && Form1.WakuDat2.Count > 0)
            {
                for (int index = 0; index < Form1.WakuDat2.Count; ++index)
                {
                    MojiCadRecord cadRecord = (MojiCadRecord)Form1.WakuDat2[index];
                    cadRecord.RL = 0;
                    cadRecord.Grp = 0U;
                    Form1.CadData.Add(cadRecord);
                }
                Form1.WakuDat2.Clear();
            }
            try
            {
                Form1.outSizeX = Convert.ToSingle(this.textBoxCX.Text);
                Form1.outSizeY = Convert.ToSingle(this.textBoxCY.Text);
                if (Form1.outSizeX <= 0.1 || Form1.outSizeY <= 0.1)
                {
                    MessageBox.Show("幅又は高さが小さすぎます");
                }
                else
                {
                    double xSi = Form1.outSizeX / 2.0;
                    double ySi = Form1.outSizeY / 2.0;
                    ClassCad.WakuDat.Clear();
                    ClassCad.WakuDat.Add(new WakuRecord(1, xSi, ySi, -xSi, ySi, 0.0, 0.0, 0.0, true));
                    ClassCad.WakuDat.Add(new WakuRecord(1, -xSi, ySi, -xSi, -ySi, 0.0, 0.0, 0.0, true));
                    ClassCad.WakuDat.Add(new WakuRecord(1, -xSi, -ySi, xSi, -ySi, 0.0, 0.0, 0.0, true));
                    ClassCad.WakuDat.Add(new WakuRecord(1, xSi, -ySi, xSi, ySi, 0.0, 0.0, 0.0, true));
                    this.setCanvas(1);
                }
            }
            catch
            {
                MessageBox.Show("出力サイズの数値が不正です");
            }
        }

        /// <summary>
        /// Adds an ellipse of semi-axes xl and xl·yl as straight chords. The count 360 / qPit is
        /// rounded and the step is 360° / count, so the ellipse closes: for a 10° step the result
        /// is 36 segments, for 7° it is 51 segments of about 7.06°.
        /// </summary>
        private void daenSetSub(double xl, double yl, float qPit)
        {
            int n = Convert.ToInt32(360f / qPit);
            double srad = Math.PI * 2.0 / n;
            for (int index = 0; index < n; ++index)
            {
                // p1 and p2 are the chord ends at steps index and index + 1; each y is the
                // circle's y value times yl.
                T2Ddata p1;
                p1.x = Math.Cos(srad * index) * xl;
                p1.y = Math.Sin(srad * index) * xl * yl;
                T2Ddata p2;
                p2.x = Math.Cos(srad * (index + 1.0)) * xl;
                p2.y = Math.Sin(srad * (index + 1.0)) * xl * yl;
                T2Ddata p3;
                p3.x = Math.Cos(srad * (index + 2.0)) * xl;
                p3.y = Math.Sin(srad * (index + 2.0)) * xl * yl;
                TFPdata2 tfPdata2 = ClassCall.santen2(p1.x, p1.y, p2.x, p2.y, p3.x, p3.y);
                // Only the chord from p1 to p2 is added, as a line record; the last one ends at
                // angle 2π, where the first began.
                ClassCad.WakuDat.Add(new WakuRecord(1, p1.x, p1.y, p2.x, p2.y, 0.0, 0.0, 0.0, true));
            }
        }

        /// <summary>
        /// Shows the dialog modally and disposes it once it closes.
        /// </summary>
        private void バージョン情報ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            FormVer formVer = new FormVer();
            formVer.ShowDialog();
            formVer.Dispose();
        }

        /// <summary>
        /// Does nothing once SherUserFlag is set. After the dialog closes, the menu item is hidden
        /// and buttonNcSave enabled only when the dialog was not cancelled and SherUserFlag is now
        /// true.
        /// </summary>
        private void ライセンス登録ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (Form1.SherUserFlag)
                return;
            FormIDSet formIdSet = new FormIDSet();
            DialogResult dialogResult = formIdSet.ShowDialog();
            formIdSet.Dispose();
            if (dialogResult == DialogResult.Cancel || !Form1.SherUserFlag)
                return;
            int num1 = (int)MessageBox.Show("登録が完了しました");
            this.ライセンス登録ToolStripMenuItem.Visible = false;
            this.buttonNcSave.Enabled = true;
        }

        /// <summary>
        /// Opens a file chosen through three filters and passes it to the loader for its extension,
        /// compared in lower case. The path goes to addFileName and fileNameSet only for one of the
        /// three known extensions; any other name is ignored.
        /// </summary>
        private void 開くToolStripMenuItem_Click(object sender, EventArgs e)
        {
            bool openFlag = true;
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Filter = "イメージ用ファイル|*.limc|文字用ファイル|*.lmjc|Cad用ファイル|*.lcac";
            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                string extension = new FileInfo(openFileDialog.FileName).Extension;
                string ext = extension.ToLower();
                if (ext == ".lmjc")
                    this.openSubMoji(openFileDialog.FileName);
                else if (ext == ".lcac")
                    this.openSubCad(openFileDialog.FileName);
                else if (ext == ".limc")
                    this.openSubImage(openFileDialog.FileName);
                else
                    openFlag = false;
                if (openFlag)
                {
                    this.addFileName = openFileDialog.FileName;
                    this.fileNameSet(openFileDialog.FileName);
                }
            }
            openFileDialog.Dispose();
        }

        private void 上書き保存ToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Saves under a new name in the format of the current mode: 'M' and 'C' need at least one
        /// record in CadData, 'I' needs an image in pictureBox1, and any other mode does nothing.
        /// </summary>
        private void 名前をToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (Form1.selectMode == 'M')
            {
                if (Form1.CadData.Count < 1)
                    return;
                SaveFileDialog saveFileDialog = new SaveFileDialog();
                saveFileDialog.Filter = "文字用ファイル|*.lmjc";
                if (saveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    // Path.ChangeExtension forces the format's extension whatever the user typed,
                    // and fileNameSet runs only when the save method returns true.
                    string path = Path.ChangeExtension(saveFileDialog.FileName, ".lmjc");
                    if (this.saveSubMoji(path))
                        this.fileNameSet(path);
                }
                saveFileDialog.Dispose();
            }
            else if (Form1.selectMode == 'C')
            {
                if (Form1.CadData.Count < 1)
                    return;
                SaveFileDialog saveFileDialog = new SaveFileDialog();
                saveFileDialog.Filter = "図形用ファイル|*.lcac";
                if (saveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    string path = Path.ChangeExtension(saveFileDialog.FileName, ".lcac");
                    if (this.saveSubCad(path))
                        this.fileNameSet(path);
                }
                saveFileDialog.Dispose();
            }
            else
            {
                if (Form1.selectMode != 'I' || this.pictureBox1.Image == null)
                    return;
                SaveFileDialog saveFileDialog = new SaveFileDialog();
                saveFileDialog.Filter = "イメージ用ファイル|*.limc";
                if (saveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    string path = Path.ChangeExtension(saveFileDialog.FileName, ".limc");
                    if (this.saveSubImage(path))
                        this.fileNameSet(path);
                }
                saveFileDialog.Dispose();
            }
        }
    }
}
