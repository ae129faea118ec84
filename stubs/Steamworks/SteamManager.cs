// Stand-in for the Steamworks.NET sample's SteamManager component (global): Steam never initializes.
using UnityEngine;

/// <summary>Steam is a sign-in service that is not here, so it is never initialized.</summary>
public class SteamManager : MonoBehaviour
{
    public static bool Initialized => false;
}
