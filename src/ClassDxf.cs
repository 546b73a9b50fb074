/*
 * Loads a DXF drawing into the shared static record list DxfDat and lets callers find the record
 * near a picked point. fileOpenDxf reads the file as pairs of lines, a group code and then a
 * value, and hands each section to a reader. Layers from TABLES go into dxflayer, the raw BLOCKS
 * pairs go into blockData, and each ENTITIES entity goes to a sub* reader that fills a
 * DxfDataRecord. All readers share the current pair through the fields dxfs1 and dxfs2, and each
 * one leaves there the pair that ended its entity so the caller can dispatch it. An INSERT replays
 * its block's pairs through the *_B readers, and dxfBlockAdd applies the stacked insert transforms
 * to each record. TABLES and BLOCKS must come before ENTITIES in the file, because getLayer and
 * the insert expansion look up what those sections stored.
 */
using System;
using System.IO;
using System.Drawing;
using System.Collections;
using System.Collections.Specialized;
using System.Windows.Forms;
using System.Text;
using System.Globalization;

namespace LaserDraw
{
    class ClassDxf
    {
        /// <summary>
        /// Records built by the readers, in the order they are read. lineTest indexes into this
        /// list, and the group renumbering at the end of fileOpenDxf rewrites entries in place.
        /// Cleared at the start of each open.
        /// </summary>
        public static ArrayList DxfDat = new ArrayList();			// ＤＸＦデータコレクション
        public static ArrayList dxfdat2 = new ArrayList();
        /// <summary>
        /// Layer records from the TABLES section, numbered 0, 1, 2 and so on in file order.
        /// getLayer searches it by name and falls back to its first entry.
        /// </summary>
        public static ArrayList dxflayer = new ArrayList();		    // ＤＸＦレイヤーコレクション
        public static ArrayList flayer = new ArrayList();		    // レイヤーコレクション
        public static ArrayList fsolidDat = new ArrayList();	    // クリック選択エリア
        /// <summary>
        /// Group counter shared by every reader. Each POLYLINE, LWPOLYLINE and top-level INSERT
        /// takes ++fgrpMax, so 0 means ungrouped. It is reset to 0 per file, and when it is still 0
        /// after reading, the renumbering pass is skipped.
        /// </summary>
        public static uint fgrpMax = 0;
        /// <summary>
        /// The whole BLOCKS section as a flat list: even indexes hold group codes and odd indexes
        /// hold the values that follow them. The *_B readers take an index n of the first code
        /// after their entity's "0 / name" pair.
        /// </summary>
        StringCollection blockData = new StringCollection();
        /// <summary>
        /// Stack of BlockRecord for the inserts being expanded. Index 0 is the top-level INSERT and
        /// nestCount is the innermost. A record's Count holds where scanning of its block resumes,
        /// and 0 means scanning has not started.
        /// </summary>
        ArrayList blockNest = new ArrayList();
        /// <summary>
        /// Group number given to every record produced while the current top-level insert is being
        /// expanded.
        /// </summary>
        uint blockGrp = 0;
        byte CircleToArcFlag = 0;
        /// <summary>
        /// Index in blockNest of the insert whose block is being scanned. subInsert resets it to 0
        /// and subInsert_B increments it. subBlockAdd stops once it drops below 0.
        /// </summary>
        int nestCount = 0;
        /// <summary>
        /// The current code/value pair. Every stream reader leaves here the pair that stopped it,
        /// normally the code 0 header of the next entity, and the ENTITIES loop in fileOpenDxf
        /// dispatches on that pair without reading again.
        /// </summary>
        string dxfs1;
        string dxfs2;

// 指定した座標付近にある線の検索
        public static int lineTest(float x, float y)
        {
            float l;
            int o = -1;
            DxfDataRecord li;

            // The tolerance is pickValue divided by bairitu. For example, pickValue 5 and bairitu
            // 2 give l = 2.5.
            l = ClassCad.pickValue / ClassCad.bairitu;
            // Walking backwards makes the most recently added record win when several records
            // overlap the pick point.
            for (int i = DxfDat.Count - 1; i >= 0; i--)
            {
                li = (DxfDataRecord)DxfDat[i];
                // An endpoint hit returns this index at once, without calling lpTest_w for the
                // record.
                if (ClassCall.lCall(li.Xs, li.Ys, x, y) < l || ClassCall.lCall(li.Xe, li.Ye, x, y) < l)
                {
                    o = i;
                    break;
                }
                if (ClassCall.lpTest_w(li.Xs, li.Ys, li.Xe, li.Ye, x, y, l)) o = i;
                // Stops at the first record lpTest_w accepts. Records earlier in the list are not
                // examined.
                if (o > -1) break;
            }
            return o;
        }

// DXFファイルを開く
        public bool fileOpenDxf(string fName)
        {
            if (File.Exists(fName) == false)
            {
    			MessageBox.Show("ファイル " + fName + " は見つかりません！");
                return false;
            }

            StreamReader sr;
            try{
                sr = new StreamReader( fName , Encoding.Default);
            }
            catch
            {
                MessageBox.Show("ファイルのアクセスに失敗しました");
                return false;
            }
            try
            {
                // All shared lists and counters are reset here, after the reader is open, so
                // records and groups from an earlier file cannot mix with this one.
                CircleToArcFlag = 0;
                fgrpMax = 0;
                DxfDat.Clear();
                ClassDxf.dxfdat2.Clear();
                ClassDxf.dxflayer.Clear();
                ClassDxf.flayer.Clear();
                ClassDxf.fsolidDat.Clear();

                int n;
                DxfDataRecord dxf;
                Boolean flag;
                ArrayList grpList;
                uint uu;

                // Outer loop: reads one code/value pair and acts only when the value names a
                // section it handles. Other pairs, such as SECTION and EOF markers or the sections
                // not listed, fall through, and the next pair is read.
                while(sr.Peek() != -1)
                {
                    try
                    {
                        dxfs1 = sr.ReadLine();
                        // A null code line means end of stream. The value line read next may also
                        // be null, and the section loops treat a null value as an end.
                        if (dxfs1 == null) break;
                        dxfs2 = sr.ReadLine();

                        switch (dxfs2)
                        {
                            case "HEADER":
                                subHeader(sr);
                                break;

                            // Scans TABLES pair by pair. A LAYER value, the name of the layer
                            // table, hands the stream to layerSet, which reads up to ENDTAB.
                            // Scanning then goes on to the section's ENDSEC.
                            case "TABLES":
                                do
                                {
                                    dxfs1 = sr.ReadLine();
                                    dxfs2 = sr.ReadLine();
                                    if (dxfs2 == "LAYER") layerSet(sr);
                                } while (dxfs2 != "ENDSEC" && dxfs2 != null);
                                break;

                            // Only stores raw pairs. Entities inside blocks become records later,
                            // once for each INSERT that names the block.
                            case "BLOCKS":
                                subBlocksSet(sr,fName);
                                break;

                            case "ENTITIES":
                                // Entity loop. When a reader is called, dxfs1/dxfs2 hold an entity
                                // header, and each reader returns with the next header in them.
                                // After POLYLINE the pair left is SEQEND, which the else branch
                                // skips.
                                while (dxfs2 != "ENDSEC" && dxfs2 != null)
                                {
                                    // Convert.ToInt32 throws on a non-numeric code. That exception
                                    // is handled by the catch of the outer loop.
                                    n = Convert.ToInt32(dxfs1);
                                    if (n == 0 && dxfs2 == "LINE")
                                        subLine(sr);
                                    else if (n == 0 && dxfs2 == "ARC")
                                        subArc(sr);
                                    else if (n == 0 && dxfs2 == "POLYLINE")
                                        subPolyLine(sr);
                                    else if (n == 0 && dxfs2 == "LWPOLYLINE")
                                        subLwpolyline(sr);
                                    else if (n == 0 && dxfs2 == "POINT")
                                        subPoint(sr);
                                    else if (n == 0 && dxfs2 == "INSERT")
                                        subInsert(sr);
                                    else if (n == 0 && dxfs2 == "CIRCLE")
                                        subCircle(sr);
                                    else if (n == 0 && dxfs2 == "ELLIPSE")
                                        subEllipse(sr);
                                    else
                                    {
                                        // Unknown entity or any non-header pair: skip one pair.
                                        // Entity types not listed above are passed over this way,
                                        // pair by pair, until the next known header.
                                        dxfs1 = sr.ReadLine();
                                        dxfs2 = sr.ReadLine();
                                        if (dxfs1 == null) break;
                                    }
                                }
                                break;
                        }
                        // Reading stops once DxfDat holds more than ClassCad.cadMaxMax records.
                        // The test runs once per outer pass, so an ENTITIES section is read to its
                        // end before it.
                        if (DxfDat.Count > ClassCad.cadMaxMax) break;
                    }
                    catch
                    {
                        // Recovery after an exception. If dxfs1 is not an integer, strToIntDef
                        // returns the -99999 default, and one extra line is read to shift the
                        // pairing by one line before the loop goes on.
                        n = ClassCall.strToIntDef(dxfs1, -99999);
                        if (n == -99999) dxfs2 = sr.ReadLine();
                        continue;
                    }
                }

                sr.Close();

                // Renumbers groups to 1, 2, 3 and so on in order of first appearance. fgrpMax
                // hands a number to every polyline and insert, including polylines inside blocks
                // whose Grp dxfBlockAdd later replaces, so the numbers can have gaps. For example,
                // Grp values 3, 3, 0, 7 become 1, 1, 0, 2.
                if (fgrpMax != 0)
                {								// フィル情報変更
                    grpList = new ArrayList();
                    // First pass: collects the distinct nonzero Grp values in order of first
                    // appearance. A value's position in grpList plus one becomes its new number.
                    foreach (DxfDataRecord dd in DxfDat)
                    {
                        if (dd.Grp != 0)
                        {
                            flag = false;
                            for (int i = 0; i < grpList.Count; i++)
                            {
                                uu = (uint)grpList[i];
                                if (dd.Grp == uu)
                                {
                                    flag = true;
                                    break;
                                }
                            }
                            if (flag == false) grpList.Add(dd.Grp);
                        }
                    }

                    // Second pass: rewrites each grouped record and stores it back into DxfDat at
                    // the same index. Records with Grp 0 are left unchanged.
                    for (int i = 0; i < DxfDat.Count; i++)
                    {
                        dxf = (DxfDataRecord)DxfDat[i];
                        if (dxf.Grp != 0)
                        {
                            for (int i2 = 0; i2 < grpList.Count; i2++)
                            {
                                if (dxf.Grp == (uint)grpList[i2])
                                {
                                    dxf.Grp = (uint)(i2 + 1);
                                    DxfDat[i] = dxf;
                                    break;
                                }
                            }
                        }
                    }
                }
                return true;
            }
            catch
            {
                // Reached by exceptions raised outside the per-pair try, such as in the catch's
                // own ReadLine or in the renumbering. Records already read stay in DxfDat even
                // though false is returned.
                sr.Close();
                MessageBox.Show("ファイル読込みエラー");
                return false;
            }
        }

// BLOCKS 取得
        void subBlocksSet(StreamReader sr, string fName)
        {
            blockData.Clear();
            while (sr.Peek() != -1)
            {
                try
                {
                    dxfs1 = sr.ReadLine();
                    dxfs2 = sr.ReadLine();
                    // A null code line is end of stream. Returning then keeps whatever partial
                    // block data was stored for later inserts.
                    if (dxfs1 == null || dxfs2 == "ENDSEC") return;
                    blockData.Add(dxfs1);
                    blockData.Add(dxfs2);
                }
                catch
                {
                    continue;
                }
            }
        }

// DXFファイルの Header情報
        void subHeader(StreamReader sr)
        {
            Boolean fgVer = false;

            do
            {
                dxfs1 = sr.ReadLine();
                dxfs2 = sr.ReadLine();
                if (dxfs2 == "$ACADVER") fgVer = true;
                // A non-numeric code throws from Convert.ToInt32 outside the inner try, and that
                // exception goes to the per-pair catch in fileOpenDxf.
                if (Convert.ToInt32(dxfs1) == 1 && fgVer == true)
                {
                    try
                    {
                        System.Convert.ToUInt16(dxfs2.Substring(2, dxfs2.Length - 2));
                        fgVer = false;
                    }
                    catch
                    {
                        continue;
                    }
                }
            } while (dxfs2 != "ENDSEC" && dxfs2 != null);
        }

// DXFファイルの Layer情報
        void layerSet(StreamReader sr)
        {
            byte layerNo = 0;
            Color cs = System.Drawing.Color.Black;
            byte ls = 0;
            string sName = "";

            try
            {
                // Primed with a pair that matches nothing, so the first pass only reads the next
                // pair.
                dxfs1 = "0";
                dxfs2 = "";
                do
                {
                    if (Convert.ToInt32(dxfs1) == 0 && dxfs2 == "LAYER")
                    {
                        // Reads the entry until three hits among codes 62 (color), 6 (line type)
                        // and 2 (name) have been counted. cnt counts hits, not distinct codes, so
                        // a repeated code also counts.
                        byte cnt = 0;
                        while (cnt < 3 && dxfs2 != null)
                        {
                            dxfs1 = sr.ReadLine();
                            dxfs2 = sr.ReadLine();
                            // colorSet maps the color index to a Color, and lineSet maps the line
                            // type name to a number from 1 to 5.
                            if (Convert.ToInt32(dxfs1) == 62) { cs = colorSet(dxfs2); cnt++; }
                            if (Convert.ToInt32(dxfs1) == 6) { ls = lineSet(dxfs2); cnt++; }
                            if (Convert.ToInt32(dxfs1) == 2) { sName = dxfs2; cnt++; }
                        }
                        dxflayer.Add(new DxfLayerRecord(layerNo, sName, ls, cs));	// レイヤーコントロールに追加
                        // layerNo is a byte, so after the layer numbered 255 is added, reading of
                        // this table stops. The TABLES loop in fileOpenDxf then scans on to
                        // ENDSEC.
                        if (layerNo < 255) layerNo = (byte)(layerNo + 1);
                        else break;
                    }
                    dxfs1 = sr.ReadLine();
                    dxfs2 = sr.ReadLine();
                } while (dxfs2 != "ENDTAB" && dxfs2 != null);
            }
            catch
            {
            }
        }

// DXFファイルの LINE取得
        void subLine(StreamReader sr)
        {
            // Built with the value 1, the same value that the polyline readers assign to Patern
            // for straight segments.
            DxfDataRecord d = new DxfDataRecord("", 1);
            DxfLayerRecord layer;
            int no = 0;
            try
            {
                // Primed with -1 so the loop runs. It ends on the code 0 pair of the next entity,
                // which stays in dxfs1/dxfs2 for the caller.
                dxfs1 = "-1";
                while (Convert.ToInt32(dxfs1) != 0)
                {
                    dxfs1 = sr.ReadLine();
                    dxfs2 = sr.ReadLine();
                    no = Convert.ToInt32(dxfs1);
                    if (no == 8)
                    {
                        // Layer defaults fill only what is unset: the color is replaced only while
                        // it equals Blue, and the line type only while it is 0. ColorNo is then
                        // recomputed from the resulting color.
                        layer = getLayer(dxfs2);
                        d.Layer = layer.No;
                        if (d.Color == System.Drawing.Color.Blue) d.Color = layer.Color;
                        d.ColorNo = ClassCad.getColorNo(d.Color);
                        if (d.Line == 0) d.Line = layer.Line;
                    }
                    else if (no == 6)
                    {
                        // An explicit line type, or an explicit color (code 62 below), clears
                        // LayerMode on the record.
                        d.Line = lineSet(dxfs2);
                        d.LayerMode = false;
                    }
                    else if (no == 62)
                    {
                        d.Color = colorSet(dxfs2);
                        d.ColorNo = ClassCad.getColorNo(d.Color);
                        d.LayerMode = false;
                    }
                    else if (no == 10) d.Xs = Convert.ToDouble(dxfs2, CultureInfo.InvariantCulture);
                    else if (no == 11) d.Xe = Convert.ToDouble(dxfs2, CultureInfo.InvariantCulture);
                    else if (no == 20) d.Ys = Convert.ToDouble(dxfs2, CultureInfo.InvariantCulture);
                    else if (no == 21) d.Ye = Convert.ToDouble(dxfs2, CultureInfo.InvariantCulture);
                }
                if (ClassCall.lCall(d.Xs, d.Ys, d.Xe, d.Ye) < ClassCall.eps) return;
                DxfDat.Add(d);
            }
            catch
            {
            }
        }

// BLOCKデータ内の LINEデータ
        void subLine_B(int n)
        {
            DxfDataRecord d = new DxfDataRecord("",1);
            DxfLayerRecord layer;
            int no=0;
            try
            {
                string s1;
                for (int i = n; i < blockData.Count; i += 2)
                {
                    no = Convert.ToInt32(blockData[i]);
                    // blockData[i + 1] throws if the list ends on a code without its value. The
                    // catch then drops the entity.
                    s1 = blockData[i + 1];
                    if (no == 0) break;
                    else if (no == 8)
                    {
                        layer = getLayer(s1);
                        d.Layer = layer.No;
                        if (d.Color == System.Drawing.Color.Blue) d.Color = layer.Color;
                        d.ColorNo = ClassCad.getColorNo(d.Color);
                        if (d.Line == 0) d.Line = layer.Line;
                    }
                    else if (no == 6)
                    {
                        d.Line = lineSet(s1);
                        d.LayerMode = false;
                    }
                    else if (no == 62)
                    {
                        d.Color = colorSet(s1);
                        d.ColorNo = ClassCad.getColorNo(d.Color);
                        d.LayerMode = false;
                    }
                    else if (no == 10) d.Xs = Convert.ToDouble(s1, CultureInfo.InvariantCulture);
                    else if (no == 11) d.Xe = Convert.ToDouble(s1, CultureInfo.InvariantCulture);
                    else if (no == 20) d.Ys = Convert.ToDouble(s1, CultureInfo.InvariantCulture);
                    else if (no == 21) d.Ye = Convert.ToDouble(s1, CultureInfo.InvariantCulture);
                }
                if (ClassCall.lCall(d.Xs, d.Ys, d.Xe, d.Ye) < ClassCall.eps) return;
                dxfBlockAdd( d );
            }
            catch
            {
            }
        }

// DXFファイルの ELLIPSE取得
        void subEllipse(StreamReader sr)
        {
            DxfDataRecord d = new DxfDataRecord("",2);
            DxfLayerRecord layer;
            int no=0;
            double xa = 0,xb = 0,ya = 0,yb = 0;
            try
            {
                dxfs1 = "-1";
                while (Convert.ToInt32(dxfs1) != 0)
                {
                    dxfs1 = sr.ReadLine();
                    dxfs2 = sr.ReadLine();
                    no = Convert.ToInt32(dxfs1);
                    if (no == 8)
                    {
                        layer = getLayer(dxfs2);
                        d.Layer = layer.No;
                        if (d.Color == System.Drawing.Color.Blue) d.Color = layer.Color;
                        d.ColorNo = ClassCad.getColorNo(d.Color);
                        if (d.Line == 0) d.Line = layer.Line;
                    }
                    else if (no == 6)
                    {
                        d.Line = lineSet(dxfs2);
                        d.LayerMode = false;
                    }
                    else if (no == 62)
                    {
                        d.Color = colorSet(dxfs2);
                        d.ColorNo = ClassCad.getColorNo(d.Color);
                        d.LayerMode = false;
                    }
                    else if (no == 10) d.Cx = Convert.ToDouble(dxfs2, CultureInfo.InvariantCulture);
                    else if (no == 20) d.Cy = Convert.ToDouble(dxfs2, CultureInfo.InvariantCulture);
                    else if (no == 11) xa = Convert.ToDouble(dxfs2, CultureInfo.InvariantCulture);
                    else if (no == 21) ya = Convert.ToDouble(dxfs2, CultureInfo.InvariantCulture);
                    else if (no == 40) d.Ys = Convert.ToDouble(dxfs2, CultureInfo.InvariantCulture);
                    else if (no == 41) xb = Convert.ToDouble(dxfs2, CultureInfo.InvariantCulture);
                    else if (no == 42) yb = Convert.ToDouble(dxfs2, CultureInfo.InvariantCulture);
                }
                // For example, an axis end of (3, 4) gives R = 5. An axis shorter than eps drops
                // the entity.
                d.R = Math.Sqrt(ClassCall.sqr(xa) + ClassCall.sqr(ya));
                if (d.R < ClassCall.eps) return;
                d.Qp = ClassCall.angleCall_R(xa, ya, 0, 0);
                // Both branches give R·cos(xb), since -cos(π - xb) equals cos(xb). A start of 0
                // gives exactly R. For example, xb = 2π/3 gives Xs = -0.5·R.
                if (xb == 0)
                    d.Xs = d.R;
                else if (xb < Math.PI / 2)
                    d.Xs = d.R * Math.Cos(xb);
                else
                    d.Xs = d.R * Math.Cos(Math.PI - xb) * (-1);

                // End parameter: a value of about π gives -R, and a value below π gives R·cos(yb).
                // Above π, the first record is cut at -R (parameter π) and the rest goes into a
                // second record.
                if (ClassCall.chkEps(yb, Math.PI))
                    d.Xe = - d.R;
                else if (yb < Math.PI / 2)
                    d.Xe = d.R * Math.Cos(yb);
                else if (yb < Math.PI)
                    d.Xe = d.R * Math.Cos(Math.PI - yb) * (-1);
                else
                    d.Xe = -d.R;

                DxfDat.Add(d);
                // Second half: Qp is turned by π so that the remaining sweep starts again at R,
                // and its end uses yb - π. For example, a full ellipse from 0 to 2π gives two
                // records, each from R to -R, with Qp and Qp + π.
                if (yb > Math.PI)
                {
                    d.Qp = d.Qp + Math.PI;
                    d.Xs = d.R;
                    yb = yb - Math.PI;
                    if (yb < Math.PI / 2)
                        d.Xe = d.R * Math.Cos(yb);
                    else
                        d.Xe = d.R * Math.Cos(Math.PI - yb) * (-1);
                    DxfDat.Add(d);
                }
            }
            catch
            {
            }
        }

// BLOCKデータ内の ELLIPSEデータ
        void subEllipse_B(int n)
        {
            DxfDataRecord d = new DxfDataRecord("",2);
            DxfLayerRecord layer;
            int no=0;
            string s1;
            double xe = 0,ye = 0;
            try
            {
                for (int i = n; i < blockData.Count; i = i + 2)
                {
                    no = Convert.ToInt32(blockData[i]);
                    s1 = blockData[i + 1];
                    if (no == 0) break;
                    else if (no == 8)
                    {
                        layer = getLayer(s1);
                        d.Layer = layer.No;
                        if (d.Color == System.Drawing.Color.Blue) d.Color = layer.Color;
                        d.ColorNo = ClassCad.getColorNo(d.Color);
                        if (d.Line == 0) d.Line = layer.Line;
                    }
                    else if (no == 6)
                    {
                        d.Line = lineSet(s1);
                        d.LayerMode = false;
                    }
                    else if (no == 62)
                    {
                        d.Color = colorSet(s1);
                        d.ColorNo = ClassCad.getColorNo(d.Color);
                        d.LayerMode = false;
                    }
                    else if (no == 10) d.Cx = Convert.ToDouble(s1, CultureInfo.InvariantCulture);
                    else if (no == 20) d.Cy = Convert.ToDouble(s1, CultureInfo.InvariantCulture);
                    else if (no == 11) xe = Convert.ToDouble(s1, CultureInfo.InvariantCulture);
                    else if (no == 21) ye = Convert.ToDouble(s1, CultureInfo.InvariantCulture);
                    else if (no == 40) d.Ys = Convert.ToDouble(s1, CultureInfo.InvariantCulture);
                }
                d.R = Math.Sqrt(ClassCall.sqr(xe) + ClassCall.sqr(ye));
                if (d.R < ClassCall.eps) return;
                d.Xs = d.R;
                d.Xe = -d.R;
                d.Qp = ClassCall.angleCall_R(d.Cx,d.Cy,d.Cx + xe,d.Cy + ye);
                dxfBlockAdd(d);
                d.Qp = d.Qp + Math.PI;
                dxfBlockAdd(d);
            }
            catch
            {
            }
        }

// DXFファイルの ARC取得
        void subArc(StreamReader sr)
        {
            DxfDataRecord d = new DxfDataRecord("", 3);
            DxfLayerRecord layer;
            int no = 0;
            try
            {
                dxfs1 = "-1";
                while (Convert.ToInt32(dxfs1) != 0)
                {
                    dxfs1 = sr.ReadLine();
                    dxfs2 = sr.ReadLine();
                    no = Convert.ToInt32(dxfs1);
                    if (no == 8)
                    {
                        layer = getLayer(dxfs2);
                        d.Layer = layer.No;
                        if (d.Color == System.Drawing.Color.Blue) d.Color = layer.Color;
                        if (d.Line == 0) d.Line = layer.Line;
                        d.ColorNo = ClassCad.getColorNo(d.Color);
                    }
                    else if (no == 6)
                    {
                        d.Line = lineSet(dxfs2);
                        d.LayerMode = false;
                    }
                    else if (no == 62)
                    {
                        d.Color = colorSet(dxfs2);
                        d.ColorNo = ClassCad.getColorNo(d.Color);
                        d.LayerMode = false;
                    }
                    else if (no == 10) d.Cx = Convert.ToDouble(dxfs2, CultureInfo.InvariantCulture);
                    else if (no == 20) d.Cy = Convert.ToDouble(dxfs2, CultureInfo.InvariantCulture);
                    else if (no == 40) d.R = Convert.ToDouble(dxfs2, CultureInfo.InvariantCulture);
                    else if (no == 50)
                    {
                        // Uses Cx, Cy and R as read so far, so the entity must give 10, 20 and 40
                        // before 50 and 51. For example, center (0, 0), R = 2 and 90 degrees give
                        // a start of about (0, 2).
                        d.Xs = d.Cx + Math.Cos(ClassCall.degToRad(Convert.ToDouble(dxfs2, CultureInfo.InvariantCulture))) * d.R;
                        d.Ys = d.Cy + Math.Sin(ClassCall.degToRad(Convert.ToDouble(dxfs2, CultureInfo.InvariantCulture))) * d.R;
                    }
                    else if (no == 51)
                    {
                        d.Xe = d.Cx + Math.Cos(ClassCall.degToRad(Convert.ToDouble(dxfs2, CultureInfo.InvariantCulture))) * d.R;
                        d.Ye = d.Cy + Math.Sin(ClassCall.degToRad(Convert.ToDouble(dxfs2, CultureInfo.InvariantCulture))) * d.R;
                    }
                }
                if (d.R < ClassCall.eps) return;
                d.Qs = ClassCall.angleCall_D(d.Xe, d.Ye, d.Cx, d.Cy);
                d.Qp = ClassCall.kakudo_r(d.Xs, d.Ys, d.Xe, d.Ye, d.Cx, d.Cy);
                DxfDat.Add(d);
            }
            catch
            {
            }
        }

// BLOCKデータ内の ARCデータ
        void subArc_B(int n)
        {
            DxfDataRecord d = new DxfDataRecord("",3);
            DxfLayerRecord layer;
            int no=0;
            try
            {
                string s1;
                for (int i = n; i < blockData.Count; i += 2)
                {
                    no = Convert.ToInt32(blockData[i]);
                    s1 = blockData[i + 1];
                    if (no == 0) break;
                    else if (no == 8)
                    {
                        layer = getLayer(s1);
                        d.Layer = layer.No;
                        if (d.Color == System.Drawing.Color.Blue) d.Color = layer.Color;
                        if (d.Line == 0) d.Line = layer.Line;
                        d.ColorNo = ClassCad.getColorNo(d.Color);
                    }
                    else if (no == 6)
                    {
                        d.Line = lineSet(s1);
                        d.LayerMode = false;
                    }
                    else if (no == 62)
                    {
                        d.Color = colorSet(s1);
                        d.ColorNo = ClassCad.getColorNo(d.Color);
                        d.LayerMode = false;
                    }
                    else if (no == 10) d.Cx = Convert.ToDouble(s1, CultureInfo.InvariantCulture);
                    else if (no == 20) d.Cy = Convert.ToDouble(s1, CultureInfo.InvariantCulture);
                    else if (no == 40) d.R = Convert.ToDouble(s1, CultureInfo.InvariantCulture);
                    else if (no == 50)
                    {
                        d.Xs = d.Cx + Math.Cos(ClassCall.degToRad(Convert.ToDouble(s1, CultureInfo.InvariantCulture))) * d.R;
                        d.Ys = d.Cy + Math.Sin(ClassCall.degToRad(Convert.ToDouble(s1, CultureInfo.InvariantCulture))) * d.R;
                    }
                    else if (no == 51)
                    {
                        d.Xe = d.Cx + Math.Cos(ClassCall.degToRad(Convert.ToDouble(s1, CultureInfo.InvariantCulture))) * d.R;
                        d.Ye = d.Cy + Math.Sin(ClassCall.degToRad(Convert.ToDouble(s1, CultureInfo.InvariantCulture))) * d.R;
                    }
                }
                if (d.R < ClassCall.eps) return;
                d.Qs = ClassCall.angleCall_D(d.Xe, d.Ye, d.Cx, d.Cy);
                d.Qp = ClassCall.kakudo_r(d.Xs, d.Ys, d.Xe, d.Ye, d.Cx, d.Cy);
                dxfBlockAdd(d);
            }
            catch
            {
            }
        }

// POLY LINE TO ARC
        void setPolyLineToArc(ref DxfDataRecord d, double xs, double ys, double xe, double ye, double q)
        {
            d.Patern = 3;
            d.Xs = xs;
            d.Ys = ys;
            d.Xe = xe;
            d.Ye = ye;
            // For example, a start of (0, 0), R = 5 and q = π/2 put the center at about (0, 5).
            d.Cx = xs + Math.Cos(q) * d.R;
            d.Cy = ys + Math.Sin(q) * d.R;
            d.Qs = ClassCall.angleCall_D(d.Xe, d.Ye, d.Cx, d.Cy);
            d.Qp = ClassCall.kakudo_r(d.Xs, d.Ys, d.Xe, d.Ye, d.Cx, d.Cy);
            DxfDat.Add(d);
        }
        /// <summary>
        /// Same as setPolyLineToArc, but the record goes through dxfBlockAdd, for polylines inside
        /// blocks.
        /// </summary>
        void setPolyLineToArc_B(ref DxfDataRecord d, double xs, double ys, double xe, double ye, double q)
        {
            d.Patern = 3;
            d.Xs = xs;
            d.Ys = ys;
            d.Xe = xe;
            d.Ye = ye;
            d.Cx = xs + Math.Cos(q) * d.R;
            d.Cy = ys + Math.Sin(q) * d.R;
            d.Qs = ClassCall.angleCall_D(d.Xe, d.Ye, d.Cx, d.Cy);
            d.Qp = ClassCall.kakudo_r(d.Xs, d.Ys, d.Xe, d.Ye, d.Cx, d.Cy);
            dxfBlockAdd(d);
        }

// 閉じた折れ線の終区間（最終頂点 e から始点 s へ、bulge があれば円弧）
        void setPolyLineClose(ref DxfDataRecord d, T2Ddata e, T2Ddata s, double bulge, bool block)
        {
            if (bulge == 0)
            {
                d.Xs = e.x; d.Ys = e.y; d.Xe = s.x; d.Ye = s.y; d.Patern = 1;
                if (block) dxfBlockAdd(d); else DxfDat.Add(d);
                return;
            }
            // A negative bulge is handled by swapping the ends, so the included angle
            // 4·atan|bulge| below is always positive.
            if (bulge < 0) { T2Ddata t = e; e = s; s = t; }
            double arcAngle = 4.0 * Math.Atan(Math.Abs(bulge));
            // q is the angle angleCall_R gives for the two ends plus π/2 - angle/2. With bulge 1
            // the angle is π, so the offset is 0 and R is half of lCall.
            double q = ClassCall.angleCall_R(s.x, s.y, e.x, e.y) + (Math.PI / 2 - arcAngle / 2.0);
            d.R = ClassCall.lCall(e.x, e.y, s.x, s.y) / 2.0 / Math.Sin(arcAngle / 2.0);
            if (block) setPolyLineToArc_B(ref d, e.x, e.y, s.x, s.y, q); else setPolyLineToArc(ref d, e.x, e.y, s.x, s.y, q);
        }

// DXFファイルの POLYLINE取得
        void subPolyLine(StreamReader sr)
        {
            DxfDataRecord d = new DxfDataRecord("");
            int n = 0;
            DxfLayerRecord layer;
            Boolean fgVertex = false, fgClosed = false;
            T2Ddata[] xy = new T2Ddata[3];
            byte vCount = 0;
            double bulge = 0;
            try
            {
                dxfs1 = "0";
                // Each polyline gets a new group number. That number and the Width of 1 are
                // carried into every segment record.
                d.Grp = ++fgrpMax;
                d.Width = 1;
                // Ends on the SEQEND pair, which stays in dxfs1/dxfs2 for the ENTITIES loop, or on
                // a null value line.
                while (dxfs2 != "SEQEND" && dxfs2 != null)
                {
                    dxfs1 = sr.ReadLine();
                    dxfs2 = sr.ReadLine();
                    n = Convert.ToInt32(dxfs1);
                    if (n == 8)
                    {
                        layer = getLayer(dxfs2);
                        d.Layer = layer.No;
                        if (d.Color == System.Drawing.Color.Blue) d.Color = layer.Color;
                        if (d.Line == 0) d.Line = layer.Line;
                        d.ColorNo = ClassCad.getColorNo(d.Color);
                    }
                    // Codes 10/20 of the POLYLINE header itself come before the first VERTEX and
                    // are skipped by the continue below.
                    if (dxfs2 == "VERTEX") fgVertex = true;
                    // Only a code 70 value with bit 1 set, before the first VERTEX, marks the
                    // polyline closed. Without that bit it stays open.
                    if (fgVertex == false && n == 70 && (ClassCall.strToIntDef(dxfs2, 0) & 1) == 1) fgClosed = true;
                    else if (n == 6)
                    {
                        d.Line = lineSet(dxfs2);
                        d.LayerMode = false;
                    }
                    else if (n == 62)
                    {
                        d.Color = colorSet(dxfs2);
                        d.ColorNo = ClassCad.getColorNo(d.Color);
                        d.LayerMode = false;
                    }
                    if (fgVertex == false) continue;
                    // The x value waits in its slot until the matching code 20 counts the vertex.
                    if (n == 10) xy[vCount].x = Convert.ToDouble(dxfs2, CultureInfo.InvariantCulture);
                    if (n == 20)
                    {
                        xy[vCount++].y = Convert.ToDouble(dxfs2, CultureInfo.InvariantCulture);
                        if (vCount > 1)
                        {
                            // First segment, between vertices 0 and 1. A positive bulge gives an
                            // arc from xy[0] to xy[1]. A negative bulge is built with the ends
                            // swapped and the absolute angle. For example, bulge 1 gives an angle
                            // of π and R equal to half of lCall.
                            if (vCount == 2)
                            {
                                if (bulge != 0)
                                {
                                    double arcAngle = (4.0 * Math.Atan(bulge));
                                    if (arcAngle > 0)
                                    {
                                        double q = ClassCall.angleCall_R(xy[1].x, xy[1].y, xy[0].x, xy[0].y) + (Math.PI / 2 - arcAngle / 2.0);
                                        d.R = ClassCall.lCall(xy[0].x, xy[0].y, xy[1].x, xy[1].y)
                                            / 2.0 / (Math.Sin(arcAngle / 2.0));
                                        setPolyLineToArc(ref d, xy[0].x, xy[0].y, xy[1].x, xy[1].y, q);
                                    }
                                    else
                                    {
                                        arcAngle = Math.Abs(arcAngle);
                                        double q = ClassCall.angleCall_R(xy[0].x, xy[0].y, xy[1].x, xy[1].y) + (Math.PI / 2 - arcAngle / 2.0);
                                        d.R = ClassCall.lCall(xy[0].x, xy[0].y, xy[1].x, xy[1].y)
                                            / 2.0 / (Math.Sin(arcAngle / 2.0));
                                        setPolyLineToArc(ref d, xy[1].x, xy[1].y, xy[0].x, xy[0].y, q);
                                    }
                                    if (d.R < ClassCall.eps) continue;
                                }
                                else
                                {
                                    // A zero-length first segment is skipped with both vertices
                                    // kept, so the next vertex fills slot 2 and the next segment
                                    // starts at xy[1].
                                    if (ClassCall.lCall(xy[0].x, xy[0].y, xy[1].x, xy[1].y) < ClassCall.eps) continue;
                                    d.Xs = xy[0].x;
                                    d.Ys = xy[0].y;
                                    d.Xe = xy[1].x;
                                    d.Ye = xy[1].y;
                                    d.Patern = 1;
                                    DxfDat.Add(d);
                                }
                                bulge = 0;
                            }
                            else if (vCount == 3)
                            {
                                if (bulge != 0)
                                {
                                    double arcAngle = (4.0 * Math.Atan(bulge));
                                    if (arcAngle > 0)
                                    {
                                        double q = ClassCall.angleCall_R(xy[2].x, xy[2].y, xy[1].x, xy[1].y) + (Math.PI / 2 - arcAngle / 2.0);
                                        d.R = ClassCall.lCall(xy[1].x, xy[1].y, xy[2].x, xy[2].y)
                                        / 2.0 / (Math.Sin(arcAngle / 2.0));
                                        setPolyLineToArc(ref d, xy[1].x, xy[1].y, xy[2].x, xy[2].y, q);
                                    }
                                    else
                                    {
                                        arcAngle = Math.Abs(arcAngle);
                                        double q = ClassCall.angleCall_R(xy[1].x, xy[1].y, xy[2].x, xy[2].y) + (Math.PI / 2 - arcAngle / 2.0);
                                        d.R = ClassCall.lCall(xy[1].x, xy[1].y, xy[2].x, xy[2].y)
                                        / 2.0 / (Math.Sin(arcAngle / 2.0));
                                        setPolyLineToArc(ref d, xy[2].x, xy[2].y, xy[1].x, xy[1].y, q);
                                    }
                                    if (d.R < ClassCall.eps)
                                    {
                                        bulge = 0;
                                        xy[1] = xy[2];
                                        vCount--;
                                        continue;
                                    }
                                }
                                else
                                {
                                    // A zero-length segment drops the new vertex instead of
                                    // shifting, so xy[1] stays the start of the next segment.
                                    if (ClassCall.lCall(xy[1].x, xy[1].y, xy[2].x, xy[2].y) < ClassCall.eps) { vCount--; continue; }
                                    d.Xs = xy[1].x;
                                    d.Ys = xy[1].y;
                                    d.Xe = xy[2].x;
                                    d.Ye = xy[2].y;
                                    d.Patern = 1;
                                    DxfDat.Add(d);
                                }
                                bulge = 0;
                                xy[1] = xy[2];
                                vCount--;
                            }
                        }
                    }
                    // The bulge is held until the next vertex completes. Both segment branches
                    // reset it to 0 after use.
                    if (n == 42)
                        bulge = Convert.ToDouble(dxfs2, CultureInfo.InvariantCulture);
                }
                // The closing segment runs from the last vertex (xy[1]) back to the first (xy[0]),
                // as an arc when the last vertex has a bulge.
                if (fgClosed) setPolyLineClose(ref d, xy[1], xy[0], bulge, false);
            }
            catch
            {
            }
        }

// BLOCKデータ内の POLYLINEデータ
        void subPolyLine_B(int n)
        {
            DxfDataRecord d = new DxfDataRecord("");
            int num = 0;
            string s1;
            DxfLayerRecord layer;
            Boolean fgVertex = false, fgClosed = false;
            T2Ddata[] xy = new T2Ddata[3];
            byte vCount = 0;
            double bulge = 0;
            try
            {
                dxfs1 = "0";
                d.Grp = ++fgrpMax;
                d.Width = 1;
                for (int i = n; i < blockData.Count; i += 2)
                {
                    num = Convert.ToInt32(blockData[i]);
                    s1 = blockData[i + 1];
                    if (s1 == "SEQEND") break;
                    if (num == 8)
                    {
                        layer = getLayer(s1);
                        d.Layer = layer.No;
                        if (d.Color == System.Drawing.Color.Blue) d.Color = layer.Color;
                        if (d.Line == 0) d.Line = layer.Line;
                        d.ColorNo = ClassCad.getColorNo(d.Color);
                    }
                    if (s1 == "VERTEX") fgVertex = true;
                    if (fgVertex == false && num == 70 && (ClassCall.strToIntDef(s1, 0) & 1) == 1) fgClosed = true;
                    else if (num == 6)
                    {
                        d.Line = lineSet(s1);
                        d.LayerMode = false;
                    }
                    else if (num == 62)
                    {
                        d.Color = colorSet(s1);
                        d.ColorNo = ClassCad.getColorNo(d.Color);
                        d.LayerMode = false;
                    }
                    if (fgVertex == false) continue;
                    if (num == 10) xy[vCount].x = Convert.ToDouble(s1, CultureInfo.InvariantCulture);
                    if (num == 20)
                    {
                        xy[vCount++].y = Convert.ToDouble(s1, CultureInfo.InvariantCulture);
                        if (vCount > 1)
                        {
                            if (vCount == 2)
                            {
                                if (bulge != 0)
                                {
                                    double arcAngle = 4 * Math.Atan(bulge);
                                    if (arcAngle > 0)
                                    {
                                        double q = ClassCall.angleCall_R(xy[1].x, xy[1].y, xy[0].x, xy[0].y) + (Math.PI / 2 - arcAngle / 2.0);
                                        d.R = ClassCall.lCall(xy[0].x, xy[0].y, xy[1].x, xy[1].y)
                                        / 2.0 / (Math.Sin(arcAngle / 2.0));
                                        setPolyLineToArc_B(ref d, xy[0].x, xy[0].y, xy[1].x, xy[1].y, q);
                                    }
                                    else
                                    {
                                        arcAngle = Math.Abs(arcAngle);
                                        double q = ClassCall.angleCall_R(xy[0].x, xy[0].y, xy[1].x, xy[1].y) + (Math.PI / 2 - arcAngle / 2.0);
                                        d.R = ClassCall.lCall(xy[0].x, xy[0].y, xy[1].x, xy[1].y)
                                        / 2.0 / (Math.Sin(arcAngle / 2.0));
                                        setPolyLineToArc_B(ref d, xy[1].x, xy[1].y, xy[0].x, xy[0].y, q);
                                    }
                                    if (d.R < ClassCall.eps) continue;
                                }
                                else
                                {
                                    if (ClassCall.lCall(xy[0].x, xy[0].y, xy[1].x, xy[1].y) < ClassCall.eps) continue;
                                    d.Xs = xy[0].x;
                                    d.Ys = xy[0].y;
                                    d.Xe = xy[1].x;
                                    d.Ye = xy[1].y;
                                    d.Patern = 1;
                                    dxfBlockAdd(d);
                                }
                                bulge = 0;
                            }
                            else if (vCount == 3)
                            {
                                if (bulge != 0)
                                {
                                    double arcAngle = 4 * Math.Atan(bulge);
                                    if (arcAngle > 0)
                                    {
                                        double q = ClassCall.angleCall_R(xy[2].x, xy[2].y, xy[1].x, xy[1].y) + (Math.PI / 2 - arcAngle / 2.0);
                                        d.R = ClassCall.lCall(xy[1].x, xy[1].y, xy[2].x, xy[2].y)
                                        / 2.0 / (Math.Sin(arcAngle / 2.0));
                                        setPolyLineToArc_B(ref d, xy[1].x, xy[1].y, xy[2].x, xy[2].y, q);
                                    }
                                    else
                                    {
                                        arcAngle = Math.Abs(arcAngle);
                                        double q = ClassCall.angleCall_R(xy[1].x, xy[1].y, xy[2].x, xy[2].y) + (Math.PI / 2 - arcAngle / 2.0);
                                        d.R = ClassCall.lCall(xy[1].x, xy[1].y, xy[2].x, xy[2].y)
                                        / 2.0 / (Math.Sin(arcAngle / 2.0));
                                        setPolyLineToArc_B(ref d, xy[2].x, xy[2].y, xy[1].x, xy[1].y, q);
                                    }
                                    if (d.R < ClassCall.eps)
                                    {
                                        bulge = 0;
                                        xy[1] = xy[2];
                                        vCount--;
                                        continue;
                                    }
                                }
                                else
                                {
                                    if (ClassCall.lCall(xy[1].x, xy[1].y, xy[2].x, xy[2].y) < ClassCall.eps) { vCount--; continue; }
                                    d.Xs = xy[1].x;
                                    d.Ys = xy[1].y;
                                    d.Xe = xy[2].x;
                                    d.Ye = xy[2].y;
                                    d.Patern = 1;
                                    dxfBlockAdd(d);
                                }
                                bulge = 0;
                                xy[1] = xy[2];
                                vCount--;
                            }
                        }
                    }
                    if (num == 42)
                        bulge = Convert.ToDouble(s1, CultureInfo.InvariantCulture);
                }
                if (fgClosed) setPolyLineClose(ref d, xy[1], xy[0], bulge, true);
            }
            catch
            {
            }
        }

// DXFファイルの LWPOLYLINE取得
        void subLwpolyline(StreamReader sr)
        {
            DxfDataRecord d = new DxfDataRecord("");
            int n = 0;
            DxfLayerRecord layer;
            Boolean fgVertex = false, fgClosed = false;
            T2Ddata[] xy = new T2Ddata[3];
            int vCount = 0;
            double bulge = 0;
            try
            {
                dxfs1 = "0";
                d.Grp = ++fgrpMax;
                d.Width = 1;
                while (Convert.ToInt32(dxfs1) != 90)
                {
                    dxfs1 = sr.ReadLine();
                    dxfs2 = sr.ReadLine();
                    n = Convert.ToInt32(dxfs1);
                    if (n == 8)
                    {
                        layer = getLayer(dxfs2);
                        d.Layer = layer.No;
                        if (d.Color == System.Drawing.Color.Blue) d.Color = layer.Color;
                        if (d.Line == 0) d.Line = layer.Line;
                        d.ColorNo = ClassCad.getColorNo(d.Color);
                    }
                    else if (n == 70)
                    {
                        if ((ClassCall.strToIntDef(dxfs2, 0) & 1) == 1) fgClosed = true; else fgClosed = false;
                    }
                }
                // count counts down once per vertex (per code 20). After the declared number of
                // vertices reading goes on to the next code 0, so the last vertex's bulge (the
                // closing segment's) is read too. A count of 0 or less produces no segments.
                int count = ClassCall.strToIntDef(dxfs2, 0);
                // For example, with 90 = 3, count reaches 0 at the third code 20. The loop then
                // runs on until a code 0, the header of the next entity, which stays in
                // dxfs1/dxfs2 for the ENTITIES loop to dispatch.
                while (count > 0 || n != 0)
                {
                    dxfs1 = sr.ReadLine();
                    dxfs2 = sr.ReadLine();
                    // End of stream ends the vertices. The closing step below still runs with what
                    // was read.
                    if (dxfs1 == null) break;
                    n = Convert.ToInt32(dxfs1);
                    if (n == 8)
                    {
                        layer = getLayer(dxfs2);
                        d.Layer = layer.No;
                        if (d.Color == System.Drawing.Color.Blue) d.Color = layer.Color;
                        if (d.Line == 0) d.Line = layer.Line;
                        d.ColorNo = ClassCad.getColorNo(d.Color);
                    }
                    if (fgVertex == false && n == 70)
                    {
                        if ((ClassCall.strToIntDef(dxfs2, 0) & 1) == 1) fgClosed = true; else fgClosed = false;
                    }
                    else if (n == 6)
                    {
                        d.Line = lineSet(dxfs2);
                        d.LayerMode = false;
                    }
                    else if (n == 62)
                    {
                        d.Color = colorSet(dxfs2);
                        d.ColorNo = ClassCad.getColorNo(d.Color);
                        d.LayerMode = false;
                    }
                    // Each code 10 fills the x of the slot that the next code 20 completes and
                    // counts.
                    if (n == 10) xy[vCount].x = Convert.ToDouble(dxfs2, CultureInfo.InvariantCulture);
                    if (n == 20)
                    {
                        xy[vCount++].y = Convert.ToDouble(dxfs2, CultureInfo.InvariantCulture);
                        count--;
                        if (vCount > 1)
                        {
                            if (vCount == 2)
                            {
                                if (bulge != 0)
                                {
                                    double arcAngle = (4.0 * Math.Atan(bulge));
                                    if (arcAngle > 0)
                                    {
                                        double q = ClassCall.angleCall_R(xy[1].x, xy[1].y, xy[0].x, xy[0].y) + (Math.PI / 2 - arcAngle / 2.0);
                                        d.R = ClassCall.lCall(xy[0].x, xy[0].y, xy[1].x, xy[1].y)
                                            / 2.0 / (Math.Sin(arcAngle / 2.0));
                                        setPolyLineToArc(ref d, xy[0].x, xy[0].y, xy[1].x, xy[1].y, q);
                                    }
                                    else
                                    {
                                        arcAngle = Math.Abs(arcAngle);
                                        double q = ClassCall.angleCall_R(xy[0].x, xy[0].y, xy[1].x, xy[1].y) + (Math.PI / 2 - arcAngle / 2.0);
                                        d.R = ClassCall.lCall(xy[0].x, xy[0].y, xy[1].x, xy[1].y)
                                            / 2.0 / (Math.Sin(arcAngle / 2.0));
                                        setPolyLineToArc(ref d, xy[1].x, xy[1].y, xy[0].x, xy[0].y, q);
                                    }
                                }
                                else
                                {
                                    // A zero-length straight segment is not added here, but the
                                    // window still advances and the bulge is still reset.
                                    if (ClassCall.lCall(xy[0].x, xy[0].y, xy[1].x, xy[1].y) >= ClassCall.eps)
                                    {
                                        d.Xs = xy[0].x;
                                        d.Ys = xy[0].y;
                                        d.Xe = xy[1].x;
                                        d.Ye = xy[1].y;
                                        d.Patern = 1;
                                        DxfDat.Add(d);
                                    }
                                }
                                bulge = 0;
                            }
                            else if (vCount == 3)
                            {
                                if (bulge != 0)
                                {
                                    double arcAngle = (4.0 * Math.Atan(bulge));
                                    if (arcAngle > 0)
                                    {
                                        double q = ClassCall.angleCall_R(xy[2].x, xy[2].y, xy[1].x, xy[1].y) + (Math.PI / 2 - arcAngle / 2.0);
                                        d.R = ClassCall.lCall(xy[1].x, xy[1].y, xy[2].x, xy[2].y)
                                        / 2.0 / (Math.Sin(arcAngle / 2.0));
                                        setPolyLineToArc(ref d, xy[1].x, xy[1].y, xy[2].x, xy[2].y, q);
                                    }
                                    else
                                    {
                                        arcAngle = Math.Abs(arcAngle);
                                        double q = ClassCall.angleCall_R(xy[1].x, xy[1].y, xy[2].x, xy[2].y) + (Math.PI / 2 - arcAngle / 2.0);
                                        d.R = ClassCall.lCall(xy[1].x, xy[1].y, xy[2].x, xy[2].y)
                                        / 2.0 / (Math.Sin(arcAngle / 2.0));
                                        setPolyLineToArc(ref d, xy[2].x, xy[2].y, xy[1].x, xy[1].y, q);
                                    }
                                    bulge = 0;
                                    xy[1] = xy[2];
                                    vCount--;
                                    // A bulged segment has already been added inside
                                    // setPolyLineToArc.
                                    continue;
                                }
                                else
                                {
                                    if (ClassCall.lCall(xy[1].x, xy[1].y, xy[2].x, xy[2].y) >= ClassCall.eps)
                                    {
                                        d.Xs = xy[1].x;
                                        d.Ys = xy[1].y;
                                        d.Xe = xy[2].x;
                                        d.Ye = xy[2].y;
                                        d.Patern = 1;
                                        DxfDat.Add(d);
                                    }
                                }
                                bulge = 0;
                                xy[1] = xy[2];
                                vCount--;
                            }
                        }
                    }
                    if (n == 42)
                        bulge = Convert.ToDouble(dxfs2, CultureInfo.InvariantCulture);
                }
                // The close uses xy[1], the last kept vertex, and xy[0], the first. The last
                // vertex's bulge is still held, because no later vertex consumed it.
                if (fgClosed) setPolyLineClose(ref d, xy[1], xy[0], bulge, false);
            }
            catch
            {
            }
        }

// BLOCKデータ内の LWPOLYLINEデータ
        void subLwpolyline_B(int n)
        {
            DxfDataRecord d = new DxfDataRecord("");
            int num = 0;
            string s1 = "";
            DxfLayerRecord layer;
            Boolean fgVertex = false, fgClosed = false;
            T2Ddata[] xy = new T2Ddata[3];
            int vCount = 0;
            double bulge = 0;
            try
            {
                dxfs1 = "0";
                d.Grp = ++fgrpMax;
                d.Width = 1;
                int k;
                for (k = n; k < blockData.Count; k += 2)
                {
                    num = Convert.ToInt32(blockData[k]);
                    s1 = blockData[k + 1];
                    if (num == 90) break;
                    else if (num == 8)
                    {
                        layer = getLayer(s1);
                        d.Layer = layer.No;
                        if (d.Color == System.Drawing.Color.Blue) d.Color = layer.Color;
                        if (d.Line == 0) d.Line = layer.Line;
                        d.ColorNo = ClassCad.getColorNo(d.Color);
                    }
                    else if (num == 70)
                    {
                        if ((ClassCall.strToIntDef(s1, 0) & 1) == 1) fgClosed = true; else fgClosed = false;
                    }
                }
                k += 2;
                int count = ClassCall.strToIntDef(s1, 0);
                // Stops at the end of blockData, or once count reaches 0 and a code 0 pair is
                // read. The guard keeps k + 1 inside the list for the value read.
                while (count > 0 || num != 0)
                {
                    if (k >= ( blockData.Count - 1 )) break;
                    num = Convert.ToInt32(blockData[k++]);
                    s1 = blockData[k++];
                    if (num == 8)
                    {
                        layer = getLayer(s1);
                        d.Layer = layer.No;
                        if (d.Color == System.Drawing.Color.Blue) d.Color = layer.Color;
                        if (d.Line == 0) d.Line = layer.Line;
                        d.ColorNo = ClassCad.getColorNo(d.Color);
                    }
                    if (fgVertex == false && num == 70)
                    {
                        if ((ClassCall.strToIntDef(s1, 0) & 1) == 1) fgClosed = true; else fgClosed = false;
                    }
                    else if (num == 6)
                    {
                        d.Line = lineSet(s1);
                        d.LayerMode = false;
                    }
                    else if (num == 62)
                    {
                        d.Color = colorSet(s1);
                        d.ColorNo = ClassCad.getColorNo(d.Color);
                        d.LayerMode = false;
                    }
                    if (num == 10) xy[vCount].x = Convert.ToDouble(s1, CultureInfo.InvariantCulture);
                    if (num == 20)
                    {
                        xy[vCount++].y = Convert.ToDouble(s1, CultureInfo.InvariantCulture);
                        count--;
                        if (vCount > 1)
                        {
                            if (vCount == 2)
                            {
                                if (bulge != 0)
                                {
                                    double arcAngle = (4.0 * Math.Atan(bulge));
                                    if (arcAngle > 0)
                                    {
                                        double q = ClassCall.angleCall_R(xy[1].x, xy[1].y, xy[0].x, xy[0].y) + (Math.PI / 2 - arcAngle / 2.0);
                                        d.R = ClassCall.lCall(xy[0].x, xy[0].y, xy[1].x, xy[1].y)
                                            / 2.0 / (Math.Sin(arcAngle / 2.0));
                                        setPolyLineToArc_B(ref d, xy[0].x, xy[0].y, xy[1].x, xy[1].y, q);
                                    }
                                    else
                                    {
                                        arcAngle = Math.Abs(arcAngle);
                                        double q = ClassCall.angleCall_R(xy[0].x, xy[0].y, xy[1].x, xy[1].y) + (Math.PI / 2 - arcAngle / 2.0);
                                        d.R = ClassCall.lCall(xy[0].x, xy[0].y, xy[1].x, xy[1].y)
                                            / 2.0 / (Math.Sin(arcAngle / 2.0));
                                        setPolyLineToArc_B(ref d, xy[1].x, xy[1].y, xy[0].x, xy[0].y, q);
                                    }
                                }
                                else
                                {
                                    if (ClassCall.lCall(xy[0].x, xy[0].y, xy[1].x, xy[1].y) >= ClassCall.eps)
                                    {
                                        d.Xs = xy[0].x;
                                        d.Ys = xy[0].y;
                                        d.Xe = xy[1].x;
                                        d.Ye = xy[1].y;
                                        d.Patern = 1;
                                        dxfBlockAdd(d);
                                    }
                                }
                                bulge = 0;
                            }
                            else if (vCount == 3)
                            {
                                if (bulge != 0)
                                {
                                    double arcAngle = (4.0 * Math.Atan(bulge));
                                    if (arcAngle > 0)
                                    {
                                        double q = ClassCall.angleCall_R(xy[2].x, xy[2].y, xy[1].x, xy[1].y) + (Math.PI / 2 - arcAngle / 2.0);
                                        d.R = ClassCall.lCall(xy[1].x, xy[1].y, xy[2].x, xy[2].y)
                                        / 2.0 / (Math.Sin(arcAngle / 2.0));
                                        setPolyLineToArc_B(ref d, xy[1].x, xy[1].y, xy[2].x, xy[2].y, q);
                                    }
                                    else
                                    {
                                        arcAngle = Math.Abs(arcAngle);
                                        double q = ClassCall.angleCall_R(xy[1].x, xy[1].y, xy[2].x, xy[2].y) + (Math.PI / 2 - arcAngle / 2.0);
                                        d.R = ClassCall.lCall(xy[1].x, xy[1].y, xy[2].x, xy[2].y)
                                        / 2.0 / (Math.Sin(arcAngle / 2.0));
                                        setPolyLineToArc_B(ref d, xy[2].x, xy[2].y, xy[1].x, xy[1].y, q);
                                    }
                                    bulge = 0;
                                    xy[1] = xy[2];
                                    vCount--;
                                    continue;
                                }
                                else
                                {
                                    if (ClassCall.lCall(xy[1].x, xy[1].y, xy[2].x, xy[2].y) >= ClassCall.eps)
                                    {
                                        d.Xs = xy[1].x;
                                        d.Ys = xy[1].y;
                                        d.Xe = xy[2].x;
                                        d.Ye = xy[2].y;
                                        d.Patern = 1;
                                        dxfBlockAdd(d);
                                    }
                                }
                                bulge = 0;
                                xy[1] = xy[2];
                                vCount--;
                            }
                        }
                    }
                    if (num == 42)
                        bulge = Convert.ToDouble(s1, CultureInfo.InvariantCulture);
                }
                if (fgClosed) setPolyLineClose(ref d, xy[1], xy[0], bulge, true);
            }
            catch
            {
            }
        }

// DXFファイルの POINT取得
        void subPoint(StreamReader sr)
        {
            DxfDataRecord d = new DxfDataRecord("", 5);
            DxfLayerRecord layer;
            int no=0;
            try
            {
                dxfs1 = "-1";
                while (Convert.ToInt32(dxfs1) != 0)
                {
                    dxfs1 = sr.ReadLine();
                    dxfs2 = sr.ReadLine();
                    no = Convert.ToInt32(dxfs1);
                    if (no == 8)
                    {
                        layer = getLayer(dxfs2);
                        d.Layer = layer.No;
                        if (d.Color == System.Drawing.Color.Blue) d.Color = layer.Color;
                        if (d.Line == 0) d.Line = layer.Line;
                        d.ColorNo = ClassCad.getColorNo(d.Color);
                    }
                    else if (no == 6)
                    {
                        d.Line = lineSet(dxfs2);
                        d.LayerMode = false;
                    }
                    else if (no == 62)
                    {
                        d.Color = colorSet(dxfs2);
                        d.ColorNo = ClassCad.getColorNo(d.Color);
                        d.LayerMode = false;
                    }
                    else if (no == 10) d.Cx = Convert.ToDouble(dxfs2, CultureInfo.InvariantCulture);
                    else if (no == 20) d.Cy = Convert.ToDouble(dxfs2, CultureInfo.InvariantCulture);
                }
                DxfDat.Add(d);
            }
            catch
            {
            }
        }

// BLOCKデータ内の POINTデータ
        void subPoint_B(int n)
        {
            DxfDataRecord d = new DxfDataRecord("", 5);
            DxfLayerRecord layer;
            int no=0;
            try
            {
                string s1;
                for (int i = n; i < blockData.Count; i += 2)
                {
                    no = Convert.ToInt32(blockData[i]);
                    s1 = blockData[i + 1];
                    if (no == 0) break;
                    else if (no == 8)
                    {
                        layer = getLayer(s1);
                        d.Layer = layer.No;
                        if (d.Color == System.Drawing.Color.Blue) d.Color = layer.Color;
                        if (d.Line == 0) d.Line = layer.Line;
                        d.ColorNo = ClassCad.getColorNo(d.Color);
                    }
                    else if (no == 6)
                    {
                        d.Line = lineSet(s1);
                        d.LayerMode = false;
                    }
                    else if (no == 62)
                    {
                        d.Color = colorSet(s1);
                        d.ColorNo = ClassCad.getColorNo(d.Color);
                        d.LayerMode = false;
                    }
                    else if (no == 10) d.Cx = Convert.ToDouble(s1, CultureInfo.InvariantCulture);
                    else if (no == 20) d.Cy = Convert.ToDouble(s1, CultureInfo.InvariantCulture);
                }
                dxfBlockAdd(d);
            }
            catch
            {
            }
        }

// DXFファイルの CIRCLE取得
        void subCircle(StreamReader sr)
        {
            DxfDataRecord d = new DxfDataRecord("", 4);
            DxfLayerRecord layer;
            int no=0;
            try
            {
                dxfs1 = "-1";
                while (Convert.ToInt32(dxfs1) != 0)
                {
                    dxfs1 = sr.ReadLine();
                    dxfs2 = sr.ReadLine();
                    no = Convert.ToInt32(dxfs1);
                    if (no == 8)
                    {
                        layer = getLayer(dxfs2);
                        d.Layer = layer.No;
                        if (d.Color == System.Drawing.Color.Blue) d.Color = layer.Color;
                        if (d.Line == 0) d.Line = layer.Line;
                        d.ColorNo = ClassCad.getColorNo(d.Color);
                    }
                    else if (no == 6)
                    {
                        d.Line = lineSet(dxfs2);
                        d.LayerMode = false;
                    }
                    else if (no == 62)
                    {
                        d.Color = colorSet(dxfs2);
                        d.ColorNo = ClassCad.getColorNo(d.Color);
                        d.LayerMode = false;
                    }
                    else if (no == 10) d.Cx = Convert.ToDouble(dxfs2, CultureInfo.InvariantCulture);
                    else if (no == 20) d.Cy = Convert.ToDouble(dxfs2, CultureInfo.InvariantCulture);
                    else if (no == 40) d.R = Convert.ToDouble(dxfs2, CultureInfo.InvariantCulture);
                }
                if (d.R > ClassCall.eps)
                {
                    DxfDat.Add(d);
                }
            }
            catch
            {
            }
        }

// BLOCKデータ内の CIRCLEデータ
        void subCircle_B(int n)
        {
            DxfDataRecord d = new DxfDataRecord("", 4);
            DxfLayerRecord layer;
            int no=0;
            try
            {
                string s1;
                for (int i = n; i < blockData.Count; i += 2)
                {
                    no = Convert.ToInt32(blockData[i]);
                    s1 = blockData[i + 1];
                    if (no == 0) break;
                    else if (no == 8)
                    {
                        layer = getLayer(s1);
                        d.Layer = layer.No;
                        if (d.Color == System.Drawing.Color.Blue) d.Color = layer.Color;
                        if (d.Line == 0) d.Line = layer.Line;
                        d.ColorNo = ClassCad.getColorNo(d.Color);
                    }
                    else if (no == 6)
                    {
                        d.Line = lineSet(s1);
                        d.LayerMode = false;
                    }
                    else if (no == 62)
                    {
                        d.Color = colorSet(s1);
                        d.ColorNo = ClassCad.getColorNo(d.Color);
                        d.LayerMode = false;
                    }
                    else if (no == 10) d.Cx = Convert.ToDouble(s1, CultureInfo.InvariantCulture);
                    else if (no == 20) d.Cy = Convert.ToDouble(s1, CultureInfo.InvariantCulture);
                    else if (no == 40) d.R = Convert.ToDouble(s1, CultureInfo.InvariantCulture);
                }
                if (d.R > ClassCall.eps) dxfBlockAdd(d);
            }
            catch
            {
            }
        }

// 色変換取得
        Color colorSet(string str)
        {
            switch (ClassCall.strToIntDef(str, 0))
            {
                case 1: return Color.Red;
                case 2: return Color.Yellow;
                case 3: return Color.Lime;
                case 4: return Color.Aqua;
                case 5: return Color.Blue;
                case 6: return Color.Fuchsia;
                case 7: return Color.White;
                case 8: return Color.Black;
                case 9: return Color.Maroon;
                case 10: return Color.Olive;
                case 11: return Color.Green;
                case 12: return Color.SkyBlue;
                case 13: return Color.Navy;
                case 14: return Color.Purple;
                case 15: return Color.Gray;
                default: return Color.Black;
            }
        }

// 線種変換取得
        byte lineSet(string str)
        {
            if (str == "DASHED" || str == "HIDDEN" || str == "DASHEDX2" || str == "HIDDENX2") return 2;
            else if (str == "DASHED2" || str == "HIDDEN2" || str == "DOT" || str == "DOT2" || str == "DOTX2") return 3;
            else if (str == "CENTER" || str == "CENTER2" || str == "CENTERX2") return 4;
            else if (str == "PHANTOM" || str == "PHANTOM2" || str == "PHANTOMX2") return 5;
            return 1;
        }

// レイヤーコントロール取得
        DxfLayerRecord getLayer(string str)
        {
            foreach (DxfLayerRecord layer in dxflayer)
            {
                if (layer.Name == str) return (layer);
            }
            if (dxflayer.Count == 0) dxflayer.Add(new DxfLayerRecord(0, str, 0, System.Drawing.Color.Black));
            return ((DxfLayerRecord)dxflayer[0]);
        }

// DXFファイルの BLOCKの挿入
        void subInsert(StreamReader sr)
        {
            string blockName = "";
            int n = 0;
            string str = "-1";
            double cx = 0.0, cy = 0.0, byx = 1, byy = 1, q = 0;
            nestCount = 0;
            blockNest.Clear();
            // Codes go into the local str, so dxfs1 keeps the "0" from the INSERT header while
            // dxfs2 ends up holding the next entity's name. The ENTITIES loop uses both to
            // dispatch the next entity.
            while (Convert.ToInt32(str) != 0)
            {
                str = sr.ReadLine();
                dxfs2 = sr.ReadLine();
                n = Convert.ToInt32(str);
                if (n == 2) blockName = dxfs2;
                else if (n == 10) cx = Convert.ToDouble(dxfs2, CultureInfo.InvariantCulture);
                else if (n == 20) cy = Convert.ToDouble(dxfs2, CultureInfo.InvariantCulture);
                else if (n == 41) byx = Convert.ToDouble(dxfs2, CultureInfo.InvariantCulture);
                else if (n == 42) byy = Convert.ToDouble(dxfs2, CultureInfo.InvariantCulture);
                else if (n == 50) q = Convert.ToDouble(dxfs2, CultureInfo.InvariantCulture);
            }
            // Each top-level insert takes the next group number from the polylines' counter, so
            // its group is shared with no polyline and no other insert.
            blockGrp = ++fgrpMax;
            blockNest.Add(new BlockRecord(blockName, cx, cy, byx, byy, q));
            subBlockAdd(false);
        }

// BLOCKデータ内の BLOCKを挿入
        void subInsert_B(int n)
        {
            string blockName = "";
            int num = 0;
            string str;
            double cx = 0.0, cy = 0.0, byx = 1, byy = 1, q = 0;
            for (int i = n; i < blockData.Count; i += 2)
            {
                num = Convert.ToInt32(blockData[i]);
                str = blockData[i + 1];
                if (num == 0) break;
                else if (num == 2) blockName = str;
                else if (num == 10) cx = Convert.ToDouble(str, CultureInfo.InvariantCulture);
                else if (num == 20) cy = Convert.ToDouble(str, CultureInfo.InvariantCulture);
                else if (num == 41) byx = Convert.ToDouble(str, CultureInfo.InvariantCulture);
                else if (num == 42) byy = Convert.ToDouble(str, CultureInfo.InvariantCulture);
                else if (num == 50) q = Convert.ToDouble(str, CultureInfo.InvariantCulture);
            }
            nestCount++;
            blockNest.Add(new BlockRecord(blockName, cx, cy, byx, byy, q));
        }

// BLOCKデータのPLOT
        void subBlockAdd(Boolean dimensionMode)
        {
            string str;
            int no = 0;
            int n = 0;
            bool flag;
            // For example, say block A holds a line and an insert of B. The pass over A adds the
            // line, saves A's position and pushes B. The next pass adds B's entities and pops B at
            // its ENDBLK. The pass after that resumes A and pops it at A's ENDBLK, leaving
            // nestCount at -1 and ending the loop.
            do
            {
                BlockRecord br = (BlockRecord)blockNest[nestCount];
                // First visit: searches blockData for a "0 / BLOCK" entry whose code 2 value is
                // the name. n becomes the index just past that name pair. If no entry matches, n
                // stays at blockData.Count, and the loop ends without adding anything.
                if (br.Count == 0)
                {
                    n = blockData.Count;
                    flag = false;
                    for (int i = 0; i < blockData.Count; i += 2)
                    {
                        no = Convert.ToInt32(blockData[i]);
                        str = blockData[i + 1];
                        if (no == 0)
                        {
                            // flag limits the name test to pairs after a BLOCK header, so a code 2
                            // inside another entry, such as the block name in a nested INSERT, is
                            // not taken as this block's name.
                            if (str == "BLOCK") flag = true; else flag = false;
                        }
                        if (flag == true)
                        {
                            if (no == 2 && str == br.Name)
                            {
                                n = i + 2;
                                break;
                            }
                        }
                    }
                }
                else n = br.Count;
                // Pairs that are not entity headers are skipped here. Each reader reads its own
                // entity's pairs, starting at i + 2.
                for (int i = n; i < blockData.Count; i += 2)
                {
                    no = Convert.ToInt32(blockData[i]);
                    str = blockData[i + 1];
                    // ENDBLK finishes this level. Removing the last element removes the record at
                    // nestCount, and the next pass resumes the parent at its saved Count.
                    if (no == 0 && str == "ENDBLK")
                    {
                        nestCount--;
                        blockNest.RemoveAt(blockNest.Count - 1);
                        break;
                    }
                    else if (no == 0 && str == "INSERT")
                    {
                        // The parent resumes at i + 2, just past the "0 / INSERT" pair. The nested
                        // insert's own pairs that follow have nonzero codes, so they are skipped
                        // on resume. The record is stored back into blockNest so the saved
                        // position is there when the parent resumes.
                        br.Count = i + 2;
                        blockNest[nestCount] = br;
                        subInsert_B(br.Count);
                        break;
                    }
                    else if (no == 0 && str == "LINE")
                        subLine_B(i + 2);
                    else if (no == 0 && str == "ELLIPSE")
                        subEllipse_B(i + 2);
                    else if (no == 0 && str == "ARC")
                        subArc_B(i + 2);
                    else if (no == 0 && str == "POLYLINE")
                        subPolyLine_B(i + 2);
                    else if (no == 0 && str == "LWPOLYLINE")
                        subLwpolyline_B(i + 2);
                    else if (no == 0 && str == "POINT" && dimensionMode == false) 
                        subPoint_B(i + 2);
                    else if (no == 0 && str == "CIRCLE")
                        subCircle_B(i + 2);
                }
            } while (nestCount >= 0 && n != blockData.Count);
        }

// 取り出したBLOCKデータ１データ追加
        void dxfBlockAdd(DxfDataRecord d)
        {
            T2Ddata t;
            BlockRecord br;
            for (int k = nestCount; k >= 0; k--)
            {
                br = (BlockRecord)blockNest[k];
                // Records other than Patern 2, 4 and 5 have both ends scaled, moved and rotated.
                // For example, ends (1, 0) and (2, 0) with scale 2 and insertion point (10, 5)
                // become (12, 5) and (14, 5) before any rotation.
                if (d.Patern != 2 && d.Patern != 4 && d.Patern != 5)
                {
                    d.Xs = d.Xs * br.Byx + br.Cx; d.Xe = d.Xe * br.Byx + br.Cx;
                    d.Ys = d.Ys * br.Byy + br.Cy; d.Ye = d.Ye * br.Byy + br.Cy;
                    // Patern 6 records also treat Cx/Cy and Qs/Qp as point pairs and transform
                    // them the same way.
                    if (d.Patern == 6)
                    {
                        d.Cx = d.Cx * br.Byx + br.Cx; d.Qs = d.Qs * br.Byx + br.Cx;
                        d.Cy = d.Cy * br.Byy + br.Cy; d.Qp = d.Qp * br.Byy + br.Cy;
                    }
                    if (br.Q != 0)
                    {
                        t = ClassCall.rotertion(d.Xs, d.Ys, br.Cx, br.Cy, br.Q);
                        d.Xs = t.x; d.Ys = t.y;
                        t = ClassCall.rotertion(d.Xe, d.Ye, br.Cx, br.Cy, br.Q);
                        d.Xe = t.x;
                        d.Ye = t.y;
                        if (d.Patern == 6)
                        {
                            t = ClassCall.rotertion(d.Cx, d.Cy, br.Cx, br.Cy, br.Q);
                            d.Cx = t.x;
                            d.Cy = t.y;
                            t = ClassCall.rotertion(d.Qs, d.Qp, br.Cx, br.Cy, br.Q);
                            d.Qs = t.x;
                            d.Qp = t.y;
                        }
                    }
                }
                // Every record except Patern 1 has its center moved. Radii of Patern 2, 3 and 4
                // scale by |Byx| only, so a scale that differs in x and y still gives a single
                // radius. Patern 2 records also scale Xs and Xe by |Byx|.
                if (d.Patern != 1)
                {
                    d.Cx = d.Cx * br.Byx + br.Cx; d.Cy = d.Cy * br.Byy + br.Cy;
                    if (d.Patern == 2 || d.Patern == 3 || d.Patern == 4) d.R = d.R * Math.Abs(br.Byx);
                    if (d.Patern == 2) { d.Xs = d.Xs * Math.Abs(br.Byx); d.Xe = d.Xe * Math.Abs(br.Byx); }
                    if (br.Q != 0)
                    {
                        t = ClassCall.rotertion(d.Cx, d.Cy, br.Cx, br.Cy, br.Q);
                        d.Cx = t.x;
                        d.Cy = t.y;
                    }
                }
                // Rotation also changes stored angles: Patern 2 adds Q converted by degToRad to
                // Qp, and Patern 3 adds Q to Qs without conversion.
                if (d.Patern == 2 && br.Q != 0)
                {
                    d.Qp = d.Qp + ClassCall.degToRad(br.Q);
                }
                if (d.Patern == 3 && br.Q != 0)
                {
                    d.Qs = d.Qs + br.Q;
                }
                // For Patern 16, 17, 18 and 26, the insertion point is added to R and Qs.
                if (d.Patern == 16 || d.Patern == 17 || d.Patern == 18 || d.Patern == 26)
                {
                    d.R = d.R + br.Cx; d.Qs = d.Qs + br.Cy;
                } 
            }
            // Every record from a block gets the insert's group, so one top-level insert forms one
            // group. This replaces the number that the block polyline readers took.
            d.Grp = blockGrp;
            DxfDat.Add(d);
        }

// 取り出したBLOCKデータ１データ追加
        void dxfBlockAdd_dim(DxfDataRecord d)
        {
            T2Ddata t;
            BlockRecord br;
            for (int k = nestCount; k >= 0; k-- )
            {
                br = (BlockRecord)blockNest[k];
                if (d.Patern != 2 && d.Patern != 4 && d.Patern != 5)
                {
                    d.Xs = d.Xs * br.Byx + br.Cx; d.Xe = d.Xe * br.Byx + br.Cx;
                    d.Ys = d.Ys * br.Byy + br.Cy; d.Ye = d.Ye * br.Byy + br.Cy;
                    if (br.Q != 0)
                    {
                        t = ClassCall.rotertion(d.Xs, d.Ys, br.Cx, br.Cy, br.Q);
                        d.Xs = t.x; d.Ys = t.y;
                        t = ClassCall.rotertion(d.Xe, d.Ye, br.Cx, br.Cy, br.Q);
                        d.Xe = t.x;
                        d.Ye = t.y;
                    }
                }
                if (d.Patern != 1)
                {
                    d.Cx = d.Cx * br.Byx + br.Cx; d.Cy = d.Cy * br.Byy + br.Cy;
                    if (br.Q != 0)
                    {
                        t = ClassCall.rotertion(d.Cx, d.Cy, br.Cx, br.Cy, br.Q);
                        d.Cx = t.x;
                        d.Cy = t.y;
                    }
                }
                if (d.Patern == 16 || d.Patern == 17 || d.Patern == 18 || d.Patern == 26)
                {
                    d.R = d.R + br.Cx; d.Qs = d.Qs + br.Cy;
                }
            }
            if(d.Patern!=5) DxfDat.Add(d);
        }
    }
}
