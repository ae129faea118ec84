/*
 * Stores the callback given to Initialize and calls it with its skill when BuyFunction runs;
 * calling BuyFunction before Initialize throws.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class SkillUIElement : MonoBehaviour
{
    public Skill skill;

    Action<Skill> OnSkillBought;
    public void Initialize(Action<Skill> OnSkillBought)
    {
        this.OnSkillBought = OnSkillBought;
    }
    public void BuyFunction()
    {
        OnSkillBought.Invoke(skill);
    }
}
