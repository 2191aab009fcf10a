/*
 * Drives the real game through a shared TestGame fixture and checks its jobs end to end. Each test
 * runs its body inside g.Do, starts with g.Fresh, steps frames while holding or tapping keys, and
 * then inspects public state, private fields read by reflection through TestGame.Field, or pixels
 * from g.Screen, which are indexed y*1280+x. One test instead launches the built game as a
 * separate process and closes it by sending Escape with xdotool.
 */
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using Dortatra.Cutscenes;
using Dortatra.Engine;
using Dortatra.Ent;
using Dortatra.GameStates.WorldMap;
using Xunit;

namespace Dortatra.Tests
{
    /// <summary>The game's jobs, played through MyApp with the real content.</summary>
    [Collection("game")]
    public class GameJobTests
    {
        /// <summary>
        /// The one game instance shared by the tests in the "game" collection; each test resets it
        /// with Fresh before use.
        /// </summary>
        TestGame g;
        public GameJobTests(TestGame g) { this.g = g; }

        /// <summary>
        /// Reads the private text field of the speech overlay's private menuOverlay, which is the
        /// line shown on screen.
        /// </summary>
        string OverlayText()
        {
            return TestGame.Field<string>(TestGame.Field<object>(g.States.SpeechOverlay, "menuOverlay"), "text");
        }

        /// <summary>
        /// Returns the first entity of type T in the current level; it throws if the level has
        /// none.
        /// </summary>
        T Ent<T>() where T : Dortatra.Ent.Base
        {
            return g.Play.Level.Ents.OfType<T>().First();
        }

        [Fact]
        public void ProgramOpensTheWindowAndEscapeEndsIt()
        {
            string dll = typeof(MyApp).Assembly.Location;
            // Runs the game DLL with dotnet from its own folder, so the relative "content" root
            // resolves there.
            Process game = Process.Start(new ProcessStartInfo("dotnet", "\"" + dll + "\"") { WorkingDirectory = Path.GetDirectoryName(dll) });
            try
            {
                // Waits for a visible window owned by the game's process, focuses it and holds
                // Escape for five seconds, allowing up to 60 seconds for all of this.
                Process.Start("xdotool", "search --sync --onlyvisible --pid " + game.Id + " --name . windowfocus %1 keydown Escape sleep 5 keyup Escape").WaitForExit(60000);
                // The game must quit within 30 seconds with exit code 0.
                Assert.True(game.WaitForExit(30000));
                Assert.Equal(0, game.ExitCode);
            }
            finally
            {
                // Kills the game if it is still running, so a failed assert does not leave it
                // open.
                if (!game.HasExited) game.Kill();
            }
        }

        [Fact]
        public void StartEntersMap1AtS0WithItsCutscene()
        {
            g.Do(() =>
            {
                g.Fresh();
                g.Play.ResetGame();
                g.Frames(2);
                Assert.Equal("map1", g.Play.Level.CutsceneId);
                // The player must be within 1 pixel of marker s0.
                Assert.InRange(Vector2.Distance(g.Play.Level.FindMarker("s0").Pos, g.Play.Player.Pos), 0, 1);
                Assert.False(g.States.SpeechOverlay.IsHidden);
            });
        }

        [Fact]
        public void CutscenePausesPlayAndStepsThroughItsLines()
        {
            g.Do(() =>
            {
                g.Fresh();
                g.Play.ResetGame();
                // After 30 frames the cutscene is running, so holding Right for 20 frames must
                // leave the player where it was.
                g.Frames(30);
                Vector2 start = g.Play.Player.Pos;
                g.Hold(Keys.Right);
                g.Frames(20);
                g.Release();
                Assert.Equal(start, g.Play.Player.Pos);

                List<string> lines = new List<string>();
                // Taps Space at most 400 times, recording the overlay text each time it changes,
                // until the overlay hides.
                for (int i = 0; i < 400 && !g.States.SpeechOverlay.IsHidden; i++)
                {
                    if (lines.Count == 0 || lines[lines.Count - 1] != OverlayText()) lines.Add(OverlayText());
                    g.Tap(Keys.Space);
                }
                // The recorded lines must match column 0 of the first four rows of the Map1 table,
                // in order.
                Assert.Equal(Enumerable.Range(0, 4).Select(i => CutsceneData.Map1[i, 0]), lines);
                g.Hold(Keys.Right);
                g.Frames(20);
                Assert.True(g.Play.Player.Pos.X > start.X + 30);
            });
        }

