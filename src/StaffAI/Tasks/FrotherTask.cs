/*
 * Plans milk frothing as two ordered steps: take the needed milk from a container, then run a
 * frother function. The constructor sets MasterSequence and the milk fields before
 * CalculateSubTasks, because both searches read them. Frother functions are gathered from milk
 * frothers and espresso machines, and the one nearest the staff transform is chosen. The milk
 * source is the container holding the most of the milk item. RecalculateSubTask repeats the
 * matching search and rewrites one step's targets.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace StaffAI.Tasks {
    public class FrotherTask : IAITask {
        private float _taskDuration;
        private float _neededMilkAmount;
        private InventoryItem _milkItem;
        private bool _isComplete;
        private int _activeSubtaskIndex;
        private List<IAISubTask> _subTasks;
        private AISequence _masterSequence;

        public float TaskDuration {
            get => _taskDuration;
            set => _taskDuration = value;
        }

        public bool IsComplete {
            get => _isComplete;
            set => _isComplete = value;
        }

        public int ActiveSubtaskIndex {
            get => _activeSubtaskIndex;
            set => _activeSubtaskIndex = value;
        }

        public List<IAISubTask> SubTasks {
            get => _subTasks;
            set => _subTasks = value;
        }

        public AISequence MasterSequence {
            get => _masterSequence;
            set => _masterSequence = value;
        }

        public FrotherTask(InventoryItem milkItem, float neededMilkAmount, AISequence masterSequence) {
            MasterSequence = masterSequence;
            _neededMilkAmount = neededMilkAmount;
            _milkItem = milkItem;
            // The list must exist before CalculateSubTasks, which appends to it.
            _subTasks = new List<IAISubTask>();
            CalculateSubTasks();
        }

        public void CalculateSubTasks() {
            // The container is null when nothing holds the milk item, and the step is still added
            // with that null container.
            var (container, amount) =
                GetMilkContainer(_milkItem,
                    _neededMilkAmount);
            // The step asks for _neededMilkAmount of _milkItem; the 5f value is passed through
            // unchanged.
            _subTasks.Add(new ConsumeResourceTask(container, _milkItem, _neededMilkAmount, 5f, this));

            var (frotherMachine, machineFunction) = GetFrotherMachine();

            _subTasks.Add(new RunMachineTask(frotherMachine, machineFunction, 20f, SubTaskType.FrotherMachine, this));
        }

        /// <summary>
        /// Resource steps are cast to ConsumeResourceTask and frother steps to RunMachineTask;
        /// steps of other types are left as they are.
        /// </summary>
        public void RecalculateSubTask(IAISubTask subTask) {
            if (subTask.SubTaskType == SubTaskType.ConsumeResource) {
                var (container, amount) = GetMilkContainer(_milkItem, _neededMilkAmount);
                subTask.TargetObject = container;
                ((ConsumeResourceTask)subTask).Container = container;
            }
            else if (subTask.SubTaskType == SubTaskType.FrotherMachine) {
                var (frotherMachine, machineFunction) = GetFrotherMachine();

                subTask.TargetObject = frotherMachine;
                ((RunMachineTask)subTask).TargetFunction = machineFunction;
            }
        }

        private (InteractableItem machine, MachineFunction machineFunction) GetFrotherMachine() {
            var machineList = new List<InteractableItem>();
            // Espresso machines are included because their MilkFrother functions are also
            // collected.
            machineList.AddRange(MasterSequence.SpawnManager.GetMachineByMachineType(MachineType.MilkFrother));
            machineList.AddRange(MasterSequence.SpawnManager.GetMachineByMachineType(MachineType.EspressoMachine));
            var functionList = new List<MachineFunction>();

            foreach (var machine in machineList) {
                // Uses BaseMachine when present; otherwise the item is assumed to carry a
                // BaseHandMachine.
                if (machine.GetComponent<BaseMachine>())
                    functionList.AddRange(machine.GetComponent<BaseMachine>()
                        .GetFunctionWithType(MachineType.MilkFrother));
                else
                    functionList.AddRange(machine.GetComponent<BaseHandMachine>()
                        .GetFunctionWithType(MachineType.MilkFrother));
            }

            if (functionList.Count == 0) return (null, null);

            // Nearest first, so index 0 is the frother function closest to the staff.
            functionList.Sort((x, y) => {
                return Vector3.Distance(x.transform.position, MasterSequence.StaffTransform.position).CompareTo(
                    Vector3.Distance(y.transform.position, MasterSequence.StaffTransform.position));
            });
            return (functionList[0].baseMachine, functionList[0]);
        }

        /// <summary>
        /// Collects the containers whose first fill entry's item equals fillItem. It returns the
        /// fullest one together with the amount, which is passed back unchanged, or null with the
        /// amount when there are none.
        /// </summary>
        private (Container, float) GetMilkContainer(InventoryItem fillItem, float amount) {
            var containers = MasterSequence.SpawnManager.GetSpawnedItemWithType(interactableType.container);
            var containerList = new List<Container>();
            foreach (var interactable in containers) {
                // Assumes every spawned container item carries a Container component.
                var fillList = interactable.GetComponent<Container>().fillList;

                if (fillList.Count > 0 && fillList[0].GetFillInventoryItem() == fillItem) {
                    containerList.Add(interactable.GetComponent<Container>());
                }
            }

            if (containerList.Count == 0) {
                return (null, amount);
            }

            // Ascending by fill amount, so [^1] picks the fullest: fills of 100, 400 and 250 give
            // the 400 container.
            containerList.Sort((x, y) => { return x.fillList[0].GetFillAmount().CompareTo(y.fillList[0].GetFillAmount()); });

            return (containerList[^1], amount);
        }

        public void IAITask(AISequence masterSequence) {
            MasterSequence = masterSequence;
        }

        /// <summary>
        /// Always reports that the task can run, with no error.
        /// </summary>
        public (bool, Error) CanBeExecuted() {
            return (true, null);
        }
    }
}
