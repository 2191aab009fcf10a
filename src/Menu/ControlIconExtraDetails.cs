/*
 * Pairs an icon with a details text and a Hidden/Shown flag. ShowExtraDetails sets the flag, and
 * RenderExtraDetails draws a box and the centred text only while the flag is Shown.
 */
using Microsoft.Xna.Framework;
using Dortatra.Assets;
using Dortatra.Engine;
using Dortatra.Misc;

namespace Dortatra.Menu
{
    /// <summary>
    /// An icon with a details text that its dialog shows in a box below it while it is selected.
    /// </summary>
    public class ControlIconExtraDetails : ControlIcon
    {
        public enum ExtraDetailsStates { Hidden, Shown }

        public ExtraDetailsStates ExtraDetailsState = ExtraDetailsStates.Hidden;

        string details;

        public ControlIconExtraDetails(Collection assets, string name, string texName, int x, int y, string details)
            : base(assets, name, texName, x, y)
        {
            this.details = details;
        }

        public void ShowExtraDetails(bool show)
        {
            ExtraDetailsState = show ? ExtraDetailsStates.Shown : ExtraDetailsStates.Hidden;
        }

        public void RenderExtraDetails(GfxData gfx)
        {
            if (ExtraDetailsState != ExtraDetailsStates.Shown)
            {
                return;
            }

            // The 300x100 box is centred on Position.X and starts 64 pixels below the icon. For an
            // icon at (540,280), the box spans x 390 to 690 and y 344 to 444.
            Rectangle box = new Rectangle(Position.X - 150, Position.Y + 64, 300, 100);
            Spr.Do(gfx, assets.Tex("debug_white"), box.X, box.Y, box.Width, box.Height, Color.DarkSlateGray);
            // The text is centred on the box, starts 10 pixels below its top and is given a width
            // of box.Width - 20, which is 280.
            Txt.DoC(gfx, ParentDialog.DialogMngr.TextWindow, assets.Font("debug"), details,
                box.Center.X, box.Y + 10, box.Width - 20, Color.White);
        }
    }
}
