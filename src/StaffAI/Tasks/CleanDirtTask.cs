/*
 * Task that sends a staff member to a dirt spot and cleans it on arrival. The constructor creates
 * one MoveTask toward the target, lasting 20 seconds, with CleanDirt as its callback. CleanDirt
 * then clears the DirtItem on the stored target if both still exist. GetTaskDetails reports the
 * same 20 seconds and the target's position. RecalculateSubTask does nothing, so the subtask keeps
 * its target, and the task always reports that it can run.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace StaffAI.Tasks
{
    public class CleanDirtTask : IAITask
    {
        private bool _isComplete;
        private float _taskDuration;
        private int _subTaskIndex;
        private List<IAISubTask> _subTasks;
        private AISequence _masterSequence;
        /// <summary>
        /// The dirt object to clean; the subtask is built toward it and CleanDirt acts on it.
        /// </summary>
        private InteractableItem _targetObject;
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
        /// The target is set before CalculateSubTasks because the MoveTask is built from it.
        /// </summary>
        public CleanDirtTask(InteractableItem target, AISequence masterSequence)
        {
            _masterSequence = masterSequence;
            _subTasks = new List<IAISubTask>();
            TargetObject = target;
            CalculateSubTasks();
        }
        public void CalculateSubTasks()
        {
           // CleanDirt is passed as the callback, so the cleaning happens through the move
           // subtask.
           _subTasks.Add(new MoveTask(TargetObject, 20f, SubTaskType.MoveTo, this, CleanDirt));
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
            return (20, TargetObject.transform.position, null);
        }
        
        /// <summary>
        /// The argument is not read; the stored target is cleaned instead. Unity's object check
        /// skips dirt that has already been destroyed.
        /// </summary>
        public void CleanDirt(InteractableItem interactableItem)
        {
            if (TargetObject && _targetObject.GetComponent<DirtItem>())
            {
                _targetObject.GetComponent<DirtItem>().CleanDirt(true);
            }
        }

        public IAITask GetNextSubTask()
        {
            throw new NotSupportedException();
        }

        public IAITask GetTask()
        {
            return this;
        }

        public (bool, Error) CanBeExecuted()
        {
            return (true, null);
        }
    }
}
