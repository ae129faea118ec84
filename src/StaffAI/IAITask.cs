using System;
using System.Collections.Generic;
using UnityEngine;

namespace StaffAI
{
    public interface IAITask
    {
        bool IsComplete { get; set; }
        float TaskDuration { get; set; }
        AISequence MasterSequence { get; set; }
        int ActiveSubtaskIndex { get; set; } // Index of the active subtask
        List<IAISubTask> SubTasks { get; set; }

        /// <summary>
        /// Runs the task and reports the resulting TaskRule.
        /// </summary>
        TaskRule Execute();
        void CalculateSubTasks();
        /// <summary>
        /// A method named like the interface itself that takes the master sequence.
        /// </summary>
        void IAITask(AISequence masterSequence);
        (float duration, Vector3 position, Action operation) GetTaskDetails();
        IAITask GetNextSubTask();
        IAITask GetTask();
        void RecalculateSubTask(IAISubTask subTask);
        (bool, Error) CanBeExecuted();
    }
}
