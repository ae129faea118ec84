/*
 * Checks and carries out recipe crafts against the global inventory manager. checkMaterials
 * compares the inventory's item counts with each recipe input. canBeCrafted adds a capacity test,
 * and craftItem repeats both checks before it takes the inputs and adds the output. Failures show
 * a localized toast, and craftItem also calls an optional completion callback.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.Localization.Settings;
using UnityEngine.ResourceManagement.AsyncOperations;

public class CraftingSystem : MonoBehaviour
{
    public MainSystemController _mainController;

    public CraftingItem[] craftingList;
    public InventoryItem requiredCraftingEquipment;

    /// <summary>
    /// Passes this system's recipe list to the crafting menu UI so the menu can lay it out.
    /// </summary>
    public void instantiate(MainSystemController _controller)
    {
        _mainController = _controller;
        _mainController._gameUIController._craftingMenu.alignUI(craftingList, this, _mainController._inventoryManager);
    }

    void Start()
    {

    }

    /// <summary>
    /// Checks every input with no early exit and returns false if any count is short. A recipe with
    /// no inputs passes.
    /// </summary>
    public bool checkMaterials(CraftingItem _craft)
    {
        bool returnBool = true;
        foreach (itemSet item in _craft.neededItems)
        {
            if (MainSystemController.MainController._inventoryManager.getItemCount(item.Item) < item.amount)
            {
                returnBool = false;
            }
        }
        return returnBool;
    }

    public bool canBeCrafted(CraftingItem _craft, bool sendNotif)
    {
        if (checkMaterials(_craft))
        {
            // Capacity test: empty volume, plus the weight of the inputs that will be consumed,
            // minus the output's volume times the output amount, must be strictly above 0. For
            // example, 10 + 3 − 2 × 4 = 5 passes, and a result of exactly 0 fails.
            if (MainSystemController.MainController._inventoryManager.getEmptyVolume() + calculateNeededCraftWeight(_craft) - _craft.craft.itemStat.volume.statAmount * _craft.outputAmount > 0)
            {
                return true;
            }
            else
            {
                if (sendNotif)
                {
                    var nameOp = LocalizationSettings.StringDatabase.GetLocalizedStringAsync("UI Text", "Inventory Full");
                    if (nameOp.IsDone)// is already present in memory ?
                    {
                        ToastMessageSystem.sendToastMessage(nameOp.Result, 2);
                    }
                    else
                    {
                        nameOp.Completed += (o) =>
                        {
                            ToastMessageSystem.sendToastMessage(nameOp.Result, 2);
                        };
                    }
                }

                return false;
            }
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// The click sound plays before any check. The callback runs only on the two failure paths, and
    /// success returns true without calling it.
    /// </summary>
    public bool craftItem(CraftingItem _craft, InteractableItem.interactionCallback _comletionCallback = null)
    {
        MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("ClickButton", 1);
        if (checkMaterials(_craft))
        {
            if (MainSystemController.MainController._inventoryManager.getEmptyVolume() + calculateNeededCraftWeight(_craft) - _craft.craft.itemStat.volume.statAmount * _craft.outputAmount > 0)
            {
                foreach (itemSet item in _craft.neededItems)
                {
                    // "_pocketknife" must be present to pass checkMaterials but is never consumed.
                    // calculateNeededCraftWeight leaves it out too, so the capacity test doesn't
                    // count space it won't free.
                    if (item.Item.identifierName != "_pocketknife")
                        MainSystemController.MainController._inventoryManager.decreaseItemCount(item.Item, item.amount);
                }
                MainSystemController.MainController._inventoryManager.increaseItemCount(_craft.craft, _craft.outputAmount);
                return true;
            }
            else
            {
                MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("DisplacementSound", 1);
                if(_comletionCallback != null)
                {                    
                    _comletionCallback();
                }
                return false;
            }
        }
        else
        {
            // A material shortage shows the text looked up under the "Inventory Full" key, the
            // same key the capacity failure uses.
            var nameOp = LocalizationSettings.StringDatabase.GetLocalizedStringAsync("UI Text", "Inventory Full");
            if (nameOp.IsDone)// is already present in memory ?
            {
                ToastMessageSystem.sendToastMessage(nameOp.Result, 2);
            }
            else
            {
                nameOp.Completed += (o) =>
                {
                    ToastMessageSystem.sendToastMessage(nameOp.Result, 2);
                };
            }
            if (_comletionCallback != null)
            {                
                _comletionCallback();
            }
            return false;
        }
    }

    /// <summary>
    /// Adds weight × amount for each consumed input. For example, 2 units of weight 1.5 plus 1 unit
    /// of weight 3 gives 6.
    /// </summary>
    public float calculateNeededCraftWeight(CraftingItem _item)
    {
        float sum = 0;
        foreach (itemSet item in _item.neededItems)
        {
            if (item.Item.identifierName != "_pocketknife")
                sum += item.Item.itemStat.weight.statAmount * item.amount;
        }
        return sum;
    }
}
