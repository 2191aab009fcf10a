/*
 * Builds the graphics data, assets and a dialog manager, creates an options dialog and a credits
 * dialog that are both handed that manager, fills them with controls and links, and asks for
 * options to open. Each frame reads input, exits on Back, and lets the dialog manager open any
 * pending dialog and update the current one. Drawing clears the screen and renders the dialogs
 * between the main target's sprite Use(true) and Use(false) calls.
 */
using Microsoft.Xna.Framework;
using Dortatra.Assets;
using Dortatra.Engine;
using Dortatra.Gfx;
using Dortatra.Menu;

namespace Dortatra.Examples
{
    /// <summary>
    /// Hosts the menu library in a window: an options dialog with a bool cog, a slider cog, two
    /// extra-details icons and a cog that leads to a credits dialog, whose cog leads back.
    /// Arrows move the selection, Z (pad A) uses the selected control, Escape quits.
    /// </summary>
    public class MenuExample : Game
    {
        GraphicsDeviceManager graphics;
        GfxData gfx;
        Collection assets;
        UpdateData update;
        DialogMngr dialogMngr;
        /// <summary>
        /// One size feeds both the back buffer and UpdateData, so input and layout work in the same
        /// 1280x720 space as the window.
        /// </summary>
        Vector2 screenSize = new Vector2(1280, 720);

        public MenuExample()
        {
            graphics = new GraphicsDeviceManager(this);
            graphics.PreferredBackBufferWidth = (int)screenSize.X;
            graphics.PreferredBackBufferHeight = (int)screenSize.Y;
            Content.RootDirectory = "content";
        }

        protected override void LoadContent()
        {
            gfx = new GfxData(GraphicsDevice, Content);
            gfx.MainTarget = new TargetMain(gfx, true);
            assets = new Collection(gfx, Content);
            Preloader.Fonts(gfx, assets);
            Preloader.Textures(gfx, assets);
            // MyApp passes its debug drawer as the first argument; here none is given.
            update = new UpdateData(null, screenSize);
            dialogMngr = new DialogMngr(assets);

            // Each dialog gets its own DialogPointer, so each one keeps its own highlighted
            // control.
            DialogExtraDetails options = new DialogExtraDetails(assets, dialogMngr, "options", new DialogPointer(assets));
            options.AddControl(new ControlCogBool(assets, "sound", "icon/tick", 640, 100, 400, "Sound", true, "sound", true));
            options.AddControl(new ControlCogSlider(assets, "volume", "icon/cross", 640, 180, 400, "Volume {0}", true, "volume", 0, 10, 3, 9));
            options.AddControl(new ControlIconExtraDetails(assets, "coin", "coin", 540, 280, "A coin adds 100 to the score."));
            options.AddControl(new ControlIconExtraDetails(assets, "door", "door", 740, 280, "A door leads to the next level."));
            options.AddControl(new ControlCogToMenu(assets, "credits", "icon/tick", 640, 480, "credits", 400, "Credits", false, true));
            // The door is left out of this vertical chain, so it is given a link to credits by
            // hand two lines below.
            options.LinkV(new string[] { "sound", "volume", "coin", "credits" });
            options.LinkH(new string[] { "coin", "door" });
            options.Control("door").Links[3] = "credits";
            options.SetSelected("sound");

            DialogBase credits = new DialogBase(dialogMngr, "credits", new DialogPointer(assets));
            credits.AddControl(new ControlCogCredits(assets, "back", "icon/cross", 640, 300, "options", 400, "Back", true, false));
            credits.SetSelected("back");

            // OpenMenu only records the name; the dialog opens on the first dialogMngr.Update,
            // because nothing is current yet.
            dialogMngr.OpenMenu("options", true);
        }

        protected override void Update(GameTime gameTime)
        {
            // Input is refreshed before the Back check and the dialog update, so both see this
            // frame's presses.
            update.Input.Update(screenSize);
            if (update.Input.Main.IsPressed(InputPad.Inputs.Back))
            {
                Exit();
            }
            dialogMngr.Update(update);
            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.DarkSlateBlue);
            gfx.MainTarget.Sprites.Use(true);
            dialogMngr.Render(gfx);
            gfx.MainTarget.Sprites.Use(false);
            base.Draw(gameTime);
        }

        static void Main()
        {
            // The using block disposes the game once Run returns, which happens when the window
            // closes.
            using (MenuExample example = new MenuExample())
            {
                example.Run();
            }
        }
    }
}
