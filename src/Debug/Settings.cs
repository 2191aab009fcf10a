/*
 * Holds debug switches in one shared instance that Init creates and Get returns; Get is null until
 * Init runs, and ShowCollision starts false.
 */
using Microsoft.Xna.Framework;
using Dortatra.Engine;
using Dortatra.Assets;


namespace Dortatra.Debug
{
	public class Settings
	{
		private static Settings instance;
		public static Settings Get { get {return instance; } }
		public static void Init(GfxData gfx, Collection assets) {
			instance = new Settings(gfx, assets);
		}
		
		
		
		public bool ShowCollision = false;

		
		
		Settings (GfxData gfx, Collection assets)
		{
		
		}
		
		
		
		
		public void Update(UpdateData update) {
		}
		
		
	}
}
