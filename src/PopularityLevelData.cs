/// <summary>
/// Cumulative experience thresholds for popularity levels.
/// </summary>
public class PopularityLevelData
{
    public int[] levelExperiences = new int[]
    {
        100, 300, 700, 1600, 4000, 10000, 25000, 60000, 150000, 300000, 900000, 2000000, 5000000
    };

    /// <summary>
    /// Level 1 maps to index 0. Levels at or below 0 return 0, and levels above 13 return the last
    /// threshold.
    /// </summary>
    public int GetLevelExperience(int level)
    {
        if (level <= 0) return 0;

        return levelExperiences[System.Math.Min(level, levelExperiences.Length) - 1];
    }
}
