using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Dortatra.GameStates;
using Dortatra.GameStates.PlayingGame;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Dortatra.Tests
{
    [CollectionDefinition("game")]
    public class GameCollection : ICollectionFixture<TestGame> { }

    /// <summary>
    /// One MyApp, started as Program starts it, on a thread of its own that owns the GL context;
    /// tests run their bodies there through Do and drive it a frame at a time, with keys held in
    /// MonoGame's own keyboard state.
    /// </summary>
    public sealed class TestGame : IDisposable
    {
        public MyApp App;
        BlockingCollection<Action> work = new BlockingCollection<Action>();
        List<Keys> keys;

        public StateMngr States { get { return App.StateMngr; } }
        public PlayingGameMngr Play { get { return App.StateMngr.PlayingGame; } }

        public TestGame()
        {
            Thread thread = new Thread(() =>
            {
                foreach (Action a in work.GetConsumingEnumerable())
                {
                    a();
                }
            });
            thread.IsBackground = true;
            thread.Start();
            Do(() =>
            {
                App = new MyApp();
                App.IsFixedTimeStep = false;
                App.RunOneFrame();
                keys = (List<Keys>)typeof(Keyboard).GetField("_keys", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            });
        }

        public void Do(Action body)
        {
            ExceptionDispatchInfo error = null;
            using (ManualResetEventSlim done = new ManualResetEventSlim())
            {
                work.Add(() =>
                {
                    try { body(); }
                    catch (Exception e) { error = ExceptionDispatchInfo.Capture(e); }
                    done.Set();
                });
                done.Wait();
            }
            if (error != null) error.Throw();
        }

        public void Frames(int n)
        {
            for (int i = 0; i < n; i++) App.Tick();
        }

        public void Hold(params Keys[] held) { keys.AddRange(held); }

        public void Release() { keys.Clear(); }

        /// <summary>Presses the key for one frame, then lets it go for one.</summary>
        public void Tap(Keys key)
        {
            Hold(key);
            Frames(1);
            Release();
            Frames(1);
        }

        /// <summary>Steps through the playing cutscene with Space until play resumes.</summary>
        public void SkipCutscene()
        {
            for (int i = 0; i < 3000 && (!States.SpeechOverlay.IsHidden || Field<Cutscenes.Base>(States.Cutscenes, "current").IsPlaying); i++)
            {
                Tap(Keys.Space);
            }
            Assert.True(States.SpeechOverlay.IsHidden);
        }

        /// <summary>
        /// A new PlayingGameMngr, as StateMngr builds it, with every level loaded afresh; play
        /// starts in map1 once its cutscene is stepped through.
        /// </summary>
        public void Fresh()
        {
            Release();
            SkipCutscene();
            States.PlayingGame = new PlayingGameMngr(App.GfxData, App.Assets, States);
            Play.SetIsActive(true);
            Frames(1);
            SkipCutscene();
        }

        public void Put(float x, float y)
        {
            Play.Player.Pos = new Vector2(x, y);
        }

        /// <summary>Enters a level as a door does and plays through its cutscene.</summary>
        public void Enter(string level)
        {
            Release();
            Play.AddMessage("change_level", level);
            Play.HaltEntUpdating = false;
            Frames(1);
            SkipCutscene();
        }

        public Color[] Screen()
        {
            App.StateMngr.Render(App.GfxData);
            Color[] pixels = new Color[1280 * 720];
            App.GraphicsDevice.GetBackBufferData(pixels);
            return pixels;
        }

        public static T Field<T>(object owner, string name)
        {
            Type t = owner.GetType();
            FieldInfo f = null;
            for (; f == null && t != null; t = t.BaseType)
            {
                f = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
            }
            return (T)f.GetValue(owner);
        }

        public void Dispose()
        {
            work.CompleteAdding();
        }
    }
}
