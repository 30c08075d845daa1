using System;
using System.Text;
using System.Windows.Forms;
using GameProjectTexture;

/// <summary>
/// Attaching GL to the form, and the screens, keys, clock and board rules that paintWindow,
/// Form1's timers and Form1_PreviewKeyDown drive.
/// </summary>
internal partial class ROpenGL
{
	// The stages 1-1, 1-2, 2-1 and 2-2, each map written top row first.
	private static readonly string[][] maps = new string[][]
	{
		new string[] { "#######", "##.D..#", "#..#.o#", "##.#..#", "#o.OG.#", "#.o.#o#", "#######" },
		new string[] { "#######", "##o..##", "#...#o#", "#.#BO.#", "#o.#D.#", "#.o...#", "#######" },
		new string[] { "#######", "#.#o..#", "#^#.o.#", "##oG.^#", "#..#D.#", "#.o#.O#", "#######" },
		new string[] { "#######", "##.D..#", "#^o^B.#", "##o...#", "#oO#..#", "#.#.o##", "#######" }
	};

	private static readonly int[] limitTimes = new int[] { 60, 60, 45, 45 };

	private static readonly int[] targetScores = new int[] { 600, 600, 500, 500 };

	// Half side and colour of the cells '#', 'o', 'O', 'G', '^' and 'B': walls grey, small coins
	// yellow, the big coin orange, the goal green, spikes red, the boss purple.
	private static readonly double[][] looks = new double[][]
	{
		new double[] { 0.5, 0.4, 0.4, 0.4 },
		new double[] { 0.15, 1.0, 0.85, 0.0 },
		new double[] { 0.3, 1.0, 0.5, 0.0 },
		new double[] { 0.45, 0.2, 0.8, 0.2 },
		new double[] { 0.35, 0.9, 0.1, 0.1 },
		new double[] { 0.45, 0.6, 0.2, 0.8 }
	};

	// Kept while the program runs.
	private readonly int[] highScores = new int[maps.Length];

	// The board of the stage being played, [x, y] with x 0 at the left and y 0 at the bottom.
	private readonly char[,] cells = new char[7, 7];

	private int dragonX;

	private int dragonY;

	private int startX;

	private int startY;

	// Quarter turns to the left since the stage was laid out, 0 to 3.
	private int turns;

	// The tick of the last fall step.
	private int lastFall;

	// The state that display() saw last, so that what a state does on entry happens once.
	private int lastState;

	/// <summary>
	/// The display lists 1000 to 1255 hold the glyphs that drawText calls.
	/// </summary>
	public unsafe bool attach_GL(PictureBox pbox)
	{
		this.PictBox = pbox;
		this.hWnd = (HWND__*)pbox.Handle.ToPointer();
		this.hdc = GameProjectTexture.Module1.GetDC(this.hWnd);
		PIXELFORMATDESCRIPTOR pfd = new PIXELFORMATDESCRIPTOR();
		pfd.nSize = 40;
		pfd.nVersion = 1;
		// 37 is PFD_DRAW_TO_WINDOW | PFD_SUPPORT_OPENGL | PFD_DOUBLEBUFFER; iPixelType 0 is
		// PFD_TYPE_RGBA.
		pfd.dwFlags = 37u;
		pfd.cColorBits = 24;
		pfd.cDepthBits = 16;
		int format = GameProjectTexture.Module1.ChoosePixelFormat(this.hdc, &pfd);
		if (format == 0 || GameProjectTexture.Module1.SetPixelFormat(this.hdc, format, &pfd) == 0)
		{
			return false;
		}
		this.hglrc = GameProjectTexture.Module1.wglCreateContext(this.hdc);
		if (this.hglrc == null || GameProjectTexture.Module1.wglMakeCurrent((nint)this.hdc, (nint)this.hglrc) == 0)
		{
			return false;
		}
		this.init();
		this.setPerspective(pbox);
		GameProjectTexture.Module1.wglUseFontBitmaps(this.hdc, 0u, 256u, 1000u);
		return true;
	}

	/// <summary>
	/// Stage num's info into the fields and into the form's labels, which it shows.
	/// </summary>
	public void setInfo()
	{
		this.worldNum = (this.num + 1) / 2;
		this.stageNum = (this.num + 1) % 2 + 1;
		this.limitTime = limitTimes[this.num - 1];
		this.targetScore = targetScores[this.num - 1];
		this.highScore = this.highScores[this.num - 1];
		Control.ControlCollection controls = this.PictBox.Parent.Controls;
		controls["StageNumber"].Text = "STAGE NUMBER　：　" + this.worldNum + "-" + this.stageNum;
		controls["HighScore"].Text = "HIGH SCORE　：　" + this.highScore;
		controls["TargetScore"].Text = "TARGET SCORE　：　" + this.targetScore;
		controls["Life"].Text = "LIFE　：　" + this.dragonLife;
		controls["panel3"].Controls["label1"].Text = "TIME　：　" + (this.limitTime - this.clearTime);
		controls["panel3"].Controls["label1"].Visible = true;
		foreach (string name in new string[] { "StageNumber", "HighScore", "TargetScore", "Life", "panel3" })
		{
			controls[name].Visible = true;
		}
	}

