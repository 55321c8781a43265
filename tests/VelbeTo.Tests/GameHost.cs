using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;

namespace VelbeTo.Tests
{
    /// <summary>
    /// Runs the game in this process, on one thread of its own: MonoGame binds itself to the thread
    /// that made the first Game, so every test's game work goes through Run.
    /// </summary>
    public static class GameHost
    {
        private static readonly BlockingCollection<Action> work = new BlockingCollection<Action>();

        static GameHost()
        {
            Thread thread = new Thread(() => { foreach (Action action in work.GetConsumingEnumerable()) action(); });
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>
        /// Starts a game (trial or full version) up to the title screen, runs the test on it and
        /// disposes it.
        /// </summary>
        public static void Run(bool trial, Action<Play> test)
        {
            Exception error = null;
            ManualResetEventSlim done = new ManualResetEventSlim();
            work.Add(() =>
            {
                try
                {
                    Guide.SimulateTrialMode = trial;
                    using (Play play = new Play())
                        test(play);
                }
                catch (Exception e) { error = e; }
                finally { done.Set(); }
            });
            done.Wait();
            if (error != null)
                ExceptionDispatchInfo.Capture(error).Throw();
        }
    }

    /// <summary>
    /// One game, stepped frame by frame, with the keyboard standing in for pad one.
    /// </summary>
    public class Play : IDisposable
    {
        private static readonly MethodInfo setKeys =
            typeof(Keyboard).GetMethod("SetKeys", BindingFlags.NonPublic | BindingFlags.Static);

        public Game1 Game = new Game1();

        public Play()
        {
            Hold();
            Frames(3);
        }

        public ScreenManager ScreenManager
        {
            get { return Game.Components.OfType<ScreenManager>().Single(); }
        }

        public void Frames(int count)
        {
            for (int i = 0; i < count; i++)
                Game.RunOneFrame();
        }

        /// <summary>
        /// Holds these keys down from now on (none: all are up).
        /// </summary>
        public void Hold(params Keys[] keys)
        {
            setKeys.Invoke(null, new object[] { new List<Keys>(keys) });
        }

        /// <summary>
        /// Presses and releases the keys, one after the other, then lets the screens move on.
        /// </summary>
        public void Press(params Keys[] keys)
        {
            foreach (Keys key in keys)
            {
                Hold(key);
                Frames(1);
                Hold();
                Frames(40);
            }
        }

        /// <summary>
        /// The screen of that type in the top-level managers and their stacks, or null.
        /// </summary>
        public T Find<T>() where T : GameScreen
        {
            foreach (Manager manager in ScreenManager.GetScreens)
            {
                if (manager is T)
                    return (T)(GameScreen)manager;
                foreach (GameScreen screen in manager.Screens)
                    if (screen is T)
                        return (T)screen;
            }
            return null;
        }

        /// <summary>
        /// The popups on the popup layer's stack, top first.
        /// </summary>
        public List<GameScreen> Popups
        {
            get { return ((Manager)ScreenManager.PopupList["PopupInitializer"]).Screens; }
        }

        public void Dispose()
        {
            Hold();
            Game.Dispose();
        }
    }
}
