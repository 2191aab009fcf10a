/*
 * Draws text centred on x, either straight into the current sprite batch or through a TextWindow
 * laid out in a box w wide and 200 high with centre justification.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Dortatra.Menu;
using Dortatra.Misc;

namespace Dortatra.Misc
{
	public class Txt
	{
		public  static void DoC(Engine.GfxData gfx, SpriteFont font, string text, int x, int y, int w, Color color) {
			var size = font.MeasureString(text);
			gfx.CurrentSprites.Batch.DrawString(font, text, new Vector2(x-((int)(size.X))/2,y), color);
		}
		
		
		public static void DoC(Engine.GfxData gfx, TextWindow textWindow, SpriteFont font, string text, int x, int y, int w, Color color) {
			textWindow.Set(text, font, new Rectangle(x-w/2,y,w,200), TextWindow.Justification.Centre );	
			textWindow.Render(gfx, color);
		}	
		
		
	}
}
