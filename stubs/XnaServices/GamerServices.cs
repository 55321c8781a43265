// Stand-in for XNA's Microsoft.Xna.Framework.GamerServices (sign-in, profiles, the Guide and the
// store), which MonoGame lacks. Profiles are local: signing in gives "Player1".."Player4" on the
// lowest free pads, each on LIVE, no guest and allowed online sessions. The store answers "unpaid".
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Storage;

namespace Microsoft.Xna.Framework.GamerServices
{
    public abstract class Gamer
    {
        internal static readonly List<SignedInGamer> signedIn = new List<SignedInGamer>();
        static readonly SignedInGamerCollection signedInGamers = new SignedInGamerCollection(signedIn);

        public static SignedInGamerCollection SignedInGamers
        {
            get { return signedInGamers; }
        }

        internal Gamer(string gamertag)
        {
            Gamertag = gamertag;
        }

        public string Gamertag { get; private set; }

        public object Tag { get; set; }

        /// <summary>
        /// Profiles are never signed out here.
        /// </summary>
        public bool IsDisposed
        {
            get { return false; }
        }

        public GamerProfile GetProfile()
        {
            return new GamerProfile();
        }
    }

    public sealed class SignedInGamer : Gamer
    {
        internal SignedInGamer(PlayerIndex playerIndex)
            : base("Player" + ((int)playerIndex + 1))
        {
            PlayerIndex = playerIndex;
            Presence = new GamerPresence();
            Privileges = new GamerPrivileges();
        }

        public PlayerIndex PlayerIndex { get; private set; }

        public bool IsGuest
        {
            get { return false; }
        }

        public bool IsSignedInToLive
        {
            get { return true; }
        }

        public GamerPresence Presence { get; private set; }

        public GamerPrivileges Privileges { get; private set; }
    }

    public class GamerCollection<T> : ReadOnlyCollection<T> where T : Gamer
    {
        internal GamerCollection(IList<T> list)
            : base(list)
        {
        }
    }

    public class SignedInGamerCollection : GamerCollection<SignedInGamer>
    {
        internal SignedInGamerCollection(IList<SignedInGamer> list)
            : base(list)
        {
        }

        /// <summary>
        /// The profile signed in on that pad, or null.
        /// </summary>
        public SignedInGamer this[PlayerIndex index]
        {
            get
            {
                foreach (SignedInGamer gamer in this)
                {
                    if (gamer.PlayerIndex == index)
                        return gamer;
                }
                return null;
            }
        }
    }

    public class GamerPresence
    {
        public GamerPresenceMode PresenceMode { get; set; }
    }

    public enum GamerPresenceMode
    {
        AtMainMenu,
    }

    public class GamerPrivileges
    {
        public bool AllowOnlineSessions
        {
            get { return true; }
        }
    }

    public class GamerProfile
    {
        internal GamerProfile()
        {
            GamerPicture = new Texture2D(GamerServicesComponent.game.GraphicsDevice, 64, 64);
            GamerPicture.SetData(new Color[64 * 64]);
        }

        /// <summary>
        /// A blank (transparent) 64x64 picture.
        /// </summary>
        public Texture2D GamerPicture { get; private set; }
    }

    /// <summary>
    /// Keeps the game for the graphics device of gamer pictures, and completes the pending
    /// asynchronous operations (session searches and joins) in its Update, on the game's thread.
    /// </summary>
    public class GamerServicesComponent : GameComponent
    {
        internal static Game game;
        static readonly Queue<AsyncResult> pending = new Queue<AsyncResult>();

        public GamerServicesComponent(Game game)
            : base(game)
        {
            GamerServicesComponent.game = game;
        }

        /// <summary>
        /// Queues an operation to complete at the next Update.
        /// </summary>
        internal static void CompleteLater(AsyncResult result)
        {
            lock (pending)
                pending.Enqueue(result);
        }

        public override void Update(GameTime gameTime)
        {
            while (true)
            {
                AsyncResult result;
                lock (pending)
                {
                    if (pending.Count == 0)
                        break;
                    result = pending.Dequeue();
                }
                result.Complete();
            }
            base.Update(gameTime);
        }
    }

    public class GamerPrivilegeException : Exception
    {
    }

    public static class Guide
    {
        /// <summary>
        /// The store's answer is "unpaid"; only a test may set this to false.
        /// </summary>
        public static bool SimulateTrialMode { get; set; } = true;

        public static bool IsTrialMode
        {
            get { return SimulateTrialMode; }
        }

        /// <summary>
        /// No guide is ever shown.
        /// </summary>
        public static bool IsVisible
        {
            get { return false; }
        }

        /// <summary>
        /// Signs profiles in at once on the lowest free pads, one per pane.
        /// </summary>
        public static void ShowSignIn(int paneCount, bool onlineOnly)
        {
            // Nobody signs out here, so the pads in use are always the lowest ones.
            for (int i = 0; i < paneCount && Gamer.signedIn.Count < 4; i++)
                Gamer.signedIn.Add(new SignedInGamer((PlayerIndex)Gamer.signedIn.Count));
        }

        /// <summary>
        /// Nothing can be bought here, so nothing changes.
        /// </summary>
        public static void ShowMarketplace(PlayerIndex player)
        {
        }

        /// <summary>
        /// Completes at once with that player's storage device and calls the callback.
        /// </summary>
        public static IAsyncResult BeginShowStorageDeviceSelector(PlayerIndex player, AsyncCallback callback, object state)
        {
            AsyncResult result = new AsyncResult(new StorageDevice(player), callback, state);
            result.Complete();
            return result;
        }

        public static StorageDevice EndShowStorageDeviceSelector(IAsyncResult result)
        {
            return (StorageDevice)((AsyncResult)result).Result;
        }
    }

    /// <summary>
    /// The result of an asynchronous call of these stand-ins.
    /// </summary>
    internal class AsyncResult : IAsyncResult
    {
        readonly AsyncCallback callback;
        readonly ManualResetEvent done = new ManualResetEvent(false);

        public AsyncResult(object result, AsyncCallback callback, object state)
        {
            Result = result;
            this.callback = callback;
            AsyncState = state;
        }

        public object Result { get; private set; }
        public object AsyncState { get; private set; }
        public WaitHandle AsyncWaitHandle { get { return done; } }
        public bool CompletedSynchronously { get { return false; } }
        public bool IsCompleted { get; private set; }

        public void Complete()
        {
            IsCompleted = true;
            done.Set();
            if (callback != null)
                callback(this);
        }
    }
}
