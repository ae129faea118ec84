/*
 * Runs one café session: start-up from a save or a new game, which recipes are unlocked and on
 * sale, opening-hours and cleanliness prompts, daily bills, and scoring what the player poured
 * against recipes. Either InitializeCafeController overload resets recipe flags and starts the
 * time system, customer manager and popularity. It then fills craftableRecipes through
 * CalculateRecipeStatus, caches fridge snacks, sets isInitialized and subscribes to the new-day
 * and achievement-unlock events that OnDisable removes. Update does nothing before that flag is
 * set; afterwards, each frame, it checks the clock against isInCafeWorkingHours and toggles
 * notification UI or force-closes the café. CalculateContainerRecipe and
 * CalculateMachineContainerRecipe both use CalculateDifferenceInPercentage to score a container's
 * fills.
 */
using System.Collections.Generic;
using BaristaSimulator.Save;
using TMPro;
using UnityEngine;
using UnityEngine.Localization.Settings;

public class CafeController : MonoBehaviour
{
    public CustomerOrder tutorialOrder;
    /// <summary>
    /// Set true by test mode or by loading a save whose tutorial is complete; nothing in this class
    /// sets it back to false.
    /// </summary>
    public bool isCafeSetupFinished;

    /// <summary>
    /// Only the new-game overload passes this field to openCloseSign.Init; the save overload has a
    /// parameter with the same name that hides it.
    /// </summary>
    public bool cafeAvailability;
    public OpenCloseSign openCloseSign;

    public RecipeBook _recipeBook;
    public CafeTimeSystem TimeSystem;
    /// <summary>
    /// Master recipe list that lookups, status resets, unlock checks and random orders all iterate;
    /// SetRecipeList swaps in the caller's list object rather than copying it.
    /// </summary>
    public List<CoffeeRecipe> coffeeRecipeList = new List<CoffeeRecipe>();
    /// <summary>
    /// ChangeCafeName writes the café name to every label here.
    /// </summary>
    public List<TMP_Text> coffeeNameLabels = new List<TMP_Text>();
    private bool _isTutorialCompleted = false;
    public bool isTutorialCompleted
    {
        get => _isTutorialCompleted;
        set => _isTutorialCompleted = value;
    }

    /// <summary>
    /// This class only ever sets it to true, when a loaded save reports the tutorial as complete.
    /// </summary>
    private bool _canGameSaved = false;

    public bool CanGameSaved
    {
        get => _canGameSaved;
        set => _canGameSaved = value;
    }
    /// <summary>
    /// Returns the live list object; UpdateFridgeContent replaces it with a new list, so a
    /// reference taken earlier keeps the old contents.
    /// </summary>
    public List<Refrigerator> GetRefrigerators()
    {
        return _refrigerators;
    }


    public string cafeName = "BARISTA SIM CAFE";
    /// <summary>
    /// Built at field initialization so InitializeCafeController can hand it the stored experience
    /// and the two skill lists.
    /// </summary>
    public PopularityController popularityController = new PopularityController();

    /// <summary>
    /// Recipes whose achievements are all unlocked and that can be ordered; CalculateRecipeStatus
    /// only adds to it, nothing in this class removes entries, and GetRandomCraftableRecipe draws
    /// from it.
    /// </summary>
    private List<CoffeeRecipe> craftableRecipes = new List<CoffeeRecipe>();
    /// <summary>
    /// Base closing hour on a 24-hour clock; isInCafeWorkingHours adds unlocked skill bonuses on
    /// top, so 20 plus a bonus of 2 closes at 22.
    /// </summary>
    public int cafeDefaultWorkTimeLastHour = 20;

    /// <summary>
    /// Shown and hidden through alpha, not by deactivating the object, so Update can keep adjusting
    /// it every frame.
    /// </summary>
    public CanvasGroup CafeWorkingTimeNotifyCanvasGroup;
    public TMP_Text cafeWorkingTimeNotifyText;
    List<Refrigerator> _refrigerators = new List<Refrigerator>();
    /// <summary>
    /// Snack items collected from sale fridges by UpdateFridgeContent; GetRandomSnack draws from
    /// this cache, which stays unchanged until the next UpdateFridgeContent call.
    /// </summary>
    List<InventoryItem> _refrigeratedItems = new List<InventoryItem>();
    /// <summary>
    /// Raised at the end of every CalculateRecipeStatus pass, whether or not any recipe changed.
    /// </summary>
    public System.Action RecipeStatusUpdated;


    /// <summary>
    /// Gate for Update; set only after the time system, customers, popularity and recipes are
    /// ready.
    /// </summary>
    private bool isInitialized = false;

