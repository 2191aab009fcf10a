using Microsoft.Xna.Framework;
using Dortatra.Assets;
using Dortatra.Engine;
using Dortatra.Gfx;
using Dortatra.GameStates;

namespace Dortatra
{
    /// <summary>
    /// The game host: a 1280x720 window that builds the shared graphics data, the assets, the
    /// per-frame update data and the state managers, then updates and renders them each frame.
    /// </summary>
    public class MyApp : Game
    {
        /// <summary>
        /// Each 60 Hz frame runs UpdatesPerTick fixed steps of Delta time units.
        /// </summary>
        public const int UpdatesPerTick = 2;
        public const float Delta = 0.5f;

        public GfxData GfxData;
        public Collection Assets;
        public UpdateData UpdateData;
        public StateMngr StateMngr;

        GraphicsDeviceManager graphics;
        Vector2 screenSize = new Vector2(1280, 720);

        public MyApp()
        {
            graphics = new GraphicsDeviceManager(this);
            graphics.PreferredBackBufferWidth = (int)screenSize.X;
            graphics.PreferredBackBufferHeight = (int)screenSize.Y;
            Content.RootDirectory = "content";
        }

        protected override void LoadContent()
        {
            GfxData = new GfxData(GraphicsDevice, Content);
            GfxData.MainTarget = new TargetMain(GfxData, true);
            Assets = new Collection(GfxData, Content);
            Preloader.Fonts(GfxData, Assets);
            Preloader.Textures(GfxData, Assets);
            GfxData.DebugDraw = new Debug.Utils.Draw(GfxData, Assets);
            UpdateData = new UpdateData(GfxData.DebugDraw, screenSize);
            StateMngr = new StateMngr(GfxData, Assets);
        }

        protected override void Update(GameTime gameTime)
        {
            UpdateData.Input.Update(screenSize);
            UpdateData.UpdatesPerTick = UpdatesPerTick;
            UpdateData.Delta = Delta;

            if (UpdateData.Input.Main.IsPressed(InputPad.Inputs.Back))
            {
                Exit();
                return;
            }

            StateMngr.Update(UpdateData);
            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            StateMngr.Render(GfxData);
            base.Draw(gameTime);
        }
    }
}
