/*
 * A clickable lobby cube that hides itself once the loading canvas is showing. When clicked, it
 * plays the button sound, but only if its GameObject name matches one of three player-slot names.
 */
using UnityEngine;

public class PlayerKickerScript : MonoBehaviour {

    public MainMenuController_H _MainMenuControllerH;
    public LobbyMainPanel _LobbyMainPanel;

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // The canvas is polled every frame. Once the object deactivates itself, Update stops
        // running, so the cube stays hidden until something else reactivates it.
        if (_MainMenuControllerH.MultiBackpackLoadingGameCanvas.activeInHierarchy)
        {

            this.gameObject.SetActive(false);

        }
	}

    void OnMouseDown()
    {
        // Names must match exactly. A cube with any other name does nothing when clicked.
        if (this.gameObject.name == "kickFromServerCube_Player2")
        {
            print("kickFromServerCube_Player2");
            _MainMenuControllerH.playButtonClickSound();

        }
        if (this.gameObject.name == "kickFromServerCube_Player3")
        {
            print("kickFromServerCube_Player3");
            _MainMenuControllerH.playButtonClickSound();

        }
        if (this.gameObject.name == "kickFromServerCube_Player4")
        {
            print("kickFromServerCube_Player4");
            _MainMenuControllerH.playButtonClickSound();

        }
    }

}
