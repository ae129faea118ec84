/*
 * Drives the café environment upgrades. Each UpgradeStage is matched by its unlockID string to one
 * area, and that area switches its per-level GameObjects on or off. The unlocked flags on stage
 * levels feed the progress texts and the achievement events. Loading goes through Initialize,
 * either fresh or from saved lock statuses: it clears flags with ResetStages and then replays
 * every unlocked level through UnlockStage with isInitializing set, so no achievements fire. A
 * purchase calls UnlockStage directly with the bought level. Progress totals count level flags
 * against the summed max-level fields, and on-screen text changes only when
 * UpdateEnvironmentUpgradeSystem runs.
 */
using System.Collections.Generic;
using BaristaSimulator.Save;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UpgradeSystem;

public class EnvironmentUpgradeSystem : MonoBehaviour
{
    /// <summary>
    /// Raised at the end of every UnlockStage call, including during initialization and when the
    /// stage ID matches no area.
    /// </summary>
    public System.Action UpgradeTriggered;
    /// <summary>
    /// Level flags in this group are counted by GetUnlockedCafeStageCount and shown against the
    /// combined maximum of the eight café-building areas; GetStage searches this group first.
    /// </summary>
    public UpgradeStage[] stages;
    public UpgradeStage[] stagesCarParking;
    public UpgradeStage[] stagesSelfHouse;
    public UpgradeStage[] stagesBodyGuard;

    /// <summary>
    /// Each max level caps the zero-based index accepted by the matching Upgrade method and is
    /// summed into the totals; the defaults give 4+3+3+3+1+3+1+2+2+1 = 23 for the overall total,
    /// because self house, both gardens and backdoor are left out of it.
    /// </summary>
    public int cafeUpgradeMaxLevel = 4;
    public int warehouse1UpgradeMaxLevel = 3;
    public int warehouse2UpgradeMaxLevel = 3;
    public int warehouse3UpgradeMaxLevel = 3;
    public int secondFloorUpgradeMaxLevel = 1;
    public int balconiesUpgradeMaxLevel = 3;
    public int roofUpgradeMaxLevel = 1;
    public int wcUpgradeMaxLevel = 2;
    public int carParkingUpgradeMaxLevel = 2;
    public int selfHouseUpgradeMaxLevel = 2;
    public int bodyGuardUpgradeMaxLevel = 1;
    public int garden1UpgradeMaxLevel = 3;
    public int garden2UpgradeMaxLevel = 3;
    public int backdoorUpgradeMaxLevel = 1;

    /// <summary>
    /// Each per-area counter grows by one per applied upgrade and is never lowered or reset in this
    /// class; progress totals come from stage flags, not from these counters. Each
    /// Enablings/Disablings pair is indexed by zero-based level, needs at least max-level entries
    /// to avoid an index error, and may hold null entries, which are skipped.
    /// </summary>
    public int cafeUpgradeLevel;
    public GameObject[] cafeUpgradeEnablings;
    public GameObject[] cafeUpgradeDisablings;

    public int warehouse1UpgradeLevel;
    public GameObject[] warehouse1UpgradeEnablings;
    public GameObject[] warehouse1UpgradeDisablings;

    public int warehouse2UpgradeLevel;
    public GameObject[] warehouse2UpgradeEnablings;
    public GameObject[] warehouse2UpgradeDisablings;

    public int warehouse3UpgradeLevel;
    public GameObject[] warehouse3UpgradeEnablings;
    public GameObject[] warehouse3UpgradeDisablings;

    public int secondFloorUpgradeLevel;
    public GameObject[] secondFloorUpgradeEnablings;
    public GameObject[] secondFloorUpgradeDisablings;

    public int balconiesUpgradeLevel;
    public GameObject[] balconiesUpgradeEnablings;
    public GameObject[] balconiesUpgradeDisablings;

    public int roofUpgradeLevel;
    public GameObject[] roofUpgradeEnablings;
    public GameObject[] roofUpgradeDisablings;

    public int wcUpgradeLevel;
    public GameObject[] wcUpgradeEnablings;
    public GameObject[] wcUpgradeDisablings;

    public int carParkingUpgradeLevel;
    public GameObject[] carParkingUpgradeEnablings;
    public GameObject[] carParkingUpgradeDisablings;

    public int selfHouseUpgradeLevel;
    public GameObject[] selfHouseUpgradeEnablings;
    public GameObject[] selfHouseUpgradeDisablings;