    /// <summary>
    /// Load-from-save path. The timestamp feeds the time system and popularityExp seeds popularity.
    /// The tutorial flag decides whether setup counts as finished and whether saving is enabled.
    /// </summary>
    public void InitializeCafeController(bool  tutorialStatus,bool cafeAvailability, long timeStamp,int popularityExp, bool isTestMode = false)
    {
        // Clears craftable flags and puts every recipe on sale before CalculateRecipeStatus runs
        // below, so unlocks are rebuilt from achievement state rather than from stale flags.
        ResetRecipeStatuses();


        ChangeCafeName(PlayerPrefs.GetString("CafeName"));


        // Test mode forces setup complete and lets customers spawn before the rest of
        // initialization runs.
        if (isTestMode)
        {
            isTutorialCompleted = true;
            isCafeSetupFinished = true;

            MainSystemController.MainController.customerManager.customerSpawnAllowed = true;
        }

        // The saved flag is written straight to the backing field after the test-mode block, so it
        // replaces whatever test mode set for the tutorial; isCafeSetupFinished stays true once
        // either path sets it.
        _isTutorialCompleted = tutorialStatus;
        if (_isTutorialCompleted)
        {
            isCafeSetupFinished = true;
            CanGameSaved = true;
        }

        // DateTime(long) reads the value as ticks, so the save must hold a tick count; a value of
        // 0 gives DateTime.MinValue.
        TimeSystem.Initialize(new System.DateTime(timeStamp),true,MainSystemController.MainController.lightManager);

        // The customer manager receives this controller and is initialized only after the time
        // system has started.
        MainSystemController.MainController.customerManager.Initialize(this);

        // The Charisma pair is read from character skills and the Popularity pair from café
        // skills; popularityController gets both lists in that order.
        var charismaSkillList = new List<Skill>();
        charismaSkillList.Add(MainSystemController.MainController.characterSkillsController.GetCharacterSkill("Charisma"));
        charismaSkillList.Add(MainSystemController.MainController.characterSkillsController.GetCharacterSkill("Charisma2"));


        var popularitySkillList = new List<Skill>();
        popularitySkillList.Add(MainSystemController.MainController.cafeSkillsController.GetCafeSkill("Popularity"));
        popularitySkillList.Add(MainSystemController.MainController.cafeSkillsController.GetCafeSkill("Popularity2"));

        popularityController.Initialize(popularityExp, charismaSkillList, popularitySkillList);

        // Passing false suppresses unlock toasts and the recipe_unlocked event while restoring a
        // saved game.
        CalculateRecipeStatus(false);


        UpdateFridgeContent();
        // Spawning is enabled here regardless of the tutorial flag, after the customer manager has
        // been initialized.
        MainSystemController.MainController.customerManager.customerSpawnAllowed = true;
        MainSystemController.MainController.utilityController.BuyClub();

        // Application.isEditor is true only when running inside the Unity editor, so builds skip
        // this purchase.
        if (Application.isEditor)
        {
            MainSystemController.MainController.utilityController.BuyPaintRoller();
        }


        // Set before the event subscriptions, so Update starts working on the next frame with
        // every dependency ready.
        isInitialized = true;
        // Uses the method parameter, not the field of the same name, so the sign starts in the
        // saved state.
        openCloseSign.Init(cafeAvailability);
        // OnDisable removes both subscriptions. Recipe unlocks are rechecked whenever an
        // achievement unlocks, and each new day adds bills.
        MainSystemController.MainController.achievementController.OnAchievementUnlock += CalculateRecipeStatus;
        TimeSystem.NewDayAction += OnDayChanged;
        MainSystemController.MainController.StaffManager.Initialize();
    }

    /// <summary>
    /// New-game path: the time system starts without a timestamp and popularity starts at zero.
    /// Unlike the save overload, this never changes the tutorial flag, the save flag or customer
    /// spawning outside test mode.
    /// </summary>
    public void InitializeCafeController( bool isTestMode = false)
    {
        // Same reset as the save path, so every recipe starts not craftable and on sale before the
        // first unlock check.
        ResetRecipeStatuses();


        ChangeCafeName(PlayerPrefs.GetString("CafeName"));


        if (isTestMode)
        {
            isTutorialCompleted = true;
            isCafeSetupFinished = true;

            MainSystemController.MainController.customerManager.customerSpawnAllowed = true;
        }


        // Overload without a timestamp, so the time system chooses its own starting time.
        TimeSystem.Initialize(true,MainSystemController.MainController.lightManager);

        MainSystemController.MainController.customerManager.Initialize(this);

        var charismaSkillList = new List<Skill>();
        charismaSkillList.Add(MainSystemController.MainController.characterSkillsController.GetCharacterSkill("Charisma"));
        charismaSkillList.Add(MainSystemController.MainController.characterSkillsController.GetCharacterSkill("Charisma2"));


        var popularitySkillList = new List<Skill>();
        popularitySkillList.Add(MainSystemController.MainController.cafeSkillsController.GetCafeSkill("Popularity"));
        popularitySkillList.Add(MainSystemController.MainController.cafeSkillsController.GetCafeSkill("Popularity2"));

        // A new game seeds popularity with zero experience, then sets PopularityExperience to 0
        // again through its property right after.
        popularityController.Initialize(0, charismaSkillList, popularitySkillList);


        popularityController.PopularityExperience = 0;

        // Unlocks present at the start of a new game raise no toast or achievement event.
        CalculateRecipeStatus(false);


        UpdateFridgeContent();
        isInitialized = true;
        // Passes the serialized field, so the sign starts in whatever state the field holds in the
        // scene.
        openCloseSign.Init(cafeAvailability);
        MainSystemController.MainController.achievementController.OnAchievementUnlock += CalculateRecipeStatus;
        TimeSystem.NewDayAction += OnDayChanged;
        MainSystemController.MainController.StaffManager.Initialize();
    }


