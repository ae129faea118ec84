/*
 * Reads the Steam persona name at start and passes it to the main menu controller to connect to
 * Photon. Without an initialized SteamManager, it logs an error and never connects.
 */
using UnityEngine;
using Steamworks;
using TMPro;
using UnityEngine.UI;

public class SteamScript : MonoBehaviour
{
    public MainMenuController_H _MainMenuControllerH;


    void Start()
    {
        if (!SteamManager.Initialized)
        {
            Debug.LogError("Steam isn't initialized");
            SteamFriends.GetPersonaName();
        }
        else 
        {
            string nickname = SteamFriends.GetPersonaName();
            Debug.Log(nickname);
            _MainMenuControllerH.TryToConnectPhotonServers(nickname);
        }
    }

    



}
