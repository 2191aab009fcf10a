/*
 * Turns one update's keyboard and main-pad state into a direction per axis and a jump flag; each
 * axis ends at -1, 0 or 1, and opposite inputs held together cancel to 0.
 */
using Dortatra.Engine;
using Microsoft.Xna.Framework.Input;

namespace Dortatra.Data
{
	public class UserInput
	{
		public int LeftRight = 0;
		public int UpDown = 0;
		public bool HasJumped = false;

		public UserInput(UpdateData update)
		{
			InputKeys keys = update.Input.Keys;
			InputPad pad = update.Input.Main;

			if (keys.IsDown(Keys.Left) || pad.ThumbSticks.Left.X < -0.5f)
			{
				this.LeftRight--;
			}
			if (keys.IsDown(Keys.Right) || pad.ThumbSticks.Left.X > 0.5f)
			{
				this.LeftRight++;
			}

			// Up lowers UpDown, and the stick's Y needs only half the push that X does.
			if (keys.IsDown(Keys.Up) || pad.ThumbSticks.Left.Y > 0.25f)
			{
				UpDown--;
			}

			if (keys.IsDown(Keys.Down) || pad.ThumbSticks.Left.Y < -0.25f)
			{
				UpDown++;
			}

			if (keys.IsDown(Keys.Space) || pad.IsDown(InputPad.Inputs.A))
			{
				HasJumped = true;
			}
		}
	}
}
