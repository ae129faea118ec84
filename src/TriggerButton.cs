/*
 * An interactable button that plays its sound and raises onButtonClicked only when the customer
 * manager has an active player order and the order tray holds something. Otherwise it shows a
 * translated info toast naming whichever condition failed first.
 */
using UnityEngine;

public class TriggerButton : InteractableItem {
    public OrderTray orderTray;
    public delegate void OnButtonTrigger();

    public event OnButtonTrigger onButtonClicked;

    public override void interactObject() {
        if (MainSystemController.MainController.customerManager.HasActivePlayerOrder()) {
            if (!orderTray.IsTrayEmpty()) {
                GetComponent<AudioSource>().Play();

                // At least one handler must be subscribed. An event with no subscribers is null,
                // and invoking it throws a NullReferenceException.
                onButtonClicked();
            }
            else {
                ToastMessageSystem.SendInfoWithTranslation("UI Text", "order_tray_empty", 1, false);
            }
        }
        else {
            ToastMessageSystem.SendInfoWithTranslation("UI Text", "there_is_no_order", 1, false);
        }
    }
}
