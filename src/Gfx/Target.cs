using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Dortatra.Engine;


namespace Dortatra.Gfx
{
	/// <summary>
	/// Render target paired with its own sprite batch and an optional depth buffer.
	/// </summary>
	public class Target
	{
		protected bool hasDepth;
		protected RenderTarget2D render;
		protected DepthStencilBuffer depth;
		protected DepthStencilBuffer oldDepth;
		protected GfxData gfx;
		public Sprites Sprites;
		
		
		/// <summary>
		/// GetTexture is only valid after rendering to the target has ended.
		/// </summary>
		public Texture2D Texture { get {return render.GetTexture();} }
		public Rectangle Rectangle = new Rectangle(0,0,0,0);
		public Vector2 Size = Vector2.Zero;
		
		
		protected Target(GfxData gfx, bool hasDepth) {
			this.gfx = gfx;
			this.hasDepth = hasDepth;
			this.Sprites = new Sprites(gfx);
		}
		
		
		
		
		public Target(GfxData gfx, int width, int height, bool hasDepth) {
			this.gfx = gfx;
			this.hasDepth = hasDepth;
			this.Sprites = new Sprites(gfx);
			
			Rectangle.Width = width;
			Rectangle.Height = height;
			Size.X = width;
			Size.Y = height;
			
			render = new RenderTarget2D(gfx.Dev, width, height, 1, SurfaceFormat.Color);
			if(hasDepth) depth = new DepthStencilBuffer(gfx.Dev, width, height, DepthFormat.Depth24Stencil8);
		}
		
		
		
		
		public void SetAsRenderTarget(bool set) {
			if(set) {
				gfx.CurrentTarget = this;
				gfx.Dev.SetRenderTarget(0,render);
				// The device's depth buffer is saved so it can be restored when the target is
				// unset.
				oldDepth = gfx.Dev.DepthStencilBuffer;
				if(hasDepth) {
					gfx.Dev.DepthStencilBuffer = depth;
				} else { 
					gfx.Dev.DepthStencilBuffer = null;
				}
				
			} else {
				// Unsetting always returns to the back buffer, not to any previously set target.
				gfx.Dev.SetRenderTarget(0, null);
 				gfx.Dev.DepthStencilBuffer = oldDepth;
				if(hasDepth) oldDepth = null;
				gfx.CurrentTarget = null;
			}
		}
	}
	
	
	/// <summary>
	/// Wraps the device's current target and depth buffer rather than creating new ones.
	/// </summary>
	public class TargetMain : Target
	{
		public TargetMain(GfxData gfx, bool hasDepth) : base(gfx, hasDepth) {
			render = (RenderTarget2D)gfx.Dev.GetRenderTarget(0);
			depth = hasDepth ? gfx.Dev.DepthStencilBuffer : null;

			Rectangle.Width = gfx.Pp.BackBufferWidth;
			Rectangle.Height = gfx.Pp.BackBufferHeight;
		}
		
		
	}
}
