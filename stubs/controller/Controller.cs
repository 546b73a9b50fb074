// Stand-in for the laser controller at the far end of the 通信 tab's serial line (the device
// itself is not rebuilt). It reads what LaserDraw sends on standard input and answers on standard
// output; socat joins it to a pty, whose path is typed into ポート:
//   socat PTY,link=/tmp/ttyLaser,raw,echo=0 EXEC:"mono stubs/controller/bin/Debug/net48/Controller.exe"
//
// Commands end with ';' (case does not matter, spaces and line ends are dropped):
//   !      reset/stop: the running move stops, waiting lines are dropped, an error is cleared;
//          answers the position and "@".
//   $n=v   parameter: $4 default feed, $5 rapid feed, $24 home feed (mm/min); $50=0/1/2/3 homes
//          to the +X/-X/+Y/-Y end of the travel, which becomes position 0; $100/$101 a position
//          for X/Y, taken by the next "="; the others are kept and not used.
//   =      takes the positions given by $100/$101 and answers the position.
//   %n     feed override in percent.
//   {n }   jog start/stop; n-1 = 4*speed + direction (+X, -X, +Y, -Y), the speeds being $4,
//          $4/10 (Ctrl) and $5 (Shift or right button); the position follows when it stops.
//   other  a program line, waiting its turn (8 may wait): G00 G01 G06 X Y F, G02 G03 with I J
//          or R, G90/G91; M, S and power words (such as A) are read and change nothing here.
//          ">" or "<" opens a raster block in +X or -X, whose lines are power values that each
//          move one pitch; "*" closes it. Comments in ( ) are dropped.
//          Each is answered "@" when there is room for the next line, else "|" and then "@"
//          once room comes.
// After a move, a raster block, a jog, a home or a set position the position follows as
// "X<pos>;Y<pos>;". A move past the travel is not made: "E1" (X) or "E2" (Y) is answered and
// lines are dropped until "!"; a jog stops at the end of the travel with the same answer. An arc
// whose R is shorter than half its chord answers "E31". A line it cannot read answers "?<line>".
// Moves take the time of their length at their feed.
// Settings: Controller.exe [travelX travelY [pitch]] in mm, by default 300 200 0.5. The machine
// starts at the -X/-Y end of its travel, which is position 0,0.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;

namespace LaserDraw.Stubs
{
	class Controller
	{
		const int Room = 8;
		static readonly CultureInfo inv = CultureInfo.InvariantCulture;
		static readonly object sync = new object();
		static readonly Queue<string> queue = new Queue<string>();
		static readonly Dictionary<int, double> para = new Dictionary<int, double>();
		static Stream output;
		static double travelX = 300, travelY = 200, pitch = 0.5;
		static double mx, my, ox, oy;				// machine position (0 to travel), machine position of 0
		static double setX = double.NaN, setY = double.NaN;
		static double feedOverride = 100;
		static bool owed, alarm, busy;
		static volatile bool jogStop;
		static volatile int reset;					// counts "!", so a running move sees one
		static int mode;							// modal state of the program lines
		static bool incremental;
		static double feed = -1;
		static int raster;							// 1 or -1 inside a raster block

		static void Main(string[] args)
		{
			if (args.Length >= 2) {
				travelX = double.Parse(args[0], inv);
				travelY = double.Parse(args[1], inv);
			}
			if (args.Length >= 3) pitch = double.Parse(args[2], inv);
			para[4] = 100;
			para[5] = 5000;
			para[24] = 200;
			output = Console.OpenStandardOutput();
			Thread t = new Thread(Execute);
			t.IsBackground = true;
			t.Start();

			Stream input = Console.OpenStandardInput();
			StringBuilder cmd = new StringBuilder();
			int b;
			while ((b = input.ReadByte()) >= 0) {
				if (b == ';') {
					Command(cmd.ToString().ToUpperInvariant());
					cmd.Length = 0;
				} else if (b > ' ') cmd.Append((char)b);
			}
		}

		static void Command(string c)
		{
			double v;
			if (c == "") return;
			if (c == "!") {
				lock (sync) {
					queue.Clear();
					owed = false;
					alarm = false;
					raster = 0;
					reset++;
					jogStop = true;
					while (busy) Monitor.Wait(sync);
				}
				Position();
				Send("@");
			} else if (c[0] == '$') {
				int eq = c.IndexOf('='), n;
				if (eq < 0 || !int.TryParse(c.Substring(1, eq - 1), out n) || !Number(c.Substring(eq + 1), out v)) Send("?" + c);
				else if (n == 50) Enqueue(c, false);
				else if (n == 100) setX = v;
				else if (n == 101) setY = v;
				else para[n] = v;
			} else if (c == "=") {
				lock (sync) {
					if (!double.IsNaN(setX)) ox = mx - setX;
					if (!double.IsNaN(setY)) oy = my - setY;
					setX = setY = double.NaN;
				}
				Position();
			} else if (c[0] == '%' && c.Length > 1) {
				if (Number(c.Substring(1), out v)) feedOverride = v;
			} else if (c[0] == '{') {
				jogStop = false;
				Enqueue(c, false);
			} else if (c == "}") {
				jogStop = true;
			} else Enqueue(c, true);
		}

