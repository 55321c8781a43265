using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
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
                // Each game keeps its profiles (the storage stand-in's folders) in a folder of its own.
                string saves = Directory.CreateTempSubdirectory("VelbeTo.Tests.").FullName;
                try
                {
                    Environment.SetEnvironmentVariable("XDG_DATA_HOME", saves);
                    Guide.SimulateTrialMode = trial;
                    using (Play play = new Play())
                        test(play);
                }
                catch (Exception e) { error = e; }
                finally
                {
                    Directory.Delete(saves, true);
                    done.Set();
                }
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
        private static readonly FieldInfo gameTimer = typeof(Game).GetField("_gameTimer", BindingFlags.NonPublic | BindingFlags.Instance);
        private static readonly FieldInfo previousTicks = typeof(Game).GetField("_previousTicks", BindingFlags.NonPublic | BindingFlags.Instance);
        private static readonly FieldInfo accumulatedTime = typeof(Game).GetField("_accumulatedElapsedTime", BindingFlags.NonPublic | BindingFlags.Instance);
        private static readonly MethodInfo runUIThreadWork =
            typeof(Game).Assembly.GetType("Microsoft.Xna.Framework.Threading").GetMethod("Run", BindingFlags.NonPublic | BindingFlags.Static);

        public Game1 Game = new Game1();

        public Play()
        {
            // Disposing a game shuts the audio down and clears MonoGame's content type creators,
            // the intro's reader with them: the next game needs both again.
            typeof(SoundEffect).GetMethod("PlatformInitialize", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
            Microsoft.Xna.Framework.Media.VideoReader.Register();
            Hold();
            Frames(3);
        }

        public ScreenManager ScreenManager
        {
            get { return Game.Components.OfType<ScreenManager>().Single(); }
        }

        public void Frames(int count)
        {
            // Each frame is one update of a sixtieth of a second, at once, whatever the clock says,
            // and only the last one is drawn (drawing takes longer than all the rest). As MonoGame's
            // own loop does after each tick, the graphics work that other threads (the save thread's
            // message boxes) left for this one runs then.
            for (int i = 0; i < count; i++)
            {
                if (i < count - 1)
                    Game.SuppressDraw();
                Stopwatch timer = (Stopwatch)gameTimer.GetValue(Game);
                if (timer != null)
                {
                    previousTicks.SetValue(Game, timer.Elapsed.Ticks);
                    accumulatedTime.SetValue(Game, Game.TargetElapsedTime);
                }
                Game.RunOneFrame();
                runUIThreadWork.Invoke(null, null);
            }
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