    public int bodyGuardUpgradeLevel;
    public GameObject[] bodyGuardUpgradeEnablings;
    public GameObject[] bodyGuardUpgradeDisablings;

    public int garden1UpgradeLevel;
    public GameObject[] garden1UpgradeEnablings;
    public GameObject[] garden1UpgradeDisablings;

    public int garden2UpgradeLevel;
    public GameObject[] garden2UpgradeEnablings;
    public GameObject[] garden2UpgradeDisablings;

    public int backdoorUpgradeLevel;
    public GameObject[] backdoorEnablings;
    public GameObject[] backdoorDisablings;

    /// <summary>
    /// Kept so that the previous pop-in scale tween can be killed before a new one starts.
    /// </summary>
    Tween cafeLevelTextTween;
    public GameObject cafeLevelObj;

    public TMP_Text environmentUpgradeLevelText;
    public TMP_Text environmentUpgradeProgressText;

    public TMP_Text[] environmentUpgradeOnlyProgressText;
    public TMP_Text[] carParkingUpgradeOnlyProgressText;
    public TMP_Text[] bodyGuardUpgradeOnlyProgressText;
    public TMP_Text[] houseUpgradeOnlyProgressText;
    public TMP_Text[] outsideGardenUpgradeOnlyProgressText;

    /// <summary>
    /// Written by CalculateTotalUpgradedCount and GetTotalUpgradedCount as the sum of ten max-level
    /// fields.
    /// </summary>
    public int environmentUpgradeTotalUpgradableLevel;
    /// <summary>
    /// Written by CalculateTotalUpgradableCount as the number of unlocked levels in the stages, car
    /// parking and body guard groups; self-house levels are not included.
    /// </summary>
    public int environmentUpgradeTotalUpgradedLevel;

    void Start()
    {
        // Fills every progress text once on load; later unlocks do not refresh them unless
        // UpdateEnvironmentUpgradeSystem runs again.
        UpdateEnvironmentUpgradeSystem();
    }

    /// <summary>
    /// Builds a new list in group order stages, car parking, self house, body guard; the stage
    /// objects are shared with the arrays, so changes made through the list reach them too.
    /// </summary>
    public List<UpgradeSystem.UpgradeStage> GetStageList()
    {
        List<UpgradeSystem.UpgradeStage> upgradeStages = new List<UpgradeSystem.UpgradeStage>();

        upgradeStages.AddRange(stages);
        upgradeStages.AddRange(stagesCarParking);
        upgradeStages.AddRange(stagesSelfHouse);
        upgradeStages.AddRange(stagesBodyGuard);

        return upgradeStages;
    }

    /// <summary>
    /// Fresh start: clears level flags, then replays the stages, car parking and body guard groups
    /// through UnlockStage with isInitializing set, so no achievements fire. Whatever IsUnlocked
    /// reports after the reset decides which area objects switch. The self-house group is not
    /// replayed here.
    /// </summary>
    public void Initialize()
    {
        ResetStages();

        foreach (UpgradeSystem.UpgradeStage stage in stages)
        {
            UnlockStage(stage,true);
        }

        foreach (UpgradeSystem.UpgradeStage stage in stagesCarParking)
        {
            UnlockStage(stage, true);
        }

        foreach (UpgradeSystem.UpgradeStage stage in stagesBodyGuard)
        {
            UnlockStage(stage, true);
        }
    }

    public void Initialize(List<UpgradeStageData> savedStages)
    {
        // Clearing first means any level in the cleared groups that the save does not mention
        // stays locked, because only saved entries are copied back below.
        ResetStages();

        // Entries whose UnlockId matches no stage are skipped. Stages with no saved entry are
        // neither flagged nor replayed.
        foreach (var savedStage in savedStages)
        {
            var stage = GetStage(savedStage.UnlockId);
            if (stage != null)
            {
                // Copies by position, so the save's status i belongs to upgradeLevels[i]. A save
                // with more statuses than the stage has levels throws IndexOutOfRangeException,
                // and one with fewer leaves the remaining levels locked.
                for (int i = 0; i < savedStage.LockStatusesLength; i++)
                {
                    stage.upgradeLevels[i]._isUnlocked = savedStage.LockStatuses(i);
                }
                // Replays only this stage, after its flags are restored, so each unlocked level's
                // objects switch without raising achievement events.
                UnlockStage(stage, true);
            }
        }
    }
    /// <summary>
    /// Linear search across the four groups in the order stages, car parking, self house, body
    /// guard. The first exact, case-sensitive match wins, so a duplicated ID in a later group is
    /// never returned; returns null when nothing matches.
    /// </summary>
    private UpgradeStage GetStage(string stageName)
    {
        foreach (var stage in stages)
        {
            if (stage.unlockID == stageName)
            {
                return stage;
            }
        }

        foreach (var stage in stagesCarParking)
        {
            if (stage.unlockID == stageName)
            {
                return stage;
            }
        }

        foreach (var stage in stagesSelfHouse)
        {
            if (stage.unlockID == stageName)
            {
                return stage;
            }
        }

        foreach (var stage in stagesBodyGuard)
        {
            if (stage.unlockID == stageName)
            {
                return stage;
            }
        }

        return null;
    }

