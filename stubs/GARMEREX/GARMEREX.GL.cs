// Stands in for GARMEREX.GL, the OpenGL calls of the outside GARMEREX wrapper (not to be had
// here): the same names, bound to this machine's OpenGL (Mesa's libGL.so.1). Only the members
// LaserDraw calls are here.
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace GARMEREX{

	public class GL{
		public const uint GL_DEPTH_BUFFER_BIT=0x00000100;
		public const uint GL_COLOR_BUFFER_BIT=0x00004000;
		public const uint GL_LINES=0x0001;
		public const uint GL_LINE_STRIP=0x0003;
		public const uint GL_DEPTH_TEST=0x0B71;

		const string LIB="libGL.so.1";
		[DllImport(LIB), SuppressUnmanagedCodeSecurity] public static extern void glBegin(uint mode);
		[DllImport(LIB), SuppressUnmanagedCodeSecurity] public static extern void glEnd();
		[DllImport(LIB), SuppressUnmanagedCodeSecurity] public static extern void glVertex3f(float x, float y, float z);
		[DllImport(LIB), SuppressUnmanagedCodeSecurity] public static extern void glColor3f(float red, float green, float blue);
		[DllImport(LIB), SuppressUnmanagedCodeSecurity] public static extern void glClearColor(float red, float green, float blue, float alpha);
		[DllImport(LIB), SuppressUnmanagedCodeSecurity] public static extern void glClear(uint mask);
		[DllImport(LIB), SuppressUnmanagedCodeSecurity] public static extern void glLineWidth(float width);
		[DllImport(LIB), SuppressUnmanagedCodeSecurity] public static extern void glFlush();
		[DllImport(LIB), SuppressUnmanagedCodeSecurity] public static extern void glDisable(uint cap);
		[DllImport(LIB), SuppressUnmanagedCodeSecurity] public static extern void glViewport(int x, int y, int width, int height);
		[DllImport(LIB), SuppressUnmanagedCodeSecurity] public static extern void glOrtho(double left, double right, double bottom, double top, double zNear, double zFar);
		[DllImport(LIB), SuppressUnmanagedCodeSecurity] public static extern void glLoadIdentity();
		[DllImport(LIB), SuppressUnmanagedCodeSecurity] public static extern void glRotatef(float angle, float x, float y, float z);
	}
}
