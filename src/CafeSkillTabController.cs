/*
 * Two seconds after Start, hands each skill UI element a reference to this controller, then
 * answers their price and unlock lookups. A purchase unlocks the skill only when
 * Economy.SpendCurrency returns true for its price.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.AI;
using TMPro;
using UnityEngine.Localization.Settings;
using UnityEngine.ResourceManagement.AsyncOperations;
using TorviRa;

public class CafeSkillTabController : MonoBehaviour
{
    public CafeSkill_UIElement[] skills;

    public void Start()
    {
        Invoke("Initialize",2f);
    }

    public void Initialize()
    {
        foreach (var skill in skills)
        {
            skill.Initialize(this);
        }
    }
    public bool BuySkill(Skill skill){
        if(Economy.SpendCurrency(skill.price)){
            skill.isUnlocked=true;
            return true;
        }else{
            return false;
        }
    }
    public float GetSkillPrice(Skill skill){
        return skill.price;
    }
    public bool IsSkillUnlocked(Skill skill){
        return skill.isUnlocked;
    }
}