	public void initTime()
	{
		this.clearTime = 0;
	}

	/// <summary>
	/// Once a second: counts the play time, and returns 15 when it reaches the limit.
	/// </summary>
	public int countTime()
	{
		if (GameProjectTexture.Module1.State == 3 && ++this.clearTime >= this.limitTime)
		{
			return 15;
		}
		return GameProjectTexture.Module1.State;
	}

	/// <summary>
	/// 37 is Left, 38 Up, 39 Right, 40 Down and 13 Enter. Returns the next state.
	/// </summary>
	public int inputSpecialKey(int key)
	{
		int state = GameProjectTexture.Module1.State;
		if (state == 1 && (key == 37 || key == 38))
		{
			this.num = Math.Max(1, this.num - 1);
		}
		else if (state == 1 && (key == 39 || key == 40))
		{
			this.num = Math.Min(Math.Min(this.clearNum + 1, maps.Length), this.num + 1);
		}
		else if (state == 3 && (key == 37 || key == 39))
		{
			this.turns = (this.turns + (key == 37 ? 1 : 3)) % 4;
		}
		else if (key == 13 && state == 1)
		{
			return 2;
		}
		else if (key == 13 && state == 14)
		{
			return (this.num == maps.Length && this.total >= this.targetScore) ? 16 : 1;
		}
		else if (key == 13 && (state == 16 || state == 8))
		{
			return 9;
		}
		return state;
	}

	/// <summary>
	/// Draws the screen of Module1.screen_state and may set the next state there.
	/// </summary>
	private void display()
	{
		int state = GameProjectTexture.Module1.screen_state;
		int elapsed = unchecked(Environment.TickCount - this.edTime);
		if (state != this.lastState)
		{
			this.lastState = state;
			this.enter(state);
			elapsed = 0;
		}
		if (state == 3 && this.tick - this.lastFall >= 5)
		{
			this.lastFall = this.tick;
			this.fall();
		}
		if (state == 2 || state == 3 || state == 5 || state == 6 || state == 15)
		{
			this.drawBoard();
		}
		switch (state)
		{
		case 9:
			this.drawText(0.4, 2.3, "START");
			this.drawText(5.3, 2.3, "END");
			break;
		case 1:
			for (int i = 1; i <= maps.Length; i++)
			{
				double x = 2.0 * i - 2.0;
				double grey = (i > this.clearNum + 1) ? 0.6 : 0.9;
				if (i == this.num)
				{
					this.square(x, 3.0, 0.8, 0.0, 1.0, 0.6, 0.0);
				}
				this.square(x, 3.0, 0.6, 0.1, grey, grey, grey);
				this.drawText(x - 0.3, 2.9, (i + 1) / 2 + "-" + ((i + 1) % 2 + 1));
			}
			break;
		case 2:
			this.drawText(1.5, 7.2, "STAGE " + this.worldNum + "-" + this.stageNum + "  READY");
			if (elapsed >= 1000)
			{
				this.lastFall = this.tick;
				GameProjectTexture.Module1.screen_state = 3;
			}
			break;
		case 3:
			this.rotate_button();
			break;
		case 6:
			this.drawText(2.5, 7.2, "PAUSE");
			break;
		case 4:
		case 14:
			this.drawTally((state == 14) ? 6 : Math.Min(6, elapsed / 500 + 1));
			if (state == 4 && elapsed >= 3000)
			{
				GameProjectTexture.Module1.screen_state = 14;
			}
			break;
		case 16:
			this.drawText(2.0, 4.0, "ALL CLEAR    PRESS ENTER");
			break;
		case 5:
		case 15:
			this.drawText(2.5, 7.2, (state == 5) ? "MISS" : "TIME UP");
			if (elapsed >= 1500)
			{
				GameProjectTexture.Module1.screen_state = (this.life > 0) ? 2 : 8;
			}
			break;
		case 8:
			this.drawText(2.0, 4.0, "GAME OVER    PRESS ENTER");
			break;
		}
	}

	/// <summary>
	/// What a state does once, on the first frame that draws it.
	/// </summary>
	private void enter(int state)
	{
		this.edTime = Environment.TickCount;
		if (state == 9)
		{
			this.life = 3;
		}
		else if (state == 5 || state == 15)
		{
			this.life--;
		}
		else if (state == 2)
		{
			string[] map = maps[this.num - 1];
			this.smallNum = 0;
			this.bigNum = 0;
			this.bossLife = 0;
			for (int y = 0; y < 7; y++)
			{
				for (int x = 0; x < 7; x++)
				{
					char cell = map[6 - y][x];
					if (cell == 'D')
					{
						this.startX = x;
						this.startY = y;
						cell = '.';
					}
					this.smallNum += (cell == 'o') ? 1 : 0;
					this.bigNum += (cell == 'O') ? 1 : 0;
					this.bossLife = (cell == 'B') ? 3 : this.bossLife;
					this.cells[x, y] = cell;
				}
			}
			this.dragonX = this.startX;
			this.dragonY = this.startY;
			this.dragonLife = 3;
			this.getSmall = 0;
			this.turns = 0;
		}
		else if (state == 4)
		{
			this.timeScore = (this.limitTime - this.clearTime) * 10;
			this.smallCoinScore = this.getSmall * 20;
			this.bigCoinScore = GameProjectTexture.Module1.getBigCoin ? 100 : 0;
			this.lifeScore = this.dragonLife * 50;
			this.bonusScore = (this.getSmall == this.smallNum) ? 200 : 0;
			this.total = this.timeScore + this.smallCoinScore + this.bigCoinScore + this.lifeScore + this.bonusScore;
			this.highScores[this.num - 1] = Math.Max(this.highScores[this.num - 1], this.total);
			if (this.total >= this.targetScore)
			{
				this.clearNum = Math.Max(this.clearNum, this.num);
			}
		}
	}

