using System;
using System.Windows.Forms;

namespace LaserDraw
{
    static class Program
    {
        /// <summary>
        /// Runs the one Form1 instance that ClassNc and the rest reach through Form1.form1.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // Mono never raises SerialPort.DataReceived; the stand-in in stubs/serial raises it.
            if (Type.GetType("Mono.Runtime") != null) MonoSerialEvents.Start();
            Application.Run(Form1.form1);
        }
    }
}
