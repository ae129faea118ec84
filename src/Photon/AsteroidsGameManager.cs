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

        private void Start()
        {
            thisClient_MainPlayer = PhotonNetwork.Instantiate(playerPrefabName, transform.position, transform.rotation);
            PlayerPrefs.SetInt("startInitFlag", 1);
            PlayerPrefs.SetInt("isGameLocalStartFlag", 1);
        }
    }
}
