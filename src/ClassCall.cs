using System;
using System.Globalization;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("LaserDraw.Tests")]

namespace LaserDraw
{
	// 共通計算クラス
	//
	// Geometry and number helpers for the path makers (ClassNc), the DXF reader and writer,
	// ClassCad and Form1. Angles are in radians for the _R/_r forms and in degrees for the
	// _D/_d forms. An arc (Patern 2 or 3) always runs counter-clockwise from its stored start
	// (xs,ys) to its stored end (xe,ye); Patern 2 only says that it is travelled the other way.
	// What ClassNc already computes is called from there; what compares with the settable eps is
	// written here.
	static class ClassCall
	{
		public static double eps =
							(double)0.0001F;		// 同一とみなす距離（精度コンボで変更）
		private const double epsNcZ = 0.0005;		// Z(パワー)出力の誤差 format3の最小桁の半分

		////////////////////////////////////////////////////////////
		// 誤差判定
		//
		public static bool chkEps(double a)
		{
			return Math.Abs(a) < eps;
		}
		public static bool chkEps(double a, double b)
		{
			return Math.Abs(a - b) < eps;
		}
		public static bool chkEps(double x1, double y1, double x2, double y2)
		{
			return lCall(x1, y1, x2, y2) < eps;
		}
		// NC出力の誤差（ClassNc.epsNc）
		public static bool chkEpsNc(double a, double b)
		{
			return Math.Abs(a - b) < ClassNc.epsNc;
		}
		public static bool chkEpsNc(double x1, double y1, double x2, double y2)
		{
			return lCall(x1, y1, x2, y2) < ClassNc.epsNc;
		}
		// Each axis on its own, as setXCode and setYCode compare them: the two points give the
		// same X and Y words.
		public static bool chkEpsNc2(double x1, double y1, double x2, double y2)
		{
			return chkEpsNc(x1, x2) && chkEpsNc(y1, y2);
		}
		public static bool chkEpsNcZ(double a, double b)
		{
			return Math.Abs(a - b) < epsNcZ;
		}

		////////////////////////////////////////////////////////////
		// 数値
		//
		public static double lCall(double x1, double y1, double x2, double y2)
		{
			return ClassNc.lCall(x1, y1, x2, y2);
		}
		public static double sqr(double a)
		{
			return ClassNc.sqr(a);
		}
		public static void swapDouble(ref double a, ref double b)
		{
			double t = a;
			a = b;
			b = t;
		}
		public static double degToRad(double d)
		{
			return d * Math.PI / 180.0;
		}
		public static double radToDeg(double r)
		{
			return r * 180.0 / Math.PI;
		}
		public static int strToIntDef(string s, int def)
		{
			int n;
			if (s != null && int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out n)) return n;
			return def;
		}
		// NCの座標語　小数点以下３桁（例 -1.5 → "-1.500"）
		public static string format3(double v)
		{
			v = Math.Round(v, 3, MidpointRounding.AwayFromZero);
			if (v == 0) v = 0;					// -0 を 0 に
			return v.ToString("0.000", CultureInfo.InvariantCulture);
		}

