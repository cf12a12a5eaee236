// Stand-in for Managed DirectX 1.1 (Microsoft.DirectX.DirectSound): no sound card is opened; the
// device only keeps its owner window and level.
using System.Windows.Forms;

namespace Microsoft.DirectX.DirectSound
{
	public enum CooperativeLevel { Priority = 2 }

	public class Device
	{
		private Control owner;
		private CooperativeLevel level;

		public void SetCooperativeLevel(Control owner, CooperativeLevel level)
		{
			this.owner = owner;
			this.level = level;
		}
	}

	/// <summary>Declared by the game's state; nothing creates one.</summary>
	public class SecondaryBuffer
	{
	}
}
