using System;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.DirectX;
using PINK;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PINK.Tests
{
	/// <summary>Starts the game as Main does, on its own thread, and types keys into its window.</summary>
	public sealed class Game : IDisposable
	{
		public readonly Form1 Form;
		private readonly Thread main;

		public Game()
		{
			Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
			// A fresh process: every static field of GameVars at its default.
			foreach (FieldInfo field in typeof(GameVars).GetFields(BindingFlags.Public | BindingFlags.Static))
				if (!field.IsLiteral)
					field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
			MethodInfo entry = typeof(Form1).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static);
			main = new Thread(() => entry.Invoke(null, null));
			main.SetApartmentState(ApartmentState.STA);
			main.Start();
			WaitFor(() => Application.OpenForms.Count > 0 && GameVars.story != null);
			Form = (Form1)Application.OpenForms[0];
		}

		public static void WaitFor(Func<bool> condition)
		{
			DateTime end = DateTime.Now.AddSeconds(10);
			while (!condition())
			{
				Assert.True(DateTime.Now < end, "timed out");
				Thread.Sleep(10);
			}
		}

		public void Key(Keys key, bool down)
		{
			string name = down ? "OnKeyDown" : "OnKeyUp";
			MethodInfo raise = typeof(Control).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance);
			Form.Invoke((MethodInvoker)(() => raise.Invoke(Form, new object[] { new KeyEventArgs(key) })));
			Thread.Sleep(100);
		}

		/// <summary>Presses and releases a key, as a player taps it.</summary>
		public void Tap(Keys key)
		{
			Key(key, true);
			Key(key, false);
		}

		/// <summary>Holds a key down until the game has answered it.</summary>
		public void Hold(Keys key, Func<bool> until)
		{
			Key(key, true);
			WaitFor(until);
			Key(key, false);
		}

		/// <summary>Runs an action on the window's thread, between two frames.</summary>
		public void Do(Action action)
		{
			Form.Invoke((MethodInvoker)(() => action()));
		}

		/// <summary>Puts the player at the centre of a tile, at rest.</summary>
		public void Place(int column, int row)
		{
			Do(() =>
			{
				GameVars.mainChar.Position = new Vector2(column * 32 + 16, row * 32 + 16);
				GameVars.mainChar.Velocity = new Vector2(0, 0);
			});
			Thread.Sleep(200);
		}

		/// <summary>Puts the player on a gem and waits until it is taken.</summary>
		public void Take(int column, int row)
		{
			int score = GameVars.mainChar.Status.Score;
			Place(column, row);
			WaitFor(() => GameVars.mainChar.Status.Score == score + 1);
		}

		/// <summary>Takes the level's enemies away, so that none is in the way of the test.</summary>
		public void WithoutEnemies()
		{
			Do(() => GameVars.enemy = new Character[0]);
		}

		/// <summary>Menu, then Play; the level's greeting, if any, is left open.</summary>
		public void Play()
		{
			Hold(Keys.Space, () => GameVars.gameState == GameState.Menu);
			Hold(Keys.Enter, () => GameVars.levelLoaded);
		}

		public static string Message(Dialog dialog)
		{
			return (string)typeof(Dialog).GetField("message", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialog);
		}

		/// <summary>The event OnClosed sets to end the input thread.</summary>
		public ManualResetEvent Shutdown
		{
			get { return (ManualResetEvent)typeof(Form1).GetField("appShutdown", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Form); }
		}

		public bool Ended(int milliseconds)
		{
			return main.Join(milliseconds);
		}

		public void Dispose()
		{
			if (!Ended(0))
				Form.Invoke((MethodInvoker)Form.Close);
			Assert.True(Ended(10000));
		}
	}
}