		////////////////////////////////////////////////////////////
		// 角度
		//
		// 中心(cx,cy)から見た点(x,y)の方向
		public static double angleCall_R(double x, double y, double cx, double cy)
		{
			return ClassNc.angleCall_R(x, y, cx, cy);
		}
		public static double angleCall_D(double x, double y, double cx, double cy)
		{
			return radToDeg(angleCall_R(x, y, cx, cy));
		}
		// 始点から終点まで反時計回りに回る角度（0～2PI）
		// Coincident points give 0, not a full turn.
		public static double kakudo_r(double xs, double ys, double xe, double ye, double cx, double cy)
		{
			if (chkEps(xs, ys, xe, ye)) return 0;
			double k = angleCall_R(xe, ye, cx, cy) - angleCall_R(xs, ys, cx, cy);
			if (k < 0) k += Math.PI * 2;
			return k;
		}
		public static double kakudo_d(double xs, double ys, double xe, double ye, double cx, double cy)
		{
			return radToDeg(kakudo_r(xs, ys, xe, ye, cx, cy));
		}
		// 点(x,y)の方向が円弧の範囲内か（端点は eps で判定）
		public static bool kakudoTest(double xs, double ys, double xe, double ye, double cx, double cy, double x, double y)
		{
			if (chkEps(x, y, xs, ys) || chkEps(x, y, xe, ye)) return true;
			return kakudo_r(xs, ys, x, y, cx, cy) <= kakudo_r(xs, ys, xe, ye, cx, cy);
		}
		// 点(x,y)と線分の距離が w より小さいか
		public static bool lpTest_w(double xs, double ys, double xe, double ye, double x, double y, double w)
		{
			double dx = xe - xs, dy = ye - ys;
			double dd = sqr(dx) + sqr(dy);
			double k = 0;
			if (dd > 0) k = ((x - xs) * dx + (y - ys) * dy) / dd;
			if (k < 0) k = 0;
			else if (k > 1) k = 1;
			return lCall(xs + dx * k, ys + dy * k, x, y) < w;
		}
		// (cx,cy)を中心に q 度（反時計回り）回転
		public static T2Ddata rotertion(double x, double y, double cx, double cy, double q)
		{
			double s = Math.Sin(degToRad(q));
			double c = Math.Cos(degToRad(q));
			T2Ddata t;
			t.x = cx + (x - cx) * c - (y - cy) * s;
			t.y = cy + (x - cx) * s + (y - cy) * c;
			return t;
		}
		// 線分の中点
		public static T2Ddata tyuuten(double x1, double y1, double x2, double y2)
		{
			return ClassNc.tyuuten(x1, y1, x2, y2);
		}
		// 円弧の中点
		public static T2Ddata tyuuten(double xs, double ys, double xe, double ye, double cx, double cy, double r)
		{
			double k = angleCall_R(xs, ys, cx, cy) + kakudo_r(xs, ys, xe, ye, cx, cy) / 2;
			T2Ddata t;
			t.x = cx + Math.Cos(k) * r;
			t.y = cy + Math.Sin(k) * r;
			return t;
		}
		// ３点を通る円　F=1: 中心 x1,y1　半径 x2 ／ F=0: ３点が一直線上
		public static TFPdata2 santen2(double x1, double y1, double x2, double y2, double x3, double y3)
		{
			TFPdata2 tfp = new TFPdata2(0, 0, 0, 0, 0);
			double ax = x2 - x1, ay = y2 - y1;
			double bx = x3 - x1, by = y3 - y1;
			double d = 2 * (ax * by - ay * bx);
			if (Math.Abs(d) <= ClassNc.eps0 * (sqr(ax) + sqr(ay) + sqr(bx) + sqr(by))) return tfp;
			double a2 = sqr(ax) + sqr(ay), b2 = sqr(bx) + sqr(by);
			double ux = (by * a2 - ay * b2) / d;
			double uy = (ax * b2 - bx * a2) / d;
			tfp.F = 1;
			tfp.x1 = x1 + ux;
			tfp.y1 = y1 + uy;
			tfp.x2 = Math.Sqrt(sqr(ux) + sqr(uy));
			return tfp;
		}
		// 円弧を含むように範囲(xp,yp 最大 / xm,ym 最小)を広げる
		// xp,yp and xm,ym come in as the arc's two end points; st is the start angle and sw the
		// counter-clockwise sweep, in degrees.
		public static void getArcEria(ref double xp, ref double yp, ref double xm, ref double ym,
			double cx, double cy, double r, double st, double sw)
		{
			if (xp < xm) swapDouble(ref xp, ref xm);
			if (yp < ym) swapDouble(ref yp, ref ym);
			for (int a = 0; a < 360; a += 90)
			{
				double k = a - st;
				while (k < 0) k += 360;
				if (k > sw) continue;
				if (a == 0) xp = cx + r;
				else if (a == 90) yp = cy + r;
				else if (a == 180) xm = cx - r;
				else ym = cy - r;
			}
		}

