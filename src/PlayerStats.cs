/*
 * Holds the player's survival values and rates as global static fields. resetStats puts every
 * field back to its starting value and replaces playerStats with a fresh itemStats.
 */
using UnityEngine;

public static class PlayerStats
{
    public static itemStats playerStats = new itemStats();
    public static float thirst = 1000;
    public static float hunger = 1000;
    public static float tiredness = 1000;
    public static float health = 1000;
    public static float backpackCapacity = 45;
    static float thirstDecreaseRate = 10;
    static float hungerDecreaseRate = 6;
    static float tirednessDecreaseRate = 8;
    static float healthRegenRate = 10;
    /// <summary>
    /// The values here must stay the same as the field initializers above, or a reset game would
    /// start differently from a fresh launch.
    /// </summary>
    public static void resetStats()
    {
        playerStats = new itemStats();
        thirst = 1000;
        hunger = 1000;
        tiredness = 1000;
        health = 1000;
        thirstDecreaseRate = 10;
        hungerDecreaseRate = 6;
        tirednessDecreaseRate = 8;
        healthRegenRate = 10;
        backpackCapacity = 45;
    }
}
