/*
 * A walking enemy that paces left and right along a level, turning back at walls and at ledges,
 * and damages the player on contact through the on-screen display. Each Update moves it only while
 * it is Walking. IsHit switches it to Dead, after which it stops moving and drawing, but Update
 * still returns true so the level keeps it. Its bullet collection is ticked against the player on
 * every Update and drawn only while the patroller is not Dead.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Dortatra.Engine;
using Dortatra.Data;
using Dortatra.Misc;
using Dortatra.Ent;
using Dortatra.Assets;
using Dortatra.GameStates.PlayingGame;
using Dortatra.Collision;

namespace Dortatra.Ent
{
    public class Patroller : Base
    {
        #region Attributes

        /// <summary>
        /// Only Walking counts as alive; Dead is the single other state.
        /// </summary>
        public bool IsAlive { get { return state == States.Walking; } }

        public void IsHit()
        {
            Audio.PlaySound("enemy_die");
            this.state = States.Dead;
        }

        #endregion

        #region Internal attributes

        float speedWalk = 2.0f;
        Vector2 size = new Vector2(31, 31);
        Vector2 velocity = Vector2.Zero;
        bool isFacingLeft = false;
        /// <summary>
        /// Shared between the horizontal move and the one-pixel ground probe in UpdateWalking; each
        /// use overwrites DistReq before asking the level.
        /// </summary>
        Results results = new Results();
        PlayingGameMngr playingGame;
        Microsoft.Xna.Framework.Graphics.Texture2D bulletTex;
        BulletCollection bulletCollection;
        Assets.Collection assets;
        States state;

        #endregion

        #region Private methods

        public Patroller(PlayingGameMngr playingGame, Assets.Collection assets, Vector2 pos)
            : base(pos, new Vector2(0, 0), assets.Tex("enemy"))
        {
            velocity = Vector2.Zero;
            this.playingGame = playingGame;
            this.assets = assets;
            bulletTex = assets.Tex("debug_white");
            bulletCollection = new BulletCollection();
            state = States.Walking;
        }

        public override bool Update(UpdateData update)
        {
            switch (this.state)
            {
                case States.Walking:
                    UpdateWalking(update);
                    break;
            }

            // Hurt the player
            bulletCollection.UpdateToHurtPlayer(playingGame, 20);

            // Always true, so a dead patroller stays in the entity list and merely stops walking
            // and drawing.
            return true;
        }

        public override void Render(GfxData gfx, Color tint, Vector2 offset)
        {
            if (this.state == States.Dead) return;
            // The incoming tint is not used; the sprite is always drawn white. With a zero handle
            // and no tile index, Base draws the whole texture at Pos plus offset.
            base.Render(gfx, Color.White, offset);
            bulletCollection.Render(gfx, bulletTex, offset);
        }

        void UpdateWalking(UpdateData update)
        {
            // Signed step for this tick: with speedWalk 2 and Delta 1.5, DistReq is -3 when facing
            // left or 3 when facing right.
            results.DistReq = (isFacingLeft ? -speedWalk : speedWalk) * update.Delta;
            playingGame.Level.AttemptMoveX(Pos, size, results);
            Pos.X += results.DistPossible;
            // The level shortened the move, so something blocks the way; flipping direction here
            // makes the next tick walk back.
            if (results.DistPossible != results.DistReq)
            {
                isFacingLeft = !isFacingLeft;
            }
            else
            {
                // Check in Y direction, so we can turn around at the edge of the ground
                results.DistReq = 1;
                // Probes one pixel straight down without applying the result to Pos; any possible
                // movement means there is no ground under it, so the patroller turns around at the
                // ledge.
                playingGame.Level.AttemptMoveY(Pos, size, results);
                if (results.DistPossible != 0.0f)
                {
                    velocity.Y = 0;
                    isFacingLeft = !isFacingLeft;
                }
            }
            // IsCloseTo compares squared distance against 100, so contact means positions less
            // than 10 units apart; no damage is given while the display reports the player as not
            // vulnerable.
            if (playingGame.Osd.IsVulnerable && IsCloseTo(this, playingGame.Player, 10))
            {
                playingGame.Osd.GiveDamage(10);
            }
        }

        void SetState(States state)
        {
            this.state = state;
        }

        #endregion

        #region Inner classes and enums

        private enum States
        {
            Walking,
            Dead,           
        };

        #endregion
    }
}
