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
            Application.Run(Form1.form1);
        }
    }
}
