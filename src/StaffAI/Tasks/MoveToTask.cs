/*
 * Builds a parent task with a single step: walk to a given item. The constructor fills the subtask
 * list at once through CalculateSubTasks, which adds one MoveTask of type MoveTo with duration 1
 * and no callback.
 */
using StaffAI;
using System.Collections.Generic;
using UnityEngine;

namespace StaffAI.Tasks
{
    public class MoveToTask : IAITask
    {
        private float _neededAmount;
        private bool _isComplete;
        private float _taskDuration;
        private int _subTaskIndex;
        private List<IAISubTask> _subTasks;
        private AISequence _masterSequence;
        private InteractableItem _targetObject;

        public float NeededAmount { get => _neededAmount; set => _neededAmount = value; }
        public float TaskDuration { get => _taskDuration; set => _taskDuration = value; }
        public InteractableItem TargetObject { get => _targetObject; set => _targetObject = value; }
        public bool IsComplete { get => _isComplete; set => _isComplete = value; }
        public int ActiveSubtaskIndex { get => _subTaskIndex; set => _subTaskIndex = value; }
        public List<IAISubTask> SubTasks { get => _subTasks; set => _subTasks = value; }
        public AISequence MasterSequence { get => _masterSequence; set => _masterSequence = value; }

        public MoveToTask(InteractableItem target, AISequence masterSequence)
        {
            _masterSequence = masterSequence;
            _subTasks = new List<IAISubTask>();
            TargetObject = target;
            // CalculateSubTasks appends to the list, so calling it again would add a second
            // MoveTask.
            CalculateSubTasks();
        }

        public void CalculateSubTasks()
        {
            _subTasks.Add(new MoveTask(TargetObject, 1, SubTaskType.MoveTo, this));
        }

        /// <summary>
        /// This method is empty, so a MoveTask with a null target keeps that target and keeps
        /// reporting its Error.
        /// </summary>
        public void RecalculateSubTask(IAISubTask subTask)
        {
        }

        /// <summary>
        /// This only stores the sequence. It does not rebuild the subtasks.
        /// </summary>
        public void IAITask(AISequence masterSequence)
        {
            this.MasterSequence = masterSequence;
        }

        public IAITask GetTask()
        {
            return this;
        }

        /// <summary>
        /// This always reports the task as executable. A missing target shows up through the
        /// subtask's Error instead.
        /// </summary>
        public (bool, Error) CanBeExecuted()
        {
            return (true, null);
        }
    }
}