    /// <summary>
    /// Sets every level flag in the stages, car parking and body guard groups to false. Self-house
    /// levels keep their flags, and no area objects or counters are touched.
    /// </summary>
    public void ResetStages()
    {
        foreach (var stage in stages)
        {
            foreach (var level in stage.upgradeLevels)
            {
                level._isUnlocked = false;
            }
        }

        foreach (var stage in stagesCarParking)
        {
            foreach (var level in stage.upgradeLevels)
            {
                level._isUnlocked = false;
            }
        }

        foreach (var stage in stagesBodyGuard)
        {
            foreach (var level in stage.upgradeLevels)
            {
                level._isUnlocked = false;
            }
        }
    }
    /// <summary>
    /// Counts unlocked levels, not stages: two stages with 3 and 1 unlocked levels give 4.
    /// </summary>
    public int GetUnlockedCafeStageCount()
    {
        int unlockedCount = 0;
        foreach (var stage in stages)
        {
            foreach (var level in stage.upgradeLevels)
            {
                if (level._isUnlocked)
                {
                    unlockedCount++;
                }
            }
        }
        return unlockedCount;
    }

    /// <summary>
    /// Same level count, limited to the car parking group.
    /// </summary>
    public int GetUnlockedCarParkingStageCount()
    {
        int unlockedCount = 0;
        foreach (var stage in stagesCarParking)
        {
            foreach (var level in stage.upgradeLevels)
            {
                if (level._isUnlocked)
                {
                    unlockedCount++;
                }
            }
        }
        return unlockedCount;
    }

    /// <summary>
    /// Same level count for the self-house group; its only reader here is the house progress text.
    /// </summary>
    public int GetUnlockedSelfHouseStageCount()
    {
        int unlockedCount = 0;
        foreach (var stage in stagesSelfHouse)
        {
            foreach (var level in stage.upgradeLevels)
            {
                if (level._isUnlocked)
                {
                    unlockedCount++;
                }
            }
        }
        return unlockedCount;
    }

    /// <summary>
    /// Same level count, limited to the body guard group.
    /// </summary>
    public int GetUnlockedBodyGuardStageCount()
    {
        int unlockedCount = 0;
        foreach (var stage in stagesBodyGuard)
        {
            foreach (var level in stage.upgradeLevels)
            {
                if (level._isUnlocked)
                {
                    unlockedCount++;
                }
            }
        }
        return unlockedCount;
    }

