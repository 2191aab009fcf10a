/*
 * An icon control that asks the dialog manager to open the named menu in the given direction when
 * it is selected and pad A is pressed while it is open and active; the name "dummy" opens nothing.
 */
using Microsoft.Xna.Framework;
using Dortatra.Engine;
using Dortatra.Assets;

namespace Dortatra.Menu
{
	public class ControlIconToMenu : ControlIcon
	{
		string toMenu;
		bool isForwards;
		
		
		
		
		public ControlIconToMenu (Collection assets, string name, string texName, int x, int y, string toMenu, bool isForwards) : base(assets, name, texName, x, y) {
			this.toMenu = toMenu;
			this.isForwards = isForwards;
		}
		
		
		
		
		public override void UpdateOpenActive (UpdateData update, bool isInputable)
		{
			base.UpdateOpenActive (update, isInputable);
			
			if(IsSelected && update.Input.Main.IsPressed(InputPad.Inputs.A)) {
				if(toMenu!="dummy") {
					ParentDialog.DialogMngr.OpenMenu(toMenu, isForwards);
				}
			}
			
		}
		
	}
}
