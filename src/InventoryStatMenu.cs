/*
 * Shows the backpack's volume and weight as text and as a slider, refreshing from PlayerStats
 * whenever the inventory changes.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class InventoryStatMenu : MonoBehaviour
{
    public TMP_Text volumeText;
    public Slider volumeSlider;
    public TMP_Text weightText;

    private void Awake()
    {
        // Subscribes only if the main controller already exists when this panel wakes. The initial
        // values are set either way.
        if (MainSystemController.MainController != null)
        {
            MainSystemController.MainController._inventoryManager.inventoryChangeEvent.AddListener(updatePanel);
        }
        statSetup(PlayerStats.playerStats.weight.statAmount, PlayerStats.playerStats.volume.statAmount, PlayerStats.backpackCapacity);
    }
    public void statSetup(float _weight, float _volume, float _capacity)
    {
        // Volume and weight are truncated to whole numbers here, so 12.9 L shows as 12. The float
        // overload of updateDatas shows one decimal instead, giving 12.9.
        volumeText.text = ((int)_volume).ToString() + " L / " + PlayerStats.backpackCapacity;
        weightText.text = ((int)_weight).ToString() + " KG";
        // Only statSetup sets the slider's maximum; later updates move just its value.
        volumeSlider.maxValue = _capacity;
        volumeSlider.value = _volume;
    }
    public void updateDatas(float _weight, float _volume)
    {
        volumeText.text = _volume.ToString("F1") + " L / " + PlayerStats.backpackCapacity;
        weightText.text = _weight.ToString("F1") + " KG";
        volumeSlider.value = _volume;
    }
    public void updateDatas(itemStats _playerStats)
    {
        volumeText.text = ((int)_playerStats.volume.statAmount).ToString() + " L / " + PlayerStats.backpackCapacity;
        weightText.text = ((int)_playerStats.weight.statAmount).ToString() + " KG";
        volumeSlider.value = _playerStats.volume.statAmount;
    }

    public void updatePanel()
    {
        updateDatas(PlayerStats.playerStats);
    }
}
