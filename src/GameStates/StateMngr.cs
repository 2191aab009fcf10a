/*
 * Owns the four game-state managers, builds each with a reference back to itself, and drives them
 * every frame: Update updates all four in a fixed order, and Render clears the main target, hands
 * each render pass to all four, then draws debug output.
 */
namespace Dortatra.GameStates
{
	using Dortatra.GameStates.SpeechOverlay;
	using Dortatra.GameStates.PlayingGame;
	using Dortatra.GameStates.WorldMap;
	using Dortatra.GameStates.Cutscenes;

	public class StateMngr
	{
		public SpeechOverlayMngr				SpeechOverlay;
		public PlayingGameMngr					PlayingGame;
		public WorldMapMngr						WorldMap;
		public CutscenesMngr					Cutscenes;
		private Assets.Collection				assets;

		private Gfx.Target						otherTarget;

		//--------------------------------------------------------------------------------------------
		public StateMngr
		(
			  Engine.GfxData					gfx
			, Dortatra.Assets.Collection			assets
		)
		{
			Debug.Settings.Init(gfx, assets);
			this.assets = assets;
			this.SpeechOverlay = new SpeechOverlayMngr(gfx, assets, this);
			this.Cutscenes = new CutscenesMngr(gfx, assets, this);
			this.PlayingGame = new PlayingGameMngr(gfx,assets,this);
			this.WorldMap = new WorldMapMngr(gfx, assets, this);
			
		    // Only PlayingGame is switched on here; WorldMap's constructor leaves it Off, so it
		    // draws nothing until its state is set.
		    this.PlayingGame.SetIsActive(true);

			otherTarget = new Gfx.Target(gfx, 1280, 720, true);
		}

		//--------------------------------------------------------------------------------------------
		public void Update(Engine.UpdateData update)
		{
			
			SpeechOverlay.Update(update);
			Cutscenes.Update(update);
			PlayingGame.Update(update);
			WorldMap.Update(update);
		}

		//--------------------------------------------------------------------------------------------
		public void Render(Engine.GfxData gfx)
		{	
			// The main target is bound before clearing, so the clear and every pass draw into it;
			// it is unbound again only after debug drawing.
			gfx.MainTarget.SetAsRenderTarget(true);
			gfx.Dev.Clear(Microsoft.Xna.Framework.Graphics.ClearOptions.DepthBuffer | Microsoft.Xna.Framework.Graphics.ClearOptions.Target, new Microsoft.Xna.Framework.Color(55, 91, 47), 1f, 0);

			// The pass loop runs from Early up to, but not including, Count. Every manager
			// receives every pass and ignores the ones it does not draw in.
			for (Engine.RenderPasses pass = Engine.RenderPasses.Early; pass < Engine.RenderPasses.Count; pass++)
			{
				PlayingGame.Render(gfx, pass);
				Cutscenes.Render(gfx, pass);
				SpeechOverlay.Render(gfx, pass);
                WorldMap.Render(gfx, pass);
			}

			gfx.DebugDraw.Render(gfx);
			gfx.MainTarget.SetAsRenderTarget(false);
		}
	}	
}
