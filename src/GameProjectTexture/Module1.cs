/*
 * Declares the Windows OpenGL, GLU, GDI and user32 entry points as P/Invoke externs, with empty
 * structs that serve only as typed pointers for window, device-context and GL-context handles. It
 * also declares a pixel format descriptor that fixes its byte offsets, and static game-state
 * fields that ROpenGL reads and writes. Because the class is static, the form, the game code and
 * the tests all share one copy of State, screen_state and getBigCoin.
 */
using System.Runtime.InteropServices;
using std;

namespace GameProjectTexture
{
	/// <summary>
	/// The Windows handle types. They are only ever used as pointers.
	/// </summary>
	internal struct HWND__
	{
	}

	internal struct HDC__
	{
	}

	internal struct HGLRC__
	{
	}

	/// <summary>
	/// Only the fields that attach_GL sets; the rest of the 40 bytes stay zero.
	/// </summary>
	[StructLayout(LayoutKind.Explicit, Size=40)]
	internal struct PIXELFORMATDESCRIPTOR
	{
		[FieldOffset(0)]
		public ushort nSize;

		[FieldOffset(2)]
		public ushort nVersion;

		[FieldOffset(4)]
		public uint dwFlags;

		[FieldOffset(8)]
		public byte iPixelType;

		[FieldOffset(9)]
		public byte cColorBits;

		/// <summary>
		/// Offset 23 skips the per-channel colour, shift and accumulation bytes, which stay zero,
		/// so only the depth size joins the colour and flag request.
		/// </summary>
		[FieldOffset(23)]
		public byte cDepthBits;
	}

	/// <summary>
	/// The shared game state and the native calls, declared as on Windows. On Linux the
	/// program's .exe.config maps them to stubs/wgl.c and libGLU.
	/// </summary>
	internal static unsafe class Module1
	{
		/// <summary>
		/// Starts at 9, the screen where display() draws START and END, and the test Game
		/// constructor sets it back to 9 before building the form.
		/// </summary>
		public static int State = 9;

		/// <summary>
		/// display() switches on this value and moves it from screen to screen, while countTime and
		/// inputSpecialKey read State.
		/// </summary>
		public static int screen_state;

		/// <summary>
		/// fall() sets this when the dragon enters an 'O' cell, and enter(4) turns it into 100
		/// points.
		/// </summary>
		public static bool getBigCoin;

		/// <summary>
		/// Releases the buffer: its 32 bytes are cleared.
		/// </summary>
		public static void releaseBuffer(NativeBuffer* buffer)
		{
			byte* bytes = (byte*)buffer;
			// sizeof covers the whole struct, so the loop clears every field whatever the layout;
			// buffer must point at that many writable bytes.
			for (int i = 0; i < sizeof(NativeBuffer); i++)
			{
				bytes[i] = 0;
			}
		}

		[DllImport("opengl32.dll")]
		public static extern void glMatrixMode(uint mode);

		[DllImport("opengl32.dll")]
		public static extern void glLoadIdentity();

		[DllImport("opengl32.dll")]
		public static extern void glPushMatrix();

		[DllImport("opengl32.dll")]
		public static extern void glPopMatrix();

		[DllImport("opengl32.dll")]
		public static extern void glTranslated(double x, double y, double z);

		[DllImport("opengl32.dll")]
		public static extern void glRotated(double angle, double x, double y, double z);

		[DllImport("opengl32.dll")]
		public static extern void glClearColor(float red, float green, float blue, float alpha);

		[DllImport("opengl32.dll")]
		public static extern void glClear(uint mask);

		[DllImport("opengl32.dll")]
		public static extern void glEnable(uint cap);

		[DllImport("opengl32.dll")]
		public static extern void glViewport(int x, int y, int width, int height);

		[DllImport("opengl32.dll")]
		public static extern void glBegin(uint mode);

		[DllImport("opengl32.dll")]
		public static extern void glEnd();

		[DllImport("opengl32.dll")]
		public static extern void glColor3d(double red, double green, double blue);

		[DllImport("opengl32.dll")]
		public static extern void glVertex3d(double x, double y, double z);

		[DllImport("opengl32.dll")]
		public static extern void glRasterPos3d(double x, double y, double z);

		[DllImport("opengl32.dll")]
		public static extern void glListBase(uint listBase);

		/// <summary>
		/// With type 5121 each byte is an offset added to the glListBase value, so drawText's ASCII
		/// byte 65 calls list 1065.
		/// </summary>
		[DllImport("opengl32.dll")]
		public static extern void glCallLists(int n, uint type, byte[] lists);

		/// <summary>
		/// Returns null on failure, which attach_GL checks before it calls wglMakeCurrent.
		/// </summary>
		[DllImport("opengl32.dll")]
		public static extern HGLRC__* wglCreateContext(HDC__* hdc);

		/// <summary>
		/// nint, so that detach_GL's wglMakeCurrent(0, 0) releases the context as on Windows.
		/// </summary>
		[DllImport("opengl32.dll")]
		public static extern int wglMakeCurrent(nint hdc, nint hglrc);

		[DllImport("opengl32.dll")]
		public static extern int wglDeleteContext(HGLRC__* hglrc);

		[DllImport("opengl32.dll")]
		public static extern int wglUseFontBitmaps(HDC__* hdc, uint first, uint count, uint listBase);

		[DllImport("glu32.dll")]
		public static extern void gluLookAt(double eyeX, double eyeY, double eyeZ, double centerX, double centerY, double centerZ, double upX, double upY, double upZ);

		[DllImport("glu32.dll")]
		public static extern void gluPerspective(double fovy, double aspect, double zNear, double zFar);

		/// <summary>
		/// Returns 0 when no format matches, and attach_GL then stops before SetPixelFormat.
		/// </summary>
		[DllImport("gdi32.dll")]
		public static extern int ChoosePixelFormat(HDC__* hdc, PIXELFORMATDESCRIPTOR* pfd);

		[DllImport("gdi32.dll")]
		public static extern int SetPixelFormat(HDC__* hdc, int format, PIXELFORMATDESCRIPTOR* pfd);

		[DllImport("gdi32.dll")]
		public static extern int SwapBuffers(HDC__* hdc);

		[DllImport("user32.dll")]
		public static extern HDC__* GetDC(HWND__* hWnd);

		[DllImport("user32.dll")]
		public static extern int ReleaseDC(HWND__* hWnd, HDC__* hdc);
	}
}
