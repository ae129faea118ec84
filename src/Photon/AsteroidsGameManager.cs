using System.Collections;
using UnityEngine;

namespace Photon.Pun.Demo.Asteroids
{
    /// <summary>
    /// Sits on the game scene's "GameManager" object: spawns this client's player where the object
    /// stands and raises the flags that MultiplayerGameManager and AnimationController wait for.
    /// </summary>
    public class AsteroidsGameManager : MonoBehaviourPunCallbacks
    {
        public string playerPrefabName = "Player";
        public GameObject thisClient_MainPlayer;

        private IEnumerator Start()
        {
            thisClient_MainPlayer = PhotonNetwork.Instantiate(playerPrefabName, transform.position, transform.rotation);
            PlayerPrefs.SetInt("startInitFlag", 1);
            // The player's Start clears the local start flag, so the start command follows it.
            yield return null;
            PlayerPrefs.SetInt("isGameLocalStartFlag", 1);
        }
    }
}
