// Stand-in for Managed DirectX 1.1 (Microsoft.DirectX.DirectInput): the keyboard is read from the
// key events of the window given to SetCooperativeLevel instead of from the device itself.
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;

namespace Microsoft.DirectX.DirectInput
{
	public enum Key { Escape, Enter, Space, Y, N, R, K, UpArrow, DownArrow, LeftArrow, RightArrow }

	[Flags] public enum CooperativeLevelFlags { NonExclusive = 2, Background = 8 }

	public sealed class SystemGuid
	{
		public static readonly Guid Keyboard = Guid.NewGuid();
	}

	public class KeyboardState
	{
		private readonly HashSet<Key> down;

		internal KeyboardState(HashSet<Key> down)
		{
			this.down = down;
		}

		public bool this[Key key]
		{
			get { return down.Contains(key); }
		}
	}

	public class Device
	{
		private static readonly Dictionary<Keys, Key> keys = new Dictionary<Keys, Key>
		{
			{ Keys.Escape, Key.Escape }, { Keys.Enter, Key.Enter }, { Keys.Space, Key.Space },
			{ Keys.Y, Key.Y }, { Keys.N, Key.N }, { Keys.R, Key.R }, { Keys.K, Key.K },
			{ Keys.Up, Key.UpArrow }, { Keys.Down, Key.DownArrow }, { Keys.Left, Key.LeftArrow }, { Keys.Right, Key.RightArrow }
		};
		// Written by the window's thread, read by the game's threads.
		private readonly HashSet<Key> down = new HashSet<Key>();
		private EventWaitHandle notification;
		private bool acquired;

		public Device(Guid deviceGuid)
		{
			if (deviceGuid != SystemGuid.Keyboard)
				throw new NotSupportedException("Only the keyboard is available");
		}

		public void SetCooperativeLevel(Control control, CooperativeLevelFlags flags)
		{
			control.KeyDown += delegate(object sender, KeyEventArgs e) { Change(e.KeyCode, true); };
			control.KeyUp += delegate(object sender, KeyEventArgs e) { Change(e.KeyCode, false); };
		}

		/// <summary>The handle is set on each press or release once the device is acquired.</summary>
		public void SetEventNotification(EventWaitHandle deviceEvent)
		{
			notification = deviceEvent;
		}

		public void Acquire()
		{
			acquired = true;
		}

		public KeyboardState GetCurrentKeyboardState()
		{
			lock (down)
				return new KeyboardState(new HashSet<Key>(down));
		}

		public Key[] GetPressedKeys()
		{
			lock (down)
				return new List<Key>(down).ToArray();
		}

		// A key's auto-repeat sends KeyDown again without a change, so it is not signalled.
		private void Change(Keys code, bool pressed)
		{
			Key key;
			bool changed;
			if (!keys.TryGetValue(code, out key))
				return;
			lock (down)
				changed = pressed ? down.Add(key) : down.Remove(key);
			if (changed && acquired && notification != null)
				notification.Set();
		}
	}
}
