/*
 * An interactable sign whose use toggles the player checkout queue. Its status call shows the
 * matching open or closed object and sends a toast.
 */
using UnityEngine;

public class CheckoutSign : InteractableItem
{
    public GameObject trueStatus;
    public GameObject falseStatus;

    public override void interactObject()
    {
        MainSystemController.MainController.customerManager.TogglePlayerQueue();
    }

    public void SetSignStatus(bool status)
    {
        trueStatus.SetActive(status);
        falseStatus.SetActive(!status);

        if (status)
        {
            ToastMessageSystem.SendInfoWithTranslation("UI Text", "CheckoutStatusOpen", 3, true, true, true, true, "+ ");
        }
        else
        {
            // Closing uses a different toast option set and also plays a displacement sound
            // through the animation controller.
            ToastMessageSystem.SendInfoWithTranslation("UI Text", "CheckoutStatusClosed", 3, true, true, false, true, "- ");
            MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("DisplacementSound", 1f);
        }
    }


    public void DisableSign(bool status)
    {
        gameObject.SetActive(status);
    }
}
