using System.Drawing;
using System.Windows.Forms;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;

namespace PINK
{
	///	<summary>
	///	Animation of character
	///	</summary>
	public class Animation
	{
		///<summary>
		///<para>Texture for animations. Designed to be tga format texture with specialy designed image</para>
		///<para>(Each row of image represent set of frames that are logicaly bonded (for example walk to right</para>
		///<para>motion is complitely bonded with walk to left motion)</para>
		///</summary>
		protected Texture texture;

		///<summary>
		///Number of Animation configuration that was last used
		///</summary>
		/// <seealso cref="PINK.AnimConfig">AnimConfig Class</seealso>
		protected int lastMotion;

		///<summary>
		///Number of frame. Should be reset when motionType changes. Used for determinate position of fragment of image
		///</summary>
		protected int frameNumber;

		///<summary>
		///<para>Time (Main Loop iterations "time") displayed current frame.</para>
		///<para>Every time it changes there is check to determinate wheather frame should be changed</para>
		///</summary>
		protected int timeDisplayed;

		///<summary>
		///<para>Flag. Determinate motion direction. If TRUE motion was left side motion</para>
		///<para>Otherwise it is flag to motion at right</para>
		///</summary>
		protected bool bDirectionLeft;

		protected AnimConfig animConfig;

		///<summary>
		///Real rectangle for draw. Contains real source coordinates and size of frame. Used for draw feature of animation class
		///</summary>
		protected Rectangle srcRect;

		///<summary>
		///<para>Flag. Determinate when Animation configuration has been changed. If one of playAll flags in Animation Configuration is true</para>
		///<para>Animation will not be changed until full cycle of animation will be played </para>
		///</summary>
		/// <seealso cref="PINK.AnimConfig"></seealso>
		protected bool bAnimDone;

		/// <param name="motionType">Motion configuration number to start with</param>
		/// <param name="texture">Texture holding one motion a row</param>
		/// <param name="animCfg">Animation configuration</param>
		public Animation(int motionType, Texture texture, AnimConfig animCfg)
		{
			this.texture=texture;
			animConfig=animCfg;
			lastMotion=animConfig.getMotion(motionType).type;
			frameNumber=0;
			timeDisplayed=0;
			bAnimDone=false;
			SelectFrame();
		}

		/// <summary>
		/// Update animation. Main Loop should call it every iteration
		/// </summary>
		/// <param name="motionType">Motion configuration number. Animation will be changed</param>
		///	<param name="bDirLeft">Direction of the motion</param>
		protected void UpdateAnimation(int motionType,bool bDirLeft)
		{
			// Counts main loop iterations; a frame advances only once this reaches the motion's
			// speed, so speed 4 shows each frame for 4 iterations.
			timeDisplayed++;//Time swithcer

			sMotion motion=animConfig.getMotion(lastMotion);//running motion
			// Keep playing when the same motion and direction are requested, or when the running
			// motion has playAll set and has not finished its cycle yet; a new request is ignored
			// until then.
			if ((lastMotion==motionType && bDirectionLeft==bDirLeft) ||  ! bAnimDone && motion.playAll)
			{
				if(timeDisplayed >= motion.speed)
				{
					// Last frame reached: the cycle counts as done. Without repeat the frame stays
					// on the last one, e.g. maxFrames 3 holds frame 2.
					if(frameNumber+1==motion.maxFrames)
					{
						bAnimDone=true;
						if(motion.repeat)
							frameNumber=0;
					}
					else
						frameNumber=frameNumber+1;
						
					timeDisplayed=0;
				}
			}
			else//reset during change!!!!!
			{
				motion=animConfig.getMotion(motionType);//requested motion
				// Takes the type from the found motion, not the requested number, so an unknown
				// type is stored as the first configured motion's type.
				lastMotion=motion.type;
				frameNumber=0;
				timeDisplayed=0;
				bAnimDone=false;
				// Motion type 0 keeps the previous direction, so standing still still faces where
				// the character last moved.
				if(motion.type!=0)
					bDirectionLeft=bDirLeft;
			}
		}

		/// <summary>
		/// Update animation and pick the frame shown: column frameNumber in the row of the motion now playing
		/// </summary>
		/// <param name="motionType">Motion configuration number requested</param>
		///	<param name="bDirLeft">Direction of the motion</param>
		public void Animate(int motionType,bool bDirLeft)
		{
			UpdateAnimation(motionType,bDirLeft);
			SelectFrame();
		}

		/// <summary>
		/// Sets srcRect to column frameNumber in the row of the motion now playing
		/// </summary>
		private void SelectFrame()
		{
			srcRect=new Rectangle(frameNumber*animConfig.Width,animConfig.getMotion(lastMotion).rowNumber*animConfig.Height,animConfig.Width,animConfig.Height);
		}

		
		///<summary>
		///Texture property. Used for set and get texture in animation class
		///</summary>
		public Texture Texture
		{
			get
			{
				return texture;
			}
			set
			{
				texture=value;
			}
		}

		///<summary>
		///Used to get actual image fragment.
		///All Animation class sprites are designed to be 32x40 (WidthxHeight) inisde texture
		///</summary>
		public Rectangle srcRectangle
		{
			get
			{
				return srcRect;
			}
		}

