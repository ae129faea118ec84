/*
 * Tracks whether the player uses a gamepad or keyboard and mouse, and shows or hides an on-screen
 * virtual cursor to match. Start subscribes to PlayerInput's onControlsChanged event. Each change
 * updates the component field, records the scheme under the "currentControlDevice" PlayerPrefs
 * key, informs the virtual mouse, and refreshes the keybinding overlay outside scene 0. Every
 * frame, Update reads that key back. While a menu, popup, pause screen or marker mode is active,
 * it shows the cursor canvas and image for a gamepad and hides them otherwise; with none of these
 * active, the cursor is hidden and its speeds are zeroed.
 */
using UnityEngine;

namespace OBVODEX{
public class InputDeviceChangeHandler : MonoBehaviour
{
    /// <summary>
    /// Start replaces any Inspector value with this object's own PlayerInput component.
    /// </summary>
    public UnityEngine.InputSystem.PlayerInput _controls;

    public enum ControlDeviceType
    {
        KeyboardAndMouse,
        Gamepad
    }
    /// <summary>
    /// Starts as KeyboardAndMouse, the enum's first member, unless set in the Inspector.
    /// OnControlsChanged compares against it to skip repeated switches.
    /// </summary>
    public ControlDeviceType currentControlDevice;
    public UnityEngine.InputSystem.UI.CustomVirtualMouse customVirtualMouse;
    public GameObject cursorRoot;
    public Canvas cursorCanvas;

    void Awake() {

    }

    // Start is called before the first frame update
    void Start()
    {
        // Outside scene 0, the keybinding overlay is first drawn for the device saved in
        // PlayerPrefs by an earlier OnControlsChanged call.
        if(UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex != 0){
                    MainSystemController.MainController._gameUIController._OverlayController.KeybindingsUIUpdate(PlayerPrefs.GetString("currentControlDevice"));
        }

        _controls = GetComponent<UnityEngine.InputSystem.PlayerInput>();

        // The subscription comes after the initial refresh, so the overlay first shows the saved
        // device and then follows live scheme changes.
        _controls.onControlsChanged += OnControlsChanged;
    }
    
    // Update is called once per frame
    void Update()
    {
        // All cursor handling requires this flag to be 0, the active scene not to be scene 0, and
        // a cursor canvas to be assigned.
        if(PlayerPrefs.GetInt("startInitFlag") == 0){
            if(UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex != 0 && cursorCanvas!= null){

                // Any one of these UI states counts as needing a pointer on screen.
                if(MainSystemController.MainController.utilityController.isTabletEnable || MainSystemController.MainController.utilityController.isInventoryOpen || MainSystemController.MainController.utilityController.isCoffeeRecipesDetailPopupOpen || MainSystemController.MainController.utilityController.isAchievementsPopupOpen || MainSystemController.MainController.utilityController.isCoffeeRecipesPopupOpen || MainSystemController.MainController.utilityController.isSleepSavePopupOpen || MainSystemController.MainController.utilityController.isShelfPopupOpen || MainSystemController.MainController.interactionController.inGamePauseMenuOpenStatement || MainSystemController.MainController.utilityController._isMarkerModeActive){

                    // For a saved gamepad, the canvas and cursor image are shown and the virtual
                    // mouse gets speed 1250 and scroll 25. The return ends the frame's work early.
                    if(PlayerPrefs.GetString("currentControlDevice") == "Gamepad"){
                        if(cursorRoot != null){
                            cursorCanvas.enabled = true;

                            if(!customVirtualMouse.cursorTransform.GetComponent<UnityEngine.UI.Image>().enabled){
                                customVirtualMouse.cursorTransform.GetComponent<UnityEngine.UI.Image>().enabled = true;
                            }

                            customVirtualMouse.cursorSpeed = 1250;
                            customVirtualMouse.scrollSpeed = 25;
                            return;
                        }
                    }
                    else if(PlayerPrefs.GetString("currentControlDevice") == "Keyboard&Mouse"){
                        if(cursorRoot != null){
                            cursorCanvas.enabled = false;

                            if(customVirtualMouse.cursorTransform.GetComponent<UnityEngine.UI.Image>().enabled){
                                customVirtualMouse.cursorTransform.GetComponent<UnityEngine.UI.Image>().enabled = false;
                            }

                            customVirtualMouse.cursorSpeed = 0;
                            customVirtualMouse.scrollSpeed = 0;
                            return;
                        }
                    }
                    else{
                        if(cursorRoot != null){
                            cursorCanvas.enabled = false;

                            if(customVirtualMouse.cursorTransform.GetComponent<UnityEngine.UI.Image>().enabled){
                                customVirtualMouse.cursorTransform.GetComponent<UnityEngine.UI.Image>().enabled = false;
                            }

                            customVirtualMouse.cursorSpeed = 0;
                            customVirtualMouse.scrollSpeed = 0;
                            return;
                        }
                    }
                }
                else{
                    // With no pointer-needing UI open, the cursor is hidden and frozen only once
                    // the virtual mouse device exists.
                    if(customVirtualMouse.virtualMouse != null){
                        if(cursorRoot != null){
                            cursorCanvas.enabled = false;

                            if(customVirtualMouse.cursorTransform.GetComponent<UnityEngine.UI.Image>().enabled){
                                customVirtualMouse.cursorTransform.GetComponent<UnityEngine.UI.Image>().enabled = false;
                            }

                            customVirtualMouse.cursorSpeed = 0;
                            customVirtualMouse.scrollSpeed = 0;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// The scheme names compared here are also the strings written to PlayerPrefs, which Update
    /// later matches exactly.
    /// </summary>
    private void OnControlsChanged(UnityEngine.InputSystem.PlayerInput obj)
    {
        if(obj.currentControlScheme == "Gamepad"){
            // Nothing happens if the field already says Gamepad, so a repeated event does nothing.
            if(currentControlDevice != ControlDeviceType.Gamepad){

                currentControlDevice = ControlDeviceType.Gamepad;

                // The field changes even without a virtual mouse, but PlayerPrefs and the overlay
                // are then left as they were.
                if(customVirtualMouse != null){
                    customVirtualMouse.ControlsChanged("Gamepad");
                    PlayerPrefs.SetString("currentControlDevice", "Gamepad");

                    if(UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex != 0){
                        MainSystemController.MainController._gameUIController._OverlayController.KeybindingsUIUpdate("Gamepad");
                    }
                    
                }
            }
        }
        else if(obj.currentControlScheme == "Keyboard&Mouse"){
            // This branch also runs when the saved string disagrees. For example, the field may
            // already be KeyboardAndMouse by default while PlayerPrefs still holds "Gamepad" from
            // a prior session, and the saved value is then corrected.
            if(currentControlDevice != ControlDeviceType.KeyboardAndMouse || PlayerPrefs.GetString("currentControlDevice") != "Keyboard&Mouse"){
                currentControlDevice = ControlDeviceType.KeyboardAndMouse;

                if(customVirtualMouse != null){
                    customVirtualMouse.ControlsChanged("Keyboard&Mouse");
                    PlayerPrefs.SetString("currentControlDevice", "Keyboard&Mouse");

                    if(UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex != 0){
                        MainSystemController.MainController._gameUIController._OverlayController.KeybindingsUIUpdate("Keyboard&Mouse");
                    }
                }
            }
        }
    }
}
}
