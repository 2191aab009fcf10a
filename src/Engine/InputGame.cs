/*
 * Declares button and modifier enums and holds a modifier plus move and turn vectors; the
 * constructor and Update change nothing, so every field keeps its default until set from outside.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace Dortatra.Engine
{
    public class InputGame
    {
        public enum Buttons
        {
            Up,
            Down,
            Left,
            Right,
            Next,
            Back,
        }

        public enum Modifiers
        {
            None,
            Shift,
            Ctrl,
            Alt
        }

        public Modifiers Modifier;

        public Vector2 Move;
        public Vector2 Turn;

        public InputGame()
        {
        }

        public void Update(UpdateData update)
        {
        }




    }
}
