// Stand-in for Steamworks.NET's SteamFriends and CSteamID (Steamworks): signed in as the local user,
// whose name comes from $GAME_PLAYER_NAME, else the login name; the invite overlay only logs.
using System;
using UnityEngine;

namespace Steamworks
{
    [Serializable]
    public struct CSteamID
    {
    }

    public static class SteamFriends
    {
        public static string GetPersonaName()
        {
            string name = Environment.GetEnvironmentVariable("GAME_PLAYER_NAME");
            return string.IsNullOrEmpty(name) ? Environment.UserName : name;
        }

        public static void ActivateGameOverlayInviteDialog(CSteamID steamIDLobby)
        {
            Debug.Log("Invite overlay opened.");
        }
    }
}
