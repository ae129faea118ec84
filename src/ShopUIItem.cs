/*
 * Shows one buyable item card with its icon, price, localized name and description, plus a row for
 * each achievement needed to unlock it. Initialize stores the item and the callback that AddButton
 * passes it to. The card is locked when any listed achievement is not yet achieved, which hides
 * the price and buy button and shows the lock visuals and requirement rows. UpdateRequirements
 * repeats that check after unlocks, and UpdatePrice refreshes the price text.
 */
using TorviRa;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Localization.Settings;
using UnityEngine.UI;

public class ShopUIItem : MonoBehaviour
{
    public Image icon;
    public TMPro.TMP_Text name;
    public TMPro.TMP_Text price;
    public TMPro.TMP_Text description;
    public GameObject buyButton;
    public GameObject glowObject;
    public GameObject lockedBgEffect;
    public GameObject lockedObj;
    public GameObject infoObj;
    public GameObject requirementsTab;
    public List<ShopUIItemRequirements> requirementsUIObjects;

    ShopButtonAction AddButtonAction;

    ShopItemData inventoryItemData;
    public void Initialize(ShopItemData inventoryItem, ShopButtonAction ButtonAction)
    {
        AddButtonAction = ButtonAction;
        inventoryItemData = inventoryItem;
        icon.sprite = inventoryItemData.inventoryItem.itemImage;
        price.text = inventoryItemData.GetPrice() + " $";
        bool isLocked = false;
        int objIndex = 0;
        // Requirement rows are reused by index. When there are more achievements than rows, the
        // first row is cloned under the same parent, so the list must hold at least one row. For
        // example, 3 achievements and 1 row give two clones.
        for (int i = 0; i < inventoryItem.inventoryItem.achievementsToUnlock.Length; i++)
        {
            if (requirementsUIObjects.Count <= objIndex)
            {
                var go = Instantiate(requirementsUIObjects[0].gameObject, requirementsUIObjects[0].transform.parent);
                requirementsUIObjects.Add(go.GetComponent<ShopUIItemRequirements>());
            }

            requirementsUIObjects[objIndex].Initialize(inventoryItem.inventoryItem.achievementsToUnlock[i]);
            objIndex++;
            // A single unmet achievement is enough to lock the card.
            if (!inventoryItem.inventoryItem.achievementsToUnlock[i].GetAchievementStatus())
            {
                isLocked = true;
            }
        }

        price.gameObject.SetActive(!isLocked);
        requirementsTab.SetActive(isLocked);
        buyButton.SetActive(!isLocked);
        lockedObj.SetActive(isLocked);
        lockedBgEffect.SetActive(isLocked);

        // The localized lookup may finish at once. If it does not, the text is filled in when the
        // operation completes.
        var nameOp = LocalizationSettings.StringDatabase.GetLocalizedStringAsync("Items", inventoryItemData.inventoryItem.getName());
        if (nameOp.IsDone)
        {
            name.text = nameOp.Result;
        }
        else
        {
            nameOp.Completed += o =>
            {
                name.text = nameOp.Result;
            };
        }
        // The description is only looked up when itemDisc is not empty. Otherwise the description
        // text keeps its prefab value.
        if (inventoryItemData.inventoryItem.itemDisc != "")
        {
            var nameOp2 = LocalizationSettings.StringDatabase.GetLocalizedStringAsync("Items", inventoryItemData.inventoryItem.getDescription());
            if (nameOp2.IsDone)
            {
                description.text = nameOp2.Result;
            }
            else
            {
                nameOp2.Completed += o =>
                {
                    description.text = nameOp2.Result;
                };
            }
        }
    }

    public void UpdateRequirements()
    {
        // All rows are hidden first. Each row used below shows itself again in its own Initialize,
        // so rows left over from a longer list stay hidden.
        DisableRequirementObjecs();

        bool isLocked = false;
        int objIndex = 0;
        for (int i = 0; i < inventoryItemData.inventoryItem.achievementsToUnlock.Length; i++)
        {
            if (requirementsUIObjects.Count <= objIndex)
            {
                var go = Instantiate(requirementsUIObjects[0].gameObject, requirementsUIObjects[0].transform.parent);
                requirementsUIObjects.Add(go.GetComponent<ShopUIItemRequirements>());
            }

            requirementsUIObjects[objIndex].Initialize(inventoryItemData.inventoryItem.achievementsToUnlock[i]);
            objIndex++;
            if (!inventoryItemData.inventoryItem.achievementsToUnlock[i].GetAchievementStatus())
            {
                isLocked = true;
            }
        }

        price.gameObject.SetActive(!isLocked);
        requirementsTab.SetActive(isLocked);
        buyButton.SetActive(!isLocked);
        lockedObj.SetActive(isLocked);
        lockedBgEffect.SetActive(isLocked);
    }

    void DisableRequirementObjecs()
    {
        foreach (var item in requirementsUIObjects)
        {
            item.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Hands the item to the stored callback, which both tab controllers set to
    /// ShopList.AddToShoppingList.
    /// </summary>
    public void AddButton()
    {
        AddButtonAction(inventoryItemData.inventoryItem);
    }

    public void UpdatePrice()
    {
        // The price is read again because the tab controllers call this on every enable.
        price.text = inventoryItemData.GetPrice() + " $";
    }

    public void SetGlow(bool g)
    {
        glowObject.SetActive(g);
    }
}
