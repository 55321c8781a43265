// Stand-in for XNA's Microsoft.Xna.Framework.Net, which MonoGame lacks: a same-machine network
// session of the signed-in profiles. No other machine is reachable, so searches find nothing and
// joins fail with SessionNotFound.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using Microsoft.Xna.Framework.GamerServices;

namespace Microsoft.Xna.Framework.Net
{
    public sealed class NetworkSession : IDisposable
    {
        readonly List<LocalNetworkGamer> localGamers = new List<LocalNetworkGamer>();
        readonly List<NetworkGamer> allGamers = new List<NetworkGamer>();
        readonly Queue<Action> events = new Queue<Action>();

        NetworkSession(NetworkSessionType sessionType, int maxLocalGamers, int maxGamers, NetworkSessionProperties sessionProperties)
        {
            SessionType = sessionType;
            MaxGamers = maxGamers;
            SessionProperties = sessionProperties;
            SessionState = NetworkSessionState.Lobby;
            LocalGamers = new GamerCollection<LocalNetworkGamer>(localGamers);
            AllGamers = new GamerCollection<NetworkGamer>(allGamers);
            // Nothing ever adds to this list, so RemoteGamers stays empty for the whole session.
            RemoteGamers = new GamerCollection<NetworkGamer>(new List<NetworkGamer>());

            NetworkMachine machine = new NetworkMachine(AllGamers);
            foreach (SignedInGamer signedInGamer in Gamer.SignedInGamers)
            {
                if (localGamers.Count == maxLocalGamers)
                    break;
                LocalNetworkGamer gamer = new LocalNetworkGamer(this, signedInGamer, (byte)localGamers.Count, machine);
                localGamers.Add(gamer);
                allGamers.Add(gamer);
                QueueEvent(() => Raise(GamerJoined, new GamerJoinedEventArgs(gamer)));
            }
        }

        /// <summary>
        /// A session of the signed-in profiles (at most maxLocalGamers), the first one host.
        /// </summary>
        public static NetworkSession Create(NetworkSessionType sessionType, int maxLocalGamers, int maxGamers, int privateGamerSlots, NetworkSessionProperties sessionProperties)
        {
            // privateGamerSlots is ignored and no count is range-checked here, unlike XNA, which
            // throws ArgumentOutOfRangeException for counts outside its limits.
            if (Gamer.SignedInGamers.Count == 0)
                throw new InvalidOperationException("No profile is signed in.");
            return new NetworkSession(sessionType, maxLocalGamers, maxGamers, sessionProperties);
        }

        /// <summary>
        /// Completes at the next GamerServicesComponent update with no session: there is no other
        /// machine to find.
        /// </summary>
        public static IAsyncResult BeginFind(NetworkSessionType sessionType, int maxLocalGamers, NetworkSessionProperties searchProperties, AsyncCallback callback, object asyncState)
        {
            AsyncResult result = new AsyncResult(new AvailableNetworkSessionCollection(), callback, asyncState);
            GamerServicesComponent.CompleteLater(result);
            return result;
        }

        public static AvailableNetworkSessionCollection EndFind(IAsyncResult result)
        {
            return (AvailableNetworkSessionCollection)((AsyncResult)result).Result;
        }

        /// <summary>
        /// Completes at the next GamerServicesComponent update; ending it throws SessionNotFound.
        /// </summary>
        public static IAsyncResult BeginJoin(AvailableNetworkSession availableSession, AsyncCallback callback, object asyncState)
        {
            AsyncResult result = new AsyncResult(null, callback, asyncState);
            GamerServicesComponent.CompleteLater(result);
            return result;
        }

        /// <summary>
        /// Completes at the next GamerServicesComponent update; ending it throws SessionNotFound.
        /// </summary>
        public static IAsyncResult BeginJoinInvited(IEnumerable<SignedInGamer> localGamers, AsyncCallback callback, object asyncState)
        {
            return BeginJoin(null, callback, asyncState);
        }

        public static NetworkSession EndJoin(IAsyncResult result)
        {
            throw new NetworkSessionJoinException { JoinError = NetworkSessionJoinError.SessionNotFound };
        }

        public static NetworkSession EndJoinInvited(IAsyncResult result)
        {
            throw new NetworkSessionJoinException { JoinError = NetworkSessionJoinError.SessionNotFound };
        }

        /// <summary>
        /// No invite can come here, so this is never raised.
        /// </summary>
        public static event EventHandler<InviteAcceptedEventArgs> InviteAccepted { add { } remove { } }

