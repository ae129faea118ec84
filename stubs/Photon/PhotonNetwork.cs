// Stand-in for PUN's PhotonNetwork (Photon.Pun): offline mode, no server.
using System;
using System.Collections.Generic;
using System.Linq;
using Photon.Realtime;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Photon.Pun
{
    /// <summary>
    /// PUN as its offline mode runs it: connecting and matchmaking succeed at once on this machine
    /// and call the MonoBehaviourPunCallbacks; the local player is alone in any room and is the
    /// master client.
    /// </summary>
    public static class PhotonNetwork
    {
        static readonly List<MonoBehaviourPunCallbacks> callbackTargets = new List<MonoBehaviourPunCallbacks>();
        static bool offlineMode;

        public static ClientState NetworkClientState { get; private set; } = ClientState.PeerCreated;
        public static Player LocalPlayer { get; } = new Player(1, true);
        public static Room CurrentRoom { get; private set; }
        public static bool InLobby { get; private set; }

        public static bool IsConnected => NetworkClientState != ClientState.PeerCreated && NetworkClientState != ClientState.Disconnected;
        /// <summary>
        /// PUN gives true here only in offline mode or while in a room as its master client; this
        /// stub always gives true.
        /// </summary>
        public static bool IsMasterClient => true;
        public static bool InRoom => CurrentRoom != null;

        /// <summary>Turning it on "connects" at once and calls OnConnectedToMaster; off leaves quietly.</summary>
        public static bool OfflineMode
        {
            get => offlineMode;
            set
            {
                if (value == offlineMode)
                    return;
                offlineMode = value;
                CurrentRoom = null;
                InLobby = false;
                NetworkClientState = value ? ClientState.ConnectedToMasterServer : ClientState.Disconnected;
                if (value)
                    Raise(c => c.OnConnectedToMaster());
            }
        }

        public static bool ConnectUsingSettings()
        {
            if (IsConnected)
            {
                Debug.LogWarning("ConnectUsingSettings() failed. Can only connect while disconnected. Current state: " + NetworkClientState);
                return false;
            }
            // PUN connects to its servers asynchronously and calls back later; this stub connects
            // and calls back before returning.
            NetworkClientState = ClientState.ConnectedToMasterServer;
            Raise(c => c.OnConnected());
            Raise(c => c.OnConnectedToMaster());
            return true;
        }

        /// <summary>
        /// typedLobby and expectedUsers are ignored in this stub.
        /// </summary>
        public static bool CreateRoom(string roomName, RoomOptions roomOptions = null, TypedLobby typedLobby = null, string[] expectedUsers = null)
        {
            return EnterRoom(roomName, roomOptions, "CreateRoom");
        }

        /// <summary>Leaves the room and lobby without their callbacks, ends offline mode and calls OnDisconnected.</summary>
        public static void Disconnect()
        {
            if (!IsConnected)
                return;
            CurrentRoom = null;
            InLobby = false;
            offlineMode = false;
            NetworkClientState = ClientState.Disconnected;
            Raise(c => c.OnDisconnected(DisconnectCause.DisconnectByClientLogic));
        }

        public static void LoadLevel(string levelName)
        {
            SceneManager.LoadScene(levelName);
        }

        /// <summary>Instantiates the prefab that Resources.Load finds under the name; its views are the local player's.</summary>
        public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group = 0, object[] data = null)
        {
            // PUN refuses to instantiate before the client has created or joined a room; this stub
            // needs no room.
            GameObject prefab = Resources.Load<GameObject>(prefabName);
            if (prefab == null)
            {
                Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Verify the Prefab is in a Resources folder.");
                return null;
            }
            GameObject instance = UnityEngine.Object.Instantiate(prefab, position, rotation);
            foreach (PhotonView view in instance.GetComponentsInChildren<PhotonView>(true))
            {
                view.InstantiationData = data;
                // PUN gives new views ids from the owner's range; this stub keeps the id each view
                // takes in Awake.
                view.TransferOwnership(LocalPlayer);
            }
            return instance;
        }

        public static void AddCallbackTarget(object target)
        {
            if (target is MonoBehaviourPunCallbacks callbacks && !callbackTargets.Contains(callbacks))
                callbackTargets.Add(callbacks);
        }

        public static void RemoveCallbackTarget(object target)
        {
            if (target is MonoBehaviourPunCallbacks callbacks)
                callbackTargets.Remove(callbacks);
        }

        /// <summary>Calls every registered callback target; one that throws is logged and the rest still run.</summary>
        internal static void Raise(Action<MonoBehaviourPunCallbacks> call)
        {
            foreach (MonoBehaviourPunCallbacks target in callbackTargets.ToArray())
            {
                if (target == null || !callbackTargets.Contains(target))
                    continue;
                try
                {
                    call(target);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        static bool EnterRoom(string roomName, RoomOptions options, string operation)
        {
            if (InRoom || !IsConnected)
                return Refuse(operation);
            CurrentRoom = new Room(string.IsNullOrEmpty(roomName) ? Guid.NewGuid().ToString() : roomName, options ?? new RoomOptions());
            CurrentRoom.Players[LocalPlayer.ActorNumber] = LocalPlayer;
            InLobby = false;
            NetworkClientState = ClientState.Joined;
            Raise(c => c.OnCreatedRoom());
            Raise(c => c.OnJoinedRoom());
            return true;
        }

        static bool Refuse(string operation)
        {
            Debug.LogError(operation + " failed. Client is " + NetworkClientState + (InRoom ? " in a room." : "."));
            return false;
        }
    }
}
