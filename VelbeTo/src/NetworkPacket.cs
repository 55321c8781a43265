/*
 * Once Create has added it to the game, this component polls the network session every frame and
 * applies packets from remote gamers to shared state: the map name on the screen manager, the
 * start timer on the network component, and stats and team on each gamer's PlayerTag. Each packet
 * starts with a PacketType byte. Update reads that byte and dispatches to a private reader, which
 * must read the remaining fields in the exact order the matching public static writer wrote them.
 * When the session is gone the component disposes itself, which takes it out of Game.Components.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;

using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.GamerServices;

using ProjectMercury.Emitters;
using ProjectMercury.Modifiers;
using ProjectMercury.Renderers;


namespace VelbeTo
{
    /// <summary>
    /// the packet the clients will send to the host of the game
    /// </summary>
    class NetworkPacket : GameComponent
    {
        private ScreenManager screenManager;
        private NetworkComponent networkComp;
        /// <summary>
        /// One reader is reused for every packet; ReceiveData fills it in Update, so the private
        /// readers are only valid when called from Update's dispatch, straight after the type byte.
        /// </summary>
        PacketReader packetReader = new PacketReader();
        PacketWriter packetWriter = new PacketWriter();

        /// <summary>
        /// Private, so Create is the only way to build one and every instance gets registered in
        /// Game.Components. Gamers already in the session are given a PlayerTag, because
        /// ProfileStats and TeamChange cast Tag to PlayerTag; gamers who join later are not tagged
        /// here.
        /// </summary>
        private NetworkPacket(ScreenManager screenManager, NetworkComponent networkComp)
            : base(screenManager.Game)
        {
            this.screenManager = screenManager;
            this.networkComp = networkComp;

            foreach (NetworkGamer gamer in networkComp.TheNetworkSession.AllGamers)
            {
                if (gamer.Tag == null)
                {
                    gamer.Tag = new PlayerTag();
                }
            }
        }

        /// <remarks>
        /// Creates the component and attaches it to the Game.Components collection.
        /// </remarks>
        public static NetworkPacket Create(ScreenManager screenManager, NetworkComponent networkComp)
        {
            var game = screenManager.Game;

            // Create the network packet so we can read and write network packets to other players
            NetworkPacket networkPacket = new NetworkPacket(screenManager, networkComp);
            game.Components.Add(networkPacket);
            return networkPacket;
        }


        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Leaving Components stops the game from calling Update on a disposed component.
                Game.Components.Remove(this);
                Game.Services.RemoveService(typeof(NetworkPacket));
            }

            base.Dispose(disposing);
        }

        public override void Update(GameTime gameTime)
        {


            base.Update(gameTime);

            if (networkComp.TheNetworkSession == null)
            {
                // This goes through the Dispose(bool) override above, so the component takes
                // itself out of Game.Components and reads no more packets.
                base.Dispose();
                return;
            }

            // Handle polling for our input and sending it to the server.
            foreach (LocalNetworkGamer gamer in networkComp.TheNetworkSession.LocalGamers)
            {
                // Read a single update if one is available.
                if (gamer.IsDataAvailable)
                {
                    NetworkGamer sender;

                    // Read a single network packet.
                    gamer.ReceiveData(packetReader, out sender);

                    // Discard packets sent by local gamers: we already know their state!
                    if (sender.IsLocal)
                        continue;

                    // A type byte with no case below leaves the rest of the packet unread and
                    // changes nothing.
                    PacketType packetType = (PacketType)packetReader.ReadByte();

                    // Look up the player associated with this update.
                    switch (packetType)
                    {
                        case PacketType.ProfileStats:
                            ProfileStats(sender);
                            break;

                        case PacketType.Teams:
                            TeamChange(sender);
                            break;

                        case PacketType.GameStartTimer:
                            GameStartTimer(sender);
                            break;

                        case PacketType.Map:
                            MapChange(sender);
                            break;
                    }
                }
            }

            
        }

        private void MapChange(NetworkGamer sender)
        {
            // Reads the field that MapChange(LocalNetworkGamer, string) writes: after the type
            // byte, a single string.
            screenManager.CurrentMap = packetReader.ReadString();
        }

        private void ProfileStats(NetworkGamer sender)
        {
            // Reads in writer order: two Int64 values, then an Int16 cast to PlayerRank.
            // Reordering either side shifts every later field.
            PlayerTag tag = (PlayerTag)sender.Tag;
            tag.profileStats.zombiesKilled = packetReader.ReadInt64();
            tag.profileStats.mostDamageDone = packetReader.ReadInt64();
            tag.profileStats.rank = (PlayerRank)packetReader.ReadInt16();
        }

        private void GameStartTimer(NetworkGamer sender)
        {
            networkComp.GameStartTimer = packetReader.ReadInt32();
        }

        private void TeamChange(NetworkGamer sender)
        {
            // The first field is the id of the gamer whose team changes, not the sender. The Int16
            // team value is read only when a gamer with that id is found. For example,
            // TeamChange(gamer, 3, team) writes the type byte, then 3, then the team as Int16.
            byte id = packetReader.ReadByte();


            foreach (NetworkGamer gamer in networkComp.TheNetworkSession.AllGamers)
            {
                if (gamer.Id == id)
                {
                    PlayerTag tag = (PlayerTag)gamer.Tag;
                    tag.playerTeam = (Team)packetReader.ReadInt16();
                    break;
                }
            }
        }
        

        #region --------- Network Packet Write and Read ---------

        /// <summary>
        /// Each writer builds its own PacketWriter rather than using the instance field, so writers
        /// can be called without a component. Each sends with SendDataOptions.Reliable, with the
        /// type byte written first.
        /// </summary>
        public static void MapChange(LocalNetworkGamer gamer, string currentMap)
        {
            PacketWriter packetWriter = new PacketWriter();
            packetWriter.Write((byte)PacketType.Map);
            packetWriter.Write(currentMap);
            gamer.SendData(packetWriter, SendDataOptions.Reliable);
        }

        public static void ProfileStats(LocalNetworkGamer gamer)
        {
            PacketWriter packetWriter = new PacketWriter();
            packetWriter.Write((byte)PacketType.ProfileStats);
            PlayerTag tag = (PlayerTag)gamer.Tag;
            packetWriter.Write(tag.profileStats.zombiesKilled);
            packetWriter.Write(tag.profileStats.mostDamageDone);
            packetWriter.Write((Int16)tag.profileStats.rank);
            gamer.SendData(packetWriter, SendDataOptions.Reliable);
        }

        public static void GameStartTimer(LocalNetworkGamer gamer, int gameStartTime)
        {
            PacketWriter packetWriter = new PacketWriter();

            packetWriter.Write((byte)PacketType.GameStartTimer);
            // An int goes out as four bytes, which matches the ReadInt32 in
            // GameStartTimer(NetworkGamer).
            packetWriter.Write(gameStartTime);

            gamer.SendData(packetWriter, SendDataOptions.Reliable);
        }

        public static void TeamChange(LocalNetworkGamer gamer, byte gamerID, Team team)
        {
            PacketWriter packetWriter = new PacketWriter();

            packetWriter.Write((byte)PacketType.Teams);
            packetWriter.Write(gamerID);
            packetWriter.Write((Int16)team);

            gamer.SendData(packetWriter, SendDataOptions.Reliable);
        }

        #endregion


    }
}
