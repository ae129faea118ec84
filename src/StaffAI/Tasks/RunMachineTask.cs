/*
 * Runs a subtask that operates one machine function for TaskDuration. If no machine was found,
 * GetTaskDetails reports a localized "Required - equipment" Error. Otherwise it marks the machine
 * occupied and returns StopMachine as the completion action, which frees the machine when called
 * back with that same item. Parent tasks such as ShakerTask may swap TargetObject and
 * TargetFunction through RecalculateSubTask. GetTaskDetailsForUI shows a generic working label,
 * plus the machine item's icon when a function is known. RunMachineTaskTarget pairs a machine with
 * a function but exposes neither.
 */
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Localization.Settings;
using UnityEngine.ResourceManagement.AsyncOperations;

namespace StaffAI.Tasks
{
    public class RunMachineTask : IAISubTask
    {
        private InteractableItem _targetObject;
        private bool _isComplete;
        /// <summary>
        /// In this file the function is read only to find the icon, through its baseMachine.
        /// </summary>
        private MachineFunction _targetFunction;
        private AISequence _masterSequence;
        private float _taskDuration;
        private SubTaskType _subTaskType;
        private IAITask _parentTask;

        public IAITask ParentTask { get => _parentTask; set => _parentTask = value; }
        public SubTaskType SubTaskType { get => _subTaskType; }
        public float TaskDuration { get => _taskDuration; set => _taskDuration = value; }
        public bool IsComplete { get => _isComplete; set => _isComplete = value; }
        public int ActiveSubtaskIndex { get; set; }
        public InteractableItem TargetObject { get => _targetObject; set => _targetObject = value; }
        public MachineFunction TargetFunction { get => _targetFunction; set => _targetFunction = value; }
        public AISequence MasterSequence { get => _masterSequence; set => _masterSequence = value; }

        public RunMachineTask(InteractableItem targetObject, MachineFunction machineFunction, float taskDuration, SubTaskType subTaskType, IAITask parentTask)
        {
            TargetObject = targetObject;
            TaskDuration = taskDuration;
            TargetFunction = machineFunction;
            _subTaskType = subTaskType;
            _parentTask = parentTask;
        }

        /// <summary>
        /// Return of all information for the visual representations of the task, including the place they show, the action to take,
        /// and errors, like not beeing able to find a espresso machine
        /// </summary>
        /// <returns></returns>
        public (float, InteractableItem, Vector3, System.Action<InteractableItem>, Error) GetTaskDetails()
        {
            // With no machine, the result carries a null target and a null action but keeps
            // TaskDuration.
            if (_targetObject == null)
            {
                AsyncOperationHandle<string> UIOp =
                     LocalizationSettings.StringDatabase.GetLocalizedStringAsync("UI Text", "Required");
                string uiText = "Required ";
                if (UIOp.IsDone)
                {
                    uiText = UIOp.Result;
                }

                // The key is also the fallback text, used when the localized string has not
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
            // The machine is claimed while this step runs; StopMachine is always the completion
            // action here, releasing the machine once the work time ends.
            TargetObject.IsOccupied = true;
            return (TaskDuration, TargetObject, TargetObject.itemFront != null ? TargetObject.itemFront.transform.position : TargetObject.transform.position, StopMachine, null);
        }
        /// <summary>
        /// In case that something is not in stock, we can show what is missing. This should be implemented in all ui elements
        /// </summary>
        /// <returns></returns>
        private string GetTaskErrorKey()
        {
            // This is the same mapping as in MoveTask. Keeping the two lists aligned keeps the
            // missing-item messages the same for both kinds of step.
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

        /// <summary>
        /// The machine is released only when the item passed back is the current TargetObject. Any
        /// other item is left as it is.
        /// </summary>
        public void StopMachine(InteractableItem targetObject)
        {
            if (targetObject == TargetObject)
            {
                TargetObject.IsOccupied = false;
            }
        }

        public IAISubTask GetTask()
        {
            return this;
        }

        public (string, Sprite) GetTaskDetailsForUI()
        {
            AsyncOperationHandle<string> op =
                LocalizationSettings.StringDatabase.GetLocalizedStringAsync("UI Text", "BaristaWorking");
            string textName = "Barista Working";
            if (op.IsDone)
            {
                textName = op.Result;
            }
            Sprite sprite = null;
            // A kettle's pot comes with no function, and then no icon.
            if (_targetFunction != null && _targetFunction.baseMachine.correspodingItem.itemImage != null)
            {
                sprite = _targetFunction.baseMachine.correspodingItem.itemImage;
            }

            return (textName, sprite);
        }
    }

    /// <summary>
    /// Both constructors store their machine as an InteractableItem. That requires both BaseMachine
    /// and BaseHandMachine to derive from it.
    /// </summary>
    public class RunMachineTaskTarget
    {
        private InteractableItem _targetBase;
        private MachineFunction _targetFunction;

        public RunMachineTaskTarget(BaseMachine targetBase, MachineFunction targetFunction)
        {
            _targetBase = targetBase;
            _targetFunction = targetFunction;
        }

        public RunMachineTaskTarget(BaseHandMachine targetBase, MachineFunction targetFunction)
        {
            _targetBase = targetBase;
            _targetFunction = targetFunction;
        }
    }
}
