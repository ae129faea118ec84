/*
 * Drives one staff member: a barista turns a customer order into an AISequence and works through
 * it, while a cleaner loops over random dirt items. AcceptOrder builds the sequence and starts
 * StartSequence, which runs PerformTheTask for each active subtask. That coroutine waits on task,
 * item and power conditions, walks to the target, waits a duration scaled by experience, then
 * reports back to the sequence. The sequence's completion callback either sends the barista back
 * to the cafe PC to complete the order, or looks for the next cleaning job. Power state is cached
 * from the fuse box and kept current through its change event.
 */
using StaffAI;
using StaffAI.Tasks;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Random = UnityEngine.Random;

namespace StaffAI
{
    /// <summary>
    /// Controls the behavior and decision-making of a staff member in a cafe.
    /// </summary>
    public class StaffAIController : MonoBehaviour
    {
        // Reference to the staff data.
        public StaffData staffData;

        // Reference to the staff property set.
        public StaffPropertySet staffPropertySet;

        // Reference to the barista controller.
        [SerializeField]
        private Barista baristaController;

        // Current AI sequence being executed.
        private AISequence _currentSequence;

        // Assigned barista queue for the staff member.
        private BaristaQueue _assignedQueue;

        // Reference to the customer manager.
        private CustomerManager _customerManager;

        /// <summary>
        /// Cached power state: it is read in the queue Initialize and after that changes only
        /// through the fuse box event while the component is enabled.
        /// </summary>
        private bool _electricityStatus = false;

        public BaristaQueue AssignedQueue { get => _assignedQueue; }

        /// <summary>
        /// Initializes the staff AI controller with the provided staff data, barista queue, and customer manager.
        /// </summary>
        public void Initialize(StaffData staffData, BaristaQueue queue, CustomerManager customerManager)
        {
            this.staffData = staffData;
            _assignedQueue = queue;
            _customerManager = customerManager;
            // The flag is seeded here because the change event only reports later changes.
            _electricityStatus = MainSystemController.MainController.FuseBox.GetFuseBoxStatus();
            // Only an idle staff member is sent to the PC, so an order already in progress keeps
            // running.
            if (_currentSequence == null)
            {
                if (_assignedQueue == null)
                {
                    Debug.LogError("No queue assigned to staff member");
                }
                else
                {
                    MoveToPos(new MovementData(_assignedQueue.cafePC.gameObject, _assignedQueue.cafePC.GetComponent<InteractableItem>().GetItemFrontPosition()));

                    baristaController.PromptText("UI Text", "Waiting");
                }
            }

            baristaController.SetBaristaExperience(staffData);
        }

        /// <summary>
        /// Initializes the staff AI controller with the provided staff data.
        /// </summary>
        public void Initialize(StaffData staffData)
        {
            this.staffData = staffData;
            // Cleaners start their dirt search loop straight away; other staff types only get
            // their experience set.
            if (staffData.StaffType == StaffType.Cleaner)
            {
                CheckForCleaningTask();
            }
            baristaController.SetBaristaExperience(staffData);
        }

        /// <summary>
        /// Gets the multiplier for the barista's task duration based on their skill level.
        /// </summary>
        public float GetBaristaSpeedMultiplier()
        {
            // Lower values mean faster work, because PerformTheTask multiplies each subtask
            // duration by this value. A 10-second subtask takes 8 s for Intermediate staff and 6 s
            // for Expert staff.
            switch (staffData.StaffPropertySet.Experience)
            {
                case StaffPropertySet.StaffExperience.Novice:
                    return 1f;
                case StaffPropertySet.StaffExperience.Intermediate:
                    return 0.8f;
                case StaffPropertySet.StaffExperience.Expert:
                    return 0.6f;
                default:
                    return 1f;
            }
        }

        private void OnEnable()
        {
            // Subscribed only while enabled, so a disabled staff member keeps its last known power
            // state until it is re-enabled or initialized with a queue again.
            MainSystemController.MainController.FuseBox.OnElectricityChange += ElectricityStatus;
        }

        private void OnDisable()
        {
            MainSystemController.MainController.FuseBox.OnElectricityChange -= ElectricityStatus;

        }
        public void ElectricityStatus(bool electricityStatus)
        {
            if (electricityStatus)
            {
                _electricityStatus = true;
            }
            else
            {              
                _electricityStatus = false;
            }
        }

        /// <summary>
        /// Gets the daily wage of the staff member.
        /// </summary>
        public float GetDailyWage()
        {
            return staffData.StaffPropertySet.salary;
        }

