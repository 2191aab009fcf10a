/*
 * Checks the rules that gameplay, menus and cutscenes rely on. AttemptMoveX and AttemptMoveY
 * should stop a box flush against solid tiles, and map1's tile codes and entities should load as
 * expected. Results should report its contacts correctly, health and lives should stay in range,
 * and ramps, text wrapping and sprite-sheet cycling should give known values. Dialog and slider
 * state changes, message timing, cutscene start-up, and bullet hits on the player, enemies and the
 * boss are also covered. Tests that touch the level call g.Fresh inside g.Do so that each one
 * starts from a newly built PlayingGameMngr on the game thread.
 */
using System.Collections;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Dortatra.Collision;
using Dortatra.Cutscenes;
using Dortatra.Data;
using Dortatra.Engine;
using Dortatra.Ent;
using Dortatra.Gameplay;
using Dortatra.Gfx;
using Dortatra.Menu;
using Dortatra.Misc;
using Xunit;

namespace Dortatra.Tests
{
    /// <summary>The rules the jobs rest on.</summary>
    [Collection("game")]
    public class RuleTests
    {
        TestGame g;
        public RuleTests(TestGame g) { this.g = g; }

        /// <summary>
        /// Moves a 31x31 box from (x, y) by dist along one axis and returns the filled Results. The
        /// traces below show that the box covers pixels x to x+31, so it is 32 wide on the level's
        /// 32-pixel grid.
        /// </summary>
        static Results Move(Level level, bool alongX, float x, float y, float dist)
        {
            Results r = new Results { DistReq = dist };
            if (alongX) level.AttemptMoveX(new Vector2(x, y), new Vector2(31, 31), r);
            else level.AttemptMoveY(new Vector2(x, y), new Vector2(31, 31), r);
            return r;
        }

        [Fact]
        public void AttemptMoveStopsFlushAtWallsFloorsCeilingsAndHalfBlocks()
        {
            g.Do(() =>
            {
                g.Fresh();
                Level map1 = g.Play.Level;
                // Moving right from 1278 stops after 2, so the right edge at 1278 + 31 + 2 = 1311
                // sits just before the wall at 1312. Moving left from 34 stops after 2, on the
                // boundary at 32.
                Assert.Equal(2, Move(map1, true, 1278, 512, 5).DistPossible);
                Assert.Equal(-2, Move(map1, true, 34, 100, -5).DistPossible);
                // Falling from y = 500 stops after 12, so the bottom edge at 512 + 31 = 543 sits
                // on the floor at 544. Rising from 40 stops after 8, on the ceiling at 32.
                Assert.Equal(12, Move(map1, false, 200, 500, 20).DistPossible);
                Assert.Equal(-8, Move(map1, false, 200, 40, -10).DistPossible);
                // Moving up from 515 stops after 3, at 512. The only tile codes touched are -1 and
                // 1.
                Results half = Move(map1, false, 320, 515, -5);
                Assert.Equal(-3, half.DistPossible);
                Assert.True(half.OnlyTouched(-1, 1));
                Assert.Equal(5, Move(map1, true, 200, 300, 5).DistPossible);
                // A zero-distance move goes nowhere and records no touched tiles.
                Results still = Move(map1, true, 200, 300, 0);
                Assert.Equal(0, still.DistPossible);
                Assert.Equal(0, still.TilesTouchedCount);
                // A box only 20 tall falls 23 from y = 500, so its bottom edge 523 + 20 = 543
                // lands on the same floor at 544 as the taller box.
                Results shortBox = new Results { DistReq = 30 };
                map1.AttemptMoveY(new Vector2(200, 500), new Vector2(31, 20), shortBox);
                Assert.Equal(23, shortBox.DistPossible);
            });
        }

