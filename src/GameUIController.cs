/*
 * Central HUD hub for the game's UI. It holds references to the other UI controllers and writes
 * money, day, time, popularity, cleanness and temperature to sliders and texts. Start subscribes
 * to the economy, time and popularity events, and OnDisable unsubscribes from them. Each input
 * handler sets a Pressing flag and starts a coroutine that raises a Clicked or Released flag until
 * the end of that frame. Other scripts poll these flags through
 * MainSystemController.MainController._gameUIController.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TorviRa;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using TMPro;
using OBVODEX;
using Photon.Pun;
using Random = System.Random;
using UnityEngine.Localization;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.Localization.Settings;
using UnityEngine.Localization.Tables;

// ReSharper disable InconsistentNaming

public class GameUIController : MonoBehaviour
{
    [Header("Main Controllers")]public InventoryUIController _inventoryUIController;
    public QuestUIController _questUIController;
    public TabMenuController tabMenuController;
    public RadialMenuController _radialMenuController;
    public TutorialController _TutorialController;
    public CraftingMenuController _craftingMenu;
    public LootTable _lootTable;
    public MainMenuController_H menuController;
    public UIOverlayController _OverlayController;
    public ItemStorageUIController itemStorageUIController;
    public OrderListController orderListController;
    public CafeCanvasController cafeCanvasController;
    public SleepController sleepController;
    public PopGainNotif popGainNotif;
    public CafeCanvas.AchTabController achTabController;

    [Space]
    [Header("Cleanness")]
    public Slider cleanSlider;
    public TMP_Text cleanProgress;

    [Space]
    [Header("Heat")]
    public Slider heatSlider;
    public TMP_Text tempVal;
    public Ricimi.Gradient tempValGradient;
    public TMP_Text money;
    public TMP_Text dayText;
    /// <summary>
    /// Prefix shown before the day number. Until the localized "Day" entry loads, this default text
    /// is used; after that it becomes the entry plus ": ".
    /// </summary>
    private string dayTextTranslation="Day :";
    public TMP_Text timeText;
    
    [Space]
    [Header("Popularity")]
    public TMP_Text popularityLevelText;
    public Slider popularitySlider;
    
    [Space]
    [Header("Recipes")]
    public TMP_Text recipesUnlockedStatusText;
    
    [Space]
    [Header("Achievements")]
    public TMP_Text achUnlockedStatusText;
    
    
    [Space]
    [Header("Cafe Status Notify")]
    public GameObject cafeNotWorkingText;
    public GameObject cafeWorkingTimesText;
    public GameObject cafeStatusText;
    public CanvasGroup CafeCleanStatusNotifyCanvasGroup;
    public TMP_Text CafeCleanStatusText;
    public TMP_Text CafeCleanStatusTextLow;



    /// <summary>
    /// FreshSpray reads the Interaction action directly from this PlayerInput.
    /// </summary>
    public UnityEngine.InputSystem.PlayerInput _playerInput;
    public InputDeviceChangeHandler inputDeviceChangeHandler;
    /// <summary>
    /// Each Clicked and Released flag stays true from its event until the end of that frame. Each
    /// Pressing flag stays true from click until release.
    /// </summary>
    public bool f_Clicked;
    public bool f_Pressing;
    public bool f_Released;
    public bool fast_Clicked;
    public bool fast_Pressing;
    public bool fast_Released;
    public bool slow_Clicked;
    public bool slow_Pressing;
    public bool slow_Released;
    public bool esc_Clicked;
    public bool e_Clicked;
    public bool e_Pressing;
    public bool e_Released;
    public bool space_Clicked;
    /// <summary>
    /// Counts Space presses made while the tutorial is not completed.
    /// </summary>
    int utilityGlowCloser;
    public bool r_Clicked;
    public bool r_Released;
    public bool r_Pressing;
    public bool manualHandMachine_Clicked;
    void Awake()
    {
    }
    void Start()
    {
        // Cleanness is shown on a 0–100 scale, matching the percent text in SetCleanness.
        cleanSlider.maxValue = 100f;
        Economy.CurrencyUpdateAction += SetMoney;
        // These subscriptions need MainSystemController.MainController and its cafe controller to
        // exist when Start runs.
        MainSystemController.MainController.cafeController.TimeSystem.TimeUpdate += UpdateDayTime;
        MainSystemController.MainController.cafeController.popularityController.PopularityChange += UpdatePopularity;
        var nameOp =UnityEngine.Localization.Settings.LocalizationSettings.StringDatabase.GetLocalizedStringAsync("UI Text", "Day");
        if (nameOp.IsDone)
        {
            dayTextTranslation = nameOp.Result+": ";
        }
        else
        {
            // A day drawn before the string finishes loading keeps the default prefix until the
            // next TimeUpdate redraws it.
            nameOp.Completed += (AsyncOperationHandle<string> o) => {
                dayTextTranslation = nameOp.Result+": ";
            };
        }
    }
    void Update()
    {
    }

    public void UpdateDayTime(int day, string time)
    {
        // With the translation loaded and day 3, the label reads as the localized entry followed
        // by ": 3".
        dayText.text = dayTextTranslation+day;
        timeText.text = time;
    }

    /// <summary>
    /// Writes the same level and progress to both the HUD slider and the cafe canvas's horizontal
    /// slider. maxValue is set before value, so a value above the old maximum is not clamped by the
    /// slider.
    /// </summary>
    public void UpdatePopularity(int level, int value,int maxValue)
    {
        popularityLevelText.text = level.ToString();
        popularitySlider.maxValue = maxValue;
        popularitySlider.value = value;
        
        var nameOp = UnityEngine.Localization.Settings.LocalizationSettings.StringDatabase.GetLocalizedStringAsync("UI Text", "Level");
        if (nameOp.IsDone)
        {
            MainSystemController.MainController._gameUIController.cafeCanvasController.popularityHorizontalLevelText.text = nameOp.Result+" "+ level.ToString();
        }
        else
        {
            // While the string is still loading, the horizontal label is filled in on completion,
            // using the level captured by this call.
            nameOp.Completed += (AsyncOperationHandle<string> o) => {
                MainSystemController.MainController._gameUIController.cafeCanvasController.popularityHorizontalLevelText.text = nameOp.Result+" "+ level.ToString();
            };
        }
        
        MainSystemController.MainController._gameUIController.cafeCanvasController.popularityHorizontalSlider.maxValue = maxValue;
        MainSystemController.MainController._gameUIController.cafeCanvasController.popularityHorizontalSlider.value = value;
    }
    
    public void SetCleanness(int cleanness)
    {
        cleanSlider.value = cleanness;
        // The percent sign comes first, so cleanness 75 shows "%75".
        cleanProgress.text = "%" + cleanness.ToString();
    }
    public void SetTemperature(int heat)
    {
        heatSlider.value = heat;
        // Heat 22 shows as "22C".
        tempVal.text = heat.ToString() + "C";
    }
    public void SetMoney(float money)
    {
        // F1 keeps one decimal place, so 12.34 shows as "$ 12.3".
        this.money.text = "$ "+money.ToString("F1");
    }
    void OnEnable()
    {
    }
    /// <summary>
    /// Leaves the same three events that Start joined. OnEnable does not subscribe again, so after
    /// a disable and re-enable these handlers stay detached.
    /// </summary>
    void OnDisable()
    {
        Economy.CurrencyUpdateAction -= SetMoney;
        MainSystemController.MainController.cafeController.TimeSystem.TimeUpdate -= UpdateDayTime;
        MainSystemController.MainController.cafeController.popularityController.PopularityChange -= UpdatePopularity;
    }
    //Event trigered functions
    public void F_ClickedFunc()
    {
        f_Pressing = true;
        // StopCoroutine by name cancels a pulse still waiting for the end of the frame, so a
        // repeated event restarts the pulse instead of running two. The string must match the
        // coroutine's method name.
        StopCoroutine("F_ClickedFuncNum");
        StartCoroutine("F_ClickedFuncNum");
    }
    public IEnumerator F_ClickedFuncNum()
    {
        f_Clicked = true;
        // WaitForEndOfFrame resumes after rendering, so code that runs later in the same frame
        // sees the flag as true.
        yield return new WaitForEndOfFrame();
        f_Clicked = false;
    }
    public void F_ReleasedFunc()
    {
        f_Pressing = false;
        StopCoroutine("F_ReleasedNum");
        StartCoroutine("F_ReleasedNum");
    }
    public IEnumerator F_ReleasedNum()
    {
        f_Released = true;
        yield return new WaitForEndOfFrame();
        f_Released = false;
    }
    /// <summary>
    /// Clears all three fast flags at once, without waiting for a release event.
    /// </summary>
    public void ResetFast()
    {
        fast_Clicked = false;
        fast_Pressing = false;
        fast_Released = false;
    }
    public void Fast_ClickedFunc()
    {
        fast_Pressing = true;
        StopCoroutine("Fast_ClickedNum");
        StartCoroutine("Fast_ClickedNum");
    }
    public IEnumerator Fast_ClickedNum()
    {
        fast_Clicked = true;
        yield return new WaitForEndOfFrame();
        fast_Clicked = false;
    }
    public void Fast_ReleasedFunc()
    {
        fast_Pressing = false;
        StopCoroutine("Fast_ReleasedNum");
        StartCoroutine("Fast_ReleasedNum");
    }
    public IEnumerator Fast_ReleasedNum()
    {
        fast_Released = true;
        yield return new WaitForEndOfFrame();
        fast_Released = false;
    }
    public void ResetSlow()
    {
        slow_Clicked = false;
        slow_Pressing = false;
        slow_Released = false;
    }
    public void Slow_ClickedFunc()
    {
        slow_Pressing = true;
        StopCoroutine("Slow_ClickedNum");
        StartCoroutine("Slow_ClickedNum");
    }
    public IEnumerator Slow_ClickedNum()
    {
        slow_Clicked = true;
        yield return new WaitForEndOfFrame();
        slow_Clicked = false;
    }
    public void Slow_ReleasedFunc()
    {
        slow_Pressing = false;
        StopCoroutine("Slow_ReleasedNum");
        StartCoroutine("Slow_ReleasedNum");
    }
    public IEnumerator Slow_ReleasedNum()
    {
        slow_Released = true;
        yield return new WaitForEndOfFrame();
        slow_Released = false;
    }
    public void Esc_ClickedFunc()
    { 
        StopCoroutine("Esc_ClickedFuncNum");
        StartCoroutine("Esc_ClickedFuncNum");
    }
    public IEnumerator Esc_ClickedFuncNum()
    {
        esc_Clicked = true;
        yield return new WaitForEndOfFrame();
        esc_Clicked = false;
    }
    /// <summary>
    /// Only clears e_Clicked at the end of the frame; it never sets the flag.
    /// </summary>
    public IEnumerator E_ClickedFuncUpdated()
    {
        yield return new WaitForEndOfFrame();
        e_Clicked = false;
    }
    public void E_ClickedFunc()
    {
        e_Pressing = true;
        StopCoroutine("E_ClickedNum");
        StartCoroutine("E_ClickedNum");
    }
    public IEnumerator E_ClickedNum()
    {
        e_Clicked = true;
        yield return new WaitForEndOfFrame();
        e_Clicked = false;
    }
    public void E_ReleasedFunc()
    {
        e_Pressing = false;
        StopCoroutine("E_ReleasedNum");
        StartCoroutine("E_ReleasedNum");
    }
    public IEnumerator E_ReleasedNum()
    {
        e_Released = true;
        yield return new WaitForEndOfFrame();
        e_Released = false;
    }
    public void Space_ClickedFunc()
    {
        StopCoroutine("Space_ClickedNum");
        StartCoroutine("Space_ClickedNum");
        // The Space pulse is raised in every case; the counter grows only before the tutorial is
        // completed.
        if (MainSystemController.MainController.cafeController.isTutorialCompleted == false)
        {
            
        utilityGlowCloser += 1;
     
        }
    }
    public IEnumerator Space_ClickedNum()
    {
        space_Clicked = true;
        yield return new WaitForEndOfFrame();
        space_Clicked = false;
    }

    public void r_ClickedFunc()
    {
        r_Pressing = true;
        StopCoroutine("r_ClickedNum");
        StartCoroutine("r_ClickedNum");
    }
    public IEnumerator r_ClickedNum()
    {
        r_Clicked = true;
        yield return new WaitForEndOfFrame();
        r_Clicked = false;
    }


    public void r_ReleasedFunc()
    {
        r_Pressing = false;
        StopCoroutine("r_ReleasedNum");
        StartCoroutine("r_ReleasedNum");
    }
    public IEnumerator r_ReleasedNum()
    {
        r_Released = true;
        yield return new WaitForEndOfFrame();
        r_Released = false;
    }

    public void manualHandMachine_ClickedFunc()
    {
        StopCoroutine("manualHandMachine_ClickedNum");
        StartCoroutine("manualHandMachine_ClickedNum");
    }
    public IEnumerator manualHandMachine_ClickedNum()
    {
        manualHandMachine_Clicked = true;
        yield return new WaitForEndOfFrame();
        manualHandMachine_Clicked = false;
    }

    public void gargabeBin_ClickedFunc() // Used in mobile UI
    {
        // Reaches the radial menu through the global controller rather than through the
        // _radialMenuController field.
        MainSystemController.MainController._gameUIController._radialMenuController.GarbageBinAction();
    }
    
    public void BackButton() // Used in mobile UI
    {
        // Uses the same Esc pulse as the keyboard, so code that polls esc_Clicked cannot tell the
        // two apart.
        MainSystemController.MainController._gameUIController.Esc_ClickedFunc();
    }
    
    public void BindingUpdated(Text text)
    {
    }
}
