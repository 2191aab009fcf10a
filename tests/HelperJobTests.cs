/*
 * Draws a red triangle mesh and two coin sprites into a 64x64 render target, reads the pixels
 * back, and checks the point-sprite vertex layout. It also feeds held keys and a moved mouse
 * through InputMngr to check press, hold and release edges, modifiers, mouse delta, wheel and the
 * on-screen test. Finally it builds a small options menu and a credits menu and drives them with
 * key presses: moving the selection, toggling, stepping a slider, showing extra details and
 * switching between the two menus. Each body runs inside g.Do so that it runs on the thread that
 * owns the graphics device.
 */
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Dortatra.Engine;
using Dortatra.Gfx;
using Dortatra.Gfx.Meshes;
using Dortatra.Gfx.Vertices;
using Dortatra.Menu;
using Dortatra.Misc;
using Xunit;

namespace Dortatra.Tests
{
    /// <summary>The graphics helpers, the input readers and the menu library, on the game's device.</summary>
    [Collection("game")]
    public class HelperJobTests
    {
        TestGame g;
        public HelperJobTests(TestGame g) { this.g = g; }

        [Fact]
        public void TargetsSpritesMeshesAndPointSpritesDraw()
        {
            g.Do(() =>
            {
                GfxData gfx = g.App.GfxData;
                Target target = new Target(gfx, 64, 64, true);
                target.SetAsRenderTarget(true);
                // Clears colour and depth first, so any pixel the mesh and sprites do not cover
                // reads back black.
                gfx.Dev.Clear(ClearOptions.Target | ClearOptions.DepthBuffer, Color.Black, 1f, 0);
                IndexedPositionColour mesh = new IndexedPositionColour(gfx);
                // The three vertices share z = 10 and span -50 to 50, so the triangle covers pixel
                // (40, 40), which the asserts below expect to be red.
                mesh.SetVertices(new VertexPositionColor[] {
                    new VertexPositionColor(new Vector3(-50, -50, 10), Color.Red),
                    new VertexPositionColor(new Vector3(50, -50, 10), Color.Red),
                    new VertexPositionColor(new Vector3(0, 50, 10), Color.Red) });
                mesh.SetIndices(new short[] { 0, 1, 2 });
                mesh.Render(gfx);
                // Use(true) is called twice and Use(false) twice, which tests nesting: after the
                // first Use(false) the target's sprites are still current, and only the matching
                // second Use(false) clears CurrentSprites to null.
                target.Sprites.Use(true);
                target.Sprites.Use(true);
                Spr.Do(gfx, g.App.Assets.Tex("coin"), 0, 0);
                Spr.DoC(gfx, g.App.Assets.Tex("coin"), 16, 48, Color.White);
                target.Sprites.Use(false);
                Assert.Same(target.Sprites, gfx.CurrentSprites);
                target.Sprites.Use(false);
                Assert.Null(gfx.CurrentSprites);
                target.SetAsRenderTarget(false);

                // GetData fills the array row by row, so pixels[row * 64 + column] is the pixel at
                // (column, row); the first two asserts check column 1 on rows 1 and 60.
                Color[] pixels = new Color[64 * 64];
                target.Texture.GetData(pixels);
                Assert.Equal(new Color(255, 215, 0), pixels[1 * 64 + 1]);
                Assert.Equal(new Color(255, 215, 0), pixels[60 * 64 + 1]);
                Assert.Equal(Color.Red, pixels[40 * 64 + 40]);

                // The declaration is built from VertexPointSprite's own size and elements, so
                // SetData only succeeds if the struct and its declared layout match.
                VertexBuffer points = new VertexBuffer(gfx.Dev, new VertexDeclaration(VertexPointSprite.SizeInBytes, VertexPointSprite.VertexElements), 2, BufferUsage.None);
                points.SetData(new VertexPointSprite[] { new VertexPointSprite(Vector3.Zero, 4f, Color.Red), new VertexPointSprite(Vector3.One, 2f, Color.Blue) });
                // Checks that the declared stride equals the marshalled size of the struct, so
                // vertex data copied to the buffer lines up with the declaration.
                Assert.Equal(VertexPointSprite.SizeInBytes, System.Runtime.InteropServices.Marshal.SizeOf<VertexPointSprite>());
            });
        }

