/*
 * Shows one character message at a time over the game and pauses the playing game while it is up.
 * Show starts the Hidden, Opening, Open, Hiding cycle. Update moves it on when the widget finishes
 * opening, when the player presses pad A or Space, and when the widget finishes closing, and it
 * unpauses the game on the return to Hidden.
 */
using Microsoft.Xna.Framework;
using Dortatra.Gfx;
using Dortatra.Assets;
using Dortatra.Engine;
using Dortatra.Menu;

namespace Dortatra.GameStates.SpeechOverlay
{
	public class SpeechOverlayMngr
	{
		enum States { Hidden, Opening, Open, Hiding }
		
		public enum ClosesBy { ButtonA }
		
		
		GfxData gfx;
		Collection assets;
		StateMngr stateMngr;
		
		CharacterMessage menuOverlay;
		
		States state;
		ClosesBy closesBy;
		
		
		
		
		public bool IsHidden { get {return state==States.Hidden;} }
		
		
		public SpeechOverlayMngr ( GfxData gfx, Collection assets, StateMngr stateMngr )
		{
			this.gfx = gfx;
			this.assets = assets;
			this.stateMngr = stateMngr;
			
			menuOverlay = new CharacterMessage(gfx, assets);
			state = States.Hidden;
		}
		
		
		
		
		/// <summary>
		/// Calling this while a message is already up replaces its content and restarts from
		/// Opening.
		/// </summary>
		public void Show(string text, string image, ClosesBy closesBy) {
			menuOverlay.SetContent(text, image);
			menuOverlay.Open();
			stateMngr.PlayingGame.SetIsPaused(true);
			state = States.Opening;
			this.closesBy = closesBy;
		}
		
		
		
		
		public void Update(UpdateData update) {
			switch(state) {
			case States.Hidden:
				break;
				
			case States.Opening:
				if(menuOverlay.IsFullyOpen) state = States.Open;
				break;
				
			case States.Open:
				switch(closesBy) {
				case ClosesBy.ButtonA:
					if(update.Input.Main.IsPressed(InputPad.Inputs.A) || update.Input.Keys.IsPressed(Microsoft.Xna.Framework.Input.Keys.Space)) {
						menuOverlay.Close();
						state = States.Hiding;
					}
					break;
				}
				break;
				
			case States.Hiding:
				if(menuOverlay.IsClosed) {
					state = States.Hidden;	
					stateMngr.PlayingGame.SetIsPaused(false);
				}
				break;
			}
			
			
			// The widget is updated in every state, so its opening and closing keep running.
			menuOverlay.Update(update);
		}
		
		
		
		
		public void Render(GfxData gfx, RenderPasses renderPass)
		{
			switch(renderPass) {
			// Draws only in the Late pass, inside the current target's sprite batch.
			case RenderPasses.Late:
				gfx.CurrentTarget.Sprites.Use(true);
				menuOverlay.Render(gfx);
				gfx.CurrentTarget.Sprites.Use(false);
				break;
			}
		}
		
	}
}