    /// <summary>
    /// Runs the area's upgrade once for each unlocked level, using lvl - 1 as the zero-based index
    /// into the enable and disable arrays. Calling it again for the same stage increments the level
    /// counters again, because those counters are never reset here. Events are raised for newLevel
    /// alone, the level just bought.
    /// </summary>
    public void UnlockStage(UpgradeSystem.UpgradeStage stage, bool isInitializing = false, UpgradeStageLevel newLevel = null)
    {
        // Dispatch uses the exact unlockID string. A stage whose ID matches no branch applies
        // nothing but still raises UpgradeTriggered below.
        if (stage.unlockID == "CafeUpgrade")
        {
            foreach (var level in stage.upgradeLevels)
            {
                if (level.IsUnlocked())
                {
                    // Level numbers are one-based, so lvl 1 maps to index 0. Example: with levels
                    // lvl 1 and lvl 2 unlocked and newLevel set to the lvl 2 object, this calls
                    // UpgradeCafeLevel(0, true) and then UpgradeCafeLevel(1, false). With newLevel
                    // null, every call passes true.
                    UpgradeCafeLevel(level.lvl - 1, isInitializing || level != newLevel);
                }

            }
        }
        else if (stage.unlockID == "WCUpgrade")
        {
            foreach (var level in stage.upgradeLevels)
            {
                if (level.IsUnlocked())
                {
                    UpgradeWcLevel(level.lvl - 1, isInitializing || level != newLevel);
                }

            }
        }
        else if (stage.unlockID == "WareHouseUpgrade_1")
        {
            foreach (var level in stage.upgradeLevels)
            {
                if (level.IsUnlocked())
                {
                    UpgradeWarehouse1Level(level.lvl - 1, isInitializing || level != newLevel);
                }

            }
        }
        else if (stage.unlockID == "WareHouseUpgrade_2")
        {
            foreach (var level in stage.upgradeLevels)
            {
                if (level.IsUnlocked())
                {
                    UpgradeWarehouse2Level(level.lvl - 1, isInitializing || level != newLevel);
                }

            }
        }
        else if (stage.unlockID == "WareHouseUpgrade_3")
        {
            foreach (var level in stage.upgradeLevels)
            {
                if (level.IsUnlocked())
                {
                    UpgradeWarehouse3Level(level.lvl - 1, isInitializing || level != newLevel);
                }

            }
        }
        else if (stage.unlockID == "SecondFloorUpgrade")
        {
            foreach (var level in stage.upgradeLevels)
            {
                if (level.IsUnlocked())
                {
                    UpgradeSecondFloorLevel(level.lvl - 1, isInitializing || level != newLevel);
                }

            }
        }
        else if (stage.unlockID == "BalconyUpgrade")
        {
            foreach (var level in stage.upgradeLevels)
            {
                if (level.IsUnlocked())
                {
                    UpgradeBalconyLevel(level.lvl - 1, isInitializing || level != newLevel);
                }

            }
        }
        else if (stage.unlockID == "RoofUpgrade")
        {
            foreach (var level in stage.upgradeLevels)
            {
                if (level.IsUnlocked())
                {
                    UpgradeRoofLevel(level.lvl - 1, isInitializing || level != newLevel);
                }

            }
        }
        else if (stage.unlockID == "CarParkingUpgrade")
        {
            foreach (var level in stage.upgradeLevels)
            {
                if (level.IsUnlocked())
                {
                    UpgradeCarParkingLevel(level.lvl - 1, isInitializing || level != newLevel);
                }

            }
        }
        else if (stage.unlockID == "SelfHouseUpgrade")
        {
            foreach (var level in stage.upgradeLevels)
            {
                level.IsUnlocked();
            }
        }
        else if (stage.unlockID == "OutsideGardenUpgrade")
        {
            foreach (var level in stage.upgradeLevels)
            {
                level.IsUnlocked();
            }
        }
        else if (stage.unlockID == "BodyGuardUpgrade")
        {
            foreach (var level in stage.upgradeLevels)
            {
                if (level.IsUnlocked())
                {
                    UpgradeBodyGuardLevel(level.lvl - 1, isInitializing || level != newLevel);
                }
            }
        }
        // This method updates no progress text itself; the displayed totals change only through
        // UpdateEnvironmentUpgradeSystem.
        UpgradeTriggered?.Invoke();
    }

