using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Dortatra.Engine;
using Dortatra.Data;
using Dortatra.Misc;
using Dortatra.Ent;

namespace Dortatra.Ent
{
    /// <summary>
    /// A positioned entity, drawn either as a whole texture or as one 32x32 tile from an atlas that
    /// is 8 tiles wide.
    /// </summary>
    public class Base
    {
        #region Attributes

        public Vector2 Pos = Vector2.Zero;
        public Vector2 Handle = Vector2.Zero;
        protected Texture2D Texture = null;
        /// <summary>
        /// A value of -1 means the whole texture is drawn rather than a tile.
        /// </summary>
        protected int tileIdx = -1;

        #endregion

        #region Methods

        public Base(Vector2 pos)
        {
            this.Pos = pos;
        }

        public Base(Vector2 pos, Vector2 handle, Texture2D texture) 
        {
            this.Pos = pos;
            this.Handle = handle;
            this.Texture = texture;
        }

        /// <summary>
        /// For when we're using tiles
        /// </summary>
        public Base(Vector2 pos, Texture2D texture, int tileIdx)
        {
            this.Pos = pos;
            this.Handle = Vector2.Zero;
            this.Texture = texture;
            this.tileIdx = tileIdx;
        }

        public virtual void Reset()
        {

        }

        public virtual void Render(GfxData gfx, Color tint, Vector2 offset)
        {
            if (this.Texture != null)
            {
                SpriteBatch sb = gfx.CurrentSprites.Batch;
                // Position and offset are truncated to int separately, so fractional parts can
                // drop a pixel.
                Rectangle r = new Rectangle(
                    (int)(Pos.X - Handle.X) + (int)offset.X,
                    (int)(Pos.Y - Handle.Y) + (int)offset.Y,
                    this.Texture.Width,
                    this.Texture.Height);
                if (this.tileIdx == -1)
                {
                    sb.Draw(Texture, r, tint);
                }
                else
                {
                    // Draw a particular rect of the texture
                    Rectangle source =
                        new Rectangle((tileIdx % 8) * 32, (tileIdx/8) * 32, 32, 32);
                    r.Width = 32;
                    r.Height = 32;
                    sb.Draw(Texture, r, source, tint);
                }
            }
        }

        /// <returns> 
        /// True if entity should stick around, false if it should be removed from level
        /// </returns>
        public virtual bool Update(UpdateData update)
        {
            // Returning false asks the owner to remove the entity.
            return true;
        }

        /// <summary>
        /// Return true if a is within delta of b
        /// </summary>        
        public bool IsCloseTo(Base a, Base b, float delta)
        {
            Vector2 v = a.Pos;
            v.X -= b.Pos.X;
            v.Y -= b.Pos.Y;
            float f = v.LengthSquared();
            // Compares squared distances to avoid a square root; the comparison is strict, so
            // exactly delta away is not close.
            return f < delta * delta;
        }

        /// <summary>
        /// Return true if a is within delta of b
        /// </summary>        
        public bool IsCloseTo(Base a, Vector2 b, float delta)
        {
            Vector2 v = a.Pos;
            v.X -= b.X;
            v.Y -= b.Y;
            float f = v.LengthSquared();
            return f < delta * delta;
        }

        /// <summary>
        /// Return true if a is within delta of b
        /// </summary>        
        public bool IsCloseTo(Vector2 a, Vector2 b, float delta)
        {                
            a.X -= b.X;
            a.Y -= b.Y;
            float f = a.LengthSquared();
            return f < delta * delta;
        }

        #endregion
    }
}
