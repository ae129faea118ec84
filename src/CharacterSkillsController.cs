/*
 * Holds the character skills, answers lookups and counts over their unlock flags, and shows
 * progress in the UI. InitializeCharacterSkillSystem locks every skill and refreshes. SetSkillData
 * then sets individual unlock flags, and UpdateCharacterSkillSystem must be called again to show
 * them. The refresh writes an unlocked/total text, an integer percentage, a localized level label,
 * and restarts a fill-bar tween.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Localization;
using UnityEngine.Localization.Settings;

public class CharacterSkillsController : MonoBehaviour
{
    public TMP_Text overallCharacterSkillProgressText;
    public TMP_Text overallCharacterSkillPercentSumText;
    public TMP_Text baristaSkillLevelText;
    public Image overallCharacterSkillSumSlider;

    public int characterSkillTotalUpgradableLevel;
    public int characterSkillTotalUpgradedLevel;

    public Skill[] characterSkills;

    private Tween characterSkillSliderTween;

    /// <summary>
    /// Returns the first skill whose identifier matches exactly, or null when none does.
    /// </summary>
    public Skill GetCharacterSkill(string skillName)
    {
        foreach (Skill item in characterSkills)
        {
            if (item.skillIdentifier == skillName)
            {
                return item;
            }
        }

        return null;
    }

    public int GetLockedCharacterSkills()
    {
        int count = 0;

        foreach (var item in characterSkills)
        {
            if (!item.isUnlocked)
            {
                count++;
            }
        }

        return count;
    }

    /// <summary>
    /// Counts the skills whose unlock flag is set; the refresh uses this as the upgraded count.
    /// </summary>
    public int GetUnlockableCharacterSkills()
    {
        int count = 0;

        foreach (var item in characterSkills)
        {
            if (item.isUnlocked)
            {
                count++;
            }
        }

        return count;
    }

    public void InitializeCharacterSkillSystem()
    {
        ResetSkills();

        UpdateCharacterSkillSystem();
    }

    /// <summary>
    /// Updates every skill with a matching identifier, so duplicates all change. An unknown
    /// identifier changes nothing, and the UI is not refreshed here.
    /// </summary>
    public void SetSkillData(string idn, bool lockStatus)
    {
        foreach (Skill skill in characterSkills)
        {
            if (skill.skillIdentifier == idn)
            {
                skill.isUnlocked = lockStatus;
            }
        }
    }

    private void ResetSkills()
    {
        foreach (Skill skill in characterSkills)
        {
            skill.isUnlocked = false;
        }
    }

    public void CalculateCharacterSkillUpgradableCount()
    {
    }

    public void CalculateCharacterSkillUpgradedCount()
    {
        characterSkillTotalUpgradedLevel = GetUnlockableCharacterSkills();
    }

    public void UpdateCharacterSkillSystem()
    {
        CalculateCharacterSkillUpgradableCount();
        CalculateCharacterSkillUpgradedCount();
        // The total comes from the serialized field and must be non-zero, because the percent line
        // below divides by it with integer division.
        overallCharacterSkillProgressText.text = characterSkillTotalUpgradedLevel + "/" + characterSkillTotalUpgradableLevel;
        // Integer math truncates: 3 unlocked of 8 gives 300 / 8 = 37, shown as "37 %".
        overallCharacterSkillPercentSumText.text = ((100 * characterSkillTotalUpgradedLevel) / characterSkillTotalUpgradableLevel).ToString() + " %";


        // If the localized lookup has already finished, the label is set now; otherwise it is set
        // once the lookup completes, reading the count at that time.
        var nameOp = LocalizationSettings.StringDatabase.GetLocalizedStringAsync("UI Text", "Level");
        if (nameOp.IsDone)
        {
            baristaSkillLevelText.text = nameOp.Result + " " + characterSkillTotalUpgradedLevel;
        }
        else
            nameOp.Completed += o => { baristaSkillLevelText.text = nameOp.Result + " " + characterSkillTotalUpgradedLevel; };

        // Fixed at 100, so the bar always animates to full.
        int levelPercent = 100;

        // Stops any running fill tween first so that two tweens never drive the bar. The bar then
        // restarts from empty for a 2-second OutQuad fill.
        DOTween.Kill(characterSkillSliderTween, false);
        overallCharacterSkillSumSlider.fillAmount = 0f;

        characterSkillSliderTween = overallCharacterSkillSumSlider.DOFillAmount((levelPercent / 100f), 2f).SetEase(Ease.OutQuad);
    }
}