    /// <summary>
    /// Recomputes both totals, then rewrites every progress text and restarts the level-number
    /// pop-in. The level text shows unlocked levels alone, the progress text shows unlocked/maximum
    /// overall, and each group text shows its own unlocked / maximum. With the defaults and 5
    /// unlocked levels, the overall text reads 5/23. Every text field referenced here must be
    /// assigned, or a NullReferenceException is thrown.
    /// </summary>
    public void UpdateEnvironmentUpgradeSystem()
    {
        // Both calculations must run first, because the texts below read the fields they write.
        CalculateTotalUpgradableCount();
        CalculateTotalUpgradedCount();
        environmentUpgradeLevelText.text = environmentUpgradeTotalUpgradedLevel.ToString();
        environmentUpgradeProgressText.text = environmentUpgradeTotalUpgradedLevel.ToString() + "/" + environmentUpgradeTotalUpgradableLevel.ToString();
        for (int x = 0; x < environmentUpgradeOnlyProgressText.Length; x++)
        {
            // Counts only the stages group and compares it with the eight-area maximum, which is
            // 20 with the defaults (4+3+3+3+1+3+1+2).
            environmentUpgradeOnlyProgressText[x].text = GetUnlockedCafeStageCount().ToString() + " / " + CalculateMaxCafeUpgradeLevel();
        }

        for (int x = 0; x < carParkingUpgradeOnlyProgressText.Length; x++)
        {
            carParkingUpgradeOnlyProgressText[x].text = GetUnlockedCarParkingStageCount().ToString() + " / " + CalculateMaxCarParkingUpgradeLevel();
        }

        for (int x = 0; x < bodyGuardUpgradeOnlyProgressText.Length; x++)
        {
            bodyGuardUpgradeOnlyProgressText[x].text = GetUnlockedBodyGuardStageCount().ToString() + " / " + CalculateMaxBodyGuardUpgradeLevel();
        }

        for (int x = 0; x < houseUpgradeOnlyProgressText.Length; x++)
        {
            // The house text counts self-house levels, which the overall totals above leave out.
            houseUpgradeOnlyProgressText[x].text = GetUnlockedSelfHouseStageCount().ToString() + " / " + CalculateMaxHouseUpgradeLevel();
        }

        
        cafeLevelObj.GetComponent<TMP_Text>().text = environmentUpgradeTotalUpgradedLevel.ToString();
        // Killing the previous tween keeps an earlier pop-in from running against the new one when
        // updates come close together. The scale then restarts from zero and grows to the target
        // scale over two seconds with OutQuad easing.
        cafeLevelTextTween.Kill();
        cafeLevelObj.transform.localScale = Vector3.zero;
        cafeLevelTextTween = cafeLevelObj.transform.DOScale(1.457919f, 2f).SetEase(Ease.OutQuad);
    }

    /// <summary>
    /// Sums unlocked levels in the stages, car parking and body guard groups into
    /// environmentUpgradeTotalUpgradedLevel; self-house levels are not counted.
    /// </summary>
    public void CalculateTotalUpgradableCount()
    {
        int temp = GetUnlockedCafeStageCount()
                  + GetUnlockedCarParkingStageCount()
                  + GetUnlockedBodyGuardStageCount();
        environmentUpgradeTotalUpgradedLevel = temp;
    }

    /// <summary>
    /// Sums ten max-level fields into environmentUpgradeTotalUpgradableLevel, which is 23 with the
    /// defaults. Self house, both gardens and backdoor are excluded.
    /// </summary>
    public void CalculateTotalUpgradedCount()
    {
        int temp = cafeUpgradeMaxLevel
                  + warehouse1UpgradeMaxLevel
                  + warehouse2UpgradeMaxLevel
                  + warehouse3UpgradeMaxLevel
                  + secondFloorUpgradeMaxLevel
                  + balconiesUpgradeMaxLevel
                  + roofUpgradeMaxLevel
                  + wcUpgradeMaxLevel
                  + carParkingUpgradeMaxLevel
                  + bodyGuardUpgradeMaxLevel;
        environmentUpgradeTotalUpgradableLevel = temp;
    }

    /// <summary>
    /// Same sum as CalculateTotalUpgradedCount, also stored in the field, but returned so that
    /// AllUpgradesCompleted can compare it in one expression.
    /// </summary>
    public int GetTotalUpgradedCount()
    {
        int temp = cafeUpgradeMaxLevel
                  + warehouse1UpgradeMaxLevel
                  + warehouse2UpgradeMaxLevel
                  + warehouse3UpgradeMaxLevel
                  + secondFloorUpgradeMaxLevel
                  + balconiesUpgradeMaxLevel
                  + roofUpgradeMaxLevel
                  + wcUpgradeMaxLevel
                  + carParkingUpgradeMaxLevel
                  + bodyGuardUpgradeMaxLevel;
        environmentUpgradeTotalUpgradableLevel = temp;
        return temp;
    }

    /// <summary>
    /// True once unlocked levels in the three counted groups equal the summed maximum, for example
    /// 23 of 23 with the defaults. The test is equality, so a count above the maximum returns
    /// false. It reads level flags, so it sees every flag already set when an Upgrade method runs,
    /// and it refreshes both total fields as a side effect.
    /// </summary>
    bool AllUpgradesCompleted()
    {
        CalculateTotalUpgradableCount();
        return environmentUpgradeTotalUpgradedLevel == GetTotalUpgradedCount();
    }

