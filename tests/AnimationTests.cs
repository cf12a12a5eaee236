/*
 * Checks Animation's frame timing and source rectangle. Play builds an animation for one motion
 * with the character configuration and calls Animate(motion, false) that many times, so Play(m, 0)
 * returns it as constructed. Each test then reads srcRectangle, LastMotionPlayed, readyForNext or
 * DirectionLeft.
 */
using PINK;
using Xunit;

namespace PINK.Tests
{
	public class AnimationTests
	{
		private static Animation Play(int motion, int calls)
		{
			Animation animation = new Animation(motion, null, new AnimConfigCharacter());
			for (int i = 0; i < calls; i++)
				animation.Animate(motion, false);
			return animation;
		}

		[Fact]
		public void AFrameLastsSpeedCallsAndTheSourceFollowsFrameAndRow()
		{
			// Run: row 1, six frames, speed 3.
			Assert.Equal(0, Play(1, 2).srcRectangle.X);
			// The third call moves to frame 1: X is 1 * 32 and Y is row 1 * 40, for a 32 by 40
			// frame.
			Assert.Equal(new System.Drawing.Rectangle(32, 40, 32, 40), Play(1, 3).srcRectangle);
		}

		[Fact]
		public void ARepeatingMotionWrapsAndAnotherHoldsItsLastFrame()
		{
			// 15 calls at speed 3 reach frame 5 (5 * 32 = 160), the last of six; three more calls
			// (18) wrap to frame 0.
			Assert.Equal(5 * 32, Play(1, 15).srcRectangle.X);
			Assert.Equal(0, Play(1, 18).srcRectangle.X);
			// Fall: row 2, three frames, speed 4, no repeat.
			Assert.Equal(new System.Drawing.Rectangle(64, 80, 32, 40), Play(5, 40).srcRectangle);
		}

		[Fact]
		public void ARunningPlayAllMotionFinishesItsCycleFirst()
		{
			// Die (type 3): row 6, three frames, speed 4, playAll; asked for while running on frame 4.
			Animation animation = Play(1, 12);
			animation.Animate(3, false);
			// Die replaces run at once, on frame 0 of row 6 (6 * 40 = 240).
			Assert.Equal(new System.Drawing.Rectangle(0, 240, 32, 40), animation.srcRectangle);
			// Run is asked for again, but die stays: after 12 calls it is still not ready. The
			// 13th call makes it ready, and only the 14th switches back to run.
			for (int i = 0; i < 11; i++)
				animation.Animate(1, false);
			Assert.Equal(3, animation.LastMotionPlayed);
			Assert.False(animation.readyForNext());
			animation.Animate(1, false);
			Assert.True(animation.readyForNext());
			animation.Animate(1, false);
			Assert.Equal(1, animation.LastMotionPlayed);
		}

		[Fact]
		public void StandingKeepsTheFacing()
		{
			Animation animation = Play(1, 0);
			// Motion 0 asked for after running left keeps the left facing; a later run with false
			// turns it right again.
			animation.Animate(1, true);
			animation.Animate(0, false);
			Assert.True(animation.DirectionLeft);
			Assert.Equal(0, animation.LastMotionPlayed);
			animation.Animate(1, false);
			Assert.False(animation.DirectionLeft);
		}
	}
}
