/*
 * Draws CAD geometry (lines, arcs and circles) onto a picture and hit-tests clicks against it,
 * using static shared state: center and bairitu define the mapping between CAD coordinates and
 * picture pixels, and myPen is the pen every drawing call uses. Records of type MojiCadRecord
 * carry each shape, with Patern telling line, arc or circle apart. getColorNo maps a colour to a
 * palette index. getRLchk decides the winding direction of an outline by flattening its arcs into
 * segments and summing the turn angles at each joint.
 */
using System;
using System.Drawing;
using System.Collections;
namespace LaserDraw
{
	/// <summary>
	/// The Patern value selects the shape as the code here reads it: 1 is a line, 2 and 3 are arcs
	/// using Cx, Cy and R, and 4 is a full circle.
	/// </summary>
	public struct MojiCadRecord
	{
		//パスコマンドの作成に使用する、図形の配置を格納する
		//構造体のデータレコードの１個を定義しています
		public uint Grp;
		public int No;
		public byte Patern;
		public byte RL;
		public double Xs;
		public double Ys;
		public double Xe;
		public double Ye;
		public double Cx;
		public double Cy;
		public double R;
		public bool Chk;
		public bool TopFlag;
		public MojiCadRecord(uint dgrp, int dno, byte patern, byte drl,
				double dxs, double dys, double dxe, double dye, double dcx, double dcy,
				double dr, bool dchk, bool top)
		{
			this.Grp = dgrp;
			this.No = dno;
			this.Patern = patern;
			this.RL = drl;
			this.Xs = dxs;
			this.Ys = dys;
			this.Xe = dxe;
			this.Ye = dye;
			this.Cx = dcx;
			this.Cy = dcy;
			this.R = dr;
			this.Chk = dchk;
			this.TopFlag = top;
		}
	}
	public struct WakuRecord
	{
		//パスコマンドの作成に使用する、図形の配置を格納する
		//構造体のデータレコードの１個を定義しています
		public byte Patern;
		public double Xs;
		public double Ys;
		public double Xe;
		public double Ye;
		public double Cx;
		public double Cy;
		public double R;
		public bool RL;
		public WakuRecord(byte patern,
				double dxs, double dys, double dxe, double dye, double dcx, double dcy,
				double dr, bool drl)
		{
			this.Patern = patern;
			this.Xs = dxs;
			this.Ys = dys;
			this.Xe = dxe;
			this.Ye = dye;
			this.Cx = dcx;
			this.Cy = dcy;
			this.R = dr;
			this.RL = drl;
		}
	}
	public struct PixelData
	{
		public Byte blue;
		public Byte green;
		public Byte red;
	}
	class ClassCad
	{
		public static int cadMaxMax=100000;
		//らんだむパルスの時に必要な連続しているチェック采配データー
		public static bool renzokuCloseChk;
		//等幅切片から回転ファイルで戻って来た時に、出力しなかった補助線分が回転ファイルの終にはあるので、
		//元のファイルに戻すのをそのファイルから一個少なくしたデーターで行なうようにします。
		internal static ArrayList WakuDat=new ArrayList();
		//補助移動線専用可視化の線カラー
		public static Color getLineColor=Color.Aqua;
		public static Color PenColorWaku=Color.Black;		//赤枠_色線
		
		//描画に使用するペンの現在の色
		public static Color PenColorR=Color.Blue;			//Ｒ軸移動色
		public static Color PenColorL=Color.Red;			//Ｌ軸移動色
		public static Color PenColor0=Color.Green;		//光なし移動
		public static Color PenColorOpen=Color.Yellow;		//補助（他族群除外）線分
		