		static void Enqueue(string c, bool line)
		{
			lock (sync) {
				if (!alarm) queue.Enqueue(c);
				Monitor.PulseAll(sync);
				if (!line) return;
				if (queue.Count < Room) Send("@");
				else {
					owed = true;
					Send("|");
				}
			}
		}

		static void Execute()
		{
			while (true) {
				string c;
				int r;
				lock (sync) {
					busy = false;
					Monitor.PulseAll(sync);
					while (queue.Count == 0) Monitor.Wait(sync);
					c = queue.Dequeue();
					busy = true;
					r = reset;
					if (owed) {
						owed = false;
						Send("@");
					}
				}
				if (c[0] == '{') Jog(c, r);
				else if (c.StartsWith("$50=")) Home(c, r);
				else Line(c, r);
			}
		}

		static void Line(string c, int r)
		{
			int k = c.IndexOf('(');
			while (k >= 0) {
				int e = c.IndexOf(')', k);
				c = e < 0 ? c.Substring(0, k) : c.Remove(k, e - k + 1);
				k = c.IndexOf('(');
			}
			double v, wx, wy;
			lock (sync) {
				wx = mx - ox;
				wy = my - oy;
			}
			List<double[]> pts = new List<double[]>();
			pts.Add(new double[] { wx, wy });
			if (c == "" || c == "%") return;
			if (c == ">" || c == "<") {
				raster = c == ">" ? 1 : -1;
				return;
			}
			if (c == "*") {
				if (raster != 0) Position();
				raster = 0;
				return;
			}
			if (raster != 0) {
				if (!Number(c, out v)) Send("?" + c);
				else {
					pts.Add(new double[] { wx + raster * pitch, wy });
					Move(pts, Feed(), r);
				}
				return;
			}

			double? x = null, y = null, i = null, j = null, rad = null;
			for (k = 0; k < c.Length; ) {
				char a = c[k++];
				int s = k;
				while (k < c.Length && (char.IsDigit(c[k]) || c[k] == '.' || c[k] == '-' || c[k] == '+')) k++;
				if (a < 'A' || a > 'Z' || !Number(c.Substring(s, k - s), out v)) {
					Send("?" + c);
					return;
				}
				if (a == 'G') {
					if (v == 90) incremental = false;
					else if (v == 91) incremental = true;
					else if (v == 0 || v == 1 || v == 2 || v == 3 || v == 6) mode = (int)v;
				} else if (a == 'X') x = v;
				else if (a == 'Y') y = v;
				else if (a == 'I') i = v;
				else if (a == 'J') j = v;
				else if (a == 'R') rad = v;
				else if (a == 'F') feed = v;
			}
			double tx = x == null ? wx : incremental ? wx + x.Value : x.Value;
			double ty = y == null ? wy : incremental ? wy + y.Value : y.Value;
			if (mode == 2 || mode == 3) {
				double cx = wx + (i ?? 0), cy = wy + (j ?? 0);
				if (rad != null) {
					if (x == null && y == null) return;
					// The centre lies left of the chord for G03 with R > 0 and for G02 with R < 0.
					double dx = tx - wx, dy = ty - wy, l = Math.Sqrt(dx * dx + dy * dy), rr = Math.Abs(rad.Value);
					if (l == 0 || l > 2 * rr + 1e-6) {
						Error("E31");
						return;
					}
					double h = Math.Sqrt(Math.Max(0, rr * rr - l * l / 4)) / l;
					if ((mode == 3) != (rad.Value > 0)) h = -h;
					cx = wx + dx / 2 - h * dy;
					cy = wy + dy / 2 + h * dx;
				} else if (i == null && j == null) return;
				double cr = Math.Sqrt((wx - cx) * (wx - cx) + (wy - cy) * (wy - cy));
				double a0 = Math.Atan2(wy - cy, wx - cx), a1 = Math.Atan2(ty - cy, tx - cx);
				double sweep = mode == 2 ? a0 - a1 : a1 - a0;
				while (sweep <= 1e-9) sweep += 2 * Math.PI;			// same ends: a full circle
				int n = (int)Math.Ceiling(sweep / 0.05);
				for (k = 1; k < n; k++) {
					double a = a0 + (mode == 2 ? -sweep : sweep) * k / n;
					pts.Add(new double[] { cx + cr * Math.Cos(a), cy + cr * Math.Sin(a) });
				}
			} else if (x == null && y == null) return;
			pts.Add(new double[] { tx, ty });
			if (Move(pts, mode == 0 || mode == 6 ? para[5] : Feed(), r)) Position();
		}

