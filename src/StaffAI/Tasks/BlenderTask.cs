/*
 * Task that has a staff member run the nearest blender. The constructor builds its one subtask, a
 * 25-second RunMachineTask aimed at the closest blender function across all spawned blender
 * machines. RecalculateSubTask repeats that search so the subtask can be pointed at a new target,
 * measuring distance from MasterSequence.StaffTransform at the moment of the call. Execute,
 * GetTaskDetails and GetNextSubTask throw NotSupportedException, so callers work through SubTasks
 * instead.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace StaffAI.Tasks
{
    public class BlenderTask : IAITask
    {
        private bool _isComplete;
        /// <summary>
        /// Position in SubTasks; this class never advances it itself, it is only set through the
        /// property.
        /// </summary>
        private int _activeSubtaskIndex;
        private float _neededAmount;
        private float _taskDuration;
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
        /// The master sequence has to be stored before CalculateSubTasks, because FindBlender reads
        /// its SpawnManager and StaffTransform.
        /// </summary>
        public BlenderTask(float taskDuration, AISequence masterSequence)
        {
            _taskDuration = taskDuration;
            _masterSequence = masterSequence;
            _subTasks = new List<IAISubTask>();
            
            CalculateSubTasks();
        }
        /// <summary>
        /// Appends to the list, so calling it again adds a second run subtask. If no blender is
        /// found, the subtask gets a null object and a null function.
        /// </summary>
        public void CalculateSubTasks()
        {
            var targetBlender = FindBlender();
            _subTasks.Add(new RunMachineTask(targetBlender.functionObject, targetBlender.targetFunction, 25f, SubTaskType.Blender, this));
        }
        
        public TaskRule Execute()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Gathers blender functions from each machine's BaseMachine component, or from its
        /// BaseHandMachine if it has no BaseMachine. The item returned is the InteractableItem on
        /// the chosen function's own object.
        /// </summary>
        private (InteractableItem functionObject, MachineFunction targetFunction) FindBlender()
        {
            List<InteractableItem> machines = _masterSequence.SpawnManager.GetMachineByMachineType(MachineType.Blender);
            List<MachineFunction> blenders = new List<MachineFunction>();
            
            foreach (InteractableItem machine in machines)
            {
                if (machine.GetComponent<BaseMachine>())
                {
                    List<MachineFunction> functions = machine.GetComponent<BaseMachine>().GetFunctionWithType(MachineType.Blender);
                    blenders.AddRange(functions);
                }
                else if (machine.GetComponent<BaseHandMachine>())
                {
                    List<MachineFunction> functions = machine.GetComponent<BaseHandMachine>().GetFunctionWithType(MachineType.Blender);
                    blenders.AddRange(functions);
                }
            }

            if (blenders.Count > 0)
            {
                // Sorts in place by straight-line distance to the staff member, nearest first. For
                // example, blenders 2 m and 5 m away end up in that order, and the one at 2 m is
                // returned.
                blenders.Sort((x, y) => Vector3.Distance(x.transform.position, _masterSequence.StaffTransform.position).CompareTo(Vector3.Distance(y.transform.position, _masterSequence.StaffTransform.position)));
                return (blenders[0].GetComponent<InteractableItem>(), blenders[0]);
            }
            else
            {
                return (null, null);
            }
        }

        /// <summary>
        /// Only Blender subtasks are retargeted, and they are cast to RunMachineTask, so a Blender
        /// subtask must be of that type.
        /// </summary>
        public void RecalculateSubTask(IAISubTask subTask)
        {
            if (subTask.SubTaskType == SubTaskType.Blender)
            {
                var blender = FindBlender();
                subTask.TargetObject = blender.functionObject;
                ((RunMachineTask)subTask).TargetFunction = blender.targetFunction;
            }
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
        /// Points the task at another master sequence; later searches then use that sequence's
        /// spawn manager and staff position.
        /// </summary>
        public void IAITask(AISequence masterSequence)
        {
            MasterSequence = masterSequence;
        }

        /// <summary>
        /// Always reports that it can run, without checking for a blender or any stock.
        /// </summary>
        public (bool, Error) CanBeExecuted()
        {
            return (true, null);
        }
    }
}