        [Fact]
        public void ReadTileDataMapsCodesToTilesAndEntities()
        {
            g.Do(() =>
            {
                g.Fresh();
                Level map1 = g.Play.Level;
                Assert.Equal(60, map1.Width);
                Assert.Equal(21, map1.Height);
                // Spot checks of Tiles[x, y] cover each code from 0 to 3 and two cells that hold
                // -1.
                Assert.Equal(new[] { 0, 1, 2, 3, -1, -1 }, new[] { map1.Tiles[0, 0], map1.Tiles[10, 15], map1.Tiles[15, 12], map1.Tiles[19, 19], map1.Tiles[1, 1], map1.Tiles[3, 16] });
                Assert.Equal(new[] { 0, 0, 0 }, new[] { map1.Tiles[26, 17], map1.Tiles[27, 17], map1.Tiles[28, 17] });
                ILookup<System.Type, object> ents = map1.Ents.Cast<object>().ToLookup(e => e.GetType());
                // Expected entity counts, in the order listed: one coin, one generic marker, four
                // cannons, one temporary platform, one patroller, one doorway and one default
                // player.
                Assert.Equal(new[] { 1, 1, 4, 1, 1, 1, 1 }, new[] { typeof(Coin), typeof(Marker_generic), typeof(Cannon), typeof(TempPlatform), typeof(Patroller), typeof(Doorway), typeof(Player_default) }.Select(t => ents[t].Count()));
                // FindMarker returns the marker named s0 at its position and null for a name map1
                // does not have.
                Assert.Equal(new Vector2(96, 512), map1.FindMarker("s0").Pos);
                Assert.Null(map1.FindMarker("s1"));
            });
        }

        [Fact]
        public void ResultsOnlyTouchedNeedsAContactAndDidTouchAnyFindsOne()
        {
            // A new Results has touched nothing, so OnlyTouched and DidTouchAny both return false.
            Results r = new Results();
            Assert.False(r.OnlyTouched(-1));
            Assert.False(r.DidTouchAny(0));
            // Only the first TilesTouchedCount entries count. Here that is -1 and 1, so the 2 and
            // the zeros after them are ignored and DidTouchAny(2) is false. OnlyTouched(1) is
            // false because -1 was touched as well.
            r.TilesTouched = new[] { -1, 1, 2, 0, 0, 0 };
            r.TilesTouchedCount = 2;
            Assert.True(r.OnlyTouched(-1, 1));
            Assert.False(r.OnlyTouched(1));
            Assert.True(r.DidTouchAny(1));
            Assert.False(r.DidTouchAny(2));
            // With the count set back to zero, OnlyTouched fails even for codes that are in the
            // array, so it needs at least one contact to pass.
            r.TilesTouchedCount = 0;
            Assert.False(r.OnlyTouched(-1, 1));
        }

        [Fact]
        public void OsdClampsHealthAndRerollsLivesAfterTheLast()
        {
            Osd osd = new Osd(null, null);
            Assert.InRange(osd.LivesLeft, 3, 8);
            // 130 damage takes health from 100 to 0, and health does not go below 0.
            osd.GiveDamage(130);
            Assert.Equal(0, osd.Health);
            int lives = osd.LivesLeft;
            // Losing a life takes one off LivesLeft and restores health to 100.
            osd.LoseLife();
            Assert.Equal(lives - 1, osd.LivesLeft);
            Assert.Equal(100, osd.Health);
            while (osd.LivesLeft > 0) osd.LoseLife();
            // LoseLife called with no lives left sets LivesLeft back into the range 3 to 8, the
            // same range a new Osd starts in.
            osd.LoseLife();
            Assert.InRange(osd.LivesLeft, 3, 8);
        }

        [Fact]
        public void LerpRampsRiseHoldFallAndRepeat()
        {
            // At step 1 of 4 from (0, 0) to (8, 8), the result is a quarter of the way: (2, 2).
            Assert.Equal(new Vector2(2, 2), Lerp.Calc(0, 0, 8, 8, 1, 4));
            // With a rise of 8 over a period of 32, the value at 4 is halfway up (127), the value
            // at 20 is holding at 255, and the value at 28 is falling through 127. The value at 36
            // equals the value at 4, so the ramp repeats every 32.
            Assert.Equal(new[] { 0, 127, 255, 255, 127, 127 }, new[] { 0, 4, 8, 20, 28, 36 }.Select(v => Lerp.RampUpDown(v, 255, 8, 32)));
            Assert.Equal(255, Lerp.RampUp(20, 255, 16));
            // Halfway up, 255 * 8 / 16 = 127.5 comes out as 127 on RampUp, and RampDown gives the
            // rest: 255 - 127 = 128.
            Assert.Equal(127, Lerp.RampUp(8, 255, 16));
            Assert.Equal(128, Lerp.RampDown(8, 255, 16));
        }

