/*
 * Stash screen where the player fills a backpack from category tabs, either by clicking items or
 * dropping them on a tab's backpack cell. Each time the screen is enabled, the player stats and
 * every item's amount are reset and category 0 is shown. The first enable also sorts both lists
 * and hooks every drop cell to dropEvent. Adding an item increments its amount and adds its volume
 * and weight to PlayerStats, with statMenu showing the new totals.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StashMenuController : MonoBehaviour
{
    public InventoryList stashList, backpackList;
    public InventoryStatMenu statMenu;
    [Space] public GameObject UIItemPrefab;
    public int columnNum = 2;
    public float verticalSpacing = 30f;
    public TabFrame[] tabs;
    [Space][Header("Visual Alignment")]
    public HoverItem hoverItem;
    public InventoryItem[] allItems;
    private Dictionary<itemCategory, List<InventoryUIItem>> stashItems = new Dictionary<itemCategory, List<InventoryUIItem>>();
    private Dictionary<itemCategory, List<InventoryUIItem>> backpackItems = new Dictionary<itemCategory, List<InventoryUIItem>>();
    private bool isInitialized;

    public MainMenuController_H _MainMenuController;

    /// <summary>
    /// Runs on every enable, so reopening the screen discards earlier choices. isInitialized limits
    /// the sorting and hook-up below to the first enable.
    /// </summary>
    private void OnEnable()
    {
        PlayerStats.resetStats();
        closeAllTabs();
        // findCategoryTab returns null when no tab has category 0, and this call would then throw.
        findCategoryTab(0).enableTab();
        foreach (InventoryItem item in allItems)
        {
            item.data.amount = 0;
        }
        if(!isInitialized)
        {
            stashList.sortList();
            backpackList.sortList();
            foreach(TabFrame _tab in tabs)
            {
                // Plain assignment replaces any handler already on the cell.
                _tab.backpackContentBox.GetComponent<DragAndDropCell>().dropEvent = dropEvent;
            }
            isInitialized = true;
        }
    }
    private void Start()
    {

    }
    /// <summary>
    /// The volume check is strict: the new total must stay below backpackCapacity. With capacity
    /// 100, current volume 90 and an item of volume 10, the total of 100 is rejected. Weight is
    /// added but never checked.
    /// </summary>
    public void dropEvent(DragAndDropItem _item)
    {
        if (PlayerStats.playerStats.volume.statAmount + _item.correspondingItem.itemStat.volume.statAmount < PlayerStats.backpackCapacity) // 가방에 공간이 있다면
        {
            _item.correspondingItem.data.amount++;
            PlayerStats.playerStats.volume.statAmount += _item.correspondingItem.itemStat.volume.statAmount;
            PlayerStats.playerStats.weight.statAmount += _item.correspondingItem.itemStat.weight.statAmount;
            statMenu.updateDatas(PlayerStats.playerStats.weight.statAmount, PlayerStats.playerStats.volume.statAmount);
            updateItem(_item.correspondingItem);
        }
    }
    /// <summary>
    /// Same capacity rule and bookkeeping as dropEvent, plus a click sound that plays only when the
    /// item is accepted.
    /// </summary>
    public void addItem(InventoryUIItem _item)
    {
        if (PlayerStats.playerStats.volume.statAmount + _item.correspondingItem.itemStat.volume.statAmount < PlayerStats.backpackCapacity) // 가방에 공간이 있다면
        {
            _item.correspondingItem.data.amount++;
            PlayerStats.playerStats.volume.statAmount += _item.correspondingItem.itemStat.volume.statAmount;
            PlayerStats.playerStats.weight.statAmount += _item.correspondingItem.itemStat.weight.statAmount;

            statMenu.updateDatas(PlayerStats.playerStats.weight.statAmount, PlayerStats.playerStats.volume.statAmount);
            updateItem(_item.correspondingItem);
            _MainMenuController.playButtonClickSound();
        }
    }

    public void alignTab(List<InventoryItem> _list, itemCategory _category)
    {

    }
    public void openTab(int _categoryIndex)
    {
        closeAllTabs();
        findCategoryTab(_categoryIndex).enableTab();
    }
    public void updateInventory()
    {

    }
    public void updateItem(InventoryItem _item)
    {

    }
    private void closeAllTabs()
    {
        foreach (TabFrame _tab in tabs)
        {
            _tab.disableTab();
        }
    }
    private bool isMandatoryItem(InventoryItem _item) // 강제적으로 추가해야 하는 아이템인가
    {
        return false;
    }
    /// <summary>
    /// Compares each tab's category, cast to int, with the index and returns the first match, or
    /// null if none matches.
    /// </summary>
    private TabFrame findCategoryTab(int _categoryIndex)
    {
        TabFrame _tabFrame = null;
        foreach (TabFrame _tab in tabs)
        {
            if ((int)_tab.tabCategory == _categoryIndex)
            {
                _tabFrame = _tab;
                break;
            }
        }
        return _tabFrame;
    }
    /// <summary>
    /// Matches items by identifierName rather than by reference, and returns null when none
    /// matches.
    /// </summary>
    private InventoryUIItem getItemFromCategory(InventoryItem _item, List<InventoryUIItem> _list)
    {
        foreach (InventoryUIItem _UIItem in _list)
        {
            if (_UIItem.correspondingItem.identifierName == _item.identifierName)
            {
                return _UIItem;
            }
        }
        return null;
    }
}
