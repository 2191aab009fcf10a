/*
 * A boss that, while fighting, fires as many bullet streams as its index, each on its own timer.
 * The third counted hit starts its dying state, in which it sinks down the screen and, once past y
 * 720, starts its death cutscene. Its bullets keep moving, hurting the player and drawing in every
 * state. Reset runs at construction and whenever the level resets, and it restores fighting,
 * except for boss 3, which has no texture and is always dead.
 */
using Dortatra.Engine;
using Dortatra.GameStates.PlayingGame;

namespace Dortatra.Ent
{
    public class Boss : Base
    {
        public enum States
        {
            Fighting,
            Dying,
            Dead
        }

        public States State = States.Fighting;

        private PlayingGameMngr playingGame;
        private GameStates.Cutscenes.CutscenesMngr cutscenes;
        private Microsoft.Xna.Framework.Graphics.SpriteFont font;
        private BulletCollection[] bulletCollections;
        private float[] bulletTimers;
        private Microsoft.Xna.Framework.Graphics.Texture2D bulletTex;
        private int hitCount;
        private int bossIdx;
        private float deathY;
        private Assets.Collection assets;

        /// <summary>
        /// Pos shifted by (112, 156) to a point inside the boss sprite.
        /// </summary>
        public Microsoft.Xna.Framework.Vector2 HitPoint { get { return Pos  + new Microsoft.Xna.Framework.Vector2(112, 156); } }

        public Boss(PlayingGameMngr playingGame, GameStates.Cutscenes.CutscenesMngr cutscenes, Assets.Collection assets, Microsoft.Xna.Framework.Vector2 pos, int idx)
            : base(pos, Microsoft.Xna.Framework.Vector2.Zero, null)
        {
            this.playingGame = playingGame;
            this.cutscenes = cutscenes;

            this.bossIdx = idx;
            this.assets = assets;

            font = assets.Font("debug");

            // Only indexes 1, 2, 4 and 5 load art, and any other index leaves Texture as the base
            // constructor set it.
            switch (idx)
            {
                case 1: Texture = assets.LoadTextureFromFile("boss/1", "gfx/boss/boss1.png"); break;
                case 2: Texture = assets.LoadTextureFromFile("boss/2", "gfx/boss/boss2.png"); break;
                case 3: break;
                case 4: Texture = assets.LoadTextureFromFile("boss/4", "gfx/boss/boss4.png"); break;
                case 5: Texture = assets.LoadTextureFromFile("boss/5", "gfx/boss/boss5.png"); break;
            }

            this.bulletTex = assets.Tex("bulletSmall");

            // The boss index is also the number of bullet streams, so boss 4 fires four.
            bulletCollections = new BulletCollection[idx];
            bulletTimers = new float[idx];

            for (int i = 0; i < bulletCollections.Length; i++)
            {
                bulletCollections[i] = new BulletCollection();
            }

            Reset();
        }

        public override void Reset()
        {
            hitCount = 0;
            State = States.Fighting;
            deathY = 0;

            if (bossIdx == 3)
            {
                State = States.Dead;
            }
        }

        public override bool Update(Engine.UpdateData update)
        {
            for (int i = 0; i < bulletCollections.Length; i++)
            {
                if (State == States.Fighting)
                {
                    bulletTimers[i] += update.Delta;

                    // Later streams fire more often: every 80 Delta units for stream 0, 70 for
                    // stream 1, and so on.
                    float firePeriod = (8 - i) * 0.1f * 100;

                    if (bulletTimers[i] > firePeriod)
                    {
                        // Stream i gets velocity (i + 3) / 7 - 2, e.g. -1.57 for stream 0. Its height
                        // offset, 220 + 100i - 50 * bossIdx, puts later streams lower.
                        float velocity = -2f + (i + 3f) / 7f;
                        float heightOffset = 220f + i * 100 - bossIdx * 50;

                        // Subtracting the period, instead of zeroing the timer, keeps the leftover
                        // time so the firing rate does not drift.
                        bulletTimers[i] -= firePeriod;

                        bulletCollections[i].Fire(velocity, this.Pos + new Microsoft.Xna.Framework.Vector2(0, heightOffset));
                    }
                }

                // This runs in every state, so bullets already fired can still hit after the boss
                // stops fighting.
                bulletCollections[i].UpdateToHurtPlayer(playingGame, 20);
            }

            if (State == States.Dying)
            { 
                // Example: from Pos.Y 200, the cutscene starts once deathY passes 520, and for
                // boss 2 it is named "boss2_death".
                deathY += update.Delta * 1.5f;

                if (deathY + Pos.Y > 720f)
                {
                    cutscenes.Start("boss" + bossIdx + "_death");

                    State = States.Dead;
                }
            }

            return base.Update(update);
        }

        public override void Render(GfxData gfx, Microsoft.Xna.Framework.Color tint, Microsoft.Xna.Framework.Vector2 offset)
        {
            // Bullets are drawn in every state, since they still fly and hurt once the boss is
            // dead.
            for (int i = 0; i < bulletCollections.Length; i++)
            {
                bulletCollections[i].Render(gfx, bulletTex, offset);
            }

            if (State != States.Dead)
            {
                // Drawn in white, ignoring the tint, and lowered by deathY while dying.
                base.Render(gfx, Microsoft.Xna.Framework.Color.White, offset + new Microsoft.Xna.Framework.Vector2(0, deathY));
            }
        }

        #region State Hit

        /// <summary>
        /// Ignored unless the boss is fighting, and bosses 5 and up never count hits. The third
        /// counted hit starts the dying fall.
        /// </summary>
        public void IsHit()
        {
            if (State != States.Fighting)
            {
                return;
            }

            if (bossIdx >= 5)
            {
                return;
            }

            hitCount++;

            if(hitCount > 2)
            {
                State = States.Dying;
            }
        }

        #endregion

    }
}
