// Stand-in for Steamworks.NET's SteamFriends and CSteamID (Steamworks): Steam is not running.
using System;

namespace Steamworks
{
    [Serializable]
    public struct CSteamID
    {
    }

    /// <summary>Every call throws, as the library does when Steam has not been initialized.</summary>
    public static class SteamFriends
    {
        public static string GetPersonaName()
        {
            throw NotInitialized();
        }

        public static void ActivateGameOverlayInviteDialog(CSteamID steamIDLobby)
        {
            throw NotInitialized();
        }

        static InvalidOperationException NotInitialized()
        {
            return new InvalidOperationException("Steamworks is not initialized.");
        }
    }
}
