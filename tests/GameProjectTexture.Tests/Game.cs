using System;
using System.Reflection;
using System.Windows.Forms;
using GameProjectTexture;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GameProjectTexture.Tests
{
	/// <summary>
	/// The real Form1, shown under X, driven through its own handlers as its timers, buttons and
	/// keys would call them. A timer's handler runs only while the form has that timer enabled.
	/// </summary>
	internal sealed class Game : IDisposable
	{
		private const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;

		public readonly Form1 Form;

		public readonly ROpenGL Display;

		public Game()
		{
			Module1.State = 9;
			this.Form = new Form1();
			this.Form.Show();
			this.Display = (ROpenGL)Field(this.Form, "m_pDisplay");
		}

		public static object Field(object owner, string name)
		{
			return owner.GetType().GetField(name, Private).GetValue(owner);
		}

		public int Get(string name)
		{
			return (int)Field(this.Display, name);
		}

		public void Set(string name, int value)
		{
			typeof(ROpenGL).GetField(name, Private).SetValue(this.Display, value);
		}

		public Control Control(string name)
		{
			return this.Form.Controls.Find(name, true)[0];
		}

		public void Call(string handler, EventArgs e = null)
		{
			typeof(Form1).GetMethod(handler, Private).Invoke(this.Form, new object[] { null, e ?? EventArgs.Empty });
		}

		private void Run(string timer, int count)
		{
			for (int i = 0; i < count && ((Timer)Field(this.Form, timer)).Enabled; i++)
			{
				this.Call(timer + "_Tick");
			}
		}

		/// <summary>
		/// Frames of 20 ms; the dragon falls one cell every 5.
		/// </summary>
		public void Tick(int count = 1)
		{
			this.Run("timer2", count);
		}

		public void Seconds(int count)
		{
			this.Run("timer1", count);
		}

		/// <summary>
		/// One tick of the 500 ms loop, after the screen has been up for the given time.
		/// </summary>
		public void Slow(int shownFor = 0)
		{
			this.Set("edTime", Environment.TickCount - shownFor);
			this.Run("timer3", 1);
		}

		public void Key(Keys key)
		{
			this.Call("Form1_PreviewKeyDown", new PreviewKeyDownEventArgs(key));
		}

		public void Turn(Keys key, int cells)
		{
			this.Key(key);
			this.Tick(5 * cells);
		}

		/// <summary>
		/// From the title, START, stage num chosen, and its READY screen waited out.
		/// </summary>
		public void Start(int num)
		{
			this.Tick();
			this.Call("button1_Click");
			this.Tick();
			this.Set("num", num);
			this.Key(Keys.Enter);
			this.Tick();
			this.Set("edTime", Environment.TickCount - 1000);
			this.Tick();
			Assert.Equal(3, Module1.State);
		}

		/// <summary>
		/// Stage 1-1 from its start to the goal: a small coin and the big coin on the way.
		/// </summary>
		public void PlayToGoal()
		{
			this.Turn(Keys.Left, 2);
			this.Turn(Keys.Right, 5);
			this.Turn(Keys.Right, 2);
			this.Turn(Keys.Right, 2);
			this.Turn(Keys.Left, 1);
		}

		public void Dispose()
		{
			if (!this.Form.IsDisposed)
			{
				this.Form.Dispose();
			}
		}
	}
}
