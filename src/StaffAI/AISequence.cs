/*
 * Holds an ordered list of staff AI tasks and tracks which one is active. The controller adds
 * tasks, then keeps asking for the active subtask and reports each completion. Every completion
 * re-checks the active task, moves on when it is done, and after the last task raises the callback
 * given to the constructor. Tasks get the sequence so they can read the staff transform and the
 * spawn and save systems held here.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace StaffAI
{

    [Serializable]
    /// <summary>
    /// Represents a sequence of AI tasks for a staff member.
    /// </summary>
    public class AISequence
    {
        public Action OnSequenceComplete;
        public Action<IAITask> OnTaskComplete;
        public Action<IAITask> OnTaskStart;

        private int _activeTaskIndex = 0;
        private bool _isComplete = false;
        private List<IAITask> _tasks = new List<IAITask>();
        public Transform StaffTransform { get; set; }
        public SpawnManager SpawnManager { get; set; }
        public SaveSystem SaveSystem { get; set; }

        public AISequence(StaffAIController staffAIController, SpawnManager spawnManager, SaveSystem saveSystem, Action onSequenceComplete)
        {
            // With a queue assigned, the reference transform is the queue's cafe PC, not the staff
            // member's own transform.
            if (staffAIController.AssignedQueue == null)
                StaffTransform = staffAIController.transform;
            else
            {
                StaffTransform = staffAIController.AssignedQueue.cafePC.transform;
            }
            SpawnManager = spawnManager;
            SaveSystem = saveSystem;
            OnSequenceComplete = onSequenceComplete;
        }

        public void AddTask(IAITask task)
        {
            _tasks.Add(task);
        }

        /// <summary>
        /// A task counts as done when every subtask is complete, so a task with no subtasks is done
        /// at once, or when it was already flagged. Each call moves forward at most one task, and
        /// the next task is only checked on a later call. At least one task must have been added
        /// before this runs.
        /// </summary>
        public void CheckActiveTask()
        {
            bool taskComplete = true;
            foreach (var subTask in _tasks[_activeTaskIndex].SubTasks)
            {
                if (!subTask.IsComplete)
                {
                    taskComplete = false;
                }
            }
            if(taskComplete)
                _tasks[_activeTaskIndex].IsComplete = true;
            if (_tasks[_activeTaskIndex].IsComplete)
            {
                if (_activeTaskIndex < _tasks.Count - 1)
                {
                    _activeTaskIndex++;
                }
                else
                {
                    _isComplete = true;
                    OnSequenceComplete?.Invoke();
                }
            }
        }

        public void CompleteTask(IAITask task)
        {
            task.IsComplete = true;
            CheckActiveTask();
        }

        public void CompleteTask(IAISubTask task)
        {
            task.IsComplete = true;
            // The listener receives the parent task, and it is called before the subtask index
            // moves on.
            OnTaskComplete?.Invoke(_tasks[_activeTaskIndex]);
            // After the last subtask the index equals the subtask count. CheckActiveTask then
            // marks the task done and advances, so GetActiveSubTask reads the next task instead.
            _tasks[_activeTaskIndex].ActiveSubtaskIndex++;
            CheckActiveTask();
        }

        public IAISubTask GetActiveSubTask()
        {
            // Returns null for a task with no subtasks.
            if(_tasks[_activeTaskIndex].SubTasks.Count >0 )
                return _tasks[_activeTaskIndex].SubTasks[_tasks[_activeTaskIndex].ActiveSubtaskIndex];
            return null;
        }
        public IAITask GetActiveTask()
        {
           return _tasks[_activeTaskIndex];
        }
        public bool IsComplete()
        {
            return _isComplete;
        }

    }

    public class Error
    {
        public string ErrorText;
        public Sprite ErrorImage;

        public Error(string errorText, Sprite errorImage)
        {
            this.ErrorText = errorText;
            this.ErrorImage = errorImage;
        }
    }

    public class TaskRule
    {
        public float time;
        public Vector3 taskPosition;
        public Action callback;
    }
}