        [Fact]
        public void InputMergesPadAndKeysWithEdgesModifiersAndMouse()
        {
            g.Do(() =>
            {
                InputMngr input = new InputMngr();
                Vector2 screen = new Vector2(1280, 720);
                // With Z held, the asserts expect pad input A to read pressed and down together on
                // the first Update, and LeftShift to set the Shift modifier.
                g.Hold(Keys.Z, Keys.LeftShift);
                input.Update(screen);
                Assert.True(input.Main.IsPressed(InputPad.Inputs.A) && input.Main.IsDown(InputPad.Inputs.A));
                Assert.Equal(InputKeys.Modifiers.Shift, input.Keys.Modifier);
                // A second Update with the keys still held clears the pressed edge but keeps A
                // down.
                input.Update(screen);
                Assert.False(input.Main.IsPressed(InputPad.Inputs.A));
                Assert.True(input.Main.IsDown(InputPad.Inputs.A));
                g.Release();
                // Z is released while LeftControl is held, so this Update reports A and Z as
                // released and the modifier as Ctrl.
                g.Hold(Keys.LeftControl);
                input.Update(screen);
                Assert.True(input.Main.IsReleased(InputPad.Inputs.A));
                Assert.Equal(InputKeys.Modifiers.Ctrl, input.Keys.Modifier);
                Assert.True(input.Keys.IsReleased(Keys.Z));
                g.Release();

                // The first Update stores (300, 200) as the previous position, so after the move
                // to (100, 150) the expected delta is (200, 50), the old position minus the new
                // one.
                Mouse.SetPosition(300, 200);
                input.Update(screen);
                Mouse.SetPosition(100, 150);
                // Mouse exposes no setter for the wheel, so the test adds 240 to the private
                // ScrollY field by reflection; the assert expects that to show as a WheelDelta of
                // 2.
                FieldInfo wheel = typeof(Mouse).GetField("ScrollY", BindingFlags.Static | BindingFlags.NonPublic);
                wheel.SetValue(null, (int)wheel.GetValue(null) + 240);
                input.Update(screen);
                Assert.Equal(new Vector2(100, 150), input.Mouse.Xy);
                Assert.Equal(new Vector2(200, 50), input.Mouse.Delta);
                Assert.Equal(2, input.Mouse.WheelDelta);
                Assert.True(input.Mouse.IsOnscreen);
                // Shrinking the screen to 50x50 puts the mouse at (100, 150) outside it, so
                // IsOnscreen turns false.
                input.Update(new Vector2(50, 50));
                Assert.False(input.Mouse.IsOnscreen);
            });
        }

