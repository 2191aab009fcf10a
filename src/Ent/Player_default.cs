namespace Dortatra.Ent
{
    using Dortatra.GameStates.PlayingGame;
    //--------------------------------------------------------------------------------------------
    public class Player_default : Base
    {
        /// <summary>
        /// Speeds and accelerations are per unit of update.Delta. Negative Y is up, so jump values
        /// are upward impulses.
        /// </summary>
        private float speedWalk = 3f;
        private float speedDuck = 2f;
        private float speedClimb = 1.5f;
        private float accelGravity = 0.06f;
        private float accelJump = -1.7f;
        private float accelTunnelJump = -1.2f;
        /// <summary>
        /// Pixels below the top of the tile row being dropped from, past which a drop turns into a
        /// fall.
        /// </summary>
        private float dropBounceHeight = 65;

        private State state = State.Walking;
        /// <summary>
        /// A 31x31 box, one pixel under a 32 tile, with Pos at its top left.
        /// </summary>
        private Microsoft.Xna.Framework.Vector2 size = new Microsoft.Xna.Framework.Vector2(31, 31); // Remember collision is relative to top left of box

        private Microsoft.Xna.Framework.Vector2 velocity = Microsoft.Xna.Framework.Vector2.Zero;
        private bool canDoubleJump = false;
        private bool hasDoubleJumped = false;
        private bool isClingingToTheLeft = false;
        private bool lastMovedLeft = false;
		/// <summary>
		/// These already* flags stop SetAnimation from restarting the same animation every frame
		/// while a direction is held.
		/// </summary>
		private bool alreadyMovingLeft = false;
		private bool alreadyMovingRight = false;
		private bool alreadyClinging = false;
		private bool alreadyDuckingleft = false;
		private bool alreadyDuckingright = false;
		private bool alreadyJumping = false;
		private bool alreadyAttacking = false;

		/// <summary>
		/// The tile row (Pos.Y / 32) of the thin platform being dropped through. Only that row is
		/// passed through; any other row is landed on.
		/// </summary>
		private int dropFromTileY;
		private float flashTimer;
		private float stateTimer;
		private float footstepTimer;
		/// <summary>
		/// Shots are allowed only when this is at or below zero. Each shot sets it to 10, and it
		/// then falls by Delta each frame.
		/// </summary>
		private float bulletHeat;

		private Microsoft.Xna.Framework.Graphics.Texture2D sheet;
		private Gfx.SpriteSheet sSheet;
		private PlayingGameMngr playingGame;
		private Assets.Collection assets;

		/// <summary>
		/// One Results object is reused for every collision query, so DistReq must be set before
		/// each AttemptMove call.
		/// </summary>
		private Collision.Results results = new Collision.Results();

		private Microsoft.Xna.Framework.Graphics.Texture2D bulletTex;
		private BulletCollection bulletCollection;

		//--------------------------------------------------------------------------------------------
        public enum State
        {
            Walking,    // on ground
            Ducking,    // on ground
            Dropping,   // off ground through thin platform
            Clinging,
            Jumping,
            Falling,

            PauseBeforeDead,
            Dead,
        }

		//--------------------------------------------------------------------------------------------
		public Player_default
		(
			  PlayingGameMngr			playingGame
			, Assets.Collection			assets
			, Microsoft.Xna.Framework.Vector2 pos
			, Microsoft.Xna.Framework.Vector2 velocity
			, State state
		)
			: base(pos, new Microsoft.Xna.Framework.Vector2(0,0), assets.Tex("debug_white"))
        {
            this.velocity = velocity;
            this.state = state;
			bulletHeat = 0;
			this.playingGame = playingGame;
			this.assets = assets;

			bulletTex = assets.Tex("bulletSmall");
			bulletCollection = new BulletCollection();

			// For testing!	
			sheet = assets.Tex("testsheet");
			sSheet = new Gfx.SpriteSheet(sheet, new Microsoft.Xna.Framework.Point(9, 16), new Microsoft.Xna.Framework.Point(54, 81));
        }

		//--------------------------------------------------------------------------------------------
        public override bool Update(Engine.UpdateData update)
        {
            // Zero health starts the death pause only once, since the check is skipped once dying
            // or dead.
            if ((state != State.Dead) && (state != State.PauseBeforeDead))
            {
				if (playingGame.Osd.Health <= 0)
					SetState(State.PauseBeforeDead);
            }

			footstepTimer += update.Delta;
			stateTimer += update.Delta;
			flashTimer += update.Delta;
            Data.UserInput input = new Data.UserInput(update);
			sSheet.Update(update.Delta);

            switch (state)
            {
                case State.Walking: UpdateWalking(update, input); break;
                case State.Ducking: UpdateDucking(update, input); break;
                case State.Dropping: UpdateDropping(update, input); break;
                case State.Jumping: UpdateJumping(update, input); break;
                case State.Clinging: UpdateClinging(update, input); break;
                case State.Falling: UpdateFalling(update, input); break;
                case State.PauseBeforeDead: UpdatePauseBeforeDead(update, input); break;
                case State.Dead: UpdateDead(update, input); break;
                default: System.Diagnostics.Debug.Assert(false); break;
            }
            
            // The facing direction is kept while no direction is held, so idle animations and
            // shots keep the last direction.
            if (input.LeftRight != 0)
            {
                lastMovedLeft = input.LeftRight == -1;
            }

            if (bulletHeat <= 0)
            {
                if (update.Input.Main.IsPressed(Engine.InputPad.Inputs.B))
                {
                    float velX = 2;
                    if (state == State.Clinging)
                    {
                        // Clinging to the left wall fires right, away from the wall, and the
                        // reverse for the right wall.
                        velX = isClingingToTheLeft ? velX : -velX;
                    }
                    else
                    {
                        velX = lastMovedLeft ? -velX : velX;
                    }
                    Engine.Audio.PlaySound("girl_fire");
                    bulletCollection.Fire(velX, Pos);
                    bulletHeat = 10;
                }
            }
            if (bulletHeat > 0)
            {
                bulletHeat -= update.Delta;
            }

			// Bullets hit only regular enemies while no boss exists, and only the boss while one
			// does.
			if (playingGame.Level.BossEnt == null)
			{
				bulletCollection.UpdateToHurtEnemies(playingGame);
			}
			else
				bulletCollection.UpdateToHurtBoss(playingGame);
            
            return true;
        }
        
		public override void Render
		(
			  Engine.GfxData gfx
			, Microsoft.Xna.Framework.Color tint
			, Microsoft.Xna.Framework.Vector2 offset
		)
        {
			// The flash alpha cycles every 256 time units. When vulnerable or at zero health the
			// sprite is drawn opaque white instead.
			int flashTime = (int)flashTimer%256;
			Microsoft.Xna.Framework.Color flashColour = new Microsoft.Xna.Framework.Color(255, 255, 255, Misc.Lerp.RampUpDown(flashTime, 255, 16, 32));

			if (playingGame.Osd.IsVulnerable || playingGame.Osd.Health <= 0)
				flashColour = Microsoft.Xna.Framework.Color.White;
			bulletCollection.Render(gfx, bulletTex, offset);		

			// The sprite frame is drawn offset from the collision box (-12, -45), so it is larger
			// than the 31x31 box.
			sSheet.Render(gfx.CurrentSprites.Batch, new Microsoft.Xna.Framework.Vector2(Pos.X +offset.X-12, Pos.Y-45 + offset.Y),flashColour);
        }

		//--------------------------------------------------------------------------------------------
        private void UpdateWalking(Engine.UpdateData update, Data.UserInput input)
        {
            results.DistReq = -1;   // We want to ensure we are moving down afterwards, and it doesn't matter whether moving down before or after.
            playingGame.Level.AttemptMoveY(Pos, size, results);
            // The one-pixel upward probe reports zero when the head is blocked. That is what marks
            // a tunnel here.
            bool onEdgeOfCliff = results.DistPossible == 0;

            results.DistReq = input.LeftRight * speedWalk * update.Delta;

			if (results.DistReq < 0 && !alreadyMovingLeft)
			{
				alreadyMovingRight = false;
				alreadyMovingLeft = true;
				alreadyAttacking = false;
				alreadyJumping = false;
				sSheet.SetAnimation(4);
			}
			if (results.DistReq > 0 && !alreadyMovingRight)
			{
				alreadyMovingLeft = false;
				alreadyMovingRight = true;
				alreadyAttacking = false;
				sSheet.SetAnimation(3);
			}
			if (results.DistReq == 0)
            {
				alreadyMovingRight = false;
				alreadyMovingLeft = false;
				if (!lastMovedLeft)
				{
					sSheet.SetAnimation(1);
				}
				else
				{
					sSheet.SetAnimation(2);
				}
            }           
            
            // With no direction held, the tunnel jump is never taken, so standing still in a
            // tunnel just drops instead of leaping.
            onEdgeOfCliff = (results.DistReq == 0) ? false : onEdgeOfCliff;       // If clicking direction is "no direction" we should treat as being at edge of a cliff or we would leap into a tunnel etc
            playingGame.Level.AttemptMoveX(Pos, size, results);
            Pos.X += results.DistPossible;
            if (results.DistPossible != 0)
            {
                // Footsteps play at most once per ~53 time units of walking.
                if (footstepTimer > 52.999996f)
                {
                    footstepTimer = 0;
                    Engine.Audio.PlaySound("girl_footstep");
                }
            }
            
            // A one-pixel downward probe. Any free distance means there is no floor, so the walker
            // leaves the ground.
            results.DistReq = 1;    // Now move down
            playingGame.Level.AttemptMoveY(Pos, size, results);
            if (results.DistPossible != 0)
            {
                // Ok we are running along either underground/sky tunnel, or we have just run off a big edge
                if (onEdgeOfCliff)
                {
                    // Just jump straight out of the tunnel, this is better than just doing hop off edge which glitched along it
                    velocity.Y = accelTunnelJump;
                    SetState(State.Jumping);
                    canDoubleJump = false;
                    hasDoubleJumped = false;
                }
                else
                {
                    // Just drop off edge
                    velocity.Y = 0;
                    SetState(State.Falling);
                }
            }
            
            // Holding down enters Ducking and rearms the double jump. Otherwise a first jump is
            // allowed from the ground.
            if (input.UpDown == 1)
            {
                // Can reset jump and double jump while ducking, dropping, clinging and a few other situations
                canDoubleJump = true;
                hasDoubleJumped = false;

                SetState(State.Ducking);
            }
            else
            {
                TryToJump(input, true);
            }
        }

		//--------------------------------------------------------------------------------------------
        private void UpdateDucking(Engine.UpdateData update, Data.UserInput input)
        {
            results.DistReq = input.LeftRight * speedDuck * update.Delta;

				if (results.DistReq > 0 && !alreadyDuckingright)
				{
					sSheet.SetAnimation(9);
					alreadyDuckingright = true;
					alreadyDuckingleft = false;
					alreadyAttacking = false;
				}
				if (results.DistReq < 0 && !alreadyDuckingleft)
				{
					sSheet.SetAnimation(8);
					alreadyDuckingleft = true;
					alreadyDuckingright = false;
					alreadyAttacking = false;
				}
				if (results.DistReq == 0)
				{
					alreadyDuckingright = false;
					alreadyDuckingleft = false;
					alreadyAttacking = false;
					if (!lastMovedLeft)
					{
						sSheet.SetAnimation(11);
					}
					else
					{
						sSheet.SetAnimation(10);
					}
	           
				}           


            playingGame.Level.AttemptMoveX(Pos, size, results);
            Pos.X += results.DistPossible;
            results.DistReq = 1;
            playingGame.Level.AttemptMoveY(Pos, size, results);
            // Ducking with no floor below falls. Releasing down stands up. Jumping while ducking
            // on a floor made only of tiles -1 or 1 starts a drop through it.
            if (results.DistPossible != 0)
            {
                velocity.Y = 0;
                SetState(State.Falling);
            }
            else if (input.UpDown != 1)
            {
                SetState(State.Walking);
            }
			else if (input.HasJumped)
			{
				results.DistReq = 1;
				playingGame.Level.AttemptMoveY(Pos, size, results);

				if (results.DistPossible == 0)
				{
					// are we not just dropping off the jump off an end of platform?
					if (results.OnlyTouched(-1, 1))
					{
						velocity.Y = 0;
						// Example: Pos.Y 100 gives row 3, so only row 3 is fallen through.
						dropFromTileY = (int)(Pos.Y / 32f);
						SetState(State.Dropping);
					}
				}
			}
        }

		//--------------------------------------------------------------------------------------------
        private void UpdateDropping(Engine.UpdateData update, Data.UserInput input)
        {
            results.DistReq = input.LeftRight * speedWalk * update.Delta;
            playingGame.Level.AttemptMoveX(Pos, size, results);
            // While dropping through pass-through tiles, the full request is applied, so landing
            // position does not depend on which way was pressed.
            if (results.OnlyTouched(-1, 1))  
            {
                // The logic changes slightly here. If we are just dropping through a OneWay then we want just a static X position
                // Otherwise as they land on one can see that their offset is different depending on whether left or right is pressed, as there
                // is alignment from barriers themselves
                // So just apply the full distance request then, even if it goes through the barrier, we just want a resting position as is
                Pos.X += results.DistReq;
            }
            else
            {
                Pos.X += results.DistPossible;
            }

            velocity.Y += accelGravity * update.Delta;
            results.DistReq = velocity.Y;
            playingGame.Level.AttemptMoveY(Pos, size, results);
            if (results.DistPossible != results.DistReq)
            {
                int newTileY = (int)((Pos.Y + results.DistReq) / 32f);
                // A blocked move in the starting row is ignored so the body sinks through its own
                // platform.
                if (dropFromTileY == newTileY)
                {
                    // Still the platform we drop from, just fall through it
                    Pos.Y += results.DistReq;
                }
                else
                {
                    // Hit a different platform, land on that
                    if (results.DidTouchAny(3))
                    {
                        Pos.Y += results.DistPossible;
                        SetState(State.PauseBeforeDead);
                    }
                    else
                    {
                        Pos.Y += results.DistPossible;
                        hasDoubleJumped = false;
                        SetState(input.UpDown == 1 ? State.Ducking : State.Walking);
                        return;
                    }
                }
            }
            else
            {
                Pos.Y += results.DistPossible;  
            }

            // Letting go of jump mid-drop turns the drop into an ordinary fall with the double
            // jump rearmed.
            if (!input.HasJumped)       // If not dropping off OneWay
            {
                SetState(State.Falling);
                canDoubleJump = true;
                hasDoubleJumped = false;
            }


            // Example: from row 3 the drop ends below 3*32 + 65 = 161.
            float dropBounceY = dropFromTileY * 32f + dropBounceHeight;
            if (Pos.Y > dropBounceY)
            {
                SetState(State.Falling);
                canDoubleJump = true;
                hasDoubleJumped = false;
            }
        }
		
		//--------------------------------------------------------------------------------------------
		private void UpdateJumping(Engine.UpdateData update, Data.UserInput input)
        {
            results.DistReq = input.LeftRight * speedWalk * update.Delta;

				// Animation: 12 = jump right,  13 = jump left

				if (!lastMovedLeft)
				{
					sSheet.SetAnimation(12);
					alreadyAttacking = false;
				}
				else
				{
					sSheet.SetAnimation(13);
					alreadyAttacking = false;
				}

            
            playingGame.Level.AttemptMoveX(Pos, size, results);
            // A horizontal move blocked only by tile 2 attaches to that wall. The side is taken
            // from the direction moved.
            if (results.OnlyTouched(2))    // We run into wall
            {
                // Cling to wall, drop jump steered towards wall
                isClingingToTheLeft = results.DistReq < 0;
                Pos.X += results.DistPossible;

                SetState(State.Clinging);
                return;
            }

            // Fine horizontal movement
            if (results.OnlyTouched(-1, 1))
            {
                Pos.X += results.DistReq;   // One way is fine to hop over to free floor
            }
            else
            {
                Pos.X += results.DistPossible;  // slide on others
            }


            velocity.Y += accelGravity * update.Delta;
            results.DistReq = velocity.Y;
            playingGame.Level.AttemptMoveY(Pos, size, results);
            if (results.DistPossible != results.DistReq)
            {

                // Tile 3 hit while jumping starts the death pause, as landing on it does.
                if (results.DidTouchAny(3))
                {
                    SetState(State.PauseBeforeDead);
                    return;
                }
				if (results.OnlyTouched(-1, 1))
                {
                    // Nothing else worth it, just jump through one way platform
					Pos.Y += results.DistReq;
                }
                else
                {
                    // Hit the bottom or ceiling
                    velocity.Y = 0;
                    SetState(State.Falling);
                }
            }
            else
            {
                Pos.Y += results.DistPossible;
            }

            // If going a downwards direction while jumping then force into falling state which can't be ended
            if (velocity.Y >= 0)
            {
                SetState(State.Falling);
            }

            TryToJump(input, false);
        }

		//--------------------------------------------------------------------------------------------
		private void UpdateClinging(Engine.UpdateData update, Data.UserInput input)
        {
            // UpDown moves along the wall: positive is down the screen, at speedClimb.
            results.DistReq = input.UpDown * speedClimb * update.Delta;


			// Animation: 5 = Cling right and up/down, 6 = Cling left and up/down, 7 = Cling right and stop, 16 = Cling left and stop

			if ((results.DistReq > 0 || results.DistReq < 0) && !alreadyClinging)
			{
				if(lastMovedLeft)
				{
					sSheet.SetAnimation(6);
					alreadyClinging = true;
					alreadyAttacking = false;
				}
				else
				{
					sSheet.SetAnimation(5);
					alreadyClinging = true;
					alreadyAttacking = false;
				}
			}
			if (results.DistReq == 0)
			{
				if (lastMovedLeft)
				{
					sSheet.SetAnimation(16);
					alreadyClinging = false;
					alreadyAttacking = false;
				}
				else
				{
					sSheet.SetAnimation(7);
					alreadyClinging = false;
					alreadyAttacking = false;
				}
	           
			}           

			
            // First go up/down
            playingGame.Level.AttemptMoveY(Pos, size, results);
            float newY = results.DistPossible;

            // Then try and consolidate vertical position with clinging to horizontal wall, by by using a possibly changed y value
            Microsoft.Xna.Framework.Vector2 movedPos = new Microsoft.Xna.Framework.Vector2(Pos.X, Pos.Y + newY);
            // A one-pixel probe toward the wall at the new height. Only if it still touches just
            // tile 2 is the vertical move kept.
            results.DistReq = isClingingToTheLeft ? -1 : 1;
            playingGame.Level.AttemptMoveX(movedPos, size, results);
            if (results.OnlyTouched(2))      // Still on a wall
            {
                Pos.Y += newY;
            }
            else
            {
                // Climbing past the top of the wall while holding down lets go into a fall. Any
                // other loss of wall leaves the player clinging in place.
                if (input.UpDown == 1)
                {
                    velocity.Y = 0;
                    Engine.Audio.PlaySound("girl_climb");
                    SetState(State.Falling);
                }
            }

            // Jump if requested
            if (input.HasJumped)
            {
                // Try and jump if opposite way
                if( (isClingingToTheLeft && input.LeftRight == 1) || (!isClingingToTheLeft && input.LeftRight == -1) )
                {
                    if (TryToJump(input, true))
                    {
                        Engine.Audio.PlaySound("girl_climb");
                    }
                }
                else
                {
                    // Drop off the wall, set velocity to nothing so gravity works on next slide function
                    velocity.Y = 0;
                    Engine.Audio.PlaySound("girl_climb");
                    SetState(State.Falling);
                }

                // Leaving a wall, with or without a jump, never allows an immediate double jump.
                hasDoubleJumped = false;
                canDoubleJump = false;
            }
        }

		//--------------------------------------------------------------------------------------------
		private void UpdateFalling(Engine.UpdateData update, Data.UserInput input)
        {
            results.DistReq = input.LeftRight * speedWalk * update.Delta;

            // Animation: 14 = falling right,  15 = falling left

			if(!lastMovedLeft)
			{
                sSheet.SetAnimation(14);
			}
			else
			{
                sSheet.SetAnimation(15);
			}

            
            playingGame.Level.AttemptMoveX(Pos, size, results);

            // Fine horizontal movement
            if (results.OnlyTouched(-1, 1))
            {
                Pos.X += results.DistReq;   // One way is fine to hop over to free floor
            }
            else
            {
                Pos.X += results.DistPossible;  // slide on others
            }

            // This check runs after the X move, so the player slides into contact first and then
            // clings.
            if (results.OnlyTouched(2))       // We touched a cling, and nothing else on the way, so clinging player slides down the wall
            {
                isClingingToTheLeft = results.DistReq < 0;
                SetState(State.Clinging);
                return;
            }

            velocity.Y += accelGravity * update.Delta;
            results.DistReq = velocity.Y;
            playingGame.Level.AttemptMoveY(Pos, size, results);
            // A shortened vertical move means ground or a ceiling was hit. Both are treated as
            // landing.
            if (results.DistPossible != results.DistReq)
            {
                // Landed
                Pos.Y += results.DistPossible;
                
                if (results.DidTouchAny(3))
                {
                    SetState(State.PauseBeforeDead);
                }
                else
                {
                    hasDoubleJumped = false;
                    SetState(input.UpDown == 1 ? State.Ducking : State.Walking);
                    return;
                }
            }
            else 
            {
                Pos.Y += results.DistPossible;
                TryToJump(input, false);
            }
        }

		//--------------------------------------------------------------------------------------------
		private void UpdatePauseBeforeDead(Engine.UpdateData update, Data.UserInput input)
        {
            // Death pause of 200 time units before the life is lost and a level restart is
            // requested.
            if (stateTimer > 200)
            {
                playingGame.Osd.LoseLife();
                playingGame.AddMessage("restart_level", "");
                SetState(State.Dead);
            }
        }

		//--------------------------------------------------------------------------------------------
        private void UpdateDead(Engine.UpdateData update, Data.UserInput input)
        {
        }

		//--------------------------------------------------------------------------------------------
        // returns true if it jumped
        private bool TryToJump(Data.UserInput input, bool isFirstJump)
        {
            if (input.HasJumped)
            {
                if (isFirstJump || (canDoubleJump && !hasDoubleJumped) )
                {
                    if (!isFirstJump)
                    {
                        hasDoubleJumped = true;
                    }
                    canDoubleJump = false;
                    velocity.Y = accelJump;
                    SetState(State.Jumping);
                    
                    return true;
                }
            }
            else
            {
                canDoubleJump = true;
            }

            return false;
        }

		//--------------------------------------------------------------------------------------------
        private void SetState(State state)
        {
            // Every transition resets stateTimer and plays that state's entry sound. Re-setting
            // the same state replays the sound.
            this.state = state;
            stateTimer = 0;

            switch (state)
            {
                case State.Walking:
                    Engine.Audio.PlaySound("girl_land");
                    // Another state's animation was showing, so the walk animation is set afresh.
                    alreadyMovingLeft = alreadyMovingRight = false;
                    break;

                case State.Ducking:
                    break;

                case State.Dropping:
                    break;

                case State.Clinging:
                    Engine.Audio.PlaySound("girl_climb");
                    break;

                case State.Jumping:
                    Engine.Audio.PlaySound("girl_jump");
                    break;

                case State.Falling:
                    break;

                case State.PauseBeforeDead:
                    Engine.Audio.PlaySound("girl_die");
					break;

                case State.Dead:
                    break;

                default:
                    break;
            }
        }
    }
}
