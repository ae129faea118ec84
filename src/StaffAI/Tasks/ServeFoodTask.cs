/*
 * Builds a parent task that sends staff to a refrigerator holding a given food and removes one of
 * that food. CalculateSubTasks searches the refrigerators from the cafe controller for the first
 * one containing the food. It then adds one MoveTask of type ConsumeFood, with ConsumeFood as its
 * callback. If no fridge is found, the MoveTask gets a null target, which later shows as a "Foods
 * & Snacks" Error. RecalculateSubTask repeats the search and retargets both this task and the
 * subtask.
 */
using System.Collections.Generic;
using UnityEngine;

namespace StaffAI.Tasks
{
    public class ServeFoodTask : IAITask
    {
        /// <summary>
        /// This is the fridge remembered from the last search. ConsumeFood removes food from this
        /// fridge, not from the item passed to it.
        /// </summary>
        private InteractableItem _targetRefrigerator;
        private InventoryItem _targetFood;
        private float _taskDuration;
        private bool _isComplete;
        private int _activeSubtaskIndex;
        private List<IAISubTask> _subTasks;
        private AISequence _masterSequence;

        public float TaskDuration { get => _taskDuration; set => _taskDuration = value; }
        public bool IsComplete { get => _isComplete; set => _isComplete = value; }
        public int ActiveSubtaskIndex { get => _activeSubtaskIndex; set => _activeSubtaskIndex = value; }
        public List<IAISubTask> SubTasks { get => _subTasks; set => _subTasks = value; }
        public AISequence MasterSequence { get => _masterSequence; set => _masterSequence = value; }

        public ServeFoodTask(InventoryItem targetFood, AISequence masterSequence)
        {
            _targetFood = targetFood;
            _subTasks = new List<IAISubTask>();
            _masterSequence = masterSequence;
            CalculateSubTasks();
        }

        //We need to find a fridge that has the food inside. If we can not find one, the move task has no target.
        public void CalculateSubTasks()
        {
            var foundFridge = FindRefrigeratorWithTargetFood();
            if (foundFridge == null)
            {
                // The duration is 10 in both branches. Only the target differs.
                _subTasks.Add(new MoveTask(null, 10, SubTaskType.ConsumeFood, this, ConsumeFood));
                return;
            }
            _targetRefrigerator = foundFridge;
            _subTasks.Add(new MoveTask(foundFridge, 10, SubTaskType.ConsumeFood, this, ConsumeFood));
            
        }

        /// <summary>
        /// Removes the target food from the fridge.
        /// </summary>
        public void ConsumeFood(InteractableItem refrigerator)
        {
            // Nothing is removed if no fridge was remembered or if the item the staff reached has
            // no Refrigerator component.
            if (_targetRefrigerator == null || refrigerator.GetComponent<Refrigerator>() == null)
            {
                return;
            }
            var fridge = _targetRefrigerator.GetComponent<Refrigerator>();
            // Null slots are skipped, and the break means only one item is removed. For example,
            // if the fridge holds two of the target food, one is destroyed and one remains.
            foreach (var fridgeItem in fridge.GetFridgeContent())
            {
                if (fridgeItem == null)
                {
                    continue;
                }
                if (fridgeItem.correspodingItem == _targetFood)
                {
                    fridgeItem.destroyRoomObject();
                    break;
                }
            }
        }

        /// <summary>
        /// Find a fridge that has the food
        /// </summary>
        /// <returns></returns>
        private Refrigerator FindRefrigeratorWithTargetFood()
        {
            // This returns the first matching fridge in the list's order, not the nearest one.
            List<Refrigerator> refrigerators = MainSystemController.MainController.cafeController.GetRefrigerators();
            foreach (var fridge in refrigerators)
            {

                bool foundInFridge = false;
                InteractableItem item = null;
                foreach (var fridgeItem in fridge.GetFridgeContent())
                {
                    if (fridgeItem == null)
                    {
                        continue;
                    }
                    if (fridgeItem.correspodingItem == _targetFood)
                    {
                        foundInFridge = true;
                        item = fridge;
                        break;
                    }
                }
                if (foundInFridge)
                {
                    // item is the fridge itself, so GetComponent returns the Refrigerator on that
                    // same object.
                    return item.GetComponent<Refrigerator>();
                }
                
            }
            return null;
        }

        /// <summary>
        /// If the search finds nothing, both fields become null, so the MoveTask then reports the
        /// missing food again.
        /// </summary>
        public void RecalculateSubTask(IAISubTask subTask)
        {
            var foundFridge = FindRefrigeratorWithTargetFood();
            _targetRefrigerator = foundFridge;
            subTask.TargetObject = foundFridge;
            // Recalculates fridges and put the fridge into the task
        }

        public IAITask GetTask()
        {
            return this;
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