    /// <summary>
    /// Maximum shown beside the stages-group count: the eight café-building areas, without car
    /// parking, self house, body guard, gardens or backdoor.
    /// </summary>
    string CalculateMaxCafeUpgradeLevel()
    {
        int temp = cafeUpgradeMaxLevel
                  + warehouse1UpgradeMaxLevel
                  + warehouse2UpgradeMaxLevel
                  + warehouse3UpgradeMaxLevel
                  + secondFloorUpgradeMaxLevel
                  + balconiesUpgradeMaxLevel
                  + roofUpgradeMaxLevel
                  + wcUpgradeMaxLevel;
        return temp.ToString();
    }

    /// <summary>
    /// Each of these three returns a single max-level field as text for its group's progress label.
    /// </summary>
    string CalculateMaxCarParkingUpgradeLevel()
    {
        var temp = carParkingUpgradeMaxLevel;
        return temp.ToString();
    }

    string CalculateMaxHouseUpgradeLevel()
    {
        var temp = selfHouseUpgradeMaxLevel;
        return temp.ToString();
    }

    string CalculateMaxBodyGuardUpgradeLevel()
    {
        var temp = bodyGuardUpgradeMaxLevel;
        return temp.ToString();
    }

    /// <summary>
    /// Public entry point that only forwards to UpdateEnvironmentUpgradeSystem.
    /// </summary>
    public void InitializeEnvironmentUpgradeSystem()
    {
        UpdateEnvironmentUpgradeSystem();
    }

    /// <summary>
    /// Applies one cafe level. currentLevel is zero-based and must be at least 0 and below both
    /// array lengths. Values at or above cafeUpgradeMaxLevel are ignored with no counter change;
    /// for example, index 4 is ignored with the default max of 4. The disabling runs before the
    /// enabling, so an object listed in both arrays at one index ends up active.
    /// </summary>
    public void UpgradeCafeLevel(int currentLevel, bool isInitializing = false)
    {
        if (currentLevel < cafeUpgradeMaxLevel)
        {
            if (cafeUpgradeDisablings[currentLevel] != null)
            {
                cafeUpgradeDisablings[currentLevel].SetActive(false);
            }
            if (cafeUpgradeEnablings[currentLevel] != null)
            {
                cafeUpgradeEnablings[currentLevel].SetActive(true);

            }

            cafeUpgradeLevel++;

            // Replays during loading skip both achievement events.
            if (!isInitializing)
            {
                CustomEventSystem.TriggerAchivementEvent("cafe_upgrade", 1);
            }

            // The completion check runs after this area's objects switch, and its event is raised
            // on every non-initializing upgrade made while the totals match.
            if (!isInitializing && AllUpgradesCompleted())
            {
                CustomEventSystem.TriggerAchivementEvent("all_upgrades_completed", 1);
            }
        }
    }
    /// <summary>
    /// Same pattern as UpgradeCafeLevel for the WC arrays and max level; it also reports
    /// "cafe_upgrade".
    /// </summary>
    public void UpgradeWcLevel(int currentLevel, bool isInitializing = false)
    {
        if (currentLevel < wcUpgradeMaxLevel)
        {
            if (wcUpgradeDisablings[currentLevel] != null)
            {
                wcUpgradeDisablings[currentLevel].SetActive(false);
            }
            if (wcUpgradeEnablings[currentLevel] != null)
            {
                wcUpgradeEnablings[currentLevel].SetActive(true);

            }
            wcUpgradeLevel++;

            if (!isInitializing)
            {
                CustomEventSystem.TriggerAchivementEvent("cafe_upgrade", 1);
            }

            if (!isInitializing && AllUpgradesCompleted())
            {
                CustomEventSystem.TriggerAchivementEvent("all_upgrades_completed", 1);
            }
        }
    }

    /// <summary>
    /// Same pattern for the first warehouse. Each applied warehouse level, not only the last, also
    /// raises "warehouse_upgrade_complete".
    /// </summary>
    public void UpgradeWarehouse1Level(int currentLevel, bool isInitializing = false)
    {
        if (currentLevel < warehouse1UpgradeMaxLevel)
        {
            if (warehouse1UpgradeDisablings[currentLevel] != null)
            {
                warehouse1UpgradeDisablings[currentLevel].SetActive(false);
            }
            if (warehouse1UpgradeEnablings[currentLevel] != null)
            {
                warehouse1UpgradeEnablings[currentLevel].SetActive(true);

            }
            warehouse1UpgradeLevel++;

            if (!isInitializing)
            {
                CustomEventSystem.TriggerAchivementEvent("cafe_upgrade", 1);
                CustomEventSystem.TriggerAchivementEvent("warehouse_upgrade_complete", 1);
            }

            if (!isInitializing && AllUpgradesCompleted())
            {
                CustomEventSystem.TriggerAchivementEvent("all_upgrades_completed", 1);
            }
        }
    }

