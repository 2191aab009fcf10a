/*
 * A pickup that notifies the on-screen display once when the player comes within 32 units. After
 * that it replaces its sprite with a yellow "COIN!" label that lasts for 3000 units of Delta.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Dortatra.Assets;
using Dortatra.Engine;
using Dortatra.GameStates.PlayingGame;

namespace Dortatra.Ent
{
    public class Coin : Base
    {
        private PlayingGameMngr playingGame;
        private SpriteFont font;
        private bool isCollected;
        private float collectedTime;

        public Coin(PlayingGameMngr playingGame, Collection assets, string code, Vector2 pos)
            : base(pos, Vector2.Zero, assets.Tex("coin"))
        {
            this.playingGame = playingGame;
            font = assets.Font("debug");
            this.isCollected = false;
        }

        public override bool Update(UpdateData update)
        {
            if (!isCollected)
            {
                // Tested only while the coin is uncollected, so CoinCollected is called at most
                // once per coin.
                if (IsCloseTo(playingGame.Player, this, 32.0f))
                {
                    playingGame.Osd.CoinCollected();
                    this.isCollected = true;
                    this.collectedTime = 3000.0f;
                }
            }
            else
            {
                if (collectedTime > 0.0f)
                {
                    // The timer may end below zero; Render shows the label only while it is above
                    // zero.
                    collectedTime -= update.Delta;
                }
            }
            return base.Update(update);
        }

        public override void Render(GfxData gfx, Color tint, Vector2 offset)
        {
            if (!isCollected)
            {
                base.Render(gfx, Color.White, offset);
            }
            else
            {
                if (collectedTime > 0.0f)
                {
                    string text = "COIN!";
                    Vector2 size = font.MeasureString(text);
                    // Centres the label on Pos.X + 16 and puts its bottom at Pos.Y, both shifted
                    // by offset. For example, a 40-wide label at Pos.X 100 starts at X 96.
                    size.X = ((size.X * -0.5f) + Pos.X + 16) + offset.X;
                    size.Y = (Pos.Y - size.Y) + offset.Y;
                    gfx.CurrentSprites.Batch.DrawString(font, text, size, Color.Yellow);
                }
            }
        }
    }
}
