/*
 * Hosts a 1024×768 picture box that ROpenGL draws into, and runs a screen state machine held in
 * Module1.State. timer2 fires every 20 ms: it advances the tick, paints, stores the state that
 * paintWindow returns, then shows or hides STOP, START and END and switches the other timers for
 * that state. timer1 sets the state from countTime once a second. timer3 repaints every 500 ms
 * while timer2 is stopped, and hands control back to timer2 when the state becomes 1, 2, 8 or 14.
 * Key presses and button clicks write the state directly, and the next tick acts on it.
 */
using System;
using System.ComponentModel;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;

namespace GameProjectTexture
{
	public partial class Form1 : Form
	{
		private Timer timer1;

		private PictureBox GL_View;

		private IContainer components;

		/// <summary>
		/// Created only after InitializeComponent, because attach_GL binds to the GL_View control.
		/// </summary>
		private ROpenGL m_pDisplay;

		private Timer timer2;

		private Button RESTART;

		private Button RETRY;

		private Button ToSTAGE;

		private Timer timer3;

		private Panel panel2;

		private Button button1;

		private Button STOP;

		private Label label1;

		private Panel panel1;

		private Panel panel3;

		private Label StageNumber;

		private Label HighScore;

		private Label TargetScore;

		private Label Life;

		private Button button2;

		/// <summary>
		/// Holds attach_GL's result, and gates both detach_GL in DisposeManaged and the repaint in
		/// OnResize.
		/// </summary>
		private bool OpenGLRunning;

		/// <summary>
		/// If InitializeComponent or attach_GL throws, constructed stays false and the finally block
		/// disposes the base form before the exception propagates.
		/// </summary>
		public Form1()
		{
			bool constructed = false;
			try
			{
                this.InitializeComponent();
				this.m_pDisplay = new ROpenGL();
				this.OpenGLRunning = this.m_pDisplay.attach_GL(this.GL_View);
				constructed = true;
			}
			finally
			{
				if (!constructed)
				{
					base.Dispose(true);
				}
			}
		}

		/// <summary>
		/// The context is detached before m_pDisplay is disposed. All three timers were created
		/// with components as their container, so timer2 and timer3 stop only when components is
		/// disposed.
		/// </summary>
		private void DisposeManaged()
		{
			if (this.OpenGLRunning)
			{
				this.m_pDisplay.detach_GL();
			}
			this.timer1.Enabled = false;
			if (this.m_pDisplay != null)
			{
				this.m_pDisplay.Dispose();
			}
			if (this.components != null)
			{
				this.components.Dispose();
			}
		}

