/*
 * Defines quest data as a ScriptableObject asset. A quest holds a list of nodes, and each node
 * holds the tasks to complete, the names of the start and completion method triggers, and a
 * reward. The fields hidden from the inspector, isCompleted, tmpValue and isComplete, hold
 * progress made at run time rather than authored data.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace QuestSystem
{
    [CreateAssetMenu(menuName = "QuestSystem/New Quest", fileName = "Quest")]
    public class Quest : ScriptableObject
    {
        public int questID;
        public string questName;

        [TextArea]
        public string questDescription;

        public List<QuestNodeData> questNodes;
    }

    [Serializable]
    public class QuestNodeData
    {
        public string title;
        public List<QuestTask> completionTasks;
        public string startMethodTrigger;
        public string completionMethodTrigger;
        public QuestReward reward;
        [HideInInspector]
        public bool isCompleted;
    }

    [Serializable]
    public class QuestTask
    {
        public string taskName;
        public string taskDescription;
        public questType type;
        public int goal;
        public List<InventoryItem> taskItem;
        public string eventName;
        public List<GlowItem> glowItems;
        [HideInInspector]
        public int tmpValue;
        public string completionMethodTrigger;
        [HideInInspector]
        public bool isComplete;

        public void ResetTask()
        {
            tmpValue = 0;
            isComplete = false;
        }
    }

    [Serializable]
    public class GlowItem
    {
        public InventoryItem interactableItem;
        public interactableType type;
        public Container.ContainerType containerType;
        public SlotType slotType;
    }
    [Serializable]
    public class QuestReward
    {
        public enum RewardType
        {
            None,
            Item,
            Money
        }

        public RewardType rewardType;
        public InventoryItem item;
        public int amount;
    }
}
