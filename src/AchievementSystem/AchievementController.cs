using System;
using UnityEngine;

namespace AchievementSystem
{
    /// <summary>
    /// Counts achievement progress by event name and unlocks achievements by event asset. Every
    /// completion shows the achievement toast and raises OnAchievementUnlock, whatever caused it.
    /// </summary>
    public class AchievementController : MonoBehaviour
    {
        public Achievement[] achievementList;

        public event Action OnAchievementUnlock;

        /// <summary>
        /// Runs after a reset or a load. The handler is removed before it is added, so calling
        /// this again never doubles the toast.
        /// </summary>
        public void Initialize()
        {
            foreach (Achievement achievement in achievementList)
            {
                achievement.OnAchievementCompleted -= AchievementCompleted;
                achievement.OnAchievementCompleted += AchievementCompleted;
            }

            MainSystemController.MainController._gameUIController.achTabController.Initialize(this, achievementList);
        }

        public void ResetAchievements()
        {
            foreach (Achievement achievement in achievementList)
            {
                achievement.ResetAchievement();
            }
        }

        /// <summary>
        /// Saved entries whose achievement no longer exists are skipped.
        /// </summary>
        public void SetAchievementData(string achievementIdn, int progress, bool isCompleted)
        {
            foreach (Achievement achievement in achievementList)
            {
                if (achievement.name == achievementIdn)
                {
                    achievement.SetData(progress, isCompleted);
                }
            }
        }

        public void TriggerProgressTask(string eventName, int amount)
        {
            foreach (Achievement achievement in achievementList)
            {
                if (!achievement.GetAchievementStatus() && achievement.progressEventName == eventName)
                {
                    achievement.AddProgress(amount);
                }
            }
        }

        public void TriggerUnlockTask(AchievementEvent achievementEvent)
        {
            // A missing event would otherwise match every achievement without one.
            if (achievementEvent == null)
            {
                return;
            }

            foreach (Achievement achievement in achievementList)
            {
                if (!achievement.GetAchievementStatus() && achievement.unlockEvent == achievementEvent)
                {
                    achievement.ForceUnlock();
                }
            }
        }

        private void AchievementCompleted(Achievement achievement)
        {
            ToastMessageSystem.SendAchMessage(achievement);
            OnAchievementUnlock?.Invoke();
        }

        /// <summary>
        /// The assets outlive the scene, so the handlers are taken off with it.
        /// </summary>
        private void OnDestroy()
        {
            foreach (Achievement achievement in achievementList)
            {
                achievement.OnAchievementCompleted -= AchievementCompleted;
            }
        }
    }
}