		///<summary>
		///Used for set and get DirectionLeft motion property
		///</summary>
		public bool DirectionLeft
		{
			get
			{
				return bDirectionLeft;
			}
			set
			{
				bDirectionLeft=value;
			}
		}

		///<summary>
		///Motion type animation class was updated with
		///</summary>
		public int LastMotionPlayed
		{
			get
			{
				return lastMotion;
			}
		}
		/// <summary>
		/// False only while a playAll motion is mid-cycle; callers can use it to learn whether a
		/// new motion would be accepted.
		/// </summary>
		public bool readyForNext()
		{
			if (animConfig.getMotion(lastMotion).playAll && !bAnimDone)
				return false;
			else
				return true;
		}
	}

	/// <summary>
	/// Base for motion tables. Every frame is width x height (32x40) inside the texture, and each
	/// motion reads one row of it.
	/// </summary>
	public abstract class AnimConfig
	{
		protected sMotion[] motion;
		protected int width;
		protected int height;

		public AnimConfig()
		{
			height=40;
			width=32;
		}

		/// <summary>
		/// Unknown types fall back to motion[0], so the first entry must be a valid default.
		/// </summary>
		public sMotion getMotion(int type)
		{
			foreach(sMotion m in motion)
				if(m.type==type)
					return m;
			return motion[0];
		}

		public int Height
		{
			get
			{
				return height;
			}
		}

		public int Width
		{
			get
			{
				return width;
			}
		}
	}
	public class AnimConfigCharacter : AnimConfig
	{
		public AnimConfigCharacter()
		{
			// Array index and type differ (index 2 holds type 5), so motions are always looked up
			// by type through getMotion.
			motion=new sMotion[9];
			//stand
			motion[0].type=MotionCodes.Stand;
			motion[0].speed=4;
			motion[0].maxFrames=1;
			motion[0].rowNumber=0;
			motion[0].repeat=true;
			motion[0].playAll=false;

			//run right and left
			motion[1].type=MotionCodes.Run;
			motion[1].speed=3;
			motion[1].maxFrames=6;
			motion[1].rowNumber=1;
			motion[1].repeat=true;
			motion[1].playAll=false;

			motion[2].type=MotionCodes.Fall;
			motion[2].speed=4;
			motion[2].maxFrames=3;
			motion[2].rowNumber=2;
			motion[2].repeat=false;
			motion[2].playAll=false;

			motion[3].type=MotionCodes.Special;
			motion[3].speed=4;
			motion[3].maxFrames=3;
			motion[3].rowNumber=3;
			motion[3].repeat=true;
			motion[3].playAll=true;

			motion[4].type=MotionCodes.Climb;
			motion[4].speed=3;
			motion[4].maxFrames=3;
			motion[4].rowNumber=4;
			motion[4].repeat=true;
			motion[4].playAll=false;

			//small jump
			motion[5].type=MotionCodes.Jump;
			motion[5].speed=3;
			motion[5].maxFrames=2;
			motion[5].rowNumber=5;
			motion[5].repeat=true;
			motion[5].playAll=false;

			motion[6].type=MotionCodes.Die;
			motion[6].speed=4;
			motion[6].maxFrames=3;
			motion[6].rowNumber=6;
			motion[6].repeat=false;
			motion[6].playAll=true;

			motion[7].type=MotionCodes.Dead;
			motion[7].speed=4;
			motion[7].maxFrames=1;
			motion[7].rowNumber=7;
			motion[7].repeat=false;
			motion[7].playAll=false;

			motion[8].type=MotionCodes.Hang;
			motion[8].speed=4;
			motion[8].maxFrames=1;
			// Reuses row 4 with a single frame, sharing the sheet row of type 7.
			motion[8].rowNumber=4;
			motion[8].repeat=false;
			motion[8].playAll=false;
		}



	}
	
	public class AnimConfigEnemies : AnimConfig
	{
		public AnimConfigEnemies()
		{
			// Types 0 and 1 share row 0; type 0 plays once, type 1 loops.
			motion=new sMotion[3];
			//start 
			motion[0].type=0;
			motion[0].speed=4;
			motion[0].maxFrames=3;
			motion[0].rowNumber=0;
			motion[0].repeat=false;
			motion[0].playAll=false;

			//middle
			motion[1].type=1;
			motion[1].speed=4;
			motion[1].maxFrames=3;
			motion[1].rowNumber=0;
			motion[1].repeat=true;
			motion[1].playAll=false;

			//motor
			motion[2].type=6;
			motion[2].speed=4;
			motion[2].maxFrames=6;
			motion[2].rowNumber=1;
			motion[2].repeat=true;
			motion[2].playAll=true;
		}
	}
	public class AnimConfigJewels : AnimConfig
	{
		public AnimConfigJewels()
		{
			motion=new sMotion[2];
			//ticking
			motion[0].type=0;
			motion[0].speed=4;
			motion[0].maxFrames=8;
			motion[0].rowNumber=0;
			motion[0].repeat=true;
			motion[0].playAll=false;

			//wave
			motion[1].type=9;
			motion[1].speed=4;
			motion[1].maxFrames=1;
			motion[1].rowNumber=1;
			motion[1].repeat=false;
			motion[1].playAll=false;
			
		}
	}
}