        [Fact]
        public void MenuDialogsMoveSelectToggleStepShowDetailsAndSwitch()
        {
            g.Do(() =>
            {
                Assets.Collection assets = g.App.Assets;
                // The same UpdateData, with its Input, is reused for every press below, so edges
                // are worked out against the state from the previous press.
                UpdateData update = new UpdateData(null, new Vector2(1280, 720));
                DialogMngr dialogs = new DialogMngr(assets);
                DialogExtraDetails options = new DialogExtraDetails(assets, dialogs, "options", new DialogPointer(assets));
                ControlCogBool sound = new ControlCogBool(assets, "sound", "icon/tick", 640, 100, 400, "Sound", true, "sound", true);
                ControlCogSlider volume = new ControlCogSlider(assets, "volume", "icon/cross", 640, 180, 400, "Volume {0}", true, "volume", 0, 10, 3, 9);
                ControlIconExtraDetails coin = new ControlIconExtraDetails(assets, "coin", "coin", 540, 280, "A coin");
                ControlIconExtraDetails door = new ControlIconExtraDetails(assets, "door", "door", 740, 280, "A door");
                options.AddControl(sound);
                options.AddControl(volume);
                options.AddControl(coin);
                options.AddControl(door);
                options.AddControl(new ControlCogToMenu(assets, "credits", "icon/tick", 640, 480, "credits", 400, "Credits", false, true));
                // LinkV chains sound, volume, coin and credits for Up and Down, and LinkH chains
                // coin and door for Left and Right; door has no vertical link.
                options.LinkV(new string[] { "sound", "volume", "coin", "credits" });
                options.LinkH(new string[] { "coin", "door" });
                options.SetSelected("sound");
                DialogBase credits = new DialogBase(dialogs, "credits", new DialogPointer(assets));
                credits.AddControl(new ControlCogCredits(assets, "back", "icon/cross", 640, 300, "options", 400, "Back", true, false));
                credits.SetSelected("back");
                dialogs.OpenMenu("options", true);

                // Holds the keys for the first of two update rounds and releases them before the
                // second, so each press gives one pressed edge followed by one released edge. It
                // then renders the menus inside a sprite batch.
                System.Action<Keys[]> press = keys =>
                {
                    g.Hold(keys);
                    for (int i = 0; i < 2; i++)
                    {
                        update.Input.Update(update.ScreenSize);
                        dialogs.Update(update);
                        g.Release();
                    }
                    g.App.GfxData.MainTarget.Sprites.Use(true);
                    dialogs.Render(g.App.GfxData);
                    g.App.GfxData.MainTarget.Sprites.Use(false);
                };
                // Two presses with no keys give the options dialog time to reach Open before any
                // input is sent.
                press(new Keys[0]);
                press(new Keys[0]);
                Assert.Equal(DialogBase.States.Open, options.State);
                float spin = TestGame.Field<float>(sound, "rotation");
                // Z toggles the bool cog: the asserts expect its rotation to grow and its text to
                // end with the icon/cross tag.
                press(new[] { Keys.Z });
                Assert.True(TestGame.Field<float>(sound, "rotation") > spin);
                Assert.EndsWith("{i:icon/cross}", TestGame.Field<string>(sound, "text"));

                press(new[] { Keys.Down });
                Assert.True(volume.IsSelected && !sound.IsSelected);
                // Z on the slider is expected to set its text to "Volume 0".
                press(new[] { Keys.Z });
                Assert.Equal("Volume 0", TestGame.Field<string>(volume, "text"));

                // Moving onto the coin icon is expected to show its extra details; moving right to
                // the door hides the coin's details and shows the door's.
                press(new[] { Keys.Down });
                Assert.Equal(ControlIconExtraDetails.ExtraDetailsStates.Shown, coin.ExtraDetailsState);
                press(new[] { Keys.Right });
                Assert.Equal(ControlIconExtraDetails.ExtraDetailsStates.Hidden, coin.ExtraDetailsState);
                Assert.Equal(ControlIconExtraDetails.ExtraDetailsStates.Shown, door.ExtraDetailsState);

                // Left returns to coin, and Down follows the vertical chain to credits. Z then
                // activates that control, and three idle presses let options close and credits
                // open.
                press(new[] { Keys.Left });
                press(new[] { Keys.Down });
                press(new[] { Keys.Z });
                for (int i = 0; i < 3; i++) press(new Keys[0]);
                Assert.Equal(DialogBase.States.Closed, options.State);
                Assert.Equal(DialogBase.States.Open, credits.State);
                // Z on the credits Back control returns to options, which is Open again after
                // three idle presses.
                press(new[] { Keys.Z });
                for (int i = 0; i < 3; i++) press(new Keys[0]);
                Assert.Equal(DialogBase.States.Open, options.State);
            });
        }
    }
}
