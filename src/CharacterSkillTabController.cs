/*
 * Hands itself to each skill UI element two seconds after start, then serves those elements as the
 * place to buy skills and to read their price and unlock state, with purchases paid through the
 * economy.
 */
using UnityEngine;

public class CharacterSkillTabController : MonoBehaviour
{
    public BaristaSkill_UIElement[] skills;

    public void Start()
    {
        Invoke("Initialize", 2f);
    }

    public void Initialize()
    {
        foreach (BaristaSkill_UIElement skill in skills)
        {
            skill.Initialize(this);
        }
    }

    public bool BuySkill(Skill skill)
    {
        // Marks the skill unlocked only when the spend succeeds; a failed spend leaves it locked
        // and returns false.
        if (TorviRa.Economy.SpendCurrency(skill.price))
        {
            skill.isUnlocked = true;
            return true;
        }
        else
            return false;
    }

    public float GetSkillPrice(Skill skill)
    {
        return skill.price;
    }

    public bool IsSkillUnlocked(Skill skill)
    {
        return skill.isUnlocked;
    }
}
