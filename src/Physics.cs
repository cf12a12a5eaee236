using System;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using Microsoft.DirectX.DirectInput;


namespace PINK
{
	/// <summary>
	/// Per-frame platformer physics over the current tile map. Tile types used here: 0 is solid, 3
	/// is a ladder, 4 kills the main character, 6 and 7 set the wind strength, 8 is a level
	/// trigger.
	/// </summary>
	public class Physics
	{
		private static float gravity = 0.2f;
		private static float friction = 0.2f;

		public Physics()
		{
		}

		/// <summary>
		/// Runs one frame. The main character's order matters: gravity and friction change
		/// velocity, capping bounds it, and only then does collision detection clip it and move the
		/// position, so later checks see the new position.
		/// </summary>
		public static void ApplyPhysics()
		{
			int w = 0;
			CalculateDisturbance();

			AddGravity(GameVars.mainChar);
			AddFriction(GameVars.mainChar);
			CapVelocity(GameVars.mainChar);
			ApplyCollisionDetection(GameVars.mainChar);
			// Touching any enemy deactivates the main character; VerifyAnimation then plays the
			// death sequence.
			if( CheckInteractions(GameVars.mainChar, GameVars.enemy) )
				GameVars.mainChar.Status.Active = false;
			CheckPins(GameVars.mainChar);
			CheckTrigers(GameVars.mainChar);
			CheckInteractionsJewels(GameVars.mainChar, GameVars.jewels);
			CheckDoubleJumpStatus(GameVars.mainChar);
			VerifyAnimation(GameVars.mainChar);

			for(w = 0; w < GameVars.enemy.Length; w++)
			{
				// Enemies get wind but no gravity or friction; CollisionDetectionEnemies also
				// forces their vertical velocity to zero.
				ApplyDisturbance(GameVars.enemy[w]);
				CollisionDetectionEnemies(GameVars.enemy[w]);
				VerifyAnimationEnemies(GameVars.enemy[w]);
			}
			foreach(CharacterPlus jewel in GameVars.jewels)
				if( jewel.Status.Active )
					jewel.Animation.Animate(0, false);
		}

		/// <summary>
		/// Wind cycle driven by timeState: 0 ramps acceleration down by 0.1 to below -2, then 2
		/// ramps it up by 0.3 to at least 2, then 1 ramps it down by 0.3 to zero. Going 0 -&gt; 2
		/// -&gt; 1 -&gt; 0 is intended. Because of float steps, the limits are crossed, not hit
		/// exactly.
		/// </summary>
		private static void CalculateDisturbance()
		{
			if( GameVars.disturbanceOn )
			{
				if(GameVars.timeState == TimeState.Normal)
				{
					if(GameVars.acceleration > TimeFreeze.Slow)
						GameVars.acceleration -= TimeFreeze.Deceleration;
					else
						GameVars.timeState = TimeState.Slow;
				}
				else if (GameVars.timeState == TimeState.Slow)
				{
					if(GameVars.acceleration < TimeFreeze.Fast)
						GameVars.acceleration += TimeFreeze.Acceleration;
					else
						GameVars.timeState = TimeState.Fast;
				}
				else if (GameVars.timeState == TimeState.Fast)
				{
					if(GameVars.acceleration > TimeFreeze.Normal)
						GameVars.acceleration -= TimeFreeze.Acceleration;
					else
					{
						// Reset to exactly zero, since stepping down by 0.3 can leave a small
						// negative value.
						GameVars.acceleration = TimeFreeze.Normal;
						GameVars.timeState = TimeState.Normal;
						// One gust per activation; disturbanceOn has to be set again for the next
						// cycle.
						GameVars.disturbanceOn = false;
					}
				}
			}
		}

