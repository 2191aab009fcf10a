using Dortatra.Engine;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Dortatra.Assets;
using System;

namespace Dortatra.Debug.Utils
{
    public class Draw
    {
        public Matrix viewMatrix;

        Collection assets;
        int stringMax;
        string[] strings;
        int stringCount;
        SpriteFont font;

        public Draw(GfxData gfx, Collection assets)
        {
            this.assets = assets;

            this.font = assets.Font("dgb_12_fixed");
            stringMax = 100;
            stringCount = 0;
            strings = new string[stringMax];
        }

        public void String(string text)
        {
            // Room for stringMax (100) lines between renders, since stringCount indexes the array
            // directly.
            strings[stringCount] = text;
            ++stringCount;
        }

        public void Update(UpdateData update)
        {
        }

        public void Render(GfxData gfx)
        {
            if (stringCount > 0)
            {
                gfx.CurrentTarget.Sprites.Use(true);
                Vector2 pos = new Vector2(200, 20);
                for (int i = 0; i < stringCount; ++i)
                {
                    gfx.CurrentSprites.Batch.DrawString(font, strings[i], pos, Color.White);
                    pos.Y += 15;
                }

                stringCount = 0;
                gfx.CurrentTarget.Sprites.Use(false);
            }
        }
    }
}
