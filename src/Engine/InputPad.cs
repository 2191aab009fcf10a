using System.Linq;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework;

namespace Dortatra.Engine
{
    /// <summary>
    /// Merges one gamepad and the keyboard into a single button state with edge detection between
    /// ticks.
    /// </summary>
    public class InputPad
    {
        public enum Inputs
        {
            A,          // Select.  Z key, pad 'A'
            B,          // Cancel.  X key, pad 'B'
            X,
            Y,
            Back,       // Exit.  Escape key, pad 'Back'
            Start,      //        Enter key, pad 'Start'
            Up,
            Down,
            Left,
            Right,
            LeftShoulder,
            RightShoulder,
            LeftStick,
            RightStick,
            Count
        }

        /// <summary>
        /// Indexed by Inputs; Count sizes the arrays, so new inputs must go before Count.
        /// </summary>
        private bool[] current = new bool[(int)Inputs.Count];
        private bool[] old = new bool[(int)Inputs.Count];

        public PlayerIndex Idx;
        public GamePadThumbSticks ThumbSticks;

        public InputPad(PlayerIndex playerIdx)
        {
            this.Idx = playerIdx;
        }

        /// <summary>
        /// Returns true when the key goes from up to down this tick.
        /// false otherwise.
        /// </summary>
        public bool IsPressed(Inputs buttons)
        {
            // Return true if pressed this frame
            return (current[(int)buttons] && old[(int)buttons] == false);
        }

        /// <summary>
        /// Return true when the key goes from down to up this tick.
        /// false otherwise.
        /// </summary>
        public bool IsReleased(Inputs buttons)
        {
            return (current[(int)buttons] == false && old[(int)buttons] == true);
        }

        /// <summary>
        /// Return true when the key is currently down, regardless
        /// of how long it has been down.
        /// false otherwise.
        /// </summary>
        public bool IsDown(Inputs buttons)
        {
            return current[(int)buttons];
        }

        /// <summary>
        /// Read the input from the inputstates
        /// </summary>
        public void Update()
        {
            // The previous tick's state is copied before reading new state, so IsPressed and
            // IsReleased compare consecutive Update calls; calling Update twice in one tick loses
            // edges.
            for (int i = 0; i < (int)Inputs.Count; i++)
            {
                old[i] = current[i];
            }

            GamePadState gamepad = GamePad.GetState(Idx);
            KeyboardState keyboard = Keyboard.GetState();

            // Each input is down if either the pad button or its keyboard key is down.
            current[(int)Inputs.A] = (gamepad.Buttons.A == ButtonState.Pressed) || keyboard.IsKeyDown(Keys.Z);
            current[(int)Inputs.B] = (gamepad.Buttons.B == ButtonState.Pressed) || keyboard.IsKeyDown(Keys.X);
            current[(int)Inputs.X] = (gamepad.Buttons.X == ButtonState.Pressed) || keyboard.IsKeyDown(Keys.A);
            current[(int)Inputs.Y] = (gamepad.Buttons.Y == ButtonState.Pressed) || keyboard.IsKeyDown(Keys.Q);

            current[(int)Inputs.Back] = (gamepad.Buttons.Back == ButtonState.Pressed) || keyboard.IsKeyDown(Keys.Escape);
            current[(int)Inputs.Start] = (gamepad.Buttons.Start == ButtonState.Pressed) || keyboard.IsKeyDown(Keys.Enter);
            current[(int)Inputs.Up] = (gamepad.DPad.Up == ButtonState.Pressed) || keyboard.IsKeyDown(Keys.Up);
            current[(int)Inputs.Down] = (gamepad.DPad.Down == ButtonState.Pressed) || keyboard.IsKeyDown(Keys.Down);
            current[(int)Inputs.Left] = (gamepad.DPad.Left == ButtonState.Pressed) || keyboard.IsKeyDown(Keys.Left);
            current[(int)Inputs.Right] = (gamepad.DPad.Right == ButtonState.Pressed) || keyboard.IsKeyDown(Keys.Right);

            current[(int)Inputs.LeftShoulder] = (gamepad.Buttons.LeftShoulder == ButtonState.Pressed) || keyboard.IsKeyDown(Keys.OemOpenBrackets);
            current[(int)Inputs.RightShoulder] = (gamepad.Buttons.RightShoulder == ButtonState.Pressed) || keyboard.IsKeyDown(Keys.OemCloseBrackets);

            current[(int)Inputs.LeftStick] = (gamepad.Buttons.LeftStick == ButtonState.Pressed) || keyboard.IsKeyDown(Keys.Subtract);
            current[(int)Inputs.RightStick] = (gamepad.Buttons.RightStick == ButtonState.Pressed) || keyboard.IsKeyDown(Keys.Add);

            // Stick positions come only from the pad; the keyboard has no analogue equivalent
            // here.
            this.ThumbSticks = gamepad.ThumbSticks;
        }




    }
}
