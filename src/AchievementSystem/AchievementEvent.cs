using UnityEngine;

namespace AchievementSystem
{
    /// <summary>
    /// A named occasion, such as buying a certain machine, that unlocks every achievement pointing
    /// at this asset. Only its identity matters.
    /// </summary>
    public class AchievementEvent : ScriptableObject
    {
    }
}
