/*
 * Builds a parent task that takes a given amount of an item from a container. CalculateSubTasks
 * asks the spawn manager for containers holding the item. It sorts them by the amount in their
 * first fill entry, lowest first, picks the emptiest and wraps it in one ConsumeResourceTask
 * lasting 5. RecalculateSubTask repeats the search and retargets the subtask. If it finds nothing,
 * it leaves the subtask as it was.
 */
using System.Collections.Generic;
using UnityEngine;

namespace StaffAI.Tasks
{
    public class UseContainer : IAITask
    {
        private float _taskDuration;
        private bool _isComplete;
        private int _activeSubtaskIndex;
        private List<IAISubTask> _subTasks;
        private AISequence _masterSequence;

        public InventoryItem TargetFillItem { get => _targetFillItem; set => _targetFillItem = value; }
        public Container TargetContainer { get => _targetContainer; set => _targetContainer = value; }

        private InventoryItem _targetFillItem;

        private Container _targetContainer;
        private float _consumeAmount;
        public float ConsumeAmount { get => _consumeAmount; set => _consumeAmount = value; }
        public float TaskDuration { get => _taskDuration; set => _taskDuration = value; }
        public bool IsComplete { get => _isComplete; set => _isComplete = value; }
        public int ActiveSubtaskIndex { get => _activeSubtaskIndex; set => _activeSubtaskIndex = value; }
        public List<IAISubTask> SubTasks { get => _subTasks; set => _subTasks = value; }
        public AISequence MasterSequence { get => _masterSequence; set => _masterSequence = value; }

        public UseContainer(InventoryItem targetFillItem, float consumeAmount, AISequence masterSequence)
        {
            TargetFillItem = targetFillItem;
            ConsumeAmount = consumeAmount;
            // The sequence must be set before CalculateSubTasks, because that method reads its
            // spawn manager.
            MasterSequence = masterSequence;
            _subTasks = new List<IAISubTask>();
            CalculateSubTasks();
        }

        public void CalculateSubTasks()
        {
            // Find container
            var foundContainers = this._masterSequence.SpawnManager.FindItemContainer(_targetFillItem, 0f);
            // The sort reads fillList[0] of each found container. For example, with fills of 20
            // and 80 the container at 20 is chosen, so nearly empty containers are used up first.
            foundContainers.Sort((x, y) =>
            {
                return x.fillList[0].GetFillAmount().CompareTo(y.fillList[0].GetFillAmount());
            });
            Container targetContainer;
            if (foundContainers.Count == 0)
            {
                // A null container makes the ConsumeResourceTask report a "Required" Error with
                // the item's name and icon.
                targetContainer = null;
            } else
            {
                targetContainer = foundContainers[0];
            }
            _subTasks.Add(new ConsumeResourceTask(targetContainer, _targetFillItem, _consumeAmount, 5, this));

        }

        public void RecalculateSubTask(IAISubTask subTask)
        {
            var targetContainer = this._masterSequence.SpawnManager.FindItemContainer(_targetFillItem, 0f);
            // If no container is found, the subtask keeps its earlier target.
            if (targetContainer.Count == 0)
            {
                return;
            }
            targetContainer.Sort((x, y) =>
            {
                return x.fillList[0].GetFillAmount().CompareTo(y.fillList[0].GetFillAmount());
            });
            // Both fields are set because ConsumeResourceTask drains through Container and
            // releases through TargetObject.
            subTask.TargetObject = targetContainer[0];
            ((ConsumeResourceTask)subTask).Container = targetContainer[0];
            // Recheck Container availability

        }

        public void IAITask(AISequence masterSequence)
        {
            this.MasterSequence = masterSequence;
        }

        public (bool, Error) CanBeExecuted()
        {
            return (true, null);
        }
    }
}
