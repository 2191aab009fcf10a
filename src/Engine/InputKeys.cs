/*
 * Compares this frame's keyboard snapshot with the previous one to tell newly pressed, newly
 * released and held keys apart. Update must run once per frame before any query: it moves the old
 * snapshot aside, reads a new one and sets Modifier.
 */
using Microsoft.Xna.Framework.Input;

namespace Dortatra.Engine
{
    public class InputKeys
    {
        public enum Modifiers
        {
            None, Shift, Ctrl, Alt
        }

        public Modifiers Modifier;

        KeyboardState newState;
        KeyboardState oldState;

        public bool IsPressed(Keys key)
        {
            // True only on the frame the key goes down; while the key stays held, later frames
            // return false.
            return (newState.IsKeyDown(key) && (!oldState.IsKeyDown(key)));
        }

        public bool IsReleased(Keys key)
        {
            return ((!newState.IsKeyDown(key)) && (oldState.IsKeyDown(key)));
        }

        public bool IsDown(Keys key)
        {
            return newState.IsKeyDown(key);
        }

        public InputKeys()
        {
            // Starts with the current state so keys already held at startup do not register as
            // pressed: the first Update moves it into oldState.
            newState = Keyboard.GetState();
        }

        public void Update()
        {
            oldState = newState;
            newState = Keyboard.GetState();

            // set modifier
            if (IsDown(Keys.LeftShift) || IsDown(Keys.RightShift))
            {
                // Modifiers are checked in the order Shift, Ctrl, Alt, and only the first one held
                // counts, so Shift+Ctrl reports Shift.
                Modifier = Modifiers.Shift;
            }
            else if (IsDown(Keys.LeftControl) || IsDown(Keys.RightControl))
            {
                Modifier = Modifiers.Ctrl;
            }
            else if (IsDown(Keys.LeftAlt) || IsDown(Keys.RightAlt))
            {
                Modifier = Modifiers.Alt;
            }
            else
            {
                Modifier = Modifiers.None;
            }
        }
    }
}