		////////////////////////////////////////////////////////////
		// 交点
		//
		// 線分と線分の交点（両方の線分上、端は eps まで）
		public static TFPdata crosspoint(double a1, double b1, double a2, double b2, double c1, double d1, double c2, double d2)
		{
			return crossLines(a1, b1, a2, b2, c1, d1, c2, d2, true);
		}
		// 直線と直線の交点（延長上も可）
		public static TFPdata crosspoint_N(double a1, double b1, double a2, double b2, double c1, double d1, double c2, double d2)
		{
			return crossLines(a1, b1, a2, b2, c1, d1, c2, d2, false);
		}
		private static TFPdata crossLines(double a1, double b1, double a2, double b2,
			double c1, double d1, double c2, double d2, bool onSegments)
		{
			TFPdata tfp = new TFPdata(false, 0, 0);
			double ux = a2 - a1, uy = b2 - b1;
			double vx = c2 - c1, vy = d2 - d1;
			double l1 = Math.Sqrt(sqr(ux) + sqr(uy));
			double l2 = Math.Sqrt(sqr(vx) + sqr(vy));
			double den = ux * vy - uy * vx;
			// Parallel (or a zero length) lines have no single crossing.
			if (Math.Abs(den) <= ClassNc.eps0 * l1 * l2 || l1 == 0 || l2 == 0) return tfp;
			double t = ((c1 - a1) * vy - (d1 - b1) * vx) / den;		// 線分1上の位置 0～1
			double u = ((c1 - a1) * uy - (d1 - b1) * ux) / den;		// 線分2上の位置 0～1
			if (onSegments)
			{
				if (t * l1 < -eps || (t - 1) * l1 > eps) return tfp;
				if (u * l2 < -eps || (u - 1) * l2 > eps) return tfp;
			}
			tfp.F = true;
			tfp.x = a1 + ux * t;
			tfp.y = b1 + uy * t;
			return tfp;
		}
		// 線分と円の交点
		public static TFPdata2 crosspoint2(double x1, double y1, double x2, double y2, double cx, double cy, double r)
		{
			return ClassNc.crosspoint2(x1, y1, x2, y2, cx, cy, r);
		}
		// 線分と円弧の交点（両方の範囲内）
		public static TFPdata2 crosspoint2Arc(double x1, double y1, double x2, double y2,
			double xs, double ys, double xe, double ye, double cx, double cy, double r)
		{
			TFPdata2 tfp = crosspoint2(x1, y1, x2, y2, cx, cy, r);
			return onArc(tfp, xs, ys, xe, ye, cx, cy);
		}
		public static TFPdata crosspoint2ArcGet(double x1, double y1, double x2, double y2,
			double xs, double ys, double xe, double ye, double cx, double cy, double r, double px, double py)
		{
			return nearest(crosspoint2Arc(x1, y1, x2, y2, xs, ys, xe, ye, cx, cy, r), px, py);
		}
		// 直線（延長上も可）と円の交点のうち(px,py)に近い方
		public static TFPdata crosspoint2Get(double x1, double y1, double x2, double y2,
			double cx, double cy, double r, double px, double py)
		{
			return nearest(ClassNc.crosspoint2N(x1, y1, x2, y2, cx, cy, r), px, py);
		}
		// 線分が点(cx,cy)から r 未満に入るか
		public static bool crosspoint2Chk(double x1, double y1, double x2, double y2, double cx, double cy, double r)
		{
			return lpTest_w(x1, y1, x2, y2, cx, cy, r);
		}
		// 円弧が点(cx2,cy2)から r2 未満に入るか
		public static bool crosspoint3ArcChk(double xs, double ys, double xe, double ye,
			double cx, double cy, double r, double cx2, double cy2, double r2)
		{
			double l;
			if (lCall(cx2, cy2, cx, cy) > 0 && kakudoTest(xs, ys, xe, ye, cx, cy, cx2, cy2))
				l = Math.Abs(lCall(cx2, cy2, cx, cy) - r);
			else l = Math.Min(lCall(cx2, cy2, xs, ys), lCall(cx2, cy2, xe, ye));
			return l < r2;
		}
		// 円弧と円の交点（円弧の範囲内）のうち(px,py)に近い方
		public static TFPdata crosspoint3ArcGet(double xs, double ys, double xe, double ye,
			double cx, double cy, double r, double cx2, double cy2, double r2, double px, double py)
		{
			TFPdata2 tfp = ClassNc.crosspoint3(cx, cy, r, cx2, cy2, r2);
			return nearest(onArc(tfp, xs, ys, xe, ye, cx, cy), px, py);
		}
		// 円と円の交点のうち(px,py)に近い方
		public static TFPdata crosspoint3Get(double cx1, double cy1, double r1, double cx2, double cy2, double r2, double px, double py)
		{
			return nearest(ClassNc.crosspoint3(cx1, cy1, r1, cx2, cy2, r2), px, py);
		}
		// 円弧と円弧の交点（両方の範囲内）
		public static TFPdata2 crosspoint4(double a1, double b1, double a2, double b2,
			double c1, double d1, double c2, double d2,
			double cx1, double cy1, double r1, double cx2, double cy2, double r2)
		{
			TFPdata2 tfp = ClassNc.crosspoint3(cx1, cy1, r1, cx2, cy2, r2);
			tfp = onArc(tfp, a1, b1, a2, b2, cx1, cy1);
			return onArc(tfp, c1, d1, c2, d2, cx2, cy2);
		}
		public static TFPdata crosspoint4Get(double a1, double b1, double a2, double b2,
			double c1, double d1, double c2, double d2,
			double cx1, double cy1, double r1, double cx2, double cy2, double r2, double px, double py)
		{
			return nearest(crosspoint4(a1, b1, a2, b2, c1, d1, c2, d2, cx1, cy1, r1, cx2, cy2, r2), px, py);
		}
		// 円弧の範囲外の交点を除く
		private static TFPdata2 onArc(TFPdata2 tfp, double xs, double ys, double xe, double ye, double cx, double cy)
		{
			TFPdata2 res = new TFPdata2(0, 0, 0, 0, 0);
			if (tfp.F > 0 && kakudoTest(xs, ys, xe, ye, cx, cy, tfp.x1, tfp.y1))
			{
				res.F = 1;
				res.x1 = tfp.x1;
				res.y1 = tfp.y1;
			}
			if (tfp.F == 2 && kakudoTest(xs, ys, xe, ye, cx, cy, tfp.x2, tfp.y2))
			{
				if (res.F == 0)
				{
					res.x1 = tfp.x2;
					res.y1 = tfp.y2;
				}
				else
				{
					res.x2 = tfp.x2;
					res.y2 = tfp.y2;
				}
				res.F++;
			}
			return res;
		}
		// 交点のうち(px,py)に近い方
		private static TFPdata nearest(TFPdata2 tfp, double px, double py)
		{
			if (tfp.F == 0) return new TFPdata(false, 0, 0);
			if (tfp.F == 2 && lCall(tfp.x2, tfp.y2, px, py) < lCall(tfp.x1, tfp.y1, px, py))
				return new TFPdata(true, tfp.x2, tfp.y2);
			return new TFPdata(true, tfp.x1, tfp.y1);
		}

