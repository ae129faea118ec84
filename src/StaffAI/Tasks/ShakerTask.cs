/*
 * Builds a parent task that runs the nearest shaker function for a given duration. FindShaker gets
 * every shaker machine from the sequence's spawn manager and collects shaker functions from the
 * machines that have a BaseHandMachine component. It sorts them by distance to the staff member
 * and returns the closest function with its base machine, or a pair of nulls when there is none.
 * CalculateSubTasks wraps that pair in one RunMachineTask, and RecalculateSubTask repeats the
 * search to retarget it.
 */
using StaffAI;
using System.Collections.Generic;
using UnityEngine;

namespace StaffAI.Tasks
{
    public class ShakerTask : IAITask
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

        public ShakerTask(float taskDuration, AISequence masterSequence)
        {
            _subTasks = new List<IAISubTask>();
            TaskDuration = taskDuration;
            // The sequence must be set before CalculateSubTasks, because FindShaker reads its
            // spawn manager and staff transform.
            MasterSequence = masterSequence;
            CalculateSubTasks();
        }

        public void CalculateSubTasks()
        {
            var foundMachine = FindShaker();
            _subTasks.Add(new RunMachineTask(foundMachine.Item1, foundMachine.Item2, _taskDuration, SubTaskType.Shaker, this));
        }

        public void RecalculateSubTask(IAISubTask subTask)
        {
           // Only shaker subtasks are retargeted. The cast holds because CalculateSubTasks creates
           // a RunMachineTask for this type.
           if (subTask.SubTaskType == SubTaskType.Shaker)
            {
                var newTask = FindShaker();
                subTask.TargetObject = newTask.Item1;
                ((RunMachineTask)subTask).TargetFunction = newTask.Item2;
            }
        }

        private (InteractableItem, MachineFunction) FindShaker()
        {

            List<InteractableItem> allShakers = _masterSequence.SpawnManager.GetMachineByMachineType(MachineType.Shaker);
            List<MachineFunction> likeableFunctions = new List<MachineFunction>();
            foreach (var machine in allShakers)
            {
                // Machines without a BaseHandMachine component contribute no functions.
                if (machine.GetComponent<BaseHandMachine>())
                {
                    likeableFunctions.AddRange(machine.GetComponent<BaseHandMachine>().GetFunctionWithType(MachineType.Shaker));
                }
            }
            if (likeableFunctions.Count > 0)
            {
                // The sort is by ascending distance. For example, with functions 2 and 5 units
                // from the staff member, the one at 2 is chosen.
                likeableFunctions.Sort((x, y) =>
                {
                    return Vector3.Distance(x.transform.position, _masterSequence.StaffTransform.position).CompareTo(Vector3.Distance(y.transform.position, _masterSequence.StaffTransform.position));

                });
                return (likeableFunctions[0].baseMachine, likeableFunctions[0]);
            }
            return (null, null);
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
