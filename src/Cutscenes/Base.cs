/*
 * Base cutscene: Start sets IsPlaying, while Update and Render do nothing until a subclass
 * overrides them.
 */
using Microsoft.Xna.Framework;
using Dortatra.Engine;


namespace Dortatra.Cutscenes
{
	public class Base
	{
		public bool IsPlaying = false;
		
		
		public Base ()
		{
		
		}
		

		
		
		public virtual void Start() {
			IsPlaying = true;
		}
		
		
		
		
		public virtual void Update(UpdateData update) {
		}
		
		
		
		
		public virtual void Render(GfxData gfx, RenderPasses renderPass) {
		}
	
	
	}
}
