/*
 * Passes every constructor argument unchanged to ControlCog and adds no members, so it behaves
 * exactly as a ControlCog.
 */
using Microsoft.Xna.Framework;
using Dortatra.Assets;
using Dortatra.Engine;
using Microsoft.Xna.Framework.Graphics;
using Dortatra.GameStates.PlayingGame;

namespace Dortatra.Menu
{
    public class ControlCogCheat : ControlCog
    {
        public ControlCogCheat(Collection assets, string name, string texName, int x, int y, int w, string text, bool isIconLeft)
            : base(assets, name, texName, x, y, w, text, isIconLeft)
        {
        }
    }
}
