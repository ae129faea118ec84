/*
 * Drives the player model's eating, drinking, dropping and crafting animations in the inventory
 * view. Start enables the male or female model according to the saved gender setting and caches
 * the Animator. Each public play_ method starts a coroutine by name. The coroutine shows the prop
 * matching the item's identifierName, fires an Animator trigger and, after a fixed delay, hides
 * that whole prop group again. The prop GameObjects are shared state: a prop stays visible until
 * the matching Disable method runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InventoryAnimationController : MonoBehaviour
{
    public AnimationController _MainController;
    public GameObject PlayerMale, PlayerFemale;
    public Animator _AnimationController;
    public IKControl _IKController;

    /// <summary>
    /// Hand props shown during the eat animation. play_Eat_OnStandNum enables each one for a single
    /// identifierName, and DisableEatProps hides them.
    /// </summary>
    public GameObject _Eat_apple;
    public GameObject _Eat_cannedfood1loaded;
    public GameObject _Eat_cannedfood2loaded;
    public GameObject _Eat_cigarettes;
    public GameObject _Eat_fishcooked;
    public GameObject _Eat_fishraw;
    public GameObject _Eat_meatcooked;
    public GameObject _Eat_meatraw;
    public GameObject _Eat_mushroom1;
    public GameObject _Eat_mushroom2;
    public GameObject _Eat_pillsbottle1;
    public GameObject _Eat_pillsbottle2;
    public GameObject _Eat_tunaloaded;
    public GameObject _Eat_cookedMarshmallow;
    public GameObject _Eat_berry;
    public GameObject _Eat_chocolate;
    public GameObject _Eat_pricklypear;
    public GameObject _Eat_strawberry;
    public GameObject _Eat_banana;

    /// <summary>
    /// Drink props, enabled by play_DrinkWater_OnStandNum and hidden together by DisableDrinkProps.
    /// </summary>
    public GameObject _Drink_beerbottle1;
    public GameObject _Drink_beerbottle2;
    public GameObject _Drink_soda;
    public GameObject _Drink_waterbottle1;
    public GameObject _Drink_waterbottle2;
    public GameObject _CupOfCoffee;
    public GameObject _CupOfSoup;

    #region MAIN START
    void Start()
    {
        // A saved value of 0 selects the male model and 1 the female one. Any other value leaves
        // both models in their current active state, and neither model loads its customization.
        if (PlayerPrefs.GetInt("characterGenderType") == 0)
        {
            PlayerMale.SetActive(true);
            PlayerFemale.SetActive(false);

            // Customization is loaded only on the model that was just enabled.
            PlayerMale.GetComponent<AdvancedCustomizableSystem.CharacterCustomization>().LoadFromFile("");
        }
        else if (PlayerPrefs.GetInt("characterGenderType") == 1)
        {
            PlayerFemale.SetActive(true);
            PlayerMale.SetActive(false);
            PlayerFemale.GetComponent<AdvancedCustomizableSystem.CharacterCustomization>().LoadFromFile("");
        }


        // The Animator is read from this GameObject, replacing whatever was assigned in the
        // inspector. This component must therefore sit next to the Animator that owns the triggers
        // used below.
        _AnimationController = GetComponent<Animator>();
    }
    #endregion

    #region EAT ANIMATION PROPS SWITCH
    /// <summary>
    /// Hides every eat prop at once, so callers don't need to track which one was shown.
    /// </summary>
    public void DisableEatProps()
    {
        _Eat_apple.SetActive(false);
        _Eat_cannedfood1loaded.SetActive(false);
        _Eat_cannedfood2loaded.SetActive(false);
        _Eat_cigarettes.SetActive(false);
        _Eat_fishcooked.SetActive(false);
        _Eat_fishraw.SetActive(false);
        _Eat_meatcooked.SetActive(false);
        _Eat_meatraw.SetActive(false);
        _Eat_mushroom1.SetActive(false);
        _Eat_mushroom2.SetActive(false);
        _Eat_pillsbottle1.SetActive(false);
        _Eat_pillsbottle2.SetActive(false);
        _Eat_tunaloaded.SetActive(false);
        _Eat_berry.SetActive(false);
        _Eat_chocolate.SetActive(false);
        _Eat_pricklypear.SetActive(false);
        _Eat_cookedMarshmallow.SetActive(false);
    }
    #endregion

    #region _DrinkWater_OnStand ;[beerbottle1,beerbottle2,soda,waterbottle1,waterbottle2,CupOfCoffee,CupOfSoup]
    public void DisableDrinkProps()
    {
        _Drink_beerbottle1.SetActive(false);
        _Drink_beerbottle2.SetActive(false);
        _Drink_soda.SetActive(false);
        _Drink_waterbottle1.SetActive(false);
        _Drink_waterbottle2.SetActive(false);
        _CupOfCoffee.SetActive(false);
        _CupOfSoup.SetActive(false);
    }

    public void play_DrinkWater_OnStand(InventoryItem _inventoryItem)
    {
        // Starting the coroutine by name, with the item as its argument, ties this call to the
        // exact method name. If the coroutine is renamed without updating the string, nothing
        // plays. Starting by name also lets the coroutine be stopped by that name.
        StartCoroutine("play_DrinkWater_OnStandNum", _inventoryItem);
    }

    /// <summary>
    /// Shows at most one drink prop, chosen by an exact, case-sensitive identifierName match. An
    /// unknown identifier still plays the animation, just without a prop.
    /// </summary>
    IEnumerator play_DrinkWater_OnStandNum(InventoryItem _inventoryItem)
    {
        if (_inventoryItem.identifierName == "_beerbottle1")
        {
            _Drink_beerbottle1.SetActive(true);
        }
        else if (_inventoryItem.identifierName == "_beerbottle2")
        {
            _Drink_beerbottle2.SetActive(true);
        }
        else if (_inventoryItem.identifierName == "_soda")
        {
            _Drink_soda.SetActive(true);
        }
        else if (_inventoryItem.identifierName == "_waterbottle1")
        {
            _Drink_waterbottle1.SetActive(true);
        }
        else if (_inventoryItem.identifierName == "_waterbottle2")
        {
            _Drink_waterbottle2.SetActive(true);
        }
        else if (_inventoryItem.identifierName == "_cupofcoffee")
        {
            _CupOfCoffee.SetActive(true);
        }
        else if (_inventoryItem.identifierName == "_cupofsoup")
        {
            _CupOfSoup.SetActive(true);
        }

        _AnimationController.SetTrigger("_DrinkWater_OnStand");
        // Drink props are hidden 3.017 seconds after the trigger. The 3.5 second wait that follows
        // has no work after it and only keeps the coroutine running longer.
        yield return new WaitForSeconds(03.017f);
        DisableDrinkProps();
        yield return new WaitForSeconds(03.5f);
    }
    #endregion

    #region _Eat_OnStand
    public void play_Eat_OnStand(InventoryItem _inventoryItem)
    {
        StartCoroutine("play_Eat_OnStandNum", _inventoryItem);
    }
    /// <summary>
    /// Follows the same pattern for eating: one prop per identifierName. "_blueberry" maps to the
    /// berry prop, and "_marshmallow(cooked)" maps to the cooked marshmallow prop.
    /// </summary>
    IEnumerator play_Eat_OnStandNum(InventoryItem _inventoryItem)
    {

        if (_inventoryItem.identifierName == "_apple")
        {
            _Eat_apple.SetActive(true);
        }
        else if (_inventoryItem.identifierName == "_cannedfood1loaded")
        {
            _Eat_cannedfood1loaded.SetActive(true);
        }
        else if (_inventoryItem.identifierName == "_cannedfood2loaded")
        {
            _Eat_cannedfood2loaded.SetActive(true);
        }
        else if (_inventoryItem.identifierName == "_cigarettes")
        {
            _Eat_cigarettes.SetActive(true);
        }
        else if (_inventoryItem.identifierName == "_fishcooked")
        {
            _Eat_fishcooked.SetActive(true);
        }
        else if (_inventoryItem.identifierName == "_fishraw")
        {
            _Eat_fishraw.SetActive(true);
        }
        else if (_inventoryItem.identifierName == "_meatcooked")
        {
            _Eat_meatcooked.SetActive(true);
        }
        else if (_inventoryItem.identifierName == "_meatraw")
        {
            _Eat_meatraw.SetActive(true);
        }
        else if (_inventoryItem.identifierName == "_mushroom1")
        {
            _Eat_mushroom1.SetActive(true);
        }
        else if (_inventoryItem.identifierName == "_mushroom2")
        {
            _Eat_mushroom2.SetActive(true);
        }
        else if (_inventoryItem.identifierName == "_pillsbottle1")
        {
            _Eat_pillsbottle1.SetActive(true);
        }
        else if (_inventoryItem.identifierName == "_pillsbottle2")
        {
            _Eat_pillsbottle2.SetActive(true);
        }
        else if (_inventoryItem.identifierName == "_tunaloaded")
        {
            _Eat_tunaloaded.SetActive(true);
        }
        else if (_inventoryItem.identifierName == "_blueberry")
        {
            _Eat_berry.SetActive(true);
        }
        else if (_inventoryItem.identifierName == "_chocolate")
        {
            _Eat_chocolate.SetActive(true);
        }
        else if (_inventoryItem.identifierName == "_pricklypear")
        {
            _Eat_pricklypear.SetActive(true);
        }
        else if (_inventoryItem.identifierName == "_marshmallow(cooked)")
        {
            _Eat_cookedMarshmallow.SetActive(true);
        }

        _AnimationController.SetTrigger("_Eat_OnStand");
        // Eat props stay visible for 4.5 seconds. The two later waits, 5.233 seconds together, run
        // after the props are hidden and have nothing after them.
        yield return new WaitForSeconds(4.5f);
        DisableEatProps();
        yield return new WaitForSeconds(02.733f);
        yield return new WaitForSeconds(02.5f);
    }
    #endregion

    #region _DropObject_OnStand
    public void play_Drop_Object()
    {
        StartCoroutine("play_Drop_ObjectNum");
    }

    IEnumerator play_Drop_ObjectNum()
    {
        // The drop animation uses no prop. Its three waits add up to 9.733 seconds (4.5 + 2.733 +
        // 2.5), with no action between or after them.
        _AnimationController.SetTrigger("_DropObject_OnStand");
        yield return new WaitForSeconds(4.5f);
        yield return new WaitForSeconds(2.733f);
        yield return new WaitForSeconds(2.5f);
    }
    #endregion

    #region Start_ Item_Crafting
    public void play_Start_Item_Crafting()
    {
        StartCoroutine("play_Start_Item_CraftingNum");
    }

    IEnumerator play_Start_Item_CraftingNum()
    {
        // Crafting start and end are separate triggers fired by separate calls. This coroutine
        // fires its trigger and waits only until the end of the current frame.
        _AnimationController.SetTrigger("_Start_Item_Crafting");
        yield return new WaitForEndOfFrame();
    }
    #endregion

    #region End_ Item_Crafting
    public void play_End_Item_Crafting()
    {
        StartCoroutine("play_End_Item_CraftingNum");
    }

    IEnumerator play_End_Item_CraftingNum()
    {
        _AnimationController.SetTrigger("_End_Item_Crafting");
        yield return new WaitForEndOfFrame();
    }
    #endregion
}
