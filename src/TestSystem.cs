/*
 * Debug hotkeys read each frame from the Input System keyboard. Z and X toggle the UI camera and
 * the test canvas. Keys 1–5, on the number row or numpad, grant currency, add popularity, spawn a
 * test customer, freeze or restore the day clock, and unlock every achievement through
 * MainSystemController.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using Photon.Pun;

public class TestSystem : MonoBehaviour
{
    public Camera uiCamera;
    public GameObject testCanvas;
    /// <summary>
    /// Starts true, so the first Z press hides the UI camera.
    /// </summary>
    private bool _uiToggle = true;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (Keyboard.current.zKey.wasPressedThisFrame) { ToggleUI(); }
        if (Keyboard.current.xKey.wasPressedThisFrame) { ToggleTestUI(); }

        if (Keyboard.current.numpad1Key.wasPressedThisFrame || Keyboard.current.digit1Key.wasPressedThisFrame) { AddCurrency(); }
        if (Keyboard.current.numpad2Key.wasPressedThisFrame || Keyboard.current.digit2Key.wasPressedThisFrame) { IncreasePopularity(); }
        if (Keyboard.current.numpad3Key.wasPressedThisFrame || Keyboard.current.digit3Key.wasPressedThisFrame) { SpawnCustomer(); }
        if (Keyboard.current.numpad4Key.wasPressedThisFrame || Keyboard.current.digit4Key.wasPressedThisFrame) { StopStartTime(); }
        if (Keyboard.current.numpad5Key.wasPressedThisFrame || Keyboard.current.digit5Key.wasPressedThisFrame) { UnlockAllAchievements(); }
    }

    public void ToggleUI()
    {
        _uiToggle = !_uiToggle;
        uiCamera.gameObject.SetActive(_uiToggle);
    }

    public void ToggleTestUI()
    {
        // This flips nothing itself: the canvas follows the current _uiToggle value, so after Z
        // hides the UI camera, X hides the canvas too.
        testCanvas.gameObject.SetActive(_uiToggle);
    }

    public void UnlockAllAchievements()
    {
        foreach (AchievementSystem.Achievement ach in MainSystemController.MainController.achievementController.achievementList)
        {
            ach.ForceUnlock();
        }
    }

    public void AddCurrency()
    {
        TorviRa.Economy.AddToCurrency(10000.0f);
    }

    public void StopStartTime()
    {
        // 99999 serves as the frozen marker. At that value the day length goes back to 30, and any
        // other value becomes 99999, so the first press from a custom length freezes time.
        if (MainSystemController.MainController.cafeController.TimeSystem.dayLenght == 99999.0f)
        {
            MainSystemController.MainController.cafeController.TimeSystem.dayLenght = 30.0f;
        }
        else
        {
            MainSystemController.MainController.cafeController.TimeSystem.dayLenght = 99999.0f;
        }
    }

    public void IncreasePopularity()
    {
        MainSystemController.MainController.cafeController.popularityController.AddPopularity(1000);
    }

    public void SpawnCustomer()
    {
        MainSystemController.MainController.customerManager.SpawnTestCustomer();
    }



}
