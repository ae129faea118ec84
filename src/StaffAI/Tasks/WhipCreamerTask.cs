/*
 * Plans a staff AI job that produces a given amount of whipped cream. The constructor stores the
 * amount and the master sequence and builds the subtask list straight away. When the nearest whip
 * creamer already has something in its container, the staff runs the machine and then draws
 * whipped cream from it. Otherwise the staff first draws cream from the nearest cream container
 * and then runs the machine. RecalculateSubTask points a single subtask at the machine or
 * container that is nearest now, and every search ranks candidates by distance to the staff's
 * transform.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

namespace StaffAI.Tasks
{
    public class WhipCreamerTask : IAITask
    {
        private float _neededAmount;
        private float _taskDuration;
        private bool _isComplete;
        private int _activeSubtaskIndex;
        private List<IAISubTask> _subTasks;
        private AISequence _masterSequence;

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

        public bool IsComplete
        {
            get => _isComplete;
            set => _isComplete = value;
        }

        public int ActiveSubtaskIndex
        {
            get => _activeSubtaskIndex;
            set => _activeSubtaskIndex = value;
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

        /// <summary>
        /// MasterSequence must be set before CalculateSubTasks, which reads SaveSystem,
        /// SpawnManager and StaffTransform through it.
        /// </summary>
        public WhipCreamerTask(float neededAmount, AISequence masterSequence)
        {
            _neededAmount = neededAmount;
            MasterSequence = masterSequence;
            _subTasks = new List<IAISubTask>();
            CalculateSubTasks();
        }

        public void CalculateSubTasks()
        {
            var whipCreamerData = FindWhipCreamer();
            // The first operand is a Unity object truth test, so a missing function goes straight
            // to the cream branch.
            if (whipCreamerData.Item2
                && whipCreamerData.Item2.GetComponent<BaseHandMachine>().machineContainer.fillList.Count > 0)
            {
                _subTasks.Add(new RunMachineTask(whipCreamerData.Item1, whipCreamerData.Item2, 20, SubTaskType.WhipCreamer, this));
                // Consumes _neededAmount of the whippedcream item from the machine's own
                // container.
                _subTasks.Add(new ConsumeResourceTask(whipCreamerData.Item1.GetComponent<BaseHandMachine>().machineContainer, _masterSequence.SaveSystem.GetInventoryItemByIdn("whippedcream"), _neededAmount, 5, this));
            }
            else
            {
                var creamInventoryItem = _masterSequence.SaveSystem.GetInventoryItemByIdn("cream");
                var container = FindCreamContainers();
                // Here the cream is consumed before the machine runs, so the subtask order is
                // consume then run, the reverse of the branch above.
                _subTasks.Add(new ConsumeResourceTask(container, creamInventoryItem, _neededAmount, 5, this));
                _subTasks.Add(new RunMachineTask(whipCreamerData.Item1, whipCreamerData.Item2, 20, SubTaskType.WhipCreamer, this));
            }
        }

        /// <summary>
        /// Returns the cream container closest to the staff, or null when no container holds cream;
        /// for example, with containers 2 and 5 units away it returns the one 2 units away.
        /// </summary>
        private Container FindCreamContainers()
        {
            var creamInventoryItem = _masterSequence.SaveSystem.GetInventoryItemByIdn("cream");
            var containerList = _masterSequence.SpawnManager.FindItemContainer(creamInventoryItem);
            if (containerList.Count > 0)
            {
                containerList.Sort((x, y) => Vector3.Distance(MasterSequence.StaffTransform.position, x.transform.position).CompareTo(Vector3.Distance(MasterSequence.StaffTransform.position, y.transform.position)));
                return containerList[0];
            }

            return null;
        }

        /// <summary>
        /// Other subtask types pass through unchanged. Each update runs a fresh distance search, so
        /// the subtask follows whichever machine or container is nearest at that moment.
        /// </summary>
        public void RecalculateSubTask(IAISubTask subTask)
        {
            if (subTask.SubTaskType == SubTaskType.WhipCreamer)
            {
                var whipCreamerData = FindWhipCreamer();
                subTask.TargetObject = whipCreamerData.Item1;
                ((RunMachineTask)subTask).TargetFunction = whipCreamerData.Item2;
            }

            if (subTask.SubTaskType == SubTaskType.ConsumeResource)
            {
                // Whipped cream is drawn from the whipper's container, cream from a cream container.
                var container = ((ConsumeResourceTask)subTask).ConsumeItem.identifierName == "whippedcream"
                    ? FindWhipCreamer().Item1?.GetComponent<BaseHandMachine>().machineContainer : FindCreamContainers();
                subTask.TargetObject = container;
                ((ConsumeResourceTask)subTask).Container = container;
            }
        }

        public void IAITask(AISequence masterSequence)
        {
            MasterSequence = masterSequence;
        }

        /// <summary>
        /// Collects every WhipCreamer function on every WhipCreamer machine, sorts them by distance
        /// to the staff and returns the nearest one with its base machine, or (null, null) when
        /// there are none.
        /// </summary>
        public (InteractableItem, MachineFunction) FindWhipCreamer()
        {
            var whipCreamers = _masterSequence.SpawnManager.GetMachineByMachineType(MachineType.WhipCreamer);
            var whipCreamerFunctionsWithCream = new List<MachineFunction>();
            var whipCreamerFunctions = new List<MachineFunction>();


            foreach (var whipCreamer in whipCreamers)
            {
                var functins = whipCreamer.GetComponent<BaseHandMachine>()
                    .GetFunctionWithType(MachineType.WhipCreamer);
                foreach (var function in functins)
                {
                    if (function.GetComponent<BaseHandMachine>().machineContainer.fillList.Count > 0
                        && function.GetComponent<BaseHandMachine>().machineContainer.fillList[0].GetFillInventoryItem()
                            .identifierName.Contains("whip"))
                    {
                        whipCreamerFunctionsWithCream.Add(function);
                    }

                    whipCreamerFunctions.Add(function);
                }
            }

            if (whipCreamerFunctions.Count > 0)
            {
                whipCreamerFunctions.Sort((x, y) => Vector3.Distance(_masterSequence.StaffTransform.position, x.transform.position).CompareTo(Vector3.Distance(_masterSequence.StaffTransform.position, y.transform.position)));
                return (whipCreamerFunctions[0].baseMachine, whipCreamerFunctions[0]);
            }

            return (null, null);
        }

        /// <summary>
        /// Reports the task as runnable in every case, with no error.
        /// </summary>
        public (bool, Error) CanBeExecuted()
        {
            return (true, null);
        }
    }
}
