// Stand-in for the DataReceived event of the serial line under Mono: Mono's SerialPort declares
// DataReceived but never raises it on Linux. This watches Form1's serialPort1 from a worker
// thread and, when bytes are waiting, raises the port's own DataReceived event through Mono's
// internal SerialPort.OnDataReceived, so serialPort1_DataReceived runs as it does on .NET.
// Program.Main starts it only when running on Mono.
using System;
using System.IO.Ports;
using System.Reflection;
using System.Threading;

namespace LaserDraw
{
	public static class MonoSerialEvents
	{
		public static void Start()
		{
			BindingFlags any = BindingFlags.Instance | BindingFlags.NonPublic;
			SerialPort port = (SerialPort)typeof(Form1).GetField("serialPort1", any).GetValue(Form1.form1);
			MethodInfo raise = typeof(SerialPort).GetMethod("OnDataReceived", any, null, new Type[] { typeof(SerialDataReceivedEventArgs) }, null);
			object[] args = { Activator.CreateInstance(typeof(SerialDataReceivedEventArgs), any, null, new object[] { SerialData.Chars }, null) };
			Thread t = new Thread(() => {
				while (true) {
					try {
						if (port.IsOpen && port.BytesToRead > 0) raise.Invoke(port, args);
					} catch {
					}
					Thread.Sleep(5);
				}
			});
			t.IsBackground = true;
			t.Start();
		}
	}
}