		/// <summary>
		/// Triggers are checked at the character's centre every frame; the texture is swapped only
		/// on the frame the power-up is taken, and the one it replaces is released.
		/// </summary>
		private static void CheckTrigers(CharacterPlus character)
		{
			int type = GetTileType(character.Position);
			if(type == TileCodes.PowerUp)
			{
				if(GameVars.levelNumber == 5)
				{
					if(!character.Status.Jump)
					{
						character.Animation.Texture.Dispose();
						character.Animation.Texture = TextureLoader.FromFile(GameVars.device, "mainCharJ.tga");
					}
					character.Status.Jump = true;
					character.Animation.Animate(MotionCodes.Special, character.Animation.DirectionLeft);
				}
				else if(GameVars.levelNumber == 6)
				{
					if(!character.Status.DoubleJump)
					{
						character.Animation.Texture.Dispose();
						character.Animation.Texture = TextureLoader.FromFile(GameVars.device, "mainChar.tga");
					}
					character.Status.Jump = true;
					character.Status.DoubleJump = true;
					character.Animation.Animate(MotionCodes.Special, character.Animation.DirectionLeft);
				}
			}
			// Tiles 6 and 7 set the multiplier that enemy speed is reset to in
			// CollisionDetectionEnemies, for example 1.5 times Speed.X.
			if(type == TileCodes.Trap)
				GameVars.disturbance = 1.5f;
			if(type == TileCodes.Fix)
				GameVars.disturbance = 1f;
		}

		private static void CheckPins(Character character)
		{
			int type = GetTileType(character.Position);
			// This always kills the main character, whichever character is passed in.
			if(type == TileCodes.Pins)
				GameVars.mainChar.Status.Active = false;
		}

		/// <summary>
		/// Adds the wind plus a base push of 2 in the facing direction, even while standing still.
		/// It does nothing while timeState is 0.
		/// </summary>
		private static void ApplyDisturbanceMain(Character character)
		{
			if(GameVars.timeState == TimeState.Normal)
				return;
			if(character.Velocity.X > 0f || !character.Animation.DirectionLeft)
			{
				character.Velocity.X += GameVars.acceleration + 2;
			}
			else if(character.Velocity.X < 0f || character.Animation.DirectionLeft)
			{
				character.Velocity.X -= GameVars.acceleration + 2;
			}
			// Vertical wind is applied only while |Y velocity| is at most 0.5, so it does not
			// amplify a full jump or fall.
			if(GameVars.timeState == TimeState.Normal && Math.Abs(character.Velocity.Y) < 0.2f ||
				Math.Abs(character.Velocity.Y) > 0.5f)
				return;
			if(character.Velocity.Y > 0f)
			{
				character.Velocity.Y += GameVars.acceleration;
			}
			else if(character.Velocity.Y < 0f)
			{
				character.Velocity.Y -= GameVars.acceleration;
			}
		}

		/// <summary>
		/// There is a factor of acceleration that must simulate a wind caused
		/// by a greater disturbance within underground pressure.
		/// </summary>
		/// <param name="character">the character to be evaluated</param>
		private static void ApplyDisturbance(Character character)
		{
			// Outside a gust, horizontal wind still applies to characters faster than 1.2 in X.
			// Because it is added along the direction of motion, negative acceleration slows them.
			if(GameVars.timeState == TimeState.Normal && Math.Abs(character.Velocity.X) < 1.2f)
				return;
			if(character.Velocity.X > 0f)
			{
				character.Velocity.X += GameVars.acceleration;
			}
			else if(character.Velocity.X < 0f)
			{
				character.Velocity.X -= GameVars.acceleration;
			}
			// Vertical wind applies only during an active gust.
			if(GameVars.timeState == TimeState.Normal)
				return;
			if(character.Velocity.Y > 0f)
			{
				character.Velocity.Y += GameVars.acceleration;
			}
			else if(character.Velocity.Y < 0f)
			{
				character.Velocity.Y -= GameVars.acceleration;
			}
		}



		/// <summary>
		/// A collected jewel is deactivated, so each jewel scores only once.
		/// </summary>
		private static void CheckInteractionsJewels(CharacterPlus character, CharacterPlus[] chars)
		{
			foreach(CharacterPlus jewel in chars)
				if( CheckTouch(character.Position, jewel) && jewel.Status.Active)
				{
					jewel.Status.Active = false;
					character.Status.Score++;
				}
		}

		/// <summary>
		/// Only the centre point is tested against enemy boxes. The array allows more probe points
		/// to be added.
		/// </summary>
		private static bool CheckInteractions(CharacterPlus character, Character[] chars)
		{
			Vector2[] points = new Vector2[]{character.Position};
			foreach( Vector2 p in points)
			{
				foreach(Character c in chars)
					if(CheckTouch(p, c))
						return true;
			}	
			return false;
		}

