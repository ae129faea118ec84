/*
 * Builds and switches the inventory tabs: each TabFrame is one category's panel, and
 * TabMenuController fills those panels with item rows and shows one panel at a time. alignTab
 * creates the rows for a category once and records them by category; AddNewItem and
 * GetItemFromCategory then rely on that record. A coroutine drives a timed progress bar for
 * eating, drinking or dropping and raises a PlayerPrefs flag while it runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// TabMenuController finds a panel by tabCategory alone.
/// </summary>
public class TabFrame : MonoBehaviour
{
    public itemCategory tabCategory;
    public SupplyTabType supplyCategory;
    public ShopTabType shopTabType;
    public DecorationTabType decorationTabType;
    public Transform tabContentBox;
    public Transform backpackContentBox;
    public Transform spawnPoint;
    public void enableTab()
    {
        gameObject.SetActive(true);
    }

    public void disableTab()
    {
        gameObject.SetActive(false);
    }
}

public class TabMenuController : MonoBehaviour
{
    public MainSystemController _mainController;
    [Space] 
    public GameObject UIItemPrefab;
    public TabFrame[] tabs;
    /// <summary>
    /// One list of rows per category, filled by alignTab and extended by AddNewItem.
    /// </summary>
    private Dictionary<itemCategory, List<InventoryUIItem>> tabItems = new Dictionary<itemCategory, List<InventoryUIItem>>();
    
    [Header("Interaction Buttons")]
    public GameObject interactionButtons;
    public GameObject useButton;
    public Text useButtonText;
    public GameObject dropButton;

    
    [Space]
    [Header("Interacting Bar")]
    public GameObject interactingUI;
    public Slider interactionSlider;
    public TMP_Text interactionText;

    [Header("Visual Alignment")] 
    public HoverItem hoverItem;

    /// <summary>
    /// Only entries with a positive amount get a row. Dictionary.Add throws if the category was
    /// aligned before, so each category is aligned once.
    /// </summary>
    public void alignTab(List<itemSet> _list, itemCategory _category, Action<InventoryItem> _useFunc, Action<InventoryItem> _sellFunc)
    {
        var tempList = new List<InventoryUIItem>();
        var categoryTab = findCategoryTab((int)_category);
        for (int i = 0; i < _list.Count; i++)
        {
            if (_list[i].amount > 0)
            {
                var newItem = Instantiate(UIItemPrefab, Vector3.zero, Quaternion.identity, categoryTab.tabContentBox);
                newItem.GetComponent<InventoryUIItem>().setItemProperties(_list[i],hoverItem, _useFunc, _sellFunc);
                tempList.Add(newItem.GetComponent<InventoryUIItem>());
            }
        }
        tabItems.Add(_category, tempList);
    }

    public void AddNewItem(itemSet item, Action<InventoryItem> _useFunc, Action<InventoryItem> _sellFunc)
    {
        // The item's category must have been aligned first, or the dictionary lookup throws.
        var categoryTab = findCategoryTab((int)item.Item.category);
        var newItem = Instantiate(UIItemPrefab, Vector3.zero, Quaternion.identity, categoryTab.tabContentBox);
        newItem.GetComponent<InventoryUIItem>().setItemProperties(item, hoverItem, _useFunc, _sellFunc);
        tabItems[item.Item.category].Add(newItem.GetComponent<InventoryUIItem>());
    }
    /// <summary>
    /// Hides every panel and the interaction buttons before showing the chosen one.
    /// </summary>
    public void openTab(int _categoryIndex)
    {
        closeAllTabs();
        var categoryTab = findCategoryTab(_categoryIndex);
        categoryTab.enableTab();
    }

    public void useButtonFunction(InventoryItem selectedItem)
    {
        PlayerPrefs.GetInt("BackPackInteractionMode");
    }

    public void dropButtonFunction(InventoryItem selectedItem)
    {
        PlayerPrefs.GetInt("BackPackInteractionMode");
    }

    public void deselectItem()
    {
        interactionButtons.SetActive(false);
    }
    
    public void closeInventory()
    {
        MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("ClickButton", 1);
        this.gameObject.SetActive(false);
    }

    private void closeAllTabs()
    {
        foreach (var t in tabs)
        {
            t.disableTab();
            interactionButtons.SetActive(false);
        }
    }
    
    /// <summary>
    /// Returns the first tab whose category matches, or null; callers use the result directly, so
    /// every category used needs a tab.
    /// </summary>
    private TabFrame findCategoryTab(int _categoryIndex)
    {
        TabFrame retVal = null;
        foreach (var t in tabs)
        {
            if ((int)t.tabCategory == _categoryIndex)
            {
                retVal = t;
                break;
            } 
        }
        return retVal;
    }

    /// <summary>
    /// Matches by identifierName and returns the first row found, or null; the category itself must
    /// already be in tabItems.
    /// </summary>
    public InventoryUIItem GetItemFromCategory(InventoryItem _item)
    {
        foreach (var VARIABLE in tabItems[_item.category])
        {
            if (VARIABLE.correspondingItem.identifierName == _item.identifierName)
            {
                return VARIABLE;
            }
        }

        return null;
    }
    IEnumerator startInteraction(float _duration, string _interactionText)
    {
        // The flag stays 1 for the whole bar and returns to 0 only when the loop ends normally.
        PlayerPrefs.SetInt("BackPackInteractionMode", 1);
        interactingUI.SetActive(true);
        interactionText.text = "";
        // Only these three exact words pick a localized label; any other text leaves the label
        // empty.
        if (_interactionText == "Eating") { interactionText.text = MainSystemController.MainController._LocalizationSystem._eating_Text.GetLocalizedString().Result; }

        if (_interactionText == "Drinking") { interactionText.text = MainSystemController.MainController._LocalizationSystem._drinking_Text.GetLocalizedString().Result; }
 
        if (_interactionText == "Dropping")  { interactionText.text = MainSystemController.MainController._LocalizationSystem._dropping_Text.GetLocalizedString().Result; }
        
        interactionSlider.maxValue = _duration;
        float timer = 0;

        // Advances by frame time, so a 2 s duration at 60 frames per second takes about 120
        // frames.
        while (timer < _duration)
        {
            interactionSlider.value = timer;
            timer += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
        interactingUI.SetActive(false);
        PlayerPrefs.SetInt("BackPackInteractionMode", 0);
    }

}
