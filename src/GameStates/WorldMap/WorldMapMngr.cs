/*
 * Runs a world map screen with three states: Off draws nothing, OnTitle shows a dimmed map with a
 * start prompt, and OnGame shows the map in full colour. Pressing A on the title switches to
 * OnGame, which starts a cutscene through the shared StateMngr; the map image is loaded from disk
 * once, in the constructor.
 */
namespace Dortatra.GameStates.WorldMap
{
	public class WorldMapMngr
	{
		private Engine.GfxData				gfx;
		private Assets.Collection			assets;
		private StateMngr					stateMngr;
		private States						state;
		private Microsoft.Xna.Framework.Graphics.Texture2D texture;
		
		private string[] cutsceneIds = new string[] { "intro" };
		/// <summary>
		/// Indexes cutsceneIds; it is only ever set to 0, on entering OnTitle, so entering OnGame
		/// always starts "intro".
		/// </summary>
		private int cutsceneIdx;

		//----------------------------------------------------------------------------
		public WorldMapMngr
		(
			  Engine.GfxData			gfx
			, Assets.Collection			assets
			, StateMngr					stateMngr
		)
		{
			this.gfx = gfx;
			this.assets = assets;
			this.stateMngr = stateMngr;
			state = States.Off;			
			texture = Microsoft.Xna.Framework.Graphics.Texture2D.FromFile(gfx.Dev, Microsoft.Xna.Framework.Storage.StorageContainer.TitleLocation + "/content/gfx/world/world_map_00.png");
		}
	
		//----------------------------------------------------------------------------
		public void SetState(States state)
		{
			this.state = state;
			if (state == States.OnTitle)
				cutsceneIdx = 0;
			else if (state == States.OnGame)
				stateMngr.Cutscenes.Start(cutsceneIds[cutsceneIdx]);
		}

		//----------------------------------------------------------------------------
		public void Update(Engine.UpdateData update)
		{
			switch (state)
			{
				case States.Off:
					break;
				case States.OnTitle:
					if (update.Input.Main.IsPressed(Engine.InputPad.Inputs.A))
						SetState(States.OnGame);
					break;
				case States.OnGame:
					break;
			}
		}

		//----------------------------------------------------------------------------
		public void Render(Engine.GfxData gfx, Engine.RenderPasses renderPass)
		{
			// StateMngr calls this once per render pass, so without the Normal check the map would
			// be drawn in every pass.
			if( (state == States.Off) || (renderPass != Engine.RenderPasses.Normal) )
				return;

			gfx.CurrentTarget.Sprites.Use(true);
			
			if (state == States.OnTitle)
				RenderMainMenu(gfx);
			else if (state == States.OnGame)
			{
                gfx.CurrentSprites.Batch.Draw(texture, Microsoft.Xna.Framework.Vector2.Zero, Microsoft.Xna.Framework.Color.White);
			}
            gfx.CurrentTarget.Sprites.Use(false);
		} 

		private void RenderMainMenu(Engine.GfxData gfx)
		{
			// The Gray tint darkens the map behind the title prompt; OnGame draws it with White,
			// in its own colours.
			gfx.CurrentSprites.Batch.Draw(texture, Microsoft.Xna.Framework.Vector2.Zero, Microsoft.Xna.Framework.Color.Gray);
			gfx.CurrentSprites.Batch.DrawString(assets.Font("debug"), "PRESS A TO START GAME!", new Microsoft.Xna.Framework.Vector2(200,200), Microsoft.Xna.Framework.Color.White);
		}
		

		//--------------------------------------------------------------------------------------------
		public enum States { Off, OnTitle, OnGame };
	}
}
