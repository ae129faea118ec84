/*
 * Shows one unlock requirement: the achievement's icon, its localized title and description from
 * the "Achievements" table, and whether it has been achieved. A met requirement turns the
 * description green and shows the check mark in place of the icon; an unmet one is yellow.
 * Initialize ends by activating the row, which undoes the hiding ShopUIItem does before a refresh.
 */
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Localization.Settings;
using UnityEngine.UI;

public class ShopUIItemRequirements : MonoBehaviour
{
    public TMPro.TMP_Text title;
    public TMPro.TMP_Text achDisc;
    public Image icon;
    public Image checkedMarkIcon;

    public void Initialize(AchievementSystem.Achievement achi)
    {
        checkedMarkIcon.gameObject.SetActive(false);
        icon.sprite = achi.achievementImage;

        // The lookup keys are the achievement's name with the "_name" and "_description" suffixes.
        string nameData = achi.name + "_name";
        string descData = achi.name + "_description";

        var nameOp = LocalizationSettings.StringDatabase.GetLocalizedStringAsync("Achievements", nameData);
        if (nameOp.IsDone)
        {
            title.text = nameOp.Result;
        }
        else
        {
            nameOp.Completed += o =>
            {
                title.text = nameOp.Result;
            };
        }

        var nameOp2 = LocalizationSettings.StringDatabase.GetLocalizedStringAsync("Achievements", descData);
        if (nameOp2.IsDone)
        {
            achDisc.text = nameOp2.Result;
        }
        else
        {
            nameOp2.Completed += o =>
            {
                achDisc.text = nameOp2.Result;
            };
        }

        if (achi.GetAchievementStatus())
        {
            achDisc.color = Color.green;
            checkedMarkIcon.gameObject.SetActive(true);
            icon.gameObject.SetActive(false);
        }
        else
        {
            achDisc.color = Color.yellow;
            checkedMarkIcon.gameObject.SetActive(false);
        }

        gameObject.SetActive(true);
    }

    /// <summary>
    /// Takes the player from a requirement to the achievements tab, closing the other tabs first.
    /// </summary>
    public void RequirementsToOpenAchievements()
    {
        MainSystemController.MainController._gameUIController.cafeCanvasController.CloseAllTabs();
        MainSystemController.MainController._gameUIController.cafeCanvasController.OpenAchievements();
    }
}
