/*
 * Shows one buyable cafe environment upgrade and handles buying it. The element points to one
 * level of an UpgradeStage through a 1-based id. When that level is already unlocked it shows the
 * bought state and hides itself; otherwise it shows the price. Buying may first need a
 * prerequisite element in the tab controller's list to be unlocked. A purchase spends currency,
 * unlocks the level, notifies the environment upgrade system, then plays a pulse and shrinks the
 * element away. After each setup or purchase it asks the tab controller to refresh every button.
 */
using TorviRa;
using System.Collections;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace UpgradeSystem
{
    public class EnvironmentUpgrade_UIElement : MonoBehaviour
    {
        public UpgradeStagesTabController _upgradeStagesTabController;
        public UpgradeStage upgradeStage;
        /// <summary>
        /// 1-based index into upgradeStage.upgradeLevels.
        /// </summary>
        public int upgradeLevelId;
        public TMP_Text priceText;
        public bool isUpgraded = false;
        public GameObject unlockedObj;
        public Image bgObj;
        public Image borderObj;
        public GameObject buyButton;
        public GameObject toolTipObj;
        public GameObject toolTipImageObj;
        public Image icon;
        /// <summary>
        /// 1-based index into the tab controller's uiElements that names the prerequisite element,
        /// with 0 meaning none. ToolTipStatus and the controller's button refresh read it.
        /// </summary>
        public int funcId = 0;
        public TMP_Text upgradeName;
        public TMP_Text upgradeDesc;
        public int requiredLevel = 1;
        public int[] upgradePrices;
        public int price = 100;
        public int upgradeLevel = 1;
        public string upgradeFunction = "";

        public void Initialize()
        {
            // Bought levels are hidden at once. The tint (175,255,0,50)/255 comes to about (0.69,
            // 1, 0, 0.2).
            if (upgradeStage.upgradeLevels[upgradeLevelId - 1].IsUnlocked())
            {
                buyButton.SetActive(false);
                unlockedObj.SetActive(true);
                if (bgObj != null)
                    bgObj.color = new Vector4(175, 255, 0, 50) / 255;
                this.gameObject.SetActive(false);
            }
            else
            {
                toolTipObj.SetActive(false);
                // Shown with two decimals, so a price of 12.5 reads $12.50. The controller refresh
                // called just below rewrites this text without that format for every element
                // except the first.
                priceText.text ="$" + upgradeStage.upgradeLevels[upgradeLevelId - 1].price.ToString("0.00");
            }
            _upgradeStagesTabController.UpdateEnvironmentUpgradeButtons();
        }

        private void OnEnable()
        {
            // Same steps as Initialize, repeated each time the object is enabled, so the display
            // follows unlocks made elsewhere.
            if (upgradeStage.upgradeLevels[upgradeLevelId - 1].IsUnlocked())
            {
                buyButton.SetActive(false);
                unlockedObj.SetActive(true);
                if (bgObj != null)
                    bgObj.color = new Vector4(175, 255, 0, 50) / 255;
                this.gameObject.SetActive(false);
            }
            else
            {
                toolTipObj.SetActive(false);
                priceText.text ="$" + upgradeStage.upgradeLevels[upgradeLevelId - 1].price.ToString("0.00");
            }
            _upgradeStagesTabController.UpdateEnvironmentUpgradeButtons();
        }

        public void EnvironmentUpgrade(int upgradeId)
        {
            // 0 means no prerequisite. Otherwise upgradeId is the 1-based index of the element
            // whose level must be unlocked first.
            if (upgradeId == 0)
            {
                // When SpendCurrency returns false, nothing is unlocked and no message is shown.
                if (Economy.SpendCurrency(upgradeStage.upgradeLevels[upgradeLevelId - 1].price))
                {
                    upgradeStage.upgradeLevels[upgradeLevelId - 1].UnlockLevel();
                    MainSystemController.MainController.environmentUpgradeSystem.UnlockStage(upgradeStage, false, upgradeStage.upgradeLevels[upgradeLevelId - 1]);
                    buyButton.SetActive(false);
                    unlockedObj.SetActive(true);
                    if (bgObj != null)
                        bgObj.color = new Vector4(175, 255, 0, 50) / 255;
                    borderObj.color = Color.green;
                    ToastMessageSystem.SendToastWithTranslation("UI Text", "CafeUpgraded");
                    ToastMessageSystem.SendInfoWithTranslation("UI Text", "CafeUpgraded");
                    MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("NewUnlock",1f);
                    UnlockAnimation();
                    // Started by its name as a string, so DisableObject must keep that name. It
                    // hides the element after the effects play.
                    StartCoroutine("DisableObject");
                }
            }
            else
            {
                if (_upgradeStagesTabController
                    .uiElements[upgradeId - 1].upgradeStage.upgradeLevels[
                        _upgradeStagesTabController.uiElements[upgradeId - 1].upgradeLevelId - 1].IsUnlocked())
                {
                    if (Economy.SpendCurrency(upgradeStage.upgradeLevels[upgradeLevelId - 1].price))
                    {
                        upgradeStage.upgradeLevels[upgradeLevelId - 1].UnlockLevel();
                        MainSystemController.MainController.environmentUpgradeSystem.UnlockStage(upgradeStage, false, upgradeStage.upgradeLevels[upgradeLevelId - 1]);
                        buyButton.SetActive(false);
                        unlockedObj.SetActive(true);
                        if (bgObj != null)
                            bgObj.color = new Vector4(175, 255, 0, 50) / 255;
                        borderObj.color = Color.green;
                        ToastMessageSystem.SendToastWithTranslation("UI Text", "CafeUpgraded");
                        ToastMessageSystem.SendInfoWithTranslation("UI Text", "CafeUpgraded");
                        MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("NewUnlock",1f);
                        UnlockAnimation();
                        StartCoroutine("DisableObject");
                    }
                }
                else
                {
                    // Missing prerequisite: a warning toast and a sound play, and nothing is
                    // spent.
                    ToastMessageSystem.SendToastWithTranslation("UI Text", "PreviousUpgrade", 1f, false);
                    ToastMessageSystem.SendInfoWithTranslation("UI Text", "PreviousUpgrade", 1f);
                    MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("DisplacementSound",1f);
                }
            }

            _upgradeStagesTabController.UpdateEnvironmentUpgradeButtons();
        }

        public void UnlockAnimation()
        {
            var initialScale = transform.localScale;
            // Grows by 0.15 on each axis over 0.1 s, then returns to the stored scale over another
            // 0.1 s.
            transform.DOScale(initialScale + new Vector3(0.15f, 0.15f, 0.15f), .1f).SetEase(Ease.InQuad).onComplete = () => {
                transform.DOScale(initialScale, .1f).SetEase(Ease.OutQuad);
            };
            MainSystemController.MainController.environmentUpgradeSystem.UpdateEnvironmentUpgradeSystem();
        }
        
        public IEnumerator DisableObject()
        {
            // About 2.85 s in total: a 2.5 s pause, a 0.1 s pop, then a 0.25 s shrink to zero.
            // Each wait matches the tween before it, so the element is deactivated only after the
            // shrink.
            yield return new WaitForSeconds(2.5f);
            this.gameObject.transform.DOScale(transform.localScale + new Vector3(0.1f, 0.1f, 0.1f), .1f).SetEase(Ease.Linear);
            yield return new WaitForSeconds(0.1f);
            this.gameObject.transform.DOScale(0, .25f).SetEase(Ease.InCirc);
            yield return new WaitForSeconds(0.25f);
            this.gameObject.SetActive(false);
        }

        public void ToolTipStatus(bool g)
        {
            // With an unlocked prerequisite the tooltip stays hidden; otherwise it follows g.
            if (funcId != 0 && _upgradeStagesTabController
                .uiElements[funcId - 1].upgradeStage.upgradeLevels[
                    _upgradeStagesTabController.uiElements[funcId - 1].upgradeLevelId - 1].IsUnlocked())
            {
                toolTipObj.SetActive(false);
            }
            else
            {
                toolTipObj.SetActive(g);
            }

            if (toolTipImageObj != null)
                toolTipImageObj.SetActive(g);

            // For elements with no prerequisite, the tooltip always follows g.
            if (funcId == 0)
            {
                toolTipObj.SetActive(g);
            }
        }
    }
}
