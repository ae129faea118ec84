/*
 * Hands its SkillUnlock method to each listed SkillUIElement as the buy callback, so a buy marks
 * that skill asset unlocked.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkillController : MonoBehaviour
{
    public List<SkillUIElement> skillUIElements;
    public void Initialize()
    {
        foreach (var uiElement in skillUIElements)
        {
            uiElement.Initialize(SkillUnlock);
        }
    }
    public void SkillUnlock(Skill skill)
    {
        skill.Unlock();
    }
}