		/// <summary>
		/// The pause buttons and HUD labels start hidden and disabled, and only timer2 starts
		/// enabled. GL_View is added last, which puts it at the back of the z-order, behind every
		/// button.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager componentResourceManager = new System.ComponentModel.ComponentResourceManager(typeof(GameProjectTexture.Form1));
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.GL_View = new System.Windows.Forms.PictureBox();
			this.timer2 = new System.Windows.Forms.Timer(this.components);
			this.RESTART = new System.Windows.Forms.Button();
			this.RETRY = new System.Windows.Forms.Button();
			this.ToSTAGE = new System.Windows.Forms.Button();
			this.timer3 = new System.Windows.Forms.Timer(this.components);
			this.panel2 = new System.Windows.Forms.Panel();
			this.STOP = new System.Windows.Forms.Button();
			this.button1 = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.panel1 = new System.Windows.Forms.Panel();
			this.panel3 = new System.Windows.Forms.Panel();
			this.StageNumber = new System.Windows.Forms.Label();
			this.HighScore = new System.Windows.Forms.Label();
			this.TargetScore = new System.Windows.Forms.Label();
			this.Life = new System.Windows.Forms.Label();
			this.button2 = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)this.GL_View).BeginInit();
			this.panel3.SuspendLayout();
			base.SuspendLayout();
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			this.GL_View.BackColor = System.Drawing.SystemColors.Desktop;
			this.GL_View.Location = new System.Drawing.Point(0, 0);
			this.GL_View.Name = "GL_View";
			this.GL_View.Size = new System.Drawing.Size(1024, 768);
			this.GL_View.TabIndex = 1;
			this.GL_View.TabStop = false;
			this.GL_View.Paint += new System.Windows.Forms.PaintEventHandler(this.GL_View_Paint);
			this.timer2.Enabled = true;
			this.timer2.Tick += new System.EventHandler(this.timer2_Tick);
			this.RESTART.BackgroundImage = (System.Drawing.Image)componentResourceManager.GetObject("RESTART.BackgroundImage");
			this.RESTART.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.RESTART.Cursor = System.Windows.Forms.Cursors.Hand;
			this.RESTART.Enabled = false;
			this.RESTART.Location = new System.Drawing.Point(465, 241);
			this.RESTART.Name = "RESTART";
			this.RESTART.Size = new System.Drawing.Size(86, 47);
			this.RESTART.TabIndex = 0;
			this.RESTART.UseVisualStyleBackColor = true;
			this.RESTART.Visible = false;
			this.RESTART.Click += new System.EventHandler(this.RESTART_Click);
			this.RETRY.BackgroundImage = (System.Drawing.Image)componentResourceManager.GetObject("RETRY.BackgroundImage");
			this.RETRY.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.RETRY.Cursor = System.Windows.Forms.Cursors.Hand;
			this.RETRY.Enabled = false;
			this.RETRY.Location = new System.Drawing.Point(439, 329);
			this.RETRY.Name = "RETRY";
			this.RETRY.Size = new System.Drawing.Size(137, 47);
			this.RETRY.TabIndex = 1;
			this.RETRY.UseVisualStyleBackColor = true;
			this.RETRY.Visible = false;
			this.RETRY.Click += new System.EventHandler(this.RETRY_Click);
			this.ToSTAGE.BackgroundImage = (System.Drawing.Image)componentResourceManager.GetObject("ToSTAGE.BackgroundImage");
			this.ToSTAGE.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.ToSTAGE.Cursor = System.Windows.Forms.Cursors.Hand;
			this.ToSTAGE.Enabled = false;
			this.ToSTAGE.Location = new System.Drawing.Point(374, 416);
			this.ToSTAGE.Name = "ToSTAGE";
			this.ToSTAGE.Size = new System.Drawing.Size(272, 47);
			this.ToSTAGE.TabIndex = 2;
			this.ToSTAGE.UseVisualStyleBackColor = true;
			this.ToSTAGE.Visible = false;
			this.ToSTAGE.Click += new System.EventHandler(this.ToSTAGE_Click);
			this.timer3.Tick += new System.EventHandler(this.timer3_Tick);
			this.panel2.Location = new System.Drawing.Point(0, 0);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(200, 100);
			this.panel2.TabIndex = 0;
			this.STOP.BackgroundImage = (System.Drawing.Image)componentResourceManager.GetObject("STOP.BackgroundImage");
			this.STOP.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.STOP.Cursor = System.Windows.Forms.Cursors.Hand;
			this.STOP.Location = new System.Drawing.Point(332, 540);
			this.STOP.Name = "STOP";
			this.STOP.Size = new System.Drawing.Size(110, 45);
			this.STOP.TabIndex = 0;
			this.STOP.UseVisualStyleBackColor = true;
			this.STOP.Click += new System.EventHandler(this.OnStop);
			this.button1.BackColor = System.Drawing.SystemColors.Control;
			this.button1.BackgroundImage = (System.Drawing.Image)componentResourceManager.GetObject("button1.BackgroundImage");
			this.button1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.button1.Cursor = System.Windows.Forms.Cursors.Hand;
			this.button1.FlatAppearance.BorderSize = 0;
			this.button1.Location = new System.Drawing.Point(255, 535);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(200, 55);
			this.button1.TabIndex = 0;
			this.button1.Text = "\r\n";
			this.button1.UseVisualStyleBackColor = false;
			this.button1.Click += new System.EventHandler(this.button1_Click);
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(17, 10);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(53, 12);
			this.label1.TabIndex = 1;
			this.label1.Text = "TIME　：　";
			this.label1.Visible = false;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(200, 100);
			this.panel1.TabIndex = 0;
			this.panel3.Controls.Add(this.label1);
			this.panel3.Enabled = false;
			this.panel3.Location = new System.Drawing.Point(853, 80);
			this.panel3.Name = "panel3";
			this.panel3.Size = new System.Drawing.Size(123, 29);
			this.panel3.TabIndex = 5;
			this.panel3.Visible = false;
			this.StageNumber.AutoSize = true;
			this.StageNumber.Location = new System.Drawing.Point(853, 9);
			this.StageNumber.Name = "StageNumber";
			this.StageNumber.Size = new System.Drawing.Size(116, 12);
			this.StageNumber.TabIndex = 6;
			this.StageNumber.Text = "STAGE NUMBER　：　";
			this.StageNumber.Visible = false;
			this.HighScore.AutoSize = true;
			this.HighScore.Location = new System.Drawing.Point(853, 32);
			this.HighScore.Name = "HighScore";
			this.HighScore.Size = new System.Drawing.Size(96, 12);
			this.HighScore.TabIndex = 9;
			this.HighScore.Text = "HIGH SCORE　：　";
			this.HighScore.Visible = false;
			this.TargetScore.AutoSize = true;
			this.TargetScore.Location = new System.Drawing.Point(853, 56);
			this.TargetScore.Name = "TargetScore";
			this.TargetScore.Size = new System.Drawing.Size(114, 12);
			this.TargetScore.TabIndex = 10;
			this.TargetScore.Text = "TARGET SCORE　：　";
			this.TargetScore.Visible = false;
			this.Life.AutoSize = true;
			this.Life.Enabled = false;
			this.Life.Location = new System.Drawing.Point(853, 125);
			this.Life.Name = "Life";
			this.Life.Size = new System.Drawing.Size(28, 12);
			this.Life.TabIndex = 11;
			this.Life.Text = "LIFE";
			this.Life.Visible = false;
			this.button2.BackgroundImage = (System.Drawing.Image)componentResourceManager.GetObject("button2.BackgroundImage");
			this.button2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.button2.Cursor = System.Windows.Forms.Cursors.Hand;
			this.button2.Location = new System.Drawing.Point(573, 535);
			this.button2.Name = "button2";
			this.button2.Size = new System.Drawing.Size(200, 55);
			this.button2.TabIndex = 1;
			this.button2.UseVisualStyleBackColor = true;
			this.button2.Click += new System.EventHandler(this.button2_Click);
			base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 12f);
			base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			base.ClientSize = new System.Drawing.Size(1008, 731);
			base.Controls.Add(this.button2);
			base.Controls.Add(this.Life);
			base.Controls.Add(this.TargetScore);
			base.Controls.Add(this.HighScore);
			base.Controls.Add(this.StageNumber);
			base.Controls.Add(this.panel3);
			base.Controls.Add(this.ToSTAGE);
			base.Controls.Add(this.RETRY);
			base.Controls.Add(this.RESTART);
			base.Controls.Add(this.button1);
			base.Controls.Add(this.STOP);
			base.Controls.Add(this.GL_View);
			base.Name = "Form1";
			this.Text = "くるドラ";
			base.Load += new System.EventHandler(this.Form1_Load);
			base.Shown += new System.EventHandler(this.Form1_Shown);
			base.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.Form1_PreviewKeyDown);
			((System.ComponentModel.ISupportInitialize)this.GL_View).EndInit();
			this.panel3.ResumeLayout(false);
			this.panel3.PerformLayout();
			base.ResumeLayout(false);
			base.PerformLayout();
		}

		private void Form1_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
		{
            // An input key, so that the arrows do not move the focus onto a button (STOP in play),
            // which would then take the keys that follow.
            e.IsInputKey = true;
            // inputSpecialKey receives the raw key code and its return value replaces the state,
            // so a key alone can switch screens.
            Module1.State = this.m_pDisplay.inputSpecialKey(e.KeyValue);
		}

		private void Form1_Shown(object sender, EventArgs e)
		{
			this.GL_View.Refresh();
		}

		private void GL_View_Paint(object sender, PaintEventArgs e)
		{
            // The state paintWindow returns is dropped here; only the timer handlers store it.
            this.m_pDisplay.paintWindow(Module1.State);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
            this.m_pDisplay.paintWindow(Module1.State);
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			// Setting ClientSize inside InitializeComponent can raise a resize before m_pDisplay
			// exists. OpenGLRunning is still false then, so the paint is skipped.
			if (this.OpenGLRunning)
			{
                this.m_pDisplay.paintWindow(Module1.State);
			}
		}

		protected override void OnMove(EventArgs e)
		{
			base.OnMove(e);
            this.m_pDisplay.paintWindow(Module1.State);
		}

		/// <summary>
		/// timer1 is the one-second play clock, timer2 the 20 ms main loop (about 50 frames a
		/// second), and timer3 the 500 ms slow repaint.
		/// </summary>
		private void Form1_Load(object sender, EventArgs e)
		{
			this.timer1.Interval = 1000;
			this.timer1.Enabled = false;
			this.timer2.Interval = 20;
			this.timer2.Enabled = true;
			this.timer3.Interval = 500;
			this.timer3.Enabled = false;
			base.Activate();
		}

		/// <summary>
		/// The display decides the next state while painting. For example, if paintWindow returns
		/// 3, STOP appears and timer1 starts, and from then on countTime sets the state each
		/// second.
		/// </summary>
		private void timer2_Tick(object sender, EventArgs e)
		{
			this.m_pDisplay.increaseTick();
            Module1.State = this.m_pDisplay.paintWindow(Module1.State);
            // This branch sets timer1 on every tick, but setting Enabled to true on a running
            // timer does not restart it, so the clock keeps its pace.
            if (Module1.State == 3)
			{
				this.m_pDisplay.setInfo();
				this.STOP.Visible = true;
				this.STOP.Enabled = true;
				this.timer1.Enabled = true;
			}
            else if (Module1.State == 1)
			{
				this.m_pDisplay.setInfo();
				this.STOP.Visible = false;
				this.STOP.Enabled = false;
				this.button1.Visible = false;
				this.button1.Enabled = false;
				this.button2.Visible = false;
				this.button2.Enabled = false;
			}
            else if (Module1.State == 2)
			{
				this.m_pDisplay.setInfo();
				// initTime runs on every tick for as long as paintWindow keeps returning 2.
				this.m_pDisplay.initTime();
				this.STOP.Visible = false;
				this.STOP.Enabled = false;
				this.button1.Visible = false;
				this.button1.Enabled = false;
				this.button2.Visible = false;
				this.button2.Enabled = false;
			}
            else if (Module1.State == 16)
			{
				this.STOP.Visible = false;
				this.STOP.Enabled = false;
				this.button1.Visible = false;
				this.button1.Enabled = false;
				this.button2.Visible = false;
				this.button2.Enabled = false;
			}
            else if (Module1.State == 4)
			{
				this.STOP.Visible = false;
				this.STOP.Enabled = false;
				this.button1.Visible = false;
				this.button1.Enabled = false;
				this.button2.Visible = false;
				this.button2.Enabled = false;
				this.timer1.Enabled = false;
				this.timer2.Enabled = false;
				this.timer3.Enabled = true;
			}
            else if (Module1.State == 5)
			{
				this.STOP.Visible = false;
				this.STOP.Enabled = false;
				this.button1.Visible = false;
				this.button1.Enabled = false;
				this.button2.Visible = false;
				this.button2.Enabled = false;
				this.timer1.Enabled = false;
				this.timer2.Enabled = false;
				this.timer3.Enabled = true;
			}
            else if (Module1.State == 6)
			{
				this.STOP.Visible = false;
				this.STOP.Enabled = false;
				this.button1.Visible = false;
				this.button1.Enabled = false;
				this.button2.Visible = false;
				this.button2.Enabled = false;
			}
            else if (Module1.State == 9)
			{
				this.STOP.Visible = false;
				this.STOP.Enabled = false;
				this.button1.Enabled = true;
				this.button1.Visible = true;
				this.button2.Enabled = true;
				this.button2.Visible = true;
			}
            else if (Module1.State == 13)
			{
				this.STOP.Enabled = false;
				this.STOP.Visible = false;
				this.button1.Enabled = false;
				this.button1.Visible = false;
				this.button2.Visible = false;
				this.button2.Enabled = false;
			}
            else if (Module1.State == 15)
			{
				this.STOP.Enabled = false;
				this.STOP.Visible = false;
				this.button1.Enabled = false;
				this.button1.Visible = false;
				this.button2.Visible = false;
				this.button2.Enabled = false;
				this.timer1.Enabled = false;
				this.timer2.Enabled = false;
				this.timer3.Enabled = true;
			}
			// The form is activated and focused again on every tick: under Mono a hidden button
			// that had the focus keeps it, and then the keys never reach Form1_PreviewKeyDown.
			base.Activate();
			this.Focus();
		}

		private void timer1_Tick(object sender, EventArgs e)
		{
            // The clock's result replaces the state, so running out of time can end play without
            // input.
            Module1.State = this.m_pDisplay.countTime();
		}

		private void timer3_Tick(object sender, EventArgs e)
		{
            Module1.State = this.m_pDisplay.paintWindow(Module1.State);
            // For example, in state 4 the screen repaints every 500 ms until paintWindow returns
            // 2, and then timer2 takes over again.
            if (Module1.State == 2 || Module1.State == 1 || Module1.State == 14 || Module1.State == 8)
			{
				this.timer3.Enabled = false;
				this.timer2.Enabled = true;
			}
		}

		/// <summary>
		/// START leaves the title for the stage select.
		/// </summary>
		private void button1_Click(object sender, EventArgs e)
		{
			Module1.State = 1;
		}

		/// <summary>
		/// END closes the window.
		/// </summary>
		private void button2_Click(object sender, EventArgs e)
		{
			base.Close();
		}

		/// <summary>
		/// STOP pauses the play: the clock stops and the pause menu is shown.
		/// </summary>
		private void OnStop(object sender, EventArgs e)
		{
			// The clock stops first. State 6 then makes the next timer2 tick hide STOP, and
			// RESTART's state 3 turns timer1 back on.
			this.timer1.Enabled = false;
			Module1.State = 6;
			this.showPauseMenu(true);
		}

		private void RESTART_Click(object sender, EventArgs e)
		{
			Module1.State = 3;
			this.showPauseMenu(false);
		}

		private void RETRY_Click(object sender, EventArgs e)
		{
			Module1.State = 2;
			this.showPauseMenu(false);
		}

		private void ToSTAGE_Click(object sender, EventArgs e)
		{
			Module1.State = 1;
			this.showPauseMenu(false);
		}

		private void showPauseMenu(bool shown)
		{
			this.RESTART.Visible = shown;
			this.RESTART.Enabled = shown;
			this.RETRY.Visible = shown;
			this.RETRY.Enabled = shown;
			this.ToSTAGE.Visible = shown;
			this.ToSTAGE.Enabled = shown;
		}

		/// <summary>
		/// base.Dispose(true) sits in the finally block, so the form still releases its handles if
		/// DisposeManaged throws. The return skips the base.Dispose(false) call below.
		/// </summary>
		[HandleProcessCorruptedStateExceptions]
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				try
				{
					this.DisposeManaged();
					return;
				}
				finally
				{
					base.Dispose(true);
				}
			}
			base.Dispose(false);
		}
	}
}
