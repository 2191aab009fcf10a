/*
 * Takes a mouse snapshot on each Update and derives the position, the movement since the last
 * call, the wheel steps and whether the pointer lies inside the given screen size.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace Dortatra.Engine
{
	public class InputMouse
	{
		public enum Buttons
		{
			Left, Middle, Right
		}

		public bool IsOnscreen;
		public Vector2 Xy;
		public Vector2 Delta;
		public int WheelDelta;

		MouseState newState;
		MouseState oldState;

		public bool IsButtonDown(Buttons button)
		{
			return
				(button == Buttons.Left) ? (newState.LeftButton == ButtonState.Pressed) :
				((button == Buttons.Middle) ? (newState.MiddleButton == ButtonState.Pressed) :
				((button == Buttons.Right) ? (newState.RightButton == ButtonState.Pressed) : false));
		}

		public InputMouse()
		{
			// The first Update moves this into oldState, so it reports no startup movement.
			newState = Mouse.GetState();
		}

		public void Update(Vector2 screenSize)
		{
			oldState = newState;
			newState = Mouse.GetState();
			Xy = new Vector2(newState.X, newState.Y);
			// Old minus new, so moving 5 pixels right gives Delta.X = -5.
			Delta = new Vector2(oldState.X - newState.X, oldState.Y - newState.Y);
			IsOnscreen = newState.X >= 0 && newState.X < screenSize.X && newState.Y >= 0 && newState.Y < screenSize.Y;
			// Integer division, so a change of 240 gives 2 and any change smaller than 120 in
			// either direction gives 0.
			WheelDelta = (newState.ScrollWheelValue - oldState.ScrollWheelValue) / 120;
		}
	}
}
