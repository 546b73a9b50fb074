/*
 * Tests open Form1's serial port on pseudo-terminals made by socat and check what the 通信 tab
 * writes and how it reacts to replies. A test either joins the port to the controller program that
 * socat runs, or uses OpenOnPair to join it to a second pty that the test reads with Sent and
 * writes to directly. That lets the test hold back or send ready marks, errors and replies
 * whenever it chooses. Dispose closes both ports, kills every socat started by Pty and deletes the
 * links under the Tmp prefix. Response, setGCode, setSFCode and ncFileOpen are also called
 * directly to check parsing.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.IO.Ports;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace LaserDraw.Tests
{
	/// <summary>
	/// The 通信 tab. Its serial port is opened on a pty made by socat: joined either to the
	/// controller stand-in or to a second pty that the test reads and answers itself. The test
	/// host runs with stubs/serial/bin/ptyioctl.so preloaded (see the test csproj), so that
	/// SerialPort can open a pty; Program.Main does not run here, so the DataReceived stand-in is
	/// started once by the test.
	/// </summary>
	public class SerialTests : IDisposable
	{
		/// <summary>
		/// The folder five levels above the test assembly is taken as the root, and the controller
		/// program's path is built from it.
		/// </summary>
		static readonly string Root = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(typeof(SerialTests).Assembly.Location), "../../../../.."));
		/// <summary>
		/// The process id in the prefix keeps the links and files of separate test processes apart,
		/// and Dispose deletes by this prefix.
		/// </summary>
		static readonly string Tmp = "/tmp/ld-test-" + Process.GetCurrentProcess().Id + "-";
		/// <summary>
		/// Static, because xUnit makes a new SerialTests for each test while the event pump must
		/// start only once.
		/// </summary>
		static bool pumping;
		readonly List<Process> socats = new List<Process>();
		SerialPort far;

		public SerialTests()
		{
			Ui.Do(() => { });
			if (!pumping) MonoSerialEvents.Start();
			pumping = true;
		}

		public void Dispose()
		{
			// btnOpen_Click toggles, so on an open port it closes it, even after a test failed
			// partway.
			if (Ui.Do(() => Ui.Get<SerialPort>("serialPort1").IsOpen)) Ui.Click("btnOpen_Click");
			if (far != null) far.Close();
			foreach (Process p in socats) {
				if (!p.HasExited) p.Kill();
				p.WaitForExit();
			}
			// Kill sends SIGKILL, so socat leaves its links behind.
			foreach (string link in Directory.GetFiles("/tmp", Path.GetFileName(Tmp) + "*")) File.Delete(link);
		}

		/// <summary>Starts socat with a pty at the returned path joined to the address given.</summary>
		string Pty(string name, string other)
		{
			string path = Tmp + name;
			// raw,echo=0 keeps the pty from echoing or changing the bytes.
			socats.Add(Process.Start(new ProcessStartInfo("socat", "PTY,link=" + path + ",raw,echo=0 " + other) { UseShellExecute = false }));
			// socat makes its links after it starts, so the path is waited for, and for a pty pair
			// the -far link is waited for too.
			Wait(() => File.Exists(path) && (!other.StartsWith("PTY") || File.Exists(path + "-far")));
			return path;
		}

		/// <summary>Opens the tab's port on a pty whose far end the test plays, and checks what 通信Open sends.</summary>
		void OpenOnPair()
		{
			string path = Pty("pair", "PTY,link=" + Tmp + "pair-far,raw,echo=0");
			far = new SerialPort(path + "-far", 115200);
			far.Open();
			Ui.SetText("cmbCOMPort", path);
			Ui.Click("btnOpen_Click");
			// On opening, the form sends a reset and its parameter settings; Sent("") collects
			// what came within 300 ms.
			Assert.Equal("!;$0=0.01;$1=0.01;$4=100;$5=5000;$8=100;$10=0.05;$11=0;$12=0;$13=0;$24=200;=;", Sent(""));
			// Putting the override back to 100 and clearing feedOverride makes each run start with
			// %100; as the checks expect.
			Ui.Do(() => Ui.Get<NumericUpDown>("numericUpDown1").Value = 100);
			Ui.Set("feedOverride", "");
		}

		/// <summary>Reads what the program wrote until it ends with the text expected.</summary>
		string Sent(string tail)
		{
			string got = "";
			DateTime end = DateTime.Now.AddSeconds(5);
			// With an empty tail the loop runs once, waits 300 ms and returns whatever came, which
			// shows that nothing was sent. Otherwise it polls every 20 ms until the text ends with
			// tail or five seconds pass.
			do {
				Thread.Sleep(tail == "" ? 300 : 20);
				// Mono's ReadExisting blocks when nothing is waiting.
				if (far.BytesToRead > 0) got += far.ReadExisting();
			} while (tail != "" && !got.EndsWith(tail) && DateTime.Now < end);
			return got;
		}

		static void Wait(Func<bool> done)
		{
			DateTime end = DateTime.Now.AddSeconds(10);
			while (!done() && DateTime.Now < end) Thread.Sleep(20);
			// done is checked once more so that a timeout fails the test instead of returning
			// quietly.
			Assert.True(done());
		}

		string NcFile(params string[] lines)
		{
			// Files are named by their line count, so two files with as many lines in one test
			// share a path.
			string path = Tmp + lines.Length + ".nc";
			File.WriteAllLines(path, lines);
			return path;
		}

		static void StartRun()
		{
			// The click is queued with BeginInvoke instead of run through Ui.Do, so the test
			// thread is free to read and answer the port while the run goes on.
			Ui.Form.BeginInvoke((MethodInvoker)delegate { Ui.Click("buttonRun_Click"); });
		}

		static bool RunEnabled()
		{
			return Ui.Do(() => Ui.Get<Button>("buttonRun").Enabled);
		}

		[Fact]
		public void RunOfAnOpenedNcFileAgainstTheControllerBringsThePositionsBack()
		{
			// socat runs the controller program under mono and joins its input and output to the
			// pty.
			string port = Pty("ctl", "EXEC:\"mono " + Root + "/stubs/controller/bin/Debug/net48/Controller.exe\"");
			Ui.Call("ncFileOpen", NcFile("G90G00X10Y5", "F3000", "G01X20", "G91Y10", "M30"));
			Ui.SetText("cmbCOMPort", port);
			Ui.Click("btnOpen_Click");
			Assert.Equal("Close", Ui.Text("btnOpen"));
			Wait(() => Ui.Text("textBoxPosX") == "0.000" && Ui.Text("textBoxPosY") == "0.000");

			Ui.Click("buttonRun_Click");
			// X ends at 20 from G01X20, and Y at 5 + 10 = 15 because G91 makes Y10 relative.
			Wait(() => Ui.Text("textBoxPosX") == "20.000" && Ui.Text("textBoxPosY") == "15.000");
			Assert.True(RunEnabled());
			Assert.Empty(Ui.TakeMessages());
		}

		[Fact]
		public void RunWaitsForTheReadyMarkBeforeEachLineWithOverrideAndPause()
		{
			OpenOnPair();
			Ui.Call("ncFileOpen", NcFile("G00X1", ">10", ">20", "*", "M30"));
			StartRun();
			// The run sends the override and then the first line without waiting for a mark.
			Assert.Equal("%100;G00X1;", Sent("G00X1;"));
			Assert.Equal("", Sent(""));
			// '|;' does not release the next line; only '@;' does below.
			far.Write("|;");
			Assert.Equal("", Sent(""));
			// A raster block sends its mark once and then its lines without it.
			far.Write("@;");
			Assert.Equal(">;10;", Sent("10;"));
			// The override change is not sent at once; it goes out as %150; just before the next
			// line, once '@;' comes.
			Ui.Do(() => Ui.Get<NumericUpDown>("numericUpDown1").Value = 150);
			Assert.Equal("", Sent(""));
			far.Write("@;");
			Assert.Equal("%150;20;", Sent("20;"));

			// Pause sends M05, and a ready mark during the pause sends nothing.
			Ui.Click("buttonPose_Click");
			Assert.Equal("M05;", Sent("M05;"));
			Assert.Equal("再開", Ui.Text("buttonPose"));
			far.Write("@;");
			Assert.Equal("", Sent(""));
			// Resuming sends the next line, '*', and the run stays busy.
			Ui.Click("buttonPose_Click");
			Assert.Equal("*;", Sent("*;"));
			Assert.False(RunEnabled());
			// The last line is not waited on.
			far.Write("@;");
			Assert.Equal("M30;", Sent("M30;"));
			Wait(RunEnabled);
			Assert.False(Ui.Do(() => Ui.Get<Button>("buttonSTOP").Enabled));
		}

		[Fact]
		public void AnErrorDuringARunStopsItUntilResetAndStopEndsARun()
		{
			OpenOnPair();
			Ui.Call("ncFileOpen", NcFile("G00X1", "G00X2", "M30"));
			StartRun();
			Assert.Equal("%100;G00X1;", Sent("G00X1;"));
			// The receive box is cleared so the error text can be compared whole.
			Ui.Click("btnClear_Click");
			// E2 during a run sends the reset '!;', ends the run, turns the reset button red and
			// shows Yリミット.
			far.Write("E2;");
			Assert.Equal("!;", Sent("!;"));
			Wait(RunEnabled);
			Assert.Equal(Color.Red, Ui.Do(() => Ui.Get<Button>("buttonReset").BackColor));
			Assert.Equal("Yリミット\r\n", Ui.Text("textBoxRxData"));
			far.Write("@;");
			Assert.Equal("", Sent(""));

			// While reset is red, Run gives a message and sends nothing.
			Ui.Click("buttonRun_Click");
			Assert.Equal(new[] { "リセットボタンを解除して下さい" }, Ui.TakeMessages());
			// Reset goes back to silver and sends '!;' again.
			Ui.Click("buttonReset_Click");
			Assert.Equal(Color.Silver, Ui.Do(() => Ui.Get<Button>("buttonReset").BackColor));
			Assert.Equal("!;", Sent("!;"));

			StartRun();
			Assert.Equal("%100;G00X1;", Sent("G00X1;"));
			// STOP sends '!;' and ends the run, and a later ready mark sends no line.
			Ui.Click("buttonSTOP_Click");
			Assert.Equal("!;", Sent("!;"));
			Wait(RunEnabled);
			far.Write("@;");
			Assert.Equal("", Sent(""));
		}

		[Fact]
		public void ResponseJoinsSplitRepliesAndSortsJoinedOnes()
		{
			Ui.Click("btnClear_Click");
			Ui.Set("DC3", true);
			Ui.SetText("textBoxPosX", "-");
			Ui.SetText("textBoxPosY", "-");
			// Response keeps a partial reply until its ';': 'X1' alone changes nothing, and '2.5;'
			// completes X12.5 while 'Y-3' waits.
			Ui.Call("Response", "X1");
			Assert.Equal("-", Ui.Text("textBoxPosX"));
			Ui.Call("Response", "2.5;;Y-3");
			Assert.Equal("12.5", Ui.Text("textBoxPosX"));
			Assert.Equal("-", Ui.Text("textBoxPosY"));
			Assert.True(Ui.Get<bool>("DC3"));
			// '.25;' completes Y-3.25, '@' clears DC3 and sets DC1, E1 is shown as Xリミット and turns
			// reset red, ok and the unknown E7 are shown as they came, and '|' waits.
			Ui.Call("Response", ".25;@;ok;E1;E7;|");
			Assert.Equal("-3.25", Ui.Text("textBoxPosY"));
			Assert.False(Ui.Get<bool>("DC3"));
			Assert.True(Ui.Get<bool>("DC1"));
			Assert.Equal("ok\r\nXリミット\r\nE7\r\n", Ui.Text("textBoxRxData"));
			Assert.Equal(Color.Red, Ui.Do(() => Ui.Get<Button>("buttonReset").BackColor));
			// The ';' completes '|;', which sets DC3 and clears DC1.
			Ui.Call("Response", ";");
			Assert.True(Ui.Get<bool>("DC3"));
			Assert.False(Ui.Get<bool>("DC1"));

			Ui.Click("buttonReset_Click");
			Ui.Click("btnClear_Click");
			Assert.Equal("", Ui.Text("textBoxRxData"));
		}

		/// <summary>
		/// The G90/G91 mode goes to statusBarG90 and the motion to statusBarG00, with G1 shown as
		/// G01; a line without one leaves the '-' set first.
		/// </summary>
		[Theory]
		[InlineData("G91G02X10", "G91", "G02")]
		[InlineData("G1X5", "-", "G01")]
		[InlineData("X1G03", "-", "G03")]
		[InlineData("G17G90", "G90", "-")]
		public void SetGCodeShowsTheModeAndTheMotionOnTheStatusBar(string line, string g90, string g00)
		{
			Ui.Do(() => {
				Ui.Get<StatusBarPanel>("statusBarG90").Text = "-";
				Ui.Get<StatusBarPanel>("statusBarG00").Text = "-";
			});
			Ui.Call("setGCode", line);
			Assert.Equal(g90, Ui.Do(() => Ui.Get<StatusBarPanel>("statusBarG90").Text));
			Assert.Equal(g00, Ui.Do(() => Ui.Get<StatusBarPanel>("statusBarG00").Text));
		}

		[Fact]
		public void SetSFCodeTakesTheDigitsAfterTheLetter()
		{
			Ui.Call("setSFCode", "M03S1200", "S");
			Ui.Call("setSFCode", "G01X1F300.5", "F");
			Assert.Equal("S1200", Ui.Do(() => Ui.Get<StatusBarPanel>("statusBarRpm").Text));
			Assert.Equal("F300", Ui.Do(() => Ui.Get<StatusBarPanel>("statusBarFeed").Text));
			// S-1 leaves S1200 in place, so a minus after the letter is not taken, just as the .5
			// in F300.5 is dropped.
			Ui.Call("setSFCode", "S-1", "S");
			Assert.Equal("S1200", Ui.Do(() => Ui.Get<StatusBarPanel>("statusBarRpm").Text));
		}

		[Fact]
		public void NcFileOpenReadsMovesArcsAndCommentsIntoTheList()
		{
			Ui.Call("ncFileOpen", NcFile(
				"(X50 Y50 start)",
				"G90G00X10Y10",
				"G01X20(cut)",
				"G91Y5",
				"G90G02X30Y25R10",
				"G03X20Y35I-10J0",
				"G02I5",
				"X30Y35I5",
				"M30"));
			// G, Xs, Ys, Xe, Ye and, for arcs, Cx, Cy, R; G00 and G02 are kept end first.
			double[][] want = {
				null,
				new double[] { 0, 10, 10, 0, 0 },
				new double[] { 1, 10, 10, 20, 10 },
				new double[] { 1, 20, 10, 20, 15 },
				new double[] { 2, 30, 25, 20, 15, 30, 15, 10 },
				new double[] { 3, 30, 25, 20, 35, 20, 25, 10 },
				new double[] { 4, 20, 35, 20, 35, 25, 35, 5 },
				new double[] { 2, 30, 35, 20, 35, 25, 35, 5 },
				null };
			Assert.Equal(want.Length, Form1.nList.Count);
			for (int i = 0; i < want.Length; i++) {
				NcRecord r = (NcRecord)Form1.nList[i];
				Assert.Equal(want[i] == null, r.Chk);
				if (want[i] == null) continue;
				// The arc without an end, G02I5, is a full circle kept as G 4 with the same start
				// and end; the next line, X30Y35I5, keeps G02 from it.
				double[] got = { r.G, r.Xs, r.Ys, r.Xe, r.Ye, r.Cx, r.Cy, r.R };
				for (int k = 0; k < want[i].Length; k++) Assert.True(Math.Abs(want[i][k] - got[k]) < 1e-4, "line " + (i + 1) + " value " + k + ": " + got[k]);
			}
			Assert.Equal((ushort)20, Ui.Get<ushort>("viewMax"));
			Assert.Equal("1 : (X50 Y50 start)", Ui.Text("labelNc1"));
			Assert.Empty(Ui.TakeMessages());

			// G18 stops the load with a message, and only the G01X5 before it is kept.
			Ui.Call("ncFileOpen", NcFile("G01X5", "G18", "X9"));
			Assert.Single(Form1.nList);
			Assert.Equal(new[] { "レーザーモードではG18,G19平面は指令できません" }, Ui.TakeMessages());

			// A file with no move at all still opens.
			Ui.Call("ncFileOpen", NcFile("(no move)", "M30"));
			// The comment and M30 lines still give two records.
			Assert.Equal(2, Form1.nList.Count);
			Assert.Equal("1 : (no move)", Ui.Text("labelNc1"));
			Assert.Empty(Ui.TakeMessages());
		}
	}
}