        [Fact]
        public void PlayerWalksJumpsAndDoubleJumps()
        {
            g.Do(() =>
            {
                g.Fresh();
                g.Hold(Keys.Right);
                g.Frames(10);
                g.Release();
                // Ten frames of Right move the player 30 pixels from x 96, which is 3 pixels per
                // frame; the check rounds to whole pixels.
                Assert.Equal(96 + 30, g.Play.Player.Pos.X, 0);

                // 512 is the player's resting Y on the ground here, and smaller Y is higher.
                float top = 512;
                g.Hold(Keys.Space);
                // Space is held for only the first frame, then released, while the highest point
                // reached is tracked.
                for (int i = 0; i < 80; i++) { g.Frames(1); g.Release(); top = System.Math.Min(top, g.Play.Player.Pos.Y); }
                // A short jump must rise between 33 and 64 pixels and land back at 512.
                Assert.InRange(512 - top, 33, 64);
                Assert.Equal(512, g.Play.Player.Pos.Y);

                float doubleTop = 512;
                g.Tap(Keys.Space);
                g.Frames(10);
                g.Tap(Keys.Space);
                for (int i = 0; i < 150; i++) { g.Frames(1); doubleTop = System.Math.Min(doubleTop, g.Play.Player.Pos.Y); }
                // A second tap 10 frames into the jump must reach more than 16 pixels higher than
                // the single jump.
                Assert.True(doubleTop < top - 16);
                Assert.Equal(512, g.Play.Player.Pos.Y);

                g.Hold(Keys.Right, Keys.Space);
                g.Frames(1);
                g.Release();
                g.Hold(Keys.Right);
                g.Frames(70);
                Assert.Equal(Player_default.State.Walking, TestGame.Field<Player_default.State>(g.Play.Player, "state"));
                // After a moving jump and 70 frames of Right, the player walks again with its
                // sprite sheet starting at cell (0,2).
                Assert.Equal(new Point(0, 2), TestGame.Field<Point>(TestGame.Field<object>(g.Play.Player, "sSheet"), "m_startCell"));
            });
        }

        [Fact]
        public void PlayerDucksDropsThroughHalfBlocksAndClingsToWalls()
        {
            g.Do(() =>
            {
                g.Fresh();
                g.Put(320, 448);
                g.Frames(2);
                g.Hold(Keys.Down);
                g.Frames(2);
                // Holding Down for two frames puts the player into Ducking.
                Assert.Equal(Player_default.State.Ducking, TestGame.Field<Player_default.State>(g.Play.Player, "state"));
                g.Hold(Keys.Space);
                g.Frames(60);
                g.Release();
                g.Frames(5);
                // Holding Space while ducking from y 448 ends with the player at 512.
                Assert.Equal(512, g.Play.Player.Pos.Y);

                g.Put(440, 512);
                g.Frames(2);
                g.Hold(Keys.Right, Keys.Space);
                g.Frames(1);
                g.Release();
                g.Hold(Keys.Right);
                g.Frames(30);
                // A rightward jump from x 440 ends clinging at x 448.
                Assert.Equal(Player_default.State.Clinging, TestGame.Field<Player_default.State>(g.Play.Player, "state"));
                Assert.Equal(448, g.Play.Player.Pos.X);
                float y = g.Play.Player.Pos.Y;
                g.Release();
                g.Hold(Keys.Up);
                g.Frames(10);
                // Holding Up while clinging must raise the player.
                Assert.True(g.Play.Player.Pos.Y < y);
                g.Release();
                g.Hold(Keys.Left, Keys.Space);
                g.Frames(1);
                // Left plus Space pushes off the wall straight into Jumping.
                Assert.Equal(Player_default.State.Jumping, TestGame.Field<Player_default.State>(g.Play.Player, "state"));
            });
        }

