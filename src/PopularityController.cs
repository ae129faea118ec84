/*
 * Stores popularity experience and derives a level from threshold values in PopularityLevelData.
 * Two gain skills scale added experience by percentages, and two level skills add flat bonuses to
 * the experience PopularityExperience reports. The level itself comes from the stored raw
 * experience. Changes raise PopularityChange with the level, the progress within it and the
 * level's span. Initialize must run first, because both skill lists are indexed at 0 and 1.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class PopularityController
{
    private int _popularityLevel = 1;
    private PopularityLevelData levelData = new PopularityLevelData();
    private List<Skill> _popularityGainIncreaseSkills = new List<Skill>();
    private List<Skill> _popularityLevelIncreaseSkills = new List<Skill>();
    public Action<int, int, int> PopularityChange;

    public int PopularityLevel
    {
        get => _popularityLevel; set
        {
            _popularityLevel = value;
            // Any assignment raises PopularityChange, even when the value is unchanged.
            PopularityChange?.Invoke(_popularityLevel, GetPopularityLevelExperience(_popularityLevel), GetPopularityLevelMaxValue(_popularityLevel));
        }
    }
    private int _popularityExperience;
    public int PopularityExperience
    {
        // Reading adds the values of unlocked level skills to the stored amount. Writing stores
        // the raw value and recalculates the level, which can raise a second event and a level-up
        // notification.
        get => _popularityExperience + (_popularityLevelIncreaseSkills[0].isUnlocked ? (int)_popularityLevelIncreaseSkills[0].value : 0) + (_popularityLevelIncreaseSkills[1].isUnlocked ? (int)_popularityLevelIncreaseSkills[1].value : 0);
        set
        {
            _popularityExperience = value;
            PopularityChange?.Invoke(PopularityLevel, GetPopularityLevelExperience(_popularityLevel), GetPopularityLevelMaxValue(PopularityLevel));
            // Popularity Level check
            CalculatePopularityLevel();
        }
    }
    public void Initialize(int popularityExp, List<Skill> popularityGainIncreaseSkills, List<Skill> popularityLevelIncreaseSkills)
    {
        _popularityExperience = popularityExp;
        _popularityGainIncreaseSkills = popularityGainIncreaseSkills;
        _popularityLevelIncreaseSkills = popularityLevelIncreaseSkills;

        // Passing false here means restored experience raises no level-up notification.
        CalculatePopularityLevel(false);

        PopularityChange?.Invoke(PopularityLevel, GetPopularityLevelExperience(_popularityLevel), GetPopularityLevelMaxValue(PopularityLevel));
    }
    public void AddPopularity(int amount)
    {
        // Gain Increase Skills turn into muliplier
        if (_popularityGainIncreaseSkills[0].isUnlocked)
        {
            // Each unlocked gain skill is a percentage increase with integer truncation: 10 with
            // value 20 becomes 12, and then with value 10 becomes 13.
            amount = ((int)amount * ((int)_popularityGainIncreaseSkills[0].value + 100)) / 100;
        }

        if (_popularityGainIncreaseSkills[1].isUnlocked)
        {
            amount = ((int)amount * ((int)_popularityGainIncreaseSkills[1].value + 100)) / 100;
        }

        PopularityExperience = _popularityExperience + amount;
        MainSystemController.MainController._gameUIController.popGainNotif.SendNotificationPop((int)amount, true);
    }
    public void DecreasePopularity(int amount)
    {
        PopularityExperience = _popularityExperience - amount;
        // A result below zero is clamped by a second assignment, which raises PopularityChange
        // again. The notification shows the requested amount, not the amount actually removed.
        if (_popularityExperience <= 0)
        {
            PopularityExperience = 0;
        }

        MainSystemController.MainController._gameUIController.popGainNotif.SendNotificationPop((int)amount, false);
    }
    public int GetRawPopularityExperience()
    {
        return _popularityExperience;
    }
    // Calculate Popularity Level Count According To Data
    private int CalculatePopularityLevel(bool sendNotif = true)
    {
        // Counts thresholds reached in list order and stops at the first one not reached, so
        // thresholds must ascend. With 100, 250 and 500, experience 300 gives level 3.
        int returnValue = 1;
        foreach (int value in levelData.levelExperiences)
        {
            if (_popularityExperience < value)
            {
                break;
            }
            returnValue++;
        }
        if (PopularityLevel != returnValue)
        {
            PopularityLevel = returnValue;
            if (sendNotif)
            {
                MainSystemController.MainController.cafeController.PopularityIncreasedNotify();
            }
        }
        return returnValue;
    }
    // Calculate Popularity Level Experience Gained
    private int GetPopularityLevelExperience(int value)
    {
        // Progress uses the bonus-inclusive experience and is measured from the value levelData
        // returns for the previous level.
        return Mathf.Abs(PopularityExperience - levelData.GetLevelExperience(value - 1));
    }
    // Calculate Popularity Level Max Value
    private int GetPopularityLevelMaxValue(int value)
    {
        // The level's span is the difference between the values for this level and the previous
        // one.
        return levelData.GetLevelExperience(value) - levelData.GetLevelExperience(value - 1);
    }
}
