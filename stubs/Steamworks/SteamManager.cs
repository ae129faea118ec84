// Stand-in for the Steamworks.NET sample's SteamManager component (global): signed in as the local user.
using UnityEngine;

/// <summary>Steam serves only as a sign-in service here, and the local user is always signed in.</summary>
public class SteamManager : MonoBehaviour
{
    public static bool Initialized => true;
}