        [Fact]
        public void TextWindowParsesTagsWrapsAndCentres()
        {
            Microsoft.Xna.Framework.Graphics.SpriteFont font = g.App.Assets.Font("debug");
            TextWindow window = new TextWindow(g.App.Assets);
            // The {c:red} tag becomes a chunk of its own with text "red" and colour Red, the
            // {i:...} tag becomes an Icon chunk, and the newline is a chunk too. That gives six
            // chunks, and the newline pushes "ef" down one LineSpacing.
            window.Set("ab{c:red}cd {i:icon/tick}\nef", font, new Rectangle(0, 0, 400, 200));
            // The chunks array is read once here and read again after later Set calls, so those
            // asserts depend on Set reusing the same array.
            TextWindowChunk[] chunks = TestGame.Field<TextWindowChunk[]>(window, "chunks");
            Assert.Equal(6, TestGame.Field<int>(window, "chunkCount"));
            Assert.Equal(new[] { "ab", "red", "cd", "icon/tick", "\n", "ef" }, chunks.Take(6).Select(c => c.Text));
            Assert.Equal(TextWindowChunk.Types.Icon, chunks[3].Type);
            Assert.Equal(Color.Red, chunks[1].Color);
            Assert.Equal(font.LineSpacing, chunks[5].Bounds.Y);

            int word = (int)font.MeasureString("aaa").X;
            int space = (int)font.MeasureString(" ").X;
            // The box is only 5 pixels wider than "aaa " needs, so "bbb" wraps to the next line at
            // the box's left edge, x = 10.
            window.Set("aaa bbb", font, new Rectangle(10, 0, word + space + 5, 200));
            Assert.Equal(new Point(10, font.LineSpacing), chunks[1].Bounds.Location);
            window.Set("aaa", font, new Rectangle(0, 0, 200, 200), TextWindow.Justification.Centre);
            // The centred offset is (200 - word - space) / 2, so the trailing space counts in the
            // line width.
            Assert.Equal((200 - word - space) / 2, chunks[0].Bounds.X);
            // 150 one-letter words give 150 chunks, one per word.
            window.Set(string.Join(" ", Enumerable.Repeat("a", 150)), font, new Rectangle(0, 0, 400, 2000));
            Assert.Equal(150, TestGame.Field<int>(window, "chunkCount"));
        }

        [Fact]
        public void SpriteSheetCyclesFromStartUpToButNotIncludingEnd()
        {
            SpriteSheet sheet = new SpriteSheet(null, new Point(9, 16), new Point(54, 81));
            sheet.SetAnimation(3);
            // Two updates of 5 are not enough to leave the first cell.
            sheet.Update(5);
            sheet.Update(5);
            Assert.Equal(Point.Zero, TestGame.Field<Point>(sheet, "m_currentCell"));
            // Six updates of 11 each step through columns 0 to 3 of row 2 and then wrap back to
            // column 0.
            var cells = Enumerable.Range(0, 6).Select(i => { sheet.Update(11); return TestGame.Field<Point>(sheet, "m_currentCell"); }).ToArray();
            Assert.Equal(new[] { new Point(0, 2), new Point(1, 2), new Point(2, 2), new Point(3, 2), new Point(0, 2), new Point(1, 2) }, cells);
        }

