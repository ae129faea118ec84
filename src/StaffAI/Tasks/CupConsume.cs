/*
 * Task that walks a staff member to a target and then takes a set of items out of the warehouse.
 * _consumeCups maps each inventory item to the count to remove. CanBeExecuted checks that the
 * warehouse holds at least that many of each, and ConsumeCups deducts them through the single
 * 5-second MoveTask's callback. When stock is short, CanBeExecuted returns an Error with localized
 * text and the item's sprite. It falls back to plain strings if the localization lookups have not
 * finished yet.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Localization.Settings;
using UnityEngine.ResourceManagement.AsyncOperations;

namespace StaffAI.Tasks
{
    public class CupConsume : IAITask
    {
        private float _neededAmount;
        private bool _isComplete;
        private float _taskDuration;
        private int _subTaskIndex;
        private List<IAISubTask> _subTasks;
        private AISequence _masterSequence;
        private InteractableItem _targetObject;

        /// <summary>
        /// Item-to-count map that is both checked in CanBeExecuted and deducted in ConsumeCups.
        /// </summary>
        private Dictionary<InventoryItem, int> _consumeCups;
        
        public float NeededAmount
        {
            get => _neededAmount;
            set => _neededAmount = value;
        }
        public float TaskDuration
        {
            get => _taskDuration;
            set => _taskDuration = value;
        }

        public InteractableItem TargetObject
        {
            get
            {
                return _targetObject;
            }
            set
            {
                _targetObject = value;
            }
        }

        public bool IsComplete
        {
            get => _isComplete;
            set => _isComplete = value;
        }

        public int ActiveSubtaskIndex
        {
            get => _subTaskIndex;
            set => _subTaskIndex = value;
        }

        public List<IAISubTask> SubTasks
        {
            get => _subTasks;
            set => _subTasks = value;
        }

        public AISequence MasterSequence
        {
            get => _masterSequence;
            set => _masterSequence = value;
        }
        public TaskRule Execute()
        {
            throw new NotSupportedException();
        }

        
        
        /// <summary>
        /// Stores the map and target before CalculateSubTasks, since the move subtask and its
        /// callback rely on them.
        /// </summary>
        public CupConsume(InteractableItem target, Dictionary<InventoryItem, int> consumeCups, AISequence masterSequence)
        {
            _masterSequence = masterSequence;
            _subTasks = new List<IAISubTask>();
            TargetObject = target;
            _consumeCups = consumeCups;
            CalculateSubTasks();
        }
        public void CalculateSubTasks()
        {
           // ConsumeCups is the callback of the only subtask, so stock is removed only through it.
           _subTasks.Add(new MoveTask(TargetObject, 5f, SubTaskType.MoveTo, this, ConsumeCups));
        }

        public void RecalculateSubTask(IAISubTask subTask)
        {
        }


        public void IAITask(AISequence masterSequence)
        {
            MasterSequence = masterSequence;
        }

        public (float taskDuration, Vector3 taskPosition, Action invokeFunction) GetTaskDetails()
        {
            throw new NotSupportedException();
        }

        public IAITask GetNextSubTask()
        {
            throw new NotSupportedException();
        }

        public IAITask GetTask()
        {
            return this;
        }

        /// <summary>
        /// Checks every entry; if several are short, the one reported is the last in enumeration
        /// order. For example, needing 3 of an item when the warehouse has 2 makes the task unable
        /// to run.
        /// </summary>
        public (bool, Error) CanBeExecuted()
        {
            bool able = true;
            InventoryItem insufficientItem = null;
            foreach (var itm in _consumeCups)
            {
                if (MainSystemController.MainController.warehouseController.GetItemCount(itm.Key) < itm.Value)
                {
                    able = false;
                    insufficientItem = itm.Key;
                }
            }
            
            if (able)
            {
                return (true, null);
            }
            else
            {
                // The result is only used if the handle has already completed; there is no wait,
                // so otherwise the English fallback is used.
                AsyncOperationHandle<string> requireText =
                    LocalizationSettings.StringDatabase.GetLocalizedStringAsync("UI Text", "Required");
                string require = "Required ";
                if (requireText.IsDone)
                {
                    require = requireText.Result;
                }
                
                
                // Looks up the item's name in the Items table using its getName value as the key,
                // and uses getName itself while the lookup is still pending.
                AsyncOperationHandle<string> localeName =  LocalizationSettings.StringDatabase.GetLocalizedStringAsync("Items", insufficientItem.getName());
                string localName = insufficientItem.getName();
                if (localeName.IsDone)
                {
                    localName = localeName.Result;
                }
                
                Sprite img = null;
                if (insufficientItem.itemImage != null)
                {
                    img = insufficientItem.itemImage;
                }
                    
                // The message has the form of the required text, a dash, then the item name.
                return (false, new Error(require + " - " + localName, img));
            }
        }

        /// <summary>
        /// Deducts every entry without checking counts again, so it relies on CanBeExecuted having
        /// passed. The argument is not read.
        /// </summary>
        public void ConsumeCups(InteractableItem itm)
        {
            foreach (var cup in _consumeCups)
            {
                MainSystemController.MainController.warehouseController.DecreaseItemCount(cup.Key, cup.Value);
            }
        }
    }
}
