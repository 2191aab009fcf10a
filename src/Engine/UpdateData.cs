/*
 * Bundles what entity updates read: timing, a new input manager, the debug drawer and the screen
 * size. UpdatesPerTick and Delta stay zero until assigned.
 */
using Dortatra.Debug.Utils;
using Microsoft.Xna.Framework;

namespace Dortatra.Engine
{
	public class UpdateData
	{
		public int UpdatesPerTick;
		public float Delta;
        
        public InputMngr Input;
        public Draw DebugDraw;
		public Vector2 ScreenSize;
		public UpdateData(Debug.Utils.Draw debugDraw, Vector2 screenSize)
		{
			Input = new InputMngr();
			DebugDraw = debugDraw;
		   	ScreenSize = screenSize;
		}
	}
}
