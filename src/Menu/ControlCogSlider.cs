/*
 * A menu cog control holding a number that the pad changes in steps, wrapping at either end; the
 * number is shown by formatting the control's text with it.
 */
using System;
using Microsoft.Xna.Framework;
using Dortatra.Engine;
using Dortatra.Assets;

namespace Dortatra.Menu
{
	public class ControlCogSlider : ControlCog
	{
		string originalText;
		string optionName;
		int min, max, step;
		int val;

		
		
		
		
		public ControlCogSlider(Collection assets, string name, string texName, int x, int y, int w, string text, bool isIconLeft, string optionName, int min, int max, int step, int val)
			: base(assets, name, texName, x, y, w, text, isIconLeft)
		{
			originalText = text;
			this.optionName = optionName;
			this.min = min;
			this.max = max;
			this.step = step;
			this.val = val;
		}
		
		
		
		
		public override void Update (UpdateData update, bool isInputable)
		{
			base.Update (update, isInputable);
			
			if(this.State==States.OpenActive && this.IsSelected) {
				if(update.Input.Main.IsPressed(InputPad.Inputs.A) || update.Input.Main.IsPressed(InputPad.Inputs.Right)) {
					val += step;
					// With min 0, max 10 and step 5, stepping up from 10 wraps to 0, and stepping
					// down from 0 wraps to 10.
					if(val>max) val = min;
				} else if(update.Input.Main.IsPressed(InputPad.Inputs.Left)) {
					val -= step;
					if(val<min) val = max;
				}
			}
			
			
			// Runs on every update, and originalText is a format string, so "Volume {0}" shows
			// "Volume 5".
			this.text = String.Format(originalText, val);
		}
			
	}
}
