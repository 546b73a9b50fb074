// Stands in for GARMEREX.DEMO of the outside GARMEREX wrapper (not to be had here): makes a
// double-buffered OpenGL context on a control's window through GLX (Mesa's libGL.so.1) instead
// of WGL, since under Mono a Control.Handle is its X11 window.
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security;

namespace GARMEREX{

	public class DEMO{
		public uint m_uint_AttemptedInitialization;
		/// <summary>
		/// What WGL.wglSwapBuffers needs: the window the context draws on (zero until made).
		/// </summary>
		public IntPtr m_IntPtr_HDC;

		[DllImport("libX11.so.6"), SuppressUnmanagedCodeSecurity]
		static extern int XDefaultScreen(IntPtr display);
		[DllImport("libGL.so.1"), SuppressUnmanagedCodeSecurity]
		static extern IntPtr glXChooseVisual(IntPtr display, int screen, int[] attribList);
		[DllImport("libGL.so.1"), SuppressUnmanagedCodeSecurity]
		static extern IntPtr glXCreateContext(IntPtr display, IntPtr visual, IntPtr shareList, bool direct);
		[DllImport("libGL.so.1"), SuppressUnmanagedCodeSecurity]
		static extern bool glXMakeCurrent(IntPtr display, IntPtr drawable, IntPtr context);

		/// <summary>
		/// Makes the context on the window and makes it current on the calling thread, where all
		/// later GL calls must be made.
		/// </summary>
		public void OneTimeInitialize(IntPtr IntPtr_HWND){
			// Mono's own connection to the X server, so that GL frames reach the window after
			// what WinForms painted there before (its background), as GDI and WGL keep order.
			Type x11=Type.GetType("System.Windows.Forms.XplatUIX11, "+typeof(System.Windows.Forms.Control).Assembly.FullName);
			IntPtr display=(IntPtr)x11.GetField("DisplayHandle", BindingFlags.Static|BindingFlags.NonPublic).GetValue(null);
			// GLX_RGBA, GLX_DOUBLEBUFFER, GLX_DEPTH_SIZE 16
			IntPtr visual=glXChooseVisual(display, XDefaultScreen(display), new int[]{4, 5, 12, 16, 0});
			if(visual==IntPtr.Zero) return;
			IntPtr context=glXCreateContext(display, visual, IntPtr.Zero, true);
			if(context==IntPtr.Zero || !glXMakeCurrent(display, IntPtr_HWND, context)) return;
			m_IntPtr_HDC=IntPtr_HWND;
		}
	}
}
