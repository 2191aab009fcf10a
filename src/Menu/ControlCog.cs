/*
 * Menu control drawn as a rotating cog holding its icon, attached at the left or right end of a
 * text frame of a given width. The constructor turns the given x and y into cog and icon
 * positions, Update spins the cog while the dialog pointer is on it, and Render layers cog, frame,
 * icon and text in that order.
 */
using Dortatra.Engine;
using Dortatra.Assets;
using Dortatra.Misc;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Dortatra.Menu
{
    public class ControlCog : ControlIcon
    {
        #region Attributes

        public bool IsIconLeft;

        int width;
        protected string text;
        Point textPosition;
        Point cogPosition;
        Texture2D cogTex;
        float rotation = 0f;

        #endregion

        #region Methods

        public ControlCog(
            Collection assets, string name, string texName, int x, int y, int w, 
            string text, bool isIconLeft)
            : base(assets, name, texName, x, y)
        {
            this.IsIconLeft = isIconLeft;
            this.text = text;
            this.width = w;
            // The text keeps the original x and y; the cog and icon positions are derived from
            // them below.
            this.textPosition = new Point(x, y);

            cogTex = assets.Tex("menu/cog_48");
            if (isIconLeft)
            {
                this.Position.X -= w/2;
            }
            else
            {
                // The cog sits at one end of a strip w wide centred on x: with x 400, w 300 and a
                // 48-pixel cog, the left case gives 250 and the right case 400 + 150 - 48 = 502.
                this.Position.X += w/2 - cogTex.Width;
            }
            cogPosition = Position;
            // The icon is inset 8 pixels right and down from the cog's corner.
            Position.X += 8;
            Position.Y += 8;
        }

        public override void Update(UpdateData update, bool isInputable)
        {
            if (this.hasPointer)
            {
                // Adds 0.04 radians per Update while pointed at; Spr.Do turns the cog about its
                // centre.
                rotation += 0.04f;
            }
            base.Update(update, isInputable);
        }

        public override void Render(GfxData gfx)
        {
            // Render cog            
            Spr.Do(gfx, cogTex, cogPosition.X, cogPosition.Y, 
                IsSelected ? Color.White : Color.Gray, rotation);

            // Render frame
            Color tint = new Color(255, 255, 255, IsSelected ? 255 : 128);
            if (IsIconLeft)
            {
                Spr.Do(gfx, assets.Tex("menu/cogtext_48_l"), cogPosition.X, cogPosition.Y, tint);
                // Left-icon layout: the left piece starts at the cog, the right piece at
                // cogPosition.X + width - 96, and the middle piece is stretched over width - 144
                // pixels from cogPosition.X + 48; with the cog at 250 and width 300, the middle
                // covers 298 to 454 and the right piece starts at 454.
                Spr.Do(gfx, assets.Tex("menu/cogtext_48_r"), cogPosition.X + width - 96, cogPosition.Y, tint);
                gfx.CurrentSprites.Batch.Draw(assets.Tex("menu/cogtext_48_m"),
                    new Rectangle(cogPosition.X + 48, cogPosition.Y, width - 144, 48),
                    tint);
            }
            else
            {
                // Right-icon layout mirrors this with horizontally flipped pieces placed leftward
                // from the cog; with the cog at 502 and width 300 the far piece starts at 298 and
                // the middle covers 346 to 502.
                Spr.DoF(gfx, assets.Tex("menu/cogtext_48_l"), cogPosition.X, cogPosition.Y, tint);
                Spr.DoF(gfx, assets.Tex("menu/cogtext_48_r"), cogPosition.X - width + 96, cogPosition.Y, tint);
                gfx.CurrentSprites.Batch.Draw(assets.Tex("menu/cogtext_48_m"),
                    new Rectangle(cogPosition.X - width + 144, cogPosition.Y, width - 144, 48),
                    tint);
            }            

            // The icon is drawn over the cog and frame, and the text goes on last.
            base.Render(gfx);

            // Render text
            SpriteFont sf = assets.Font("debug");
            Txt.DoC(gfx, ParentDialog.DialogMngr.TextWindow, sf, 
                text, 
                textPosition.X, textPosition.Y + 11,
                width, IsSelected ? Color.White : Color.Black);           
        }

        #endregion
    }
}
