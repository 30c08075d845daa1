/*
 * Holds the window, device context and OpenGL context handles and draws each frame through
 * Module1's GL bindings. paintWindow writes the incoming state to Module1.screen_state, sets the
 * modelview camera, clears the buffers, calls display and swaps buffers. It then returns
 * screen_state, which display may have changed, and that return is how the form learns of a screen
 * change. increaseTick advances a frame counter once per main-loop tick.
 */
using System;
using System.Windows.Forms;
using GameProjectTexture;

internal partial class ROpenGL : IDisposable
{
	public int stageNum;

	public int worldNum;

	public int getSmall;

	public bool getBig;

	public int highScore;

	public int targetScore;

	public int dragonLife;

	public int bossLife;

	public int smallNum;

	public int bigNum;

	public int life;

	private PictureBox PictBox;

	/// <summary>
	/// Native handles torn down by detach_GL: the context is deleted and the DC is released against
	/// hWnd.
	/// </summary>
	private unsafe HWND__* hWnd;

	private unsafe HDC__* hdc;

	private unsafe HGLRC__* hglrc;

	/// <summary>
	/// Increased with unchecked arithmetic, so after int.MaxValue it wraps to int.MinValue instead
	/// of throwing.
	/// </summary>
	private int tick;

	private int clearTime;

	private int limitTime;

	private int edTime;

	private int num;

	private int tmp_num;

	private int total;

	private int timeScore;

	private int bigCoinScore;

	private int smallCoinScore;

	private int lifeScore;

	private int bonusScore;

	private int getSCoin_num;

	private int life_num;

	private int selectTexture;

	private int clearNum;

	private int dotNum;

	public ROpenGL()
	{
		this.tick = 0;
		this.num = 1;
		this.tmp_num = 1;
		this.clearTime = 0;
	}

	private void DisposeManaged()
	{
	}

	/// <summary>
	/// The context is made not current before it is deleted, and each handle step is skipped when
	/// that handle is null.
	/// </summary>
	public unsafe void detach_GL()
	{
		GameProjectTexture.Module1.wglMakeCurrent(0, 0);
		if (this.hglrc != null)
		{
			GameProjectTexture.Module1.wglDeleteContext(this.hglrc);
		}
		if (this.hdc != null)
		{
			GameProjectTexture.Module1.ReleaseDC(this.hWnd, this.hdc);
		}
	}

	public void resizeScene(PictureBox pbox)
	{
		this.setPerspective(pbox);
	}

	/// <summary>
	/// State 2 clears getBigCoin on every frame that is painted with it.
	/// </summary>
	public unsafe int paintWindow(int state)
	{
		GameProjectTexture.Module1.screen_state = state;
		if (state == 2)
		{
			GameProjectTexture.Module1.getBigCoin = false;
		}
		// 5888 is GL_MODELVIEW, and the camera sits at (3,3,20) looking straight down −z at
		// (3,3,0) with y up.
		GameProjectTexture.Module1.glMatrixMode(5888u);
		GameProjectTexture.Module1.glLoadIdentity();
		GameProjectTexture.Module1.gluLookAt(3.0, 3.0, 20.0, 3.0, 3.0, 0.0, 0.0, 1.0, 0.0);
		GameProjectTexture.Module1.glClearColor(1f, 1f, 1f, 0f);
		// 16384 clears the colour buffer and 256 the depth buffer. The enable further down turns
		// on light 0, since GL_LIGHT0 has the same value.
		GameProjectTexture.Module1.glClear(16384u);
		GameProjectTexture.Module1.glClear(256u);
		GameProjectTexture.Module1.glClearColor(1f, 1f, 1f, 1f);
		GameProjectTexture.Module1.glEnable(16384u);
		this.display();
		GameProjectTexture.Module1.SwapBuffers(this.hdc);
		// Equals the passed-in state unless display wrote a new one.
		return GameProjectTexture.Module1.screen_state;
	}