    public void HourChange()
    {
    }
    /// <summary>
    /// Writes the same text to every label; with an empty label list nothing changes. Both
    /// initializers call it with the name stored under the PlayerPrefs key CafeName.
    /// </summary>
    public void ChangeCafeName(string newCafeName)
    {
        if (coffeeNameLabels.Count > 0)
        {
            for (int i = 0; i < coffeeNameLabels.Count; i++)
            {
                coffeeNameLabels[i].text = newCafeName;
            }
        }
    }

    /// <summary>
    /// Returns whether the clock is inside opening hours, plus the closing hour used. Opening
    /// starts at 8, and closing is the base hour plus the truncated values of the two unlocked
    /// skills. Example: base 20 with one skill worth 2.5 unlocked closes at 22; at hour 21 it
    /// returns (true, 22), at 22 it returns (false, 22), and at 7 it returns (false, 22).
    /// </summary>
    public (bool, int) isInCafeWorkingHours()
    {
        int latestHour = MainSystemController.MainController.cafeController.cafeDefaultWorkTimeLastHour;
        int extendedTimeSkillBonus = 0;
        // Each skill value is cast to int, so 1.9 adds 1; a locked skill adds nothing.
        if (MainSystemController.MainController._animationController._playerMovement.Connector.isUnlocked)
        {
            extendedTimeSkillBonus +=
                (int)MainSystemController.MainController._animationController._playerMovement.Connector.GetSkillValue();
        }

        if (MainSystemController.MainController._animationController._playerMovement.Connector2.isUnlocked)
        {
            extendedTimeSkillBonus +=
                (int)MainSystemController.MainController._animationController._playerMovement.Connector2
                    .GetSkillValue();
        }

        latestHour += extendedTimeSkillBonus;

        // Closed from the closing hour onward and for every hour up to 7, since currentTimeInt + 1
        // <= 8 holds only for hours below 8.
        if (MainSystemController.MainController.lightManager.currentTimeInt >= latestHour ||
            MainSystemController.MainController.lightManager.currentTimeInt + 1 <= 8)
        {
            return (false, latestHour);
        }


        return (true, latestHour);
    }

    /// <summary>
    /// Rebuilds the snack cache from the spawned sale fridges. Callers must rerun it after fridges
    /// are placed, removed or restocked, since GetRandomSnack reads only the cache.
    /// </summary>
    public void UpdateFridgeContent()
    {
        // Cleared first so snacks from fridges no longer present do not linger.
        _refrigeratedItems.Clear();
        // ConvertAll returns a new list, so _refrigerators becomes a fresh object on each call,
        // and callers still holding the old one do not see it.
        _refrigerators = MainSystemController.MainController.spawnManager
            .GetSpawnedItemWithType(interactableType.SaleFridge)
            .ConvertAll(x => x.GetComponent<Refrigerator>());
        _refrigerators.AddRange(MainSystemController.MainController.spawnManager
            .GetSpawnedItemWithType(interactableType.SaleFridge)
            .ConvertAll(x => x.GetComponent<Refrigerator>()));
        foreach (var item in _refrigerators)
        {
            foreach (var fridgeItem in item.GetFridgeContent())
            {
                // Only entries of type Snack are offered; the stored value is the entry's
                // corresponding InventoryItem, not the fridge entry itself.
                if (fridgeItem._type == interactableType.Snack)
                    _refrigeratedItems.Add(fridgeItem.correspodingItem);
            }
        }
    }

    /// <summary>
    /// Mirrors the subscriptions made at the end of either InitializeCafeController overload;
    /// removing a handler that was never added has no effect on a C# event.
    /// </summary>
    private void OnDisable()
    {
        TimeSystem.NewDayAction -= OnDayChanged;
        MainSystemController.MainController.achievementController.OnAchievementUnlock -= CalculateRecipeStatus;
    }

