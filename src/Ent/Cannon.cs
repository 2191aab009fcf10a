/*
 * A map entity that fires bullets on a fixed cycle and damages the player when they hit. Its code
 * string picks the sprite frame, bullet direction, speed and damage. Update advances the timer,
 * fires, plays a sound scaled by distance to the player and then lets the bullet collection test
 * for hits. Render draws the cannon untinted, then its bullets.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Dortatra.Assets;
using Dortatra.Engine;
using Dortatra.GameStates.PlayingGame;

namespace Dortatra.Ent
{
    public class Cannon : Base
    {
        static Random random;
        PlayingGameMngr playingGame;
        SpriteFont font;
        float fireTimer;
        int damage;
        float bulletDelta;
        Texture2D bulletTex;

        BulletCollection bulletCollection;

        /// <summary>
        /// Frame comes from the code: "{{" gives 24, "}}" 25, "={" 26 and any other code 27.
        /// </summary>
        public Cannon(PlayingGameMngr playingGame, Collection assets, string code, Vector2 pos)
            : base(pos, assets.Tex("enemy"), (code == "{{") ? 24 : ((code == "}}") ? 25 : ((code == "={") ? 26 : 27)))
        {
            this.playingGame = playingGame;
            font = assets.Font("debug");
            if (random == null)
            {
                random = new Random();
            }
            // Starting between 0 and 70 puts cannons out of step with each other; one Random is
            // shared by all instances.
            fireTimer = ((float)random.NextDouble() * 0.7f) * 100.0f;
            bulletDelta = 1.0f;
            // "{{" and "={" fire with a negative delta, and "={" and "}=" fire 1.2 times as fast.
            // For example, "={" gives -1.2, and since only "{{" and "}}" do damage, it does 0
            // damage.
            bulletDelta = ((code == "{{") || (code == "={")) ? -bulletDelta : bulletDelta;
            bulletDelta = ((code == "={") || (code == "}=")) ? (bulletDelta * 1.2f) : bulletDelta;
            damage = ((code == "{{") || (code == "}}")) ? 10 : 0;
            bulletTex = assets.Tex("bulletSmall");
            bulletCollection = new BulletCollection();
        }

        public override bool Update(UpdateData update)
        {
            fireTimer += update.Delta;
            if (fireTimer >= 70.0f)
            {
                // Subtracting keeps the overshoot, so a timer of 75 leaves 5 toward the next shot.
                fireTimer -= 70.0f;
                bulletCollection.Fire(bulletDelta, Pos);

                float distance = (playingGame.Player.Pos - Pos).Length();
                float maxDistance = 600.0f;
                if (distance < maxDistance)
                {
                    // Volume falls linearly with distance; a player 150 away gives (600 - 150) /
                    // 600 = 0.75.
                    Audio.PlaySound("cannon_fire", ((maxDistance - distance) / maxDistance));
                }
            }
            bulletCollection.UpdateToHurtPlayer(playingGame, damage);
            return base.Update(update);
        }

        public override void Render(GfxData gfx, Color tint, Vector2 offset)
        {
            base.Render(gfx, Color.White, offset);
            bulletCollection.Render(gfx, bulletTex, offset);
        }
    }
}
