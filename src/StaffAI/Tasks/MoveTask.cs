/*
 * Runs a subtask that sends the staff member to an item, waits TaskDuration and then runs an
 * optional callback supplied by the parent task. When the target is null, GetTaskDetails returns
 * an Error. Its message joins the localized "Required" text with a name that GetTaskErrorKey picks
 * from the subtask type, so the player sees what kind of equipment or stock is missing. Unlike the
 * machine and container subtasks, it never marks its target occupied. GetTaskDetailsForUI always
 * shows a generic working label with no icon.
 */
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Localization.Settings;
using UnityEngine.ResourceManagement.AsyncOperations;

namespace StaffAI.Tasks
{
    public class MoveTask : IAISubTask
    {
        private InteractableItem _targetObject;
        private bool _isComplete;
        private MachineFunction _targetFunction;
        private AISequence _masterSequence;

        private float _taskDuration;
        private SubTaskType _subTaskType;
        /// <summary>
        /// This is the completion action handed to the view. It defaults to null, so a plain move
        /// ends without running anything.
        /// </summary>
        private System.Action<InteractableItem> _callback;
        private IAITask _parentTask;

        public IAITask ParentTask { get => _parentTask; set => _parentTask = value; }
        public SubTaskType SubTaskType { get => _subTaskType; }
        public float TaskDuration { get => _taskDuration; set => _taskDuration = value; }
        public bool IsComplete { get => _isComplete; set => _isComplete = value; }
        public int ActiveSubtaskIndex { get; set; }
        public InteractableItem TargetObject { get => _targetObject; set => _targetObject = value; }
        public MachineFunction TargetFunction { get => _targetFunction; set => _targetFunction = value; }
        public AISequence MasterSequence { get => _masterSequence; set => _masterSequence = value; }

        public MoveTask(InteractableItem targetObject, float taskDuration, SubTaskType subTaskType, IAITask parentTask, System.Action<InteractableItem> callback = null)
        {
            TargetObject = targetObject;
            TaskDuration = taskDuration;
            _subTaskType = subTaskType;
            _callback = callback;
            _parentTask = parentTask;
        }

        //Getter for the view, when a task is played
        public (float, InteractableItem, Vector3, System.Action<InteractableItem>, Error) GetTaskDetails()
        {
            // Unlike ConsumeResourceTask, the error result keeps TaskDuration instead of zero.
            if (_targetObject == null)
            {
                AsyncOperationHandle<string> UIOp =
                     LocalizationSettings.StringDatabase.GetLocalizedStringAsync("UI Text", "Required");
                string uiText = "Required ";
                if (UIOp.IsDone)
                {
                    uiText = UIOp.Result;
                }

                // The key is also the fallback text, shown as is when the localized string has not
                // finished loading.
                var errorKey = GetTaskErrorKey();
                string name = errorKey;

                AsyncOperationHandle<string> op =
                    LocalizationSettings.StringDatabase.GetLocalizedStringAsync("UI Text", errorKey);

                if (op.IsDone)
                {
                    name = op.Result;
                }
                return (TaskDuration, null, Vector3.zero, null, new Error(uiText + " - " + name, null));
            }
            // _callback may be null here. Whatever the view does with a null action is left to the
            // view.
            return (TaskDuration, TargetObject, TargetObject.itemFront != null ? TargetObject.itemFront.transform.position : TargetObject.transform.position, _callback, null);
        }
        /// <summary>
        /// In case that something is not in stock, we can show what is missing. This should be implemented in all ui elements
        /// </summary>
        /// <returns></returns>
        private string GetTaskErrorKey()
        {
            // Each key is looked up in the "UI Text" table. Any type not listed, such as MoveTo,
            // falls through to the generic "not available" key.
            switch (_subTaskType)
            {
                case SubTaskType.Blender:
                    return "Mixers";
                case SubTaskType.Grinder:
                    return "Coffee Grinders";
                case SubTaskType.Shaker:
                    return "Shakers";
                case SubTaskType.EspressoMachine:
                    return "Espresso Machines";
                case SubTaskType.FrotherMachine:
                    return "Milk Frothers";
                case SubTaskType.IceMaker:
                    return "Ice Makers";
                case SubTaskType.WhipCreamer:
                    return "WhipCreamer";
                case SubTaskType.FilterCoffeeMachine:
                    return "Filter Coffee Machines";
                case SubTaskType.Kettle:
                    return "Kettles";
                case SubTaskType.ConsumeResource:
                    return "NoSupplyStock";
                case SubTaskType.ConsumeFood:
                    return "Foods & Snacks";
                default:
                    return "ThisActionNotAvailableRightNow";
            }
        }

        public IAISubTask GetTask()
        {
            return this;
        }

        public (string, Sprite) GetTaskDetailsForUI()
        {
            // The label is the same for every move, whatever the subtask type.
            AsyncOperationHandle<string> op =
                  LocalizationSettings.StringDatabase.GetLocalizedStringAsync("UI Text", "BaristaWorking");
            string textName = "Barista Working";
            if (op.IsDone)
            {
                textName = op.Result;
            }
            return (textName, null);
        }
    }
}
