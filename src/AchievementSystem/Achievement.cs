using System;
using UnityEngine;

namespace AchievementSystem
{
    /// <summary>
    /// An achievement is done once progress reaches goal, counted from progressEventName, or at
    /// once when its unlockEvent fires. The asset name is its save key and its localization key.
    /// </summary>
    public class Achievement : ScriptableObject
    {
        public Sprite achievementImage;

        [Header("Completion")]
        public string progressEventName;
        public int goal = 1;
        public AchievementEvent unlockEvent;

        public event Action<Achievement> OnAchievementCompleted;
        public event Action<Achievement> OnAchievementProgressUpdated;

        // Runtime state; not serialized, so the asset starts every session locked.
        private int progress;
        private bool isCompleted;

        public bool GetAchievementStatus()
        {
            return isCompleted;
        }

        public int GetAchievementProgress()
        {
            return progress;
        }

        public int GetAchievementGoal()
        {
            return goal;
        }

        /// <summary>
        /// Progress stops counting at the goal; reaching it completes the achievement.
        /// </summary>
        public void AddProgress(int amount)
        {
            if (isCompleted)
            {
                return;
            }

            progress = Mathf.Min(progress + amount, goal);
            OnAchievementProgressUpdated?.Invoke(this);

            if (progress >= goal)
            {
                Complete();
            }
        }

        public void ForceUnlock()
        {
            if (isCompleted)
            {
                return;
            }

            progress = goal;
            Complete();
        }

        /// <summary>
        /// Restores saved state without raising events, so loading shows no popups.
        /// </summary>
        public void SetData(int progress, bool isCompleted)
        {
            this.progress = isCompleted ? goal : Mathf.Min(progress, goal);
            this.isCompleted = isCompleted;
        }

        public void ResetAchievement()
        {
            progress = 0;
            isCompleted = false;
        }

        private void Complete()
        {
            isCompleted = true;
            OnAchievementCompleted?.Invoke(this);
        }
    }
}
