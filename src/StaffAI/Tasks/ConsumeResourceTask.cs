/*
 * Runs a subtask that drains a set amount from a container's first fill entry. The parent builds
 * it with a container, which may be null. If the container is null, GetTaskDetails returns an
 * Error whose message joins the localized "Required" text with the item name, plus the item's
 * icon. Otherwise it marks the container occupied and returns the duration, the walk position and
 * ConsumeResource as the completion action. ConsumeResource subtracts up to ConsumeAmount and then
 * frees the container. GetTaskDetailsForUI builds the label shown while the step runs.
 */
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Localization.Settings;
using UnityEngine.ResourceManagement.AsyncOperations;

namespace StaffAI.Tasks
{
    public class ConsumeResourceTask : IAISubTask
    {
        /// <summary>
        /// After construction both _container and _targetObject point at the same container.
        /// ConsumeResource reads _container to drain it and TargetObject to release it, so anyone
        /// retargeting must set both, as UseContainer.RecalculateSubTask does.
        /// </summary>
        private Container _container;
        private InventoryItem _consumeItem;
        private bool _isComplete;
        private float _taskDuration;
        private float _consumeAmount;
        private InteractableItem _targetObject;
        private SubTaskType _subTaskType;
        private IAITask _parentTask;
        public IAITask ParentTask { get => _parentTask; set => _parentTask = value; }

        public SubTaskType SubTaskType { get => _subTaskType; }
        public InventoryItem ConsumeItem { get => _consumeItem; set => _consumeItem = value; }
        public float ConsumeAmount { get => _consumeAmount; set => _consumeAmount = value; }
        public float TaskDuration { get => _taskDuration; set => _taskDuration = value; }
        public bool IsComplete { get => _isComplete; set => _isComplete = value; }
        public int ActiveSubtaskIndex { get; set; }
        public InteractableItem TargetObject { get => _targetObject; set => _targetObject = value; }
        public AISequence MasterSequence { get; set; }
        public Container Container { get => _container; set => _container = value; }

        /// <summary>
        /// The Container argument is stored both as TargetObject and as Container, which relies on
        /// Container being an InteractableItem.
        /// </summary>
        public ConsumeResourceTask(Container targetObject, InventoryItem consumeItem, float consumeAmount, float taskDuration, IAITask parentTask)
        {
            TargetObject = targetObject;
            Container = targetObject;
            TaskDuration = taskDuration;
            ConsumeItem = consumeItem;
            ConsumeAmount = consumeAmount;
            _subTaskType = SubTaskType.ConsumeResource;
            ParentTask = parentTask;
        }
        public (float, InteractableItem, Vector3, System.Action<InteractableItem>, Error) GetTaskDetails()
        {
            // With no target, the result carries a zero duration, a null target and a null action,
            // and the Error describes what is missing.
            if (_targetObject == null)
            {
                // The localization lookup is asynchronous, and its result is used only if it has
                // already finished by the time it is checked. Otherwise the hard-coded fallback
                // text is shown.
                AsyncOperationHandle<string> UIOp =
                     LocalizationSettings.StringDatabase.GetLocalizedStringAsync("UI Text", "Required");
                string uiText = "Required ";
                if (UIOp.IsDone)
                {
                    uiText = UIOp.Result;
                }
                AsyncOperationHandle<string> op =
                    LocalizationSettings.StringDatabase.GetLocalizedStringAsync("Items", _consumeItem.getName());
                string itemName = _consumeItem.getName();

                if (op.IsDone)
                {
                    itemName = op.Result;
                }
                
                Sprite sprite = null;
                if (_consumeItem.itemImage != null)
                {
                    sprite = _consumeItem.itemImage;
                }
                return (0, null, Vector3.zero, null, new Error(uiText + " - " + itemName, sprite));
            }
            // The container is claimed while this step runs; ConsumeResource releases it.
            TargetObject.IsOccupied = true;
            // The staff walks to the item's itemFront when one is set, and otherwise to the item's
            // own transform position.
            return (TaskDuration, TargetObject, TargetObject.itemFront != null ? TargetObject.itemFront.transform.position : TargetObject.transform.position, ConsumeResource, null);
        }

        public void ConsumeResource(InteractableItem targetObject)
        {
            if (_container == null || targetObject == null)
            {
                return;
            }
            // An empty fill list leaves nothing to drain, so the method returns here.
            if (_container.fillList.Count == 0)
            {
                return;
            }
            var currentFillAmount = _container.fillList[0].GetFillAmount();
            // The drain is capped at what is left in the entry. For example, with a fill of 80 and
            // ConsumeAmount 50 the entry drops by 50 and leaves 30. With a fill of 30 it drops by
            // 30 and reaches 0.
            if (currentFillAmount >= _consumeAmount)
            {
                _container.DecreaseFill(_container.fillList[0], _consumeAmount);
            } else
            {
                _container.DecreaseFill(_container.fillList[0], currentFillAmount);
            }
            // The release happens only when the callback receives the same item this task claimed
            // in GetTaskDetails.
            if (targetObject == TargetObject)
            {
                TargetObject.IsOccupied = false;
            }
        }

        public IAISubTask GetTask()
        {
            return this;
        }

        public (string, Sprite) GetTaskDetailsForUI()
        {
            AsyncOperationHandle<string> UIOp =
                LocalizationSettings.StringDatabase.GetLocalizedStringAsync("UI Text", "Consume");
            string uiText = "Consume";
            if (UIOp.IsDone)
            {
                uiText = UIOp.Result;
            }
            AsyncOperationHandle<string> op =
                   LocalizationSettings.StringDatabase.GetLocalizedStringAsync("Items", this.ConsumeItem.getName());
            string itemName = ConsumeItem.getName();
            if (op.IsDone)
            {
                itemName = op.Result;
            }
            
            Sprite sprite = null;
            if (_consumeItem.itemImage != null)
            {
                sprite = _consumeItem.itemImage;
            }

            // With ConsumeAmount 50 the label reads: the localized consume text, then "50 GR /
            // ML", then the item name.
            return (uiText + " " + _consumeAmount + " GR / ML " + itemName, sprite);
        }
    }
}