    /// <summary>
    /// Same as UpgradeWarehouse1Level, using the second warehouse's arrays, counter and max level.
    /// </summary>
    public void UpgradeWarehouse2Level(int currentLevel, bool isInitializing = false)
    {
        if (currentLevel < warehouse2UpgradeMaxLevel)
        {
            if (warehouse2UpgradeDisablings[currentLevel] != null)
            {
                warehouse2UpgradeDisablings[currentLevel].SetActive(false);
            }
            if (warehouse2UpgradeEnablings[currentLevel] != null)
            {
                warehouse2UpgradeEnablings[currentLevel].SetActive(true);


            }
            warehouse2UpgradeLevel++;

            if (!isInitializing)
            {
                CustomEventSystem.TriggerAchivementEvent("cafe_upgrade", 1);
                CustomEventSystem.TriggerAchivementEvent("warehouse_upgrade_complete", 1);
            }

            if (!isInitializing && AllUpgradesCompleted())
            {
                CustomEventSystem.TriggerAchivementEvent("all_upgrades_completed", 1);
            }
        }
    }

    /// <summary>
    /// Same as UpgradeWarehouse1Level, using the third warehouse's arrays, counter and max level.
    /// </summary>
    public void UpgradeWarehouse3Level(int currentLevel, bool isInitializing = false)
    {
        if (currentLevel < warehouse3UpgradeMaxLevel)
        {
            if (warehouse3UpgradeDisablings[currentLevel] != null)
            {
                warehouse3UpgradeDisablings[currentLevel].SetActive(false);
            }
            if (warehouse3UpgradeEnablings[currentLevel] != null)
            {
                warehouse3UpgradeEnablings[currentLevel].SetActive(true);
                
            }
            warehouse3UpgradeLevel++;

            if (!isInitializing)
            {
                CustomEventSystem.TriggerAchivementEvent("cafe_upgrade", 1);
                CustomEventSystem.TriggerAchivementEvent("warehouse_upgrade_complete", 1);
            }

            if (!isInitializing && AllUpgradesCompleted())
            {
                CustomEventSystem.TriggerAchivementEvent("all_upgrades_completed", 1);
            }
        }
    }

    /// <summary>
    /// Second floor: each applied level also raises "first_floor_unlock". With the default max of
    /// 1, only index 0 is accepted.
    /// </summary>
    public void UpgradeSecondFloorLevel(int currentLevel, bool isInitializing = false)
    {
        if (currentLevel < secondFloorUpgradeMaxLevel)
        {
            if (secondFloorUpgradeDisablings[currentLevel] != null)
            {
                secondFloorUpgradeDisablings[currentLevel].SetActive(false);
            }
            if (secondFloorUpgradeEnablings[currentLevel] != null)
            {
                secondFloorUpgradeEnablings[currentLevel].SetActive(true);
                
            }
            secondFloorUpgradeLevel++;

            if (!isInitializing)
            {
                CustomEventSystem.TriggerAchivementEvent("cafe_upgrade", 1);
                CustomEventSystem.TriggerAchivementEvent("first_floor_unlock", 1);
            }

            if (!isInitializing && AllUpgradesCompleted())
            {
                CustomEventSystem.TriggerAchivementEvent("all_upgrades_completed", 1);
            }
        }
    }

    /// <summary>
    /// Balcony levels raise only "cafe_upgrade" plus the completion check.
    /// </summary>
    public void UpgradeBalconyLevel(int currentLevel, bool isInitializing = false)
    {
        if (currentLevel < balconiesUpgradeMaxLevel)
        {
            if (balconiesUpgradeDisablings[currentLevel] != null)
            {
                balconiesUpgradeDisablings[currentLevel].SetActive(false);
            }
            if (balconiesUpgradeEnablings[currentLevel] != null)
            {
                balconiesUpgradeEnablings[currentLevel].SetActive(true);
                
            }
            balconiesUpgradeLevel++;

            if (!isInitializing)
            {
                CustomEventSystem.TriggerAchivementEvent("cafe_upgrade", 1);
                
            }

            if (!isInitializing && AllUpgradesCompleted())
            {
                CustomEventSystem.TriggerAchivementEvent("all_upgrades_completed", 1);
            }
        }
    }