	/// <summary>
	/// One step of the dragon toward the bottom of the screen.
	/// </summary>
	private void fall()
	{
		int x = this.dragonX + new int[] { 0, -1, 0, 1 }[this.turns];
		int y = this.dragonY + new int[] { -1, 0, 1, 0 }[this.turns];
		switch (this.cells[x, y])
		{
		case '#':
			return;
		case '^':
		case 'B':
			if (this.cells[x, y] == '^' && --this.dragonLife == 0)
			{
				GameProjectTexture.Module1.screen_state = 5;
			}
			else if (this.cells[x, y] == 'B' && --this.bossLife == 0)
			{
				GameProjectTexture.Module1.screen_state = 4;
			}
			this.dragonX = this.startX;
			this.dragonY = this.startY;
			return;
		case 'o':
			this.getSmall++;
			this.cells[x, y] = '.';
			break;
		case 'O':
			GameProjectTexture.Module1.getBigCoin = true;
			this.cells[x, y] = '.';
			break;
		case 'G':
			GameProjectTexture.Module1.screen_state = 4;
			break;
		}
		this.dragonX = x;
		this.dragonY = y;
	}

	/// <summary>
	/// The board turned about its centre (3,3), with the dragon in blue.
	/// </summary>
	private void drawBoard()
	{
		GameProjectTexture.Module1.glPushMatrix();
		GameProjectTexture.Module1.glTranslated(3.0, 3.0, 0.0);
		GameProjectTexture.Module1.glRotated(90.0 * this.turns, 0.0, 0.0, 1.0);
		GameProjectTexture.Module1.glTranslated(-3.0, -3.0, 0.0);
		for (int y = 0; y < 7; y++)
		{
			for (int x = 0; x < 7; x++)
			{
				int kind = "#oOG^B".IndexOf(this.cells[x, y]);
				if (kind >= 0)
				{
					double[] look = looks[kind];
					this.square(x, y, look[0], 0.0, look[1], look[2], look[3]);
				}
			}
		}
		this.square(this.dragonX, this.dragonY, 0.35, 0.1, 0.1, 0.3, 0.9);
		GameProjectTexture.Module1.glPopMatrix();
	}

	private void drawTally(int lines)
	{
		string[] names = new string[] { "TIME", "SMALL COIN", "BIG COIN", "LIFE", "BONUS", "TOTAL" };
		int[] scores = new int[] { this.timeScore, this.smallCoinScore, this.bigCoinScore, this.lifeScore, this.bonusScore, this.total };
		for (int i = 0; i < lines; i++)
		{
			this.drawText(1.5, 7.0 - 0.6 * i, names[i].PadRight(12) + scores[i]);
		}
		if (GameProjectTexture.Module1.screen_state == 14)
		{
			this.drawText(1.5, 2.8, "HIGH SCORE  " + this.highScores[this.num - 1]);
			this.drawText(1.5, 2.2, (this.total >= this.targetScore) ? "TARGET CLEAR" : "TARGET NOT REACHED");
			this.drawText(1.5, 1.6, "PRESS ENTER");
		}
	}

	/// <summary>
	/// 9 is GL_POLYGON: a square of the given half side around (x, y) at height z.
	/// </summary>
	private void square(double x, double y, double half, double z, double red, double green, double blue)
	{
		GameProjectTexture.Module1.glBegin(9u);
		GameProjectTexture.Module1.glColor3d(red, green, blue);
		GameProjectTexture.Module1.glVertex3d(x - half, y - half, z);
		GameProjectTexture.Module1.glVertex3d(x + half, y - half, z);
		GameProjectTexture.Module1.glVertex3d(x + half, y + half, z);
		GameProjectTexture.Module1.glVertex3d(x - half, y + half, z);
		GameProjectTexture.Module1.glEnd();
	}

	/// <summary>
	/// Black text from the glyph lists that attach_GL built; 5121 is GL_UNSIGNED_BYTE.
	/// </summary>
	private void drawText(double x, double y, string text)
	{
		GameProjectTexture.Module1.glColor3d(0.0, 0.0, 0.0);
		GameProjectTexture.Module1.glRasterPos3d(x, y, 0.5);
		GameProjectTexture.Module1.glListBase(1000u);
		GameProjectTexture.Module1.glCallLists(text.Length, 5121u, Encoding.ASCII.GetBytes(text));
	}
}