    /// <summary>
    /// Per-frame UI state update with four cases: opening hours with the tutorial done, opening
    /// hours before it, closed hours with it done, and closed hours before it. Most writes are
    /// guarded by a check of the current alpha or active state, so values change only when they
    /// differ.
    /// </summary>
    void Update()
    {
        if (!isInitialized)
            return;
        if (isInCafeWorkingHours().Item1)
        {
            if (MainSystemController.MainController.cafeController.isTutorialCompleted)
            {
                // systemStatus true means the sign is open, so the closed notice is hidden. When
                // the sign is closed during opening hours, the notice shows cafeStatusText and
                // hides the after-hours texts.
                if (openCloseSign.systemStatus) //is open
                {
                    if (CafeWorkingTimeNotifyCanvasGroup.alpha > 0f)
                        CafeWorkingTimeNotifyCanvasGroup.alpha = 0f;
                    if (MainSystemController.MainController._gameUIController.cafeStatusText.activeInHierarchy)
                        MainSystemController.MainController._gameUIController.cafeStatusText.SetActive(false);
                }
                else
                {
                    if (CafeWorkingTimeNotifyCanvasGroup.alpha < 1f)
                        CafeWorkingTimeNotifyCanvasGroup.alpha = 1f;
                    if (!MainSystemController.MainController._gameUIController.cafeStatusText.activeInHierarchy)
                        MainSystemController.MainController._gameUIController.cafeStatusText.SetActive(true);
                    if (MainSystemController.MainController._gameUIController.cafeNotWorkingText.activeInHierarchy)
                        MainSystemController.MainController._gameUIController.cafeNotWorkingText.SetActive(false);
                    if (MainSystemController.MainController._gameUIController.cafeWorkingTimesText.activeInHierarchy)
                        MainSystemController.MainController._gameUIController.cafeWorkingTimesText.SetActive(false);
                }

                // Cleanliness below 85 shows the cleaning notice, and below 50 it swaps the normal
                // text for the low one: a level of 60 shows the normal text and 40 shows the low
                // text. At 85 or above the notice is hidden.
                if (MainSystemController.MainController.cleaningController.GetCleannessLevel() < 85f)
                {
                    if (MainSystemController.MainController._gameUIController.CafeCleanStatusNotifyCanvasGroup.alpha <
                        1f)
                        MainSystemController.MainController._gameUIController
                            .CafeCleanStatusNotifyCanvasGroup.alpha = 1f;

                    if (MainSystemController.MainController.cleaningController.GetCleannessLevel() < 50f)
                    {
                        if (!MainSystemController.MainController._gameUIController.CafeCleanStatusTextLow
                            .gameObject.activeInHierarchy)
                            MainSystemController.MainController._gameUIController.CafeCleanStatusTextLow.gameObject
                                .SetActive(true);
                        if (MainSystemController.MainController._gameUIController.CafeCleanStatusText.gameObject
                            .activeInHierarchy)
                            MainSystemController.MainController._gameUIController.CafeCleanStatusText.gameObject
                                .SetActive(
                                    false);
                    }
                    else
                    {
                        if (!MainSystemController.MainController._gameUIController.CafeCleanStatusText
                            .gameObject.activeInHierarchy)
                            MainSystemController.MainController._gameUIController.CafeCleanStatusText.gameObject
                                .SetActive(true);
                        if (MainSystemController.MainController._gameUIController.CafeCleanStatusTextLow
                            .gameObject.activeInHierarchy)
                            MainSystemController.MainController._gameUIController.CafeCleanStatusTextLow.gameObject
                                .SetActive(false);
                    }
                }
                else
                {
                    if (MainSystemController.MainController._gameUIController.CafeCleanStatusNotifyCanvasGroup.alpha >
                        0f)
                        MainSystemController.MainController._gameUIController
                            .CafeCleanStatusNotifyCanvasGroup.alpha = 0f;
                }
            }
            else
            {
                // Before the tutorial is complete, both the hours notice and the cleanliness
                // notice stay hidden, even during opening hours.
                if (CafeWorkingTimeNotifyCanvasGroup.alpha > 0f)
                    CafeWorkingTimeNotifyCanvasGroup.alpha = 0f;


                if (MainSystemController.MainController._gameUIController.CafeCleanStatusNotifyCanvasGroup.alpha > 0f)
                    MainSystemController.MainController._gameUIController.CafeCleanStatusNotifyCanvasGroup.alpha = 0f;
            }
        }
        else
        {
            // Outside opening hours the in-hours status text is always hidden, whatever the
            // tutorial state.
            if (MainSystemController.MainController._gameUIController.cafeStatusText.activeInHierarchy)
                MainSystemController.MainController._gameUIController.cafeStatusText.SetActive(false);
            if (MainSystemController.MainController.cafeController.isTutorialCompleted)
            {
                if (!MainSystemController.MainController._gameUIController.cafeNotWorkingText.activeInHierarchy)
                    MainSystemController.MainController._gameUIController.cafeNotWorkingText.SetActive(true);
                if (!MainSystemController.MainController._gameUIController.cafeWorkingTimesText.activeInHierarchy)
                    MainSystemController.MainController._gameUIController.cafeWorkingTimesText.SetActive(true);

                if (CafeWorkingTimeNotifyCanvasGroup.alpha < 1f)
                    CafeWorkingTimeNotifyCanvasGroup.alpha = 1f;

                // ForceCloseCafe is called again on every frame while the sign reads open or a
                // customer remains inside.
                if (openCloseSign.systemStatus ||
                    MainSystemController.MainController.customerManager.HasCustomerInCafe())
                { // is cafe open or have customer in it
                    openCloseSign.ForceCloseCafe();
                }

                if (MainSystemController.MainController.cleaningController.GetCleannessLevel() < 85f)
                {
                    if (MainSystemController.MainController._gameUIController.CafeCleanStatusNotifyCanvasGroup.alpha <
                        1f)
                        MainSystemController.MainController._gameUIController
                            .CafeCleanStatusNotifyCanvasGroup.alpha = 1f;

                    if (MainSystemController.MainController.cleaningController.GetCleannessLevel() < 50f)
                    {
                        if (!MainSystemController.MainController._gameUIController.CafeCleanStatusTextLow
                            .gameObject.activeInHierarchy)
                            MainSystemController.MainController._gameUIController.CafeCleanStatusTextLow.gameObject
                                .SetActive(true);
                        if (MainSystemController.MainController._gameUIController.CafeCleanStatusText.gameObject
                            .activeInHierarchy)
                            MainSystemController.MainController._gameUIController.CafeCleanStatusText.gameObject
                                .SetActive(
                                    false);
                    }
                    else
                    {
                        if (!MainSystemController.MainController._gameUIController.CafeCleanStatusText
                            .gameObject.activeInHierarchy)
                            MainSystemController.MainController._gameUIController.CafeCleanStatusText.gameObject
                                .SetActive(true);
                        if (MainSystemController.MainController._gameUIController.CafeCleanStatusTextLow
                            .gameObject.activeInHierarchy)
                            MainSystemController.MainController._gameUIController.CafeCleanStatusTextLow.gameObject
                                .SetActive(false);
                    }
                }
                else
                {
                    if (MainSystemController.MainController._gameUIController.CafeCleanStatusNotifyCanvasGroup.alpha >
                        0f)
                        MainSystemController.MainController._gameUIController
                            .CafeCleanStatusNotifyCanvasGroup.alpha = 0f;
                }
            }
            else
            {
                if (CafeWorkingTimeNotifyCanvasGroup.alpha > 0f)
                    CafeWorkingTimeNotifyCanvasGroup.alpha = 0f;


                if (MainSystemController.MainController._gameUIController.CafeCleanStatusNotifyCanvasGroup.alpha > 0f)
                    MainSystemController.MainController._gameUIController.CafeCleanStatusNotifyCanvasGroup.alpha = 0f;
            }


            // The opening time is fixed text, and D2 pads the closing hour, so 9 becomes 09 and 22
            // stays 22. This runs outside opening hours whatever the tutorial state.
            cafeWorkingTimeNotifyText.text =
                "08:00 - " + isInCafeWorkingHours().Item2.ToString("D2") + ":00";
        }
    }