        /// <summary>
        /// Accepts a customer order and generates the sequence of tasks to be executed.
        /// </summary>
        public void AcceptOrder(CustomerOrder order)
        {
            // A null order does nothing, so ReOrder(null) acts as a plain cancel.
            if (order == null)
                return;

            // GenerateOrderSequence replaces _currentSequence, so any StartSequence still running
            // for the old sequence stops at its next loop check.
            if (GenerateOrderSequence(order))
            {
                StartCoroutine(StartSequence());
            }
        }

        /// <summary>
        /// Assigns a cleaning task to the staff member for the specified dirt item.
        /// </summary>
        public void AssignCleaningTask(DirtItem targetItem)
        {
            baristaController.PromptText("UI Text", "Cleaning");
            // The completion callback is CheckForCleaningTask itself, so finishing one cleaning
            // job at once looks for the next one. This is what keeps the cleaner looping.
            _currentSequence = new AISequence(this, MainSystemController.MainController.spawnManager, MainSystemController.MainController.saveSystem, CheckForCleaningTask);
            _currentSequence.AddTask(new CleanDirtTask(targetItem.GetComponent<InteractableItem>(), _currentSequence));

            if (_currentSequence != null)
            {
                StartCoroutine(StartSequence());
            }
        }

        /// <summary>
        /// Checks for a random dirt item to clean and assigns a cleaning task if found.
        /// </summary>
        public void CheckForCleaningTask()
        {
            DirtItem targetItem = MainSystemController.MainController.cleaningController.GetRandomDirtItem();
            // With no dirt, the cleaner idles at its spawn point and polls again in 10 seconds
            // through Invoke. StopAllCoroutines in CancelOrder does not cancel this scheduled
            // call.
            if (targetItem == null)
            {
                baristaController.PlayAnimation(StaffType.Cleaner, false);
                MoveToPos(new MovementData(MainSystemController.MainController.StaffManager.cleanerSpawnPoint.gameObject, MainSystemController.MainController.StaffManager.cleanerSpawnPoint.position));
                baristaController.PromptText("UI Text", "Waiting");
                Invoke(nameof(CheckForCleaningTask), 10f);
            }
            else
            {
                AssignCleaningTask(targetItem);
            }
        }

        /// <summary>
        /// Cancels the current coffee order of the staff member.
        /// </summary>
        public void CancelOrder()
        {
            // Stops StartSequence together with the PerformTheTask it is running, so no pending
            // completion reaches the dropped sequence.
            StopAllCoroutines();
            _currentSequence = null;
            // Needs an assigned queue, because it reads the queue's PC.
            MoveToPos(new MovementData(_assignedQueue.cafePC.gameObject, _assignedQueue.cafePC.GetComponent<InteractableItem>().GetItemFrontPosition()));
            baristaController.PromptText("UI Text", "Waiting");
            baristaController.StopAnimations();
        }

        /// <summary>
        /// Re-orders the current coffee order based on the provided customer order.
        /// </summary>
        public void ReOrder(CustomerOrder order)
        {
            // Cancelling first clears the sequence and coroutines, so the new order starts fresh.
            CancelOrder();
            AcceptOrder(order);
        }

        /// <summary>
        /// Completes the current staff member's coffee order.
        /// </summary>
        public void CompleteOrder()
        {
            // The customer manager finds the finished order by its queue, not by an order object.
            _customerManager.CompleteBaristaOrder(_assignedQueue);
        }

