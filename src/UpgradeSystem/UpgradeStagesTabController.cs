/*
 * Owns the tab's list of upgrade elements and initializes them on Start. It also restyles their
 * buy buttons and price texts according to whether each one's prerequisite is unlocked.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Localization.Settings;

namespace UpgradeSystem
{
    public class UpgradeStagesTabController : MonoBehaviour
    {
        public EnvironmentUpgrade_UIElement[] uiElements;

        public void Start()
        {
            Initialize();
        }

        /// <summary>
        /// Each element's Initialize already triggers a refresh; this last call runs once every
        /// element has been set up.
        /// </summary>
        public void Initialize()
        {
            foreach (var item in uiElements)
            {
                    item.Initialize();
            }
            UpdateEnvironmentUpgradeButtons();
        }

        public void UpdateEnvironmentUpgradeButtons()
        {
            // Starts at index 1, so the first element is never styled here. Every other element's
            // look depends on the level of the element its funcId points to, not on its own level.
            for (int i = 1; i < uiElements.Length; i++)
            {
                      if (uiElements[i]._upgradeStagesTabController.uiElements[uiElements[i].funcId - 1].upgradeStage.upgradeLevels[uiElements[i]._upgradeStagesTabController.uiElements[uiElements[i].funcId - 1].upgradeLevelId - 1].IsUnlocked())
                      {
                          uiElements[i].buyButton.GetComponent<UnityEngine.UI.Image>().color = Color.green;
                          // Written with default formatting, which replaces the two-decimal text
                          // set by the element: 12.5 shows as $12.5.
                          uiElements[i].priceText.text = "$" +
                                          uiElements[i].upgradeStage.upgradeLevels[uiElements[i].upgradeLevelId - 1].price
                                              .ToString();
                      }
                      else
                      {
                          uiElements[i].buyButton.GetComponent<UnityEngine.UI.Image>().color = Color.gray;
                          // The localized "Locked" text may load asynchronously. If it is not
                          // ready yet, it is applied when loading completes.
                          var nameOp = UnityEngine.Localization.Settings.LocalizationSettings.StringDatabase.GetLocalizedStringAsync("UI Text", "Locked");
                          if (nameOp.IsDone)
                          {
                              uiElements[i].priceText.text = nameOp.Result; 
                          }
                          else
                          {
                              // Copied into a local so the callback updates this element. The loop
                              // variable i is shared across iterations and would already be past
                              // the end when the callback runs.
                              var element = uiElements[i];
                              nameOp.Completed += o => {
                                  element.priceText.text = nameOp.Result; 
                              };
                          }
                      }
            }
        }
    }
}
