/*
 * The navigation check lives in UpdateOpenActive, so ControlBase.Update runs it only while the
 * control is OpenActive; the constructor takes toMenu before the width, unlike ControlCog.
 */
using Dortatra.Engine;
using Dortatra.Assets;

namespace Dortatra.Menu
{
    /// <summary>
    /// Display a cog with text, and navigate to another menu when selected.
    /// </summary>
    public class ControlCogToMenu : ControlCog
    {
        #region Attributes

        string toMenu;
        bool isForwards;

        #endregion

        #region Methods

        public ControlCogToMenu(
            Collection assets, string name, string texName, int x, int y, string toMenu, 
            int w, string text, bool isIconLeft, bool isForwards)
            :base(assets, name, texName, x, y, w, text, isIconLeft)
        {
            this.toMenu = toMenu;
            this.isForwards = isForwards;
        }

        public override void UpdateOpenActive(UpdateData update, bool isInputable)
        {
            base.UpdateOpenActive(update, isInputable);

            // Needs both selection and an A press on this Update; a target named dummy opens
            // nothing, and any other name goes to DialogMngr.OpenMenu with the direction flag.
            if (IsSelected && update.Input.Main.IsPressed(InputPad.Inputs.A))
            {
                // Select
                if (toMenu != "dummy")
                {
                    // We should do a state transition
                    ParentDialog.DialogMngr.OpenMenu(toMenu, isForwards);
                }
            }
        }

        #endregion
    }
}