        [Fact]
        public void BulletKillsAPatroller()
        {
            g.Do(() =>
            {
                g.Fresh();
                Patroller patroller = Ent<Patroller>();
                // The player stands 120 pixels left of the patroller, and one shot gets 60 frames
                // to reach it.
                g.Put(patroller.Pos.X - 120, 512);
                g.Frames(2);
                g.Tap(Keys.X);
                g.Frames(60);
                Assert.False(patroller.IsAlive);
            });
        }

        [Fact]
        public void PatrollersTurnAndHurtAndCannonsHurt()
        {
            g.Do(() =>
            {
                g.Fresh();
                Patroller patroller = Ent<Patroller>();
                List<float> xs = new List<float>();
                g.Put(1500, 512);
                // Records the patroller's X over 700 frames while the player waits at x 1500.
                for (int i = 0; i < 700; i++) { g.Frames(1); xs.Add(patroller.Pos.X); }
                Assert.InRange(xs.Max(), 1280 - 32, 1280);
                // Its path must reach both ends, x 1248 to 1280 and x 960 to 992, which shows it
                // turns, and it must hurt the player.
                Assert.InRange(xs.Min(), 31 * 32 - 32, 31 * 32);
                Assert.True(g.Play.Osd.Health < 100);

                g.Fresh();
                g.Put(Ent<Patroller>().Pos.X, 512);
                g.Frames(1);
                // Touching a patroller costs 10 health in a single frame, taking it from 100 to
                // 90.
                Assert.Equal(90, g.Play.Osd.Health);
            });
        }

        [Fact]
        public void TempPlatformCrumblesKillerTilesKillAndRestartRestores()
        {
            g.Do(() =>
            {
                g.Fresh();
                int lives = g.Play.Osd.LivesLeft;
                g.Put(27 * 32, 480);
                g.Frames(90);
                // Ninety frames at (864,480) turn tile [27,17] into -1.
                Assert.Equal(-1, g.Play.Level.Tiles[27, 17]);
                g.Frames(40);
                // Forty frames later the player is in PauseBeforeDead.
                Assert.Equal(Player_default.State.PauseBeforeDead, TestGame.Field<Player_default.State>(g.Play.Player, "state"));
                g.Frames(220);
                Assert.Equal(lives - 1, g.Play.Osd.LivesLeft);
                Assert.Equal(g.Play.Level.FindMarker("s0").Pos, g.Play.Player.Pos);
                // After the death, one life is gone, the player is back at s0 and tile [27,17] is
                // restored to 0.
                Assert.Equal(0, g.Play.Level.Tiles[27, 17]);

                g.Play.Level.Tiles[3, 15] = 3;
                g.Frames(2);
                g.Tap(Keys.Space);
                g.Frames(220);
                // Setting tile [3,15] to 3 and jumping costs a second life.
                Assert.Equal(lives - 2, g.Play.Osd.LivesLeft);
            });
        }

        [Fact]
        public void CoinsAddToCoinsAndScore()
        {
            g.Do(() =>
            {
                g.Fresh();
                g.Hold(Keys.Right);
                g.Frames(30);
                Assert.Equal(1, TestGame.Field<int>(g.Play.Osd, "coins"));
                // Thirty frames of Right collect one coin, which counts as 1 coin and adds 100
                // score.
                Assert.Equal(100, TestGame.Field<int>(g.Play.Osd, "score"));
            });
        }