		public static float bairitu=1;					//Patblの倍率を記憶
		//CAD描画に使用するペンとブラシ
		public static Pen myPen=new Pen(Color.Black,1);
		public static SolidBrush myBrush=new SolidBrush(Color.Black);
		/// <summary>
		/// Picture-pixel position of the CAD origin, which both coordinate conversions add or
		/// subtract.
		/// </summary>
		public static T2DdataF center;					//パスデータの座標のセンターを記録
		public static byte pickValue=5;					//当たりチェック判定値
		public static Color cadBackColor=Color.Silver;			//画面クリアする時の色 
		public static ArrayList listRenzoku=new ArrayList();		//らんだんパルスの時に必要
		
		public ClassCad()
		{
		}
		/// <summary>
		/// Inverse of getPicturZahyou: for example, with center (200,150) and bairitu 2, picture
		/// point (220,140) gives ((220-200)/2, (150-140)/2) = (10,5).
		/// </summary>
		public static void getCadZahyou(out float rx,out float ry,float x,float y)
		{
			rx=(x-center.x)/bairitu;
			ry=(center.y-y)/bairitu;
		}
		/// <summary>
		/// cadAllPaint で使用する座標変換
		/// bairitu を使用しています
		/// ピクチャー座標の x,y 
		/// </summary>
		/// <param name="rx">x</param>
		/// <param name="ry">y</param>
		/// <param name="x">cad画面のx</param>
		/// <param name="y">cad画面の y</param>
		public static void getPicturZahyou(out float rx,out float ry,double x,double y)
		{
			// The Y term is negated because CAD Y grows upward while picture Y grows downward; CAD
			// (10,5) with center (200,150) and bairitu 2 gives (220,140).
			rx=(float)(x*bairitu+center.x);
			ry=(float)(y*-bairitu+center.y);
		}
		/// <summary>
		/// cadAllPaint で使用する座標変換
		/// </summary>
		/// <param name="rx">x</param>
		/// <param name="ry">y</param>
		/// <param name="x">cad画面のx</param>
		/// <param name="y">cad画面の y</param>
		public static void getPicturZahyou(out int rx,out int ry,double x,double y)
		{
			// Casting to int truncates toward zero, so this overload can differ by one pixel from
			// the float overload.
			rx=(int)(x*bairitu+center.x);
			ry=(int)(y*-bairitu+center.y);
		}
		/// <summary>
		/// pixel形式のＢＩＴＭＡＰから中心座標を保存しておいて
		/// 線分の作画
		/// </summary>
		/// <param name="Xs"></param>
		/// <param name="Ys"></param>
		/// <param name="Xe"></param>
		/// <param name="Ye"></param>
		public static void subLinePaint(System.Drawing.Graphics gr,double Xs,double Ys,double Xe,double Ye)
		{
			// Nothing is drawn when ClassCall.chkEps returns true for the two endpoints.
			if(ClassCall.chkEps(Xs,Ys,Xe,Ye))return;
			float sx,sy,ex,ey;
			getPicturZahyou(out sx,out sy,Xs,Ys);
			getPicturZahyou(out ex,out ey,Xe,Ye);
			gr.DrawLine(myPen,sx,sy,ex,ey);
		}
		/// <summary>
		/// ＧＲＡＶＥ２回転描画
		/// </summary>
		/// <param name="gr"></param>
		/// <param name="Xs"></param>
		/// <param name="Ys"></param>
		/// <param name="Xe"></param>
		/// <param name="Ye"></param>
		/// <param name="Cx"></param>
		/// <param name="Cy"></param>
		/// <param name="R"></param>
		public static void subArcPaintG2(System.Drawing.Graphics gr,
			double Xs,double Ys,double Xe,double Ye,double Cx,double Cy,double R)
		{
			float sx,sy,ex,ey,cx,cy,r,rd;
			double kk=ClassCall.kakudo_d(Xe,Ye,Xs,Ys,Cx,Cy);
			// The pixel radius is truncated to a whole number before both size checks.
			r=(int)(R*bairitu);
			if(r<2)return;						//最少実体等幅切片になるような半径の時抜ける
			else if((r*2*3.14d/(360d/kk))<2d)return;	//最少実体等幅切片になるような弧長の時抜ける
			getPicturZahyou(out sx,out sy,Xs,Ys);
			getPicturZahyou(out ex,out ey,Xe,Ye);
			getPicturZahyou(out cx,out cy,Cx,Cy);
			// The start angle comes from the start point here, while subArcPaintG3 takes it from
			// the end point and passes the points to kakudo_d in the opposite order; 360-rd turns
			// the CAD angle into the picture's clockwise angle because Y is flipped.
			rd=(float)ClassCall.radToDeg(ClassCall.angleCall_R(Xs,Ys,Cx,Cy));
			gr.DrawArc(myPen,cx-r,cy-r,r*2,r*2,360-rd,(float)kk);
		}
		/// <summary>
		/// ＧＲＡＶＥ３回転描画
		/// </summary>
		/// <param name="gr"></param>
		/// <param name="Xs"></param>
		/// <param name="Ys"></param>
		/// <param name="Xe"></param>
		/// <param name="Ye"></param>
		/// <param name="Cx"></param>
		/// <param name="Cy"></param>
		/// <param name="R"></param>
		public static void subArcPaintG3(System.Drawing.Graphics gr,
			double Xs,double Ys,double Xe,double Ye,double Cx,double Cy,double R)
		{
			float sx,sy,ex,ey,cx,cy,r,rd;
			double kk=ClassCall.kakudo_d(Xs,Ys,Xe,Ye,Cx,Cy);
			r=(int)(R*bairitu);
			if(r<2)return;						//最少実体等幅切片になるような半径の時抜ける
			else if((r*2*3.14d/(360d/kk))<2d)return;	//最少実体等幅切片になるような弧長の時抜ける
			getPicturZahyou(out sx,out sy,Xs,Ys);
			getPicturZahyou(out ex,out ey,Xe,Ye);
			getPicturZahyou(out cx,out cy,Cx,Cy);
			// Starting from the end point lets DrawArc sweep forward with a positive sweep of kk.
			rd=(float)ClassCall.radToDeg(ClassCall.angleCall_R(Xe,Ye,Cx,Cy));
			gr.DrawArc(myPen,cx-r,cy-r,r*2,r*2,360-rd,(float)kk);
		}
		/// <summary>
		/// 中心から半径,作画
		/// </summary>
		/// <param name="gr">使用するグラフィックス</param>
		/// <param name="Cx"></param>
		/// <param name="Cy"></param>
		/// <param name="R"></param>
		public static void subCacle(System.Drawing.Graphics gr,double Cx,double Cy,double R)
		{
			float x,y;
			float r=(int)(R*bairitu);
			// Circles whose radius truncates to under 2 pixels are not drawn.
			if(r<2)return;
			getPicturZahyou(out x,out y,Cx,Cy);
			gr.DrawEllipse(myPen,x-r,y-r,r*2,r*2);
		}
		/// <summary>
		/// 判定
		/// </summary>
		/// <param name="x">クリック座標</param>
		/// <param name="y">クリック座標</param>
		/// <returns></returns>
		public static int lineTest(float x,float y)
		{
			// pickValue is a pixel tolerance, so dividing by bairitu turns it into CAD units: 5
			// with bairitu 2 gives 2.5.
			float Wp=pickValue/bairitu;
			int ret=-1;									//返す図形番号
			MojiCadRecord mdr;
			// Walking backward means the last record in CadData wins when shapes overlap.
			for(int i=Form1.CadData.Count-1;i>=0;i--)
			{
				mdr=(MojiCadRecord)Form1.CadData[i];
				// A click near either endpoint selects the record at once, before the
				// shape-specific tests.
				if((ClassCall.lCall(mdr.Xs,mdr.Ys,x,y)<Wp)||(ClassCall.lCall(mdr.Xe,mdr.Ye,x,y)<Wp))
				{
					ret=i;
					break;
				}
				if(mdr.Patern==1)
				{
					if(ClassCall.lpTest_w(mdr.Xs,mdr.Ys,mdr.Xe,mdr.Ye,x,y,Wp))ret=i;
				}
				else if((mdr.Patern==2)||(mdr.Patern==3))
				{
					//中心点からの距離
					double r2=ClassCall.lCall(x,y,mdr.Cx,mdr.Cy);
					// The click must lie within Wp of the circle's rim; kakudoTest then limits
					// arcs to their own angular span.
					if(Math.Abs(r2-mdr.R)<Wp)
					{
						//小さい角度か
						if(ClassCall.kakudoTest(mdr.Xs,mdr.Ys,mdr.Xe,mdr.Ye,mdr.Cx,mdr.Cy,x,y))ret=i;
					}
				}
				else if(mdr.Patern==4)
				{
					//中心点からの距離
					double r2=ClassCall.lCall(x,y,mdr.Cx,mdr.Cy);
					if(Math.Abs(r2-mdr.R)<Wp)ret=i;
				}
				if(ret>-1)
				{
					break;
				}
			}
			// -1 means no record was hit.
			return ret;
		}
		/// <summary>
		/// カラー指定 
		/// </summary>
		/// <param name="c">カラーID</param>
		/// <returns></returns>
		public static byte getColorNo(Color c)
		{
			if(c==Color.Black)return 0;
			if(c==ColorTranslator.FromOle(5000268))return 1;
			if(c==Color.Gray)return 2;
			if(c==ColorTranslator.FromOle(12829635))return 3;
			if(c==Color.White)return 4;
			if(c==Color.Olive)return 5;
			if(c==ColorTranslator.FromOle(50372))return 6;
			if(c==Color.Yellow)return 7;
			if(c==ColorTranslator.FromOle(7995391))return 8;
			if(c==ColorTranslator.FromOle(12713983))return 9;
			if(c==Color.Purple)return 10;
			if(c==ColorTranslator.FromOle(11010216))return 11;
			if(c==Color.Fuchsia)return 12;
			if(c==ColorTranslator.FromOle(16740863))return 13;
			if(c==ColorTranslator.FromOle(16756991))return 14;
			if(c==Color.Sienna)return 15;
			if(c==Color.Tomato)return 16;
			if(c==Color.Salmon)return 17;
			if(c==Color.NavajoWhite)return 18;
			if(c==Color.LightGoldenrodYellow)return 19;
			if(c==Color.Navy)return 20;
			if(c==ColorTranslator.FromOle(12386304))return 21;
			if(c==Color.Blue)return 22;
			if(c==ColorTranslator.FromOle(16736352))return 23;
			if(c==ColorTranslator.FromOle(16759225))return 24;
			if(c==Color.Green)return 25;
			if(c==ColorTranslator.FromOle(48384))return 26;
			if(c==Color.Lime)return 27;
			if(c==ColorTranslator.FromOle(8454016))return 28;
			if(c==ColorTranslator.FromOle(11796403))return 29;
			if(c==Color.Maroon)return 30;
			if(c==ColorTranslator.FromOle(196))return 31;
			if(c==Color.Red)return 32;	
			if(c==ColorTranslator.FromOle(5592575))return 33;	
			if(c==ColorTranslator.FromOle(10329599))return 34;
			if(c==Color.DarkSlateGray)return 35;		
			if(c==Color.DarkCyan)return 36;
			if(c==Color.Aqua)return 37;
			if(c==Color.SkyBlue)return 38;
			if(c==Color.PowderBlue)return 39;
			// Any colour not matched above maps to 40.
			return 40;
		}
		/// <summary>
		/// 素材枠線データーＲＬ時計まわりか反対まわり）関数
		/// 線分のデーターのみの時の事も考えておきます。
		/// </summary>
		/// <returns>時計なら真　反対なら誤</returns>
		public static bool getRLchk(ArrayList dat)
		{
			ArrayList wd=new ArrayList();		//運転方向変更時処理用
			
			Double Rs=0,angleL=0;
			double kk=0;
			
			MojiCadRecord dr0=new MojiCadRecord();
			MojiCadRecord dr1=new MojiCadRecord();

			// With exactly two records, the result is false if either is Patern 2 and true
			// otherwise, without any angle sums.
			if(dat.Count==2)
			{
				dr0=(MojiCadRecord)dat[0];
				dr1=(MojiCadRecord)dat[1];
				if((dr0.Patern==2)||(dr1.Patern==2))return false;
				else return true;
			}
			
			try
			{
				double Prx=0;							//切片分割始点
				double Pry=0;
				double kaku=0;

				// The loop stops before the last record of dat, so that record is never added to
				// wd.
				for(int j=0;j<dat.Count-1;j++)
				{
					dr0=(MojiCadRecord)dat[j];
					if(dr0.Patern==1)wd.Add(dr0);
					else//円弧
					{
						kaku=ClassCall.angleCall_R(dr0.Xs,dr0.Ys,dr0.Cx,dr0.Cy);
						// Half the arc's angle is added to the start angle, so Prx,Pry is the
						// arc's midpoint, and each arc is replaced by two straight segments
						// through it.
						double kk2=ClassCall.kakudo_r(dr0.Xs,dr0.Ys,dr0.Xe,dr0.Ye,dr0.Cx,dr0.Cy)/2;
						kaku+=kk2;
						Prx=Math.Cos(kaku)*dr0.R+dr0.Cx;
						Pry=Math.Sin(kaku)*dr0.R+dr0.Cy;
						//このままだと切片の線分の長さがＲＬの端部では採用されずにゼロになってしまうので
						//元を一つ短い切片に短く折り返して終切片に合流させる様に処理する。
						if(dr0.Patern==3)
						{
							dr1.Patern=1;
							dr1.Xs=dr0.Xs;dr1.Ys=dr0.Ys;dr1.Xe=Prx;dr1.Ye=Pry;
							// dr1 is a struct, so each Add stores a boxed copy and reusing dr1 for
							// the second segment does not alter the first.
							wd.Add(dr1);
							dr1.Xs=Prx;dr1.Ys=Pry;dr1.Xe=dr0.Xe;dr1.Ye=dr0.Ye;
							wd.Add(dr1);
						}
						else
						{
							dr1.Patern=1;
							dr1.Xs=dr0.Xe;dr1.Ys=dr0.Ye;dr1.Xe=Prx;dr1.Ye=Pry;
							wd.Add(dr1);
							dr1.Xs=Prx;dr1.Ys=Pry;dr1.Xe=dr0.Xs;dr1.Ye=dr0.Ys;
							wd.Add(dr1);
						}

					}
				}
				
				for(int i=0;i<wd.Count-1;i++)
				{
					if(i<wd.Count-1)
					{
						dr0=(MojiCadRecord)wd[i];dr1=(MojiCadRecord)wd[i+1];
					}
					else 
					{
						dr0=(MojiCadRecord)wd[i];
						dr1=(MojiCadRecord)wd[0];
					}
					double Xs=dr0.Xs;
					double Ys=dr0.Ys;
					double Xe=dr0.Xe;
					double Ye=dr0.Ye;
					double Xe2=dr1.Xe;
					double Ye2=dr1.Ye;

					// Each joint contributes its angle at the shared vertex Xe,Ye to Rs and the
					// remainder of a full turn to angleL; with three joints of π/2, Rs is 3π/2 and
					// angleL is 9π/2, so the result is false.
					kk=ClassCall.kakudo_r(Xs,Ys,Xe2,Ye2,Xe,Ye);
					Rs+=kk;
					angleL+=(Math.PI*2-kk);
				}
				if(Rs>angleL)return true;
				else return false;
			}
			catch
			{
				// Any exception in the flattening or summing is reported as not clockwise.
				return false;
			}
		}
	}
}