    /// <summary>
    /// Handler for the time system's new-day event. Each call queues a rent bill and an electricity
    /// bill and fires the day-count achievement events.
    /// </summary>
    public void OnDayChanged(int day)
    {
        // Reminds the player to save at every day change.
        ToastMessageSystem.SendInfoWithTranslation("UI Text", "dontforgettosavegame", 8f,true,true,true,true,"*** ");
        MainSystemController.MainController.billController.AddBill(new Bill(BillType.Rent, 10.0f, 3));
        // Unity's int Random.Range excludes the upper bound, so the base electricity amount is a
        // whole number from 10 to 19 before skill multipliers.
        float electricCoef = (float)Random.Range(10, 20);

        // Each unlocked skill multiplies the amount: with a base of 15, a skill worth 0.8 gives
        // 12, and a second skill worth 0.9 gives 10.8. The skills are chosen by position in
        // cafeSkills, so reordering that array changes which skills apply.
        if (MainSystemController.MainController.cafeSkillsController.cafeSkills[11].isUnlocked)
        {
            electricCoef *= MainSystemController.MainController.cafeSkillsController.cafeSkills[11].GetSkillValue();
        }

        if (MainSystemController.MainController.cafeSkillsController.cafeSkills[10].isUnlocked)
        {
            electricCoef *= MainSystemController.MainController.cafeSkillsController.cafeSkills[10].GetSkillValue();
        }

        MainSystemController.MainController.billController.AddBill(new Bill(BillType.Electricity,
            electricCoef, 3));

        // The checks are cumulative and rerun each day, so on day 30 all three events fire, and
        // they fire again on every later day.
        if (day >= 1)
            CustomEventSystem.TriggerAchivementEvent("day_one", 1);
        if (day >= 7)
            CustomEventSystem.TriggerAchivementEvent("week_one", 1);
        if (day >= 30)
            CustomEventSystem.TriggerAchivementEvent("month_one", 1);
    }


    /// <summary>
    /// Flips the recipe's on-sale flag and passes the new value to the toggle, so the UI matches
    /// the data.
    /// </summary>
    public void ChangeRecipeSaleStatus(CoffeeRecipe recipe, ToggleFunction toggle)
    {
        bool isSellable = !recipe.GetRecipeSaleStatus();
        recipe.SetRecipeSaleStatus(isSellable);
        toggle.ToggleFunctionCall(isSellable);
    }

    public void SetRecipeList(List<CoffeeRecipe> recipeList)
    {
        // Stores the reference, so later AddToRecipeList calls also change the list the caller
        // passed in.
        coffeeRecipeList = recipeList;
    }

    public void AddToRecipeList(CoffeeRecipe recipe)
    {
        // Skips recipes already present, so adding the same recipe twice leaves one entry.
        if (!coffeeRecipeList.Contains(recipe))
        {
            coffeeRecipeList.Add(recipe);
        }
    }

    public void AddToRecipeList(List<CoffeeRecipe> recipeList)
    {
        foreach (var recipe in recipeList)
        {
            AddToRecipeList(recipe);
        }
    }

    public List<CoffeeRecipe> GetCraftableRecipeList()
    {
        return craftableRecipes;
    }

    /// <summary>
    /// Resets recipe statuses to not craftable by the player and sale by default
    /// </summary>
    private void ResetRecipeStatuses()
    {
        foreach (var recipe in coffeeRecipeList)
        {
            recipe.SetRecipeStatus(false);
            recipe.SetRecipeSaleStatus(true);
        }
    }