        [Fact]
        public void DialogDefersSelectionAndOpensAndClosesWithItsControls()
        {
            UpdateData update = new UpdateData(null, new Vector2(1280, 720));
            DialogBase dialog = new DialogBase(new DialogMngr(null), "d", null);
            ControlBase a = new ControlBase(null, "a");
            ControlBase b = new ControlBase(null, "b");
            dialog.AddControl(a);
            dialog.AddControl(b);
            // SetSelected only records the choice; it takes effect on the next Update, both before
            // the dialog opens and after.
            dialog.SetSelected("a");
            Assert.False(a.IsSelected);
            // Open and Close each move through Opening and Closing, and here one Update is enough
            // to reach Open and Closed.
            dialog.Open();
            Assert.Equal(DialogBase.States.Opening, dialog.State);
            dialog.Update(update);
            Assert.True(a.IsSelected);
            Assert.Equal(DialogBase.States.Open, dialog.State);
            dialog.SetSelected("b");
            Assert.True(a.IsSelected && !b.IsSelected);
            dialog.Update(update);
            Assert.True(b.IsSelected && !a.IsSelected);
            dialog.Close();
            Assert.Equal(DialogBase.States.Closing, dialog.State);
            dialog.Update(update);
            Assert.Equal(DialogBase.States.Closed, dialog.State);
        }

        [Fact]
        public void SliderWrapsPastEitherEnd()
        {
            g.Do(() =>
            {
                UpdateData update = new UpdateData(null, new Vector2(1280, 720));
                ControlCogSlider slider = new ControlCogSlider(g.App.Assets, "v", "icon/tick", 640, 100, 400, "{0}", true, "v", 0, 10, 3, 1);
                slider.State = ControlBase.States.OpenActive;
                slider.IsSelected = true;
                // Holds a key for one update of the slider alone and then releases it, so every
                // press gives one edge. The text after each press is returned.
                System.Func<Keys, string> press = key =>
                {
                    g.Hold(key);
                    update.Input.Update(update.ScreenSize);
                    slider.Update(update, false);
                    g.Release();
                    update.Input.Update(update.ScreenSize);
                    return TestGame.Field<string>(slider, "text");
                };
                // From the starting value the texts run 4, 1, 10 and 0: the second Left goes below
                // the minimum of 0 and comes back at the maximum of 10, and Z sets the value to 0.
                Assert.Equal(new[] { "4", "1", "10", "0" }, new[] { Keys.Right, Keys.Left, Keys.Left, Keys.Z }.Select(press));
            });
        }

        [Fact]
        public void CharacterMessageOpensInTwentyStepsAndClosesInTwentyFive()
        {
            UpdateData update = new UpdateData(null, new Vector2(1280, 720));
            CharacterMessage message = new CharacterMessage(null, g.App.Assets);
            Assert.True(message.IsClosed);
            message.SetContent("Hello", "char/hero");
            message.Open();
            // Nineteen updates leave the message short of fully open and the twentieth opens it.
            // Closing takes twenty-five updates in the same way.
            for (int i = 0; i < 19; i++) message.Update(update);
            Assert.False(message.IsFullyOpen);
            message.Update(update);
            Assert.True(message.IsFullyOpen);
            message.Close();
            for (int i = 0; i < 24; i++) message.Update(update);
            Assert.False(message.IsClosed);
            message.Update(update);
            Assert.True(message.IsClosed);

            // A message set up with Init and no SetContent must still open and render. The render
            // call runs inside g.Do, on the thread that owns the device.
            CharacterMessage bare = new CharacterMessage(null, g.App.Assets);
            bare.Init();
            bare.Open();
            bare.Update(update);
            g.Do(() =>
            {
                g.App.GfxData.MainTarget.Sprites.Use(true);
                bare.Render(g.App.GfxData);
                g.App.GfxData.MainTarget.Sprites.Use(false);
            });
        }