	public void increaseTick()
	{
		unchecked
		{
			this.tick++;
		}
	}

	/// <summary>
	/// Uses a 30° vertical field of view and depth from 1 to 150. A 1024×768 box gives an aspect of
	/// 1024/768 ≈ 1.333, and a zero height gives an infinite aspect rather than an exception.
	/// </summary>
	private void setPerspective(PictureBox pbox)
	{
		int width = pbox.Width;
		int height = pbox.Height;
		GameProjectTexture.Module1.glViewport(0, 0, width, height);
		GameProjectTexture.Module1.glEnable(2929u);
		GameProjectTexture.Module1.glMatrixMode(5889u);
		GameProjectTexture.Module1.glLoadIdentity();
		GameProjectTexture.Module1.gluPerspective(30.0, (double)width / height, 1.0, 150.0);
		GameProjectTexture.Module1.gluLookAt(0.0, 1.0, 0.0, 0.0, 1.0, -1.0, 0.0, 1.0, 0.0);
	}

	private void renderScene()
	{
		this.display();
	}

	private void init()
	{
		GameProjectTexture.Module1.glClearColor(1f, 1f, 1f, 1f);
		GameProjectTexture.Module1.glEnable(16384u);
	}

	/// <summary>
	/// Draws two grey 0.6 squares at x 7–7.6 and 8–8.6 (y 0.2–0.8), each holding a blue triangle.
	/// The first triangle points left to x 7.15 and the second points right to x 8.45.
	/// </summary>
	private void rotate_button()
	{
		GameProjectTexture.Module1.glBegin(9u);
		GameProjectTexture.Module1.glColor3d(0.5, 0.5, 0.5);
		GameProjectTexture.Module1.glVertex3d(7.0, 0.2, 0.0);
		GameProjectTexture.Module1.glVertex3d(7.0, 0.8, 0.0);
		GameProjectTexture.Module1.glVertex3d(7.6, 0.8, 0.0);
		GameProjectTexture.Module1.glVertex3d(7.6, 0.2, 0.0);
		GameProjectTexture.Module1.glEnd();
		GameProjectTexture.Module1.glBegin(9u);
		GameProjectTexture.Module1.glColor3d(0.5, 0.5, 0.5);
		GameProjectTexture.Module1.glVertex3d(8.0, 0.2, 0.0);
		GameProjectTexture.Module1.glVertex3d(8.0, 0.8, 0.0);
		GameProjectTexture.Module1.glVertex3d(8.6, 0.8, 0.0);
		GameProjectTexture.Module1.glVertex3d(8.6, 0.2, 0.0);
		GameProjectTexture.Module1.glEnd();
		GameProjectTexture.Module1.glBegin(9u);
		GameProjectTexture.Module1.glColor3d(0.2, 0.2, 1.0);
		GameProjectTexture.Module1.glVertex3d(7.45, 0.3, 0.0);
		GameProjectTexture.Module1.glVertex3d(7.45, 0.7, 0.0);
		GameProjectTexture.Module1.glVertex3d(7.15, 0.5, 0.0);
		GameProjectTexture.Module1.glEnd();
		GameProjectTexture.Module1.glBegin(9u);
		GameProjectTexture.Module1.glColor3d(0.2, 0.2, 1.0);
		GameProjectTexture.Module1.glVertex3d(8.15, 0.3, 0.0);
		GameProjectTexture.Module1.glVertex3d(8.15, 0.7, 0.0);
		GameProjectTexture.Module1.glVertex3d(8.45, 0.5, 0.0);
		GameProjectTexture.Module1.glEnd();
	}

	/// <summary>
	/// Native handles are not released here; Form1 calls detach_GL before it calls Dispose.
	/// </summary>
	protected virtual void Dispose(bool disposing)
	{
		if (disposing)
		{
			this.DisposeManaged();
		}
	}

	public void Dispose()
	{
		this.Dispose(true);
		GC.SuppressFinalize(this);
	}
}
