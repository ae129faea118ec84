/*
 * Defines the item asset used across the inventory, shop and building code, plus the stat types it
 * carries. InventoryItem is a ScriptableObject created from the asset menu. Its identifierName is
 * the base for localization keys and for the prop lookup in the animation controller. itemStats
 * groups named stat values, and each stat holds one name, one description and one amount.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using AchievementSystem;

[System.Serializable]
[CreateAssetMenu(fileName = "New Item", menuName = "BraraTra/Item")]
public class InventoryItem : ScriptableObject
{
    public ItemData data = new ItemData();
    public string identifierName;
    public bool isStorable;
    public itemCategory category;
    public float warehouseVolume=1;
    public int quality;

    [HideInInspector]
    public bool isUsable;
    [HideInInspector]
    public interactableType itemtype;

    public string itemName;
    public string itemDisc;
    public float itemPrice;
    public Sprite itemImage;
    public AudioClip fillSound;
    public Color32 fillColor = new Color32(255,255,255,255);
    [HideInInspector]
    public itemStats itemStat;
    public Achievement[] achievementsToUnlock;
    

    [Header("Item Prefab")]
    public GameObject itemPrefab;

    [Header("ShopData")]
    public ShopItemData _shopItemData;
    /// <summary>
    /// Localization keys are built by adding a suffix to identifierName, so "_apple" gives
    /// "_apple_name" and "_apple_description". The string table entries must use these exact keys.
    /// </summary>
    public string getName() { return identifierName + "_name"; }
    public string getDescription() { return identifierName + "_description"; }
    [HideInInspector]
    public List<InventoryUIItem> UIItems = new List<InventoryUIItem>();

    [Header("Build Data")]
    public BuildingGhostData buildigData;

    public void CreateShopItem()
    {
        
    }

    public void CreateBuildData()
    {
        
    }
}

[System.Serializable]
public class itemStats
{
    //common
    [SerializeField]
    public stat volume = new stat("Volume", "Volume that item hold in the backpack", 0);

    [SerializeField]
    public stat weight = new stat("Weight", "Weight of item", 0);

    //food
    [SerializeField]
    public stat thirstRegen = new stat("Weight", "Weight of item", 0);

    [SerializeField]
    public stat hungerRegen = new stat("Weight", "Weight of item", 0);

    [SerializeField]
    public stat energyRegen = new stat("Weight", "Weight of item", 0);

    [SerializeField]
    public stat tirednessRegen = new stat("Weight", "Weight of item", 0);

    //wearable
    [SerializeField]
    public stat durability = new stat("Weight", "Weight of item", 0);

    [SerializeField]
    public stat coldProtection = new stat("Weight", "Weight of item", 0);

    /// <summary>
    /// Returns a new list on each call, in the order volume, weight, then the four regen stats. The
    /// list holds references to the stat objects themselves, so changing an entry's statAmount
    /// changes this itemStats.
    /// </summary>
    public List<stat> getFoodStats()
    {
        List<stat> list = new List<stat>();
        list.Add(volume);
        list.Add(weight);
        list.Add(thirstRegen);
        list.Add(hungerRegen);
        list.Add(energyRegen);
        list.Add(tirednessRegen);
        return list;
    }
    public List<stat> getCommonStats()
    {
        List<stat> list = new List<stat>();
        list.Add(volume);
        list.Add(weight);
        return list;
    }

}

[System.Serializable]
public class stat
{
    public string statName;
    public string statDisc;
    [SerializeField]
    public float statAmount;

    public stat(string _statName, string _statDisc, float _statAmount)
    {
        this.statName = _statName;
        this.statDisc = _statDisc;
        this.statAmount = _statAmount;
    }
    /// <summary>
    /// Copies the three fields into a new stat, so later changes to one stat don't affect the
    /// other.
    /// </summary>
    public stat(stat _clone)
    {
        this.statName = _clone.statName;
        this.statDisc = _clone.statDisc;
        this.statAmount = _clone.statAmount;
    }
}
