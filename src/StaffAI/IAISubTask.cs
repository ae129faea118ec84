/*
 * Defines one step of an AI task: its kind, duration, completion flag and target item.
 * GetTaskDetails bundles the duration, target, a position, an item callback and an Error into one
 * tuple.
 */
using System;
using UnityEngine;

namespace StaffAI
{
    public interface IAISubTask
    {
        SubTaskType SubTaskType { get; }
        float TaskDuration { get; set; }
        bool IsComplete { get; set; }
        int ActiveSubtaskIndex { get; set; } // Index of the active subtask
        InteractableItem TargetObject { get; set; }
        /// <summary>
        /// Links back to the owning task, which in turn lists this step in SubTasks.
        /// </summary>
        IAITask ParentTask { get; set; }
        (float duration, InteractableItem targetObject, Vector3, Action<InteractableItem>, Error error) GetTaskDetails();
        IAISubTask GetTask();
        (string, Sprite) GetTaskDetailsForUI();
    }
}
