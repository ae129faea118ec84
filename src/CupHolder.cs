/*
 * A shelf that hands out cups from warehouse stock and shows a number of cup models that reflects
 * that stock. Initialize must run before interaction. It stores the warehouse controller, listens
 * to its UI update event, and refreshes the display, which from then on re-reads the count of the
 * prefab's item on every update. Interacting with empty hands spawns a cup prefab, puts it in the
 * player's hands and takes one cup from stock. During the tutorial the cup is marked as not
 * destroyable and a tutorial event fires.
 */
using UnityEngine;
using Photon.Pun;
public class CupHolder : InteractableItem
{
    public CupSize cupSize;
    public GameObject cupPrefab;
    public GameObject[] gfxObjects;
    /// <summary>
    /// The last count reported by the warehouse, used only to choose how many models to show.
    /// </summary>
    private int cupCount = 0;
    public WarehouseController _warehouseController;
    public void Initialize(WarehouseController warehouseController)
    {
        _warehouseController = warehouseController;
        _warehouseController.uiUpdateEvent.AddListener(TriggerWarehouseChange);
        OnCupCountChanged(_warehouseController.GetItemCount(cupPrefab.GetComponent<InteractableItem>().correspodingItem));
        TriggerWarehouseChange();
    }
    public void TriggerWarehouseChange()
    {
        OnCupCountChanged(_warehouseController.GetItemCount(cupPrefab.GetComponent<InteractableItem>().correspodingItem));
    }
    /// <summary>
    /// Shows the count, capped at the array length minus one. With 4 objects, a count of 10 shows
    /// 3, a count of 2 shows 2, and a negative count shows none.
    /// </summary>
    public void OnCupCountChanged(int value)
    {
        cupCount = value;
        if (cupCount >= gfxObjects.Length)
        {
            EnableGFX(gfxObjects.Length - 1);
            return;
        }
        else if (value >= 0)
        {
            EnableGFX(value);
            return;
        }
        EnableGFX(0);
    }
    public override void interactObject()
    {
        MainSystemController mainSystem = MainSystemController.MainController;
        // Comparing the held item with false uses Unity's object truth test, so a held object that
        // has been destroyed counts as empty hands.
        if (mainSystem != null && mainSystem.pickupManager.GetPickedItem() != false)
        {
            ToastMessageSystem.SendInfoWithTranslation("UI Text", "YouCantDoThat", 1f, false, true, false, false, "");
            return;
        }
        if (mainSystem!= null && mainSystem.pickupManager.GetPickedItem() == false)
        {
            // Stock is checked before anything spawns; at zero, only the insufficient-stock
            // message is shown.
            if(_warehouseController.GetItemCount(cupPrefab.GetComponent<InteractableItem>().correspodingItem) > 0)
            {
                // Any active utility action is cancelled before the cup goes into the player's
                // hand.
                if (MainSystemController.MainController.utilityController.IsUtilityUsage())
                {
                    MainSystemController.MainController.utilityController.DisableAllActions();
                }
                GameObject spawnedObject = mainSystem.spawnManager.spawnObject(cupPrefab, transform.position, Quaternion.identity);
                mainSystem.pickupManager.PickupItem(spawnedObject.GetComponent<InteractableItem>());
                if (!MainSystemController.MainController.cafeController.isTutorialCompleted)
                {
                    spawnedObject.GetComponent<InteractableItem>().canDestroyable = false;
                }
                // Stock drops by one only after the cup has been spawned and picked up.
                _warehouseController.DecreaseItemCount(new WarehouseItem(cupPrefab.GetComponent<InteractableItem>().correspodingItem, 1));
                MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("CupTakeHand", 1f);
                if (!MainSystemController.MainController.cafeController.isTutorialCompleted)
                {
                    CustomEventSystem.TriggerTutorialEvent("namewrite_tutorial");
                } 
            }
            else
            {
                ToastMessageSystem.SendInfoWithTranslation("UI Text", "insufficient_stock", 2f, true, false, false, false, "");
            }
        }

    }
    /// <summary>
    /// Hides every object, then shows the first amount of them in array order. amount must not
    /// exceed the array length.
    /// </summary>
    private void EnableGFX(int amount)
    {
        foreach (var item in gfxObjects)
        {
            item.SetActive(false);
        }
        for (int i = 0; i < amount; i++)
        {
            gfxObjects[i].SetActive(true);
        }
    }
}