        /// <summary>
        /// Coroutine to perform a task within a sequence. Waits until the task is completed before moving on.
        /// </summary>
        private System.Collections.IEnumerator PerformTheTask(IAISubTask task)
        {
            // Cleaners start with this flag set, so they skip the item and power wait loop below
            // and go straight to moving.
            var taskObjectAvailable = staffData.StaffType == StaffType.Cleaner;
            var moveComplete = false;
            (float, InteractableItem, Vector3, System.Action<InteractableItem>,Error) subTaskDetails = task.GetTaskDetails();
            (bool,Error) canBeExecuted = task.ParentTask.CanBeExecuted();


            // GetTaskDetails yields a duration, a target item, a target position, a finish
            // callback taking the item, and an error to show. First the parent task must be
            // executable. Until it is, the barista idles, shows the reason and retries every 10
            // seconds, with no limit.
            while (!canBeExecuted.Item1)
            {
                baristaController.PlayAnimation(StaffType.Barista, false);
                PauseTask(task.ParentTask, canBeExecuted.Item2);
                yield return new WaitForSeconds(10f);
                canBeExecuted = task.ParentTask.CanBeExecuted();
            }

            while (!taskObjectAvailable)
            {
                // No target item means the needed object is not available. The subtask is paused
                // with its error, and after 10 seconds the parent task recalculates this subtask
                // before its details are read again.
                if (subTaskDetails.Item2 == null)
                {
                    // Eating food needs no object. Leaving the loop here keeps the flag false, so
                    // the movement below is skipped.
                    if (task.SubTaskType == SubTaskType.ConsumeFood)
                    {
                        break;
                    }
                    baristaController.PlayAnimation(StaffType.Barista, false);
                    PauseTask(task, subTaskDetails.Item5);
                    yield return new WaitForSeconds(10f);
                    _currentSequence.GetActiveTask().RecalculateSubTask(task);
                    subTaskDetails = task.GetTaskDetails();
                }else if (!_electricityStatus)
                {
                    baristaController.PlayAnimation(StaffType.Barista, false);
                    PauseTask(task, new Error("No Electricity",default));
                    yield return new WaitForSeconds(5f);
                }
                else
                {
                    taskObjectAvailable = true;
                }
            }

            // This is false only after the ConsumeFood break, and in that case the subtask is
            // completed in place.
            if (taskObjectAvailable)
            {
                baristaController.StopAnimations();

                var uiTaskDetails = task.GetTaskDetailsForUI();
                baristaController.PromptText(uiTaskDetails.Item1, uiTaskDetails.Item2);

                // Walks to the position from the details, next to the target item. The callback
                // sets moveComplete, which the loop below checks once per frame.
                MoveToPos(new MovementData(subTaskDetails.Item2.gameObject, subTaskDetails.Item3, (Barista b) =>
                {
                    moveComplete = true;
                }));

                while (!moveComplete)
                {
                    yield return new WaitForEndOfFrame();
                }
            }

            // The subtask is flagged before the work delay, but the sequence is told only later,
            // through CompleteTask after the delay.
            task.IsComplete = true;

            baristaController.PlayAnimation(staffData.StaffType, true);

            // In the editor every subtask takes a fixed 1.5 seconds. In builds the task's own
            // duration is scaled by experience, e.g. 5 s × 0.8 = 4 s for Intermediate staff.
            if (Application.isEditor)
            {
                yield return new WaitForSeconds(1.5f);
            }
            else
            {
                yield return new WaitForSeconds(subTaskDetails.Item1 * GetBaristaSpeedMultiplier());

            }


            baristaController.StopAnimations();
            // The finish callback gets the target item, which is null for a ConsumeFood subtask
            // that had none.
            subTaskDetails.Item4?.Invoke(subTaskDetails.Item2);
            // Advances the sequence; if this was the last subtask of the last task, the sequence's
            // completion callback runs from this call.
            _currentSequence.CompleteTask(task);

            yield return new WaitForEndOfFrame();
        }

        /// <summary>
        /// Callback method called when a staff member completes a task sequence. Returns to the cafe PC and completes the order.
        /// </summary>
        public void SequenceCompletedSuccessfully()
        {
            MoveToPos(new MovementData(_assignedQueue.cafePC.gameObject, _assignedQueue.cafePC.GetComponent<InteractableItem>().GetItemFrontPosition()));
            baristaController.PromptText("UI Text", "Waiting");

            CompleteOrder();
        }

        /// <summary>
        /// Coroutine to start a sequence of tasks. Waits until the sequence is complete.
        /// </summary>
        private System.Collections.IEnumerator StartSequence()
        {
            // Ends with its own sequence: one started from a completion callback is driven only by its own run.
            AISequence sequence = _currentSequence;
            // Each pass runs one subtask. PerformTheTask runs nested, so the next pass starts only
            // after it has reported its completion.
            while (_currentSequence == sequence && !sequence.IsComplete())
            {
                var activeTask = _currentSequence.GetActiveSubTask();
                // A subtask with no target yet is recalculated before it runs, which gives it a
                // chance to find an available object.
                if (activeTask.GetTaskDetails().Item2 == null)
                {
                    _currentSequence.GetActiveTask().RecalculateSubTask(activeTask);
                }
                yield return PerformTheTask(activeTask);
            }
        }

