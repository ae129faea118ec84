/*
 * Plans the steps a staff member takes to make filter coffee and can later re-aim those steps at
 * current world objects. The constructor stores the item, amount and sequence, then calls
 * CalculateSubTasks. If the nearest filter coffee machine's target cup already holds a positive
 * fill, that method plans only running the machine. Otherwise it plans three steps in order:
 * taking beans from a container, running a grinder, then running the filter machine.
 * RecalculateSubTask repeats the matching search for one planned step and overwrites that step's
 * targets. Every search ranks candidates by distance to MasterSequence.StaffTransform, so
 * MasterSequence must be set before any search runs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace StaffAI.Tasks {
    public class FilterCoffeeTask : IAITask {
        private int _activeSubtaskIndex;
        private AISequence _masterSequence;
        private float _taskDuration;
        private bool _isComplete;
        /// <summary>
        /// Fill threshold compared against the first fill entry of a machine's target cup.
        /// </summary>
        private float _neededAmount;
        private InventoryItem _neededItem;
        /// <summary>
        /// The constructor replaces this initial list with a fresh one before planning.
        /// </summary>
        private List<IAISubTask> _subTasks = new List<IAISubTask>();

        public float NeededAmount {
            get => _neededAmount;
            set => _neededAmount = value;
        }

        public InventoryItem NeededItem {
            get => _neededItem;
            set => _neededItem = value;
        }

        public float TaskDuration {
            get => _taskDuration;
            set => _taskDuration = value;
        }

        public bool IsComplete {
            get => _isComplete;
            set => _isComplete = value;
        }

        public int ActiveSubtaskIndex {
            get => _activeSubtaskIndex;
            set => _activeSubtaskIndex = value;
        }

        public List<IAISubTask> SubTasks {
            get => _subTasks;
            set => _subTasks = value;
        }

        public AISequence MasterSequence {
            get => _masterSequence;
            set => _masterSequence = value;
        }

        /// <summary>
        /// The fields are assigned before CalculateSubTasks on purpose, because the searches read
        /// MasterSequence and _neededAmount.
        /// </summary>
        public FilterCoffeeTask(InventoryItem neededItem, float neededAmount, AISequence masterSequence) {
            NeededItem = neededItem;
            NeededAmount = neededAmount;
            MasterSequence = masterSequence;
            // CalculateSubTasks only appends, so calling it again on this instance adds a second
            // plan after the first instead of replacing it.
            _subTasks = new List<IAISubTask>();
            CalculateSubTasks();
        }

        /// <summary>
        /// Dispatches on the step's SubTaskType, and steps of any other type are left unchanged.
        /// Grinder and filter-machine steps are cast to RunMachineTask and resource steps to
        /// ConsumeResourceTask, so a step of another class with one of these types throws
        /// InvalidCastException.
        /// </summary>
        public void RecalculateSubTask(IAISubTask subTask) {
            if (subTask.SubTaskType == SubTaskType.Grinder) {
                // The grinder search can return (null, null), and those nulls are written into the
                // step as they are.
                var (botterMachine, botterFunction) = FindGrinder();
                ((RunMachineTask)subTask).TargetFunction = botterFunction;
                ((RunMachineTask)subTask).TargetObject = botterMachine;
            }
            else if (subTask.SubTaskType == SubTaskType.ConsumeResource) {
                // Null when no spawned container's first fill is coffee beans; TargetObject and
                // Container both receive the same value.
                var container = FindCoffeeContainer();
                subTask.TargetObject = container;
                ((ConsumeResourceTask)subTask).Container = container;
            }
            else if (subTask.SubTaskType == SubTaskType.FilterCoffeeMachine) {
                var (filterCoffeeMachine, filterCoffeeFunction) = FindFilterCoffeeMachine();
                ((RunMachineTask)subTask).TargetFunction = filterCoffeeFunction;
                ((RunMachineTask)subTask).TargetObject = filterCoffeeMachine;
            }
        }

        public void CalculateSubTasks() {
            var (filterCoffeeMachine, filterCoffeeFunction) = FindFilterCoffeeMachine();

            // Unity object truthiness: a null or destroyed machine or function fails this test and
            // leads to the three-step plan.
            if (filterCoffeeMachine && filterCoffeeFunction) {
                // Only the first fill entry of the target cup is checked, and it must be strictly
                // positive to count as ready.
                if (filterCoffeeFunction.targetCup && filterCoffeeFunction.targetCup.fillList.Count > 0 &&
                    filterCoffeeFunction.targetCup.fillList[0].GetFillAmount() > 0) {
                    // Either outcome of this comparison adds one identical run-machine step, so
                    // the plan is a single step whenever the cup fill is positive.
                    if (filterCoffeeFunction.targetCup.fillList[0].GetFillAmount() >= _neededAmount) {
                        _subTasks.Add(new RunMachineTask(filterCoffeeMachine, filterCoffeeFunction, 20f,
                            SubTaskType.FilterCoffeeMachine, this));
                    }
                    else {
                        _subTasks.Add(new RunMachineTask(filterCoffeeMachine, filterCoffeeFunction, 20f,
                            SubTaskType.FilterCoffeeMachine, this));
                    }
                }
                else {
                    // The cup is missing, empty or has zero fill, so the beans have to be fetched
                    // and ground first. The order of the three Adds is the order the steps are
                    // planned in.
                    var coffeeContainer = FindCoffeeContainer();

                    _subTasks.Add(new ConsumeResourceTask(coffeeContainer,
                        _masterSequence.SaveSystem.GetInventoryItemByIdn("coffeebean"), 10f, 10f, this));

                    var (botterMachine, botterFunction) = FindGrinder();

                    _subTasks.Add(new RunMachineTask(botterMachine, botterFunction, 20f, SubTaskType.Grinder, this));

                    _subTasks.Add(new RunMachineTask(filterCoffeeMachine, filterCoffeeFunction, 20f,
                        SubTaskType.FilterCoffeeMachine, this));
                }
            }
            else {
                // No filter machine was found, yet the same three-step plan is built. Its last
                // step receives the null machine and function returned by the search.
                var coffeeContainer = FindCoffeeContainer();

                _subTasks.Add(new ConsumeResourceTask(coffeeContainer,
                    _masterSequence.SaveSystem.GetInventoryItemByIdn("coffeebean"), 10f, 10f, this));

                var (botterMachine, botterFunction) = FindGrinder();

                _subTasks.Add(new RunMachineTask(botterMachine, botterFunction, 20f, SubTaskType.Grinder, this));

                _subTasks.Add(new RunMachineTask(filterCoffeeMachine, filterCoffeeFunction, 20f,
                    SubTaskType.FilterCoffeeMachine, this));
            }
        }

        /// <summary>
        /// Collects every FilterCoffeeMachine function across the spawned filter machines. It
        /// returns the one closest to the staff transform as a pair made of the function's
        /// baseMachine and the function itself, or (null, null) if there are none.
        /// </summary>
        private (InteractableItem machine, MachineFunction function) FindFilterCoffeeMachine() {
            var filterCoffeeMachines = MasterSequence.SpawnManager.GetMachineByMachineType(MachineType.FilterCoffeeMachine);
            List<MachineFunction> functionsWithBeans = new List<MachineFunction>();
            List<MachineFunction> functionsWithEnoughFill = new List<MachineFunction>();
            List<MachineFunction> functionsWithoutBean = new List<MachineFunction>();

            foreach (var machine in filterCoffeeMachines) {
                var baseMachine = machine.GetComponent<BaseMachine>();

                // Spawned items without a BaseMachine component are skipped and contribute no
                // functions.
                if (!baseMachine) {
                    continue;
                }

                foreach (var function in baseMachine.GetFunctionWithType(MachineType.FilterCoffeeMachine)) {
                    // The function is added here before any cup checks, so a function is eligible
                    // whatever its cup holds.
                    functionsWithoutBean.Add(function);
                    // Assumes every such function carries a CoffeeDripMachine component.
                    if (!function.GetComponent<CoffeeDripMachine>().targetCup ||
                        function.GetComponent<CoffeeDripMachine>().targetCup.fillList.Count <= 0) continue;

                    if (function.GetComponent<CoffeeDripMachine>().targetCup.fillList[0].GetFillAmount() >= 0) {
                        if (function.GetComponent<CoffeeDripMachine>().targetCup.fillList[0].GetFillAmount() >=
                            _neededAmount) {
                            functionsWithEnoughFill.Add(function);
                        }
                        else {
                            functionsWithBeans.Add(function);
                        }

                    }
                }
            }

            if (functionsWithoutBean.Count > 0) {
                // Sorts ascending by distance. For example, functions 2 and 5 units from the staff
                // give the 2-unit one at index 0.
                functionsWithoutBean.Sort((x, y) => {
                    return Vector3.Distance(x.transform.position, MasterSequence.StaffTransform.position).CompareTo(

                        Vector3.Distance(y.transform.position, MasterSequence.StaffTransform.position));
                });
                var function = functionsWithoutBean[0];
                // The machine returned is the function's baseMachine, not the spawned item that
                // was iterated.
                return (function.baseMachine, function);
            }

            return (null, null);
        }

        /// <summary>
        /// Gathers grinder functions from machines exposing a BaseMachine or a BaseHandMachine. The
        /// nearest function holding more than 30 fill is returned first, then the nearest grinder
        /// of any fill, then (null, null).
        /// </summary>
        private (InteractableItem machine, MachineFunction function) FindGrinder() {
            var grinders = MasterSequence.SpawnManager.GetMachineByMachineType(MachineType.Grinder);


            var grinderFunctions = new List<MachineFunction>();

            foreach (var interactableBase in grinders) {

                var baseMachine = interactableBase.GetComponent<BaseMachine>();

                var _machineType = new List<MachineFunction>();

                // BaseMachine is checked first, so an item carrying both components is read only
                // through BaseMachine.
                if (interactableBase.GetComponent<BaseMachine>()) {
                    _machineType = baseMachine.GetFunctionWithType(MachineType.Grinder);
                }
                else if (interactableBase.GetComponent<BaseHandMachine>()) {
                    _machineType = interactableBase.GetComponent<BaseHandMachine>().GetFunctionWithType(MachineType.Grinder);
                }

                // Items with neither component are skipped.
                if (!interactableBase.GetComponent<BaseMachine>() &&
                    !interactableBase.GetComponent<BaseHandMachine>()) continue;
                foreach (var machineFunction in _machineType) {

                    // A function counts only if it carries a CoffeeGrinder or a HandGrinder
                    // component.
                    if (!machineFunction.GetComponent<CoffeeGrinder>() &&
                        !machineFunction.GetComponent<HandGrinder>()) continue;

                    grinderFunctions.Add(machineFunction);
                }
            }

            var filteredGrinderFunction = new List<MachineFunction>();

            foreach (var grinderFunction in grinderFunctions) {

                // The input cup's first fill must be strictly above 30, so a fill of 45 qualifies
                // and exactly 30 does not.
                if (grinderFunction.inputCup && grinderFunction.inputCup.fillList.Count > 0 &&
                    grinderFunction.inputCup.fillList[0].GetFillAmount() > 30f) {
                    filteredGrinderFunction.Add(grinderFunction);
                    continue;
                }
                // A hand-machine grinder whose input cup fails the test can still qualify through
                // its machine container's first fill, using the same strict 30 threshold.
                if (grinderFunction.baseMachine._type == interactableType.HandMachine &&
                    grinderFunction.baseMachine.GetComponent<BaseHandMachine>() &&
                    grinderFunction.baseMachine.GetComponent<BaseHandMachine>().machineContainer &&
                    grinderFunction.baseMachine.GetComponent<BaseHandMachine>().machineContainer.fillList.Count > 0 &&
                    grinderFunction.baseMachine.GetComponent<BaseHandMachine>().machineContainer.fillList[0]
                        .GetFillAmount() > 30f)
                    filteredGrinderFunction.Add(grinderFunction);
            }

            if (filteredGrinderFunction.Count > 0) {
                // Sorts the qualifying grinders in place, nearest first.
                filteredGrinderFunction = FindClosestFromList(filteredGrinderFunction,
                    MasterSequence.StaffTransform.position);
                return (filteredGrinderFunction[0].baseMachine, filteredGrinderFunction[0]);
            }

            // Fallback when no grinder holds enough: the nearest grinder function regardless of
            // its fill.
            if (grinderFunctions.Count > 0) {
                grinderFunctions.Sort((x, y) => {
                    return Vector3.Distance(MasterSequence.StaffTransform.position, x.transform.position).CompareTo(
                        Vector3.Distance(MasterSequence.StaffTransform.position, y.transform.position));
                });
                var machineFunction = grinderFunctions[0];
                return (machineFunction.baseMachine, machineFunction);
            }

            return (null, null);
        }

        /// <summary>
        /// Returns the Container nearest the staff whose first fill item's identifierName contains
        /// the substring "coffeebean", or null if none does.
        /// </summary>
        private Container FindCoffeeContainer() {
            var coffeeBeanContainer = new List<InteractableItem>();
            var containers = MasterSequence.SpawnManager.GetSpawnedItemWithType(interactableType.container);

            foreach (var interactableItem in containers) {
                // Items without a Container component, or with an empty fill list, are skipped
                // before the first fill entry is read.
                if (!interactableItem.GetComponent<Container>()) continue;
                if (interactableItem.GetComponent<Container>().fillList.Count <= 0) continue;
                if (interactableItem.GetComponent<Container>().fillList[0].GetFillInventoryItem().identifierName
                    .Contains("coffeebean")) {
                    coffeeBeanContainer.Add(interactableItem);
                }
            }

            coffeeBeanContainer = FindClosestFromList(coffeeBeanContainer,
                MasterSequence.StaffTransform.position);

            if (coffeeBeanContainer.Count == 0) {
                return null;
            }

            coffeeBeanContainer = FindClosestFromList(coffeeBeanContainer,
                MasterSequence.StaffTransform.position);

            return coffeeBeanContainer[0].GetComponent<Container>();
        }

        /// <summary>
        /// Sorts the caller's list in place by distance to position, nearest first, and returns the
        /// same list instance.
        /// </summary>
        private List<InteractableItem> FindClosestFromList(List<InteractableItem> list, Vector3 position) {
            list.Sort((x, y) => {
                return Vector3.Distance(position, x.transform.position).CompareTo(
                    Vector3.Distance(position, y.transform.position));
            });
            return list;
        }

        /// <summary>
        /// Same in-place nearest-first sort as the overload above, for machine functions.
        /// </summary>
        private List<MachineFunction> FindClosestFromList(List<MachineFunction> list, Vector3 position) {
            list.Sort((x, y) => {
                return Vector3.Distance(position, x.transform.position).CompareTo(
                    Vector3.Distance(position, y.transform.position));
            });
            return list;
        }

        /// <summary>
        /// Only replaces the master sequence; the planned steps keep the targets they already have.
        /// </summary>
        public void IAITask(AISequence masterSequence) {
            MasterSequence = masterSequence;
        }

        /// <summary>
        /// Always reports that the task can run, with no error.
        /// </summary>
        public (bool, Error) CanBeExecuted() {
            return (true, null);
        }
    }
}