    /// <summary>
    /// Roof: each applied level also raises "roof_unlock". With the default max of 1, only index 0
    /// is accepted.
    /// </summary>
    public void UpgradeRoofLevel(int currentLevel, bool isInitializing = false)
    {
        if (currentLevel < roofUpgradeMaxLevel)
        {
            if (roofUpgradeDisablings[currentLevel] != null)
            {
                roofUpgradeDisablings[currentLevel].SetActive(false);
            }
            if (roofUpgradeEnablings[currentLevel] != null)
            {
                roofUpgradeEnablings[currentLevel].SetActive(true);
                
            }
            roofUpgradeLevel++;

            if (!isInitializing)
            {
                CustomEventSystem.TriggerAchivementEvent("cafe_upgrade", 1);
                CustomEventSystem.TriggerAchivementEvent("roof_unlock", 1);
            }

            if (!isInitializing && AllUpgradesCompleted())
            {
                CustomEventSystem.TriggerAchivementEvent("all_upgrades_completed", 1);
            }
        }
    }

    /// <summary>
    /// Same pattern for car parking; its max level counts toward the overall total.
    /// </summary>
    public void UpgradeCarParkingLevel(int currentLevel, bool isInitializing = false)
    {
        if (currentLevel < carParkingUpgradeMaxLevel)
        {
            if (carParkingUpgradeDisablings[currentLevel] != null)
            {
                carParkingUpgradeDisablings[currentLevel].SetActive(false);
            }
            if (carParkingUpgradeEnablings[currentLevel] != null)
            {
                carParkingUpgradeEnablings[currentLevel].SetActive(true);
            }   
            carParkingUpgradeLevel++;

            if (!isInitializing)
            {
                CustomEventSystem.TriggerAchivementEvent("cafe_upgrade", 1);
            }

            if (!isInitializing && AllUpgradesCompleted())
            {
                CustomEventSystem.TriggerAchivementEvent("all_upgrades_completed", 1);
            }
        }
    }
    /// <summary>
    /// Same pattern for body guard; the default max of 1 accepts index 0 only.
    /// </summary>
    public void UpgradeBodyGuardLevel(int currentLevel, bool isInitializing = false)
    {
        if (currentLevel < bodyGuardUpgradeMaxLevel)
        {
            if (bodyGuardUpgradeDisablings[currentLevel] != null)
            {
                bodyGuardUpgradeDisablings[currentLevel].SetActive(false);
            }
            if (bodyGuardUpgradeEnablings[currentLevel] != null)
            {
                bodyGuardUpgradeEnablings[currentLevel].SetActive(true);

            }
            bodyGuardUpgradeLevel++;

            if (!isInitializing)
            {
                CustomEventSystem.TriggerAchivementEvent("cafe_upgrade", 1);
            }

            if (!isInitializing && AllUpgradesCompleted())
            {
                CustomEventSystem.TriggerAchivementEvent("all_upgrades_completed", 1);
            }
        }
    }

    /// <summary>
    /// Self-house upgrade switches objects and increments its counter, but it raises no achievement
    /// events and runs no completion check.
    /// </summary>
    public void UpgradeSelfHouseLevel(int currentLevel, bool isInitializing = false)
    {
        if (currentLevel < selfHouseUpgradeMaxLevel)
        {
            if (selfHouseUpgradeDisablings[currentLevel] != null)
            {
                selfHouseUpgradeDisablings[currentLevel].SetActive(false);
            }
            if (selfHouseUpgradeEnablings[currentLevel] != null)
            {
                selfHouseUpgradeEnablings[currentLevel].SetActive(true);
            }
            selfHouseUpgradeLevel++;

        }
    }

    /// <summary>
    /// Uses only the garden1 arrays, counter and max level; garden1's max is not part of the
    /// overall total.
    /// </summary>
    public void UpgradeGardenLevel(int currentLevel, bool isInitializing = false)
    {
        if (currentLevel < garden1UpgradeMaxLevel)
        {
            if (garden1UpgradeDisablings[currentLevel] != null)
            {
                garden1UpgradeDisablings[currentLevel].SetActive(false);
            }
            if (garden1UpgradeEnablings[currentLevel] != null)
            {
                garden1UpgradeEnablings[currentLevel].SetActive(true);
            }
            garden1UpgradeLevel++;
        }
    }
}
