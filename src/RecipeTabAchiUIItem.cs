/*
 * Shows one achievement in a recipe tab. Initialize stores it, sets its icon, looks up its
 * localized name under name + "_name" in the "Achievements" table, and applies the unlocked look
 * for its status. AchDiscUpdate toggles the parent recipe's tooltip, fills it with the
 * "_description" string and colours it green when the achievement is complete and red when it is
 * not.
 */
using UnityEngine;
using UnityEngine.UI;

using TMPro;

using UnityEngine.Localization;
using UnityEngine.Localization.Settings;
using UnityEngine.ResourceManagement.AsyncOperations;

public class RecipeTabAchiUIItem : MonoBehaviour
{
    [HideInInspector]
    public AchievementSystem.Achievement ach;
    
    public Image achievementIcon;
    public TMP_Text achievementTitleText;

    public GameObject unlockedObj;

    public Outline outline;
    public Image mainBG;

    public CafeCanvas.RecipeUIItem rootRecipe;

    

    public void Initialize(AchievementSystem.Achievement achievement)
    {
        ach = achievement;
        
        achievementIcon.sprite = achievement.achievementImage;
        
        string localizationKey = achievement.name + "_name";
        
        AsyncOperationHandle<string> nameOp = LocalizationSettings.StringDatabase.GetLocalizedStringAsync("Achievements", localizationKey);
        // A lookup that has already finished is applied now; otherwise the Completed callback sets
        // the title later.
        if (nameOp.IsDone)
        {
            achievementTitleText.text = nameOp.Result;
        }
        else
        {
            nameOp.Completed += (AsyncOperationHandle<string> o) =>
            {
                achievementTitleText.text = nameOp.Result;
            };
        }

        isUnlocked(achievement.GetAchievementStatus());
    }

    public void isUnlocked(bool s)
    {
        if (s)
        {
            unlockedObj.SetActive(s);
            // Dividing by 255 gives the colour (0, 1, 0, ≈0.078), a faint green tint; the locked
            // branch gives the same faint alpha in white.
            mainBG.color = (new Vector4(0f, 255f, 0f, 20f)/255);
            outline.enabled = s;
        }
        else
        {
            unlockedObj.SetActive(s);
            mainBG.color = (new Vector4(255f, 255f, 255f, 20f)/255);
            outline.enabled = s;
        }


    }

    public void AchDiscUpdate(bool s)
    {
        // The description is still fetched and coloured when s hides the tooltip.
        rootRecipe.recipeAchObj.gameObject.SetActive(s);
        string localizationKey = ach.name + "_description";
        AsyncOperationHandle<string> nameOp2 = LocalizationSettings.StringDatabase.GetLocalizedStringAsync("Achievements", localizationKey);
        if (nameOp2.IsDone)
        {
            rootRecipe.recipeAchTooltipDisc.text = nameOp2.Result;
        }
        else
        {
            nameOp2.Completed += (AsyncOperationHandle<string> o) =>
            {
                rootRecipe.recipeAchTooltipDisc.text = nameOp2.Result;
            };
        }
        
        if (ach.GetAchievementStatus())
        {
            rootRecipe.recipeAchTooltipDisc.color = Color.green;
        }
        else
        {
            rootRecipe.recipeAchTooltipDisc.color = Color.red;
        }
    }
}