		/// <summary>
		/// Strict inequalities: a point exactly on a margin does not count as touching.
		/// </summary>
		private static bool CheckTouch(Vector2 position, Character character)
		{
			if(position.X > character.MarginLeft &&
				position.X < character.MarginRight &&
				position.Y > character.MarginUp &&
				position.Y < character.MarginDown)
				return true;
			else
				return false;
		}

		/// <summary>
		/// Picks the animation. Death: motion 3 plays until the character lands, then motion 4
		/// repeats. Alive: on a ladder, motion 7 while moving vertically and 8 while still. On
		/// ground, 1 while walking and 0 while idle. In the air, 2 while rising and 5 while
		/// falling.
		/// </summary>
		private static void VerifyAnimation(CharacterPlus character)
		{
			bool left = true;
			int type = GetTileType(character.Position);
			// Probes one pixel below the bottom edge to find the supporting tile, which is solid
			// or a ladder.
			int bottomtype = GetTileType(new Vector2(character.Position.X, character.MarginDown + 1));
			if(character.Velocity.X > 0f)
				left = false;
			else if(character.Velocity.X == 0f)
				left = character.Animation.DirectionLeft;
			if(!character.Status.Active &&
				character.Animation.LastMotionPlayed == MotionCodes.Dead &&
				character.Animation.readyForNext())
				character.Animation.Animate(MotionCodes.Dead, left);
			else
			{
				if(!character.Status.Active && (bottomtype == TileCodes.Stairs || bottomtype == TileCodes.Solid))
					if(character.Animation.LastMotionPlayed == MotionCodes.Die &&
						character.Animation.readyForNext())
					{
						character.Animation.Animate(MotionCodes.Dead, left);
						return;
					}
				// A dead character never takes the alive branch below. Dead gets here only
				// mid-cycle with playAll set, and then it keeps playing whatever is asked.
				if(!character.Status.Active)
					character.Animation.Animate(MotionCodes.Die, left);
				else
				{
					if(type == TileCodes.Stairs && character.Velocity.Y != 0f)
						character.Animation.Animate(MotionCodes.Climb, left);
					else if(type == TileCodes.Stairs)
						character.Animation.Animate(MotionCodes.Hang, left);
					else
					{
						if((bottomtype == TileCodes.Stairs || bottomtype == TileCodes.Solid) && character.Velocity.X != 0f)
						{
							character.Animation.Animate(MotionCodes.Run, left);
							return;
						}
						if((bottomtype == TileCodes.Stairs || bottomtype == TileCodes.Solid) && character.Velocity.X == 0f)
						{
							character.Animation.Animate(MotionCodes.Stand, left);
							return;
						}
						if((bottomtype == TileCodes.Stairs || bottomtype == TileCodes.Solid) && character.Velocity.X != 0f)
						{
							character.Animation.Animate(MotionCodes.Run, left);
							return;
						}
						if(character.Velocity.Y <= 0f)
							character.Animation.Animate(MotionCodes.Jump, left);
						else if(character.Velocity.Y > 0f)
							character.Animation.Animate(MotionCodes.Fall, left);
					}
				}
			}
		}

		/// <summary>
		/// This private method make a decision on wich kind of animation we are going
		/// to put the enemy, whether is it moving, crossing a ladder, falling or 
		/// standing still and waiting for the next animation.
		/// </summary>
		/// <param name="character">a reference for the character we are going to animate on</param>
		private static void VerifyAnimationEnemies(Character character)
		{
			if(character.Velocity.X == 0f && !character.Animation.readyForNext())
				character.Animation.Animate(6, character.Animation.DirectionLeft);
			else if(character.Velocity.X == 0f && character.Animation.readyForNext())
			{
				if(character.Animation.DirectionLeft)
				{
					character.Velocity.X = character.Speed.X;
					character.Animation.DirectionLeft = false;
				}
				else
				{
					character.Velocity.X = -character.Speed.X;
					character.Animation.DirectionLeft = true;
				}
				character.Animation.Animate(1, character.Animation.DirectionLeft);
			}
			else if (character.Velocity.X != 0f)
				character.Animation.Animate(1, character.Animation.DirectionLeft);
		}

