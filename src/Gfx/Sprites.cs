using System.Diagnostics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Dortatra.Engine;





namespace Dortatra.Gfx
{
	//SPRITE BATCH WRAPPER
	//====================
	public class Sprites
	{
		public SpriteBatch Batch;
		GfxData gfx;
		int refCount = 0;
		
		public Sprites(GfxData gfx) {
			this.gfx = gfx;
			Batch = new SpriteBatch(gfx.Dev);
		}
		
		
		public void Use(bool use)
		{
			if(use) {
				if(refCount==0) {
					#if DEBUG
						System.Diagnostics.Debug.Assert(gfx.CurrentSprites==null);
					#endif
						
					gfx.CurrentSprites = this;
					Batch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
				} else {
					#if DEBUG
						System.Diagnostics.Debug.Assert(gfx.CurrentSprites==this);
					#endif
				}
				
				refCount++;
			} else {
				#if DEBUG
					System.Diagnostics.Debug.Assert(refCount>0);
				#endif
					
				refCount--;
					
				#if DEBUG
					System.Diagnostics.Debug.Assert(gfx.CurrentSprites==this);
				#endif
					
				if(refCount==0) {
					gfx.CurrentSprites = null;
					Batch.End();
				}
			}
		}
		
	
	
		public void DrawScaled(Texture2D tex, int x, int y, int scale, Color color) {
			Batch.Draw(tex, new Rectangle(x,y, tex.Width*scale, tex.Height*scale), color);
		}
	
	
	
	}
	
	
	
}
