using Dortatra.Assets;
using Dortatra.Engine;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Dortatra.Misc
{
    public class Spr
    {
        /// <summary>
        /// Sprite drawing helpers over the current SpriteBatch; the caller must have begun the
        /// batch.
        /// </summary>
        public static void Do(GfxData gfx, Texture2D tex, int x, int y)
        {
            gfx.CurrentSprites.Batch.Draw(tex,
                new Vector2(x, y),
                Color.White);
        }

        public static void Do(GfxData gfx, Texture2D tex, int x, int y, Color color)
        {
            gfx.CurrentSprites.Batch.Draw(tex,
                new Vector2(x, y),
                color);
        }

        public static void Do(GfxData gfx, Texture2D tex, int x, int y, Color color, int w, int h)
        {
            gfx.CurrentSprites.Batch.Draw(tex,
                new Rectangle(x, y, w, h),
                color);
        }

        /// <summary>
        /// Draw texture at given position, as a sprite handled from the center, with no rotation.
        /// Also known as "Centered".
        /// </summary>
        /// <param name="gfx"></param>
        /// <param name="tex"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="color"></param>
        public static void DoC(GfxData gfx, Texture2D tex, int x, int y, Color color)
        {
            gfx.CurrentSprites.Batch.Draw(tex,
                new Vector2(x - tex.Width/2, y - tex.Height/2),
                color);
        }

        /// <summary>
        /// Draw texture at given position, flipped horizontally.
        /// Also known as "Flipped"
        /// </summary>
        /// <param name="gfx"></param>
        /// <param name="tex"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="color"></param>
        public static void DoF(GfxData gfx, Texture2D tex, int x, int y, Color color)
        {
            // Flipping does not move the origin, so the image still occupies x to x + Width.
            gfx.CurrentSprites.Batch.Draw(tex, new Vector2(x, y), 
                null, color, 0, new Vector2(0, 0), 1, SpriteEffects.FlipHorizontally, 1);
        }

        /// <summary>
        /// Draw a texture at given position, rotated about its center    
        /// </summary>
        public static void Do(GfxData gfx, Texture2D tex, int x, int y, Color color, float rot)
        {
            // Rotation about the centre with a centre origin, so the unrotated image covers
            // exactly x, y to x + Width, y + Height.
            gfx.CurrentSprites.Batch.Draw(tex, new Vector2(x + tex.Width/2, y + tex.Height/2), 
                null, color, rot, new Vector2(tex.Width/2, tex.Height/2), 1, SpriteEffects.None, 1);
        }

        public static void Do(GfxData gfx, Texture2D tex, int x, int y, int w, int h, Color color)
        {
            gfx.CurrentSprites.Batch.Draw(
                tex,
                new Rectangle(x, y, w, h),
                color);
        }
    }
}