		/// <summary>
		/// Method addGravity, will add a cosmatographic effect of gravity, that 
		/// will accelerate or intesify the downward motion speed, increasing 
		/// the velocity vector over axis Y.
		/// </summary>
		/// <param name="character">a reference for the character in which we are going to add the effect</param>
		private static void AddGravity(Character character)
		{
			int tiletype = GetTileType(character.Position);
			int bottomtype = GetTileType(new Vector2(character.Position.X, character.MarginDown + 1));
			int leftbottomtype = GetTileType(new Vector2(character.MarginLeft + 2, character.MarginDown + 1));
			int rightbottomtype = GetTileType(new Vector2(character.MarginRight - 2, character.MarginDown + 1));
			// Falls only when the centre is not on a ladder and all three foot probes (centre and
			// 2px inside each edge) find neither solid nor ladder. Probing inset corners lets the
			// character stand on a ledge edge.
			if(tiletype != TileCodes.Stairs && bottomtype != TileCodes.Solid && bottomtype != TileCodes.Stairs && leftbottomtype != TileCodes.Solid && leftbottomtype != TileCodes.Stairs && rightbottomtype != TileCodes.Solid && rightbottomtype != TileCodes.Stairs)
			{
				character.Velocity.Y += gravity;
			}
			else if(tiletype == TileCodes.Stairs && character.Velocity.Y < 0)
			{
				character.Velocity.Y += gravity;
				if(character.Velocity.Y > 0)
					character.Velocity.Y = 0;
			}
			else if(tiletype == TileCodes.Stairs && character.Velocity.Y > 0)
			{
				character.Velocity.Y -= gravity;
				if(character.Velocity.Y < 0)
					character.Velocity.Y = 0;
			}
		}

		/// <summary>
		/// Method addFriction, will add a cosmatographic effect of frictrion
		///  and resistance, that 
		/// will decelerate or unintesify the side motion speed, decreasing 
		/// the velocity vector over axis X.
		/// </summary>
		/// <param name="character">a reference for the character in which we are going to add the effect</param>
		private static void AddFriction(Character character)
		{
			int tiletype = GetTileType(character.Position);
			int bottomtype = GetTileType(new Vector2(character.Position.X, character.MarginDown + 1));
			// Friction applies only with footing or on a ladder, so airborne horizontal speed is
			// kept. A speed under 0.2 may overshoot zero; CapVelocity and collision detection zero
			// such small values.
			if(bottomtype == TileCodes.Solid || bottomtype == TileCodes.Stairs || tiletype == TileCodes.Stairs)
			{
				if(character.Velocity.X != 0)
					if(character.Velocity.X > 0)
					{
						character.Velocity.X -= friction;
					}
					else
					{
						character.Velocity.X += friction;
					}
			}
		}

		public static void Jump(CharacterPlus character)
		{
			int type = GetTileType(character.Position);
			int bottomtype = GetTileType(new Vector2(character.Position.X, character.MarginDown + 1));
			// A ground jump needs footing or a ladder, plus the Jump unlock.
			if((type == TileCodes.Stairs || bottomtype == TileCodes.Solid || bottomtype == TileCodes.Stairs) && character.Status.Jump)
			{
				character.Velocity.Y -= character.Speed.Y;
				return;
			}
			// The air jump works once until CheckDoubleJumpStatus sees footing again.
			if(character.Status.DoubleJump && !character.Status.PerformingDoubleJump)
			{
				character.Velocity.Y -= character.Speed.Y;
				character.Status.PerformingDoubleJump = true;
			}

		}

		public static void CheckDoubleJumpStatus(CharacterPlus character)
		{
			int bottomtype = GetTileType(new Vector2(character.Position.X, character.MarginDown + 1));
			if(character.Status.DoubleJump && character.Status.PerformingDoubleJump)
				if(bottomtype == TileCodes.Solid || bottomtype == TileCodes.Stairs)
					character.Status.PerformingDoubleJump = false;
		}

		public static void ClimbUp(Character character)
		{
			int type = GetTileType(character.Position);
			if(type == TileCodes.Stairs)
			{
				// If the head would hit solid ground, the character is centred on its column
				// instead of moving up.
				if(IsColliding(new Vector2(character.MarginLeft, character.MarginUp - character.Speed.Y)) ||
					IsColliding(new Vector2(character.MarginRight, character.MarginUp - character.Speed.Y)))
				{
					SnapToGrid(character, character.Position, true);
				}
				else
					character.Velocity.Y = -character.Speed.Y;
			}
		}

