/*
 * Keeps a map code at a position, readable through Code.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Dortatra.Assets;
using Dortatra.Engine;
using Dortatra.GameStates.PlayingGame;

namespace Dortatra.Ent
{
    /// <summary>
    /// Marker Generic entity.  Does nothing and is not rendered.
    /// </summary>
    public class Marker_generic : Base
    {
        public string Code;

        /// <summary>
        /// The frame comes from the code's second character, so a code needs at least two
        /// characters; a second character of '3' gives 3 + 8 = 11.
        /// </summary>
        public Marker_generic(Collection assets, string code, Vector2 pos)
            : base(pos, assets.Tex("debug_tiles"), (code[1] - '0' + 8))
        {
            Code = code;
        }

        public override void Render(GfxData gfx, Color tint, Vector2 offset)
        {
        }
    }
}
