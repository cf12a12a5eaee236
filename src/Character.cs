using System.Windows.Forms;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;


namespace PINK
{
	///<summary>
	///<para>Main character. Motion at level.</para>
	///<para>Contains Animation Class</para>
	///</summary>
	/// <seealso cref="PINK.Animation">Animation Class</seealso>
	public class Character
	{
		protected Vector2 size;

		///<summary>
		///Position of Main character
		///</summary>
		public Vector2 Position;
		
		///<summary>
		///Velocity of main character. Determinate direction of motion
		///</summary>
		public Vector2 Velocity;

		///<summary>
		///One pixel in real motion is two in code, so whe it is disabled (border=0)
		///</summary>
		protected int border;

		///<summary>
		///Speed in and Speed out of character
		///</summary>
		protected Vector2 speed;

		///<summary>
		///Animation class instance
		///</summary>
		/// <seealso cref="PINK.Animation">Animation Class</seealso>
		protected Animation animation;

		///<summary>
		///Simple constructor for character. 
		///</summary>
		///<param name="pos">Position</param>
		///<param name="vel">Velocity including direction</param>
		///<param name="size">Character's size</param>
		///<param name="speed">Speed in &amp; out</param>
		///<param name="texture">Initial state texture</param>
		///<param name="motionType">Initial motion type</param>
		///<param name="animCfg">Animation configuration</param>
		public Character(Vector2 pos,Vector2 vel,Vector2 size,Vector2 speed,Texture texture,int motionType, AnimConfig animCfg)
		{
			// Zero border means the margins equal the full sprite width.
			border=0;
			Position=pos;
			Velocity=vel;
			this.size=size;
			this.speed=speed;
			animation=new Animation(motionType,texture, animCfg);
			animation.DirectionLeft=true;
			// Zero horizontal velocity counts as facing right.
			if(Velocity.X>=0)
				animation.DirectionLeft=false;
		}

		///<summary>
		///Speed Property. Get and Set speed 
		///</summary>
		public Vector2 Speed
		{
			get
			{
				return speed;
			}
			set
			{
				speed=value;
			}
		}

		///<summary>
		///Rightmost coordinate of character (X coordinate)
		///</summary>
		public float MarginRight
		{
			get
			{
				// The -1 makes the edge inclusive: with X 100 and width 32, right is 115 and left
				// is 84, 32 pixels in all.
				return (Position.X+(size.X/2-1)-border);
			}
		}

		///<summary>
		///Leftmost coordinate of character (X coordinate)
		///</summary>
		public float MarginLeft
		{
			get
			{
				return(Position.X-(size.X/2)+border);
			}
		}

		///<summary>
		///Upper coordinate of character (Y coordinate)
		///</summary>
		public float MarginUp
		{
			get
			{
				return(Position.Y-size.Y/2);
			}
		}

		///<summary>
		///Lowest coordinate of character (Y coordinate)
		///</summary>
		public float MarginDown
		{
			get
			{
				// Inclusive bottom edge, same rule as MarginRight.
				return (Position.Y+size.Y/2-1);
			}
		}

		///<summary>
		///Animation. return Animation class instance used in character object
		///</summary>
		public Animation Animation
		{
			get
			{
				return animation;
			}
		}
		
		///<summary>
		///Width of Character
		///</summary>
		public int Width
		{
			get
			{
				return (int)size.X;
			}
		}
		
		///<summary>
		///Height of Character
		///</summary>
		public int Height
		{
			get
			{
				return (int)size.Y;
			}
		}

	}
	///<summary>
	///<para>Enhanced character. Motion at level.</para>
	///<para>Contains all Character class stuff (Contains Animation Class)</para>
	///</summary>
	/// <seealso cref="PINK.Animation">Animation Class</seealso>
	/// <seealso cref="PINK.Character">Character Class</seealso>
	/// <seealso cref="PINK.Stats">Character Stats Structure</seealso>
	public class CharacterPlus : Character
	{
		///<summary>
		///Character stats
		///</summary>
		public Stats Status;

		///<summary>
		///Constructor
		///</summary>
		public CharacterPlus(Vector2 pos,Vector2 vel,Vector2 size,Vector2 speed,Texture texture,int motionType, AnimConfig animCfg):base(pos,vel,size,speed,texture,motionType, animCfg)
		{
			// Stats is created fresh for each character, so jump and double-jump are both
			// available at the start and the score starts at zero.
			Status=new Stats();
			Status.Active=true;
			Status.DoubleJump=true;
			Status.Score=0;
			Status.Jump=true;

			Status.PerformingDoubleJump=false;

		}
	}
}