		////////////////////////////////////////////////////////////
		// オフセット
		//
		// 線分を d だけ横へ移す　rl=true: 進行方向の右側 / false: 左側
		// F=2 with the moved start in x1,y1 and end in x2,y2; F=0 for a line shorter than eps.
		public static TFPdata2 ofsetL(double xs, double ys, double xe, double ye, double d, bool rl)
		{
			TFPdata2 tfp = new TFPdata2(0, 0, 0, 0, 0);
			double l = lCall(xs, ys, xe, ye);
			if (l < eps) return tfp;
			double nx = (ye - ys) / l * d;		// 右向きの法線
			double ny = -(xe - xs) / l * d;
			if (!rl)
			{
				nx = -nx;
				ny = -ny;
			}
			tfp.F = 2;
			tfp.x1 = xs + nx;
			tfp.y1 = ys + ny;
			tfp.x2 = xe + nx;
			tfp.y2 = ye + ny;
			return tfp;
		}
		// 円弧を d だけ横へ移す（中心は同じ）　rl は ofsetL と同じ側
		// Patern 3 is travelled counter-clockwise, so its right side is outward (r+d); Patern 2 is
		// travelled clockwise, so its right side is inward (r-d). F=2 with the moved ends in
		// x1,y1 (from xs,ys) and x2,y2 (from xe,ye) and the new radius in r; F=0 when the new
		// radius is below eps.
		public static TFPdata3 ofsetC(byte patern, double xs, double ys, double xe, double ye,
			double cx, double cy, double r, double d, bool rl)
		{
			TFPdata3 tfp = new TFPdata3();
			if ((patern == 3) == rl) tfp.r = r + d;
			else tfp.r = r - d;
			double ls = lCall(xs, ys, cx, cy);
			double le = lCall(xe, ye, cx, cy);
			if (tfp.r < eps || ls < eps || le < eps) return tfp;
			tfp.F = 2;
			tfp.x1 = cx + (xs - cx) * tfp.r / ls;
			tfp.y1 = cy + (ys - cy) * tfp.r / ls;
			tfp.x2 = cx + (xe - cx) * tfp.r / le;
			tfp.y2 = cy + (ye - cy) * tfp.r / le;
			return tfp;
		}
	}
}
