using Microsoft.Xna.Framework;
using Dortatra.Assets;
using Dortatra.Engine;
using Dortatra.Misc;

namespace Dortatra.Menu
{
    /// <summary>
    /// Marks the control that a dialog's selection points to, and draws a plain highlight under it.
    /// </summary>
    public class DialogPointer
    {
        Collection assets;
        ControlBase control;

        public DialogPointer(Collection assets)
        {
            this.assets = assets;
        }

        public void PointTo(ControlBase control)
        {
            this.control = control;
            control.SetHasDialogPointer(true);
        }

        public void LeaveControl()
        {
            if (control != null)
            {
                control.SetHasDialogPointer(false);
                control = null;
            }
        }

        public void Update(UpdateData update)
        {
        }

        public void Render(GfxData gfx)
        {
            ControlIcon icon = control as ControlIcon;
            if (icon != null)
            {
                // Icons sit 8 pixels inside their 48-pixel cog.
                Spr.Do(gfx, assets.Tex("debug_white"), icon.Position.X - 8, icon.Position.Y - 8, 48, 48, Color.Yellow);
            }
        }
    }
}