    /// <summary>
    /// Applies saved on-sale flags by recipe key. Saved keys with no matching recipe are ignored,
    /// and recipes absent from the save keep their current flag.
    /// </summary>
    public void SetCraftableRecipeDatas(List<UnlockedRecipeData> recipeList)
    {
        foreach (var recipeData in recipeList)
        {
            CoffeeRecipe recipe = GetRecipeByKey(recipeData.RecipeIdn);
            if (recipe != null)
            {
                recipe.SetRecipeSaleStatus(recipeData.IsOnSale);
            }
        }

        // Espresso is put on sale after the saved flags are applied, so it ends up on sale even if
        // the save marked it off.
        var mainCoffee = GetRecipeByKey("coffee_espresso");

        if (mainCoffee != null)
        {
            mainCoffee.SetRecipeSaleStatus(true);
        }
    }

    public CoffeeRecipe GetRandomRecipe()
    {
        if (coffeeRecipeList == null || coffeeRecipeList.Count == 0)
        {
            return null;
        }

        // Int Random.Range excludes its upper bound, so the index stays within the list.
        return coffeeRecipeList[Random.Range(0, coffeeRecipeList.Count)];
    }

    /// <summary>
    /// With isSale false, draws from every craftable recipe. With isSale true, a recipe qualifies
    /// only if it is on sale and either has no parent or has a parent that is also on sale. For
    /// example, a child recipe whose parent is off sale is skipped even when the child itself is on
    /// sale. Returns null when none qualify or the craftable list is empty.
    /// </summary>
    public CoffeeRecipe GetRandomCraftableRecipe(bool isSale = false)
    {
        if (craftableRecipes == null || craftableRecipes.Count == 0)
        {
            return null;
        }

        if (isSale)
        {
            List<CoffeeRecipe> saleRecipeList = new List<CoffeeRecipe>();

            foreach (var recipe in craftableRecipes)
            {
                if (recipe.GetRecipeSaleStatus())
                {
                    if (recipe.parentRecipe == null ||
                        (recipe.parentRecipe != null && recipe.parentRecipe.GetRecipeSaleStatus()))
                    {
                        saleRecipeList.Add(recipe);
                    }
                }
            }

            if (saleRecipeList.Count == 0)
                return null;

            return saleRecipeList[Random.Range(0, saleRecipeList.Count)];
        }

        return craftableRecipes[Random.Range(0, craftableRecipes.Count)];
    }

    /// <summary>
    /// Linear search that returns the first recipe with an exactly equal key, or null when none
    /// matches.
    /// </summary>
    public CoffeeRecipe GetRecipeByKey(string recipeKey)
    {
        foreach (var recipe in coffeeRecipeList)
        {
            if (recipe.recipeKey == recipeKey)
            {
                return recipe;
            }
        }

        return null;
    }

    /// <summary>
    /// Returns null when no snacks are cached, so callers must handle a café without stocked sale
    /// fridges.
    /// </summary>
    public InventoryItem GetRandomSnack()
    {
      if (_refrigeratedItems == null || _refrigeratedItems.Count == 0)
        {
            return null;
        }

        return _refrigeratedItems[Random.Range(0, _refrigeratedItems.Count)];
    }
    /// <summary>
    /// Parameterless form that always sends notifications, for callers that need a callback with no
    /// arguments.
    /// </summary>
    public void CalculateRecipeStatus()
    {
        CalculateRecipeStatus(true);
    }

    /// <summary>
    /// Calculates and determines if recipes should be craftable by the player
    /// </summary>
    public void CalculateRecipeStatus(bool sendNotif = true)
    {
        // A recipe is craftable when every achievement in its achievementsToUnlock list is
        // unlocked; an empty list makes it craftable at once.
        foreach (var recipe in coffeeRecipeList)
        {
            bool isCraftable = true;

            foreach (var achievement in recipe.achievementsToUnlock)
            {
                if (!achievement.GetAchievementStatus()) { isCraftable = false; }
            }

            // Only a change from not craftable to craftable is handled here, so recipes already
            // marked craftable are left alone and never notify twice.
            if (isCraftable && !recipe.GetRecipeStatus())
            {
                recipe.SetRecipeStatus(true);

                // Recipes that cannot be ordered are still marked craftable, but they are kept out
                // of craftableRecipes and raise no notification.
                if (!craftableRecipes.Contains(recipe) && recipe.canBeOrdered)
                {
                    craftableRecipes.Add(recipe);

                    if (sendNotif)
                    {
                        CustomEventSystem.TriggerAchivementEvent("recipe_unlocked", 1);
                        ToastMessageSystem.SendInfoWithTranslation("UI Text", "new_coffee_unlocked", 10f,true,true,true,false,"");
                        ToastMessageSystem.SendRecipeMessage(recipe);
                    }
                }
            }
            else if (!isCraftable)
            {
                // A recipe whose achievements are not all unlocked is marked not craftable, but
                // any entry already in craftableRecipes stays there.
                recipe.SetRecipeStatus(false);
            }
        }
        RecipeStatusUpdated?.Invoke();
    }

    /// <summary>
    /// Returns the index of the entry nearest to value. The list must hold at least one element
    /// because list[0] seeds the search, and ties keep the earlier index since the comparison is
    /// strict. Example: the list 354, 473, 591 with value 413 gives differences of 59, 60 and 178,
    /// so the result is index 0.
    /// </summary>
    private int CalculateClosesIndexToValue(List<int> list, int value)
    {
        int returnInt = 0;
        int closestValue = list[0];
        for (int i = 0; i < list.Count; i++)
        {
            if (Mathf.Abs(list[i] - value) < Mathf.Abs(closestValue - value))
            {
                closestValue = list[i];
                returnInt = i;
            }
        }

        return returnInt;
    }

