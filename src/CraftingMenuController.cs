/*
 * Builds the crafting list UI and runs a timed crafting action. alignUI creates one entry per
 * recipe and wires selectCraft as its selection callback. Selecting shows the craft button only
 * when materials are available. craftItem checks the recipe again before starting a coroutine that
 * fills a progress bar and then asks the crafting system to craft. A finished craft of a usable,
 * non-inventory item switches the player into build mode and closes the menu. PlayerPrefs keys
 * record whether the panel and the crafting interaction are active.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Photon.Pun;
using UnityEngine.Localization;
using UnityEngine.Localization.Settings;

public class CraftingMenuController : MonoBehaviour
{
    private InventoryManager _inventoryManager;
    private CraftingSystem _craftingSystem;
    // UI Elements
    private List<CraftingUIItem> craftingUIItems = new List<CraftingUIItem>();
    public GameObject craftingUIPrefab;
    public Transform contentBox;
    
    public HoverItem hoverItem;
    
    [Header("Craft Button")]
    public GameObject craftButton;
    [Header("Interaction Bar")]
    public GameObject interactingUI;
    public TMP_Text interactionText;
    public Slider interactionSlider;
    
    public GameObject craftingButtonShiningBorder;


    private CraftingItem selectedCraft;

    public InventoryAnimationController _inventoryCharacter;

    private void Awake()
    {
    }

    /// <summary>
    /// Must run before any selection or crafting, because it stores the crafting system and
    /// inventory manager that the other methods use.
    /// </summary>
    public void alignUI(CraftingItem[] _list, CraftingSystem _system, InventoryManager _inventoryM)
    {
        _craftingSystem = _system;
        _inventoryManager = _inventoryM;
        foreach (CraftingItem item in _list)
        {
            GameObject g = Instantiate(craftingUIPrefab, contentBox);
            g.GetComponent<CraftingUIItem>().init(item, hoverItem, new craftSelectionFeedback(selectCraft),_inventoryManager);
            craftingUIItems.Add(g.GetComponent<CraftingUIItem>());
        }
    }
    public void craftItem()
    {
        // Requires a selection and a passing canBeCrafted check; otherwise the click does nothing.
        if (selectedCraft != null && _craftingSystem.canBeCrafted(selectedCraft, true))
        {
            StartCoroutine(startCrafting(selectedCraft.craftingTime, MainSystemController.MainController._LocalizationSystem._crafting_Text.GetLocalizedString().Result));
            deselectAll();
        }
    }
    public void selectCraft(CraftingItem _item)
    {
        MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("ClickButton",1f);
        deselectAll();
        // The craft button appears only if the materials suffice, but the recipe is stored as
        // selected either way, and craftItem checks again before crafting.
        if (_craftingSystem.checkMaterials(_item))
        {
            craftButton.SetActive(true);
        }
        selectedCraft = _item;
    }
    public void deselectAll()
    {
        MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("ClickButton", 1f);
        foreach (CraftingUIItem item in craftingUIItems)
        {
            item.deselect();
        }
            // The selected recipe itself stays set; only the entry visuals and the craft button
            // are cleared.
            craftButton.SetActive(false);
    }

    public void openCraftingMenu()
    {
        // Turns off camera mouse look while the menu is in use; closeMenu and the build-mode
        // handoff turn it back on.
        MainSystemController.MainController._MouseLook.mouseLookEnabled = false;
        craftingButtonShiningBorder.SetActive(false);

        PlayerPrefs.SetInt("CraftingPanelMode", 1);
    }

    public void closeMenu()
    {
        gameObject.SetActive(false);
        MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("ClickButton", 1f);
        MainSystemController.MainController._MouseLook.mouseLookEnabled = true;

        PlayerPrefs.SetInt("CraftingPanelMode", 0);
    }


    IEnumerator startCrafting(float _duration, string _interactionText)
    {
        CraftingItem craftingRecipe = selectedCraft;
        // Sent as an RPC to all clients so everyone hears the crafting sound.
        MainSystemController.MainController._animationController._Controller.GetComponent<PhotonView>().RPC("playCustomSoundRPC", RpcTarget.All, "craftingSound");

        PlayerPrefs.SetInt("CraftInteractionMode", 1);

        _inventoryCharacter.play_Start_Item_Crafting();

        MainSystemController.MainController._animationController.play_Start_Item_Crafting();

        interactingUI.SetActive(true);
        interactionText.text = _interactionText;
        interactionSlider.maxValue = _duration;
        float timer = 0;
        // The slider advances by frame time until the duration is reached. A 3-second craft ends
        // after about 3 seconds of frames, with the last value shown just under 3.
        while (timer < _duration)
        {
            interactionSlider.value = timer;
            timer += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
        interactingUI.SetActive(false);
        // The recipe is taken when crafting starts, so a new selection made during crafting
        // does not change what gets crafted.
        bool crafted = _craftingSystem.craftItem(craftingRecipe, null);

        _inventoryCharacter.play_End_Item_Crafting();

        MainSystemController.MainController._animationController.play_End_Item_Crafting();

        PlayerPrefs.SetInt("CraftInteractionMode", 0);

        // Build mode is entered only for a successful craft of a usable item whose recipe is not
        // of the Inventory crafting type; otherwise the menu stays open.
        if (crafted && craftingRecipe.craft.isUsable && craftingRecipe.craftingType != CraftingType.Inventory)
        {
            MainSystemController.MainController._MouseLook.mouseLookEnabled = true;

            PlayerPrefs.SetInt("CraftingPanelMode", 0);

            MainSystemController.MainController._BuildManager.ActivateBuildingmode(craftingRecipe.craft);
            gameObject.SetActive(false);
        }

    }

}
