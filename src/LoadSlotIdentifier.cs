using TMPro;
using UnityEngine;
using UnityEngine.Localization.Settings;

/// <summary>
/// One save slot button. It shows what PlayerPrefs hold for its slot; a click saves into the slot
/// while the save screen is open and loads from it otherwise.
/// </summary>
public class LoadSlotIdentifier : MonoBehaviour
{
    public int slotId;
    public MainMenuController_H menuController;
    public TMP_Text slotNameText;
    public TMP_Text slotDateText;

    /// <summary>
    /// The list is filled the first time it is shown; saving refreshes it afterwards.
    /// </summary>
    void Start()
    {
        LoadSlotData();
    }

    public void LoadSlotData()
    {
        if (PlayerPrefs.GetInt("slot_" + slotId) == 1)
        {
            slotNameText.text = PlayerPrefs.GetString("slot_" + slotId + "slotCafeSavedName");
            slotDateText.text = PlayerPrefs.GetString("slotsaveDayTime" + slotId);
            return;
        }

        slotDateText.text = "";
        var nameOp = LocalizationSettings.StringDatabase.GetLocalizedStringAsync("UI Text", "Empty");
        if (nameOp.IsDone)
        {
            slotNameText.text = nameOp.Result;
        }
        else
        {
            nameOp.Completed += o =>
            {
                slotNameText.text = nameOp.Result;
            };
        }
    }

    /// <summary>
    /// Called by the slot's button.
    /// </summary>
    public void SlotClicked()
    {
        if (menuController.saveGameUIFlag)
        {
            menuController.SaveGameSuccessUI(slotId);
        }
        else
        {
            menuController.LoadGameSuccessUI(slotId);
        }
    }
}
