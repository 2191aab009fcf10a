/*
 * Menu control that draws a named texture at a fixed point, grey when unselected, and plays a
 * brief grow-and-shrink pulse each time it becomes selected.
 */
using Dortatra.Engine;
using Dortatra.Assets;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace Dortatra.Menu
{
    public class ControlIcon : ControlBase
    {
        #region attributes

        public Point Position;

        string texName;
        int selectedCount;
        int selectedMax;

        #endregion

        #region Methods

        public ControlIcon(Collection assets, string name, string texName, int x, int y)
            :base(assets, name)
        {
            this.texName = texName;
            this.Position = new Point(x, y);

            // Setting up select animation
            selectedCount = 0;
            // selectedCount climbs by one per selected Update and stops at selectedMax;
            // deselecting resets it to 0, so each new selection replays the pulse.
            selectedMax = 16;
        }

        public override void Update(UpdateData update, bool isInputable)
        {
            base.Update(update, isInputable);

            // Update select animation
            if (IsSelected)
            {
                ++selectedCount;
                if (selectedCount > selectedMax) selectedCount = selectedMax;
            }
            else
            {
                selectedCount = 0;
            }
        }

        public override void Render(GfxData gfx)
        {
            base.Render(gfx);

            Texture2D tex = assets.Tex(texName);

            // Render icon
            int a = selectedCount;
            // Maps the count to a triangle: 0 to 7 stay as they are, 8 peaks at 8, then 9 gives 7
            // down to 16 giving 0, so the rectangle grows by up to 8 pixels per side and settles
            // back at the texture's size.
            if (a >= selectedMax/2) a = selectedMax - a;
            Rectangle destRect = 
                new Rectangle(Position.X - a, Position.Y - a, tex.Width + a*2, tex.Height + a*2);
            gfx.CurrentSprites.Batch.Draw(tex, destRect, 
                IsSelected ? Color.White : Color.Gray);
        }

        #endregion
    }
}
