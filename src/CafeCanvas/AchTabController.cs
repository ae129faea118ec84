/*
 * Keeps one achievement row per achievement in the content box. Initialize fills the rows through
 * SetAchies, which reuses existing rows by index and instantiates the prefab for any extra ones.
 * Enabling the tab asks every row to refresh its locked or unlocked look.
 */
using System.Collections.Generic;
using AchievementSystem;
using UnityEngine;
using UnityEngine.UI;

namespace CafeCanvas
{
    public class AchTabController : MonoBehaviour
    {
        public GameObject UIItemPrefab;

        [Space] public Transform contentBox;

        List<AchUIItem> AchUIItems = new List<AchUIItem>();

        private void Awake()
        {
        }

        /// <summary>
        /// The controller argument is not used; only the array drives the rows.
        /// </summary>
        public void Initialize(AchievementController controller, Achievement[] achievements)
        {
            SetAchies(achievements);
        }

        public void UpdateAchStatuses()
        {
            foreach (var recipeUIs in AchUIItems)
            {
                recipeUIs.UpdateAch();
            }
        }

        private void SetAchies(Achievement[] achList)
        {
            for (int i = 0; i < achList.Length; i++)
            {
                // An existing row at this index is pointed at the new achievement instead of being
                // recreated, so repeated calls don't pile up instances.
                if (AchUIItems.Count > i)
                {
                    AchUIItems[i].Initialize(achList[i]);
                }
                else
                {
                    AchUIItem recipeui = Instantiate(UIItemPrefab, contentBox).GetComponent<AchUIItem>();
                    AchUIItems.Add(recipeui);
                    recipeui.Initialize(achList[i]);
                }
            }
        }

        private void OnEnable()
        {
            UpdateAchStatuses();
        }

        private void OnDisable()
        {
        }
    }
}
