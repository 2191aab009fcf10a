/*
 * Carries the graphics device, its presentation parameters and the content manager to drawing
 * code, along with target, sprite and debug-draw references. The constructor sets only the first
 * three and leaves the rest null until they are assigned.
 */
using Dortatra.Assets;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Dortatra.Debug.Utils;
using Dortatra.Gfx;

namespace Dortatra.Engine
{
    public class GfxData
    {
        public GraphicsDevice Dev;
        public PresentationParameters Pp;
        public ContentManager Content;
        public Draw DebugDraw;

        public Target MainTarget;
        public Target CurrentTarget;
        public Sprites CurrentSprites;

        public enum Passes
        {
            Early,
            Main,
            Late
        };

        public GfxData(GraphicsDevice device, ContentManager content)
        {
            Dev = device;
            Pp = device.PresentationParameters;
            Content = content;
        }
    }
}
