// Stands in for GARMEREX.WGL of the outside GARMEREX wrapper (not to be had here): the buffer
// swap goes through GLX (Mesa's libGL.so.1) on the X11 window instead of WGL on a device context.
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace GARMEREX{

	public class WGL{
		[DllImport("libGL.so.1"), SuppressUnmanagedCodeSecurity]
		static extern IntPtr glXGetCurrentDisplay();
		[DllImport("libGL.so.1"), SuppressUnmanagedCodeSecurity]
		static extern void glXSwapBuffers(IntPtr display, IntPtr drawable);

		/// <summary>
		/// Shows the finished frame. IntPtr_HDC is DEMO.m_IntPtr_HDC, here the X11 window the
		/// current context draws on; false when no context was made.
		/// </summary>
		public static bool wglSwapBuffers(IntPtr IntPtr_HDC){
			IntPtr display=glXGetCurrentDisplay();
			if(display==IntPtr.Zero || IntPtr_HDC==IntPtr.Zero) return false;
			glXSwapBuffers(display, IntPtr_HDC);
			return true;
		}
	}
}