    /// <summary>
    /// Calculates if the container has recipe made
    /// </summary>
    /// <param name="container"></param>
    public (CoffeeRecipe, float) CalculateContainerRecipe(Container container, List<CoffeeRecipe> possibleRecipes, bool calculateCupSize = false)
    {
        // Scores the container against each possible recipe and returns the best recipe with its
        // score, or (null, 0) when no recipe fits.
        List<CupFill> cupFillList = container.fillList;

        int totalAmount = (int)container.GetCupTotalAmount();

        CupSize cupSize;
        // With calculateCupSize, the size comes from the poured total: the nearest of three values
        // is found, and its index plus one is cast to CupSize. Example: a total of 500 is nearest
        // 473, which is index 1, giving CupSize value 2. Otherwise the container's own size is
        // used.
        if (calculateCupSize)
        {
            container.GetCupTotalAmount();
            List<int> closesList = new List<int>();
            closesList.Add(354);
            closesList.Add(473);
            closesList.Add(591);
            int closesIndex = CalculateClosesIndexToValue(closesList, totalAmount);

            List<int> cupSizeValueList = new List<int>();
            cupSizeValueList.Add(354);
            cupSizeValueList.Add(473);
            cupSizeValueList.Add(591);
            // The enum value is the list index plus one, so the first entry maps to CupSize value
            // 1.
            cupSize = (CupSize)(CalculateClosesIndexToValue(cupSizeValueList, totalAmount)+1);
        }
        else
        {
            cupSize = container.cupSize;
        }

        Dictionary<CoffeeRecipe, float> calculatedRecipeMatches = new Dictionary<CoffeeRecipe, float>();
        List<CoffeeRecipe> craftableList = new List<CoffeeRecipe>();

        // Candidates come from possibleRecipes, not from craftableRecipes; craftableRecipes only
        // has to be non-null for scoring to run.
        if (craftableRecipes != null)
        {
            

            foreach (CoffeeRecipe recipe in possibleRecipes)
            {
                RecipeItemSet[] currentRecipeItemSet = null;
                // Picks the ingredient set for the chosen cup size. If several size details match,
                // the last one wins, and a recipe with no matching size is skipped.
                foreach (SizeDetail sizeDetailLocal in recipe.sizeDetails)
                {
                    if (sizeDetailLocal.cupSize == cupSize)
                    {
                        currentRecipeItemSet = sizeDetailLocal.recipeItems;
                    }
                }

                if (currentRecipeItemSet != null)
                {
                    // Sum of the recipe's ingredient amounts, used as the weighting denominator,
                    // so ingredients missing from the cup still lower the score.
                    float totalRecipeMatchAmount = 0;
                    foreach (RecipeItemSet recipeItem in currentRecipeItemSet)
                    {
                        totalRecipeMatchAmount += recipeItem.amount;
                    }

                    float recipeMatchRatio = 0;

                    bool isRecipeWothy = true;

                    Dictionary<RecipeItemSet, int> recipeMatchRatiosDict = new Dictionary<RecipeItemSet, int>();

                    // Every fill in the cup must match some recipe ingredient by InventoryItem;
                    // one unmatched fill rejects the recipe and stops the scan. Ingredients the
                    // cup lacks do not reject it.
                    foreach (var cupFill in cupFillList)
                    {
                        bool wasItemFound = false;
                        foreach (RecipeItemSet recipeItemSet in currentRecipeItemSet)
                        {
                            if (cupFill.GetFillInventoryItem() == recipeItemSet.item)
                            {
                                // Dictionary.Add throws if the same ingredient entry is matched
                                // twice, for example by two separate fills of one item.
                                recipeMatchRatiosDict.Add(recipeItemSet,
                                    CalculateDifferenceInPercentage((int)cupFill.GetFillAmount(),
                                        (int)recipeItemSet.amount));
                                wasItemFound = true;
                            }
                        }

                        if (!wasItemFound)
                        {
                            recipeMatchRatiosDict.Clear();
                            isRecipeWothy = false;
                            break;
                        }
                    }

                    if (isRecipeWothy)
                    {
                        float totalMatchAmount = 0;
                        foreach (var recipeMatchRatioSet in recipeMatchRatiosDict)
                        {
                            totalMatchAmount += recipeMatchRatioSet.Value * recipeMatchRatioSet.Key.amount;
                        }

                        // Weighted average of the per-ingredient percentages. Example: a recipe of
                        // 30 of item A and 120 of item B totals 150. Fills of 30 A and 100 B score
                        // 100 and 84 (20 is 16.7% of 120, truncated to 16), so the result is
                        // (100*30 + 84*120) / 150 = 87.2.
                        recipeMatchRatio = totalMatchAmount / totalRecipeMatchAmount;
                        calculatedRecipeMatches.Add(recipe, recipeMatchRatio);
                        craftableList.Add(recipe);
                        continue;
                    }
                    else
                        recipeMatchRatio = 0;
                }
            }
        }

        if (calculatedRecipeMatches.Count > 0)
        {
            CoffeeRecipe closestMatch = null;
            float score = 0;


            // Keeps the highest score; a later recipe replaces the current one only with a
            // strictly greater score, so ties keep the first one enumerated.
            foreach (KeyValuePair<CoffeeRecipe, float> pair in calculatedRecipeMatches)
            {
                if (closestMatch == null)
                {
                    closestMatch = pair.Key;
                    score = pair.Value;
                }
                else
                {
                    if (pair.Value > score)
                    {
                        closestMatch = pair.Key;
                        score = pair.Value;
                    }
                }
            }

            return (closestMatch, score);
        }

        return (null, 0);
    }

