using Dortatra.Engine;
using Dortatra.Assets;
using Dortatra.Misc;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Dortatra.Menu
{
    /// <summary>
    /// Allows the configuration of extra details boxes in an option menu.
    /// </summary>
    public class DialogExtraDetails : DialogBase
    {
        #region Attributes

        Collection assets;
        ControlIconExtraDetails currentlyShowing;
        ControlIconExtraDetails nextToShow;

        #endregion

        #region Methods

        /// <summary>
        /// A dialog whose icon controls can each show an extra details box, with only one box shown
        /// at a time.
        /// </summary>
        public DialogExtraDetails(
            Dortatra.Assets.Collection assets, DialogMngr dialogMngr, string name, DialogPointer dialogPointer)
            : base(dialogMngr, name, dialogPointer)
        {
            this.assets = assets;
        }

        /// <summary>
        /// Selects the control with the given name. Also updates the extra details box.
        /// </summary>
        /// <param name="name"></param>
        public override void SetSelected(string name)
        {
            // Selecting a control that is not a ControlIconExtraDetails queues hiding the current
            // box without showing a new one.
            ControlIconExtraDetails cied = this.Control(name) as ControlIconExtraDetails;
            if (cied != null)
            {
                nextToShow = cied;
            }
            else
            {
                nextToShow = null;
            }

            base.SetSelected(name);
        }

        public override void Update(UpdateData update)
        {
            // Deal with extra details
            if (currentlyShowing != nextToShow)
            {
                // When nothing has been shown yet, nextToShow cannot be null here because the two
                // values differ.
                if (currentlyShowing == null)
                {
                    // This is the first time, so display the box
                    currentlyShowing = nextToShow;
                    // The first box opens immediately, with no closing step beforehand.
                    currentlyShowing.ShowExtraDetails(true);
                }
                else
                {
                    // We've already shown a box
                    if (currentlyShowing.ExtraDetailsState == ControlIconExtraDetails.ExtraDetailsStates.Shown)
                    {
                        // The currently shown box is either opening or open, close it
                        currentlyShowing.ShowExtraDetails(false);
                    }
                    // Checked again in the same frame, so a box that hides instantly lets the next
                    // one open without waiting a frame.
                    if (currentlyShowing.ExtraDetailsState == ControlIconExtraDetails.ExtraDetailsStates.Hidden)
                    {
                        // The currently shown is closed, open the next box if there is one
                        if (nextToShow != null)
                        {
                            nextToShow.ShowExtraDetails(true);
                        }
                        // currentlyShowing only moves to the new box once the old one is fully
                        // hidden, which keeps boxes from overlapping.
                        currentlyShowing = nextToShow;
                    }
                }
            }

            // Now update the rest of the dialog
            base.Update(update);
        }

        public override void Render(GfxData gfx)
        {
            // Render extra details box
            if (currentlyShowing != null)
            {
                // The box is drawn before the controls, so the controls sit above it.
                currentlyShowing.RenderExtraDetails(gfx);
            }

            base.Render(gfx);
        }

        #endregion

    }
}
