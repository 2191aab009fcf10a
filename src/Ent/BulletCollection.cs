/*
 * Holds bullets that move only along X, and offers three per-frame updates, one for each kind of
 * target. Each update first calls Move, which shifts every bullet and drops the ones outside the
 * level. It then runs RemoveAll with a predicate that both applies the hit and returns true, so a
 * bullet that hits is removed in the same pass. Render draws each bullet at its position plus the
 * caller's offset.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Dortatra.Engine;
using Dortatra.GameStates.PlayingGame;

namespace Dortatra.Ent
{
    /// <summary>
    /// Bullets flying along X. Each UpdateToHurt call moves every bullet by its velocity, uses up
    /// the ones that reach their target within a tile, and drops the ones that leave the level.
    /// </summary>
    public class BulletCollection
    {
        /// <summary>
        /// This is a class rather than a struct, so Move can change Pos.X in place on the list's
        /// elements inside foreach.
        /// </summary>
        class Bullet
        {
            public float Velocity;
            public Vector2 Pos;
        }

        /// <summary>
        /// This is compared squared. For a bullet at (100,0) and a target at (120,10), the squared
        /// distance is 400+100=500, which is below 32*32=1024, so the bullet hits.
        /// </summary>
        const float HitDistance = 32.0f;

        List<Bullet> bullets = new List<Bullet>();

        public void Fire(float velocity, Vector2 pos)
        {
            bullets.Add(new Bullet { Velocity = velocity, Pos = pos });
        }

        public void UpdateToHurtPlayer(PlayingGameMngr playingGame, int damage)
        {
            Move(playingGame);
            bullets.RemoveAll(delegate(Bullet b)
            {
                if (!IsNear(b, playingGame.Player.Pos))
                {
                    return false;
                }
                // A bullet near the player is removed even when the player is not vulnerable; it
                // is absorbed and deals no damage.
                if (playingGame.Osd.IsVulnerable)
                {
                    playingGame.Osd.GiveDamage(damage);
                }
                return true;
            });
        }

        public void UpdateToHurtEnemies(PlayingGameMngr playingGame)
        {
            Move(playingGame);
            bullets.RemoveAll(delegate(Bullet b)
            {
                // The loop returns on the first living patroller in range, so one bullet hurts at
                // most one patroller.
                foreach (Base ent in playingGame.Level.Ents)
                {
                    Patroller patroller = ent as Patroller;
                    if (patroller != null && patroller.IsAlive && IsNear(b, patroller.Pos))
                    {
                        patroller.IsHit();
                        return true;
                    }
                }
                return false;
            });
        }

        public void UpdateToHurtBoss(PlayingGameMngr playingGame)
        {
            Move(playingGame);
            // The target is the boss's HitPoint, not its Pos.
            Boss boss = playingGame.Level.BossEnt;
            bullets.RemoveAll(delegate(Bullet b)
            {
                if (!IsNear(b, boss.HitPoint))
                {
                    return false;
                }
                boss.IsHit();
                return true;
            });
        }

        public void Render(GfxData gfx, Texture2D tex, Vector2 offset)
        {
            foreach (Bullet b in bullets)
            {
                gfx.CurrentSprites.Batch.Draw(tex, b.Pos + offset, Color.White);
            }
        }

        void Move(PlayingGameMngr playingGame)
        {
            // The level width is counted in 32-pixel tiles. For a width of 40, bullets past x 1280
            // or left of x 0 are dropped.
            float levelWidth = playingGame.Level.Width * 32;
            foreach (Bullet b in bullets)
            {
                b.Pos.X += b.Velocity;
            }
            bullets.RemoveAll(b => b.Pos.X < 0 || b.Pos.X > levelWidth);
        }

        static bool IsNear(Bullet b, Vector2 target)
        {
            return (b.Pos - target).LengthSquared() < HitDistance * HitDistance;
        }
    }
}
