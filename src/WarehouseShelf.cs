/*
 * A warehouse shelf whose boxes show how full the stock is and which takes carried warehouse
 * packages into stock. Placing a package checks its total volume against free space, adds its
 * items as units, destroys the carried package and raises a placed event. A package that does not
 * fit shows a toast and leaves everything as it was.
 */
using UnityEngine;

public class WarehouseShelf : InteractableItem
{
    public GameObject[] boxes;

    public void SetOccupancyPercentage(int percentage)
    {
        // Integer math: 7 boxes at 50 percent give 350 / 100 = 3 boxes.
        int activeBoxCount = Mathf.FloorToInt(boxes.Length * percentage / 100);
        DisableAllBoxes();
        for (int i = 0; i < activeBoxCount; i++)
        {
            boxes[i].SetActive(true);
        }
    }

    public void DisableAllBoxes()
    {
        foreach (GameObject box in boxes)
        {
            box.SetActive(false);
        }
    }

    #region WarehouseActions
    public override void interactObject()
    {
        // Interacting with an empty hand or any carried object other than a package does nothing
        // here.
        if (MainSystemController.MainController.pickupManager.GetPickedItem())
        {
            if (MainSystemController.MainController.pickupManager.GetPickedItem()._type == interactableType.warehousePackage)
            {
                // The whole package's volume is checked before GetFinalList multiplies the amounts
                // into units.
                if(MainSystemController.MainController.warehouseController.HasSpace(MainSystemController.MainController.pickupManager.GetPickedItem().GetComponent<WarehouseCargoItem>().GetTotalAmount())){
                    MainSystemController.MainController.warehouseController.AddItemList(
                            MainSystemController.MainController.pickupManager.GetPickedItem().GetComponent<WarehouseCargoItem>().GetFinalList());
                        ToastMessageSystem.SendInfoWithTranslation("UI Text", "stocks_updated",2f);
                        MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("PlaceItem", 1f);
                        MainSystemController.MainController.pickupManager.DestroyPickedItem();
                        CustomEventSystem.TriggerCustomEvent("warehouse_box_placed");
                }else{
                    ToastMessageSystem.SendInfoWithTranslation("UI Text", "stocks_full",2f);
                    MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("DisplacementSound",1f);
                }
            }
        }
    }
    #endregion
}
