/*
 * Defines a task as an ordered SubTasks list owned by an AISequence. CanBeExecuted reports
 * feasibility as a bool paired with an Error.
 */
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
        /// <summary>
        /// ActiveSubtaskIndex above is the position of the current step in this list.
        /// </summary>
        List<IAISubTask> SubTasks { get; set; }

        void IAITask(AISequence masterSequence);
        void RecalculateSubTask(IAISubTask subTask);
        (bool, Error) CanBeExecuted();
    }
}