        public GamerCollection<NetworkGamer> AllGamers { get; private set; }
        public GamerCollection<LocalNetworkGamer> LocalGamers { get; private set; }
        public GamerCollection<NetworkGamer> RemoteGamers { get; private set; }

        /// <summary>
        /// The session lives on this machine, which hosts it.
        /// </summary>
        public bool IsHost
        {
            get { return true; }
        }

        public int MaxGamers { get; private set; }
        public NetworkSessionState SessionState { get; private set; }
        public NetworkSessionType SessionType { get; private set; }
        public NetworkSessionProperties SessionProperties { get; private set; }
        /// <summary>
        /// These two are only stored and nothing here reads them, whereas XNA acts on them when
        /// gamers join or the host leaves.
        /// </summary>
        public bool AllowHostMigration { get; set; }
        public bool AllowJoinInProgress { get; set; }

        public event EventHandler<GamerJoinedEventArgs> GamerJoined;
        public event EventHandler<GameStartedEventArgs> GameStarted;
        public event EventHandler<GameEndedEventArgs> GameEnded;

        /// <summary>
        /// Nobody leaves, the host stays and the session ends only by Dispose, so these three are
        /// never raised.
        /// </summary>
        public event EventHandler<GamerLeftEventArgs> GamerLeft { add { } remove { } }
        public event EventHandler<NetworkSessionEndedEventArgs> SessionEnded { add { } remove { } }
        public event EventHandler<HostChangedEventArgs> HostChanged { add { } remove { } }

        public void StartGame()
        {
            if (SessionState != NetworkSessionState.Lobby)
                return;
            SessionState = NetworkSessionState.Playing;
            QueueEvent(() => Raise(GameStarted, new GameStartedEventArgs()));
        }

        public void EndGame()
        {
            if (SessionState != NetworkSessionState.Playing)
                return;
            SessionState = NetworkSessionState.Lobby;
            foreach (LocalNetworkGamer gamer in localGamers)
                gamer.IsReady = false;
            QueueEvent(() => Raise(GameEnded, new GameEndedEventArgs()));
        }

        /// <summary>
        /// Raises the queued events. Each is taken off the queue before it is raised, so a handler
        /// may call Update again from another thread (the loading screen does).
        /// </summary>
        public void Update()
        {
            while (true)
            {
                Action raise;
                lock (events)
                {
                    if (events.Count == 0)
                        return;
                    raise = events.Dequeue();
                }
                raise();
            }
        }

        /// <summary>
        /// Only SessionState changes: the gamers, queued events and inboxes stay, and later calls
        /// still work, where XNA's disposed session throws ObjectDisposedException.
        /// </summary>
        public void Dispose()
        {
            SessionState = NetworkSessionState.Ended;
        }

        void QueueEvent(Action raise)
        {
            lock (events)
                events.Enqueue(raise);
        }

        void Raise<T>(EventHandler<T> handler, T args) where T : EventArgs
        {
            if (handler != null)
                handler(this, args);
        }
    }

    public class NetworkGamer : Gamer
    {
        internal NetworkGamer(string gamertag, byte id, bool isHost, NetworkMachine machine)
            : base(gamertag)
        {
            Id = id;
            IsHost = isHost;
            Machine = machine;
        }

        public byte Id { get; private set; }

        public bool IsLocal
        {
            get { return this is LocalNetworkGamer; }
        }

        public bool IsHost { get; private set; }

        /// <summary>
        /// No voice here.
        /// </summary>
        public bool HasVoice
        {
            get { return false; }
        }

        public bool IsTalking
        {
            get { return false; }
        }

        public NetworkMachine Machine { get; private set; }
    }

    public sealed class LocalNetworkGamer : NetworkGamer
    {
        readonly NetworkSession session;
        readonly Queue<KeyValuePair<NetworkGamer, byte[]>> inbox = new Queue<KeyValuePair<NetworkGamer, byte[]>>();

        internal LocalNetworkGamer(NetworkSession session, SignedInGamer signedInGamer, byte id, NetworkMachine machine)
            : base(signedInGamer.Gamertag, id, id == 0, machine)
        {
            this.session = session;
            SignedInGamer = signedInGamer;
        }

        public SignedInGamer SignedInGamer { get; private set; }

        public bool IsReady { get; set; }

        public bool IsDataAvailable
        {
            get { return inbox.Count > 0; }
        }

