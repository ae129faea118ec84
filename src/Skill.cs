/*
 * ScriptableObject asset describing one purchasable skill: its type, display text, icon, numeric
 * value, level and price, plus an unlocked flag that Unlock sets.
 */
using UnityEngine;
[CreateAssetMenu(fileName = "New Skill", menuName = "BraraTra/Skills")]
[System.Serializable]
public class Skill : ScriptableObject
{
    public enum SkillType
    {
        Increase,
        Decrease,
        IncreasePercent,
        DecreasePercent,
        Unlock //Открытие чего либо
    }

    public SkillType skillType;
    public enum SkillCategory
    {
        Cafe,
        Player
    }
    public string skillIdentifier;
    public string skillName;
    public string description;
    public Sprite icon;
    public float value;
    public int requiredLevel;
    public float price;
    public bool isUnlocked;

    public float GetSkillValue()
    {
        if (skillType == SkillType.Decrease || skillType == SkillType.Increase)
        {
            return value;
        }
        else if (skillType == SkillType.IncreasePercent || skillType == SkillType.DecreasePercent)
        {
            // Both percent types turn value into a multiplier the same way: value 20 gives (100 -
            // 20) / 100 = 0.8.
            return (100 - value) / 100.0f;
        }
        else if (skillType == SkillType.Unlock)
        {
            return value;
        }
        // Reached only if skillType holds a value outside the enum.
        return 0;
    }

    public void Unlock()
    {
        isUnlocked = true;
    }

}