		static double Feed()
		{
			return (feed > 0 ? feed : para[4]) * feedOverride / 100;
		}

		static void Home(string c, int r)
		{
			double v;
			Number(c.Substring(4), out v);
			double wx, wy, x, y;
			lock (sync) {
				wx = mx - ox;
				wy = my - oy;
				x = v == 0 ? travelX - ox : v == 1 ? -ox : wx;
				y = v == 2 ? travelY - oy : v == 3 ? -oy : wy;
			}
			List<double[]> pts = new List<double[]>();
			pts.Add(new double[] { wx, wy });
			pts.Add(new double[] { x, y });
			if (!Move(pts, para[24], r)) return;
			lock (sync) {
				if (v == 0 || v == 1) ox = mx;
				if (v == 2 || v == 3) oy = my;
			}
			Position();
		}

		static void Jog(string c, int r)
		{
			int n;
			if (!int.TryParse(c.Substring(1), out n) || n < 1 || n > 12) {
				Send("?" + c);
				return;
			}
			int dir = (n - 1) % 4, speed = (n - 1) / 4;
			double f = speed == 0 ? para[4] : speed == 1 ? para[4] / 10 : para[5];
			double dx = dir == 0 ? 1 : dir == 1 ? -1 : 0, dy = dir == 2 ? 1 : dir == 3 ? -1 : 0;
			double x0, y0;
			lock (sync) {
				x0 = mx;
				y0 = my;
			}
			string err = null;
			DateTime t0 = DateTime.Now;
			while (!jogStop && reset == r && err == null) {
				Thread.Sleep(10);
				double d = (DateTime.Now - t0).TotalSeconds * f / 60;
				double x = x0 + dx * d, y = y0 + dy * d;
				if (x < 0 || x > travelX) err = "E1";
				if (y < 0 || y > travelY) err = "E2";
				lock (sync) {
					mx = Math.Max(0, Math.Min(travelX, x));
					my = Math.Max(0, Math.Min(travelY, y));
				}
			}
			Position();
			if (err != null) Error(err);
		}

		// Moves through the points (positions; the first is where it stands) at the feed in mm/min.
		// False if a point lies past the travel (then nothing moves) or a "!" came on the way.
		static bool Move(List<double[]> pts, double f, int r)
		{
			double x0, y0;
			lock (sync) {
				x0 = ox;
				y0 = oy;
			}
			foreach (double[] p in pts) {
				p[0] += x0;
				p[1] += y0;
				if (p[0] < -1e-6 || p[0] > travelX + 1e-6) {
					Error("E1");
					return false;
				}
				if (p[1] < -1e-6 || p[1] > travelY + 1e-6) {
					Error("E2");
					return false;
				}
			}
			double[] len = new double[pts.Count];
			for (int k = 1; k < pts.Count; k++)
				len[k] = len[k - 1] + Math.Sqrt(Math.Pow(pts[k][0] - pts[k - 1][0], 2) + Math.Pow(pts[k][1] - pts[k - 1][1], 2));
			double speed = Math.Max(f, 1) / 60;
			DateTime t0 = DateTime.Now;
			int seg = 1;
			while (reset == r) {
				double d = (DateTime.Now - t0).TotalSeconds * speed;
				if (d >= len[pts.Count - 1]) {
					lock (sync) {
						mx = pts[pts.Count - 1][0];
						my = pts[pts.Count - 1][1];
					}
					return true;
				}
				while (len[seg] <= d) seg++;
				double u = (d - len[seg - 1]) / (len[seg] - len[seg - 1]);
				lock (sync) {
					mx = pts[seg - 1][0] + (pts[seg][0] - pts[seg - 1][0]) * u;
					my = pts[seg - 1][1] + (pts[seg][1] - pts[seg - 1][1]) * u;
				}
				Thread.Sleep(10);
			}
			return false;
		}

		static void Error(string code)
		{
			lock (sync) {
				alarm = true;
				queue.Clear();
				owed = false;
				raster = 0;
				Send(code);
			}
		}

		static void Position()
		{
			lock (sync) {
				Send("X" + (Math.Round(mx - ox, 3) + 0.0).ToString("0.000", inv));
				Send("Y" + (Math.Round(my - oy, 3) + 0.0).ToString("0.000", inv));
			}
		}

		static bool Number(string s, out double v)
		{
			return double.TryParse(s, NumberStyles.Float, inv, out v);
		}

		static void Send(string s)
		{
			lock (sync) {
				byte[] b = Encoding.ASCII.GetBytes(s + ";");
				output.Write(b, 0, b.Length);
				output.Flush();
			}
		}
	}
}