        private CoffeeRecipe FindFillItemsRecipe(InventoryItem item)
        {
            // Returns the first top-level recipe (one with no parent recipe) whose shake or mixer
            // item is the given item, or null when none matches.
            foreach (CoffeeRecipe coffeeRecipe in MainSystemController.MainController.cafeController.coffeeRecipeList)
            {
                if (coffeeRecipe.shakeItem && coffeeRecipe.shakeItem == item && coffeeRecipe.parentRecipe == null)
                {
                    return coffeeRecipe;
                }
                if (coffeeRecipe.mixerItem && coffeeRecipe.mixerItem == item && coffeeRecipe.parentRecipe == null)
                {
                    return coffeeRecipe;
                }
            }
            return null;
        }

        private InventoryItem GetCupItem(CupSize cupSize, bool isIce)
        {
            // Builds the inventory identifier from the enum name without its last three
            // characters, plus "ice" for iced drinks, plus "cup". For a value named, say,
            // LargeCup, an iced drink looks up "Largeicecup".
            string itemName = cupSize.ToString().Substring(0, cupSize.ToString().Length - 3) + (isIce ? "ice" : "") + "cup";
            InventoryItem cup_inventory_item = MainSystemController.MainController.saveSystem.GetInventoryItemByIdn(itemName);
            // Returns null when no inventory item has that identifier.
            if (cup_inventory_item)
            {
                return cup_inventory_item;
            }
            return null;
        }