		public static void ClimbDown(Character character)
		{
			Vector2 footing = new Vector2(character.Position.X, character.MarginDown + 1);
			int type = GetTileType(character.Position);
			int ftype = GetTileType(footing);
			if(type == TileCodes.Stairs)
			{
				if(IsColliding(new Vector2(character.MarginLeft, character.MarginDown + character.Speed.Y)) ||
					IsColliding(new Vector2(character.MarginRight, character.MarginDown + character.Speed.Y)))
				{
					SnapToGrid(character, character.Position, true);
				}
				else
					character.Velocity.Y = character.Speed.Y;
			}
			else if(ftype == TileCodes.Stairs)
			{
				SnapToGrid(character, character.Position, true);
				character.Velocity.X = 0;
				character.Velocity.Y = character.Speed.Y;
				character.Animation.Animate(MotionCodes.Climb, character.Animation.DirectionLeft);
			}
		}

		/// <summary>
		/// Method capVelocity, will verify that the velocity is not going over the
		/// maximum designed velocity
		/// </summary>
		/// <param name="character">the character where the velocity is going to be capped</param>
		private static void CapVelocity(Character character)
		{
			// Zeroes near-zero velocity first so friction stepping does not jitter around zero.
			// Then each axis is clamped to its Speed, e.g. X of -5 with Speed.X 3 becomes -3.
			if(Math.Abs(character.Velocity.X) <= 0.1f)
				character.Velocity.X = 0;
			if(Math.Abs(character.Velocity.Y) <= 0.1f)
				character.Velocity.Y = 0;
			if(Math.Abs(character.Velocity.X) > character.Speed.X)
				if(character.Velocity.X < 0)
					character.Velocity.X = -character.Speed.X;
				else
					character.Velocity.X = character.Speed.X;
			if(Math.Abs(character.Velocity.Y) > character.Speed.Y)
				if(character.Velocity.Y < 0)
					character.Velocity.Y = -character.Speed.Y;
				else
					character.Velocity.Y = character.Speed.Y;

		}

		private static void CollisionDetectionEnemies(Character character)
		{

			Vector2 corner = new Vector2();
			// Enemies never move vertically, so their Y stays fixed.
			character.Velocity.Y = 0f;
			bool flag = false;
			corner.X = character.MarginLeft;
			corner.Y = character.Position.Y;
			if(IsColliding(corner + character.Velocity))
			{
				SnapToGrid(character, corner, true);
				flag = true;
				character.Velocity.X = 0;
			}
			corner.X = character.MarginRight;
			corner.Y = character.Position.Y;
			if(IsColliding(corner + character.Velocity))
			{
				SnapToGrid(character, corner, true);
				flag = true;
				character.Velocity.X = 0;
			}

			//BOTTOM CORNERS WATCHING FOR GAPS
			corner.X = character.MarginLeft - 1;
			corner.Y = character.MarginDown + 1;
			if(!IsColliding(corner + character.Velocity))
			{
				flag = true;
				character.Velocity.X = 0;
			}
			corner.X = character.MarginRight + 1;
			corner.Y = character.MarginDown + 1;
			if(!IsColliding(corner + character.Velocity))
			{
				flag = true;
				character.Velocity.X = 0;
			}

			character.Position += character.Velocity;

			if(flag)
				character.Animation.Animate(6, character.Animation.DirectionLeft);
			// After moving, speed is reset to the full Speed scaled by the current wind
			// multiplier, keeping direction. A stopped enemy stays stopped until
			// VerifyAnimationEnemies turns it around.
			if(character.Velocity.X > 0)
				character.Velocity.X = character.Speed.X * GameVars.disturbance;
			else if (character.Velocity.X < 0)
				character.Velocity.X = -character.Speed.X * GameVars.disturbance;
		}

