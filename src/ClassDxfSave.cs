/*
 * Writes the shapes in Form1.CadData to a text DXF file as pairs of lines, a group code followed
 * by its value. FileSaveDxf opens the file and calls header, tables and entities in that order.
 * The order matters because each of these writes one complete section, and entities also writes
 * the closing EOF marker. tables defines the linetypes and the one layer that entity records refer
 * to, and every entity and dimension colour is reduced by Get16Color to an index from 1 to 8.
 * Records whose Patern is 1, 2 or 3 become a LINE or an ARC; other records are not written.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

namespace LaserDraw {
    public class ClassDxfSave {
        /// <summary>
        /// Picks the nearest of eight reference colours by comparing packed integers, not separate
        /// channels. ToOle packs a colour as R + G*256 + B*65536, so the distance is dominated by
        /// the blue byte, then green, then red. The result is the slot number 1..8 of the smallest
        /// distance. On a tie the later slot wins, because the Min test also succeeds on equality.
        /// Example: Color.Black packs to 0, sa[8] is 0, so 8 is returned; R=255, G=0, B=0 packs to
        /// 255, sa[1] is 0, so 1 is returned.
        /// </summary>
        private byte Get16Color(System.Drawing.Color colorValue) {
            byte r;
            int setc = System.Drawing.ColorTranslator.ToOle(colorValue); //RGB値を数値化
            // Slot 0 is left unused so that each slot number equals the value handed back to the
            // caller.
            int[] sa = new int[1 + 8];
            sa[1] = System.Math.Abs(255 - setc); //赤
            sa[2] = System.Math.Abs(65535 - setc); //黄
            sa[3] = System.Math.Abs(65280 - setc); //緑
            sa[4] = System.Math.Abs(16776960 - setc); // シアン
            sa[5] = System.Math.Abs(16711680 - setc); //青
            sa[6] = System.Math.Abs(16711935 - setc); //マゼンタ
            sa[7] = System.Math.Abs(16777215 - setc); //白
            sa[8] = System.Math.Abs(0 - setc); //黒
            // Starts from red in slot 1 and scans slots 2 to 8, keeping the slot with the smallest
            // distance seen so far.
            int data = 1;
            for (r = 2; r <= 8; r++) {
                if (System.Math.Min(sa[data], sa[r]) == sa[r]) data = r;
            }
            return (byte)data;
        }

        string GetRayarName(MojiCadRecord d) {
            return "";
        }
        double Q_Set(double Q) {
            //角度を九十度傾ける処理
            Q = Q * 180 / Math.PI;
            if (Q > 95 && Q < 180)
                Q += 180;
            else if (Q >= 180 && Q <= 270)
                Q -= 180;
            else if (Q > 360)
                Q -= 360;
            if (Math.Abs(Q - 360) < 0.00001) Q = 0;
            return Q;
        }
        /// <summary>
        /// Writes the HEADER section. It sets the colours for dimension lines, extension lines and
        /// dimension text, plus the angle unit, gap, arrow size and text size. Each variable is a
        /// group 9 name followed by a group 70 integer value or a group 40 real value.
        /// </summary>
        void header(StreamWriter tFile) //HEDDERファイルを出力
        {
            tFile.WriteLine("  0");
            tFile.WriteLine("SECTION");
            tFile.WriteLine("  2");
            tFile.WriteLine("HEADER");

            tFile.WriteLine("  9");
            tFile.WriteLine("$DIMCLRD");
            tFile.WriteLine(" 70");
            // Get16Color(Color.Black) returns 8, so all three dimension colour variables are
            // written as 8.
            tFile.WriteLine((int)Get16Color(Color.Black));

            tFile.WriteLine("  9");
            tFile.WriteLine("$DIMCLRE");
            tFile.WriteLine(" 70");
            tFile.WriteLine((int)Get16Color(Color.Black));

            tFile.WriteLine("  9");
            tFile.WriteLine("$DIMCLRT");
            tFile.WriteLine(" 70");
            tFile.WriteLine((int)Get16Color(Color.Black));

            tFile.WriteLine("  9");
            tFile.WriteLine("$DIMAUNIT");
            tFile.WriteLine(" 70");
            tFile.WriteLine("  0"); //角度単位10進
            tFile.WriteLine("  9");
            tFile.WriteLine("$DIMGAP");
            tFile.WriteLine(" 40");
            tFile.WriteLine("  0"); //寸法線とﾃｷｽﾄの隙間

            tFile.WriteLine("  9");
            tFile.WriteLine("$DIMASZ");
            tFile.WriteLine(" 40");
            tFile.WriteLine("  0"); //矢印のｻｲｽﾞ

            tFile.WriteLine("  9");
            tFile.WriteLine("$DIMTXT");
            tFile.WriteLine(" 40");
            tFile.WriteLine("  0"); //ﾃｷｽﾄのｻｲｽﾞ単位

            // Closes HEADER; the next section must open with its own 0/SECTION pair, which tables
            // writes.
            tFile.WriteLine("  0");
            tFile.WriteLine("ENDSEC");
        }

        /// <summary>
        /// Writes the TABLES section: an LTYPE table with seven linetype records and a LAYER table
        /// with one layer. The handles written under group 5 are hexadecimal strings, such as 2D
        /// and 2E, and must stay distinct from one another if records are added.
        /// </summary>
        void tables(StreamWriter tFile, bool patFlag) { //TABLESファイルを出力
            tFile.WriteLine("  0");
            tFile.WriteLine("SECTION");
            tFile.WriteLine("  2");
            tFile.WriteLine("TABLES");
            //線種
            tFile.WriteLine("  0");
            // Opens the linetype table. Its group 70 value of 7 matches the seven LTYPE records
            // that follow, so adding or removing a record means changing that count.
            tFile.WriteLine("TABLE");
            tFile.WriteLine("  2");
            tFile.WriteLine("LTYPE");
            tFile.WriteLine("  5");
            tFile.WriteLine("5");    //オブジェクトハンドル
            tFile.WriteLine("100");
            tFile.WriteLine("AcDbSymbolTable");
            tFile.WriteLine(" 70");
            tFile.WriteLine("     7");
            //実線
            tFile.WriteLine("  0");
            // Each linetype record gives, in order: its name (2), flags (70), description (3), and
            // the alignment code 72, which is always 65, the letter A. Then come the dash count
            // (73) and the total pattern length (40), followed by one group 49 per dash. BYBLOCK,
            // BYLAYER and CONTINUOUS have no dashes, so their count is 0 and their length is 0.0.
            tFile.WriteLine("LTYPE");
            tFile.WriteLine("  5");
            tFile.WriteLine("12");  //オブジェクトハンドル
            tFile.WriteLine("100");
            tFile.WriteLine("AcDbSymbolTableRecord");
            tFile.WriteLine("100");
            tFile.WriteLine("AcDbLinetypeTableRecord");
            tFile.WriteLine("  2");
            tFile.WriteLine("BYBLOCK"); //実線名
            tFile.WriteLine(" 70");
            tFile.WriteLine("     0");
            tFile.WriteLine("  3");
            tFile.WriteLine("");
            tFile.WriteLine(" 72");
            tFile.WriteLine("    65");
            tFile.WriteLine(" 73");
            tFile.WriteLine("     0");
            tFile.WriteLine(" 40");
            tFile.WriteLine("0.0");
            //実線
            tFile.WriteLine("  0");
            tFile.WriteLine("LTYPE");
            tFile.WriteLine("  5");
            tFile.WriteLine("13");  //オブジェクトハンドル
            tFile.WriteLine("100");
            tFile.WriteLine("AcDbSymbolTableRecord");
            tFile.WriteLine("100");
            tFile.WriteLine("AcDbLinetypeTableRecord");
            tFile.WriteLine("  2");
            tFile.WriteLine("BYLAYER"); //実線名
            tFile.WriteLine(" 70");
            tFile.WriteLine("     0");
            tFile.WriteLine("  3");
            tFile.WriteLine("");
            tFile.WriteLine(" 72");
            tFile.WriteLine("    65");
            tFile.WriteLine(" 73");
            tFile.WriteLine("     0");
            tFile.WriteLine(" 40");
            tFile.WriteLine("0.0");
            //実線
            tFile.WriteLine("  0");
            tFile.WriteLine("LTYPE");
            tFile.WriteLine("  5");
            tFile.WriteLine("14");  //オブジェクトハンドル
            tFile.WriteLine("100");
            tFile.WriteLine("AcDbSymbolTableRecord");
            tFile.WriteLine("100");
            tFile.WriteLine("AcDbLinetypeTableRecord");
            tFile.WriteLine("  2");
            tFile.WriteLine("CONTINUOUS"); //実線名
            tFile.WriteLine(" 70");
            tFile.WriteLine("     0");
            tFile.WriteLine("  3");
            tFile.WriteLine("Solid line");
            tFile.WriteLine(" 72");
            tFile.WriteLine("    65");
            tFile.WriteLine(" 73");
            tFile.WriteLine("     0");
            tFile.WriteLine(" 40");
            tFile.WriteLine("0.0");
            //一点鎖線
            tFile.WriteLine("  0");
            // Group 40 is the sum of the absolute dash lengths: 19.05 + 3.175 + 3.175 + 3.175 =
            // 28.575. If a group 49 value or the group 73 count changes, group 40 must be updated
            // to match.
            tFile.WriteLine("LTYPE");
            tFile.WriteLine("  5");
            tFile.WriteLine("22");  //オブジェクトハンドル
            tFile.WriteLine("100");
            tFile.WriteLine("AcDbSymbolTableRecord");
            tFile.WriteLine("100");
            tFile.WriteLine("AcDbLinetypeTableRecord");
            tFile.WriteLine("  2");
            tFile.WriteLine("CENTER2"); //一点鎖線名
            tFile.WriteLine(" 70");
            tFile.WriteLine("     0");
            tFile.WriteLine("  3");
            tFile.WriteLine("Center (.5x) ___ _ ___ _ ___ _ ___ _ ___ _ ___");
            tFile.WriteLine(" 72");
            tFile.WriteLine("    65");
            tFile.WriteLine(" 73");
            tFile.WriteLine("     4"); //4つの値
            tFile.WriteLine(" 40");
            tFile.WriteLine("28.575"); //パターンのサイズ（正の数は実線、負の数は空白）
            tFile.WriteLine(" 49");
            tFile.WriteLine("19.05");
            tFile.WriteLine(" 49");
            tFile.WriteLine("-3.175");
            tFile.WriteLine(" 49");
            tFile.WriteLine("3.175");
            tFile.WriteLine(" 49");
            tFile.WriteLine("-3.175");
            //二点鎖線
            tFile.WriteLine("  0");
            // Six dashes, 15.875 plus five of 3.175, give the 31.75 written in group 40.
            tFile.WriteLine("LTYPE");
            tFile.WriteLine("  5");
            tFile.WriteLine("26");  //オブジェクトハンドル
            tFile.WriteLine("100");
            tFile.WriteLine("AcDbSymbolTableRecord");
            tFile.WriteLine("100");
            tFile.WriteLine("AcDbLinetypeTableRecord");
            tFile.WriteLine("  2");
            tFile.WriteLine("PHANTOM2"); //二点鎖線名
            tFile.WriteLine(" 70");
            tFile.WriteLine("     0");
            tFile.WriteLine("  3");
            tFile.WriteLine("Phantom (.5x) ___ _ _ ___ _ _ ___ _ _ ___ _ _");
            tFile.WriteLine(" 72");
            tFile.WriteLine("    65");
            tFile.WriteLine(" 73");
            tFile.WriteLine("     6"); //6つの値
            tFile.WriteLine(" 40");
            tFile.WriteLine("31.75");
            tFile.WriteLine(" 49");
            tFile.WriteLine("15.875");
            tFile.WriteLine(" 49");
            tFile.WriteLine("-3.175");
            tFile.WriteLine(" 49");
            tFile.WriteLine("3.175");
            tFile.WriteLine(" 49");
            tFile.WriteLine("-3.175");
            tFile.WriteLine(" 49");
            tFile.WriteLine("3.175");
            tFile.WriteLine(" 49");
            tFile.WriteLine("-3.175");
            //細かい破線
            tFile.WriteLine("  0");
            // Two dashes, 6.35 + 3.175, give the 9.525 pattern length.
            tFile.WriteLine("LTYPE");
            tFile.WriteLine("  5");
            tFile.WriteLine("2D");  //オブジェクトハンドル
            tFile.WriteLine("100");
            tFile.WriteLine("AcDbSymbolTableRecord");
            tFile.WriteLine("100");
            tFile.WriteLine("AcDbLinetypeTableRecord");
            tFile.WriteLine("  2");
            tFile.WriteLine("DASHED2"); //細かい破線名
            tFile.WriteLine(" 70");
            tFile.WriteLine("     0");
            tFile.WriteLine("  3");
            tFile.WriteLine("Dashed (.5x) _ _ _ _ _ _ _ _ _ _ _ _ _ _ _ _ _");
            tFile.WriteLine(" 72");
            tFile.WriteLine("    65");
            tFile.WriteLine(" 73");
            tFile.WriteLine("     2"); //2つの値
            tFile.WriteLine(" 40");
            tFile.WriteLine("9.525"); //パターンのサイズ（正の数は実線、負の数は空白）
            tFile.WriteLine(" 49");
            tFile.WriteLine("6.35");
            tFile.WriteLine(" 49");
            tFile.WriteLine("-3.175");
            //破線
            tFile.WriteLine("  0");
            // Two dashes, 12.7 + 6.35, give 19.05. This is the last linetype, after which the
            // LTYPE table is closed.
            tFile.WriteLine("LTYPE");
            tFile.WriteLine("  5");
            tFile.WriteLine("2E");  //オブジェクトハンドル
            tFile.WriteLine("100");
            tFile.WriteLine("AcDbSymbolTableRecord");
            tFile.WriteLine("100");
            tFile.WriteLine("AcDbLinetypeTableRecord");
            tFile.WriteLine("  2");
            tFile.WriteLine("DASHED"); //破線名
            tFile.WriteLine(" 70");
            tFile.WriteLine("     0");
            tFile.WriteLine("  3");
            tFile.WriteLine("Dashed __ __ __ __ __ __ __ __ __ __ __ __ __ _");
            tFile.WriteLine(" 72");
            tFile.WriteLine("    65");
            tFile.WriteLine(" 73");
            tFile.WriteLine("     2"); //2つの値
            tFile.WriteLine(" 40");
            tFile.WriteLine("19.05"); //パターンのサイズ（正の数は実線、負の数は空白）
            tFile.WriteLine(" 49");
            tFile.WriteLine("12.7");
            tFile.WriteLine(" 49");
            tFile.WriteLine("-6.35");
            tFile.WriteLine("  0");
            tFile.WriteLine("ENDTAB");
            tFile.WriteLine("  0");
            // Opens the layer table; its group 70 value is the number of layer records that
            // follow, which is one.
            tFile.WriteLine("TABLE");
            tFile.WriteLine("  2");
            tFile.WriteLine("LAYER");
            tFile.WriteLine("100");
            tFile.WriteLine("AcDbSymbolTable");
            tFile.WriteLine(" 70");
            tFile.WriteLine("  1");    //以下に追加するレイヤーの数
            tFile.WriteLine("  0");
            tFile.WriteLine("LAYER");
            tFile.WriteLine("100");
            tFile.WriteLine("AcDbSymbolTableRecord");
            tFile.WriteLine("100");
            tFile.WriteLine("AcDbLayerTableRecord");
            tFile.WriteLine("  2");
            // Layer colour 7 and linetype CONTINUOUS are written directly rather than through
            // Get16Color. The linetype name must match a record in the LTYPE table above.
            tFile.WriteLine("LAYER-1"); //レイヤの名前
            tFile.WriteLine(" 70");
            tFile.WriteLine("  0");    //フラグ
            tFile.WriteLine(" 62");
            tFile.WriteLine(" 7");     //色番号思える
            tFile.WriteLine("  6");
            tFile.WriteLine("CONTINUOUS");    //線種
            tFile.WriteLine("  0");
            tFile.WriteLine("ENDTAB");
            // Closes TABLES; entities opens the next section.
            tFile.WriteLine("  0");
            tFile.WriteLine("ENDSEC");
        }
        /// <summary>
        /// Maps a record's RL value to one of three pen colours on ClassCad. A value of 2 gives
        /// PenColorR, 3 gives PenColorL, and any other value, including 0, falls back to PenColor0.
        /// </summary>
        Color chkColor(byte no) {
            if (no == 2) return ClassCad.PenColorR;
            if (no == 3) return ClassCad.PenColorL;
            return ClassCad.PenColor0;
        }
        /// <summary>
        /// Writes the ENTITIES section for the first SaveMax records of Form1.CadData, then ends
        /// the file with EOF, so this must be the last writer called. Each element is cast to
        /// MojiCadRecord; an element of another type throws InvalidCastException, which FileSaveDxf
        /// catches.
        /// </summary>
        void entities(StreamWriter tFile, bool patFlag, int SaveMax) { //ENTITIESファイルを出力
            tFile.WriteLine("  0");
            tFile.WriteLine("SECTION");
            tFile.WriteLine("  2");
            tFile.WriteLine("ENTITIES");

            MojiCadRecord md;
            string SenName = "";    //線種
            for (int ii = 0; ii < SaveMax; ii++) {
                md = (MojiCadRecord)Form1.CadData[ii];
                // Reset to CONTINUOUS for every record. The name must be one of the linetypes that
                // tables wrote.
                SenName = "CONTINUOUS";
                // Patern 1 becomes a LINE from (Xs, Ys) to (Xe, Ye) at Z 0. Patern 2 and 3 become
                // ARCs, and any other Patern value writes nothing for that record.
                if (md.Patern == 1) { //直線
                    tFile.WriteLine("  0");
                    tFile.WriteLine("LINE");
                    tFile.WriteLine("100");
                    tFile.WriteLine("AcDbEntity");
                    tFile.WriteLine("  8");
                    tFile.WriteLine(this.GetRayarName(md));   //レイヤー名
                    tFile.WriteLine("  6"); //線種はここで
                    tFile.WriteLine(SenName); //線種
                    tFile.WriteLine(" 62");
                    // RL picks a pen colour, which is then reduced to the nearest of the eight
                    // reference slots; for example, a black pen is written as 8.
                    tFile.WriteLine((int)Get16Color(chkColor(md.RL))); //pnColor[0]
                    tFile.WriteLine("100");
                    tFile.WriteLine("AcDbLine");
                    tFile.WriteLine(" 10"); //始点X
                    // InvariantCulture keeps a point as the decimal separator. Under a
                    // comma-decimal locale the number would otherwise be written in a form DXF
                    // readers do not read as one value.
                    tFile.WriteLine(md.Xs.ToString(CultureInfo.InvariantCulture));
                    tFile.WriteLine(" 20"); //始点Y
                    tFile.WriteLine(md.Ys.ToString(CultureInfo.InvariantCulture));
                    tFile.WriteLine(" 30"); //始点Z
                    // Z is fixed at 0.0 because records carry only X and Y.
                    tFile.WriteLine("0.0");
                    tFile.WriteLine(" 11"); // 終点X
                    tFile.WriteLine(md.Xe.ToString(CultureInfo.InvariantCulture));
                    tFile.WriteLine(" 21"); // 終点Y
                    tFile.WriteLine(md.Ye.ToString(CultureInfo.InvariantCulture));
                    tFile.WriteLine(" 31"); // 終点Z
                    tFile.WriteLine("0.0");
                }
                // A DXF ARC runs counterclockwise from its start angle (50) to its end angle (51).
                // For Patern 2 the start angle is taken at the end point (Xe, Ye). The sweep is
                // measured from the end point to the start point, so the record's two points are
                // written in reverse order.
                if (md.Patern == 2)
                {//反時計回りの円弧
                    tFile.WriteLine("  0");
                    tFile.WriteLine("ARC");
                    tFile.WriteLine("100");
                    tFile.WriteLine("AcDbEntity");
                    tFile.WriteLine("  8");
                    tFile.WriteLine(this.GetRayarName(md));   //レイヤー名
                    tFile.WriteLine("  6"); //線種はここで
                    tFile.WriteLine(SenName); //線種
                    tFile.WriteLine(" 62");
                    tFile.WriteLine((int)Get16Color(chkColor(md.RL))); //pnColor[0]
                    tFile.WriteLine("100");
                    tFile.WriteLine("AcDbCircle");
                    tFile.WriteLine(" 10"); //円の中心点X
                    tFile.WriteLine(md.Cx.ToString(CultureInfo.InvariantCulture));
                    tFile.WriteLine(" 20"); //円の中心点Y
                    tFile.WriteLine(md.Cy.ToString(CultureInfo.InvariantCulture));
                    tFile.WriteLine(" 30"); //円の中心点Z
                    tFile.WriteLine("0.0");
                    tFile.WriteLine(" 40"); //円の半径
                    tFile.WriteLine(md.R.ToString(CultureInfo.InvariantCulture));
                    tFile.WriteLine("100");
                    tFile.WriteLine("AcDbArc");
                    tFile.WriteLine(" 50"); // start angle
                    double Q = ClassCall.angleCall_D(md.Xe, md.Ye, md.Cx, md.Cy);
                    tFile.WriteLine(Q.ToString(CultureInfo.InvariantCulture));
                    tFile.WriteLine(" 51"); // end angle
                    // The sweep is cast to float before it is added, so the end angle carries only
                    // float precision.
                    float T = (float)ClassCall.kakudo_d(md.Xe, md.Ye, md.Xs, md.Ys, md.Cx, md.Cy);
                    Q += T;
                    // A sum of 360 or more is brought back by one subtraction of 360: a start of
                    // 300 plus a sweep of 90 gives 390, which is written as 30. Because it
                    // subtracts only once, the result stays in range only while the sum is below
                    // 720.
                    if (Q >= 360) Q -= 360;
                    tFile.WriteLine(Q.ToString(CultureInfo.InvariantCulture));
                }else if (md.Patern == 3) { //時計回りの円弧
                    tFile.WriteLine("  0");
                    tFile.WriteLine("ARC");
                    tFile.WriteLine("100");
                    tFile.WriteLine("AcDbEntity");
                    tFile.WriteLine("  8");
                    tFile.WriteLine(this.GetRayarName(md));   //レイヤー名
                    tFile.WriteLine("  6"); //線種はここで
                    tFile.WriteLine(SenName); //線種
                    tFile.WriteLine(" 62");
                    tFile.WriteLine((int)Get16Color(chkColor(md.RL))); //pnColor[0]
                    tFile.WriteLine("100");
                    tFile.WriteLine("AcDbCircle");
                    tFile.WriteLine(" 10"); //円の中心点X
                    tFile.WriteLine(md.Cx.ToString(CultureInfo.InvariantCulture));
                    tFile.WriteLine(" 20"); //円の中心点Y
                    tFile.WriteLine(md.Cy.ToString(CultureInfo.InvariantCulture));
                    tFile.WriteLine(" 30"); //円の中心点Z
                    tFile.WriteLine("0.0");
                    tFile.WriteLine(" 40"); //円の半径
                    tFile.WriteLine(md.R.ToString(CultureInfo.InvariantCulture));
                    tFile.WriteLine("100");
                    tFile.WriteLine("AcDbArc");
                    tFile.WriteLine(" 50"); // start angle
                    double Q = ClassCall.angleCall_D(md.Xs, md.Ys, md.Cx, md.Cy);
                    tFile.WriteLine(Q.ToString(CultureInfo.InvariantCulture));
                    tFile.WriteLine(" 51"); // end angle
                    float T = (float)ClassCall.kakudo_d(md.Xs, md.Ys, md.Xe, md.Ye, md.Cx, md.Cy);
                    Q += T;
                    if (Q >= 360) Q -= 360;
                    tFile.WriteLine(Q.ToString(CultureInfo.InvariantCulture));
                }
            }
            // Closes ENTITIES and writes EOF, the final pair in the file.
            tFile.WriteLine("  0");
            tFile.WriteLine("ENDSEC");
            tFile.WriteLine("  0");
            tFile.WriteLine("EOF");
        }
        /// <summary>
        /// Saves the current drawing to fName, replacing any existing file. Returns true only when
        /// the file opened and all three sections were written. On any failure it shows a message
        /// box and returns false.
        /// </summary>
        internal bool FileSaveDxf(string fName, bool patFlag) {
            StreamWriter tFile;
            try {
                // Passing false for append truncates an existing file, and Encoding.Default writes
                // with the system's default encoding. Any exception while opening, such as a bad
                // path, denied access or a locked file, is reported as a failure to access the
                // save file.
                tFile = new StreamWriter(fName, false, System.Text.Encoding.Default); //ファイルのオープン
            } catch {
                MessageBox.Show("保存ファイルのアクセスに失敗しました");
                return false;
            }
            // The record count is read once here and passed to entities, which writes at most that
            // many records.
            int SaveMax = Form1.CadData.Count;
            try {
                // The order header, tables, entities is required: each writes one complete
                // section, and entities ends the file.
                this.header(tFile);
                this.tables(tFile, patFlag);
                this.entities(tFile, patFlag, SaveMax);
                tFile.Close();    //ファイルのクローズ
                return true;
            } catch {
                // Close flushes what was already buffered, so whatever was written before the
                // error stays in fName. The message then reports an error during writing.
                tFile.Close();    //ファイルのクローズ
                MessageBox.Show("ファイル書込み中にエラーが発生しました");
                return false;
            }
        }
    }
}
