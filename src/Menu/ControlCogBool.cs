/*
 * Cog control whose label carries an on or off mark that the player toggles while it is selected
 * and open; the label is rebuilt from the unchanged original text on each Update.
 */
using Dortatra.Engine;
using Dortatra.Assets;

namespace Dortatra.Menu
{
    /// <summary>
    /// ControlCog with toggle-able text indicating whether the associated option is on or not.
    /// </summary>
    public class ControlCogBool : ControlCog
    {
        #region Attributes

        string originalText;
        string optionName;
        bool isOn;

        #endregion

        #region Methods

        public ControlCogBool(
            Collection assets, string name, string texName, int x, int y, int w, 
            string text, bool isIconLeft, string optionName, bool isOn)
            : base(assets, name, texName, x, y, w, text, isIconLeft)
        {
            originalText = text;
            this.optionName = optionName;
            this.isOn = isOn;
        }

        public override void Update(UpdateData update, bool isInputable)
        {
            base.Update(update, isInputable);

            // Check for change to option
            if (this.State == States.OpenActive && this.IsSelected)
            {
                // A, Left or Right each flip the value; base.Update has already run navigation,
                // and because selection changes are deferred, a Left or Right press on a linked
                // side both toggles here and moves the selection.
                if (update.Input.Main.IsPressed(InputPad.Inputs.A) ||
                     update.Input.Main.IsPressed(InputPad.Inputs.Left) ||
                     update.Input.Main.IsPressed(InputPad.Inputs.Right))
                {
                    isOn = !isOn;
                }
            }

            // Update text.
            if (this.State != States.Closed)
            {
                // Built from originalText every time so the mark is replaced rather than appended
                // again; skipped once the control is Closed.
                text = originalText + (isOn ? " {i:icon/tick}" : " {i:icon/cross}");
            }
        }

        #endregion
    }
}
