/*
 * Displays one achievement row. Initialize fetches the localized title and description from the
 * "Achievements" string table, using the achievement's asset name plus "_name" or "_description"
 * as keys, stores the achievement and then runs UpdateAch. UpdateAch switches the row between the
 * unlocked and locked layouts and colours, and for goals above 1 it shows a progress bar. The tab
 * controller calls UpdateAch again whenever the tab is enabled, so status is read again from the
 * stored achievement each time the tab opens.
 */
using AchievementSystem;
using TMPro;
using UnityEngine;
using UnityEngine.Localization.Settings;
using UnityEngine.UI;
using RectTransform = UnityEngine.RectTransform;

namespace CafeCanvas
{
    public class AchUIItem : MonoBehaviour
    {
        //UI Objects

        [Header("Ach Properties")] public Image recipeIcon;

        public GameObject lockIcon;
        public GameObject lockedButton;
        public GameObject lockedObjButton;
        public GameObject lockedButtonRepos;
        public GameObject lockedBG;
        public GameObject unLockedButton;
        public GameObject ratingObject;
        public GameObject toolTipObj;
        public Image[] ratingStars;
        public GameObject containerMain;
        public Image backgroundColor;
        public Image bgColor;
        public TMP_Text recipeTitle;
        public TMP_Text recipeDesc;
        public Slider progressSlider;
        public TMP_Text progressText;

        [Space]
        [Header("Tasks Part")] public Transform taskParent;
        public GameObject taskUIItemPrefab;


        /// <summary>
        /// Set by Initialize and read by UpdateAch and GetRelatedAch, so UpdateAch needs Initialize
        /// to have run first.
        /// </summary>
        private Achievement _ach;

        public void Initialize(Achievement ach)
        {
            recipeIcon.sprite = ach.achievementImage;
            var nameKey = (ach.name + "_name");
            var nameOp = LocalizationSettings.StringDatabase.GetLocalizedStringAsync("Achievements", nameKey);
            // The lookup may finish at once when the table is already loaded; otherwise the text
            // is filled in by the Completed callback and keeps its prefab value until then.
            if (nameOp.IsDone)
            {
                recipeTitle.text = nameOp.Result;
            }
            else
            {
                nameOp.Completed += o =>
                {
                    recipeTitle.text = nameOp.Result;
                };
            }
            
            var descKey = (ach.name + "_description");
            var nameOp2 = LocalizationSettings.StringDatabase.GetLocalizedStringAsync("Achievements", descKey);
            if (nameOp2.IsDone)
            {
                recipeDesc.text = nameOp2.Result;
            }
            else
            {
                nameOp2.Completed += o =>
                {
                    recipeDesc.text = nameOp2.Result;
                };
            }
            
            // Stored before UpdateAch, which reads status, goal and progress from this field.
            _ach = ach;
            UpdateAch();
        }

        public void UpdateAch()
        {
            if (_ach.GetAchievementStatus())
            {
                unLockedButton.gameObject.SetActive(true);
                lockedButton.gameObject.SetActive(false);
                lockedBG.gameObject.SetActive(true);
                lockIcon.SetActive(false);
                recipeIcon.color = Color.white;
                // Colour channels are written as fractions of 255 and converted from Vector4 to
                // Color.
                backgroundColor.color = new Vector4(1f, 41f / 255f, 0f, 45f / 255f);
                bgColor.color = new Vector4(167f / 255f, 1 + 12f / 255f, 0f, 1f);
                // Moving unlocked rows to the first sibling places them at the top of the content
                // box's layout order.
                transform.SetAsFirstSibling();
                progressSlider.gameObject.SetActive(false);
            }
            else
            {
                unLockedButton.gameObject.SetActive(false);
                lockedButton.gameObject.SetActive(true);
                lockedBG.gameObject.SetActive(false);
                lockIcon.SetActive(true);
                backgroundColor.color = new Vector4(1, 0f, 0f, 15f / 255f);
                bgColor.color = new Vector4(140f / 255f, 6f / 255f, 6f / 255f, 1f);
                recipeIcon.color = new Vector4(0f, 0f, 0f, 50f / 255f);
                // Only goals above 1 get a bar; for example, goal 10 with progress 3 sets maxValue
                // 10, value 3 and the text "3/10".
                if (_ach.GetAchievementGoal() > 1)
                {
                    progressSlider.gameObject.SetActive(true);
                    progressSlider.maxValue = _ach.GetAchievementGoal();
                    progressSlider.value = _ach.GetAchievementProgress();
                    progressText.text = _ach.GetAchievementProgress() + "/" + _ach.GetAchievementGoal();
                }
                else
                {
                    progressSlider.gameObject.SetActive(false);
                    // Without the slider, the locked button is moved to the anchored position of
                    // the lockedButtonRepos placeholder.
                    lockedObjButton.gameObject.GetComponent<RectTransform>().anchoredPosition = lockedButtonRepos.gameObject.GetComponent<RectTransform>().anchoredPosition;
                }
            }

            CalculateAchRatings();
        }

        public void CalculateAchRatings()
        {
        }

        /// <summary>
        /// Writes the value straight to the slider and shows it after a percent sign, so 40 becomes
        /// "%40"; maxValue is left unchanged.
        /// </summary>
        public void SetSlider(float val)
        {
            progressSlider.value = val;
            progressText.text = "%" + val.ToString();
        }

        public void ToolTipStatus(bool g)
        {
            toolTipObj.SetActive(g);
        }

        public Achievement GetRelatedAch()
        {
            return _ach;
        }
    }
}
