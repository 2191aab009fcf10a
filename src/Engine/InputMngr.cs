/*
 * Groups player one's gamepad, the keyboard and the mouse; Update must run once per frame to
 * refresh all three, and the mouse also receives the screen size.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Storage; 
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Dortatra.Engine;
using Dortatra.Gfx;


namespace Dortatra.Engine
{
	public class InputMngr
	{
		public InputPad Main;
		public InputKeys Keys;
		public InputMouse Mouse;
		
		public InputMngr () {
			Main = new InputPad(PlayerIndex.One);
			Keys = new InputKeys();
			Mouse = new InputMouse();
		}
		
		
		
		
		public void Update(Vector2 screenSize) {
			Main.Update();
			Keys.Update();
			Mouse.Update(screenSize);
		}
		
		
		
	}
}