        /// <summary>
        /// Generates the sequence of AI tasks for the given coffee recipe order.
        /// </summary>
        private bool GenerateOrderSequence(CustomerOrder order)
        {
            // Amounts are totalled per inventory item across every recipe in the order, so two
            // drinks that need milk give one milk task with the summed amount.
            Dictionary<InventoryItem, float> requiredFillables = new Dictionary<InventoryItem, float>();
            // Counts the cups needed per cup item, e.g. two drinks of the same size and
            // temperature give a count of 2. Drinks whose cup identifier is not found are left
            // out.
            Dictionary<InventoryItem, int> cupItems = new Dictionary<InventoryItem, int>();
            foreach (var item in order.recipeOrders)
            {
                InventoryItem cup_item = GetCupItem(item.cupSize, item.coffeeRecipe.isIcedCoffee);
                if (cup_item != null && cupItems.ContainsKey(cup_item))
                {
                    cupItems[cup_item]++;
                }
                else if (cup_item != null)
                {
                    cupItems.Add(cup_item, 1);
                }

                // For shakerato, frappe and order_recipe keys that have a parent recipe, the
                // parent's ingredients for this cup size are added as well. These parent
                // ingredients are not put through the water filter below.
                if (item.coffeeRecipe.recipeKey.Contains("shakerato") || item.coffeeRecipe.recipeKey.Contains("frappe") || item.coffeeRecipe.recipeKey.Contains("order_recipe"))
                {
                    if (item.coffeeRecipe.parentRecipe)
                    {
                        foreach (var parentRecipeItem in item.coffeeRecipe.parentRecipe.GetSizeDetails(item.cupSize).recipeItems)
                        {
                            if (requiredFillables.ContainsKey(parentRecipeItem.item))
                            {
                                requiredFillables[parentRecipeItem.item] += parentRecipeItem.amount;
                            }
                            else
                            {
                                requiredFillables.Add(parentRecipeItem.item, parentRecipeItem.amount);
                            }
                        }
                       
                    }
                }
                foreach (var recipeItem in item.coffeeRecipe.GetSizeDetails(item.cupSize).recipeItems)
                {
                    // Iced drinks skip any water ingredient, so their own recipe does not produce
                    // a kettle task.
                    if (!item.coffeeRecipe.isIcedCoffee || !recipeItem.item.identifierName.Contains("water"))
                    {
                        if (requiredFillables.ContainsKey(recipeItem.item))
                        {
                            requiredFillables[recipeItem.item] += recipeItem.amount;
                        }
                        else
                        {
                            requiredFillables.Add(recipeItem.item, recipeItem.amount);
                        }
                    }

                }

            }



            _currentSequence = new AISequence(this, MainSystemController.MainController.spawnManager, MainSystemController.MainController.saveSystem, SequenceCompletedSuccessfully);
            // Only the first spawned cup holder is used. With none, no cup task is added and the
            // rest of the sequence is still built.
            var spawnedCup_Holder_List = MainSystemController.MainController.spawnManager.GetSpawnedItemWithType(interactableType.CupHolder);
            if (spawnedCup_Holder_List.Count > 0)
            {
                _currentSequence.AddTask(new CupConsume(spawnedCup_Holder_List[0], cupItems, _currentSequence));
            }
            else
            {
                Debug.LogError("No cup holder not assigned");
            }
            // Each ingredient gives at most one task, chosen by the first identifier substring
            // that matches, so the order of the checks matters. "espresso" and "milkfoam" are
            // tested before the general "milk" test, and "ice" before "frappe" and "shakerato".
            // Ingredients that match nothing get no task, and tasks are added in the dictionary's
            // enumeration order.
            foreach (var requiredFillable in requiredFillables)
            {
                if (requiredFillable.Key.identifierName.Contains("espresso"))
                {
                    // Espresso is prepared without using the summed amount, and its subtasks are
                    // computed before it is added.
                    var espressoPreparationTask = new EspressoPreparationTask(_currentSequence);
                    espressoPreparationTask.CalculateSubTasks();
                    _currentSequence.AddTask(espressoPreparationTask);
                    continue;
                }

                if (requiredFillable.Key.identifierName.Contains("milkfoam"))
                {
                    // Milk foam is frothed from the "milk" inventory item, using the foam amount.
                    _currentSequence.AddTask(new FrotherTask(MainSystemController.MainController.saveSystem.GetInventoryItemByIdn("milk"), requiredFillable.Value, _currentSequence));
                    continue;
                }

                if (requiredFillable.Key.identifierName.Contains("coffee_filtercoffee"))
                {
                    _currentSequence.AddTask(new FilterCoffeeTask(requiredFillable.Key, requiredFillable.Value, _currentSequence));
                    continue;
                }
                if (requiredFillable.Key.identifierName.Contains("water"))
                {
                    // The kettle task takes no amount.
                    _currentSequence.AddTask(new KettleTask(_currentSequence));
                    continue;
                }
                if (requiredFillable.Key.identifierName.Contains("whippedcream"))
                {
                    _currentSequence.AddTask(new WhipCreamerTask(requiredFillable.Value, _currentSequence));
                    continue;
                }
                if (requiredFillable.Key.identifierName.Contains("ice"))
                {
                    _currentSequence.AddTask(new IceTask(requiredFillable.Value, _currentSequence));
                    continue;
                }
                if (requiredFillable.Key.identifierName.Contains("frappe"))
                {
                    // Blender and shaker tasks get a fixed 20f, whatever the amount.
                    _currentSequence.AddTask(new BlenderTask(20f, _currentSequence));
                    continue;
                }
                if (requiredFillable.Key.identifierName.Contains("shakerato"))
                {
                    _currentSequence.AddTask(new ShakerTask(20f, _currentSequence));
                    continue;
                }
                if (requiredFillable.Key.identifierName.Contains("syrup") || requiredFillable.Key.identifierName.Contains("milk"))
                {
                    _currentSequence.AddTask(new UseContainer(requiredFillable.Key, requiredFillable.Value, _currentSequence));
                    continue;
                }
            }
            foreach (var item in order.itemOrders)
            {
                // Food items come after all drink tasks, one task per item.
                _currentSequence.AddTask(new ServeFoodTask(item, _currentSequence));
            }
            // The last task walks back to the PC; once it completes, the sequence finishes and
            // SequenceCompletedSuccessfully runs.
            _currentSequence.AddTask(new MoveToTask(_assignedQueue.cafePC.GetComponent<InteractableItem>(), _currentSequence));

            // Always reports success, so AcceptOrder starts every sequence built here.
            return true;
        }

        /// <summary>
        /// Pauses the execution of a task sequence.
        /// </summary>
        private void PauseTask(IAISubTask task, Error error)
        {
            // Pausing only shows the error text and image; the waiting is done by the caller's
            // delay.
            baristaController.PromptText(error.ErrorText, error.ErrorImage);
        }

        /// <summary>
        /// Pauses the execution of a task sequence.
        /// </summary>
        private void PauseTask(IAITask task, Error error)
        {
            baristaController.PromptText(error.ErrorText, error.ErrorImage);
        }

        private void FindTaskPosition(IAITask task)
        {
        }

        private void MoveToTaskPosition(IAITask task)
        {
        }

        /// <summary>
        /// Moves to the specified position.
        /// </summary>
        private void MoveToPos(MovementData movementData)
        {
            baristaController.MoveTo(movementData);
        }

        private void NextTask()
        {
        }

        private void SendNotif()
        {
        }
    }
}