    public (CoffeeRecipe, float) CalculateContainerRecipe(Container container)
    {
        return CalculateContainerRecipe(container, coffeeRecipeList);
    }

    /// <summary>
    /// Same scoring for machine recipes, but the check runs the other way: every input of the
    /// recipe must appear in the container, while extra fills are ignored. Returns the winning
    /// recipe's outputItem with its score, or (null, 0).
    /// </summary>
    public (InventoryItem, float) CalculateMachineContainerRecipe(Container machineContainer,
        List<MachineRecipe> possibleRecipes)
    {
        List<CupFill> cupFillList = machineContainer.fillList;

        Dictionary<MachineRecipe, float> calculatedRecipeMatches = new Dictionary<MachineRecipe, float>();
        List<MachineRecipe> craftableList = new List<MachineRecipe>();

        if (possibleRecipes != null)
        {


            foreach (MachineRecipe recipe in possibleRecipes)
            {
                RecipeItemSet[] currentRecipeItemSet = null;
                // A recipe with no inputItem array is skipped.
                if (recipe.inputItem != null)
                {
                    currentRecipeItemSet = recipe.inputItem;
                }

                if (currentRecipeItemSet != null)
                {
                    float totalRecipeMatchAmount = 0;
                    foreach (RecipeItemSet recipeItem in currentRecipeItemSet)
                    {
                        totalRecipeMatchAmount += recipeItem.amount;
                    }

                    float recipeMatchRatio = 0;

                    bool isRecipeWothy = true;

                    Dictionary<RecipeItemSet, int> recipeMatchRatiosDict = new Dictionary<RecipeItemSet, int>();

                    foreach (RecipeItemSet recipeItemSet in currentRecipeItemSet)
                    {
                        bool wasItemFound = false;
                        foreach (var cupFill in cupFillList)
                        {
                            if (cupFill.GetFillInventoryItem() == recipeItemSet.item)
                            {
                                recipeMatchRatiosDict.Add(recipeItemSet,
                                    CalculateDifferenceInPercentage((int)cupFill.GetFillAmount(),
                                        (int)recipeItemSet.amount));
                                wasItemFound = true;
                            }
                        }

                        // A missing input clears the partial scores and marks the recipe rejected;
                        // the loop still visits the remaining inputs, but the recipe stays
                        // rejected.
                        if (!wasItemFound)
                        {
                            recipeMatchRatiosDict.Clear();
                            isRecipeWothy = false;
                        }
                    }

                    if (isRecipeWothy)
                    {
                        float totalMatchAmount = 0;
                        foreach (var recipeMatchRatioSet in recipeMatchRatiosDict)
                        {
                            totalMatchAmount += recipeMatchRatioSet.Value * recipeMatchRatioSet.Key.amount;
                        }

                        recipeMatchRatio = totalMatchAmount / totalRecipeMatchAmount;
                        calculatedRecipeMatches.Add(recipe, recipeMatchRatio);
                        craftableList.Add(recipe);
                        continue;
                    }
                    else
                        recipeMatchRatio = 0;
                }
            }
        }

        if (calculatedRecipeMatches.Count > 0)
        {
            MachineRecipe closestMatch = null;
            float score = 0;


            foreach (KeyValuePair<MachineRecipe, float> pair in calculatedRecipeMatches)
            {
                if (closestMatch == null)
                {
                    closestMatch = pair.Key;
                    score = pair.Value;
                }
                else
                {
                    if (pair.Value > score)
                    {
                        closestMatch = pair.Key;
                        score = pair.Value;
                    }
                }
            }

            return (closestMatch.outputItem, score);
        }

        return (null, 0);
    }

    /// <summary>
    /// Returns 100 minus the relative error in percent, truncated toward zero. Example: base 100
    /// against target 120 gives 16.66, truncated to 16, so 84. Base 30 against target 10 gives 200,
    /// so the result is -100, which means overfilling can push a score below zero.
    /// </summary>
    private int CalculateDifferenceInPercentage(float baseValue, float targetValue)
    {
        var difference = (float)Mathf.Abs(baseValue - targetValue);
        float percentage = (difference / (float)targetValue) * 100f;
        return 100 - (int)percentage;
    }

    /// <summary>
    /// Shows the localized PopularityIncreased text from the UI Text table as a toast.
    /// </summary>
    public void PopularityIncreasedNotify()
    {
        var nameOp = LocalizationSettings
            .StringDatabase.GetLocalizedStringAsync("UI Text", "PopularityIncreased");
        // If the async lookup has already finished, the message is sent at once. Otherwise the
        // Completed callback sends it when the string arrives, so the toast may appear later.
        if (nameOp.IsDone)
            ToastMessageSystem.SendStringMessage(nameOp.Result);
        else
            nameOp.Completed += (o) =>
            {
                ToastMessageSystem.SendStringMessage(nameOp.Result);
                return;
            };
    }
}
