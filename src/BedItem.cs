/*
 * Opens the sleep and save popup when the player uses the bed with empty hands and the tablet
 * closed, resetting the hour choice to zero; holding an item shows a toast instead.
 */
using UnityEngine;

public class BedItem : InteractableItem
{
    public override void interactObject()
    {
        if (!MainSystemController.MainController.utilityController.isTabletEnable)
        {
            if (MainSystemController.MainController.pickupManager.pickedItem == null)
            {
                MainSystemController.MainController._gameUIController.GetComponent<PopupCanvasUIController>()
                    .OpenSleepSave();
                // The stored hourAmount and the shown text are both reset, so the popup opens at 0
                // hours with the two in step.
                MainSystemController.MainController._gameUIController.GetComponent<SleepController>().hourAmount = 0;
                MainSystemController.MainController._gameUIController.GetComponent<SleepController>().hourText
                    .GetComponent<TMPro.TMP_Text>().text = "0";
            }
            else
            {
                ToastMessageSystem.SendInfoWithTranslation("UI Text", "ThisActionNotAvailableRightNow", 2.0f, false, true);
            }
        }
    }
}
