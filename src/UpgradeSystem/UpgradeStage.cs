/*
 * Defines an upgrade stage as a creatable asset. It holds a title, an unlock id and its ordered
 * levels, each with a level number, a price and an unlock flag set through UnlockLevel.
 */
using System;
using UnityEngine;

namespace UpgradeSystem
{
    [CreateAssetMenu(fileName = "New Upgrade Stage", menuName ="BraraTra/New Upgrade Stage")]
    public class UpgradeStage : ScriptableObject
    {
        public string title;

        public string unlockID;
        
        public UpgradeStageLevel[] upgradeLevels;
    }

    [Serializable]
     public class  UpgradeStageLevel
    {
        public int lvl;
        public float price;
        public bool _isUnlocked;

        public void UnlockLevel()
        {
            _isUnlocked = true;
        }

        public bool IsUnlocked()
        {
            return _isUnlocked;
        }
    }
}