        [Fact]
        public void CutscenesStartTheirTableByIdAndIgnoreUnknownIds()
        {
            g.Do(() =>
            {
                g.Fresh();
                // Neither of these ids opens the speech overlay; it is still hidden after three
                // frames.
                g.States.Cutscenes.Start("boss1");
                g.States.Cutscenes.Start("win");
                g.Frames(3);
                Assert.True(g.States.SpeechOverlay.IsHidden);
                var tables = new (string, string[,])[] {
                    ("intro", CutsceneData.Map1), ("forest", CutsceneData.Forest), ("snow", CutsceneData.Snow),
                    ("desert", CutsceneData.Desert), ("castle", CutsceneData.Castle), ("boss3", CutsceneData.Boss3_Entry),
                    ("boss5", CutsceneData.FinalBoss_Entry), ("boss1_death", CutsceneData.Boss1_Death),
                    ("boss2_death", CutsceneData.Boss2_Death), ("boss4_death", CutsceneData.Boss4_Death), ("boss5_death", CutsceneData.FinalBoss_Death) };
                // For each id, two frames after Start the overlay's menu text is expected to equal
                // the first cell of that id's table; the cutscene is then skipped so that the next
                // one starts from play.
                foreach (var (id, table) in tables)
                {
                    g.States.Cutscenes.Start(id);
                    g.Frames(2);
                    Assert.Equal(table[0, 0], TestGame.Field<string>(TestGame.Field<object>(g.States.SpeechOverlay, "menuOverlay"), "text"));
                    g.SkipCutscene();
                }

                DataDriven win = new DataDriven(g.App.GfxData, g.App.Assets, g.States, CutsceneData.Win);
                win.Start();
                // The Win table is run directly through DataDriven, tapping Space each step, with
                // a cap of 400 steps so the loop ends even if it never finishes.
                for (int i = 0; i < 400 && (win.IsPlaying || !g.States.SpeechOverlay.IsHidden); i++)
                {
                    if (win.IsPlaying) win.Update(null);
                    g.Tap(Keys.Space);
                }
                Assert.True(g.States.SpeechOverlay.IsHidden && !win.IsPlaying);
            });
        }

        [Fact]
        public void BulletsHitTheirTargetsOnceAndLeaveWithTheLevel()
        {
            g.Do(() =>
            {
                g.Fresh();
                BulletCollection bullets = new BulletCollection();
                ICollection flying = TestGame.Field<ICollection>(bullets, "bullets");
                // A still bullet 20 pixels from the player hits for 15, leaving 85, and is
                // removed. A second bullet at the player right after leaves health at 85 and is
                // also removed.
                bullets.Fire(0, g.Play.Player.Pos + new Vector2(20, 0));
                bullets.UpdateToHurtPlayer(g.Play, 15);
                Assert.Equal(85, g.Play.Osd.Health);
                Assert.Empty(flying);
                bullets.Fire(0, g.Play.Player.Pos);
                bullets.UpdateToHurtPlayer(g.Play, 15);
                Assert.Equal(85, g.Play.Osd.Health);
                Assert.Empty(flying);
                // Bullets at either edge of the level, each moving outward, are removed.
                bullets.Fire(-5, new Vector2(2, 100));
                bullets.Fire(5, new Vector2(g.Play.Level.Width * 32 - 2, 100));
                bullets.UpdateToHurtEnemies(g.Play);
                Assert.Empty(flying);

                Patroller patroller = g.Play.Level.Ents.OfType<Patroller>().First();
                // The first bullet kills the patroller and is removed; a bullet fired at the dead
                // patroller stays in flight.
                bullets.Fire(0, patroller.Pos);
                bullets.UpdateToHurtEnemies(g.Play);
                Assert.False(patroller.IsAlive);
                Assert.Empty(flying);
                bullets.Fire(0, patroller.Pos);
                bullets.UpdateToHurtEnemies(g.Play);
                Assert.Single(flying);

                g.Enter("boss1");
                bullets = new BulletCollection();
                // After boss1 is entered, three bullets fired at the boss's HitPoint put it in the
                // Dying state.
                for (int i = 0; i < 3; i++) { bullets.Fire(0, g.Play.Level.BossEnt.HitPoint); bullets.UpdateToHurtBoss(g.Play); }
                Assert.Equal(Boss.States.Dying, g.Play.Level.BossEnt.State);
            });
        }
    }
}