        [Fact]
        public void DisplayShowsDamageInvulnerabilityAndDeath()
        {
            g.Do(() =>
            {
                g.Fresh();
                Color[] screen = g.Screen();
                // Looks for orange in the on-screen display region x 50 to 149, y 50 to 79.
                Assert.Contains(Color.Orange, Enumerable.Range(50, 30).SelectMany(y => Enumerable.Range(50, 100).Select(x => screen[y * 1280 + x])));

                g.Play.Osd.GiveDamage(30);
                Assert.False(g.Play.Osd.IsVulnerable);
                g.Frames(49);
                Assert.False(g.Play.Osd.IsVulnerable);
                g.Frames(2);
                // Invulnerability after damage lasts more than 49 frames and ends by frame 51.
                Assert.True(g.Play.Osd.IsVulnerable);

                int lives = g.Play.Osd.LivesLeft;
                g.Put(800, 512);
                g.Frames(10);
                g.Play.Osd.GiveDamage(100);
                g.Frames(150);
                // Damage of 100 does not remove a life until between 150 and 220 frames have
                // passed.
                Assert.Equal(lives, g.Play.Osd.LivesLeft);
                g.Frames(70);
                Assert.Equal(lives - 1, g.Play.Osd.LivesLeft);
                Assert.Equal(100, g.Play.Osd.Health);
                // The respawn resets health to 100, puts the player at s0 and restores tile
                // [27,17].
                Assert.Equal(g.Play.Level.FindMarker("s0").Pos, g.Play.Player.Pos);
                Assert.Equal(0, g.Play.Level.Tiles[27, 17]);
            });
        }

        [Fact]
        public void DoorsLeadThroughEveryLevelInTurn()
        {
            g.Do(() =>
            {
                g.Fresh();
                string[] order = { "map1", "forest", "boss1", "snow", "boss2", "desert", "boss3", "castle", "boss4", "boss5" };
                for (int i = 1; i < order.Length; i++)
                {
                    // Each door must lead to the next level in order; one frame on the door is
                    // enough for the change, and the new level's cutscene is skipped.
                    Assert.Equal(order[i - 1], g.Play.Level.CutsceneId);
                    g.Put(Ent<Doorway>().Pos.X, Ent<Doorway>().Pos.Y);
                    g.Frames(1);
                    Assert.Equal(order[i], g.Play.Level.CutsceneId);
                    g.SkipCutscene();
                }
            });
        }

        [Fact]
        public void BossesFireTheirStreamsAndSinkAfterThreeHits()
        {
            g.Do(() =>
            {
                g.Fresh();
                g.Enter("boss4");
                Assert.Equal(new Vector2(800, 200), g.Play.Level.BossEnt.Pos);
                // Boss4 starts at (800,200) and has four bullet streams.
                Assert.Equal(4, TestGame.Field<BulletCollection[]>(g.Play.Level.BossEnt, "bulletCollections").Length);
                g.Enter("boss3");
                Assert.Equal(Boss.States.Dead, g.Play.Level.BossEnt.State);
                g.Enter("boss5");
                for (int i = 0; i < 3; i++) g.Play.Level.BossEnt.IsHit();
                // Three direct IsHit calls are not enough to take boss5 out of Fighting.
                Assert.Equal(Boss.States.Fighting, g.Play.Level.BossEnt.State);

                g.Enter("boss1");
                Boss boss = g.Play.Level.BossEnt;
                g.Hold(Keys.Right);
                g.Frames(100);
                g.Release();
                // Walks toward boss1, then fires three shots 12 frames apart.
                for (int i = 0; i < 3; i++) { g.Tap(Keys.X); g.Frames(12); }
                g.Frames(150);
                Assert.Equal(Boss.States.Dying, boss.State);
                for (int i = 0; i < 400 && boss.State == Boss.States.Dying; i++) g.Frames(1);
                Assert.Equal(Boss.States.Dead, boss.State);
                g.Frames(30);
                // Within 400 frames Dying becomes Dead, and 30 frames later the first Boss1_Death
                // line is on screen.
                Assert.Equal(CutsceneData.Boss1_Death[0, 0], OverlayText());
            });
        }

