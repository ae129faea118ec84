/*
 * Tracks which entries of the cafe Skill array are unlocked and shows the overall progress. Skills
 * are found by identifier and counted. The unlocked count feeds a "done/total" label, an integer
 * percentage and a fill bar that animates from empty. InitializeCafeSkillSystem locks every skill
 * before refreshing. Saved unlock states therefore have to be applied through SetSkillData after
 * it, followed by another UpdateCafeSkillSystem call.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.Localization.Settings;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.ResourceManagement.AsyncOperations;

public class CafeSkillsController : MonoBehaviour
{
    public TMP_Text overallCafeSkillProgressText;
    public TMP_Text overallCafeSkillPercentSumText;
    public TMP_Text cafePopularityText; 
    public Image overallCafeSkillSumSlider;

    public int cafeSkillTotalUpgradableLevel;
    public int cafeSkillTotalUpgradedLevel;
    public Skill[] cafeSkills;

    private Tween cafeSkillSliderTween;

    /// <summary>
    /// Sets the flag on every skill with a matching identifier, so duplicates all change. An
    /// unknown identifier changes nothing.
    /// </summary>
    public void SetSkillData(string idn, bool lockStatus)
    {
        foreach (var skill in cafeSkills)
        {
            if (skill.skillIdentifier == idn)
            {
                skill.isUnlocked = lockStatus;
            }
        }
    }

    /// <summary>
    /// Returns the first match in array order, or null when no skill has the identifier.
    /// </summary>
    public Skill GetCafeSkill(string identifier)
    {
        foreach (var skill in cafeSkills)
        {
            if (skill.skillIdentifier == identifier)
            {
                return skill;
            }
        }

        return null;
    }

    void ResetSkills()
    {
        foreach (var skill in cafeSkills)
        {
            skill.isUnlocked = false;
        }
    }

    /* Cafe Skill Change */
    // Get Locked / Buyable Cafe Skill Count
    public int GetLockedCafeSkillCount()
    {
        int count = 0;
        foreach (var skill in cafeSkills)
        {
            if (!skill.isUnlocked)
            {
                count++;
            }
        }

        return count;
    }
    // Get Unlocked Cafe Skill Count
    public int GetUnlockedCafeSkillCount()
    {
        int count = 0;
        foreach (var skill in cafeSkills)
        {
            if (skill.isUnlocked)
            {
                count++;
            }
        }

        return count;
    }
    // Initialize Cafe Skill System
    public void InitializeCafeSkillSystem()
    {
        ResetSkills();

        UpdateCafeSkillSystem();
    }
    // Calculate Cafe Skill Data
    public void CalculateCafeSkillUpgradableCount()
    {
    }

    public void CalculateCafeSkillUpgradedCount()
    {
        cafeSkillTotalUpgradedLevel = GetUnlockedCafeSkillCount();
    }

    public void UpdateCafeSkillSystem()
    {
        // Calculate
        CalculateCafeSkillUpgradableCount();
        CalculateCafeSkillUpgradedCount();

        // Cafe Skill Progress
        overallCafeSkillProgressText.text = cafeSkillTotalUpgradedLevel.ToString()+"/"+cafeSkillTotalUpgradableLevel.ToString();
        // Integer division truncates: 3 of 8 unlocked gives 100*3/8 = 37, shown as "37 %".
        // cafeSkillTotalUpgradableLevel is not assigned in this class and must be above zero, or
        // the division throws.
        overallCafeSkillPercentSumText.text = (100*cafeSkillTotalUpgradedLevel/cafeSkillTotalUpgradableLevel).ToString()+" %";

        // Popularity
        AsyncOperationHandle<string> nameOp = LocalizationSettings.StringDatabase.GetLocalizedStringAsync("UI Text", "Level");
        if (nameOp.IsDone)
        {
            //cafePopularity
            cafePopularityText.text = nameOp.Result+" "+MainSystemController.MainController.cafeController.popularityController.PopularityLevel.ToString();
        }
        else
        {
            nameOp.Completed += (o) => {
                // cafePopularity
                cafePopularityText.text = nameOp.Result+" "+MainSystemController.MainController.cafeController.popularityController.PopularityLevel.ToString();
            };
        }
        

        int maxVal = 100*cafeSkillTotalUpgradedLevel/cafeSkillTotalUpgradableLevel;

        // Slider
        DOTween.Kill(cafeSkillSliderTween);
        overallCafeSkillSumSlider.fillAmount = 0;
        cafeSkillSliderTween = overallCafeSkillSumSlider.DOFillAmount(maxVal/100f,2f).SetEase(Ease.OutQuad);
    }
}
