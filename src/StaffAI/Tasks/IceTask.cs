/*
 * Plans getting ice in two steps: run an ice maker function, then collect _neededAmount of ice
 * from that function's target cup. FindIceMaker prefers the nearest function whose cup already
 * holds more than the needed amount of an ice item. Failing that it takes the nearest ice maker of
 * any fill. When no maker exists at construction, only the run step is planned, with null targets.
 * A later RecalculateSubTask on that step can then supply the maker and append the collect step.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace StaffAI.Tasks {
    public class IceTask : IAITask {
        private float _neededAmount;
        private bool _isComplete;
        private float _taskDuration;
        private int _subTaskIndex;
        private List<IAISubTask> _subTasks;
        private AISequence _masterSequence;

        public float NeededAmount {
            get => _neededAmount;
            set => _neededAmount = value;
        }

        public float TaskDuration {
            get => _taskDuration;
            set => _taskDuration = value;
        }

        public bool IsComplete {
            get => _isComplete;
            set => _isComplete = value;
        }

        public int ActiveSubtaskIndex {
            get => _subTaskIndex;
            set => _subTaskIndex = value;
        }

        public List<IAISubTask> SubTasks {
            get => _subTasks;
            set => _subTasks = value;
        }

        public AISequence MasterSequence {
            get => _masterSequence;
            set => _masterSequence = value;
        }

        public IceTask(float neededAmount, AISequence masterSequence) {
            _neededAmount = neededAmount;
            _masterSequence = masterSequence;
            // The list must exist before CalculateSubTasks, which appends to it.
            SubTasks = new List<IAISubTask>();
            CalculateSubTasks();
        }

        public void CalculateSubTasks() {
            var (iceMaker, iceMakerFunction) = FindIceMaker();
            
            if (iceMaker == null)
            {
                // With no maker there is no target cup to read, so only the run step is added,
                // carrying the null machine and function.
                SubTasks.Add(new RunMachineTask(iceMaker, iceMakerFunction, 15, SubTaskType.IceMaker, this));
                return;
            }
            
            SubTasks.Add(new RunMachineTask(iceMaker, iceMakerFunction, 15, SubTaskType.IceMaker, this));
            // The collect step reads from the chosen function's target cup, using the ice item
            // looked up by identifier.
            SubTasks.Add(new ConsumeResourceTask(iceMakerFunction.targetCup,
                MasterSequence.SaveSystem.GetInventoryItemByIdn("ice"), _neededAmount, 1f, this));
        }

        /// <summary>
        /// Any step that is not the maker step is treated as the collect step and cast to
        /// ConsumeResourceTask.
        /// </summary>
        public void RecalculateSubTask(IAISubTask subTask) {
            if (subTask.SubTaskType == SubTaskType.IceMaker) {
                var (iceMaker, iceMakerFunction) = FindIceMaker();
                subTask.TargetObject = iceMaker;
                ((RunMachineTask)subTask).TargetFunction = iceMakerFunction;
                // Re-targeting the maker step appends a collect-ice step when a maker is found and
                // no collect-ice step is planned yet.
                if (iceMaker != null && !_subTasks.Exists(t => t is ConsumeResourceTask)) {
                    _subTasks.Add(new ConsumeResourceTask(iceMakerFunction.targetCup,
                        MasterSequence.SaveSystem.GetInventoryItemByIdn("ice"), _neededAmount, 1f, this));
                }
            }
            else {
                var (iceMaker, iceMakerFunction) = FindIceMaker();
                // The collect step is retargeted only when a maker is found; otherwise it keeps
                // its previous cup.
                if (iceMaker != null) {
                    subTask.TargetObject = iceMakerFunction.targetCup;
                    ((ConsumeResourceTask)subTask).Container = iceMakerFunction.targetCup;
                }
            }
        }

        public void IAITask(AISequence masterSequence) {
            MasterSequence = masterSequence;
        }

        /// <summary>
        /// Returns this same instance.
        /// </summary>
        public IAITask GetTask() {
            return this;
        }

        private (InteractableItem machine, MachineFunction function) FindIceMaker() {
            var iceMakers = MasterSequence.SpawnManager.GetMachineByMachineType(MachineType.IceMaker);
            List<MachineFunction> functionsWithIce = new List<MachineFunction>();
            List<MachineFunction> iceMakerfunctions = new List<MachineFunction>();

            foreach (var iceMaker in iceMakers) {
                // Assumes every spawned ice maker carries a BaseMachine. Every IceMaker function
                // is recorded as a fallback candidate before its cup is checked.
                foreach (var function in iceMaker.GetComponent<BaseMachine>().GetFunctionWithType(MachineType.IceMaker)) {
                    iceMakerfunctions.Add(function);

                    // The first fill's identifierName must contain "ice" and its amount must be
                    // strictly greater than the need: with 3 needed, a cup holding 3 is not
                    // preferred but 4 is.
                    if (function.targetCup.fillList.Count > 0 && function.targetCup.fillList[0]
                            .GetFillInventoryItem().identifierName.Contains("ice")
                        && function.targetCup.fillList[0].GetFillAmount() > _neededAmount) {
                        functionsWithIce.Add(function);
                    }
                }
            }

            if (functionsWithIce.Count > 0) {
                // Nearest first among the makers that already hold enough ice.
                functionsWithIce.Sort((x, y) => {
                    return Vector3.Distance(MasterSequence.StaffTransform.position, x.transform.position)
                        .CompareTo(
                            Vector3.Distance(MasterSequence.StaffTransform.position, y.transform.position));
                });
                return (functionsWithIce[0].baseMachine, functionsWithIce[0]);
            }
            else {
                // Fallback: the nearest maker function regardless of what its cup holds.
                if (iceMakerfunctions.Count > 0) {
                    iceMakerfunctions.Sort((x, y) => {
                        return Vector3.Distance(MasterSequence.StaffTransform.position, x.transform.position)
                            .CompareTo(
                                Vector3.Distance(MasterSequence.StaffTransform.position, y.transform.position));
                    });
                    return (iceMakerfunctions[0].baseMachine, iceMakerfunctions[0]);
                }
            }

            return (null, null);
        }

        public (bool,Error) CanBeExecuted()
        {
            return (true, null);
        }
    }
}
