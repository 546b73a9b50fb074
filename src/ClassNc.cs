/*
 * Turns CAD contours into NC motion records, and also parses G-code text into the same record
 * form. The setNcMojiData1 variants copy records in order with lead-in moves. The contour and
 * pocket generators split records into loops, offset them with ofsetRenzoku, clean the offsets
 * with listDatCut, listDatClossCut, listDatClossCut2 and listDatGrp, order them with setNextRoot
 * and append them to the shared static ncData through setNcDataAdd. Between depth passes,
 * Xpos/Ypos, chkOutline and endOutLines carry the current position, the crossing-check pieces and
 * the loops the next pass starts from. Patern 0 is a rapid, 1 a line, 2 or 3 an arc, and a Patern
 * 2 piece stores its travel start in Xe,Ye and its travel end in Xs,Ys.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Specialized;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.IO.Ports;

namespace LaserDraw
{	
	// カッター用NCデータクラス
	//
	class ClassNc
	{
		/// <summary>
		/// Output list of NcRecord values shared by every generator in this class; only
		/// setNcDataList clears it, so the setNcMojiData methods append to whatever it already
		/// holds.
		/// </summary>
		public static ArrayList ncData =
							new ArrayList();		// NCデータ
		/// <summary>
		/// When true, setNextRoot links consecutive pieces with a rapid (Patern 0) in every case;
		/// when false it uses a cutting line unless the link crosses a checked outline.
		/// </summary>
		public static bool UpPicFlag =
							true;					// 始点位置
		/// <summary>
		/// Total depth; the generators stop after the pass whose depth reaches -Zend.
		/// </summary>
		public static double Zend =
							0F;						// 製品の厚み
		/// <summary>
		/// Depth per pass; 0 gives a single pass at -Zend. Example: Zend 2.5 and Zpit 1 give passes
		/// at -1, -2 and -2.5.
		/// </summary>
		public static double Zpit =
							0F;						// ピッチ
		/// <summary>
		/// Offset amount for the first pass; ofsetRenzoku receives Dia plus the taper step directly
		/// as the offset distance.
		/// </summary>
		public static double Dia = 
							0.1;					// ワイヤー径
		/// <summary>
		/// Taper angle in degrees; its tangent times the depth step gives the extra sideways offset
		/// per pass, e.g. 45 degrees with Zpit 0.5 adds 0.5 per pass.
		/// </summary>
		public static double Teper =
							0F;						// テーパー角度
		/// <summary>
		/// Read only when comboBoxCutType index is 4; the XYPit offset loop in setNcMojiData24Sub
		/// then runs at most OfsetMax+1 times per pass.
		/// </summary>
		public static int OfsetMax =
							0;						// ポケットオフセット段数
		/// <summary>
		/// Chooses the offset side (ofsetRL is !UpCutFlag) and whether contours are reversed before
		/// offsetting; setNcMojiData2 resets it to false.
		/// </summary>
		public static bool UpCutFlag =
							false;					// 上方向製作フラグ	
		/// <summary>
		/// When true, the XYPit offsets and the raster fill are made at every depth pass; otherwise
		/// only at the final depth -Zend.
		/// </summary>
		public static bool FlatAddFlag =
							false;					// 平面加工フラグ	
		/// <summary>
		/// Passed to ofsetRenzoku as arcAdd; when false, a join whose first intersection attempt
		/// fails retries with the other intersection helper before arcs are inserted.
		/// </summary>
		public static bool ArcAddFlag =
							false;					// 切削時円弧移動を付加フラグ	
		/// <summary>
		/// Step between successive offsets and between raster rows; 0 disables the raster fill and
		/// limits the offset loop to one run.
		/// </summary>
		public static double XYPit;					// XYピッチ
		/// <summary>
		/// Filled by NcMojiDataOfset when stFlag is true, with the source outline pieces (Koutei
		/// 100) and their offset results; setNextRoot tests links against it, and setNcMojiData3
		/// strips the Koutei 100 entries to get the raster boundary.
		/// </summary>
		private ArrayList chkOutline =				// 外周方向確認用リスト
							new ArrayList();
		/// <summary>
		/// Loops from the latest NcMojiDataOfset call with stFlag true, indexed by Grp-1; the next
		/// depth pass in setNcMojiData24Sub offsets these, and null ends the passes.
		/// </summary>
		private ArrayList[] endOutLines;			// 最後に作成したオフセット外周
		/// <summary>
		/// Label text that setNcMojiData3 sets for the pocket cut.
		/// </summary>
		public static string Msg =
							"";						// カットタイプ説明
		/// <summary>
		/// lpTest multiplies it by eps, giving about 1e-7, and centerCall treats |r| within it of
		/// half the chord as a half circle.
		/// </summary>
		public static double epsNc =
							(double)0.001F;			// 直線と円弧切片を有効とする誤差
		/// <summary>
		/// Angle snap used by angleCall_R: results within eps0 of 0 or 2*PI become 0.
		/// </summary>
		public static double eps0 =
							(double)0.0000001F;
		/// <summary>
		/// Distance tolerance of chkEps and of the intersection helpers in this class; points
		/// closer than eps count as one.
		/// </summary>
		public static double eps =
							(double)0.0001F;

		/// <summary>
		/// Marks an address word that the current line did not contain; setAdress writes it into
		/// AdressF slots 0 to 8 before parsing, and setXYZIJKR tests against it.
		/// </summary>
		private const float ncdat0 = 9999999.0F;		// NCデータ無しを表す値

		/// <summary>
		/// Current tool end, read by setNextRoot for the next link and updated by setNcDataAdd; the
		/// generators first set 9999.9 so the first piece always gets a lead-in.
		/// </summary>
		private double Xpos=0F, Ypos=0F;

		/// <summary>
		/// Numeric values by address: X 0, Y 1, Z 2, R 3, I 4, J 5, K 6, F 7, and up to five G
		/// words in slots 10 to 14 in order of appearance.
		/// </summary>
		internal float[] AdressF = new float[16];   // ｱﾄﾞﾚｽのﾃﾞｰﾀ
		/// <summary>
		/// Text of slots 0 to 8 as written in the line.
		/// </summary>
		internal string[] AdressStr = new string[9];// ｱﾄﾞﾚｽのﾃﾞｰﾀ
		/// <summary>
		/// Integer words: H 0, D 1, S 4, T 5, M 6; setAdress resets slots 0 and 1 to 65535 and
		/// slots 2 to 6 to 0 before each line.
		/// </summary>
		internal ushort[] AdressI = new ushort[8];  // ｱﾄﾞﾚｽのﾃﾞｰﾀ
		internal int AdressO;						// ｱﾄﾞﾚｽのﾃﾞｰﾀ
		/// <summary>
		/// Set by setAdress when the M word is 30 or 2.
		/// </summary>
		internal bool pEnd;							// pToolEndフラグ
		/// <summary>
		/// Modal mode kept between lines: 90 takes X and Y as absolute, 91 adds them to the
		/// previous end.
		/// </summary>
		internal byte G90 = 90;                     // G90 or 91 Code
		/// <summary>
		/// Modal motion code 0 to 3, kept between lines until another G word changes it.
		/// </summary>
		internal byte G01 = 0;                      // G00 or 01 or 02 or 03 Code
		internal byte G01Next = 0;                  // G00 or 01 or 02 or 03 Code
		internal byte G17 = 17;                     // G17  & 1
		/// <summary>
		/// End point of the current line after absolute or incremental resolution.
		/// </summary>
		internal double oX;						// X終点
		internal double oY;						// Y終点
		internal double oXb;					// X前値
		internal double oYb;					// Y前値
		/// <summary>
		/// Arc centre, from I/J offsets or computed by centerCall from R.
		/// </summary>
		internal double cX;						// 中心点X
		internal double cY;						// 中心点Y		
		/// <summary>
		/// Radius, either the R word or the distance from the start to the I/J centre.
		/// </summary>
		internal double cR;                     // G02,G03時の半径
		/// <summary>
		/// Error text set by the parser; a non-empty value makes setNcDataList show it and stop.
		/// </summary>
		private string MyError = "";

	////////////////////////////////////////////////////////////////////////
	// Set Xpit From Xend
	////////////////////////////////////////////////////////////////////////
		public void setNcMojiData1B()
		{
			// Appends the WakuDat records (when comboBoxWaku index is above 0) and then every
			// CadData record to ncData in list order. Each piece is preceded by a lead-in: a rapid
			// (0) to its travel start when that is eps or more from the previous travel end,
			// otherwise a zero-length line (1) at that point. xOld starts at (0,0), so a first
			// piece starting at the origin gets the line record rather than a rapid.
			WakuRecord wr;
			MojiCadRecord mr1;
			double xOld = 0F, yOld = 0F;

			if (Form1.form1.comboBoxWaku.SelectedIndex > 0) 
			{
				for (int i = 0; i < ClassCad.WakuDat.Count; i++) 
				{
					wr = (WakuRecord)ClassCad.WakuDat[i];
					if (i == 0) 
					{
						// Only the first WakuDat record gets a lead-in; the following ones are
						// appended without checking that they join.
						if (!ClassCall.chkEps(xOld, yOld, wr.Xs, wr.Ys)) 
						{
							ncData.Add(new NcRecord(0, wr.Xs, wr.Ys, wr.Xs, wr.Ys, 0F, 0F, 0F));
						} 
						else ncData.Add(new NcRecord(1, wr.Xs, wr.Ys, wr.Xs, wr.Ys, 0F, 0F, 0F));
					}
					ncData.Add(new NcRecord(wr.Patern, wr.Xs, wr.Ys, wr.Xe, wr.Ye, wr.Cx, wr.Cy, wr.R));
					xOld = wr.Xe;
					yOld = wr.Ye;
				}
			}
			for (int i = 0; i < Form1.CadData.Count; i++) 
			{
				mr1 = (MojiCadRecord)Form1.CadData[i];
				// A Patern 2 arc is travelled from Xe,Ye to Xs,Ys, so its lead-in targets Xe,Ye
				// and Xs,Ys becomes the end for the next comparison.
				if (mr1.Patern == 2) 
				{//円弧の場合
					if (!ClassCall.chkEps(xOld, yOld, mr1.Xe, mr1.Ye)) ncData.Add(new NcRecord(0, mr1.Xe, mr1.Ye, mr1.Xe, mr1.Ye, 0F, 0F, 0F));
					else ncData.Add(new NcRecord(1, mr1.Xe, mr1.Ye, mr1.Xe, mr1.Ye, 0F, 0F, 0F));
					xOld = mr1.Xs;
					yOld = mr1.Ys;
				} 
				else 
				{//直線の場合
					if (!ClassCall.chkEps(xOld, yOld, mr1.Xs, mr1.Ys)) ncData.Add(new NcRecord(0, mr1.Xs, mr1.Ys, mr1.Xs, mr1.Ys, 0F, 0F, 0F));
					else ncData.Add(new NcRecord(1, mr1.Xs, mr1.Ys, mr1.Xs, mr1.Ys, 0F, 0F, 0F));
					xOld = mr1.Xe;
					yOld = mr1.Ye;
				}
				ncData.Add(new NcRecord(mr1.Patern, mr1.Xs, mr1.Ys, mr1.Xe, mr1.Ye, mr1.Cx, mr1.Cy, mr1.R));
			}
		}

	////////////////////////////////////////////////////////////////////////
	// Reduction Off
	////////////////////////////////////////////////////////////////////////
		public void setNcMojiData1(bool wakuFlag)
		{
			// Like setNcMojiData1B, but the WakuDat part depends on wakuFlag and only CadData
			// records with RL above 1 are kept; a lead-in is added only before a TopFlag record
			// that is not Patern 4, and other records are appended without one.
			WakuRecord wr;
			MojiCadRecord mr1;
			double xOld = 0F, yOld = 0F;
		
			if (wakuFlag) 
			{
				for (int i = 0; i < ClassCad.WakuDat.Count; i++) 
				{
					wr = (WakuRecord)ClassCad.WakuDat[i];
					if (i == 0) 
					{
						if (!ClassCall.chkEps(xOld, yOld, wr.Xs, wr.Ys)) 
						{
							ncData.Add(new NcRecord(0, wr.Xs, wr.Ys, wr.Xs, wr.Ys, 0F, 0F, 0F));
						} 
						else ncData.Add(new NcRecord(1, wr.Xs, wr.Ys, wr.Xs, wr.Ys, 0F, 0F, 0F));
					}
					ncData.Add(new NcRecord(wr.Patern, wr.Xs, wr.Ys, wr.Xe, wr.Ye, wr.Cx, wr.Cy, wr.R));
					xOld = wr.Xe;
					yOld = wr.Ye;
				}
			}
			for (int i = 0; i < Form1.CadData.Count; i++) 
			{
				mr1 = (MojiCadRecord)Form1.CadData[i];
				// Records with RL 0 or 1 are dropped here; every RL above 1 is kept.
				if (mr1.RL > 1) 
				{
					if (mr1.TopFlag && mr1.Patern != 4) 
					{ // トップならばの処理
						if (mr1.Patern == 2) 
						{//円弧の場合
							if (!ClassCall.chkEps(xOld, yOld, mr1.Xe, mr1.Ye)) ncData.Add(new NcRecord(0, mr1.Xe, mr1.Ye, mr1.Xe, mr1.Ye, 0F, 0F, 0F));
							else ncData.Add(new NcRecord(1, mr1.Xe, mr1.Ye, mr1.Xe, mr1.Ye, 0F, 0F, 0F));
							xOld = mr1.Xs;
							yOld = mr1.Ys;
						} 
						else 
						{//直線の場合
							if (!ClassCall.chkEps(xOld, yOld, mr1.Xs, mr1.Ys)) ncData.Add(new NcRecord(0, mr1.Xs, mr1.Ys, mr1.Xs, mr1.Ys, 0F, 0F, 0F));
							else ncData.Add(new NcRecord(1, mr1.Xs, mr1.Ys, mr1.Xs, mr1.Ys, 0F, 0F, 0F));
							// xOld changes only at TopFlag records, so the next contour's lead-in
							// is compared with the end of the previous TopFlag record.
							xOld = mr1.Xe;
							yOld = mr1.Ye;
						}
					}
					ncData.Add(new NcRecord(mr1.Patern, mr1.Xs, mr1.Ys, mr1.Xe, mr1.Ye, mr1.Cx, mr1.Cy, mr1.R));
				}
			}
		}

	////////////////////////////////////////////////////////////////////////
	// Set Xpit From Yend
	////////////////////////////////////////////////////////////////////////
		public void setNcMojiData2()
		{
			// Groups records into contours for each part (the same Grp and No). Each group is sent
			// to setNcMojiData24Sub once the next record starts another part, or at the end.
			// Records with RL 0 or 4 are skipped.
			MojiCadRecord mr1 = new MojiCadRecord();
			MojiCadRecord mr2 = new MojiCadRecord();
			ArrayList tempList = new ArrayList(); 			// 一時保存用
			ArrayList [] outLines;
			int listNo = 0, no = 0;
			uint grp = 0;
			// Cleared here, so contours keep their order and setNcMojiData24Sub offsets them with
			// ofsetRL true.
			UpCutFlag = false;
			for (int i = 0; i < Form1.CadData.Count; i++) 
			{
				mr1 = (MojiCadRecord)Form1.CadData[i];
				if (mr1.RL == 0 || mr1.RL == 4) continue; 		// 処理不要データ
				// A TopFlag record with pending records, or the last record, closes the current
				// contour.
				if ((mr1.TopFlag && tempList.Count > 0) || i==Form1.CadData.Count-1) 
				{				// データの切り替わり
					if (i == Form1.CadData.Count-1) 
					{			// 最後のデータの時の処理
						mr1.No = listNo;
						tempList.Add(mr1);
					}
					if ((i + 1) < Form1.CadData.Count) mr2 = (MojiCadRecord)Form1.CadData[i+1];
					// The next record is compared with the grp and no of the previous record; when
					// both still match, the new contour belongs to the same part and gets the next
					// list index instead of a flush.
					if ((i+1<Form1.CadData.Count)&&mr2.Grp==grp &&mr2.No==no) 
					{
						listNo++;
					} 
					else if (i==Form1.CadData.Count-1 || mr2.Grp!=grp || mr2.No!=no ) 
					{
						// listNo+1 lists are made because contour indices run from 0 to listNo.
						outLines = setOutLines(tempList,listNo+1);
						if (UpCutFlag) setRootNot(ref outLines, false);
						setNcMojiData24Sub(ref outLines, !UpCutFlag);
						tempList.Clear();
						listNo = 0;
					}
				}
				grp = mr1.Grp;
				no = mr1.No;
				// No on the record placed in tempList is overwritten with the contour index that
				// setOutLines uses as the bucket.
				mr1.No = listNo;
				tempList.Add(mr1);
			}
			// When the last record is RL 0 or 4 the flush at i == Count-1 never ran, so the
			// pending contours are processed here.
			if ((mr1.RL == 0 || mr1.RL == 4) && tempList.Count > 0) 
			{				// 最後のデータが処理不要データの時
				outLines = setOutLines(tempList,listNo+1);
				if (UpCutFlag) setRootNot(ref outLines, false);
				setNcMojiData24Sub(ref outLines, !UpCutFlag);
			}
		}
	
	////////////////////////////////////////////////////////////////////////
	// ポケットデータ作成
	////////////////////////////////////////////////////////////////////////
		public void setNcMojiData3(char XY)			
		{
			// Pocket generator: contour 0 is the machining boundary, contours whose TopFlag record
			// is followed by an RL 2 record become contours 1 to listNo, and the RL 3 contours
			// from getSimaLines are offset separately. Each depth pass offsets both sets, orders
			// and appends them, and on flat or final passes fills the area between them with rows
			// XYPit apart.
			WakuRecord wr;
			MojiCadRecord mr1, mr2 = new MojiCadRecord();
			ArrayList wakuLine = new ArrayList();
			ArrayList wakuLineReturn = new ArrayList();
			ArrayList wakuLineResult = new ArrayList();
			ArrayList workList = new ArrayList();
			ArrayList listFinal = new ArrayList();
			ListData ld1;
			// 加工枠作成
			if (Form1.selectMode == 'C' && Form1.WakuDat2.Count > 0) 
			{
				// In selectMode 'C' with WakuDat2 records the boundary comes from Form1.WakuDat2,
				// otherwise from ClassCad.WakuDat.
				for (int i = 0; i < Form1.WakuDat2.Count; i++) 
				{
					mr1 = (MojiCadRecord)Form1.WakuDat2[i];
					wakuLine.Add(new ListData(0, mr1.Patern, mr1.Xs, mr1.Ys, mr1.Xe, mr1.Ye, mr1.Cx, mr1.Cy, mr1.R));
				}
			} 
			else 
			{
				for (int i = 0; i < ClassCad.WakuDat.Count; i++) 
				{
					wr = (WakuRecord)ClassCad.WakuDat[i];
					wakuLine.Add(new ListData(0, wr.Patern, wr.Xs, wr.Ys, wr.Xe, wr.Ye, wr.Cx, wr.Cy, wr.R));
				}
			}
			// 外周ポケット作成
			int listNo = 0;
			bool pk = false;
			for (int i = 0; i < Form1.CadData.Count; i++) 
			{
				mr1 = (MojiCadRecord)Form1.CadData[i];
				if (mr1.RL == 0 || mr1.RL == 4) continue; 		// 処理不要データ
				// pk is decided at each TopFlag record from the next record's RL and holds for the
				// rest of that contour, so the TopFlag record itself is included.
				if (mr1.TopFlag) 
				{				// データの切り替わり
					if ((i + 1) < Form1.CadData.Count) mr2 = (MojiCadRecord)Form1.CadData[i+1];
					if ((i + 1) < Form1.CadData.Count && mr2.RL == 2) 
					{
						pk = true;
						listNo++;
					}
					else pk = false;
				}
				if (pk) 
				{
					wakuLine.Add(new ListData(listNo, mr1.Patern, mr1.Xs, mr1.Ys, mr1.Xe, mr1.Ye, mr1.Cx, mr1.Cy, mr1.R));
				}
			}
			// ポケット
			Msg = "外周ポケット";
			ArrayList [] outLines = setOutLines2(wakuLine,listNo+1);
			// Reversed only when UpCutFlag is false, the opposite of setNcMojiData2.
			if (!UpCutFlag) setRootNot(ref outLines, false);
			ArrayList [] outLines2 = getSimaLines();
			chkOutline.Clear();
			//-----
			ArrayList listDat = new ArrayList();
			Xpos = 9999.9;
			Ypos = 9999.9;
			double tempZ = 0;
			// Sideways step per pass is tan(Teper) * Zpit, or tan(Teper) * Zend when there is one
			// pass. Example: Teper 5 degrees gives a tangent of about 0.0875, so Zpit 1 adds about
			// 0.0875 per pass.
			double teparPitch = ClassCall.degToRad(Teper);
			teparPitch = Math.Tan(teparPitch);
			double offsetPitcch = teparPitch * Zpit;
			if (Zpit==0F && teparPitch>0F) offsetPitcch = teparPitch * Zend;
			double toolDia = Dia;
			int zCount = 1;								// Z回数
			double zIragsi=0F;							// Z回数上の足りない高さ
			if (Zpit>0F) 
			{//切込みありの場合
				// zCount is the whole number of steps and zIragsi the remainder: Zend 2.5 and Zpit
				// 1 give zCount 2 and zIragsi 0.5.
				zCount = (int) (Zend/Zpit);
				zIragsi = Zend % Zpit;
			}
			string msa;
			if (UpCutFlag) msa = "";
			else msa = "";
			bool ofsetRL = !UpCutFlag;
			// nX runs to zCount inclusive so the remainder pass fits in; the return at the end of
			// the body stops earlier once the depth reaches -Zend.
			for (int nX=0; nX<=zCount; nX++) 
			{
				if (Form1.Stop) return;
				Application.DoEvents();
				// Z軸
				if (nX==0) 
				{//中心を作る
					toolDia = Dia + offsetPitcch;
					if (Zpit>0) tempZ = -Zpit;
					else tempZ = -Zend;
				} 
				else if (nX<zCount) 
				{//ツールをオフセットしていく
					toolDia = offsetPitcch;
					tempZ = -Zpit * (nX+1);
				} 
				else if (nX==zCount && !ClassCall.chkEps(zIragsi)) 
				{//足りない部分作る
					// The remainder pass offsets only by the taper of the remaining depth, e.g.
					// tan(Teper) * 0.5 in the example above.
					toolDia = teparPitch * zIragsi;
					tempZ = -Zend;
				}
				// Without taper, toolDia is 0 after the first pass, so no new offsets are made and
				// listFinal from the previous pass is appended again.
				if (nX==0 || toolDia>0) 
				{//中心を作る
					listDat.Clear();
					workList.Clear();
					// stFlag true clears chkOutline and refills it with this outline and its
					// offsets.
					outLines = NcMojiDataOfset(outLines, ref listDat, ofsetRL, toolDia, msa,true);
					if (outLines!=null && (FlatAddFlag || tempZ==-Zend || offsetPitcch==0F)) 
					{
						// A further half-pitch offset runs on flat or final passes, or when there
						// is no taper step.
						outLines = NcMojiDataOfset(outLines, ref listDat, ofsetRL, XYPit/2F, msa, true);
					}
					// chkOutline is copied now because the island offset below clears it again.
					for (int i = 0; i < chkOutline.Count; i++) workList.Add(chkOutline[i]);
					if (toolDia>0) 
					{
						outLines2 = NcMojiDataOfset(outLines2, ref listDat, ofsetRL, toolDia, msa,true);
					}
					if (outLines2!=null && (FlatAddFlag || tempZ==-Zend || offsetPitcch==0F)) 
					{
						// Only listDat and chkOutline receive these pieces; the returned loops are
						// not kept.
						NcMojiDataOfset(outLines2, ref listDat, ofsetRL, XYPit/2F, msa, true);
					}
					if (Form1.Stop) return;
					for (int i = 0; i < chkOutline.Count; i++) workList.Add(chkOutline[i]);
					listFinal = setNextRoot(listDat, workList);
				}
				setNcDataAdd(listFinal, tempZ);
				if (nX==0 || toolDia>0) 
				{//中心を作る
					// The first offset boundary loop becomes the link path for raster rows,
					// together with a reversed copy that keeps its start element first.
					wakuLineReturn.Clear();
					wakuLineResult.Clear();
					if (outLines!=null) 
					{
						for (int i2=0; i2<outLines[0].Count; i2++) 
						{
							ld1 = (ListData) outLines[0][i2];
							wakuLineReturn.Add(ld1);
							wakuLineResult.Add(ld1);
						}
					}
					setRootNot(ref wakuLineReturn, true);
				}
				// 処理用ポケット次のデータ作成
				if (FlatAddFlag || tempZ == -Zend) 
				{
					// 外側ポケットの目標完成位置を作る
					int i3 = 0;
					// Koutei 100 marks the source outline pieces added by NcMojiDataOfset;
					// removing them leaves only offset pieces as row limits.
					do 
					{
						ld1 = (ListData)workList[i3];
						if (ld1.Koutei==100) workList.RemoveAt(i3);
						else i3++;
					} while (i3 < workList.Count);
					if (XY == 'X') setNcMojiData3SubX(workList, wakuLineReturn, wakuLineResult, tempZ);
					else if (XY == 'Y') setNcMojiData3SubY(workList, wakuLineReturn, wakuLineResult, tempZ);
				}
				// Ends after the pass at full depth.
				if (tempZ<=-Zend) return;
			}
		}

// 島ポケットデータの取得
// 
//////////////////////////////////////////////////////////////////////
		private ArrayList[] getSimaLines() 
		{
			// Collects each contour whose TopFlag record is followed by an RL 3 record and returns
			// them one per list. Each contour gets No 1 in its own setOutLines2 call, so index 0
			// of that call is empty and the contour lands at stP+1; with two islands the result
			// has three lists, list 0 empty and the islands in 1 and 2.
			int listNo = 0;
			bool pk = false;
			ArrayList wakuLine = new ArrayList();
			ArrayList [] outLines;
			ArrayList tempList = new ArrayList();
			MojiCadRecord mr1 =new MojiCadRecord();
			MojiCadRecord mr2 = new MojiCadRecord();
			ListData ld1; 
			int stP = 0;
			for (int i = 0; i < Form1.CadData.Count; i++) 
			{
				mr1 = (MojiCadRecord)Form1.CadData[i];
				if (mr1.RL == 0 || mr1.RL == 4) continue; 		// 処理不要データ
				if (mr1.TopFlag) 
				{					// トップならばの処理
					// A TopFlag record flushes the contour collected since the previous one before
					// pk is decided again.
					if (wakuLine.Count>0) 
					{	// ポケットデータ作る
						outLines = setOutLines2(wakuLine, listNo+1);		// データごとに分ける
						if (!UpCutFlag) setRootNot(ref outLines, false);
						for (int k=0; k<outLines.Length; k++) 
						{
							for (int h=0; h<outLines[k].Count; h++) 
							{
								ld1 = (ListData) outLines[k][h];
								// Koutei temporarily carries the final list index and is reset to
								// 0 when the piece is placed.
								ld1.Koutei = stP + k;
								tempList.Add(ld1);
							}
						}
						wakuLine.Clear();
						stP += listNo;
						listNo = 0;
					}
					if (i < (Form1.CadData.Count-1)) 
					{
						mr2 = (MojiCadRecord)Form1.CadData[i+1];
						if (mr2.RL==3) 
						{
							pk = true;
							listNo ++;
						} 
						else pk = false;
					}
				}
				// ワークデータ
				if (pk) 
				{
					wakuLine.Add(new ListData(listNo, mr1.Patern, mr1.Xs, mr1.Ys, mr1.Xe, mr1.Ye, mr1.Cx, mr1.Cy, mr1.R));
				}
			}
			if (wakuLine.Count>0) 
			{	// ポケットデータ作る
				outLines = setOutLines2(wakuLine, listNo+1);		// データごとに分ける
				if (!UpCutFlag) setRootNot(ref outLines, false);
				for (int k=0; k<outLines.Length; k++) 
				{
					for (int h=0; h<outLines[k].Count; h++) 
					{
						ld1 = (ListData) outLines[k][h];
						ld1.Koutei = stP + k;
						tempList.Add(ld1);
					}
				}
				stP += listNo;
			}
			ArrayList [] outLine2 = new ArrayList[stP+1];
			for (int i=0; i<stP+1; i++) outLine2[i] = new ArrayList();
			for (int i=0; i<tempList.Count; i++) 
			{
				ld1 = (ListData) tempList[i];
				listNo = ld1.Koutei;
				ld1.Koutei = 0;
				outLine2[listNo].Add(ld1);
			}
			return outLine2;
		}

// Root向きを反転
// 引数： lists,RooF(false);
//////////////////////////////////////////////////////////////////////
		public void setRootNot(ref ArrayList [] lists, bool startFlag) 
		{
			// A null array is left as it is.
			if (lists==null) return;
			for (int k=0; k<lists.Length; k++) setRootNot(ref lists[k], startFlag);
		}

		/// <summary>
		/// Reverses direction. With startFlag, element 0 stays first and the rest are reversed, so
		/// the loop still starts at the same point. Lines swap ends and arcs swap G02 with G03.
		/// Without startFlag, No is renumbered to the new order.
		/// </summary>
		public void setRootNot(ref ArrayList dat, bool startFlag) 
		{
			ArrayList workList = new ArrayList();		// 一時保存用
			ListData ld1;
			int n;
			if (startFlag) 
			{
				// Example with startFlag: a,b,c,d becomes a,d,c,b.
				for (int i=1; i<dat.Count; i++) 
				{
					workList.Add(dat[i]);
				}
				n = workList.Count;
				for (int i=1; i<=workList.Count; i++) 
				{
					dat[i] = workList[--n];
				}
			} 
			else 
			{
				// Example without startFlag: a,b,c,d becomes d,c,b,a with No 0 to 3.
				for (int i=0; i<dat.Count; i++) 
				{
					workList.Add(dat[i]);
				}
				n = workList.Count;
				for (int i=0; i<workList.Count; i++) 
				{
					ld1 = (ListData) workList[--n];
					ld1.No = i;
					dat[i] = ld1;
				}
			}
			for (int i=0; i<dat.Count; i++) 
			{
				ld1 = (ListData) dat[i];
				// Arcs keep their points and only swap 2 and 3; because Patern 2 stores its travel
				// ends swapped, that alone reverses travel along the same arc. Patern 0 pieces are
				// unchanged.
				if (ld1.Patern == 1) 
				{
					ClassCall.swapDouble(ref ld1.Xs, ref ld1.Xe);
					ClassCall.swapDouble(ref ld1.Ys, ref ld1.Ye);
				}
				else if (ld1.Patern == 2) ld1.Patern = 3;
				else if (ld1.Patern == 3) ld1.Patern = 2;
				dat[i] = ld1;
			}
			return;
		}

	////////////////////////////////////////////////////////////////////////
	// ポケットデータ追加
	//					
	//	outLine :外周データ
	//	wakuLine :枠データ
	//	wakuLineReturn :枠データ 戻り用
	////////////////////////////////////////////////////////////////////////
		private void setNcMojiData3SubX(ArrayList outLine, ArrayList wakuLine, ArrayList wakuLineReturn, double z)
		{
			// Horizontal raster fill from the top down in XYPit steps. Successive rows are linked
			// along the outline, alternating direction with rowRL so the path zigzags.
			if (XYPit==0F) return;
			double maxY = 0F;	// アライメント用
			double minY = 0F;	// アライメント用
			double ofset = 0F;
			bool rowRL = true;
			ArrayList pp;
			T2DdataI ePoint = new T2DdataI();
			ArrayList workLine;
			ListData ld;
			// Both bounds start at 0, so the range always includes y=0.
			for (int i=0; i<wakuLine.Count; i++) 					// Y座標の最大・最小を取得
			{
				ld = (ListData)wakuLine[i];
				if (ld.Ys > maxY) maxY = ld.Ys;
				if (ld.Ye > maxY) maxY = ld.Ye;
				if (ld.Ys < minY) minY = ld.Ys;
				if (ld.Ye < minY) minY = ld.Ye;
			}
			// The first row lies one pitch below the highest boundary y.
			ofset = maxY - XYPit;
			bool startFlag = true;
			do 
			{
				if (Form1.Stop) return;
				Application.DoEvents();
				// Intersections of the row with the offset outline, sorted from the right end when
				// rowRL is true and from the left end otherwise.
				pp = getPicPoint_X(outLine, ofset, rowRL);			// ポケット描写用座標点取得
				workLine = getRootData(pp, ePoint);				// データ作成
				//--再度枠線で同じ値を検索──
				if (workLine.Count < 1) 
				{
					// A row that meets nothing is skipped; continue goes to the loop test with the
					// lowered row.
					ofset -= XYPit;
					continue;
				}
				//--データ出力--
				for (int i=0; i<workLine.Count; i++) 
				{
					ld = (ListData)workLine[i];
					// The first output piece of the fill is preceded by a rapid to its start.
					if (startFlag) 
					{
						startFlag = false;
						ncData.Add(new NcRecord(0, ld.Xs, ld.Ys, ld.Xs, ld.Ys, 0F, 0F, 0F));
					}
					// Patern 0 pieces from getRootData are rapid jumps between cut spans and keep
					// only their end point.
					if (ld.Patern == 0) ncData.Add(new NcRecord(0, ld.Xe, ld.Ye, ld.Xe, ld.Ye, 0F, 0F, 0F));
					else ncData.Add(new NcRecord(ld.Patern, ld.Xs, ld.Ys, ld.Xe, ld.Ye, ld.Cx, ld.Cy, ld.R));
				}

				//--オフセット算出--
				ePoint = (T2DdataI)pp[pp.Count-1];
				// Stops when the next row would be within 0.001 of the lowest y; e.g. minY -10 and
				// XYPit 1 end the rows at -9.
				if ((ofset - XYPit) > (minY + 0.001)) ofset -= XYPit;
				else break;
				//--枠線作成--
				workLine.Clear();
				// The link to the next row follows the boundary, wakuLine after a right-started
				// row and the reversed copy after a left-started one, from the current end to the
				// point of the next row that sorts last.
				if (rowRL) 
				{
					pp = getPicPoint_X(wakuLine, ofset, rowRL);
					if (pp.Count>0) workLine = getRootData_Sub1(wakuLine, ePoint, (T2DdataI)pp[pp.Count-1]);
				} else 
				{
					pp = getPicPoint_X(wakuLineReturn, ofset, rowRL);
					if (pp.Count>0) workLine = getRootData_Sub1(wakuLineReturn, ePoint, (T2DdataI)pp[pp.Count-1]);
				}
				for (int i=0; i<workLine.Count; i++) 
				{
					ld = (ListData)workLine[i];
					ncData.Add(new NcRecord(ld.Patern, ld.Xs, ld.Ys, ld.Xe, ld.Ye, ld.Cx, ld.Cy, ld.R));
				}
				// Flipping rowRL makes the next row start from the other side.
				rowRL=!rowRL;
			} while (ofset > minY);
		}

		private void setNcMojiData3SubY(ArrayList outLine, ArrayList wakuLine, ArrayList wakuLineReturn, double z)
		{
			// Same as setNcMojiData3SubX with vertical columns stepping down in X from maxX and
			// sorted from topY; here the reversed copy links after rowRL true and wakuLine after
			// false.
			if (XYPit==0F) return;
			double maxX = 0F;	// アライメント用
			double minX = 0F;	// アライメント用
			double ofset = 0F;
			bool rowRL = true;
			ArrayList pp;
			T2DdataI ePoint = new T2DdataI();
			ArrayList workLine;
			ListData ld;
			for (int i=0; i<wakuLine.Count; i++) 					// X座標の最大・最小を取得
			{
				ld = (ListData)wakuLine[i];
				if (ld.Xs > maxX) maxX = ld.Xs;
				if (ld.Xe > maxX) maxX = ld.Xe;
				if (ld.Xs < minX) minX = ld.Xs;
				if (ld.Xe < minX) minX = ld.Xe;
			}
			ofset = maxX - XYPit;
			bool startFlag = true;
			do 
			{
				if (Form1.Stop) return;
				Application.DoEvents();
				pp = getPicPoint_Y(outLine, ofset, rowRL);			// ポケット描写用座標点取得
				workLine = getRootData(pp, ePoint);				// データ作成
				//--再度枠線で同じ値を検索──
				if (workLine.Count < 1) 
				{
					ofset -= XYPit;
					continue;
				}
				//--データ出力--
				for (int i=0; i<workLine.Count; i++) 
				{
					ld = (ListData)workLine[i];
					if (startFlag) 
					{
						startFlag = false;
						ncData.Add(new NcRecord(0, ld.Xs, ld.Ys, ld.Xs, ld.Ys, 0F, 0F, 0F));
					}
					if (ld.Patern == 0) ncData.Add(new NcRecord(0, ld.Xe, ld.Ye, ld.Xe, ld.Ye, 0F, 0F, 0F));
					else ncData.Add(new NcRecord(ld.Patern, ld.Xs, ld.Ys, ld.Xe, ld.Ye, ld.Cx, ld.Cy, ld.R));
				}

				//--オフセット算出--
				ePoint = (T2DdataI)pp[pp.Count-1];
				if ((ofset - XYPit) > (minX + 0.001)) ofset -= XYPit;
				else break;
				//--枠線作成--
				workLine.Clear();
				if (rowRL) 
				{
					pp = getPicPoint_Y(wakuLineReturn, ofset, rowRL);
					if (pp.Count>0) workLine = getRootData_Sub1(wakuLineReturn, ePoint, (T2DdataI)pp[pp.Count-1]);
				} else 
				{
					pp = getPicPoint_Y(wakuLine, ofset, rowRL);
					if (pp.Count>0) workLine = getRootData_Sub1(wakuLine, ePoint, (T2DdataI)pp[pp.Count-1]);
				}
				for (int i=0; i<workLine.Count; i++) 
				{
					ld = (ListData)workLine[i];
					ncData.Add(new NcRecord(ld.Patern, ld.Xs, ld.Ys, ld.Xe, ld.Ye, ld.Cx, ld.Cy, ld.R));
				}
				rowRL=!rowRL;
			} while (ofset > minX);
		}

		//--ポケット描写用座標点取得--
		private ArrayList getPicPoint_X(ArrayList outLine, double y, bool RL)
		{
			// Returns the points where the horizontal line at y, spanning x from -999999.9 to
			// 999999.9, meets the outline pieces. A line piece lying on y within eps adds both its
			// ends, an arc adds up to two points, and each point keeps its piece's No and Grp.
			ArrayList pp = new ArrayList();
			T2DdataI pc1 = new T2DdataI();
			T2DdataI pc2 = new T2DdataI();
			ListData ld;
			double rightX = 999999.9;		// アライメント用
			double leftX = -999999.9;	// アライメント用
			TFPdata tfp1 = new TFPdata();
			TFPdata2 tfp2 = new TFPdata2();

			// 交点算出
			for (int i = 0; i < outLine.Count; i++) 
			{
				ld = (ListData)outLine[i];
				if (ld.Patern == 1) 
				{//直線
					if (ClassCall.chkEps(ld.Ys, y) && ClassCall.chkEps(ld.Ye, y)) 
					{
						pp.Add(new T2DdataI(ld.Xs, y, ld.No, ld.Grp));
						pp.Add(new T2DdataI(ld.Xe, y, ld.No, ld.Grp));
					} 
					else 
					{
						tfp1 = ClassCall.crosspoint(ld.Xs, ld.Ys, ld.Xe, ld.Ye, rightX, y, leftX, y);
						if (tfp1.F) pp.Add(new T2DdataI(tfp1.x, y, ld.No, ld.Grp));
					}
				} 
				else if (ld.Patern == 2 || ld.Patern == 3) 
				{//円弧
					tfp2 = ClassCall.crosspoint2Arc(rightX, y, leftX, y, ld.Xs, ld.Ys, ld.Xe, ld.Ye, ld.Cx, ld.Cy, ld.R);
					if (tfp2.F>0) pp.Add(new T2DdataI(tfp2.x1, y, ld.No, ld.Grp));
					if (tfp2.F==2) pp.Add(new T2DdataI(tfp2.x2, y, ld.No, ld.Grp));
				}
			}
			
			// データ順
			double BOX;
			if (RL) BOX = rightX; 
			else BOX = leftX;
			// Selection sort by distance from BOX: each position takes the closest later point
			// nearer than itself. Example with RL true and x values 1, 5, 3: the result is 5, 3,
			// 1.
			for (int i=0; i<pp.Count-1; i++) 
			{
				pc1 = (T2DdataI) pp[i];
				int minNo = -1;
				double l2, l3 = Math.Abs(BOX-pc1.x);
				double l1 = l3;
				for (int j=i+1; j<pp.Count; j++) 
				{
					pc2 = (T2DdataI) pp[j];						// 比較対象
					l2 = Math.Abs(BOX-pc2.x);
					if (l3 > l2 && l2<l1) 
					{
						l1 = l2;
						minNo = j;
					}
				}
				if (i < minNo) 
				{
					pp[i] = pp[minNo];
					pp[minNo] = pc1;
				}
			}
			
			// １つになっている座礁ポイントは修正
			for (int i=0; i<pp.Count-1; ) 
			{
				// Coincident neighbours, such as a vertex shared by two pieces, are reduced to one
				// point, keeping the one with the lower No.
				pc1 = (T2DdataI)pp[i];
				pc2 = (T2DdataI)pp[i+1];
				if (ClassCall.chkEps(pc1.x,pc1.y,pc2.x,pc2.y)) 
				{
					if (pc1.No < pc2.No) pp.RemoveAt(i+1);
					else pp.RemoveAt(i);
				}
				else i++;
			}
			// 終了
			return pp;
		}

		//--ポケット描写用座標点取得--
		private ArrayList getPicPoint_Y(ArrayList outLine, double x, bool RL)
		{
			// Same as getPicPoint_X for the vertical line at x, sorted by distance from topY when
			// RL is true and from bottomY otherwise.
			ArrayList pp = new ArrayList();
			T2DdataI pc1 = new T2DdataI();
			T2DdataI pc2 = new T2DdataI();
			ListData ld;
			double topY = 999999.9;		// アライメント用
			double bottomY = -999999.9;	// アライメント用
			TFPdata tfp1 = new TFPdata();
			TFPdata2 tfp2 = new TFPdata2();

			// 交点算出
			for (int i = 0; i < outLine.Count; i++) 
			{
				ld = (ListData)outLine[i];
				if (ld.Patern == 1) 
				{//直線
					if (ClassCall.chkEps(ld.Xs, x) && ClassCall.chkEps(ld.Xe, x)) 
					{
						pp.Add(new T2DdataI(x, ld.Ys, ld.No, ld.Grp));
						pp.Add(new T2DdataI(x, ld.Ye, ld.No, ld.Grp));
					} 
					else 
					{
						tfp1 = ClassCall.crosspoint(ld.Xs, ld.Ys, ld.Xe, ld.Ye, x, topY, x, bottomY);
						if (tfp1.F) pp.Add(new T2DdataI(x, tfp1.y, ld.No, ld.Grp));
					}
				} 
				else if (ld.Patern == 2 || ld.Patern == 3) 
				{//円弧
					tfp2 = ClassCall.crosspoint2Arc(x, topY, x, bottomY, ld.Xs, ld.Ys, ld.Xe, ld.Ye, ld.Cx, ld.Cy, ld.R);
					if (tfp2.F>0) pp.Add(new T2DdataI(x, tfp2.y1, ld.No, ld.Grp));
					if (tfp2.F==2) pp.Add(new T2DdataI(x, tfp2.y2, ld.No, ld.Grp));
				}
			}

			// データ順
			double BOX;
			if (RL) BOX = topY; 
			else BOX = bottomY;
			for (int i=0; i<pp.Count-1; i++) 
			{
				pc1 = (T2DdataI) pp[i];
				int minNo = -1;
				double l2, l3 = Math.Abs(BOX-pc1.y);
				double l1 = l3;
				for (int j=i+1; j<pp.Count; j++) 
				{
					pc2 = (T2DdataI) pp[j];						// 比較対象
					l2 = Math.Abs(BOX-pc2.y);
					if (l3 > l2 && l2<l1) 
					{
						l1 = l2;
						minNo = j;
					}
				}
				if (i < minNo) 
				{
					pp[i] = pp[minNo];
					pp[minNo] = pc1;
				}
			}

			// １つになっている座礁ポイントは修正
			for (int i=0; i<pp.Count-1; ) 
			{
				pc1 = (T2DdataI)pp[i];
				pc2 = (T2DdataI)pp[i+1];
				if (ClassCall.chkEps(pc1.x,pc1.y,pc2.x,pc2.y)) 
				{
					if (pc1.No < pc2.No) pp.RemoveAt(i+1);
					else pp.RemoveAt(i);
				}
				else i++;
			}
			// 終了
			return pp;
		}

		//--起点から終了点のNcデータの作成（同じ円弧を使うための起点と終了ポイントが同じ場合は１円分のデータを返す）--
		private ArrayList getRootData_Sub1(ArrayList wakuLine, T2DdataI ps, T2DdataI pe)
		{
			// Path along the outline from ps to pe, following segment order by No. It wraps
			// past the end of the list if needed. Coincident ps and pe give an empty list.
			ArrayList workList = new ArrayList();
			// Without this, coinciding points would produce a full trip round the outline.
			if (ClassCall.chkEps(ps.x, ps.y, pe.x, pe.y)) return workList;
			ListData ld;
			bool flag;
			// 起点から作成
			for (int i=0; i<wakuLine.Count; i++) 
			{
				ld = (ListData)wakuLine[i];
				// The walk starts at the first piece whose No equals ps.No; when none matches, the
				// list stays empty.
				if (ld.No==ps.No) 
				{							// 起点検索
					flag = false;
					// When ps and pe lie on the same piece, a line gives one direct segment, and
					// an arc gives one partial arc only if angles k1 and k2 are in travel order;
					// otherwise flag stays false and the walk goes round the whole outline.
					if (ps.No==pe.No) 
					{						// 起点と終点が同じデータ
						flag = true;
						if (ld.Patern==1) 
						{					// 直線
							workList.Add(new ListData(0, 1, ps.x, ps.y, pe.x, pe.y, 0F, 0F, 0F));
						} 
						else if (ld.Patern==2 || ld.Patern==3) 
						{	// 円
							double k1 = ClassCall.kakudo_r(ld.Xs, ld.Ys, ps.x, ps.y, ld.Cx, ld.Cy);			// 中心から起点
							double k2 = ClassCall.kakudo_r(ld.Xs, ld.Ys, pe.x, pe.y, ld.Cx, ld.Cy);			// 中心から終点
							if ((k1 < k2 && ld.Patern == 3) || (k1 > k2 && ld.Patern ==2)) 
							{			// 終点が起点より小さい
								if (ld.Patern == 3) workList.Add(new ListData(0, 3, ps.x, ps.y, pe.x, pe.y, ld.Cx, ld.Cy, ld.R));
								else workList.Add(new ListData(0, 2, pe.x, pe.y, ps.x, ps.y, ld.Cx, ld.Cy, ld.R));
							} 
							else 
							{
								flag = false;			// 円にしてない場合は円２周させる
							}
						}
					}
					if (!flag) 
					{	// 終点が違う場合は分割繰り返し
						// 次のデータを取り入れる
						if (ld.Patern == 1) 
						{
							// The start piece is cut to begin at ps; for Patern 2 ps goes into the
							// Xe,Ye pair, which is its travel start.
							workList.Add(new ListData(0, 1, ps.x, ps.y, ld.Xe, ld.Ye, 0F, 0F, 0F));
						} 
						else if (ld.Patern == 2) 
						{
							workList.Add(new ListData(0, 2, ld.Xs, ld.Ys, ps.x, ps.y, ld.Cx, ld.Cy, ld.R));
						} 
						else if (ld.Patern == 3) 
						{
							workList.Add(new ListData(0, 3, ps.x, ps.y, ld.Xe, ld.Ye, ld.Cx, ld.Cy, ld.R));
						}
						// それ以降のデータを取り入れる
						for (int i2=i+1; i2<wakuLine.Count; i2++) 
						{
							// Whole pieces follow until the one whose No equals pe.No, which is
							// cut to end at pe.
							ld = (ListData)wakuLine[i2];
							if (ld.No==pe.No) 
							{
								// 値追加
								if (ld.Patern == 1) 
								{
									workList.Add(new ListData(0, 1, ld.Xs, ld.Ys, pe.x,pe.y, 0F, 0F, 0F));
								} 
								else if (ld.Patern == 2) 
								{
									workList.Add(new ListData(0, 2, pe.x, pe.y, ld.Xe, ld.Ye, ld.Cx, ld.Cy, ld.R));
								} 
								else if (ld.Patern == 3) 
								{
									workList.Add(new ListData(0, 3, ld.Xs, ld.Ys, pe.x, pe.y, ld.Cx, ld.Cy, ld.R));
								}
								flag = true;
								break;
							}
							else workList.Add(ld);
						}
						// まだ終了していない場合
						if (!flag) 
						{
							// When pe.No lies before the start piece, the walk wraps to index 0
							// and continues up to the start piece.
							for (int i2=0; i2<=i; i2++) 
							{
								ld = (ListData)wakuLine[i2];
								if (ld.No==pe.No) 
								{
									// 値追加
									if (ld.Patern == 1) 
									{
										workList.Add(new ListData(0, 1, ld.Xs, ld.Ys, pe.x,pe.y, 0F, 0F, 0F));
									} 
									else if (ld.Patern == 2) 
									{
										workList.Add(new ListData(0, 2, pe.x, pe.y, ld.Xe, ld.Ye, ld.Cx, ld.Cy, ld.R));
									} 
									else if (ld.Patern == 3) 
									{
										workList.Add(new ListData(0, 3, ld.Xs, ld.Ys, pe.x, pe.y, ld.Cx, ld.Cy, ld.R));
									}
									break;
								}
								else workList.Add(ld);
							}
						}
					}
					return workList;
				}
			}
			return workList;
		}

		//--起点から終了点のNcデータの作成--
		private ArrayList getRootData(ArrayList pp, T2DdataI ePoint)
		{
			// Pairs sorted row points into spans: points 0-1, 2-3 and so on become cutting lines,
			// and each gap becomes a rapid from the last span end to the next point unless they
			// coincide. Example with p0 to p3: line p0-p1, rapid to p2, line p2-p3. Fewer than two
			// points give an empty list.
			ArrayList workList = new ArrayList();							// 戻り用
			if (pp.Count==0) return workList;
			T2DdataI pc1 = (T2DdataI)pp[0];
			if (pp.Count < 2) return workList;
			T2DdataI pc2;
			for (int i=0; i<pp.Count-1; i++) 
			{
				pc1 = (T2DdataI)pp[i];
				pc2 = (T2DdataI)pp[i+1];
				if ((i%2)==0) 
				{
					workList.Add(new ListData(0, 1, pc1.x, pc1.y, pc2.x, pc2.y, 0F, 0F, 0F));
				} 
				else if (!ClassCall.chkEps(pc1.x,pc1.y, pc2.x,pc2.y)) 
				{
					workList.Add(new ListData(0, 0, ePoint.x, ePoint.y, pc2.x, pc2.y, 0F, 0F, 0F));
				}
				ePoint.x = pc2.x;
				ePoint.y = pc2.y;
			}
			return workList;
		}

		//--ポメット外周を作成--
		// 配列初期化
		private ArrayList[] setOutLines(ArrayList tempList, int max)
		{
			// Converts each record to ListData with No 0 and puts it in list md.No; every md.No
			// must be below max.
			MojiCadRecord md;
			ArrayList [] outLine = new ArrayList[max];
			for (int i = 0; i < max; i++) outLine[i] = new ArrayList();
			ListData ld = new ListData();
			for (int i = 0; i < tempList.Count; i++) 
			{
				md = (MojiCadRecord)tempList[i];
				ld = new ListData(0, md.Patern, md.Xs, md.Ys, md.Xe, md.Ye, md.Cx, md.Cy, md.R);
				outLine[md.No].Add(ld);
			}
			return outLine;
		}	
		// 配列初期化
		private ArrayList[] setOutLines2(ArrayList tempList, int max)
		{
			// Same as setOutLines, but uses the ListData No as the contour index.
			ArrayList [] outLine = new ArrayList[max];
			for (int i = 0; i < max; i++) outLine[i] = new ArrayList();
			ListData ld = new ListData();
			for (int i = 0; i < tempList.Count; i++) 
			{
				ld = (ListData) tempList[i];
				outLine[ld.No].Add(ld);
			}
			return outLine;
		}	

		// ポケットオフセット描写するべきかチェック
		private ArrayList[] NcMojiDataOfset(ArrayList [] outLines, ref ArrayList resultList, bool ofsetRL, double ofset, string messa, bool stFlag) 
		{
			// Offsets each non-empty contour by ofset, splits the results at their mutual
			// crossings, drops pieces outside the work area (selectMode 'M' or no WakuDat2) and
			// pieces too close to or crossing the source outline, then chains the rest into closed
			// loops. Returns the loops indexed by Grp-1, or null when at most one piece remains;
			// all pieces are also appended to resultList.
			if (outLines==null) return null;
			ArrayList listWork = new ArrayList();		// 切込み用データ	
			ArrayList tempList3 = new ArrayList();		// 切込み用データ	
			ArrayList tempList2 = new ArrayList();		// 切込み用データ	
			ListData ld = new ListData();
			int stCount = outLines.Length;
			tempList3.Clear();
			tempList2.Clear();
			if (stFlag) chkOutline.Clear();
			int listNo = 0;
			for (int i=0; i<stCount; i++) 
			{
				if (outLines[i].Count <= 0) continue;
				for (int i2=0; i2<outLines[i].Count; i2++) 
				{
					ld = (ListData)outLines[i][i2];
					tempList2.Add(ld);					// 表示用データ
					// With stFlag the source pieces are marked Koutei 100 and kept in chkOutline
					// together with the final offset pieces, and endOutLines receives the same
					// loops.
					if (stFlag) 
					{
						ld.Koutei = 100;
						chkOutline.Add(ld);
					}
				}
				listWork = ofsetRenzoku(outLines[i], ofset, ofsetRL, ArcAddFlag);
				for (int i1=0; i1<listWork.Count; i1++) 
				{
					ld = (ListData) listWork[i1];
					// No runs across all contours so listDatCut can tell pieces from one source
					// apart; Id marks the first piece of each contour with its index plus 1.
					ld.No = listNo++;
					if (i1==0) ld.Id = i+1;
					tempList3.Add(ld);
				}
			}
			listDatCut(ref tempList3);						// ２次元直線と円弧の交点を求める
			if (Form1.selectMode == 'M' || Form1.WakuDat2.Count==0) 
			{
				listDatOutChk(ref tempList3);
			}
			listDatClossCut(tempList2, ref tempList3, ofset);
			listDatClossCut2(tempList2, ref tempList3);
			//　ループ近い点を整列
			listDatGrp(ref tempList3, true);
			if (tempList3.Count <= 1) 
			{
				// A null endOutLines makes the next depth pass of setNcMojiData24Sub stop.
				if (stFlag) endOutLines = null;
				return null;
			}
			// listDatGrp appends loops in order of their Grp, so the last piece's Grp is the
			// number of loops.
			if (ofset>0F) ld = (ListData) tempList3[tempList3.Count-1];
			stCount = ld.Grp;
			outLines = new ArrayList[stCount];
			if (stFlag) endOutLines = new ArrayList[stCount];
			for (int i=0; i<stCount; i++) 
			{
				outLines[i] = new ArrayList();
				if (stFlag) endOutLines[i] = new ArrayList();
			}
			for (int i=0; i<tempList3.Count; i++) 
			{
				ld = (ListData)tempList3[i];
				outLines[ld.Grp-1].Add(ld);
				if (stFlag) endOutLines[ld.Grp-1].Add(ld);
			}
			if (stFlag) 
			{
				for (int i=0; i<tempList3.Count; i++) chkOutline.Add(tempList3[i]);
			}
			for (int i=0; i<tempList3.Count; i++) resultList.Add(tempList3[i]);
			return outLines;
		}
	
		// NC座標追加
		private void setNcDataAdd(ArrayList line, double tempZ) 
		{
			// Empty input adds nothing and skips the redraw.
			if (!(line.Count>0)) return;
			ListData ld;
			for (int i=0; i<line.Count; i++) 
			{
				ld = (ListData)line[i];
				// Patern 100 and above are written as marker records with zero coordinates; Patern
				// 0 becomes a rapid to the end point.
				if (ld.Patern >= 100) 
				{
					ncData.Add(new NcRecord(ld.Patern, 0F, 0F, 0F, 0F, 0F, 0F, 0F));
				} 
				else if (ld.Patern == 0) 
				{
					ncData.Add(new NcRecord(0, ld.Xe, ld.Ye, ld.Xe, ld.Ye, 0F, 0F, 0F));
				} 
				else 
				{
					ncData.Add(new NcRecord(ld.Patern, ld.Xs, ld.Ys, ld.Xe, ld.Ye, ld.Cx, ld.Cy, ld.R));
				}
				// The last piece's travel end, Xs,Ys for Patern 2, becomes Xpos,Ypos for the next
				// link.
				if (i == (line.Count-1)) 
				{
					if (ld.Patern==2) 
					{
						Xpos = ld.Xs;
						Ypos = ld.Ys;
					}
					else 
					{
						Xpos = ld.Xe;
						Ypos = ld.Ye;
					}
				}
			}
			Form1.form1.Draw();
		}

		// 主ルーチン
		private void setNcMojiData24Sub(ref ArrayList [] outLines, bool ofsetRL)
		{
			// Cuts one part's loops in depth passes. Pass 0 offsets the given loops by Dia plus
			// the taper step; later passes offset endOutLines by the taper step only. On flat or
			// final passes further XYPit offsets follow until one returns null or ofsetLoopMax
			// runs out, and the pass's pieces are ordered from the current position and appended.
			chkOutline.Clear();
			ArrayList line3 = new ArrayList();
			ArrayList listFinal = new ArrayList();
			Xpos = 9999.9;
			Ypos = 9999.9;
			double tempZ = 0F;
			double teparPitch = ClassCall.degToRad(Teper);
			teparPitch = Math.Tan(teparPitch);
			double offsetPitcch = teparPitch * Zpit;
			if (Zpit==0F && teparPitch>0F) offsetPitcch = teparPitch * Zend;
			double toolDia = Dia;
			int zCount = 1;								// Z回数
			double zIragsi=0F;							// Z回数上の足りない高さ
			if (Zpit>0F) 
			{//切込みありの場合
				// Example: Zend 2.5 and Zpit 1 give zCount 2 and zIragsi 0.5, so passes run at -1,
				// -2 and -2.5.
				zCount = (int) (Zend/Zpit);
				zIragsi = Zend % Zpit;
			}
			// ofsetLoopMax limits the inner offset repeats. It is 1 with no XY pitch, OfsetMax+1 for cut
			// type 4, and otherwise stays at 10000 until an offset returns null.
			int ofsetLoopMax = 10000;								// 無限ループ対策
			if (XYPit == 0F) ofsetLoopMax = 1;					// Xピッチ無しの場合
			else if (Form1.form1.comboBoxCutType.SelectedIndex == 4 && OfsetMax > 0) ofsetLoopMax = OfsetMax+1;
			// The extra run covers the remainder pass.
			if (!ClassCall.chkEps(zIragsi)) ofsetLoopMax ++;		// 足りない高さ用
			string msa;
			if (UpCutFlag) msa = "";
			else msa = "";
			for (int nX=0; nX<=zCount; nX++) 
			{
				if (Form1.Stop) return;
				Application.DoEvents();
				if (nX == 0) 
				{
					// Pass 0 needs the given loops; later passes need the loops kept by the
					// previous pass.
					if (outLines == null) return;			// プログラムミス対応
				}
				else if (endOutLines == null) return;
				// Z軸
				if (nX==0) 
				{//中心を作る
					toolDia = Dia + offsetPitcch;
					if (Zpit>0) tempZ = -Zpit;
					else tempZ = -Zend;
				} 
				else if (nX<zCount) 
				{//ツールをオフセットしていく
					toolDia = offsetPitcch;
					tempZ = -Zpit * (nX+1);

				} 
				else if (nX==zCount && Zpit > 0F && !ClassCall.chkEps(zIragsi)) 
				{//足りない部分作る
					toolDia = teparPitch * zIragsi;
					tempZ = -Zend;
				}
				else if (nX>=zCount) 
				{
					// Reached when no earlier branch matched; it only sets depth -Zend and keeps
					// the previous toolDia.
					tempZ = -Zend;
				}
				// オフセット調整
				for (int n1=0; n1<ofsetLoopMax; n1++) 
				{//ツールサイズを小さく
					// The first run of a pass makes the taper offset with stFlag true, refreshing
					// chkOutline and endOutLines; later runs offset by XYPit with stFlag false, so
					// endOutLines keeps the taper loops.
					if (n1==0 &&  toolDia>0) 
					{//中心を作る
						if (nX == 0) outLines = NcMojiDataOfset(outLines, ref line3, ofsetRL, toolDia, msa, true);
						else outLines = NcMojiDataOfset(endOutLines, ref line3, ofsetRL, toolDia, msa, true);
					} 
					else if ((FlatAddFlag || tempZ == -Zend) && outLines != null) 
					{
						outLines = NcMojiDataOfset(outLines, ref line3, ofsetRL, XYPit, msa,false);
					} 
					else 
					{
						break;
					}
				}
				if (!Form1.Stop) 
				{
					// Without new offsets and before final depth, listFinal from the previous pass
					// is appended again.
					if (toolDia>0 || tempZ == -Zend) listFinal = setNextRoot(line3, chkOutline);
					// NC作成
					setNcDataAdd(listFinal, tempZ);
				}
				// With taper line3 restarts each pass; without taper it keeps the earlier pieces,
				// so the final ordering includes them.
				if (Teper>0) line3.Clear(); 
				if (tempZ==-Zend) break;
			}
		}

		private void testToDxf(ListData ld) 
		{
			NcRecord nr = new NcRecord();
			// Debug record: G is Patern+3, and No and Grp are placed in Cx and Cy so they can
			// be seen in the output.
			nr.G = (byte)(ld.Patern + 3);
			nr.Xs = ld.Xs;
			nr.Xe = ld.Xe;
			nr.Ys = ld.Ys;
			nr.Ye = ld.Ye;
			nr.Cx = ld.No;
			nr.Cy = ld.Grp;
			nr.R = ld.R;
			ncData.Add(nr);
		}

		// 移動線が加工線と交差するかチェック
		//
		//  戻り値：true = 交差あり
		//
		private bool listDatRootClossChk(ArrayList lineList, double xs, double ys, double xe, double ye) 
		{
			// 交点算出
			TFPdata tfp = new TFPdata();
			// Returns true when the segment from (xs,ys) to (xe,ye) meets any piece at a point
			// that is not one of its own ends; a link touching only at its ends does not count.
			// With two arc hits, both must lie away from the segment ends.
			TFPdata2 tfp2 = new TFPdata2();
			ListData ld;
			for (int i=0; i<lineList.Count; i++) 
			{
				ld = (ListData) lineList[i];
				if (ld.Patern == 1) 
				{				// 直線
					tfp = ClassCall.crosspoint(ld.Xs, ld.Ys, ld.Xe, ld.Ye, xs, ys, xe, ye);
					if (tfp.F) 
					{		// エラー防止のため間に追加
						if (!ClassCall.chkEps(tfp.x, tfp.y, xs, ys) && !ClassCall.chkEps(tfp.x, tfp.y, xe, ye)) return true;
					}
				} 
				else if (ld.Patern >= 2) 
				{			// 円弧
					tfp2 = ClassCall.crosspoint2Arc(xs, ys, xe, ye, ld.Xs, ld.Ys, ld.Xe, ld.Ye, ld.Cx, ld.Cy, ld.R);
					if (tfp2.F == 1) 
					{		// エラー防止のため間に追加
						if (!ClassCall.chkEps(tfp2.x1, tfp2.y1, xs, ys) && !ClassCall.chkEps(tfp2.x1, tfp2.y1, xe, ye)) return true;
					} 
					else if (tfp2.F == 2) 
					{
						if (!ClassCall.chkEps(tfp2.x1, tfp2.y1, xs, ys) && !ClassCall.chkEps(tfp2.x1, tfp2.y1, xe, ye)
							&& !ClassCall.chkEps(tfp2.x2, tfp2.y2, xs, ys) && !ClassCall.chkEps(tfp2.x2, tfp2.y2, xe, ye)) return true;
					}
				}
			}
			return false;
		}

		private void haniSetNC3(ref ArrayList line1, ArrayList lineOriginal, ArrayList lineChk) 
		{
			// Copies lineOriginal into line1 in order, inserting a rapid from the previous travel
			// end to the next travel start whenever they differ by eps or more; the first piece
			// gets none.
			ListData ld;
			double xe, ye;
			double xOld = 0F, yOld = 0F;
			ArrayList lineOriginal2 = new ArrayList();
			for (int i=0; i<lineOriginal.Count; i++) lineOriginal2.Add(lineOriginal[i]);
			for (int i = 0; i < lineOriginal2.Count; i++) 
			{
				ld = (ListData)lineOriginal2[i];
				if (ld.Patern == 2)  
				{
					xe = ld.Xe;
					ye = ld.Ye;
				} 
				else 
				{					// 直線、円の場合
					xe = ld.Xs;
					ye = ld.Ys;
				}
				if (i > 0 && !ClassCall.chkEps(xOld, yOld, xe, ye)) 
				{
					line1.Add(new ListData(0, 0, xOld, yOld, xe, ye, 0F, 0F, 0F));
				}
				line1.Add(ld);
				if (ld.Patern == 2) 
				{
					xOld = ld.Xs;
					yOld = ld.Ys;
				} 
				else 
				{					// 直線、円の場合
					xOld = ld.Xe;
					yOld = ld.Ye;
				}
			}
		}

		// 次のルーチン作成
		private ArrayList setNextRoot(ArrayList lineFinal, ArrayList lineChk) 
		{
			// Walks lineFinal from last to first and reverses each piece, so pieces are cut in the
			// opposite order and direction. Before a piece whose travel start differs from
			// Xpos,Ypos it adds a link: a rapid when UpPicFlag is true or the link crosses
			// lineChk, otherwise a cutting line. Xpos,Ypos then follow each piece's travel end.
			ListData ld;
			double xe, ye;
			ArrayList workList = new ArrayList();
			// 始点作成
			for ( int i = lineFinal.Count-1; i>=0; i--) 
			{
				ld = (ListData) lineFinal[i];
				if (ld.Patern == 2) ld.Patern = 3;
				else if (ld.Patern == 3) ld.Patern = 2;
				else if (ld.Patern == 1) 
				{
					ClassCall.swapDouble(ref ld.Xs, ref ld.Xe);
					ClassCall.swapDouble(ref ld.Ys, ref ld.Ye);
				}
				if (ld.Patern == 2)  
				{
					xe = ld.Xe;
					ye = ld.Ye;
				} 
				else 
				{					// 直線、円の場合
					xe = ld.Xs;
					ye = ld.Ys;
				}
				if (!ClassCall.chkEps(Xpos, Ypos, xe, ye)) 
				{
					if (UpPicFlag || listDatRootClossChk(lineChk, Xpos, Ypos, xe, ye)) 
					{
						workList.Add(new ListData(0, 0, Xpos, Ypos, xe, ye, 0F, 0F, 0F));
					}
					else 
					{
						workList.Add(new ListData(0, 1, Xpos, Ypos, xe, ye, 0F, 0F, 0F));
					}
				}
				workList.Add(ld);
				if (ld.Patern == 2) 
				{
					Xpos = ld.Xs;
					Ypos = ld.Ys;
				} 
				else 
				{					// 直線、円の場合
					Xpos = ld.Xe;
					Ypos = ld.Ye;
				}
			}
			return workList;
		}
		// 指定の部分をオフセットして
		// ルートの補間を行う
		// 
		//  引数： listDat1Tmp : 描画パスデータ
		//		   oset     : オフセット値
		//
		//  戻り値： 補間済みリスト
		public ArrayList ofsetRenzoku(ArrayList listDat1Tmp, double oset, bool rl, bool arcAdd)
		{
			// Offsets a chain of pieces by oset to side rl and joins each offset piece to the next
			// at their intersection, trimming both; where no usable intersection exists,
			// ofsetRenzokuArcAdd inserts linking arcs. An offset below a tenth of ClassCall.eps,
			// or an empty chain, gives an empty list.
			ArrayList listDat2 = new ArrayList();
			if (Math.Abs(oset) < ClassCall.eps* 0.1 || listDat1Tmp.Count<=0) return listDat2;	//オフセット無し
			ArrayList listDat1 = new ArrayList();
			for (int i=0; i<listDat1Tmp.Count; i++) listDat1.Add((ListData)listDat1Tmp[i]);
			//第一回目
			oset += 0.0000001;
			TFPdata tfp = new TFPdata();
			TFPdata2 tfp2 = new TFPdata2();
			TFPdata3 tfp3;
			int l1=0;
			double xct, yct, rt, rb, LL, LLL;
			ListData cud;
			ListData ned;
			bool cFlag = false;
			// First and last pieces are read in travel order (Patern 2 ends swapped) to test
			// closure: a gap below ClassCall.eps counts as closed, and a gap up to 0.006, e.g.
			// 0.004, is closed by adding a short line.
			ListData t_ld1 = (ListData)listDat1[0];
			ListData t_ld2 = (ListData)listDat1[listDat1.Count-1];
			if (t_ld1.Patern == 2) 
			{					// 直線、円の場合
				ClassCall.swapDouble(ref t_ld1.Xs, ref t_ld1.Xe);
				ClassCall.swapDouble(ref t_ld1.Ys, ref t_ld1.Ye);
			}
			if (t_ld2.Patern == 2) 
			{					// 直線、円の場合
				ClassCall.swapDouble(ref t_ld2.Xs, ref t_ld2.Xe);
				ClassCall.swapDouble(ref t_ld2.Ys, ref t_ld2.Ye);
			}
			double LL2 = ClassCall.lCall(t_ld1.Xs, t_ld1.Ys, t_ld2.Xe, t_ld2.Ye);		// つながりチェック
			if (LL2 < ClassCall.eps) 
			{									// つながり確認
				cFlag = true;
			} 
			else if (LL2 >= ClassCall.eps && LL2 <= 0.006)
			{
				listDat1.Add(new ListData(t_ld1.No, 1, t_ld2.Xe, t_ld2.Ye, t_ld1.Xs, t_ld1.Ys, 0F, 0F, 0F));
				cFlag = true;									// つながり確認
			}
			try
			{
				bool f1 = false;
				bool f2;
				// Leading pieces whose offset fails, such as an arc whose offset radius is not
				// positive, are dropped until one works or the chain is empty.
				do 
				{
					cud = (ListData) listDat1[0];
					if (cud.Patern == 1) 
					{									// 直線
						tfp2 = ClassCall.ofsetL(cud.Xs, cud.Ys, cud.Xe, cud.Ye, oset, rl);
						if (tfp2.F>0) 
						{
							f1 = true;
							t_ld1 = new ListData(cud.No, 1, tfp2.x1, tfp2.y1, tfp2.x2, tfp2.y2, 0F,0F,0F);
						}
					} 
					else if (cud.Patern == 2 || cud.Patern == 3) 
					{	// 円
						tfp3 = ClassCall.ofsetC(cud.Patern, cud.Xs, cud.Ys, cud.Xe, cud.Ye, cud.Cx, cud.Cy, cud.R, oset, rl);
						if (tfp3.F==2 && tfp3.r>0) 
						{
							f1 = true;
							// An offset Patern 2 arc gets No 0 rather than cud.No, so
							// listDatCut does not treat it as coming from the same source as
							// another No-0 piece.
							if (cud.Patern == 2) 
								t_ld1 = new ListData(0, cud.Patern, tfp3.x1, tfp3.y1, tfp3.x2, tfp3.y2, cud.Cx, cud.Cy, tfp3.r);
							else
								t_ld1 = new ListData(cud.No, cud.Patern, tfp3.x1, tfp3.y1, tfp3.x2, tfp3.y2, cud.Cx, cud.Cy, tfp3.r);
						}
					}
					if (!f1) listDat1.RemoveAt(0);				// 小さすぎるデータは削除
					f2 = (!f1 && listDat1.Count>0);
				} while (f2);
				if (listDat1.Count == 1) 
				{
					listDat2.Add(t_ld1);
					return listDat2;
				}
				for (int i=1; i<=listDat1.Count; i++) 
				{
					// At i == Count a closed chain wraps: ned is the first source piece and t_ld2
					// the first stored offset, so the last join closes the loop; an open chain
					// just appends its last offset piece.
					if (i==listDat1.Count && cFlag) 
					{
						ned = (ListData)listDat1[0];
						t_ld2 = (ListData)listDat2[0];
					} 
					else 
					{
						if (i==listDat1.Count && !cFlag) 
						{
							listDat2.Add(t_ld2);
							break;
						}
						else ned = (ListData)listDat1[i];
					}
					if (i!=listDat1.Count) 
					{
						if (ned.Patern == 1) 
						{									// 直線
							tfp2 = ClassCall.ofsetL(ned.Xs, ned.Ys, ned.Xe, ned.Ye, oset, rl);
							// A line whose offset fails is skipped, and cud and t_ld1 stay for the
							// next piece.
							if (tfp2.F == 2) t_ld2 = new ListData(ned.No, 1, tfp2.x1,tfp2.y1, tfp2.x2,tfp2.y2, 0F,0F,0F);
							else continue;
						} 
						else if (ned.Patern == 2 || ned.Patern == 3) 
						{	// 円
							tfp3 = ClassCall.ofsetC(ned.Patern, ned.Xs, ned.Ys, ned.Xe, ned.Ye, ned.Cx, ned.Cy, ned.R, oset, rl);
							if (tfp3.F==2 && tfp3.r>0) 
							{
								LLL = ClassCall.lCall(tfp3.x1,tfp3.y1, tfp3.x2, tfp3.y2);
								// An offset arc shorter than 0.002 becomes a line in travel order,
								// and ned is marked as a line so later corner tests treat it as
								// one.
								if (LLL>0.002) t_ld2 = new ListData(ned.No, ned.Patern, tfp3.x1,tfp3.y1, tfp3.x2, tfp3.y2, ned.Cx, ned.Cy, tfp3.r);
								else 
								{
									if (ned.Patern == 2) t_ld2 = new ListData(ned.No, 1, tfp3.x2,tfp3.y2, tfp3.x1,tfp3.y1, 0,0,0);
									else t_ld2 = new ListData(ned.No, 1, tfp3.x1,tfp3.y1, tfp3.x2, tfp3.y2, 0,0,0);
									ned.Patern = 1;
								}
							}
							else continue;
						}
					}
					if (t_ld1.Patern == 1 && t_ld2.Patern == 1) 
					{								//-- * 直線 ＊直線の場合
						// Offset ends within the NC tolerance are joined by moving t_ld1's end
						// onto t_ld2's start.
						if (ClassCall.chkEpsNc(t_ld1.Xe, t_ld1.Ye, t_ld2.Xs, t_ld2.Ys)) 
						{					// 繋がっていたら
							tfp.F = true;
							t_ld1.Xe = t_ld2.Xs;
							t_ld1.Ye = t_ld2.Ys;
							listDat2.Add(t_ld1);
						}
						else 
						{								// 繋がっていない場合の計算
							// LL is the angle that kakudo_r gives at cud's end between cud's start
							// and ned's end; below PI/2 on one side or above 3*PI/2 on the other
							// picks crosspoint, other corners crosspoint_N.
							LL = ClassCall.kakudo_r(cud.Xs, cud.Ys, ned.Xe, ned.Ye, cud.Xe, cud.Ye);
							if ((LL<Math.PI/2 && !rl)||(LL>(Math.PI*3/2) && rl )) 
							{
								tfp = ClassCall.crosspoint(t_ld1.Xs, t_ld1.Ys, t_ld1.Xe, t_ld1.Ye, t_ld2.Xs, t_ld2.Ys, t_ld2.Xe, t_ld2.Ye);
							}
							else 
							{
								tfp = ClassCall.crosspoint_N(t_ld1.Xs, t_ld1.Ys, t_ld1.Xe, t_ld1.Ye, t_ld2.Xs, t_ld2.Ys, t_ld2.Xe, t_ld2.Ye);
							}
							if (!tfp.F && !arcAdd) tfp = ClassCall.crosspoint_N(t_ld1.Xs, t_ld1.Ys, t_ld1.Xe, t_ld1.Ye, t_ld2.Xs, t_ld2.Ys, t_ld2.Xe, t_ld2.Ye);
							if (tfp.F) 
							{
								double X1 = ClassCall.angleCall_R(t_ld1.Xs, t_ld1.Ys, tfp.x, tfp.y);			//  オフ座標での座標点
								double Y1 = ClassCall.angleCall_R(cud.Xs, cud.Ys, cud.Xe, cud.Ye);		// 　現在座標点
								double x1 = ClassCall.angleCall_R(tfp.x, tfp.y, t_ld2.Xe, t_ld2.Ye);
								double x2 = ClassCall.angleCall_R(ned.Xs, ned.Ys, ned.Xe, ned.Ye);
								// The trim is used only when both trimmed offsets keep the
								// directions of their source pieces; otherwise t_ld1 is added
								// untrimmed.
								if (ClassCall.chkEps(X1, Y1) && ClassCall.chkEps(x1, x2)) 
								{
									t_ld1.Xe = tfp.x;
									t_ld1.Ye = tfp.y;
									t_ld2.Xs = tfp.x;
									t_ld2.Ys = tfp.y;
								} 
								listDat2.Add(t_ld1);
							}
						}
					} 
					else if (t_ld1.Patern == 1 && (t_ld2.Patern == 2 || t_ld2.Patern == 3)) 
					{								//-- ＊直線　＊円弧から直線
						if ((t_ld2.Patern == 3 && ClassCall.chkEpsNc(t_ld1.Xe, t_ld1.Ye, t_ld2.Xs, t_ld2.Ys)) 
							|| (t_ld2.Patern == 2 && ClassCall.chkEpsNc(t_ld1.Xe, t_ld1.Ye, t_ld2.Xe, t_ld2.Ye))) 
						{						// つながってたら
							tfp.F = true;
							if (t_ld2.Patern == 3) 
							{
								t_ld1.Xe = t_ld2.Xs;
								t_ld1.Ye = t_ld2.Ys;
							} 
							else if (t_ld2.Patern == 2) 
							{
								t_ld1.Xe = t_ld2.Xe;
								t_ld1.Ye = t_ld2.Ye;
							}
							listDat2.Add(t_ld1);
						}
						else 
						{ 								// つながってない場合の計算
							// A point 0.018 radians into the arc from its travel start gives the
							// arc's direction for measuring the corner angle.
							if (t_ld2.Patern == 3) rt = ClassCall.angleCall_R(ned.Xs, ned.Ys, ned.Cx, ned.Cy) + 0.018F;
							else rt = ClassCall.angleCall_R(ned.Xe, ned.Ye, ned.Cx, ned.Cy) - 0.018F;
							xct = ned.Cx + Math.Cos(rt) * ned.R;
							yct = ned.Cy + Math.Sin(rt) * ned.R;
							LL = ClassCall.kakudo_r(cud.Xs, cud.Ys, xct, yct, cud.Xe, cud.Ye);
							if ((LL<Math.PI/2 && !rl)||(LL>(Math.PI*3/2) && rl )) 
							{
								tfp = ClassCall.crosspoint2ArcGet(t_ld1.Xs, t_ld1.Ys, t_ld1.Xe, t_ld1.Ye, t_ld2.Xs, t_ld2.Ys, t_ld2.Xe, t_ld2.Ye,
									t_ld2.Cx, t_ld2.Cy, t_ld2.R, t_ld1.Xe, t_ld1.Ye);
							}
							else 
							{
								tfp = ClassCall.crosspoint2Get(t_ld1.Xs, t_ld1.Ys, t_ld1.Xe, t_ld1.Ye, t_ld2.Cx, t_ld2.Cy, t_ld2.R, t_ld1.Xe, t_ld1.Ye);
							}
							if (!tfp.F && !arcAdd) tfp = ClassCall.crosspoint2Get(t_ld1.Xs, t_ld1.Ys, t_ld1.Xe, t_ld1.Ye, t_ld2.Cx, t_ld2.Cy, t_ld2.R, t_ld1.Xe, t_ld1.Ye);
							if (tfp.F) 
							{
								double X1 = ClassCall.angleCall_R(t_ld1.Xs, t_ld1.Ys, tfp.x, tfp.y);			//  オフ座標での座標点
								double Y1 = ClassCall.angleCall_R(cud.Xs, cud.Ys, cud.Xe, cud.Ye);		// 　現在座標点
								if (ClassCall.chkEps(X1, Y1)) 
								{
									// rb is the source arc's sweep; the trim is applied only if
									// the angle it removes from the offset arc is below four times
									// that sweep.
									rb = ClassCall.kakudo_r(ned.Xs, ned.Ys, ned.Xe, ned.Ye, ned.Cx, ned.Cy);		// 抜け対策
									if (t_ld2.Patern==3) 
									{
										LL = ClassCall.kakudo_r(tfp.x, tfp.y, t_ld2.Xe, t_ld2.Ye, t_ld2.Cx, t_ld2.Cy);		// 抜け対策
										if ((rb*4) > LL) 
										{
											t_ld1.Xe = tfp.x;
											t_ld1.Ye = tfp.y;
											t_ld2.Xs = tfp.x;
											t_ld2.Ys = tfp.y;
										}
									} 
									else 
									{
										LL = ClassCall.kakudo_r(t_ld2.Xs, t_ld2.Ys, tfp.x, tfp.y, t_ld2.Cx, t_ld2.Cy);		// 抜け対策
										if ((rb*4) > LL) 
										{
											t_ld1.Xe = tfp.x;
											t_ld1.Ye = tfp.y;
											t_ld2.Xe = tfp.x;
											t_ld2.Ye = tfp.y;
										}
									}
								} 
								listDat2.Add(t_ld1);
							}
						}
					} 
					else if ((t_ld1.Patern == 2 || t_ld1.Patern == 3) && t_ld2.Patern == 1) 
					{								//-- ＊円弧から直線　＊直線
						if ((t_ld1.Patern == 3 && ClassCall.chkEpsNc(t_ld1.Xe, t_ld1.Ye, t_ld2.Xs, t_ld2.Ys)) 
							|| (t_ld1.Patern == 2 && ClassCall.chkEpsNc(t_ld1.Xs, t_ld1.Ys, t_ld2.Xs, t_ld2.Ys))) 
						{						// つながってたら
							tfp.F = true;
							if (t_ld1.Patern == 3) 
							{
								t_ld1.Xe = t_ld2.Xs;
								t_ld1.Ye = t_ld2.Ys;
							} 
							else if (t_ld1.Patern == 2) 
							{
								t_ld1.Xs = t_ld2.Xs;
								t_ld1.Ys = t_ld2.Ys;
							}
							listDat2.Add(t_ld1);
						}
						else 
						{ 								// つながってない場合の計算

							// Same as the line-to-arc case with the arc leading: the sample point
							// lies 0.018 radians back from the arc's travel end.
							if (t_ld1.Patern == 3) rt = ClassCall.angleCall_R(cud.Xe, cud.Ye, cud.Cx, cud.Cy) - 0.018F;
							else rt = ClassCall.angleCall_R(cud.Xs, cud.Ys, cud.Cx, cud.Cy) + 0.018F;
							xct = cud.Cx + Math.Cos(rt) * cud.R;
							yct = cud.Cy + Math.Sin(rt) * cud.R;
							LL = ClassCall.kakudo_r(xct, yct, ned.Xe, ned.Ye, ned.Xs, ned.Ys);
							if ((LL<Math.PI/2 && !rl)||(LL>(Math.PI*3/2) && rl )) 
							{
								tfp = ClassCall.crosspoint2ArcGet(t_ld2.Xs, t_ld2.Ys, t_ld2.Xe, t_ld2.Ye, t_ld1.Xs, t_ld1.Ys, t_ld1.Xe, t_ld1.Ye,
									t_ld1.Cx, t_ld1.Cy, t_ld1.R, t_ld2.Xs, t_ld2.Ys);
							}
							else 
							{
								tfp = ClassCall.crosspoint2Get(t_ld2.Xs, t_ld2.Ys, t_ld2.Xe, t_ld2.Ye, t_ld1.Cx, t_ld1.Cy, t_ld1.R, t_ld2.Xs, t_ld2.Ys);
							}
							if (!tfp.F && !arcAdd) tfp = ClassCall.crosspoint2Get(t_ld2.Xs, t_ld2.Ys, t_ld2.Xe, t_ld2.Ye, t_ld1.Cx, t_ld1.Cy, t_ld1.R, t_ld2.Xs, t_ld2.Ys);
							if (tfp.F) 
							{
								double X1 = ClassCall.angleCall_R(tfp.x, tfp.y, t_ld2.Xe, t_ld2.Ye);			//  オフ座標での座標点
								double Y1 = ClassCall.angleCall_R(ned.Xs, ned.Ys, ned.Xe, ned.Ye);		// 　現在座標点
								if (ClassCall.chkEps(X1, Y1)) 
								{
									rb = ClassCall.kakudo_r(cud.Xs, cud.Ys, cud.Xe, cud.Ye, cud.Cx, cud.Cy);		// 抜け対策
									if (t_ld1.Patern==3) 
									{
										LL = ClassCall.kakudo_r(t_ld1.Xs, t_ld1.Ys, tfp.x, tfp.y, t_ld1.Cx, t_ld1.Cy);		// 抜け対策
										if ((rb*4) > LL) 
										{
											t_ld1.Xe = tfp.x;
											t_ld1.Ye = tfp.y;
											t_ld2.Xs = tfp.x;
											t_ld2.Ys = tfp.y;
										}
									} 
									else 
									{
										LL = ClassCall.kakudo_r(tfp.x, tfp.y, t_ld1.Xe, t_ld1.Ye, t_ld1.Cx, t_ld1.Cy);		// 抜け対策
										if ((rb*4) > LL) 
										{
											t_ld1.Xs = tfp.x;
											t_ld1.Ys = tfp.y;
											t_ld2.Xs = tfp.x;
											t_ld2.Ys = tfp.y;
										}
									}
								}
								listDat2.Add(t_ld1);
							}
						}
					} 
					else if ((t_ld1.Patern == 2 || t_ld1.Patern == 3) && (t_ld2.Patern == 2 || t_ld2.Patern == 3)) 
					{								//-- ＊円弧から円弧　＊円弧から円弧
						double Cx1, Cy1;
						if (t_ld1.Patern == 3) 
						{
							// Cx1,Cy1 is the travel end of the first offset arc and Cx2,Cy2 the
							// travel start of the second; Patern 3 ends at Xe and Patern 2 at Xs.
							Cx1 = t_ld1.Xe;
							Cy1 = t_ld1.Ye;
						} 
						else 
						{
							Cx1 = t_ld1.Xs;
							Cy1 = t_ld1.Ys;
						}
						double Cx2, Cy2;
						if (t_ld2.Patern == 3) 
						{
							Cx2 = t_ld2.Xs;
							Cy2 = t_ld2.Ys;
						} 
						else 
						{
							Cx2 = t_ld2.Xe;
							Cy2 = t_ld2.Ye;
						}
						if (ClassCall.chkEpsNc(Cx1, Cy1, Cx2, Cy2)) 
						{					// つながってたら
							tfp.F = true;
							if (t_ld1.Patern == 3) 
							{
								t_ld1.Xe = Cx2;
								t_ld1.Ye = Cy2;
							} 
							else if (t_ld1.Patern == 2) 
							{
								t_ld1.Xs = Cx2;
								t_ld1.Ys = Cy2;
							}
							listDat2.Add(t_ld1);
						}
						else 
						{ 								// つながってない場合の計算
							if (t_ld1.Patern == 3) 
							{
								// The first arc is sampled 0.0018 radians from its travel end and
								// the second 0.018 radians from its travel start; Cx1,Cy1 becomes
								// the source corner used as reference point.
								rt = ClassCall.angleCall_R(cud.Xe, cud.Ye, cud.Cx, cud.Cy) - 0.0018F;
								Cx1 = cud.Xe;
								Cy1 = cud.Ye;
							} 
							else 
							{
								rt = ClassCall.angleCall_R(cud.Xs, cud.Ys, cud.Cx, cud.Cy) + 0.0018F;
								Cx1 = cud.Xs;
								Cy1 = cud.Ys;
							}
							xct = cud.Cx + Math.Cos(rt) * cud.R;
							yct = cud.Cy + Math.Sin(rt) * cud.R;
							if (t_ld2.Patern == 3) rt = ClassCall.angleCall_R(ned.Xs, ned.Ys, ned.Cx, ned.Cy) + 0.018F;
							else rt = ClassCall.angleCall_R(ned.Xe, ned.Ye, ned.Cx, ned.Cy) - 0.018F;
							Cx2 = ned.Cx + Math.Cos(rt) * ned.R;
							Cy2 = ned.Cy + Math.Sin(rt) * ned.R;
							LL = ClassCall.kakudo_r(xct, yct, Cx2, Cy2, Cx1, Cy1);
							if ((LL<Math.PI/2 && !rl)||(LL>(Math.PI*3/2) && rl )) 
							{
								tfp = ClassCall.crosspoint4Get(t_ld1.Xs, t_ld1.Ys, t_ld1.Xe, t_ld1.Ye, t_ld2.Xs, t_ld2.Ys, t_ld2.Xe, t_ld2.Ye,
									t_ld1.Cx, t_ld1.Cy, t_ld1.R, t_ld2.Cx, t_ld2.Cy, t_ld2.R, Cx1, Cy1 );
							}
							else 
							{
								tfp = ClassCall.crosspoint3Get(t_ld1.Cx, t_ld1.Cy, t_ld1.R, t_ld2.Cx, t_ld2.Cy, t_ld2.R, Cx1, Cy1 );
							}
							if (!tfp.F && !arcAdd) tfp = ClassCall.crosspoint3Get(t_ld1.Cx, t_ld1.Cy, t_ld1.R, t_ld2.Cx, t_ld2.Cy, t_ld2.R, Cx1, Cy1);
							if (tfp.F) 
							{
								rt = ClassCall.kakudo_r(cud.Xs, cud.Ys, cud.Xe, cud.Ye, cud.Cx, cud.Cy);
								rb = ClassCall.kakudo_r(ned.Xs, ned.Ys, ned.Xe, ned.Ye, ned.Cx, ned.Cy);
								if (t_ld1.Patern==3) LL = ClassCall.kakudo_r(t_ld1.Xs, t_ld1.Ys, tfp.x, tfp.y, t_ld1.Cx, t_ld1.Cy);
								else LL = ClassCall.kakudo_r(tfp.x, tfp.y, t_ld1.Xe, t_ld1.Ye, t_ld1.Cx, t_ld1.Cy);
								if (t_ld2.Patern==3) LL2 = ClassCall.kakudo_r(tfp.x, tfp.y, t_ld2.Xe, t_ld2.Ye, t_ld2.Cx, t_ld2.Cy);
								else LL2 = ClassCall.kakudo_r(t_ld2.Xs, t_ld2.Ys, tfp.x, tfp.y, t_ld2.Cx, t_ld2.Cy);
								// Both trims must stay below four times their source sweeps.
								if ((rt*4) > LL && (rb*4) > LL2) 
								{
									if (t_ld1.Patern==3) 
									{
										t_ld1.Xe = tfp.x;
										t_ld1.Ye = tfp.y;
									} 
									else 
									{
										t_ld1.Xs = tfp.x;
										t_ld1.Ys = tfp.y;
									}
									if (t_ld2.Patern==3) 
									{
										t_ld2.Xs = tfp.x;
										t_ld2.Ys = tfp.y;
									} 
									else 
									{
										t_ld2.Xe = tfp.x;
										t_ld2.Ye = tfp.y;
									}
								}
								listDat2.Add(t_ld1);
							}
						}
					}
					// No join was found, so linking arcs around the source corner are tried.
					if (!tfp.F) 
					{				// 交点が無かった場合
						if (ofsetRenzokuArcAdd(ref listDat2, cud, ned, ref t_ld1, ref t_ld2, rl, oset)==false) l1++;
					} 
					cud = ned;
					t_ld1 = t_ld2;
				}								// 次の描写があるか調べる
				// In a closed chain the first element is replaced by the last t_ld2, which carries
				// the trim from the closing join.
				if (cFlag && listDat2.Count>0) listDat2[0] = t_ld2;
				return listDat2;
			}
			catch
			{
				// Any exception returns the pieces built so far.
				return listDat2;
			}
		}

		// オフセットしたデータ同士の交点で分割する
		//
		//		引数 : listDat2(ArrayList)　: 補間済みデータ（加飾していく）
		private void listDatCut(ref ArrayList listDat2)
		{
			// Splits pieces wherever two pieces of different No cross away from their ends: the
			// piece is cut to end at the crossing and the remainder is appended to the list, so it
			// is checked later too. A Patern 2 arc is cut with its stored ends reversed, keeping
			// its travel order.
			ListData t_ld, t_ld2, t_ld3, t_ld4;
			TFPdata tfp;
			TFPdata2 tfp2;
			double distS, distE;
			for (int i=0; i<listDat2.Count-1; i++) 
			{
				Application.DoEvents();
				if (Form1.Stop) return;
				t_ld = (ListData) listDat2[i];
				// Zero-length pieces are removed and the same index is read again.
				if (ClassCall.chkEps(t_ld.Xs, t_ld.Ys, t_ld.Xe, t_ld.Ye)) 
				{	// 初期位置調整
					listDat2.RemoveAt(i);
					i--;
				} 
				else 
				{
					for (int i2=i+1; i2<listDat2.Count; i2++) 
					{
						if (i==i2) continue;
						t_ld2 = (ListData) listDat2[(i2)];
						// Pieces with the same source No are never split against each other.
						if (t_ld.No == t_ld2.No) continue;			// 元が同じラインだったら即対象外
						if (t_ld.Patern==1 && t_ld2.Patern==1) 
						{				// 直線直線
							tfp = ClassCall.crosspoint(t_ld.Xs,t_ld.Ys,t_ld.Xe,t_ld.Ye, 
								t_ld2.Xs,t_ld2.Ys,t_ld2.Xe,t_ld2.Ye);
							if (tfp.F) 
							{	// 交点があったら
								if (!ClassCall.chkEps(tfp.x,tfp.y, t_ld.Xs,t_ld.Ys) 
									&& !ClassCall.chkEps(tfp.x,tfp.y, t_ld.Xe,t_ld.Ye)) 
								{
									t_ld3 = t_ld;
									t_ld.Xe = tfp.x; t_ld.Ye = tfp.y;
									listDat2[i] = t_ld;
									t_ld3.Xs = tfp.x; t_ld3.Ys = tfp.y;
									listDat2.Add(t_ld3);
								}
								if (!ClassCall.chkEps(tfp.x,tfp.y, t_ld2.Xs,t_ld2.Ys) 
									&& !ClassCall.chkEps(tfp.x,tfp.y, t_ld2.Xe,t_ld2.Ye)) 
								{
									t_ld3 = t_ld2;
									t_ld2.Xs = tfp.x; t_ld2.Ys = tfp.y;
									listDat2[i2] = t_ld2;
									t_ld3.Xe = tfp.x; t_ld3.Ye = tfp.y;
									listDat2.Add(t_ld3);
								}
							}
						} 
						else 
						{											// 円弧直線
							if (t_ld.Patern==1 && t_ld2.Patern>=2) 
							{		// 直線円
								tfp2 = ClassCall.crosspoint2Arc(t_ld.Xs,t_ld.Ys,t_ld.Xe,t_ld.Ye, 
									t_ld2.Xs,t_ld2.Ys,t_ld2.Xe,t_ld2.Ye, 
									t_ld2.Cx,t_ld2.Cy,t_ld2.R);
							} 
							else if (t_ld.Patern>=2 && t_ld2.Patern==1) 
							{
								// 円直線
								tfp2 = ClassCall.crosspoint2Arc(t_ld2.Xs,t_ld2.Ys,t_ld2.Xe,t_ld2.Ye, 
									t_ld.Xs,t_ld.Ys,t_ld.Xe,t_ld.Ye, 
									t_ld.Cx,t_ld.Cy,t_ld.R);
							} 
							else 
							{
								// 円円
								tfp2 = ClassCall.crosspoint4(t_ld.Xs,t_ld.Ys,t_ld.Xe,t_ld.Ye, 
									t_ld2.Xs,t_ld2.Ys,t_ld2.Xe,t_ld2.Ye, 
									t_ld.Cx,t_ld.Cy,t_ld.R, 
									t_ld2.Cx,t_ld2.Cy,t_ld2.R);
							}
							if (tfp2.F==1) 
							{								// 交点が１つの場合
								if (!ClassCall.chkEps(tfp2.x1,tfp2.y1, t_ld.Xs,t_ld.Ys) 
									&& !ClassCall.chkEps(tfp2.x1,tfp2.y1, t_ld.Xe,t_ld.Ye)) 
								{
									t_ld3 = t_ld;
									if (t_ld.Patern==2) 
									{
										t_ld.Xs = tfp2.x1; 
										t_ld.Ys = tfp2.y1;
										t_ld3.Xe = tfp2.x1; 
										t_ld3.Ye = tfp2.y1;
									} 
									else 
									{
										t_ld.Xe = tfp2.x1; 
										t_ld.Ye = tfp2.y1;
										t_ld3.Xs = tfp2.x1; 
										t_ld3.Ys = tfp2.y1;
									}
									listDat2[i] = t_ld;
									listDat2.Add(t_ld3);
								}
								if (!ClassCall.chkEps(tfp2.x1,tfp2.y1, t_ld2.Xs,t_ld2.Ys) 
									&& !ClassCall.chkEps(tfp2.x1,tfp2.y1, t_ld2.Xe,t_ld2.Ye)) 
								{
									t_ld3 = t_ld2;
									if (t_ld2.Patern==2) 
									{
										t_ld2.Xe = tfp2.x1; 
										t_ld2.Ye = tfp2.y1;
										t_ld3.Xs = tfp2.x1; 
										t_ld3.Ys = tfp2.y1;
									} 
									else 
									{
										t_ld2.Xs = tfp2.x1; 
										t_ld2.Ys = tfp2.y1;
										t_ld3.Xe = tfp2.x1; 
										t_ld3.Ye = tfp2.y1;
									}
									listDat2[(i2)] = t_ld2;
									listDat2.Add(t_ld3);
								}
							} 
							else if (tfp2.F==2) 
							{								// 交点が２つの場合
								if (t_ld.Patern==1) 
								{
									distS = ClassCall.lCall(t_ld.Xs,t_ld.Ys, tfp2.x1,tfp2.y1);
									distE = ClassCall.lCall(t_ld.Xs,t_ld.Ys, tfp2.x2,tfp2.y2);
								} 
								else 
								{
									distS = ClassCall.kakudo_r(t_ld.Xs,t_ld.Ys, tfp2.x1,tfp2.y1, t_ld.Cx, t_ld.Cy);
									distE = ClassCall.kakudo_r(t_ld.Xs,t_ld.Ys, tfp2.x2,tfp2.y2, t_ld.Cx, t_ld.Cy);
								}
								// With two crossings, the one nearer the piece's start comes
								// first, measured as length on a line and as angle on an arc.
								if (distS > distE) 
								{
									ClassCall.swapDouble(ref tfp2.x1, ref tfp2.x2);
									ClassCall.swapDouble(ref tfp2.y1, ref tfp2.y2);
								}
								if (ClassCall.chkEps(tfp2.x1,tfp2.y1, t_ld.Xs,t_ld.Ys) 
									&& !ClassCall.chkEps(tfp2.x2,tfp2.y2, t_ld.Xe,t_ld.Ye )) 
								{	// ５ｘ４の時エラーあり
									t_ld3 = t_ld;
									t_ld3.Xs = tfp2.x2; 
									t_ld3.Ys = tfp2.y2;
									listDat2.Add(t_ld3);
									t_ld.Xe = tfp2.x2; t_ld.Ye = tfp2.y2;
									listDat2[i] = t_ld;
								}
								if (ClassCall.chkEps(tfp2.x1,tfp2.y1, t_ld.Xs,t_ld.Ys) 
									&& !ClassCall.chkEps(tfp2.x2,tfp2.y2, t_ld.Xe,t_ld.Ye )) 
								{	// ５ｘ３
									t_ld3 = t_ld;
									t_ld3.Xs = tfp2.x1; 
									t_ld3.Ys = tfp2.y1;
									listDat2.Add(t_ld3);
									t_ld.Xe = tfp2.x1; t_ld.Ye = tfp2.y1;
									listDat2[i] = t_ld;
								}
								// Both crossings inside the piece cut it into three parts: start
								// to first, first to second, second to end.
								if (!ClassCall.chkEps(tfp2.x1,tfp2.y1, t_ld.Xs,t_ld.Ys) 
									&& !ClassCall.chkEps(tfp2.x2,tfp2.y2, t_ld.Xe,t_ld.Ye)) 
								{	// ５ｘ１
									t_ld3 = t_ld;
									t_ld4 = t_ld;
									t_ld3.Xs = tfp2.x1; 
									t_ld3.Ys = tfp2.y1;
									t_ld3.Xe = tfp2.x2; 
									t_ld3.Ye = tfp2.y2;
									listDat2.Add(t_ld3);
									t_ld4.Xs = tfp2.x2; 
									t_ld4.Ys = tfp2.y2;
									listDat2.Add(t_ld4);
									t_ld.Xe = tfp2.x1; t_ld.Ye = tfp2.y1;
									listDat2[i] = t_ld;
								}
								//---
								if (t_ld2.Patern==1) 
								{
									distS = ClassCall.lCall(t_ld2.Xs,t_ld2.Ys, tfp2.x1,tfp2.y1);
									distE = ClassCall.lCall(t_ld2.Xs,t_ld2.Ys, tfp2.x2,tfp2.y2);
								} 
								else 
								{
									distS = ClassCall.kakudo_r(t_ld2.Xs,t_ld2.Ys, tfp2.x1,tfp2.y1, t_ld2.Cx, t_ld2.Cy);
									distE = ClassCall.kakudo_r(t_ld2.Xs,t_ld2.Ys, tfp2.x2,tfp2.y2, t_ld2.Cx, t_ld2.Cy);
								}
								if (distS > distE) 
								{
									ClassCall.swapDouble(ref tfp2.x1, ref tfp2.x2);
									ClassCall.swapDouble(ref tfp2.y1, ref tfp2.y2);
								}
								if (ClassCall.chkEps(tfp2.x1,tfp2.y1, t_ld2.Xs,t_ld2.Ys) 
									&& !ClassCall.chkEps(tfp2.x2,tfp2.y2, t_ld2.Xe,t_ld2.Ye )) 
								{	// ５ｘ４の時エラーあり
									t_ld3 = t_ld2;
									t_ld3.Xs = tfp2.x2; 
									t_ld3.Ys = tfp2.y2;
									listDat2.Add(t_ld3);
									t_ld2.Xe = tfp2.x2; 
									t_ld2.Ye = tfp2.y2;
									listDat2[i2] = t_ld2;
								}
								if (ClassCall.chkEps(tfp2.x1,tfp2.y1, t_ld2.Xs,t_ld2.Ys) 
									&& !ClassCall.chkEps(tfp2.x2,tfp2.y2, t_ld2.Xe,t_ld2.Ye )) 
								{	// ５ｘ３
									t_ld3 = t_ld2;
									t_ld3.Xs = tfp2.x1; 
									t_ld3.Ys = tfp2.y1;
									listDat2.Add(t_ld3);
									t_ld2.Xe = tfp2.x1; 
									t_ld2.Ye = tfp2.y1;
									listDat2[i2] = t_ld2;
								}
								if (!ClassCall.chkEps(tfp2.x1,tfp2.y1, t_ld2.Xs,t_ld2.Ys) 
									&& !ClassCall.chkEps(tfp2.x2,tfp2.y2, t_ld2.Xe,t_ld2.Ye)
									&& !ClassCall.chkEps(tfp2.x1,tfp2.y1, t_ld2.Xe,t_ld2.Ye) 
									&& !ClassCall.chkEps(tfp2.x2,tfp2.y2, t_ld2.Xs,t_ld2.Ys)) 
								{	// ５ｘ１
									t_ld3 = t_ld2;
									t_ld4 = t_ld2;
									t_ld3.Xs = tfp2.x1; 
									t_ld3.Ys = tfp2.y1;
									t_ld3.Xe = tfp2.x2; 
									t_ld3.Ye = tfp2.y2;
									listDat2.Add(t_ld3);
									t_ld4.Xs = tfp2.x2; 
									t_ld4.Ys = tfp2.y2;
									listDat2.Add(t_ld4);
									t_ld2.Xe = tfp2.x1; 
									t_ld2.Ye = tfp2.y1;
									listDat2[i2] = t_ld2;
								}
							}
						}
					}
				}
			}
		}

		// 加工パスと外周パスの交点カット
		//
		//		引数 : listDat1(ArrayList) : 描画パスデータ オフセットした生データ
		//			   listDat2(ArrayList)　: 補間済みデータ（加飾していく）
		private void listDatClossCut(ArrayList listDat1, ref ArrayList listDat2, double RR)
		{
			// Removes offset pieces that come closer than the offset distance to any source piece.
			// RR is lowered by 0.0001 so pieces lying exactly at the offset distance stay; an
			// offset of 0.5 tests against 0.4999.
			RR -= 0.0001;		// addによる誤差調整
			ListData t_ld=new ListData(), t_ld2=new ListData();
			double xs,ys, xe,ye;		// Linelistの座標記憶用
			bool f1;
			TFPdata tfp = new TFPdata();
			TFPdata2 tfp2 = new TFPdata2();
			T2Ddata tyC = new T2Ddata();
			for (int i=0; i<listDat1.Count; i++)
			{
				Application.DoEvents();
				if (Form1.Stop) return;
				t_ld = (ListData) listDat1[i];	// 外周データ
				f1 = false;
				for (int i2=0; i2<listDat2.Count; )
				{
					t_ld2 = (ListData) listDat2[i2];	// 外周データ
					xs = t_ld2.Xs;
					ys = t_ld2.Ys;
					xe = t_ld2.Xe;
					ye = t_ld2.Ye;
					if (t_ld2.Patern == 1) 
					{									// 片方の中点を算出
						// The offset piece's midpoint, taken along the arc for arcs, is the third
						// test point after its two ends.
						tyC = ClassCall.tyuuten(t_ld2.Xs,t_ld2.Ys, t_ld2.Xe,t_ld2.Ye);
					} 
					else if (t_ld2.Patern == 2 || t_ld2.Patern == 3) 
					{		// 片方の中点を算出
						tyC = ClassCall.tyuuten(t_ld2.Xs,t_ld2.Ys, t_ld2.Xe,t_ld2.Ye,t_ld2.Cx,t_ld2.Cy,t_ld2.R);
					}
					// 外周データをオフセットした部分と交点があるかチェック
					if (t_ld.Patern == 1) 
					{									// 直線の中割をチェック
						f1 = ClassCall.crosspoint2Chk(t_ld.Xs,t_ld.Ys,t_ld.Xe,t_ld.Ye , xs,ys , RR);
						if (!f1) f1 = ClassCall.crosspoint2Chk(t_ld.Xs,t_ld.Ys,t_ld.Xe,t_ld.Ye , xe,ye , RR);
						if (!f1) f1 = ClassCall.crosspoint2Chk(t_ld.Xs,t_ld.Ys,t_ld.Xe,t_ld.Ye , tyC.x,tyC.y , RR);
						// If none of the three points is within RR, a direct crossing between the
						// two pieces also removes the offset piece.
						if (!f1) 
						{									// 線分と線分の交点チェック
							if (t_ld2.Patern == 1) 
							{							// 直線
								tfp = ClassCall.crosspoint(t_ld.Xs,t_ld.Ys,t_ld.Xe,t_ld.Ye, xs,ys,xe,ye);
								if (tfp.F) f1 = true;
							} 
							else 
							{									// 円弧
								tfp2 = ClassCall.crosspoint2Arc(t_ld.Xs,t_ld.Ys,t_ld.Xe,t_ld.Ye, 
									xs,ys,xe,ye, 
									t_ld2.Cx,t_ld2.Cy,t_ld2.R);
								if (tfp2.F>0) f1 = true;
							}
						}
					} 
					else if (t_ld.Patern == 2 || t_ld.Patern == 3) 
					{		// 円弧中点と中割
						f1 = ClassCall.crosspoint3ArcChk(t_ld.Xs,t_ld.Ys,t_ld.Xe,t_ld.Ye, 
							t_ld.Cx,t_ld.Cy,t_ld.R,  xs,ys, RR);
						if (!f1) 
						{
							f1 = ClassCall.crosspoint3ArcChk(t_ld.Xs,t_ld.Ys,t_ld.Xe,t_ld.Ye, 
								t_ld.Cx,t_ld.Cy,t_ld.R,  xe,ye, RR);
						}
						if (!f1) 
						{
							f1 = ClassCall.crosspoint3ArcChk(t_ld.Xs,t_ld.Ys,t_ld.Xe,t_ld.Ye, 
								t_ld.Cx,t_ld.Cy,t_ld.R,  tyC.x,tyC.y, RR);
						}
						if (!f1) 
						{// 線分と線分の交点チェック
							if (t_ld2.Patern == 1) 
							{							// 直線 外周を取得
								tfp2 = ClassCall.crosspoint2Arc(xs,ys,xe,ye, 
									t_ld.Xs,t_ld.Ys,t_ld.Xe,t_ld.Ye, 
									t_ld.Cx,t_ld.Cy,t_ld.R);
							} 
							else 
							{									// 円弧
								//-- 内側の円弧判定--
								tfp2 = ClassCall.crosspoint4(t_ld.Xs,t_ld.Ys,t_ld.Xe,t_ld.Ye, 
									xs,ys,xe,ye, 
									t_ld.Cx,t_ld.Cy,t_ld.R, 
									t_ld2.Cx,t_ld2.Cy,t_ld2.R);
							}
							if (tfp2.F>0) f1 = true;
						}
					}
					// i2 advances only when nothing was removed, since RemoveAt shifts the next
					// piece into i2.
					if (f1) 
					{
						listDat2.RemoveAt(i2);		// 削除して終わり
						f1 = false;
					}
					else i2++;
				}
			}
		}		
	
		private void listDatClossCut2(ArrayList listDat1, ref ArrayList listDat2)
		{
			// Removes every offset piece that an intersection helper reports as meeting any source
			// piece.
			ListData t_ld = new ListData(), t_ld2 = new ListData();
			bool f1;
			TFPdata tfp = new TFPdata();
			TFPdata2 tfp2 = new TFPdata2();
			for (int i=0; i<listDat1.Count; i++) 
			{
				Application.DoEvents();
				if (Form1.Stop) return;
				t_ld = (ListData) listDat1[i];
				for (int i2=0; i2<listDat2.Count; ) 
				{
					f1 = false;
					t_ld2 = (ListData) listDat2[i2];
					if (t_ld.Patern == 1 && t_ld2.Patern == 1) 
					{				// 直線直線
						tfp = ClassCall.crosspoint(t_ld.Xs,t_ld.Ys,t_ld.Xe,t_ld.Ye, 
							t_ld2.Xs,t_ld2.Ys,t_ld2.Xe,t_ld2.Ye);
						if (tfp.F) f1 = true;
					} 
					else 
					{										// 円弧直線
						if (t_ld.Patern == 1 && t_ld2.Patern >= 2) 
						{		// 直線円
							tfp2 = ClassCall.crosspoint2Arc(t_ld.Xs,t_ld.Ys,t_ld.Xe,t_ld.Ye, 
								t_ld2.Xs,t_ld2.Ys,t_ld2.Xe,t_ld2.Ye, 
								t_ld2.Cx,t_ld2.Cy,t_ld2.R);
						} 
						else if (t_ld.Patern >= 2 && t_ld2.Patern == 1) 
						{
							// 円直線
							tfp2 = ClassCall.crosspoint2Arc(t_ld2.Xs,t_ld2.Ys,t_ld2.Xe,t_ld2.Ye, 
								t_ld.Xs,t_ld.Ys,t_ld.Xe,t_ld.Ye, 
								t_ld.Cx,t_ld.Cy,t_ld.R);
						} 
						else if (t_ld.Patern >= 2 && t_ld2.Patern >= 2) 
						{// 円円
							tfp2 = ClassCall.crosspoint4(t_ld.Xs,t_ld.Ys,t_ld.Xe,t_ld.Ye, 
								t_ld2.Xs,t_ld2.Ys,t_ld2.Xe,t_ld2.Ye, 
								t_ld.Cx,t_ld.Cy,t_ld.R, 
								t_ld2.Cx,t_ld2.Cy,t_ld2.R);
						}
						if (tfp2.F>0) f1 = true;
					}
					if (f1) listDat2.RemoveAt(i2);
					else i2++;
				}
			}
		}

		// 近い点を自動整列
		public void listDatGrp(ref ArrayList listDat2, bool loopChk)
		{
			// Chains pieces into closed loops numbered by Grp from 1. A chain starts at a piece
			// some other piece leads into, follows successors found by chkNextLoop, and closes
			// when a travel end returns within chkEpsNc2 of its start. With no successor, loopChk
			// true discards the open chain and false keeps it as its own group. Duplicates are
			// then dropped and pieces shorter than 0.002 after a line of the same group merged
			// into it.
			if (!(listDat2.Count>1)) return;
			ArrayList tempList1 = new ArrayList(); // 一時配列
			ArrayList tempList2 = new ArrayList(); // 一時配列
			ListData ld1, ld2;
			int grp = 0;
			bool chkF = false;
			int i1 = 0;
			double px1 = 0F, py1 = 0F;
			double px2, py2;
			int ch = -1;
			do 
			{
				ld1 = (ListData)listDat2[i1];
				if (tempList1.Count==0) 
				{
					// A piece that nothing leads into cannot lie on a loop and is removed.
					if (!loopEndChk(listDat2, ld1, i1)) 
					{			// ループ終わりの場合は抜ける
						listDat2.RemoveAt(i1);
						i1=0;
						continue;
					}
					// ポイント記憶
					if (ld1.Patern == 2) 
					{
						px1 = ld1.Xe; 
						py1 = ld1.Ye;
					} 
					else 
					{
						px1 = ld1.Xs; 
						py1 = ld1.Ys;
					}
				}
				chkF = false;
				for (int i2=0; i2<listDat2.Count; i2++) 
				{
					if (i1 == i2) continue;
					ld2 = (ListData)listDat2[i2];
					if (chkNextLoop(ld1, ld2)) 
					{
						// When several pieces follow ld1, getLoopNo picks one of them.
						ch = getLoopNo(px1, py1, ld1, ld2, i2, listDat2);
						if (i2!=ch) ld2 = (ListData) listDat2[ch];
						if (tempList1.Count==0) 
						{
							// A first pair that is the same segment in either direction is a
							// back-and-forth, and both are removed.
							if ((ClassCall.chkEps(ld1.Xe, ld1.Ye, ld2.Xs, ld2.Ys) && ClassCall.chkEps(ld1.Xs, ld1.Ys, ld2.Xe, ld2.Ye))
								||(ClassCall.chkEps(ld1.Xe, ld1.Ye, ld2.Xe, ld2.Ye) && ClassCall.chkEps(ld1.Xs, ld1.Ys, ld2.Xs, ld2.Ys))) 
							{
								if (i1<ch) 
								{
									listDat2.RemoveAt(ch);
									listDat2.RemoveAt(i1);
								} else 
								{
									listDat2.RemoveAt(i1);
									listDat2.RemoveAt(ch);
								}
								ch = 0;
							} else 
							{
								tempList1.Add(ld1);
								tempList1.Add(ld2);
								listDat2.RemoveAt(i1);
							}
						} 
						else 
						{
							if (ld2.Patern == 2) 
							{
								px2 = ld2.Xs;
								py2 = ld2.Ys;
							} 
							else 
							{
								px2 = ld2.Xe;
								py2 = ld2.Ye;
							}
							tempList1.Add(ld2);
							listDat2.RemoveAt(i1);
							if (ClassCall.chkEpsNc2(px1, py1, px2, py2)) 
							{//--終了--
								grp ++;
								for (int i=0; i<tempList1.Count; i++)
								{
									ld1 = (ListData) tempList1[i];
									ld1.Grp = grp;
									tempList2.Add(ld1);
								}
								tempList1.Clear();
							}
						}
						//--次のチェック対象へ（後ろ）--
						chkF = true;
						// The successor becomes the next piece to extend; its index drops by one
						// when the removed piece lay before it.
						if (i1<ch) i1 = ch-1;
						else i1 = ch;
						break;
					}
					if (i2==listDat2.Count-1) chkF = false;
				}
				// 前後に繋がっていないデータを削除
				if (!chkF) 
				{
					if (!loopChk) 
					{			// ループチェック用
						if (tempList1.Count>0) grp ++;
						for (int i=0; i<tempList1.Count; i++) 
						{
							ld1 = (ListData)tempList1[i];
							ld1.Grp = grp;
							tempList2.Add(ld1);
						}
					}
					listDat2.RemoveAt(i1);
					i1=0;
					tempList1.Clear();
				}
			}
			while (listDat2.Count>0);
			listDat2.Clear();
			bool flag;
			// Pieces with equal start, end and Patern are kept once.
			for (int i2=0; i2<tempList2.Count; i2++) 
			{
				flag = false;
				for (int i3=0; i3<listDat2.Count; i3++) 
				{
					ld1 = (ListData) listDat2[i3];
					ld2 = (ListData) tempList2[i2];
					if (ClassCall.chkEps(ld1.Xs, ld1.Ys, ld2.Xs, ld2.Ys) && 
						ClassCall.chkEps(ld1.Xe, ld1.Ye, ld2.Xe, ld2.Ye) && 
						ld1.Patern == ld2.Patern) 
					{
						flag = true;
						break;
					}
				}
				if (!flag) listDat2.Add((ListData)tempList2[i2]);
			}
			
			// 同じ直線でくっついてたら結合
			for (int i2=0; i2<listDat2.Count ;i2++) 
			{
				// Index 0 is compared with the last piece, so merging wraps across the end of the
				// list.
				if (i2==0) ld1 = (ListData) listDat2[listDat2.Count-1];
				else ld1 = (ListData) listDat2[i2-1];
				ld2 = (ListData) listDat2[i2];
				// The short piece's travel end becomes the line's end and the short piece is
				// removed; i2 is decremented to check the new neighbour.
				if (ld1.Patern == 1 && ld1.Grp == ld2.Grp && 
					ClassCall.lCall(ld2.Xs, ld2.Ys, ld2.Xe, ld2.Ye) < 0.002) 
				{
					if (ld2.Patern == 2) 
					{
						ld1.Xe = ld2.Xs;
						ld1.Ye = ld2.Ys;
					} 
					else 
					{
						ld1.Xe = ld2.Xe;
						ld1.Ye = ld2.Ye;
					}
					if (i2==0) 
					{
						listDat2[listDat2.Count-1] = ld1;
						listDat2.RemoveAt(0);
					} 
					else 
					{
						listDat2[i2-1] = ld1;
						listDat2.RemoveAt(i2);
					}
					i2--;
				}
			}
		}

		// ループが終わりになっているかをチェック
		//		引数 :  数
		//
		//
		private bool loopEndChk(ArrayList listDat, ListData d1, int no) 
		{
			// True when some other piece has d1 as its successor.
			ListData ld2;
			//--ループ終わりの場合は抜ける--
			for (int i1=0; i1<listDat.Count; i1++) 
			{
				if (i1==no) continue;
				ld2 = (ListData)listDat[i1];
				if (chkNextLoop(ld2,d1)) return true;
			}
			return false;
		}

		// 繋がったルート確認
		//		引数 : 処理対象ルート
		//
		//		戻り値 : True＝＝繋がっている
		private bool chkNextLoop(ListData d1, ListData d2) 
		{
			// Compares d1's travel end with d2's travel start: for every Patern except 2, Xs,Ys is
			// the start and Xe,Ye the end, and Patern 2 swaps them.
			if (d1.Patern != 2 && d2.Patern != 2) 
				return ClassCall.chkEpsNc2(d1.Xe,d1.Ye, d2.Xs,d2.Ys);
			
			else if (d1.Patern == 2 && d2.Patern != 2) 
				return ClassCall.chkEpsNc2(d1.Xs,d1.Ys, d2.Xs,d2.Ys);

			else if (d1.Patern != 2 && d2.Patern == 2) 
				return ClassCall.chkEpsNc2(d1.Xe,d1.Ye, d2.Xe,d2.Ye);

			else 
				return ClassCall.chkEpsNc2(d1.Xs,d1.Ys, d2.Xe,d2.Ye);
		}

		// つながったルートが存在しているかチェック
		//		引数 : x0, y0 : 計算基準となるルート
		//			   d0     : 計算基準となるルート
		//			   d1     : 繋がっているか調べるデータ
		//			   st     : d1のNo
		//			   
		//		戻り値 : 正しいと思われるリストDatNo
		private int getLoopNo(double x0, double y0, ListData d0, ListData d1, int st, ArrayList listDat2)
		{
			// Looks after index st for up to two more pieces that also follow d0 (ch2, then ch3)
			// and chooses a branch. With only d1 it returns st. With one more it returns ch2 when
			// d0 and d1 share a source No but ch2 does not, or when all differ and a piece
			// following ch2 is found before one following d1. With two more, each piece is checked
			// in list order against d1, ch2, then ch3, and the first branch found wins.
			int lNo = st;			// 戻り値
			int ct = st;			// チェック対象
			int ch2 = st;			// チェック対象
			int ch3 = st;			// チェック対象
			ListData ld2, ld3, ld4;
			bool flag;
			//--次のチェック対象を取得--
			for (int i2=st+1; i2<listDat2.Count; i2++) 
			{
				ld2 = (ListData)listDat2[i2];
				if (chkNextLoop(d0, ld2)) 
				{
					if (ct==ch2) ch2 = i2;
					else if (ct==ch3) 
					{
						ch3 = i2;
						break;
					}
				}
			}
			//--決まる--
			if (ch2 == st && ch3 == st) return lNo;
			// d0より他に繋がってる部分があった場合
			else if (ch2 != st && ch3 == st) 
			{
				ld2 = (ListData) listDat2[ch2];
				if (d0.No != d1.No && d0.No != ld2.No) 
				{
					// d1と繋がる部分が有れば・・・
					flag = false;
					for (int i2=0; i2<listDat2.Count; i2++) 
					{
						if ( i2==ch2) continue;
						ld3 = (ListData)listDat2[i2];
						if (chkNextLoop(d1, ld3)) 
						{
							break;
						}
						else if (chkNextLoop(ld2, ld3)) 
						{
							flag = true;
							break;
						}
					}
					if (flag) return ch2;
					else return lNo;
				}
				//--d0.Noとd1.Noの数が同じで代替ルートの場合--
				else if (d0.No == d1.No && d0.No != ld2.No) return ch2;
				else return lNo;
			}
			//--再検索--
			else 
			{
				ld2 = (ListData) listDat2[ch2];
				ld3 = (ListData) listDat2[ch3];
				//----
				flag = false;
				bool flag2 = false, flag3 = false;
				for (int i3=0; i3<listDat2.Count; i3++) 
				{
					if (i3==ch2 || i3==ch3) continue;
					ld4 = (ListData) listDat2[i3];
					if (d0.No != d1.No && chkNextLoop(d1, ld4)) 
					{
						break;
					}
					else if (d0.No != ld2.No && chkNextLoop(ld2, ld4)) 
					{
						flag2 = true;
						break;
					} 
					else if (d0.No != ld3.No && chkNextLoop(ld3, ld4)) 
					{
						flag3 = true;
						break;
					}
				}
				if (flag3) return ch3;
				else if (flag2) return ch2;
				else return lNo;
			}
		}

		//--図面変化がアウトラインに当たったら削除--
		private void listDatOutChk(ref ArrayList line)
		{
			// Removes pieces with any end outside the box of Form1.outSizeX by Form1.outSizeY
			// centred on the origin; outSizeX 100 keeps x from -50 to 50. Arcs are judged by their
			// ends only.
			ListData ld;
			double xSi = Form1.outSizeX/2.0F;
			double ySi = Form1.outSizeY/2.0F;
			for (int i=0; i<line.Count; i++) 
			{
				ld = (ListData) line[i];
				if (ld.Xs < -xSi || ld.Xs > xSi || ld.Xe < -xSi || ld.Xe > xSi ||
					ld.Ys < -ySi || ld.Ys > ySi || ld.Ye < -ySi || ld.Ye > ySi) 
				{
					line.RemoveAt(i);
					i--;
				}
			}
		}

		/////////////////////////////////////////////////////////
		// 繋がっているルートが存在しているので、それを無視して
		// 描写する
		//
		//		引数 : ldc, ldn : 元データ（現在、次）
		//			   cud, ned : オフセット後データ（現在、次）
		private bool ofsetRenzokuArcAdd(ref ArrayList listDat2, ListData ldc, ListData ldn, 
								ref ListData cud, ref ListData ned, bool rl, double oset) 
		{
			// Called when offsets cud and ned of source pieces ldc and ldn do not meet. (xs,ys) is
			// ldc's travel end and (xs1,ys1) ldn's travel start; xs2/xn2 and xs3/xn3 are the
			// travel start and end of cud and ned. Returns true when it added or trimmed pieces.
			byte f0 = 0;
			double xs,ys;
			if (ldc.Patern == 2) 
			{
				xs = ldc.Xs; ys = ldc.Ys;
			} 
			else 
			{
				xs = ldc.Xe; ys = ldc.Ye;
			}
			double xs1,ys1;
			if (ldn.Patern == 2) 
			{
				xs1 = ldn.Xe; ys1 = ldn.Ye;
			} 
			else 
			{
				xs1 = ldn.Xs; ys1 = ldn.Ys;
			}
			double xs2,ys2, xn2,yn2;
			if (cud.Patern == 2) 
			{
				xs2 = cud.Xe; ys2 = cud.Ye;
				xn2 = cud.Xs; yn2 = cud.Ys;
			} 
			else 
			{
				xs2 = cud.Xs; ys2 = cud.Ys;
				xn2 = cud.Xe; yn2 = cud.Ye;
			}
			double xs3,ys3, xn3,yn3;
			if (ned.Patern == 2) 
			{
				xs3 = ned.Xe; ys3 = ned.Ye;
				xn3 = ned.Xs; yn3 = ned.Ys;
			} 
			else 
			{
				xs3 = ned.Xs; ys3 = ned.Ys;
				xn3 = ned.Xe; yn3 = ned.Ye;
			}

			// If the source pieces meet, cud is added and an arc of radius oset around the corner
			// links cud's end to ned's start, rounding the corner.
			if (ClassCall.lCall(xs,ys, xs1,ys1) < ClassCall.eps) 
			{	// 同じ座標
				listDat2.Add(cud);
				ofsetRenzokuArcAddSub( ref listDat2, rl, xn2,yn2, xs3,ys3, xs,ys, oset);
				return true;
			}
			TFPdata2 tfp2 = new TFPdata2(0,0,0,0,0), tfp2_2 = new TFPdata2(0,0,0,0,0);
			TFPdata tfp = new TFPdata();
			if (cud.Patern == 1 && ned.Patern == 1) 
			{									// ＊直線 ＊直線
				/////////////////////////////////////////////////////////
				// 交点が無かった場合は曲線処理
				//
				//		描写エリアを０度分補間
				//		この際、始点と終点の座標がエラーが出る形状の場合
				//		無限ループ容疑が遅れるので、そこの処理を追記。
				//		
				//		交点が出来る場合(結果が複雑に成る）場合
				//		交点を算出し直して繋げる
				if (ClassCall.chkEps(
							ClassCall.angleCall_R(cud.Xs,cud.Ys, cud.Xe,cud.Ye), 
							ClassCall.angleCall_R(ned.Xe,ned.Ye, ned.Xs,ned.Ys))) 
				{
					// 再計算
					T2Ddata tyC = ClassCall.tyuuten(cud.Xe,cud.Ye, ned.Xs,ned.Ys);
					// For source lines pointing the same way, the linking arc is centred midway
					// between cud's end and ned's start.
					listDat2.Add(cud);
					ofsetRenzokuArcAddSub( ref listDat2, rl, xn2,yn2, ned.Xs,ned.Ys, tyC.x,tyC.y, oset);	
					return true;
				} 
				// tfp2 tests whether ned's offset comes within oset of ldc's end and tfp2_2
				// whether cud's offset comes within oset of ldn's start; a single hit trims that
				// piece to the circle and arcs around the matching corner.
				tfp2 = ClassCall.crosspoint2(xs3,ys3,xn3,yn3, xs,ys, oset);
				tfp2_2 = ClassCall.crosspoint2(xs2,ys2,xn2,yn2, xs1,ys1, oset);
				if (tfp2.F > 0 && tfp2_2.F == 0) 
				{
					listDat2.Add(cud);
					tfp = ClassCall.crosspoint2Get(xs3,ys3,xn3,yn3, xs,ys, oset, xs3,ys3);
					ofsetRenzokuArcAddSub(ref listDat2, rl, xn2,yn2, tfp.x, tfp.y, xs,ys, oset);
					ned.Xs = tfp.x;
					ned.Ys = tfp.y;
				} 
				else if (tfp2_2.F > 0 && tfp2.F == 0) 
				{
					tfp = ClassCall.crosspoint2Get(xs2,ys2,xn2,yn2, xs1,ys1, oset, xn2,yn2);
					cud.Xe = tfp.x;
					cud.Ye = tfp.y;
					listDat2.Add(cud);
					ofsetRenzokuArcAddSub(ref listDat2, rl, tfp.x, tfp.y, xs3,ys3, xs1,ys1, oset);
				} 
				else if (tfp2.F == 0 && tfp2_2.F == 0) 
				{
					// f0 1 means neither offset reaches the other corner; f0 above 10 means both
					// do.
					f0 = 1;
				} 
				else if (tfp2.F > 0 && tfp2_2.F > 0) 
				{									// 交点が有る場合
					tfp = ClassCall.crosspoint_N(
										ldc.Xs,ldc.Ys, ldc.Xe,ldc.Ye, 
										ldn.Xs,ldn.Ys, ldn.Xe,ldn.Ye);
					if (tfp.F) 
					{			// そもそも、交点があるのか・・・
						listDat2.Add(cud);
						ofsetRenzokuArcAddSub( ref listDat2, rl, xn2,yn2, xs3,ys3, tfp.x,tfp.y, oset);	
						return true;
					}
					f0 = 11;
				}
			} 
			else if (cud.Patern == 1 && (ned.Patern == 2 || ned.Patern == 3)) 
			{	//-- ＊直線 ＊円弧
				tfp = ClassCall.crosspoint3ArcGet(ned.Xs,ned.Ys, ned.Xe,ned.Ye, ned.Cx,ned.Cy, ned.R,
										xs,ys, oset, xs3,ys3);
				tfp2_2 = ClassCall.crosspoint2(xs2,ys2,xn2,yn2, xs1,ys1, oset);
				if (tfp.F && tfp2_2.F==0) 
				{
					listDat2.Add(cud);
					ofsetRenzokuArcAddSub( ref listDat2, rl, xn2,yn2, tfp.x,tfp.y, xs,ys, oset);
					if (ned.Patern == 2) 
					{
						ned.Xe = tfp.x;
						ned.Ye = tfp.y;
					} else 
					{
						ned.Xs = tfp.x;
						ned.Ys = tfp.y;
					}
				} 
				else if (!tfp.F && tfp2_2.F>0) 
				{
					tfp = ClassCall.crosspoint2Get(xs2,ys2,xn2,yn2, xs1,ys1, oset, xn2,yn2);
					cud.Xe = tfp.x;
					cud.Ye = tfp.y;
					listDat2.Add(cud);
					ofsetRenzokuArcAddSub( ref listDat2, rl, tfp.x, tfp.y, xs3, ys3, xs1,ys1, oset);
				} 
				else if (!tfp.F && tfp2_2.F==0) 
				{
					f0 = 1;
				} 
				else if (tfp.F && tfp2_2.F>0) 
				{
					f0 = 12;
				}
			} 
			else if ((cud.Patern == 2 || cud.Patern == 3) && ned.Patern == 1) 
			{	//-- ＊円弧　＊直線
				tfp2 = ClassCall.crosspoint2(xs3,ys3,xn3,yn3, xs,ys, oset);
				tfp = ClassCall.crosspoint3ArcGet(cud.Xs,cud.Ys, cud.Xe,cud.Ye, cud.Cx,cud.Cy, cud.R,
										xs1,ys1, oset, xn2,yn2);
				if (tfp2.F > 0 && !tfp.F) 
				{
					listDat2.Add(cud);
					tfp = ClassCall.crosspoint2Get(xs3,ys3,xn3,yn3, xs,ys, oset, xs3,ys3);
					ofsetRenzokuArcAddSub( ref listDat2, rl, xn2,yn2, tfp.x,tfp.y, xs,ys, oset);
					ned.Xs = tfp.x;
					ned.Ys= tfp.y;
				} 
				else if (tfp2.F == 0 && tfp.F) 
				{
					if (cud.Patern==2) 
					{
						cud.Xs = tfp.x;
						cud.Ys = tfp.y;
					} else 
					{
						cud.Xe = tfp.x;
						cud.Ye = tfp.y;
					}
					listDat2.Add(cud);
					ofsetRenzokuArcAddSub( ref listDat2, rl, tfp.x,tfp.y, xs3,ys3, xs1,ys1, oset);
				} 
				else if (tfp2.F == 0 && !tfp.F)
				{
					f0 = 1;
				} 
				else if (tfp2.F > 0 && tfp.F) 
				{
					f0 = 13;
				}
			}
			else if ((cud.Patern == 2 || cud.Patern == 3) && (ned.Patern == 2 || ned.Patern == 3)) 
			{	//-- ＊円弧　＊円弧
				TFPdata tfpP1;
				tfp = ClassCall.crosspoint3ArcGet(ned.Xs,ned.Ys, ned.Xe,ned.Ye, ned.Cx,ned.Cy, ned.R,
										xs,ys, oset, xs3,ys3);
				tfpP1 = ClassCall.crosspoint3ArcGet(cud.Xs,cud.Ys, cud.Xe,cud.Ye, cud.Cx,cud.Cy, cud.R,
										xs1,ys1, oset, xn2,yn2);
				if (tfp.F && !tfpP1.F) 
				{
					listDat2.Add(cud);
					ofsetRenzokuArcAddSub( ref listDat2, rl, xn2,yn2, tfp.x,tfp.y, xs,ys, oset);
					if (ned.Patern == 2) 
					{
						ned.Xe = tfp.x;
						ned.Ye = tfp.y;
					} 
					else 
					{
						ned.Xs = tfp.x;
						ned.Ys = tfp.y;
					}
				} 
				else if (!tfp.F && tfpP1.F) 
				{
					tfp2.F = 1;
					if (cud.Patern==2) {
						cud.Xs = tfpP1.x;
						cud.Ys = tfpP1.y;
					} 
					else 
					{
						cud.Xe = tfpP1.x;
						cud.Ye = tfpP1.y;
					}
					listDat2.Add(cud);
					ofsetRenzokuArcAddSub( ref listDat2, rl, tfpP1.x,tfpP1.y, xs3,ys3, xs1,ys1, oset);
				} 
				else if (!tfp.F && !tfpP1.F) 
				{
					f0 = 1;
				} 
				else if (tfp.F && tfpP1.F) 
				{
					f0 = 14;
				}
			}
			// A point at distance oset from both corners is found, and two arcs join cud's end,
			// that point and ned's start.
			if (f0 == 1) 
			{					// 閉じの補助線、交点endオフあり
				listDat2.Add(cud);
				tfp = ClassCall.crosspoint3Get(xs,ys, oset, xs1,ys1, oset, xn2,yn2);
				if (tfp.F) 
				{
					ofsetRenzokuArcAddSub(ref listDat2, rl, xn2,yn2, tfp.x,tfp.y, xs,ys, oset);
					ofsetRenzokuArcAddSub(ref listDat2, rl, tfp.x,tfp.y, xs3,ys3, xs1,ys1, oset);
				}
			}
			// Both offsets reach the other corner, so cud and ned are added unchanged.
			if (f0 > 10) 
			{
				tfp.F = true;
				listDat2.Add(cud);
				listDat2.Add(ned);
			}
			if (tfp.F || tfp2.F>0 || tfp2_2.F>0) return true;
			else return false;
		}

		// 円弧追加の副処理
		private void ofsetRenzokuArcAddSub(ref ArrayList listDat2, bool rl, 
									double xs,double ys, 
									double xe,double ye, 
									double cx,double cy, double r) 
		{
			// Adds a G03 arc from start to end around (cx,cy), or the G02 mirror for the other
			// side. Sweeps of 1.8*PI or more are dropped, as near-full circles usually mean a
			// wrong direction. No -1 marks inserted arcs.
			double dd;
			if (rl) 
			{
				dd = ClassCall.kakudo_r(xs,ys, xe,ye, cx,cy);
				if (dd < Math.PI*1.8) 
					listDat2.Add(new ListData(-1,3,xs,ys,xe,ye,cx,cy,r));
			} 
			else 
			{
				dd = ClassCall.kakudo_r(xe,ye, xs,ys, cx,cy);
				if (dd < Math.PI*1.8) 
					listDat2.Add(new ListData(-1,2, xe,ye, xs,ys, cx,cy,r));
			}
		}

		public static double sqr(double a) 
		{
			return a * a;
		}
		public static bool chkEps(double L1, double L2) 
		{
			// Example: 1.00005 and 1.0 are equal; 1.0002 and 1.0 are not.
			if (Math.Abs(L1-L2) < eps) return true;
			else return false;
		}
		public static bool chkEps(double x1, double y1, double x2, double y2) 
		{
			// Points closer than eps are the same point.
			double l = lCall(x1,y1, x2,y2);
			if (l<eps) return true;
			else return false;
		}
		public static double lCall(double x1, double y1, double x2, double y2) 
		{
			double x = Math.Abs(x1-x2);
			double y = Math.Abs(y1-y2);
			return Math.Sqrt((x*x) + (y*y));
		}
		public static  double angleCall_R(double x1, double y1, double Cx, double Cy) 
		{
			// Angle of (x1,y1) seen from (Cx,Cy), in [0, 2*PI): axis directions are set exactly
			// and quadrants use Atan of the ratio. Example: (-1,-1) from the origin gives
			// atan(1)+PI = 5*PI/4; coincident points give 0.
			double alpha;
			if (x1 > Cx &&  y1 == Cy) alpha = 0F;
			else if (x1 == Cx && y1 > Cy) alpha =  Math.PI/2;
			else if (x1 < Cx && y1 == Cy) alpha =  Math.PI;
			else if (x1 == Cx && y1 < Cy) alpha =  Math.PI*3/2;
			else if (x1 > Cx && y1 > Cy) alpha =  Math.Atan((y1-Cy)/(x1-Cx));
			else if (x1 < Cx && y1 > Cy) alpha =  Math.PI - 
												Math.Atan((y1-Cy)/(Cx-x1));
			else if (x1 < Cx && y1 < Cy) alpha =  Math.Atan((Cy-y1)/(Cx-x1)) + Math.PI;
			else if (x1 > Cx && y1 < Cy) alpha =  (2*Math.PI) - 
												Math.Atan((Cy-y1)/(x1-Cx));
			else alpha = 0F;
			if (Math.Abs(alpha-(2*Math.PI)) < eps0 || Math.Abs(alpha) < eps0) alpha = 0F;
			return alpha;
		}
		// 交点計算（円弧1ｘ円弧２）
		//　Ｒ１<Ｒ２ の場合は入れ替え
		public static TFPdata8 crosspoint4(double cx1,double cy1, double r1, double cx2,double cy2,double r2) 
		{
			// Computes end points of the common tangents of two circles, with the larger circle
			// first. F 4 gives the two outer tangents (points 1-2 and 3-4); when the circles are
			// apart, F 8 adds the two inner tangents (points 5-6 and 7-8). A circle inside the
			// other, equal centres or a negative radius give F 0.
			double a,b, c,d,e,f;
			TFPdata8 tfp = new TFPdata8();
			tfp.F = 0;
			if (r1 < 0 || r2 < 0) return tfp;
			c = lCall(cx1,cy1, cx2,cy2);
			if (c < eps) return tfp;
			if (r1 < r2) 
			{
				d = cx1; e = cy1; f = r1; 
				cx1 = cx2; cy1 = cy2; r1 = r2; 
				cx2 = d; cy2 = e; r2 = f;
			}
			a = angleCall_R(cx2,cy2, cx1,cy1); 		// 基本角度
			if (r1-r2 <= eps) b = (double)0.0F; else 
			{
				if (c+r2<r1) return tfp;
				b = Math.Asin((r1-r2)/c); 			// 追加角度
			}
			// Example: circles at (0,0) and (4,0), radius 1 each: a 0 and b 0 give tangents
			// (0,-1)-(4,-1) and (0,1)-(4,1); then b = asin(2/4) = PI/6 gives the inner tangent
			// (0.5,-0.866)-(3.5,0.866).
			tfp.x1 = cx1 + (Math.Sin(a+b) * r1);	// 正規
			tfp.y1 = cy1 - (Math.Cos(a+b) * r1);	// 正規
			tfp.x2 = cx2 + (Math.Sin(a+b) * r2);	// 正規
			tfp.y2 = cy2 - (Math.Cos(a+b) * r2);	// 正規
			tfp.x3 = cx1 - (Math.Sin(a-b) * r1);	// 逆
			tfp.y3 = cy1 + (Math.Cos(a-b) * r1);	// 逆
			tfp.x4 = cx2 - (Math.Sin(a-b) * r2);	// 逆
			tfp.y4 = cy2 + (Math.Cos(a-b) * r2);	// 逆
			tfp.F = 4;
			if ((r1+r2) >= c) return tfp;  		// 外部でのクロス点があるかどうか
			// 追加でクロスポイントあるかチェック（r1が異常に大きい場合のみ）
			if (c+r2<r1) return tfp;
			b = Math.Asin((r1+r2)/c); 			// 追加角度
			tfp.x5 = cx1 + (Math.Sin(a+b) * r1);	// 正規
			tfp.y5 = cy1 - (Math.Cos(a+b) * r1);	// 正規
			tfp.x7 = cx1 - (Math.Sin(a-b) * r1);	// 逆
			tfp.y7 = cy1 + (Math.Cos(a-b) * r1);	// 逆
			a = angleCall_R(cx1,cy1, cx2,cy2);	// 基本角度の逆を計算
			tfp.x6 = cx2 + (Math.Sin(a+b) * r2);	// 正規
			tfp.y6 = cy2 - (Math.Cos(a+b) * r2);	// 正規
			tfp.x8 = cx2 - (Math.Sin(a-b) * r2);	// 逆
			tfp.y8 = cy2 + (Math.Cos(a-b) * r2);	// 逆
			tfp.F = 8;
			return tfp;
		}		

		////////////////////////////////////////////////////////////////
		// 交点計算（円弧x線分）
		//
		public static TFPdata2 crosspoint2N(double x1, double y1, double x2, double y2, double cx, double cy, double r) 
		{
			// Intersections of the infinite line through the two points with the circle, not
			// limited to the segment.
			TFPdata2 tfp = new TFPdata2();
			tfp.F = 0;
			if (r<0) return tfp;
			//　方程式 r^2=(y1+(y2-y1)*k-cy)^2+(x1+(x2-x1)*k-cx)^2
			try 
			{
				// 中心から遠い方の点を基準にする
				T2Ddata td, td2;
				double l3;
				if (lCall(x1,y1, cx,cy) < lCall(x2,y2, cx,cy)) 
				{
					td.x = x2; td.y = y2;
					td2.x = x1; td2.y = y1;
					l3 = lCall(x2,y2, cx,cy);
				} 
				else 
				{
					td.x = x1; td.y = y1;
					td2.x = x2; td2.y = y2;
					l3 = lCall(x1,y1, cx,cy);
				}
				// The farther end must lie away from the centre.
				if (l3 < eps) return tfp;	// バグ対策（誤差が発生する可能性あり）
				double Sgrade = angleCall_R(td2.x,td2.y, td.x,td.y); 	// 線分の方向
				double Vgrade = angleCall_R(cx,cy, td.x,td.y); 	// 中心からの方向
				// aa is the distance from the centre to the line; a line farther than r beyond
				// eps/2 gives F 0, and one within eps of r gives a single touching point.
				double aa = Math.Abs( Math.Sin(Math.Abs(Sgrade - Vgrade)) * lCall( td.x,td.y,cx,cy) );
				double l1 = Math.Sqrt(sqr(l3) - sqr(aa));
				if (r-aa < -eps/2F) return tfp;
				if (chkEps(r, aa)) 
				{
					tfp.F = 1;
					tfp.x1 = td.x + Math.Cos(Sgrade) * l1;
					tfp.y1 = td.y + Math.Sin(Sgrade) * l1;
				}
				else 
				{
					// Solves |P1 + k*d - C| = r: with p = C - P1, k = (d·p ± sqrt(r²|d|² -
					// (d×p)²)) / |d|². Example: line (0,0)-(2,0) and circle (1,0) radius 1 give k
					// 1 and 0, the points (2,0) and (0,0).
					double dx = x2 - x1;
					double dy = y2 - y1;
					double dd = sqr(dx) + sqr(dy);
					if (dd == 0) return tfp;
					double px = cx - x1;
					double py = cy - y1;
					double cr = dx * py - dy * px;
					double disc = sqr(r) * dd - sqr(cr);
					if (disc < 0) return tfp;
					double dot = dx * px + dy * py;
					disc = Math.Sqrt(disc);
					double k = (dot + disc) / dd;
					tfp.x1 = x1 + dx * k;
					tfp.y1 = y1 + dy * k;
					k = (dot - disc) / dd;
					tfp.x2 = x1 + dx * k;
					tfp.y2 = y1 + dy * k;
					tfp.F = 2;
				}
				return tfp;
			} 
			catch 
			{
				return tfp;
			}
		}

		// 交点チェック
		//
		//		引数 : xs～ye : 線分
		//			   px,py  : チェック座標
		//
		//		戻り値 : true... 該当部分に存在
		public static bool lpTest(double xs, double ys, double xe, double ye,
			double px, double py) 
		{	// つながってたらスルー
			// ポイントと開始先端
			if (lCall(xs,ys, px,py) < eps) return true;
			if (lCall(xe,ye, px,py) < eps) return true;

			// Inner points pass when the two partial lengths add up to the whole within eps*epsNc
			// and the start lies in the same direction from p as from the end. Example: (1,0) on
			// (0,0)-(2,0) gives 1+1 = 2.
			double L1 = Math.Sqrt(sqr(xs-xe)+sqr(ys-ye));
			double L2 = Math.Sqrt(sqr(xs-px)+sqr(ys-py));
			double L3 = Math.Sqrt(sqr(px-xe)+sqr(py-ye));
			double kk = angleCall_R(xs,ys, xe,ye);
			double kk2 = angleCall_R(xs,ys, px,py);
			if (Math.Abs(L1 - L2 - L3) < eps*epsNc
				&& Math.Abs(kk - kk2) < eps ) return true;
			return false;
		}

		// 交点2　（点がx線分）
		public static TFPdata2 crosspoint2(double x1, double y1, double x2, double y2, double cx, double cy, double r) 
		{
			// Keeps the line-circle points of crosspoint2N that lpTest finds on the segment,
			// moving a single survivor into x1 and setting F to the count.
			TFPdata2 tfp1, tfp = new TFPdata2();
			tfp.F = 0;		// 交点なし
			tfp1 = crosspoint2N(x1,y1, x2,y2, cx,cy, r);
			if (tfp1.F == 1) 
			{
				bool flag1 = lpTest(x1,y1, x2,y2, tfp1.x1,tfp1.y1);
				if (flag1) 
				{
					tfp.F = 1;		// 交点あり
					tfp.x1 = tfp1.x1;
					tfp.y1 = tfp1.y1;
				} 
				else tfp.F = 0;
			} 
			else if (tfp1.F == 2) 
			{
				bool flag1 = lpTest(x1,y1, x2,y2, tfp1.x1,tfp1.y1);
				bool flag2 = lpTest(x1,y1, x2,y2, tfp1.x2,tfp1.y2);
				if (!flag1 && flag2) 
				{
					tfp.x1 = tfp1.x2;
					tfp.y1 = tfp1.y2;
					tfp.F = 1;		// 交点あり
				} 
				else if (flag1 && !flag2) 
				{
					tfp.x1 = tfp1.x1;
					tfp.y1 = tfp1.y1;
					tfp.F = 1;		// 交点あり
				} 
				else if (flag1 && flag2) 
				{
					tfp.x1 = tfp1.x1;
					tfp.y1 = tfp1.y1;
					tfp.x2 = tfp1.x2;
					tfp.y2 = tfp1.y2;
					tfp.F = 2;
				}
			}
			return tfp;
		}

		// 線分の中点計算
		//
		//
		public static T2Ddata tyuuten(double x1, double y1, double x2, double y2) 
		{
			T2Ddata tD;
			tD.x = (x1 + x2) / 2F;
			tD.y = (y1 + y2) / 2F;
			return tD;
		}

		// 円と円の交点を求める
		//
		// 引数 : cx1,cy1,r1 : 円1
		// 　　 : cx2,cy2,r2 : 円2
		public static TFPdata2 crosspoint3(double cx1,double cy1,double r1, 
								double cx2,double cy2,double r2) 
		{//++++ 半径の大きい円が前
			// Intersections of two circles, with the larger circle first. Touching circles,
			// outside or inside, give one point on the larger circle toward the smaller centre.
			double kk1, l1, xw1, yw1, r1w;
			TFPdata8 tfp;
			T2Ddata td1w, td2w;
			TFPdata2 tfp2 = new TFPdata2();
			tfp2.F = 0;
			if (r1 < 0 || r2 < 0) return tfp2;
			l1 = lCall(cx1,cy1, cx2,cy2); // 中心点距離
			if (l1 < eps0) return tfp2;
			if (r1 < r2) 
			{
				xw1 = cx1;cx1=cx2;cx2 = xw1; 
				yw1 = cy1;cy1=cy2;cy2 = yw1; 
				r1w = r1;r1=r2;r2=r1w;
			}
			if (Math.Abs(l1-r1-r2)<=eps 
				||Math.Abs(r1-l1-r2)<=eps) 
			{	// 円の内周での交点を求める
				tfp2.F = 1;
				kk1 = angleCall_R(cx2,cy2, cx1,cy1); 	// 交点角度算出
				tfp2.x1 = cx1 + Math.Cos(kk1) * r1;		// R1を基準に交点を求める
				tfp2.y1 = cy1 + Math.Sin(kk1) * r1;
				return tfp2;
			} 
			else if (chkEps(r1, lCall(cx1,cy1, cx2,cy2)) && r1 > (r2 * 50.0F))
			{
				// When the small centre lies on the large circle and the large radius is over 50
				// times the small one, the points sit 2*atan(r2/(2*r1)) either side of the centre
				// direction; r1 100 and r2 1 give about 0.01 radians.
				tfp2.F = 2;			// 交点２個対応
				kk1 = Math.Atan(r2/2.0F/r1);
				kk1 *= 2.0F;
				double s = angleCall_R(cx2,cy2, cx1,cy1); 	// 交点角度算出
				tfp2.x1 = cx1 + Math.Cos(s + kk1) * r1;		// R1を基準に交点を求める
				tfp2.y1 = cy1 + Math.Sin(s + kk1) * r1;
				tfp2.x2 = cx1 + Math.Cos(s - kk1) * r1;		// R1を基準に交点を求める
				tfp2.y2 = cy1 + Math.Sin(s - kk1) * r1;
				return tfp2;
			} 
			// ２円の接線を求める関数を呼ぶ
			tfp = crosspoint4(cx1,cy1, r1, cx2,cy2, r2);
			if (tfp.F == 0) return tfp2;	// 交点が無い場合
			td1w = tyuuten(tfp.x1, tfp.y1, tfp.x2, tfp.y2);
			td2w = tyuuten(tfp.x3, tfp.y3, tfp.x4, tfp.y4);
			// 交点にて、交点を求める
			tfp2 = crosspoint2(td1w.x, td1w.y, td2w.x, td2w.y, cx2, cy2, r2);
			return tfp2;
		}

		// 指定座標から弦の中を角度をつけて交点を求める
		///
		//	点座標１　指定ｘ座標１　指定ｙ座標１　点座標２　指定ｘ座標２　指定ｙ座標２
		//	　　　　　　　　　　　　　　　　　　　　　　　　・
		//	点座標１　　　　　　　　　　　　　　　　　　　　点座標２
		//
		// 中半径が負数の場合は当然のごとく内側に作られる
		public static TFPdata centerCall(double x1,double y1,double x2,double y2, double r, byte g) 
		{
			// Arc centre for a move from (x1,y1) to (x2,y2) with radius r and direction g (2 or
			// 3); the sign of r together with g picks the side. F stays false when the |r| circles
			// around the ends do not meet, e.g. ends more than 2*|r| apart or the same point.
			TFPdata td = new TFPdata(false, 0,0);
			double l, k1, k2;
			if (crosspoint3(x1,y1, Math.Abs(r),x2,y2, Math.Abs(r)).F==0) return td;
			if (y1 == y2) 
			{
				k1 = 0F;
				l = Math.Abs(x1-x2)/2F;
			} 
			else if (x1 == x2) 
			{
				k1 = 0F;
				l = Math.Abs(y1-y2)/2F;
			} 
			else 
			{
				// l is half the chord and k1 the chord's angle to the X axis.
				l = Math.Sqrt(sqr(Math.Abs(y1-y2))+sqr(Math.Abs(x1-x2)))/2F;
				k1 = Math.Atan(Math.Abs(y1-y2)/Math.Abs(x1-x2));
			}
			// k2 is the distance from the chord middle to the centre, 0 when |r| is within epsNc
			// of l or shorter; k3 is the angle at the start between chord and centre.
			if (Math.Abs(Math.Abs(r) - l) < epsNc || Math.Abs(r) < l) k2 = 0F; 
			else k2 = Math.Sqrt(sqr(Math.Abs(r))-sqr(l));
			double k3 = Math.Atan(k2/l);
			// Example: (0,0) to (2,0) with r 1 gives l 1, k2 0, k3 0, and with g 3 the centre
			// (1,0).
			if (y1 == y2) 
				if (g==2 && r<0 || g==3 && r>0) 
				{
					if (x1<x2) 
					{
						td.x = x1 + Math.Cos(k3) * Math.Abs(r);
						td.y = y1 + Math.Sin(k3) * Math.Abs(r);
					} 
					else 
					{
						td.x = x2 + Math.Cos(k3) * Math.Abs(r);
						td.y = y1 - Math.Sin(k3) * Math.Abs(r);
					}
				} 
				else if (g==2 && r>0 || g==3 && r<0) 
				{
					if (x1<x2) 
					{
						td.x = x1 + Math.Cos(k3) * Math.Abs(r);
						td.y = y2 - Math.Sin(k3) * Math.Abs(r);
					} 
					else 
					{
						td.x = x2 + Math.Cos(k3) * Math.Abs(r);
						td.y = y2 + Math.Sin(k3) * Math.Abs(r);
					}
				}
			if (x1 == x2) 
				if (g==2 && r>0 || g==3 && r<0) 
				{
					if (y1<y2) 
					{
						td.y = y1 + Math.Cos(k3) * Math.Abs(r);
						td.x = x1 + Math.Sin(k3) * Math.Abs(r);
					} 
					else 
					{
						td.y = y2 + Math.Cos(k3) * Math.Abs(r);
						td.x = x1 - Math.Sin(k3) * Math.Abs(r);
					}
				} 
				else if (g==2 && r<0 || g==3 && r>0) 
				{
					if (y1<y2) 
					{
						td.y = y1 + Math.Cos(k3) * Math.Abs(r);
						td.x = x1 - Math.Sin(k3) * Math.Abs(r);
					} 
					else 
					{
						td.y = y2 + Math.Cos(k3) * Math.Abs(r);
						td.x = x1 + Math.Sin(k3) * Math.Abs(r);
					}
				}
			if (x1<x2 && y1<y2)
				if (g==2 && r>0 || g==3 && r<0) 
				{
					td.x = x1 + Math.Cos(k3-k1) * Math.Abs(r);
					td.y = y1 - Math.Sin(k3-k1) * Math.Abs(r);
				} 
				else if (g==2 && r<0 || g==3 && r>0) 
				{
					td.x = x1 + Math.Cos(k1+k3) * Math.Abs(r);
					td.y = y1 + Math.Sin(k1+k3) * Math.Abs(r);
				}
			if (x1<x2 && y1>y2) 
				if (g==2 && r>0 || g==3 && r<0) 
				{
					td.x = x1 + Math.Cos(k3+k1) * Math.Abs(r);
					td.y = y1 - Math.Sin(k3+k1) * Math.Abs(r);
				} 
				else if (g==2 && r<0 || g==3 && r>0) 
				{
					td.x = x1 + Math.Cos(k3-k1) * Math.Abs(r);
					td.y = y1 + Math.Sin(k3-k1) * Math.Abs(r);
				}
			if (x1>x2 && y1>y2)
				if (g==2 && r>0 || g==3 && r<0) 
				{
					td.x = x1 - Math.Cos(k3-k1) * Math.Abs(r);
					td.y = y1 + Math.Sin(k3-k1) * Math.Abs(r);
				} 
				else if (g==2 && r<0 || g==3 && r>0) 
				{
					td.x = x1 - Math.Cos(k3+k1) * Math.Abs(r);
					td.y = y1 - Math.Sin(k3+k1) * Math.Abs(r);
				}
			if(x1>x2 && y1<y2)
				if (g==2 && r>0 || g==3 && r<0) 
				{
					td.x = x1 - Math.Cos((k1+k3))*Math.Abs(r);
					td.y = y1 + Math.Sin((k1+k3))*Math.Abs(r);
				} 
				else if (g==2 && r<0 || g==3 && r>0)
				{
					td.x = x1 - Math.Cos((k3-k1))*Math.Abs(r);
					td.y = y1 - Math.Sin((k3-k1))*Math.Abs(r);
				}
			td.F = true;
			return td;
		}

		////////////////////////////////////////////////////////////
		// 文字列の分析
		//
		//
		private string getNoData(string str, string gCode) 
		{
			// Returns the digits, signs and dots right after the first occurrence of gCode;
			// "G01X12.5Y3" with "X" gives "12.5", and a missing code or no digits gives "".
			int TmpLen=0, key = str.IndexOf(gCode);
			char d1;
			if (key < 0) return "";
			for (int i=key+1; i<str.Length; i++) 
			{
				d1 = str[i];
				if (char.IsNumber(d1) || d1 == '-' || d1 == '.') 
				{
					TmpLen ++;
				} 
				else break;
			}
			if (TmpLen > 0) return str.Substring(key+1,TmpLen);
			return "";
		}

		// G～のアドレスを取得
		//
		//
		private bool setAdress(ref string str, ref byte GCount)
		{
			// Each letter ends the number run before it, which is stored into the slot chosen by
			// the previous letter; the final run is stored after the loop. Example "G01X10Y-5":
			// "01" goes to AdressF[10], 10 to AdressF[0] and -5 to AdressF[1].
			byte a;
			for (a=0; a<=8; a++)  AdressF[a] = ClassNc.ncdat0;
			AdressI[0]=65535; AdressI[1]=65535; // 初期化
			AdressO = -1;
			for (a=2; a<=6; a++) AdressI[a] = 0;			
			char d1;
			// EN starts at 0, so digits at the very start of a line are taken as X.
			byte EN = 0;
			int ct = 0;
			try 
			{
				int c;
				for (int i=0; i < str.Length; i++) 
				{
					d1 = str[i];
					// A letter must be followed directly by its number; any other character, a
					// space or lowercase letter included, selects the ignored slot 22, so "X 10"
					// loses the 10.
					if (char.IsNumber(d1) || d1 == '-' || d1 == '.') continue;
					c = i - ct;
					if (c > 0) 
					{
						if (EN < 15) 
						{
							// Convert.ToSingle parses with the current culture's number format.
							AdressF[EN] = Convert.ToSingle(str.Substring(ct,c));
							if (EN < 9) AdressStr[EN] = str.Substring(ct,c);
						} 
						else if (EN == 17) AdressO = Convert.ToInt32(str.Substring(ct,c));
						else if (EN < 22) AdressI[EN-15] = Convert.ToUInt16(str.Substring(ct,c));
					}
					// Up to five G words are stored; a sixth falls through to the ignored slot.
					if (d1 == 'G' && GCount < 5) 
					{		// G90/G91
						EN = (byte) (10 + GCount++);
					} 
					else if (d1 == 'X') EN = 0;
					else if (d1 == 'Y') EN = 1;
					else if (d1 == 'Z') EN = 2;
					else if (d1 == 'R') EN = 3;		// 円弧用
					else if (d1 == 'I') EN = 4;		// 円弧用
					else if (d1 == 'J') EN = 5;		// 円弧用
					else if (d1 == 'K') EN = 6;		// 円弧用
					else if (d1 == 'F') EN = 7;		// スピードF
					else if (d1 == 'H') EN = 15;
					else if (d1 == 'D') EN = 16;
					else if (d1 == 'O') EN = 17;
					else if (d1 == 'S') EN = 19;	// スピードS
					else if (d1 == 'T') EN = 20;
					else if (d1 == 'M') EN = 21;
					else EN = 22;			// 'P','L'(他の使用しないもの）
					ct = i+1;
				}
				if (str.Length - ct > 0) 
				{
					if (EN < 15) 
					{
						AdressF[EN] = Convert.ToSingle(str.Substring(ct,str.Length-ct));
						if (EN < 9) AdressStr[EN] = str.Substring(ct,str.Length-ct);
					} 
					else if (EN == 17) AdressO = Convert.ToInt32(str.Substring(ct,str.Length-ct));
					else if (EN < 22) AdressI[EN-15] = Convert.ToUInt16(str.Substring(ct,str.Length-ct));
				}
			} 
			catch 
			{
				// Any failed conversion, such as an O, H, D, S, T or M value outside 0 to 65535,
				// rejects the line.
				MyError = "不正な値です！　OHDSTMは整数値で0～65,535までの値です。";
				return false;
			}
			if (AdressI[6] == 30 || AdressI[6] == 2) pEnd = true;		// 終了処理
			return true;
		}

		// G～の座標系を変換
		//
		//
		private bool setGCord(byte GCount, string str)
		{
			// Applies the stored G words in order: 0 to 3 set the modal motion, 90 and 91 the
			// mode, 18 and 19 are rejected, and other codes are ignored.
			ushort gNo;
			for (int i=0; i<GCount; i++) 
			{
				try 
				{
					gNo = (ushort)AdressF[i+10];		// 変換GCodeはF[10]以降
					// 移動系G00,G01,G02, G03, 原点まで
					if (gNo <= 3) G01 = (byte)gNo;
					// G90, G91
					else if (gNo == 90 || gNo == 91) G90 = System.Convert.ToByte(gNo);
					// G17,G18,G19 2次元では１以外は指定できない
					else if (gNo == 18 || gNo == 19) 
					{
						MyError = "レーザーモードではG18,G19平面は指令できません";
						return false;
					}
				} 
				catch 
				{
					MyError = "サポートされていないGコードです(G" + AdressI[i] + ")";
					return false;
				}
			}
			return true;
		}
		
		// XYZIJKRを作り直す
		//
		//
		private bool setXYZIJKR(string str) 
		{
			// A missing X or Y keeps the previous end; given values are absolute under G90 or
			// added to the previous end under G91. Example: G91 with previous X 10 and X5 gives oX
			// 15.
			bool flag = false;
			float F1 = 0;
			// 終点配置
			if (AdressF[0] != ClassNc.ncdat0) 
			{
				F1 = AdressF[0];
				if (G90 == 90) oX = F1;
				else oX = oXb + F1;
				if (oX != oXb) flag = true;			// 移動データアリ
			}
			else oX = oXb;
			if (AdressF[1] != ClassNc.ncdat0) 
			{
				F1 = AdressF[1];
				if (G90 == 90) oY = F1;
				else oY = oYb + F1;
				if (oY != oYb) flag = true;			// 移動データアリ
			} 
			else oY = oYb;			
			// 中心配置
			if (AdressF[4] != ClassNc.ncdat0) 
			{
				F1 = AdressF[4];
				cX = oXb + F1;
				if (F1 != 0) flag = true;			// 移動データアリ
			} 
			else cX = oXb;
			if (AdressF[5] != ClassNc.ncdat0) 
			{
				F1 = AdressF[5];
				cY = oYb + F1;
				if (F1 != 0) flag = true;			// 移動データアリ
			} 
			else cY = oYb;
			
			// 中心点存在チェック
			if (G01 > 1 && G01 <= 3) 
			{					// G02,G03の場合
				if (AdressF[3] != ClassNc.ncdat0) 
				{				// R算出
					cR = AdressF[3];
					TFPdata tfp = centerCall(oXb,oYb, oX,oY, cR,G01);
					if (tfp.F) 
					{
						cX = (float) tfp.x;
						cY = (float) tfp.y;
						flag = true;			// 移動データアリ
					}
				} 
				else if (AdressF[4] != ClassNc.ncdat0 || AdressF[5] != ClassNc.ncdat0) 
				{	// 中心座標指定あり
					cR = lCall(oXb, oYb, cX, cY);
				}
			}
			return flag;
		}

		// 文字列解析
		private bool kaiseki(string str) 
		{
			// Order matters: setAdress fills the slots and counts G words, setGCord updates the
			// modal state from them, and setXYZIJKR computes the move.
			if (str == "") return false;
			byte GCount = 0;
			// 値の大文字と判定
			if (!setAdress(ref str, ref GCount)) return false;
			// G指令処理
			if (!setGCord(GCount, str)) return false;
			// 各データからNcData計算
			return setXYZIJKR(str);
		}
		// データオブジェクトからＸリストにぶち込む
		public ushort setNcDataList(System.Collections.Specialized.StringCollection sList) 
		{
			// Rebuilds ncData from text lines and returns the X extent of the end points. Moving
			// lines go to ncData and Form1.nList, other lines only to Form1.nList with Chk set,
			// and the first line that sets MyError shows it and stops the loop. oXb, oYb and the
			// modal state are not reset, so the first move starts where the previous call ended.
			ushort xSa = 0;
			double xMin = (double)ClassNc.ncdat0;
			double xMax = (double)-ClassNc.ncdat0; 
			ncData.Clear();
			MyError = "";
			for (int i=0; i<sList.Count; i++) 
			{
				NcRecord nR = new NcRecord();                // nextリスト
				string str = sList[i];
				int commentPos = str.IndexOf("(");
				// Cuts off the text from '(' onward as a comment, also when the line starts with it.
				if (commentPos >= 0) str = str.Substring(0,commentPos);
				if (kaiseki(str)) 
				{					// 数値有りのコード
					// An arc whose end equals its start becomes G=4, which keeps a full circle
					// apart from a zero-length arc. The modal G01 stays an arc for the next line.
					nR.G = G01;                                // 命令
					if ((G01 == 2 || G01 == 3) && chkEps(oXb,oYb, oX,oY)) nR.G = 4;
					nR.Xs = oXb;                               // 始点X
					nR.Ys = oYb;                               // 始点Y
					nR.Xe = oX;                               // 終点X
					nR.Ye = oY;                               // 終点Y
					nR.Cx = cX;                               // 中心X
					nR.Cy = cY;                               // 中心Y
					nR.R = cR;                                 // 半径
					// G00 and G02 records store start and end swapped, the same order Patern 2
					// pieces use elsewhere.
					if (nR.G == 0 || nR.G == 2) 
					{	// GCode反転
						double t1 = nR.Xs;
						nR.Xs = nR.Xe;
						nR.Xe = t1;
						t1 = nR.Ys;
						nR.Ys = nR.Ye;
						nR.Ye = t1;
					}
					ncData.Add(nR);
					Form1.nList.Add(nR);
					// This end becomes the next line's start.
					oXb = oX; oYb = oY;
					if (oX < xMin) xMin = oX;
					if (oX > xMax) xMax = oX;
				} 
				else 
				{
					if (MyError != "") 
					{
						MessageBox.Show(MyError);
						break;
					}
					nR.Chk = true;                          // コード情報
					Form1.nList.Add(nR);
				}
			}
			// With no moving line at all, xMax-xMin is -2*ncdat0; that gives 0, and an extent
			// above 65535 gives 65535.
			xSa = Convert.ToUInt16(Math.Min(Math.Max(xMax-xMin, 0), ushort.MaxValue));
			return xSa;
		}
	}  //**ClassNc
}  //**NAMEスペース
