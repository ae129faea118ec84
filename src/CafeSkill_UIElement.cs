/*
 * Same card logic as the character skill cards, but bound to a CafeSkillTabController. Initialize
 * stores the controller and paints the price and the unlocked or locked state. OnEnable repaints
 * from the controller whenever the card becomes active. UnlockSkill buys through the controller
 * and, when that returns true, shows the unlocked look, two toasts and a short pop animation.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CafeSkill_UIElement : MonoBehaviour
{
    public Skill cafeSkill;

    public TMP_Text priceText;
    public bool isUnlocked;
    public GameObject unlockedObj;
    public Image bgObj;
    public GameObject buyButton;
    public GameObject toolTipObj;
    public Image icon;
    public TMP_Text skillName;
    public TMP_Text skillDesc;
    public bool isRequiredAchievement;


    public int requiredLevel = 1;
    public int price = 100;
    public int skillLevel = 1;
    public CafeSkillTabController controller;

    public void Initialize(CafeSkillTabController controller)
    {
        this.controller = controller;
        if (!isRequiredAchievement)
        {
            // Assumes a child named InfoButton; it stays visible only for skills with
            // isRequiredAchievement set.
            transform.Find("InfoButton").gameObject.SetActive(false);
        }
        toolTipObj.SetActive(false);
        priceText.text = this.controller.GetSkillPrice(cafeSkill).ToString("0.00");
        icon.color = Color.gray;

        if (this.controller.IsSkillUnlocked(cafeSkill))
        {
            icon.color = Color.green;
            buyButton.SetActive(false);
            unlockedObj.SetActive(true);
            if (bgObj != null) bgObj.color = new Vector4(175f / 255f, 1f, 0f, 50f / 255f);

        }
        else
        {
            buyButton.SetActive(true);
            unlockedObj.SetActive(false);
            icon.color = Color.gray;
        }
    }

    /// <summary>
    /// Reads controller, which Initialize sets, so the card reflects the controller's current price
    /// and unlock state each time it is shown.
    /// </summary>
    private void OnEnable()
    {
        toolTipObj.SetActive(false);
        priceText.text = controller.GetSkillPrice(cafeSkill).ToString("0.00");
        icon.color = Color.gray;

        if (controller.IsSkillUnlocked(cafeSkill))
        {
            icon.color = Color.green;
            buyButton.SetActive(false);
            unlockedObj.SetActive(true);
            // Same translucent green tint as in Initialize and UnlockSkill.
            if (bgObj != null) bgObj.color = new Vector4(175f/ 255f , 1f, 0f, 50f/ 255f);

        }
        else
        {
            buyButton.SetActive(true);
            unlockedObj.SetActive(false);
            icon.color = Color.gray;
        }
    }

    public void UnlockSkill()
    {
        if (controller.BuySkill(cafeSkill))
        {
            buyButton.SetActive(false);
            unlockedObj.SetActive(true);
            if (bgObj != null) bgObj.color = new Vector4(175f / 255f, 1f, 0f, 50f / 255f);
            icon.color = Color.green;
            ToastMessageSystem.SendInfoWithTranslation("UI Text", "SkillUnlocked", 2f);
            UnlockAnimation();
            ToastMessageSystem.SendSkillMessage(cafeSkill);

        }
        else
        {
            buyButton.SetActive(true);
            unlockedObj.SetActive(false);
        }
    }

    public void UnlockAnimation()
    {
        // Scales the card up to 1.25 in 0.1 s with InQuad, then onComplete scales it back to 1 in
        // another 0.1 s, a 0.2 s pop.
        transform.DOScale(new Vector3(1.25f, 1.25f, 1.25f), 0.1f).SetEase(Ease.InQuad).onComplete = delegate ()
        {
            transform.DOScale(Vector3.one, 0.1f).SetEase(Ease.OutQuad);
        };
    }

    public void ToolTipStatus(bool g)
    {
        // For cards without an achievement requirement this call never opens the tooltip.
        if (isRequiredAchievement) toolTipObj.SetActive(g);
    }
}
