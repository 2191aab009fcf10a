/*
 * Wraps a render target together with its own sprite batch wrapper. SetAsRenderTarget sends
 * drawing to it and records it as gfx.CurrentTarget, and turning it off returns drawing to the
 * back buffer.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Dortatra.Engine;


namespace Dortatra.Gfx
{
	public class Target
	{
		protected bool hasDepth;
		protected RenderTarget2D render;
		protected GfxData gfx;
		public Sprites Sprites;
		
		
		/// <summary>
		/// The target itself, valid as a texture after rendering to the target has ended.
		/// </summary>
		public Texture2D Texture { get {return render;} }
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
			
			// No mipmaps and a colour format, with a 24-bit depth and 8-bit stencil buffer only
			// when hasDepth is set.
			render = new RenderTarget2D(gfx.Dev, width, height, false, SurfaceFormat.Color, hasDepth ? DepthFormat.Depth24Stencil8 : DepthFormat.None);
		}
		
		
		
		
		public void SetAsRenderTarget(bool set) {
			if(set) {
				gfx.CurrentTarget = this;
				gfx.Dev.SetRenderTarget(render);
				
			} else {
				// Clearing restores the back buffer, not any target that was set before this one,
				// so targets do not nest.
				gfx.Dev.SetRenderTarget(null);
				gfx.CurrentTarget = null;
			}
		}
	}
	
	
	public class TargetMain : Target
	{
		public TargetMain(GfxData gfx, bool hasDepth) : base(gfx, hasDepth) {
			// With a null render target, SetAsRenderTarget(true) draws to the back buffer, and
			// Texture returns null.
			render = null;

			Rectangle.Width = gfx.Pp.BackBufferWidth;
			Rectangle.Height = gfx.Pp.BackBufferHeight;
		}
		
		
	}
}
