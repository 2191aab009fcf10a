/*
 * Registers fonts and textures under the ids that other code later asks the Collection for. Both
 * methods need an existing Collection and must run before any code calls Tex or Font with these
 * ids.
 */
using Dortatra.Engine;


namespace Dortatra.Assets
{
	public class Preloader
	{
		/// <summary>
		/// Each id is the key for Collection.Font; each path is a content pipeline asset name
		/// without an extension.
		/// </summary>
		public static void Fonts(GfxData gfx, Collection assets) {
			assets.LoadFont("debug", "fonts/georgia_16");
			assets.LoadFont("debug2", "fonts/calibri_14");
			
			assets.LoadFont("dgb_12_fixed", "fonts/fixedwidth_12");
		}
		
		
		/// <summary>
		/// LoadTextureFromFile entries load image files directly and need an extension; LoadTexture
		/// entries use compiled pipeline assets.
		/// </summary>
		public static void Textures(GfxData gfx, Collection assets) {
			assets.LoadTexture("debug_white", "gfx/debug/white");
			assets.LoadTextureFromFile("debug_tiles", "gfx/debug/collision.bmp");
			assets.LoadTexture("debug/16x16", "gfx/debug/16x24");
			assets.LoadTexture("debug/16x16floor", "gfx/debug/16x24floor");
			assets.LoadTextureFromFile("testsheet", "gfx/debug/main-small.png");
			assets.LoadTextureFromFile("enemy", "gfx/debug/enemy.png");
			assets.LoadTextureFromFile("coin", "gfx/debug/coin.png");
			assets.LoadTextureFromFile("cannonLeft", "gfx/debug/cannonLeft.png");
			assets.LoadTextureFromFile("cannonRight", "gfx/debug/cannonRight.png");
			assets.LoadTextureFromFile("bulletSmall", "gfx/debug/bullet.png");
			assets.LoadTextureFromFile("bulletBig", "gfx/debug/bulletSuper.png");
			assets.LoadTextureFromFile("door", "gfx/debug/door.png");
			
			assets.LoadTexture("menus/char_cat", "gfx/menus/cat_stand_01_neutral");
			
			assets.LoadTexture("menus/speechbubble_01_l", "gfx/menus/speechbubble_01_l");
			assets.LoadTexture("menus/speechbubble_01_m", "gfx/menus/speechbubble_01_m");
			assets.LoadTexture("menus/speechbubble_01_r", "gfx/menus/speechbubble_01_r");
			
			
			// The id differs from the asset path, and TempPlatform looks this texture up by the
			// id.
			assets.LoadTexture("gfx/platform_collapse", "gfx/levels/decaysnow");
			
			
			// DataDriven cutscenes build these ids by putting "char/" before a name from their
			// data, so a row naming hero resolves to char/hero.
			assets.LoadTexture("char/boss", "gfx/portraits/boss");
			assets.LoadTexture("char/hero", "gfx/portraits/hero");
			assets.LoadTexture("char/voice", "gfx/portraits/voice");
			
			// The l, m and r pieces are loaded as separate textures under separate ids.
			assets.LoadTexture("menu/cog_48", "gfx/menu/cog_48");
			assets.LoadTexture("menu/cogtext_48_l", "gfx/menu/cogtext_48_l");
			assets.LoadTexture("menu/cogtext_48_m", "gfx/menu/cogtext_48_m");
			assets.LoadTexture("menu/cogtext_48_r", "gfx/menu/cogtext_48_r");
			assets.LoadTexture("icon/tick", "gfx/icon/tick");
			assets.LoadTexture("icon/cross", "gfx/icon/cross");
				
		}
		
		
	}
}
