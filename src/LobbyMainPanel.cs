using ExitGames.Client.Photon;
using Photon.Pun;
using Photon.Realtime;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The main menu's link to the network: logs in with the nickname, opens the room a game starts in
/// (an offline room for single player) and hands over to the menu's loading stage.
/// </summary>
public class LobbyMainPanel : MonoBehaviourPunCallbacks
{
    public Text PlayerListText;

    public void OnLoginButtonClicked(string nickName)
    {
        PhotonNetwork.LocalPlayer.NickName = nickName;
        PhotonNetwork.ConnectUsingSettings();
    }

    /// <summary>Creates an online room under the name typed on the create screen.</summary>
    public void OnCreateRoomButtonClicked()
    {
        PhotonNetwork.CreateRoom(FindObjectOfType<MainMenuController_H>().RoomNameInputField.text);
    }

    public void OnStartGameButtonClicked()
    {
        StartRoom();
    }

    public void OnStartLoadGameButtonClicked()
    {
        StartRoom();
    }

    /// <summary>
    /// Single player plays in an offline room; a multiplayer host already sits in its room, and
    /// its clients follow when the room is marked with "backpackPrep".
    /// </summary>
    private void StartRoom()
    {
        if (PlayerPrefs.GetInt("isPlayModeSinglePlayer") == 1)
        {
            PhotonNetwork.OfflineMode = true;
            PhotonNetwork.CreateRoom(PlayerPrefs.GetString("CafeName"));
        }
        else if (PhotonNetwork.InRoom)
        {
            FindObjectOfType<MainMenuController_H>().moveToLoadingStage();
        }
    }

    public override void OnJoinedRoom()
    {
        MainMenuController_H menu = FindObjectOfType<MainMenuController_H>();
        if (PhotonNetwork.OfflineMode)
        {
            menu.moveToLoadingStage();
            return;
        }
        // Online: the room screen names the room and its players; the master client may start.
        menu.MultiInsideRoom();
        menu.ServerGameNameText.text = PhotonNetwork.CurrentRoom.Name;
        string players = "";
        foreach (Player player in PhotonNetwork.CurrentRoom.Players.Values)
        {
            players += player.NickName + "\n";
        }
        PlayerListText.text = players.TrimEnd();
        menu.StartGamePhotonButton.SetActive(PhotonNetwork.IsMasterClient);
    }

    public override void OnRoomPropertiesUpdate(Hashtable propertiesThatChanged)
    {
        if (propertiesThatChanged.ContainsKey("backpackPrep"))
        {
            FindObjectOfType<MainMenuController_H>().moveToLoadingStage();
        }
    }
}
