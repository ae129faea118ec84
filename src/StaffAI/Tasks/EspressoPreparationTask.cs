/*
 * Plans and retargets the steps for pulling an espresso shot. CalculateSubTasks finds the nearest
 * espresso machine and chooses between two plans. If that machine has a bean holder whose grinder
 * input already has more than 30 filled, the plan is a coffeebean ConsumeResourceTask on that
 * input followed by running the machine. Otherwise the plan fills the nearest coffee-bean
 * container, runs the nearest grinder, and then runs the machine. RecalculateSubTask redoes the
 * search that matches one subtask's type. Every search sorts candidates by distance from
 * MasterSequence.StaffTransform, so results depend on where the staff member stands when called.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace StaffAI.Tasks
{
    public class EspressoPreparationTask : IAITask
    {
        private int _activeSubtaskIndex;
        private AISequence _masterSequence;
        /// <summary>
        /// Set up front so SubTasks is never null before CalculateSubTasks, which replaces it.
        /// </summary>
        private List<IAISubTask> _subTasks = new List<IAISubTask>();
        private bool _isComplete;
        private float _taskDuration;
        /// <summary>
        /// Only stores the sequence; no subtasks exist until CalculateSubTasks is called.
        /// </summary>
        public EspressoPreparationTask(AISequence masterSequence)
        {
            MasterSequence = masterSequence;
        }

        #region Getters/Setters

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

        #endregion
        
        public TaskRule Execute()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Casts by subtask type: EspressoMachine and Grinder subtasks must be RunMachineTask, and
        /// ConsumeResource subtasks must be ConsumeResourceTask. Any other type is left as it is.
        /// </summary>
        public void RecalculateSubTask(IAISubTask subTask)
        {
            if (subTask.SubTaskType == SubTaskType.EspressoMachine)
            {
                var espressoMachine = FindEspressoMachine();
                
                ((RunMachineTask)subTask).TargetFunction = espressoMachine.targetFunction;
                ((RunMachineTask)subTask).TargetObject = espressoMachine.functionObject;
            }
            else if (subTask.SubTaskType == SubTaskType.ConsumeResource)
            {
                // The same container serves as both the walk target and the resource source.
                var bean = FindCoffeeContainer();
                ((ConsumeResourceTask)subTask).TargetObject = bean;
                ((ConsumeResourceTask)subTask).Container = bean;
            }
            else if (subTask.SubTaskType == SubTaskType.Grinder)
            {
                var grinder = FindGrinder();
                
                ((RunMachineTask)subTask).TargetFunction = grinder.targetFunction;
                ((RunMachineTask)subTask).TargetObject = grinder.functionObject;
            }
        }

        /// <summary>
        /// Builds a new list on each call instead of appending, so it can be re-run to plan again.
        /// </summary>
        public void CalculateSubTasks()
        {
            var espressoMachine = FindEspressoMachine();
            SubTasks = new List<IAISubTask>();
            // Unity's object checks require both the machine item and its function to exist, and
            // the function must have a bean holder, before the short plan is considered.
            if (espressoMachine.functionObject && espressoMachine.targetFunction && espressoMachine.targetFunction.haveBeanHolder)
            {
                // Only the first fill entry is tested. For example, a fill of 45 gives the
                // two-step plan, while a fill of exactly 30 falls through to the three-step plan.
                if (espressoMachine.targetFunction.grinder.inputCup.fillList.Count > 0 && espressoMachine.targetFunction.grinder.inputCup.fillList[0].GetFillAmount() > 30)
                {
                    ConsumeResourceTask consumeResourceTask = new ConsumeResourceTask(espressoMachine.targetFunction.grinder.inputCup, MasterSequence.SaveSystem.GetInventoryItemByIdn("coffeebean"), 30f, 5f, this);
                    SubTasks.Add(consumeResourceTask);

                    RunMachineTask runMachineTask = new RunMachineTask( espressoMachine.functionObject, espressoMachine.targetFunction, 20f,SubTaskType.EspressoMachine, this);
                    SubTasks.Add(runMachineTask);
                    // Returning here keeps the three-step plan below from being added as well.
                    return;
                }
            }
            
            // First, move to the coffee bean container and fill it
            ConsumeResourceTask beanConsumeTask =
                new ConsumeResourceTask(FindCoffeeContainer(), MasterSequence.SaveSystem.GetInventoryItemByIdn("coffeebean"), 30f, 5f, this);
            SubTasks.Add(beanConsumeTask);

            // The grinder is searched for on its own and may not be the one attached to the chosen
            // espresso machine.
            var grinderMachine = FindGrinder();
            
            RunMachineTask grinderTask = new RunMachineTask(grinderMachine.functionObject, grinderMachine.targetFunction, 20f,SubTaskType.Grinder, this);
            SubTasks.Add(grinderTask);
            
            RunMachineTask espressoMachineTask = new RunMachineTask( espressoMachine.functionObject, espressoMachine.targetFunction, 20f,SubTaskType.EspressoMachine, this);
            SubTasks.Add(espressoMachineTask);
        }

        /// <summary>
        /// Takes Grinder-typed functions from each machine's BaseMachine component, or from its
        /// BaseHandMachine if it has no BaseMachine. It keeps only functions that carry a
        /// CoffeeGrinder or HandGrinder component. The function's baseMachine is returned as the
        /// object.
        /// </summary>
        private (InteractableItem functionObject, MachineFunction targetFunction) FindGrinder()
        {
            List<InteractableItem> machines = _masterSequence.SpawnManager.GetMachineByMachineType(MachineType.Grinder);
            List<MachineFunction> foundGrinders = new List<MachineFunction>();

            foreach (var machine in machines)
            {
                BaseMachine baseMachine = machine.GetComponent<BaseMachine>();
                List<MachineFunction> functions = new List<MachineFunction>();
                if (machine.GetComponent<BaseMachine>())
                {
                    functions = baseMachine.GetFunctionWithType(MachineType.Grinder);
                }
                else if (machine.GetComponent<BaseHandMachine>())
                {
                    functions = machine.GetComponent<BaseHandMachine>().GetFunctionWithType(MachineType.Grinder);
                }
                // Machines with neither component add nothing.
                if ((machine.GetComponent<BaseMachine>() || machine.GetComponent<BaseHandMachine>()))
                {
                    foreach (var function in functions)
                    {
                        if (function.GetComponent<CoffeeGrinder>() || function.GetComponent<HandGrinder>())
                        {
                            foundGrinders.Add(function);
                        }
                    }
                }
            }

            if (foundGrinders.Count > 0)
            {
                foundGrinders.Sort((x, y) => Vector3.Distance( _masterSequence.StaffTransform.position, x.transform.position).CompareTo(Vector3.Distance(_masterSequence.StaffTransform.position, y.transform.position)));
                return (foundGrinders[0].baseMachine, foundGrinders[0]);
            }
            else
            {
                return (null, null);
            }
        }

        /// <summary>
        /// Only machines with a BaseMachine component count here, and of their functions only those
        /// with an EspressoMachine component. The function's baseMachine is returned as the object.
        /// </summary>
        private (InteractableItem functionObject, EspressoMachine targetFunction) FindEspressoMachine()
        {
            List<InteractableItem> machines = new List<InteractableItem>(_masterSequence.SpawnManager.GetMachineByMachineType(MachineType.EspressoMachine));
            
            List<MachineFunction> foundEspressoMachines = new List<MachineFunction>();

            foreach (var machine in machines)
            {
                BaseMachine baseMachine = machine.GetComponent<BaseMachine>();
                if (baseMachine)
                {
                    var functions = baseMachine.GetFunctionWithType(MachineType.EspressoMachine);
                    
                    foreach (var function in functions)
                    {
                        if (function.GetComponent<EspressoMachine>())
                        {
                            foundEspressoMachines.Add(function.GetComponent<EspressoMachine>());
                        }
                    }

                }
            }

            MachineFunction target = null;

            // Sorted in place, so the first element is the nearest.
            var closest = FindClosestFromList(foundEspressoMachines, MasterSequence.StaffTransform.position);
            if (closest.Count > 0)
            {
                target = closest[0];
                if (target)
                {
                    return (target.baseMachine, (target).GetComponent<EspressoMachine>());
                }
                else
                {
                    return (null, null);
                }
            }
            else
            {
                return (null, null);
            }
        }

        /// <summary>
        /// Keeps containers whose first fill entry's item identifier contains "coffeebean" and
        /// returns the nearest one. Containers with nothing in their fill list are skipped, and the
        /// result is null when none qualify.
        /// </summary>
        private Container FindCoffeeContainer()
        {
           List<InteractableItem> containers = new List<InteractableItem>();
           foreach (var itm in MasterSequence.SpawnManager.GetSpawnedItemWithType(interactableType.container))
           {
               if (itm.GetComponent<Container>() && itm.GetComponent<Container>().fillList.Count > 0 && itm.GetComponent<Container>().fillList[0].GetFillInventoryItem().identifierName.Contains("coffeebean"))
               {
                   containers.Add(itm);
               }
           }
           containers = FindClosestFromList(containers, MasterSequence.StaffTransform.position);

           if (containers.Count == 0)
           {
               return null;
           }
           
           containers = FindClosestFromList(containers, MasterSequence.StaffTransform.position);

           return containers[0].GetComponent<Container>();
        }
        
        /// <summary>
        /// Sorts the caller's list in place and returns that same list, nearest first.
        /// </summary>
        private List<InteractableItem> FindClosestFromList(List<InteractableItem> list, Vector3 position)
        {
            list.Sort((x, y) => Vector3.Distance(position, x.transform.position).CompareTo(Vector3.Distance(position, y.transform.position)));
            return list;
        }

        /// <summary>
        /// Same in-place nearest-first sort for machine functions.
        /// </summary>
        private List<MachineFunction> FindClosestFromList(List<MachineFunction> list, Vector3 position)
        {
            list.Sort((x, y) => Vector3.Distance(position, x.transform.position).CompareTo(Vector3.Distance(position, y.transform.position)));
            return list;
        }

        public void IAITask(AISequence masterSequence)
        {
            MasterSequence = masterSequence;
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
            throw new NotSupportedException();
        }

        /// <summary>
        /// Always reports that it can run; bean stock is not checked here.
        /// </summary>
        public (bool, Error) CanBeExecuted()
        {
            return (true, null);
        }
    }
}
