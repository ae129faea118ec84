// Stand-in for Photon Realtime's Player, RoomInfo, Room, RoomOptions, TypedLobby, ClientState, DisconnectCause (Photon.Realtime).
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Photon.Pun;

namespace Photon.Realtime
{
    public enum ClientState
    {
        PeerCreated,
        JoinedLobby,
        Joined,
        Disconnected,
        ConnectedToMasterServer
    }

    public enum DisconnectCause
    {
        None,
        Exception,
        ServerTimeout,
        ClientTimeout,
        DisconnectByServerLogic,
        DisconnectByClientLogic
    }

    public class Player
    {
        internal Player(int actorNumber, bool isLocal)
        {
            ActorNumber = actorNumber;
            IsLocal = isLocal;
            UserId = System.Guid.NewGuid().ToString();
        }

        public int ActorNumber { get; }
        public bool IsLocal { get; }
        public string NickName { get; set; } = "";
        public string UserId { get; }
    }

    public class RoomInfo
    {
        public string Name { get; internal set; }
        public int MaxPlayers { get; internal set; }
        public bool IsOpen { get; internal set; } = true;
        public bool IsVisible { get; internal set; } = true;
        public Hashtable CustomProperties { get; } = new Hashtable();
    }

    public class Room : RoomInfo
    {
        internal Room(string name, RoomOptions options)
        {
            Name = name;
            MaxPlayers = options.MaxPlayers;
            IsOpen = options.IsOpen;
            IsVisible = options.IsVisible;
            if (options.CustomRoomProperties != null)
                CustomProperties.Merge(options.CustomRoomProperties);
        }

        public Dictionary<int, Player> Players { get; } = new Dictionary<int, Player>();

        public new int MaxPlayers
        {
            get => base.MaxPlayers;
            set => base.MaxPlayers = value;
        }

        public new bool IsOpen
        {
            get => base.IsOpen;
            set => base.IsOpen = value;
        }

        public new bool IsVisible
        {
            get => base.IsVisible;
            set => base.IsVisible = value;
        }

        /// <summary>Merges the properties (null removes one) and raises OnRoomPropertiesUpdate.</summary>
        public bool SetCustomProperties(Hashtable propertiesToSet, Hashtable expectedProperties = null)
        {
            // expectedProperties is ignored here, so the merge is unconditional. PUN applies the
            // change only when the room's current values match those expected ones.
            if (propertiesToSet == null)
                return false;
            CustomProperties.Merge(propertiesToSet);
            PhotonNetwork.Raise(c => c.OnRoomPropertiesUpdate(propertiesToSet));
            return true;
        }
    }

    public class RoomOptions
    {
        public int MaxPlayers;
        public bool IsOpen = true;
        public bool IsVisible = true;
        public Hashtable CustomRoomProperties;
    }

    public class TypedLobby
    {
    }
}
