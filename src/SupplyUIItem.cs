/*
 * Fills in one supply shop row from a ShopItemData: quality display, icon, price, stack count,
 * localized name and description, and a locked state built from the item's unmet achievements.
 * Initialize must run first because it stores the item data and the buy callback that AddButton,
 * UpdateRequirements and UpdatePrice read later. UpdateRequirements and UpdatePrice let the row be
 * refreshed in place after achievements or prices change.
 */
using System;
using System.Collections.Generic;
using Photon.Pun;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.Localization.Settings;
using UnityEngine.Localization.Tables;
using UnityEngine.Localization;

public class SupplyUIItem : MonoBehaviour
{
    public Image icon;
    public TMP_Text name;
    [Space]
    [Header("Quality")]
    public GameObject qualityTab;
    public GameObject glowObject;
    public TMP_Text quality;
    public TMP_Text stackCount;
    public Slider qualitySlider;
    public TMP_Text price;
    public GameObject toolTipObj;
    public GameObject lockedBgEffect;
    public TMP_Text toolTip_Text;
    public TMP_Text toolTip_Header;
    public GameObject infoButtonObj;
    public GameObject buyButton;
    public GameObject requirementsTab;

    public bool isInfoButtonEnabled;
    /// <summary>
    /// The first entry serves as the template to clone, so the list needs at least one element
    /// before any unmet achievement is shown.
    /// </summary>
    public List<ShopUIItemRequirements> requirementsUIObjects;

    private ShopButtonAction AddButtonAction;
    private ShopItemData inventoryItemData;
    
    public void Initialize(ShopItemData inventoryItem, ShopButtonAction ButtonAction)
    {
        AddButtonAction = ButtonAction;
        inventoryItemData = inventoryItem;
        
        // A quality of 75 shows ": %75" and sets the slider to 75; a quality of zero or less hides
        // the quality panel.
        if (inventoryItem.inventoryItem.quality > 0)
        {
            quality.text = ": %" + inventoryItem.inventoryItem.quality.ToString();
            qualitySlider.value = inventoryItem.inventoryItem.quality;
            qualityTab.SetActive(true);
        }
        else
            qualityTab.SetActive(false);

        icon.sprite = inventoryItemData.inventoryItem.itemImage;

        price.text = inventoryItemData.GetPrice() + " $";

        var itemAchievements = inventoryItem.inventoryItem.achievementsToUnlock;
        bool requirementsNotComplete = false;
        int objIndex = 0;
        for (int i = 0; i < itemAchievements.Length; i++)
        {
            if (!itemAchievements[i].GetAchievementStatus())
            {
                // Grows the pool on demand: with three unmet achievements and one pooled object,
                // two clones are made under the template's parent.
                if (requirementsUIObjects.Count <= objIndex)
                {
                    var reqUIObject = Instantiate(requirementsUIObjects[0].gameObject,
                        requirementsUIObjects[0].transform.parent);
                    requirementsUIObjects.Add(reqUIObject.GetComponent<ShopUIItemRequirements>());
                }
                requirementsUIObjects[objIndex++].Initialize(itemAchievements[i]);
                requirementsNotComplete = true;
            }
        }

        // Inside the editor, the row is always shown as unlocked in Initialize even when
        // achievements are missing.
        if (Application.isEditor)
            requirementsNotComplete = false;

        price.gameObject.SetActive(!requirementsNotComplete);
        requirementsTab.SetActive(requirementsNotComplete);
        buyButton.SetActive(!requirementsNotComplete);
        lockedBgEffect.SetActive(requirementsNotComplete);
        
        // The lookup can finish at once; then the text is set right away, otherwise it is set when
        // the Completed event fires.
        AsyncOperationHandle<string> nameOp = LocalizationSettings.StringDatabase.GetLocalizedStringAsync(
            (TableReference)"Items", (TableEntryReference)inventoryItemData.inventoryItem.getName());
        if (nameOp.IsDone)
            name.text = nameOp.Result;
        else
        {
            nameOp.Completed += o =>
            {
                name.text = nameOp.Result;
            };
        }

        // Whether a tooltip exists is decided by itemDisc, but the text comes from the localized
        // entry keyed by getDescription; with an empty itemDisc the info button and tooltip are
        // left unchanged.
        if (inventoryItemData.inventoryItem.itemDisc != "")
        {
            infoButtonObj.SetActive(true);
            
            var nameOp2 = LocalizationSettings.StringDatabase.GetLocalizedStringAsync(
                (TableReference)"Items", (TableEntryReference)inventoryItemData.inventoryItem.getDescription());
            if (nameOp2.IsDone)
                toolTip_Text.text = nameOp2.Result;
            else
            {
                nameOp2.Completed += o =>
                {
                    toolTip_Text.text = nameOp2.Result;
                };
            }

            toolTip_Header.gameObject.SetActive(false);
        }

        // An amount of 5 is shown as "5X".
        stackCount.text = inventoryItemData.amount + "X";
    }

    public void UpdateRequirements()
    {
        // Hides every pooled requirement object first so that achievements completed since the
        // last call no longer appear.
        DisableRequirementObjecs();
        
        var itemAchievements = inventoryItemData.inventoryItem.achievementsToUnlock;
        bool requirementsNotComplete = false;
        int objIndex = 0;
        for (int i = 0; i < itemAchievements.Length; i++)
        {
            if (!itemAchievements[i].GetAchievementStatus())
            {
                if (requirementsUIObjects.Count <= objIndex)
                {
                    var reqUIObject = Instantiate(requirementsUIObjects[0].gameObject,
                        requirementsUIObjects[0].transform.parent);
                    requirementsUIObjects.Add(reqUIObject.GetComponent<ShopUIItemRequirements>());
                }
                requirementsUIObjects[objIndex++].Initialize(itemAchievements[i]);
                requirementsNotComplete = true;
            }
        }
        
        price.gameObject.SetActive(!requirementsNotComplete);
        requirementsTab.SetActive(requirementsNotComplete);
        buyButton.SetActive(!requirementsNotComplete);
        lockedBgEffect.SetActive(requirementsNotComplete);
    }

    private void DisableRequirementObjecs()
    {
        foreach (var item in requirementsUIObjects)
        {
            item.gameObject.SetActive(false);
        }
    }

    public void AddButton()
    {
        // Passes the inner inventory item, not the ShopItemData wrapper, to the callback given in
        // Initialize.
        AddButtonAction.Invoke(inventoryItemData.inventoryItem);
    }
    
    void Update()
    {
        
    }

    public void ToolTipStatus(bool g)
    {
        toolTipObj.SetActive(g);
    }

    public void UpdatePrice()
    {
        // Recomputes the text from GetPrice so a price change shows without rebuilding the row.
        price.text = inventoryItemData.GetPrice() + " $";
    }

    public void SetGlow(bool g)
    {
        glowObject.SetActive(g);
    }
}
