using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Security;

namespace GARMEREX{

	public class USER{
		/// <summary>
		/// SetLastError=true makes the marshaler keep the Win32 error code after each call, so
		/// Marshal.GetLastWin32Error can read it.
		/// </summary>
		[DllImport("user32", SetLastError=true), SuppressUnmanagedCodeSecurity]
		public static extern int MessageBox(IntPtr IntPtr_HWND, String text, String caption, uint type);
		/// <summary>
		/// As the type argument, zero gives a message box with just an OK button.
		/// </summary>
		public const uint MB_OK=0x00000000;

		[DllImport("user32", SetLastError=true), SuppressUnmanagedCodeSecurity]
		public static extern IntPtr GetDC(IntPtr IntPtr_HWND);

		[DllImport("kernel32", SetLastError=true), SuppressUnmanagedCodeSecurity]
		public static extern uint GetLastError();
	}
}
