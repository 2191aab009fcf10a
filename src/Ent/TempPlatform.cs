/*
 * A platform that writes itself into the level's tile grid as three solid tiles and starts a
 * fading timer once the player comes near it. When the timer runs out it clears those tiles. Reset
 * makes it solid again and clears the timer.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Dortatra.Engine;
using Dortatra.Gfx;
using Dortatra.Assets;
using Dortatra.GameStates.PlayingGame;


namespace Dortatra.Ent
{
	public class TempPlatform : Base
	{
		PlayingGameMngr playingGame;
		Point tilePos;
		int [,] tiles;
		bool setYet;
		bool isSolid;
		float crumbleTimer;
		
		
		public TempPlatform(PlayingGameMngr playingGame, Collection assets, Vector2 pos, int [,] tiles) : base(pos, assets.Tex("gfx/platform_collapse"), 4)		{
			this.playingGame = playingGame;
			// The pixel position divided by 32 gives the centre tile; SetAsSolid writes columns
			// tilePos.X-1 to X+1, so the centre must not sit on the grid's first or last column.
			tilePos = new Point((int)pos.X/32, (int)pos.Y/32);
			this.tiles = tiles;
			setYet = false;
			
			SetAsSolid(true);
			
			crumbleTimer = 0f;
		
		}
		
		public override void Reset() {
			SetAsSolid(true);
			
			crumbleTimer = 0f;
		}
		

		
		public override bool Update(UpdateData update) {
			if(!setYet) {
				setYet = true;
				SetAsSolid(true); // Materalize in tiles
			}
			
			if(isSolid) {
				if(crumbleTimer==0f) {
					int px = (int)(playingGame.Player.Pos.X);
					int py = (int)(playingGame.Player.Pos.Y)/32;
					// X is checked in pixels and Y in tiles: for tilePos (5,10) the platform
					// triggers for an X from 97 to 222 and a tile row of 9 or 10.
					if(px>=(tilePos.X-2)*32+1 && px<(tilePos.X+2)*32-1 && py>=tilePos.Y-1 && py<=tilePos.Y) {
						Audio.PlaySound("platform_collapse");
						
						crumbleTimer = 50f;
					}
				} else {
					crumbleTimer -= update.Delta;
					if(crumbleTimer<=0f) {
						crumbleTimer = 0f;
						SetAsSolid(false);
					}
				}
			}
			
			return base.Update (update);
		}
		
		
		
		public override void Render(GfxData gfx, Color tint, Vector2 offset) {
			if(isSolid) {
				byte alpha = crumbleTimer==0f ? (byte)255 : (byte)(crumbleTimer / 50f * 255f);
				
				var c = new Color(255,255,255,(int)alpha);
				gfx.CurrentSprites.Batch.Draw(Texture, Pos+new Vector2(-34f,0f)+offset, c);
			}
		}
		
		
		
		
		void SetAsSolid(bool isSolid) {
			this.isSolid = isSolid;
			int val = isSolid ? 0 : -1;
			tiles[tilePos.X-1, tilePos.Y] = val;
			tiles[tilePos.X+0, tilePos.Y] = val;
			tiles[tilePos.X+1, tilePos.Y] = val;
		}
		
	}
}