        [Fact]
        public void ViewScrollsLocksAndDrawsArtOrTiles()
        {
            g.Do(() =>
            {
                g.Fresh();
                Color tile = new Color(112, 112, 112);
                // Finds the first pixel on row 450 with the tile colour.
                System.Func<int> wallX = () => { Color[] s = g.Screen(); return Enumerable.Range(0, 1280).First(x => s[450 * 1280 + x] == tile); };
                int before = wallX();
                g.Hold(Keys.Right);
                g.Frames(60);
                g.Release();
                // Sixty frames of Right must shift that pixel more than 60 pixels left, which
                // shows the view scrolled.
                Assert.True(wallX() < before - 60);

                g.Enter("boss1");
                g.Hold(Keys.Right);
                g.Frames(60);
                // In boss1, pixel (5,5) still shows the tile colour after 60 frames of walking.
                Assert.Equal(tile, g.Screen()[5 * 1280 + 5]);

                g.Enter("forest");
                // Forest draws its background colour at pixel (5,5) instead.
                Assert.Equal(new Color(30, 60, 30), g.Screen()[5 * 1280 + 5]);
            });
        }

        [Fact]
        public void LevelsPlayTheirMusicAndActionsTheirSounds()
        {
            g.Do(() =>
            {
                g.Fresh();
                System.Reflection.FieldInfo music = typeof(Audio).GetField("music", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
                // Reads Audio's private music instance, which must be playing in map1.
                Assert.Equal(SoundState.Playing, ((SoundEffectInstance)music.GetValue(null)).State);
                g.Enter("desert");
                // In desert the music field is null.
                Assert.Null(music.GetValue(null));

                IDictionary sounds = (IDictionary)typeof(Audio).GetField("sounds", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
                sounds.Clear();
                g.Tap(Keys.Space);
                g.Tap(Keys.X);
                // Emptying the sound cache first means these keys prove that jumping and firing
                // each loaded their sound.
                Assert.True(sounds.Contains("sfx/girl_jump") && sounds.Contains("sfx/girl_fire"));
            });
        }

        [Fact]
        public void WorldMapTitleStartsTheIntro()
        {
            g.Do(() =>
            {
                g.Fresh();
                g.States.WorldMap.SetState(WorldMapMngr.States.OnTitle);
                Color[] title = g.Screen();
                Assert.Equal(new Color(29, 55, 83), title[5 * 1280 + 5]);
                Assert.Contains(Color.White, Enumerable.Range(200, 30).SelectMany(y => Enumerable.Range(200, 300).Select(x => title[y * 1280 + x])));
                g.Tap(Keys.Z);
                // Z on the title changes the screen colour and shows the first Map1 line.
                Assert.Equal(new Color(58, 110, 165), g.Screen()[5 * 1280 + 5]);
                Assert.Equal(CutsceneData.Map1[0, 0], OverlayText());
                g.SkipCutscene();
                // Returns the world map to Off after the intro is skipped.
                g.States.WorldMap.SetState(WorldMapMngr.States.Off);
            });
        }

        [Fact]
        public void DebugLinesDrawOnTopForOneFrame()
        {
            g.Do(() =>
            {
                g.Fresh();
                // Counts white pixels in x 200 to 399, y 20 to 34.
                System.Func<Color[], int> white = s => Enumerable.Range(20, 15).Sum(y => Enumerable.Range(200, 200).Count(x => s[y * 1280 + x] == Color.White));
                g.App.GfxData.DebugDraw.String("DEBUG LINE");
                Assert.True(white(g.Screen()) > 20);
                // The debug string appears on the next screenshot and is gone from the one after.
                Assert.Equal(0, white(g.Screen()));
            });
        }
    }
}