		/// <summary>
		/// Detect collision parameters for bounding boxes from a character over a solid surface/ wall
		/// </summary>	
		private static void ApplyCollisionDetection(Character character)
		{
			Vector2 corner = new Vector2();

			// Dead zone: speeds of 0.2 or less are dropped before probing so snapping is not
			// triggered by drift.
			if(Math.Abs(character.Velocity.X) <= 0.2f)
				character.Velocity.X = 0;

			// Each corner is tested on X alone, then Y alone, then diagonally. The diagonal test
			// only zeroes X, so a corner hit still lets vertical sliding continue.
			corner.X = character.MarginLeft;
			corner.Y = character.MarginDown;
			if(IsColliding(new Vector2(corner.X + character.Velocity.X, corner.Y)))
			{
				SnapToGrid(character, corner, true);
				character.Velocity.X = 0;
			}
			if(IsColliding(new Vector2(corner.X , corner.Y + character.Velocity.Y)))
			{
				SnapToGrid(character, corner, false);
				character.Velocity.Y = 0;
			}
			if(IsColliding(corner+character.Velocity))
				character.Velocity.X = 0;


			//UPPER LEFT CORNER
			corner.X = character.MarginLeft;
			corner.Y = character.MarginUp;
			if(IsColliding(new Vector2(corner.X + character.Velocity.X, corner.Y)))
			{
				SnapToGrid(character, corner, true);
				character.Velocity.X = 0;
			}
			if(IsColliding(new Vector2(corner.X , corner.Y + character.Velocity.Y)))
			{
				SnapToGrid(character, corner, false);
				character.Velocity.Y= 0;
			}
			if(IsColliding(corner+character.Velocity))
				character.Velocity.X= 0;

			//LOWER RIGHT CORNER
			corner.X = character.MarginRight;
			corner.Y = character.MarginDown;
			if(IsColliding(new Vector2(corner.X + character.Velocity.X, corner.Y)))
			{
				SnapToGrid(character, corner, true);
				character.Velocity.X = 0;
			}
			if(IsColliding(new Vector2(corner.X , corner.Y + character.Velocity.Y)))
			{
				SnapToGrid(character, corner, false);
				character.Velocity.Y = 0;
			}
			if(IsColliding(corner+character.Velocity))
				character.Velocity.X = 0;

			//UPPER RIGHT CORNER
			corner.X = character.MarginRight;
			corner.Y = character.MarginUp;
			if(IsColliding(new Vector2(corner.X + character.Velocity.X, corner.Y)))
			{
				SnapToGrid(character, corner, true);
				character.Velocity.X = 0;
			}
			if(IsColliding(new Vector2(corner.X , corner.Y + character.Velocity.Y)))
			{
				SnapToGrid(character, corner, false);
				character.Velocity.Y= 0;
			}
			if(IsColliding(corner+character.Velocity))
				character.Velocity.X= 0;

			//APPLY THE MOVEMENT OVER THE CURRENTPOSITION
			character.Position += character.Velocity;
		}		


		/// <summary>
		/// For a given position on the world cordenate, check to see if a collision tile exists.
		/// which is the same thing as terrain type 0
		/// </summary>
		private static bool IsColliding(Vector2 pos)
		{
			if(GetTileType(pos) == TileCodes.Solid)
				return true;
			else
				return false;
		}

		/// <summary>
		/// We have hit a wall, so we need to snap to the closest tile
		/// </summary>	
		private static void SnapToGrid(Character character, Vector2 corner, bool isX)
		{
			// Centres the character on the tile containing the corner along one axis. A corner
			// exactly on a tile boundary (remainder 0) is left as is.
			int remainder;

			if(isX)
			{
				int newPos = Math.DivRem((int)(corner.X), GameVars.currentMap.getTileWidth(), out remainder);
				if(remainder == 0)
					return;
				// Example: corner X 70 with width 32 gives tile 2, so X becomes 64 + 16 = 80.
				character.Position.X = (newPos * GameVars.currentMap.getTileWidth()) + GameVars.currentMap.getTileWidth() / 2;
			}
			else
			{
				int newPos = Math.DivRem((int)(corner.Y), GameVars.currentMap.getTileHeight(), out remainder);
				if(remainder == 0)
					return;
				character.Position.Y = (newPos * GameVars.currentMap.getTileHeight()) + GameVars.currentMap.getTileHeight() / 2;
			}
		}

		/// <summary>
		/// This method obtains the kind of tile for one position in cartessian coordinates
		/// </summary>
		/// <param name="pos">the position in which we are going to evaluate the tile type</param>
		/// <returns>a number from the Tile array, representing the type of Tile</returns>
		public static int GetTileType(Vector2 pos)
		{

			int row, column, remainder;
			// Truncating float coordinates toward zero; a negative coordinate rounds toward tile 0
			// instead of below it.
			row = Math.DivRem((int)(pos.Y), GameVars.currentMap.getTileHeight(), out remainder);
			column = Math.DivRem((int)(pos.X), GameVars.currentMap.getTileWidth(), out remainder);
			return GameVars.currentMap.getTile(row, column).type;
		}
	}
}
