/*
 * Plans one run-machine step of type Kettle. FindKettle prefers the nearest kettle function on a
 * hand machine. Failing that it returns the nearest coffee-pot container with no function, and
 * failing that (null, null). RecalculateSubTask repeats this search for the kettle step and
 * overwrites its target object and function.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace StaffAI.Tasks {
    public class KettleTask : IAITask {
        private bool _isComplete;
        private float _taskDuration;
        private int _subTaskIndex;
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

        public KettleTask(AISequence masterSequence) {
            _masterSequence = masterSequence;
            // The list must exist before CalculateSubTasks, which appends to it.
            SubTasks = new List<IAISubTask>();
            CalculateSubTasks();
        }

        public void CalculateSubTasks() {
            var (machine, machineFunction) = FindKettle();
            
            // The step is added whatever the search returns, including null targets.
            _subTasks.Add(new RunMachineTask(machine, machineFunction, 20f, SubTaskType.Kettle, this));
        }

        public void RecalculateSubTask(IAISubTask subTask) {
            // Steps of other types are left unchanged; the kettle step is cast to RunMachineTask.
            if (subTask.SubTaskType == SubTaskType.Kettle) {
                var (machine, machineFunction) = FindKettle();
                subTask.TargetObject = machine;
                ((RunMachineTask)subTask).TargetFunction = machineFunction;
            }
        }

        private (InteractableItem machine, MachineFunction machineFunction) FindKettle() {
            var kettles = _masterSequence.SpawnManager.GetMachineByMachineType(MachineType.Kettle);
            var workingKettleList = new List<MachineFunction>();
            
            foreach (var kettle in kettles) {
                // Only kettles carrying a BaseHandMachine supply functions; other spawned kettles
                // are ignored by this pass.
                if (kettle.GetComponent<BaseHandMachine>()) {
                    workingKettleList.AddRange(kettle.GetComponent<BaseHandMachine>().GetFunctionWithType(MachineType.Kettle));
                }
            }

            if (workingKettleList.Count > 0) {
                
                // Nearest first, so index 0 is the kettle function closest to the staff.
                workingKettleList.Sort((x,y) => { //Kettles
                    return Vector3.Distance(x.transform.position,
                        _masterSequence.StaffTransform.position).CompareTo(
                        Vector3.Distance(y.transform.position,
                            _masterSequence.StaffTransform.position));
                });

                return (workingKettleList[0].baseMachine, workingKettleList[0]);
            }

            // Fallback when no hand-machine kettle function exists: coffee-pot containers, ranked
            // by the same distance rule.
            var kettleCoffeePots = _masterSequence.SpawnManager.GetContainerWithType(Container.ContainerType.CoffeePot);
            
            if (kettleCoffeePots.Count > 0) {
                kettleCoffeePots.Sort((x,y) => {
                    return Vector3.Distance(x.transform.position,
                        _masterSequence.StaffTransform.position).CompareTo(
                        Vector3.Distance(y.transform.position,
                            _masterSequence.StaffTransform.position));
                });

                // The pot itself becomes the target object, and the function is null.
                return (kettleCoffeePots[0], null);
            }

            return (null, null);
        }

        public void IAITask(AISequence masterSequence) {
            MasterSequence = masterSequence;
        }

        public IAITask GetTask() {
            return this;
        }
        /// <summary>
        /// Always reports that the task can run, with no error.
        /// </summary>
        public (bool,Error) CanBeExecuted()
        {
            return (true, null);
        }
    }
}