        /// <summary>
        /// Puts the next packet into the reader, from its start.
        /// </summary>
        public int ReceiveData(PacketReader data, out NetworkGamer sender)
        {
            KeyValuePair<NetworkGamer, byte[]> packet = inbox.Dequeue();
            sender = packet.Key;
            MemoryStream stream = (MemoryStream)data.BaseStream;
            stream.SetLength(0);
            stream.Write(packet.Value, 0, packet.Value.Length);
            stream.Position = 0;
            return packet.Value.Length;
        }

        /// <summary>
        /// Delivers the written packet to the session's other local gamers and empties the writer.
        /// </summary>
        public void SendData(PacketWriter data, SendDataOptions options)
        {
            // The packet lands in the other local gamers' inboxes at once, not at the next session
            // Update as in XNA. The options argument is ignored, and the sender never gets its own
            // packet.
            MemoryStream stream = (MemoryStream)data.BaseStream;
            byte[] packet = stream.ToArray();
            stream.SetLength(0);
            foreach (LocalNetworkGamer gamer in session.LocalGamers)
            {
                if (gamer != this)
                    gamer.inbox.Enqueue(new KeyValuePair<NetworkGamer, byte[]>(this, packet));
            }
        }

        /// <summary>
        /// No voice here.
        /// </summary>
        public void EnableSendVoice(NetworkGamer remoteGamer, bool enable)
        {
        }
    }

    public sealed class NetworkMachine
    {
        internal NetworkMachine(GamerCollection<NetworkGamer> gamers)
        {
            Gamers = gamers;
        }

        public GamerCollection<NetworkGamer> Gamers { get; private set; }
    }

    public sealed class NetworkSessionProperties
    {
        readonly int?[] values = new int?[8];

        public int? this[int index]
        {
            get { return values[index]; }
            set { values[index] = value; }
        }
    }

    public class AvailableNetworkSessionCollection : ReadOnlyCollection<AvailableNetworkSession>
    {
        internal AvailableNetworkSessionCollection()
            : base(new List<AvailableNetworkSession>())
        {
        }
    }

    /// <summary>
    /// Never made: no session is ever found.
    /// </summary>
    public sealed class AvailableNetworkSession
    {
        AvailableNetworkSession()
        {
        }

        public string HostGamertag { get; private set; }
        public int CurrentGamerCount { get; private set; }
        public int OpenPublicGamerSlots { get; private set; }
        public NetworkSessionProperties SessionProperties { get; private set; }
        public QualityOfService QualityOfService { get; private set; }
    }

    public sealed class QualityOfService
    {
        QualityOfService()
        {
        }

        public TimeSpan AverageRoundtripTime { get; private set; }
    }

    public class PacketReader : BinaryReader
    {
        public PacketReader()
            : base(new MemoryStream())
        {
        }
    }

    public class PacketWriter : BinaryWriter
    {
        public PacketWriter()
            : base(new MemoryStream())
        {
        }
    }

    public enum NetworkSessionType
    {
        Local,
        SystemLink,
        PlayerMatch,
        Ranked,
    }

    public enum NetworkSessionState
    {
        Lobby,
        Playing,
        Ended,
    }

    public enum NetworkSessionEndReason
    {
        ClientSignedOut,
        HostEndedSession,
        RemovedByHost,
        Disconnected,
    }

    public enum NetworkSessionJoinError
    {
        SessionFull,
        SessionNotFound,
        SessionNotJoinable,
    }

    public enum SendDataOptions
    {
        Reliable,
    }

    public class GamerJoinedEventArgs : EventArgs
    {
        internal GamerJoinedEventArgs(NetworkGamer gamer)
        {
            Gamer = gamer;
        }

        public NetworkGamer Gamer { get; private set; }
    }

    public class NetworkSessionEndedEventArgs : EventArgs
    {
        public NetworkSessionEndReason EndReason { get; private set; }
    }

    public class GamerLeftEventArgs : EventArgs
    {
    }

    public class HostChangedEventArgs : EventArgs
    {
    }

    public class GameStartedEventArgs : EventArgs
    {
    }

    public class GameEndedEventArgs : EventArgs
    {
    }

    public class InviteAcceptedEventArgs : EventArgs
    {
    }

    public class NetworkException : Exception
    {
    }

    public class NetworkNotAvailableException : NetworkException
    {
    }

    public class NetworkSessionJoinException : NetworkException
    {
        public NetworkSessionJoinError JoinError { get; set; }
    }
}
