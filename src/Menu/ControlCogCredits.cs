/*
 * Cog control that moves to another menu when activated; it passes every argument straight to
 * ControlCogToMenu and adds no behaviour of its own.
 */
using Dortatra.Engine;
using Dortatra.Assets;
using Dortatra.Misc;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Dortatra.Menu
{
    public class ControlCogCredits : ControlCogToMenu
    {

        public ControlCogCredits(
            Collection assets, string name, string texName, int x, int y, 
            string toMenu, int w, string text, bool isIconLeft, bool isForwards)
            : base(assets, name, texName, x, y, toMenu, w, text, isIconLeft, isForwards)
        {
        }


    }
}
