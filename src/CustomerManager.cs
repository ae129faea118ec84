/*
 * Runs the café's customer flow. Update spawns customers on a cooldown, but only while working
 * hours, a popularity-based capacity and several flags allow it. Each new customer gets a random
 * order and joins the shortest open line among three: the player's line and two barista lines. The
 * front customer of the player line sets the order shown in the order list, and SetDeliveredOrder
 * checks the tray against it. The trigger button then calls CompleteOrder to grade the delivery
 * and raise events. Saved lines are rebuilt by InitializeSavedCustomerQue and
 * InitializeBaristaQueue, and ClearCustomerQueue empties all lines for the reason it is given.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.Localization;
using UnityEngine.Localization.Settings;

public class CustomerManager : MonoBehaviour
{
    /// <summary>
    /// Reasons passed on to BaristaQueue.ClearQueue and Customer.LeaveShop. Only Immediately makes
    /// ClearCustomerQueue also destroy leaving customers, free chairs and close the order UI.
    /// </summary>
    public enum QueueClearType
    {
        CafeClosed,
        PoliceAmbush,
        CustomerLeave,
        Immediately,
        UponDelivery
    }
    
    /// <summary>
    /// Update checks this after the cooldown; false stops automatic spawning, while the editor
    /// hotkey and SpawnTestCustomer still spawn.
    /// </summary>
    public bool spawnActive = true;

    /// <summary>
    /// Base gap in seconds between automatic spawns. Update subtracts twice the popularity level,
    /// so level 5 gives 45 - 10 = 35 seconds.
    /// </summary>
    private float minSpawnInterval = 45f;

    [Header("Dependency")]
    public OrderListController orderListController;

    /// <summary>
    /// Update recomputes this each time it passes the spawn gates, so a value set in the Inspector
    /// only lasts until then.
    /// </summary>
    public int maxCustomerCapacity = 1;

    /// <summary>
    /// Customers who have left a line but still exist in the scene. Update drops entries whose
    /// objects are destroyed, and ClearCustomerQueue walks the list and then empties it.
    /// </summary>
    public List<Customer> leavingCustomers = new();

    [Header("Possible Interactions")]
    public List<TargetPositions> chairs = new();

    public List<Table> tables = new();

    /// <summary>
    /// Set by the first Initialize call only, so later managers leave the first reference in place.
    /// </summary>
    public static CustomerManager instance;
    /// <summary>
    /// Reset to 25 in Initialize; nothing here reads it.
    /// </summary>
    public float customerSmokerRate = 25f;
    /// <summary>
    /// Filled in Initialize from the "Customer" and "Customer2" café skills, skipping any that are
    /// missing. Update adds the value of each unlocked one to the capacity.
    /// </summary>
    private List<Skill> customerBoostSkills = new();

    /// <summary>
    /// Raised at the end of CompleteOrder, after the player's delivery has been graded.
    /// </summary>
    public event System.Action OnOrderDelivered;
    public void SetSpawnStatus(bool status)
    {
        spawnActive = status;
    }

    /// <summary>
    /// Index 0 is the player line, 1 and 2 are the barista lines, and any other index gives null.
    /// </summary>
    public BaristaQueue GetQueue(int index)
    {
        switch (index)
        {
            case 0:
                return _playerQueue;
            case 1:
                return _baristaQueueOne;
            case 2:
                return _baristaQueueTwo;
            default:
                return null;
        }
    }

    /// <summary>
    /// A barista is found by comparing its StaffData with the barista assigned to each barista
    /// line; the first match is unassigned and its object destroyed. If neither line matches,
    /// nothing happens. Other staff types are handed to the staff manager.
    /// </summary>
    public void DismissStaff(StaffAI.StaffData staffData)
    {
        if (staffData.StaffType == StaffAI.StaffType.Barista)
        {
            if (_baristaQueueOne.assignedBarista &&
                staffData == _baristaQueueOne.assignedBarista.staffData)
            {
                StaffAI.StaffAIController barista = _baristaQueueOne.assignedBarista;
                _baristaQueueOne.RemoveAssignedBarista();
                Destroy(barista.gameObject);
            }
            else if (_baristaQueueTwo.assignedBarista &&
                     staffData == _baristaQueueTwo.assignedBarista.staffData)
            {
                StaffAI.StaffAIController barista = _baristaQueueTwo.assignedBarista;
                _baristaQueueTwo.RemoveAssignedBarista();
                Destroy(barista.gameObject);
            }
        }
        else
        {
            MainSystemController.MainController.StaffManager.DismissStaff(staffData);
        }
    }
    /// <summary>
    /// While the flag is set, Update counts _cooldown down by frame time and skips every spawn
    /// check until it reaches zero. SpawnRandomCustomer calls this after each spawn.
    /// </summary>
    public void SetCooldown(float cooldown)
    {
        _spawnInCD = true;
        _cooldown = cooldown;
    }

    public bool HasActivePlayerOrder()
    {
        return _playerQueue.ActiveOrder != null;
    }

    /// <summary>
    /// Stores the café reference that SetDeliveredOrder uses to read containers, collects the boost
    /// skills and hooks the trigger button, so it is expected before deliveries are handled.
    /// </summary>
    public void Initialize(CafeController cafecontroller)
    {
        // Ensure that the instance reference is set only once
        if (!instance)
        {
            instance = this;
        }
        
        customerSmokerRate = 25f;

        // Store the reference to the CafeController
        _cafeController = cafecontroller;
        Skill customerBoost1 = MainSystemController.MainController.cafeSkillsController.GetCafeSkill("Customer");
        if (customerBoost1)
        {
            customerBoostSkills.Add(customerBoost1);
        }

        Skill customerBoost2 = MainSystemController.MainController.cafeSkillsController.GetCafeSkill("Customer2");
        if (customerBoost2)
        {
            customerBoostSkills.Add(customerBoost2);
        }
        
        // The player line starts open so spawns have a line to join.
        _playerQueue.SetQueueStatus(true);

        // OnDisable removes this handler again.
        triggerButton.onButtonClicked += CompleteOrder;

        MainSystemController.MainController.environmentUpgradeSystem.UpgradeTriggered += CafeUpgraded;
        
        // Runs once now so the checkout sign matches the current upgrade state before any upgrade
        // event fires.
        CafeUpgraded();
    }
    /// <summary>
    /// With at least one unlocked café stage, the player line's checkout sign gets
    /// DisableSign(true); otherwise it gets DisableSign(false).
    /// </summary>
    public void CafeUpgraded()
    {
        if (MainSystemController.MainController.environmentUpgradeSystem.GetUnlockedCafeStageCount() >= 1)
        {
            _playerQueue.checkoutSign.DisableSign(true);
        }
        else
        {
            _playerQueue.checkoutSign.DisableSign(false);
        }
    }
    
    public CustomerOrder GetActiveOrder()
    {
        return _playerQueue.ActiveOrder;
    }

    /// <summary>
    /// Adds one true entry for each filled spawn position, so callers read the number of occupied
    /// spots from Count, and free spots add nothing. An index outside 0 to 2 gives a null line and
    /// throws on spawnPositions.
    /// </summary>
    public List<bool> QueueOccupation(int queueIndex)
    {
        List<bool> tempOccupants = new List<bool>();

        foreach (TargetPositions tp in GetQueueByIndex(queueIndex).spawnPositions)
        {
            if (tp.isFull)
            {
                tempOccupants.Add(true);
            }
        }

        return tempOccupants;
    }

    private void OnDisable()
    {
        triggerButton.onButtonClicked -= CompleteOrder;
    }

    /// <summary>
    /// The Table or TargetPositions component is taken from the item itself. Adding an item twice
    /// lists it twice, removing one that is not listed changes nothing, and other item types are
    /// ignored.
    /// </summary>
    public void UpdatePossibleInteractions(InteractableItem _interactableItem, bool isAdding)
    {
        if (_interactableItem._type == interactableType.table)
        {
            if (isAdding)
            {
                tables.Add(_interactableItem.GetComponent<Table>());
            }
            else
            {
                tables.Remove(_interactableItem.GetComponent<Table>());
            }
        }
        else if (_interactableItem._type == interactableType.chair)
        {
            if (isAdding)
            {
                chairs.Add(_interactableItem.GetComponent<TargetPositions>());
            }
            else
            {
                chairs.Remove(_interactableItem.GetComponent<TargetPositions>());
            }
        }
    }

    public void InitializeCustomerQueue(int queueIndex, int customerIndex, CustomerOrder customerOrder = null)
    {
    }

    /// <summary>
    /// Adds each coffee's craft time, plus 30 seconds per extra item. Two coffees of 20 and 25
    /// seconds and one snack give 75 seconds. A null order gives 0.
    /// </summary>
    private float CalculateOrderWaitTime(CustomerOrder order)
    {
        if (order == null) return 0;

        float time = 0;
        foreach (CoffeeOrder coffeeOrder in order.recipeOrders)
        {
            time += coffeeOrder.coffeeRecipe.craftTime;
        }
        
        time += order.itemOrders.Count * 30f;
        return time;
    }

    /// <summary>
    /// Same index mapping as GetQueue, used internally.
    /// </summary>
    private BaristaQueue GetQueueByIndex(int queueIndex)
    {
        switch (queueIndex)
        {
            case 0:
                return _playerQueue;
            case 1:
                return _baristaQueueOne;
            case 2:
                return _baristaQueueTwo;
            default:
                return null;
        }
    }

    /// <summary>
    /// Collects the open lines and, if none is open, forces the player line open, so the result is
    /// never null. It picks the line with the fewest customers, and ties go to the earlier index,
    /// so the player line wins ties. With counts 2, 1, 1 on three open lines, barista line one is
    /// chosen. Whether the chosen line still has room is left to AddCustomerToQueue.
    /// </summary>
    private BaristaQueue FindAvailableQueue()
    {
        List<BaristaQueue> activeQueues = new List<BaristaQueue>();

        for (int i = 0; i < 3; i++)
        {
            BaristaQueue baristaQueue = GetQueueByIndex(i);
            if (baristaQueue.GetQueueStatus()) activeQueues.Add(baristaQueue);
        }

        if (activeQueues.Count == 0)
        {
            _playerQueue.SetQueueStatus(true);
            activeQueues.Add(_playerQueue);
        }
        BaristaQueue queue = activeQueues[0];
        foreach (BaristaQueue baristaQueue in activeQueues)
        {
            if (baristaQueue.baristaQueue.Count < queue.baristaQueue.Count)
            {
                queue = baristaQueue;
            }
        }

        return queue;
    }

    /// <summary>
    /// Until the tutorial is completed, this always returns the fixed tutorial order with a wait
    /// time of 99999. Otherwise popularity decides how many coffees are drawn and whether a snack
    /// is added.
    /// </summary>
    public (CustomerOrder, float) GenerateCustomerOrder()
    {
        CustomerOrder order = new CustomerOrder();

        if (!MainSystemController.MainController.cafeController.isTutorialCompleted)
        {
            order = MainSystemController.MainController.cafeController.tutorialOrder;
            return (order, 99999);
        }

        // Random.Range with ints excludes the upper bound, so the roll is 1 to 100.
        int rndValue = Random.Range(1,101);
        int playerLevel = MainSystemController.MainController.cafeController.popularityController.PopularityLevel;
        
        int order2spawnChance = 1;

        if (playerLevel < 2)
        {
            order2spawnChance = 1;
        }
        else if (playerLevel == 2)
        {
            // At level 2, rolls 1 to 84 give one coffee and 85 to 100 give two.
            order2spawnChance = rndValue < 85 ? 1 : 2;
        }
        else
        {
            // From level 3, rolls 1 to 84 give one coffee, 85 to 94 give two and 95 to 100 give
            // three; a roll of 90 gives two.
            order2spawnChance = rndValue < 85 ? 1 : rndValue < 95 ? 2 : 3;
        }
        
        for (int i = 0; i < order2spawnChance; i++)
        {
            CoffeeRecipe recipe = MainSystemController.MainController.cafeController.GetRandomCraftableRecipe(true);
            // When no craftable recipe comes back, that slot is skipped, so an order can hold
            // fewer coffees than rolled, or none.
            if (recipe) order.AddToCoffeeList(new CoffeeOrder(recipe, recipe.GetRandomCupSize()));
        }

        // Above level 1, a random snack is added half the time, and only when one is available.
        if (playerLevel > 1)
        {
            InventoryItem snack = MainSystemController.MainController.cafeController.GetRandomSnack();
            if (snack)
            {
                if (Random.Range(0, 100) < 50) order.AddToItemList(snack);
            }
        }

        // The wait time comes only from the order's contents, using the same formula as
        // CalculateOrderTimeExpire.
        float orderWaitTime = CalculateOrderWaitTime(order);

        return (order, orderWaitTime);
    }

    /// <summary>
    /// Spawns customerCount customers at the line's spawn positions in order, so the count must not
    /// exceed that array's length. The first customer gets the saved order and a 500-second timer;
    /// the others get fresh random orders and waits.
    /// </summary>
    public void InitializeSavedCustomerQue(int queueIndex, int customerCount = 0, CustomerOrder customerOrder = null)
    {
        BaristaQueue queue = GetQueueByIndex(queueIndex);

        TargetPositions[] targets = queue.spawnPositions;

        for (int i = 0; i < customerCount; i++)
        {
            if (i == 0)
            {
                Customer customer = Instantiate(customerPrefab[Random.Range(0, customerPrefab.Length)],
                        targets[0].transform.position, Quaternion.identity)
                    .GetComponent<Customer>();

                customer.InitializeCustomer();
                customer.SetData(customerOrder, 500f, queue);
                customer.orderInitializeLeftTimer = 500f;
                customer.isGotInitializeOrder = true;

                queue.AddCustomerToQueue(customer);

            }
            else
            {
                Customer customer = Instantiate(customerPrefab[Random.Range(0, customerPrefab.Length)],
                        targets[i].transform.position, Quaternion.identity)
                    .GetComponent<Customer>();

                customer.InitializeCustomer();
                (CustomerOrder, float) orderTuple = GenerateCustomerOrder();
                customer.SetData(orderTuple.Item1, orderTuple.Item2, queue);
                customer.isGotInitializeOrder = true;

                queue.AddCustomerToQueue(customer);
                MoveCustomers();
            }
        }
        
        // The instant flag makes CalculateActiveOrder show the front player-line customer's order
        // if it differs from the current one.
        CalculateActiveOrder(true);
    }

    /// <summary>
    /// Returns without changes for an unknown index or when no barista was saved. Otherwise it
    /// opens the line, rebuilds the barista's StaffData from the save and spawns the barista at the
    /// front of the line's PC before recreating the saved customers.
    /// </summary>
    public void InitializeBaristaQueue(BaristaSimulator.Save.BaristaQueue queueData)
    {
        BaristaQueue queue = GetQueueByIndex(queueData.QueueIndex);

        if (queue == null) return;

        if (queueData.AssignedBarista == null) return;
        queue.SetQueueStatus(true);
        
        BaristaSimulator.Save.BaristaData baristaData = queueData.AssignedBarista.Value;

        StaffAI.StaffData staff = new StaffAI.StaffData(
            baristaData.StaffName,
            MainSystemController.MainController.StaffManager.GetStaffPropertySetByIndex(baristaData.PropertySetId),
            (StaffAI.StaffType)baristaData.StaffType,
            baristaData.Gender,
            baristaData.Level, 
            baristaData.Experience,
            baristaData.CharacterId
        );
        
        MainSystemController.MainController.StaffManager.SpawnStaff(staff, queue, queue.cafePC.GetComponent<InteractableItem>().itemFront);

        for (int i = 0; i < queueData.CustomersInQueue; i++)
        {
            Customer customer = Instantiate(customerPrefab[Random.Range(0, customerPrefab.Length)],
                    queue.spawnPositions[i].transform.position, Quaternion.identity)
                .GetComponent<Customer>();

            customer.InitializeCustomer();

            // The front customer's order is rebuilt from saved recipe keys, cup sizes and item
            // ids, so FirstCustomerOrder is expected whenever CustomersInQueue is above zero. The
            // other customers get new random orders.
            if (i == 0)
            {
                BaristaSimulator.Save.CustomerData orderData = queueData.FirstCustomerOrder.Value;
                List<CoffeeOrder> coffeeOrders = new List<CoffeeOrder>();
                List<InventoryItem> items = new List<InventoryItem>();

                for (int j = 0; j < orderData.OrderRecipesLength; j++)
                {
                    BaristaSimulator.Save.CoffeeRecipeData? order = orderData.OrderRecipes(j);
                    coffeeOrders.Add(new CoffeeOrder(MainSystemController.MainController.cafeController.GetRecipeByKey(order.Value.RecipeIdn), (CupSize)order.Value.CupSize));
                }

                for (int j = 0; j < orderData.OrderItemsLength; j++)
                {
                    BaristaSimulator.Save.ItemSet? order = orderData.OrderItems(j);
                    items.Add(MainSystemController.MainController.saveSystem.GetInventoryItemByIdn(order.Value.ItemIdn));
                }
                
                CustomerOrder order1 = new CustomerOrder(coffeeOrders, items);
                Debug.Log("Customer Order INITIALIZED " + order1.recipeOrders.Count);
                customer.SetData(order1, 500f, queue);
            }
            else
            {
                (CustomerOrder, float) orderTuple = GenerateCustomerOrder();
                customer.SetData(orderTuple.Item1, orderTuple.Item2, queue);
            }

            // Every restored customer, the front one included, gets a 500-second order timer and
            // is marked as already holding its order.
            customer.orderInitializeLeftTimer = 500f;
            customer.isGotInitializeOrder = true;

            queue.AddCustomerToQueue(customer);
            MoveCustomers();
        }
    }

    private void Update()
    {
        // Editor-only hotkey: pressing 0 spawns a customer at once, ignoring the gates and any
        // running cooldown, then starts the base cooldown.
        if (Application.isEditor)
        {
            var keyboard = InputSystem.GetDevice<Keyboard>();
            if (keyboard is { digit0Key: { wasPressedThisFrame: true } })
            {
                SpawnRandomCustomer(minSpawnInterval);
            }
        }

        // While cooling down, Update returns here, so nothing below runs, including the cleanup of
        // leavingCustomers.
        if (_spawnInCD)
        {
            _cooldown -= Time.deltaTime;

            if (_cooldown <= 0f)
            {
                _spawnInCD = false;
                _cooldown = 0f;
            }

            return;
        }

        // If any of these gates fails, Update returns before the capacity check and before the
        // cleanup.
        if (!spawnActive) return;
        if (!MainSystemController.MainController.cafeController.isInCafeWorkingHours().Item1) return;
        if (!customerSpawnAllowed) return;
        if (!MainSystemController.MainController.cafeController.cafeAvailability) return;
        
        int bonusValue = 0;
        
        // Each unlocked boost's value is truncated to int before it is added.
        foreach (Skill customerBoost in customerBoostSkills)
        {
            if (customerBoost.isUnlocked) 
                bonusValue += (int)customerBoost.value;
        }

        // Capacity is floor(popularity * 1.3 + unlocked parking stages) plus the boost. For example,
        // level 3 with one parking stage and no boost gives floor(3.9 + 1) = 4 guests across all
        // three lines.
        maxCustomerCapacity =
            Mathf.FloorToInt(MainSystemController.MainController.cafeController.popularityController.PopularityLevel * 1.3f +
                             MainSystemController.MainController.environmentUpgradeSystem.GetUnlockedCarParkingStageCount()) + bonusValue;

        // All three lines are counted, whether open or closed.
        int cafeQueue = 0;
        
        cafeQueue += _playerQueue.baristaQueue.Count;
        
        cafeQueue += _baristaQueueOne.baristaQueue.Count;
        
        cafeQueue += _baristaQueueTwo.baristaQueue.Count;

        // Spawns only after 3 seconds of play, while under capacity, while some line has room, at
        // least 3 seconds after the last delivery, and outside a police ambush. The next cooldown
        // shrinks with popularity: level 4 gives 45 - 8 = 37 seconds.
        if (Time.time >= 3f && cafeQueue < maxCustomerCapacity && !isAllQueuesFull() && Time.time - lastOrderDeliveredTime >= 3f && !policeAmbushed)
        {
            SpawnRandomCustomer(minSpawnInterval - MainSystemController.MainController.cafeController.popularityController.PopularityLevel*2);

            // The int range 0 to 4 gives a one-in-five chance to also spawn a parking customer.
            if (Random.Range(0, 5) == 0)
            {
                MainSystemController.MainController.carParkingManager.SpawnCarParkingCustomer();
            }
            
            // While the tutorial is incomplete, one spawn turns customerSpawnAllowed off, so no
            // further automatic spawns happen until it is set true again.
            if (Application.isEditor)
            {
                if (!MainSystemController.MainController.cafeController.isTutorialCompleted) customerSpawnAllowed = false;
            }
            else
            {
                if (!MainSystemController.MainController.cafeController.isTutorialCompleted) customerSpawnAllowed = false;
            }
        }

        // Runs backwards so RemoveAt does not skip entries; destroyed Unity objects compare equal
        // to null here.
        for (int i = leavingCustomers.Count - 1; i > -1; i--)
        {
            if (leavingCustomers[i] == null)
            {
                leavingCustomers.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// The player line counts as full by its size alone, open or not. A barista line counts as full
    /// when it is closed or its customer count reaches its spawn positions, and the result is true
    /// only when all three are full in this sense. Example: player line full, line one closed, line
    /// two open with a free spot gives false.
    /// </summary>
    private bool isAllQueuesFull()
    {
        if (_playerQueue.baristaQueue.Count >= _playerQueue.spawnPositions.Length)
        {
            if (!_baristaQueueOne.GetQueueStatus() || _baristaQueueOne.baristaQueue.Count >= _baristaQueueOne.spawnPositions.Length)
            {
                if (_baristaQueueTwo.GetQueueStatus())
                {
                    if (_baristaQueueTwo.baristaQueue.Count >= _baristaQueueTwo.spawnPositions.Length)
                    {
                        return true;
                    }
                }
                else return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Gives the customer's position in its line's list. A null customer or one without a line
    /// gives 0, the same as the front, and a customer missing from its line's list gives -1.
    /// </summary>
    public int FindCustomerIndex(Customer c)
    {
        if (c != null)
        {
            if (c.GetQueue() != null)
            {
                return c.GetQueue().baristaQueue.IndexOf(c);
            }
        }

        return 0;
    }

    /// <summary>
    /// Loads the text asset on each call, splits it at newlines and picks one line uniformly.
    /// </summary>
    public string GetRandomCustomerName(bool isMale)
    {
        if (isMale)
        {
            var nameArray = Resources.Load<TextAsset>("CustomerNames_Male").text.Split('\n');
            return (nameArray[Random.Range(0, nameArray.Length)]);
        }
        else
        {
            var nameArray = Resources.Load<TextAsset>("CustomerNames_Female").text.Split('\n');
            return (nameArray[Random.Range(0, nameArray.Length)]);
        }
    }

    /// <summary>
    /// 0 picks a male name and any other value a female one.
    /// </summary>
    public string GetRandomCustomerName(int isMale)
    {
        if (isMale == 0)
        {
            var nameArray = Resources.Load<TextAsset>("CustomerNames_Male").text.Split('\n');
            return (nameArray[Random.Range(0, nameArray.Length)]);
        }

        var nameArray1 = Resources.Load<TextAsset>("CustomerNames_Female").text.Split('\n');
        return (nameArray1[Random.Range(0, nameArray1.Length)]);
    }

    /// <summary>
    /// tableIndex must lie within tables; null entries are skipped.
    /// </summary>
    public void DirtTable(int tableIndex, int dirtAmount)
    {
        if (tables[tableIndex] != null)
        {
            tables[tableIndex].IncreaseDirt(dirtAmount);
        }
    }

    /// <summary>
    /// Spawns at once with no following cooldown, without checking any of Update's gates.
    /// </summary>
    public void SpawnTestCustomer()
    {
        SpawnRandomCustomer(0, true);
    }

    /// <summary>
    /// Spawns at spawnPos, creates an order, joins the shortest open line, reorders all lines, then
    /// starts the cooldown given by spawnInterval.
    /// </summary>
    private void SpawnRandomCustomer(float spawnInterval, bool isInitializing = false, Transform custPos = null,
        int customerId = 0, CustomerOrder customerOrder = null, float orderLeftTime = 0,
        bool isGotInitOrder = false)
    {
        int prefabIndex = Random.Range(0, customerPrefab.Length);
        GameObject newCustomer;
        if (MainSystemController.MainController.cafeController.isTutorialCompleted)
        {
            newCustomer = Instantiate(customerPrefab[prefabIndex], spawnPos.position, Quaternion.identity);
        }
        else
        {
            // Before the tutorial is completed, prefab index 11 is always used, so customerPrefab
            // needs at least 12 entries.
            newCustomer = Instantiate(customerPrefab[11], spawnPos.position, Quaternion.identity);
        }

        newCustomer.GetComponent<Customer>().InitializeCustomer();
        
        (CustomerOrder, float) orderTuple = GenerateCustomerOrder();
        BaristaQueue customerQueue = FindAvailableQueue();
        
        newCustomer.GetComponent<Customer>().SetData(orderTuple.Item1, orderTuple.Item2, customerQueue);
        customerQueue.AddCustomerToQueue(newCustomer.GetComponent<Customer>());
        MoveCustomers();
        
        SetCooldown(spawnInterval);
    }

    /// <summary>
    /// Parked-car customers get an order and a place in line as other guests do. They are linked
    /// back to their car through parkedCar.
    /// </summary>
    public void SpawnParkedCarCustomer(Customer parkedCar)
    {
        int prefabIndex = Random.Range(0, customerPrefab.Length);
        GameObject newCustomer = Instantiate(customerPrefab[prefabIndex],
            parkedCar.parkedCarCustomerSpawnPoint.transform.position, Quaternion.identity);
        newCustomer.GetComponent<Customer>().InitializeCustomer();
        (CustomerOrder, float) orderTuple = GenerateCustomerOrder();
        BaristaQueue customerQueue = FindAvailableQueue();
        newCustomer.GetComponent<Customer>().SetData(orderTuple.Item1, orderTuple.Item2, customerQueue);
        newCustomer.GetComponent<Customer>().parkedCar = parkedCar;
        // A driver who finds the lines full goes back to the car, which drives off and frees its spot.
        if (!customerQueue.AddCustomerToQueue(newCustomer.GetComponent<Customer>()))
        {
            newCustomer.GetComponent<Customer>().LeaveShop(QueueClearType.CustomerLeave);
        }
        // Lines are reordered even when the driver has just left, so the remaining customers close
        // up.
        MoveCustomers();
    }

    /// <summary>
    /// Reads the line before detaching the customer, because that line is needed afterwards to free
    /// spawn slot targetPosId. A targetPosId of -1, or no line, leaves slots untouched. A
    /// destroyTimer of -1 keeps the object; any other value destroys it after that many seconds.
    /// </summary>
    public void ClearCustomerData(Customer c, int targetPosId, int destroyTimer = -1, bool isAddingLeavingList = true)
    {
        BaristaQueue queue = c.GetQueue();
        if (queue != null) queue.RemoveCustomerFromQueue(c);
        c.BaristaQueue = null;

        if (isAddingLeavingList) leavingCustomers.Add(c);

        if (targetPosId != -1 && queue != null)
        {
            queue.spawnPositions[targetPosId].isFull = false;
        }

        c.orderCanvas.gameObject.SetActive(false);

        if (destroyTimer != -1)
        {
            DestroyCustomer(c, destroyTimer);
        }
    }

    public void DestroyCustomer(Customer c, float time)
    {
        Destroy(c.gameObject, time);
    }

    /// <summary>
    /// Works on the player line only, and expects it to be non-empty because baristaQueue[0] is
    /// read first. With two or more customers, the given customer and the holder of the first slot
    /// trade slots and targets, and the former front customer's delivery timer is stopped.
    /// </summary>
    public void SwitchCustomerLineUp(Customer customer)
    {
        BaristaQueue queue = GetQueueByIndex(0);

        if (queue.baristaQueue[0] != null && customer != null)
        {
            if (queue.baristaQueue.Count >= 2)
            {
                Customer firstQueueCustomer = queue.spawnPositions[0].AssignedCustomer;
                firstQueueCustomer.ForceStopDeliverTimeExpire();
                int secondQueueCustomerIndex = FindCustomerIndex(customer);
                queue.spawnPositions[0].AssignedCustomer = customer;
                queue.spawnPositions[secondQueueCustomerIndex].AssignedCustomer = firstQueueCustomer;
                firstQueueCustomer.TargetPosition = queue.spawnPositions[secondQueueCustomerIndex];
                customer.TargetPosition = queue.spawnPositions[0];
            }
        }

        // Reordering moves both customers to their swapped targets before the active order is
        // checked again.
        queue.ReOrderCustomers();
        
        CalculateActiveOrder();
    }

    /// <summary>
    /// The player line is always reordered, the barista lines only while open.
    /// </summary>
    public void MoveCustomers()
    {
        _playerQueue.ReOrderCustomers();
        if (_baristaQueueOne.GetQueueStatus()) _baristaQueueOne.ReOrderCustomers();
        if (_baristaQueueTwo.GetQueueStatus()) _baristaQueueTwo.ReOrderCustomers();
        CalculateActiveOrder();
    }

    /// <summary>
    /// Does something only when isInstantSpawn is true. In that case, if the player line's front
    /// customer holds an order other than requiredOrders, the order UI is closed and that customer
    /// becomes the active one. Without the flag it returns without changes.
    /// </summary>
    public void CalculateActiveOrder(bool isInstantSpawn = false)
    {
        if (isInstantSpawn)
        {
            if (_playerQueue.baristaQueue.Count > 0)
            {
                Customer firstCustomer = _playerQueue.GetCustomerByQueueIndex(0);
                
                if (requiredOrders != firstCustomer.CustomerOrder)
                {
                    DisableDeliveredOrderUI();
                    SetActivePlayerOrder(firstCustomer);
                }
            }
        }
    }

    public void CalculateOrderTimeExpire(Customer c)
    {
        c.currentOrderExpireTime = CalculateOrderWaitTime(c.CustomerOrder);
    }

    /// <summary>
    /// &amp;&amp; binds tighter than ||, so this returns when the player line has a front customer
    /// whose order differs from the given one, or when the line is closed. With an open, empty line
    /// it carries on.
    /// </summary>
    public void SetActivePlayerOrder(Customer activeCustomer)
    {
        if (_playerQueue.GetCustomerByQueueIndex(0) && activeCustomer.CustomerOrder != _playerQueue.GetCustomerByQueueIndex(0).CustomerOrder || !_playerQueue.GetQueueStatus())
            return;
        
        CustomEventSystem.TriggerCustomEvent("customer_ordered");

        orderListController.ResetOrderUIItems();
        
        orderListController.SetOrder(activeCustomer.CustomerOrder, activeCustomer.customerName);
        
        activeCustomer.orderCanvas.gameObject.SetActive(true);
        
        activeCustomer.orderCanvas.gameObject.GetComponent<CustomerHeadCanvas>().UpdateCanvas(activeCustomer.damageHandler._charType, "Order");
        
        activeCustomer.PlayOrderSound();
        
        _playerQueue.AssignActiveCustomerOrder(activeCustomer);

        // CompleteOrder compares the tray against this order.
        requiredOrders = activeCustomer.CustomerOrder;
    }

    /// <summary>
    /// Clears the order list UI and then marks the ordered coffees and items found on the tray as
    /// done. A null tray returns after the reset, leaving the stored delivered order unchanged.
    /// </summary>
    public void SetDeliveredOrder(DeliveredOrder deliveredOrder)
    {
        orderListController.ResetOrderUIItems();

        CustomerOrder requiredOrder = _playerQueue.ActiveOrder;
        
        if (deliveredOrder == null)
        {
            return;
        }
        
        // Kept even while no order is active (a load refills the tray), so the bell can serve it later.
        this.deliveredOrder = deliveredOrder;

        if (requiredOrder == null)
        {
            return;
        }

        //process how many recipes are delivered correctly
        List<CoffeeRecipe> coffeeRecipes = new List<CoffeeRecipe>();

        // Works on a copy so that removing matched containers leaves the tray's own list
        // untouched.
        List<Container> containers = new List<Container>(deliveredOrder.CoffeeContainer);
        
        // Runs backwards because matched containers are removed during the loop. A container must
        // match both the recipe and the cup size, and the break stops it from matching more than
        // one ordered coffee.
        for (int i = containers.Count - 1; i >= 0; i--)
        {
            (CoffeeRecipe, float) recipeOrder = _cafeController.CalculateContainerRecipe(containers[i]);

            if (requiredOrder != null)
            {
                foreach (CoffeeOrder order in requiredOrder.GetRecipeOrders())
                {
                    if (order.coffeeRecipe == recipeOrder.Item1 && order.cupSize == containers[i].cupSize)
                    {
                        coffeeRecipes.Add(recipeOrder.Item1);
                        orderListController.CompleteOrderObject(order.coffeeRecipe, order.cupSize);
                        containers.Remove(containers[i]);
                        break;
                    }
                }
            }
        }

        // Items are checked only for being in the order; the delivered amount is passed to the
        // list UI as it is.
        List<InventoryItem> itemOrders = requiredOrder.GetItemOrders();

        foreach (itemSet order in deliveredOrder.ItemList)
        {
            if (itemOrders.Contains(order.Item))
            {
                orderListController.CompleteOrderObject(order.Item, order.amount);
            }
        }
    }

    /// <summary>
    /// Reloads the stored delivered order from the tray and hides the order list; requiredOrders is
    /// left as it was.
    /// </summary>
    public void DisableDeliveredOrderUI()
    {   
        deliveredOrder = orderTray.GetDeliveredOrder();
        
        orderListController.ToggleOrderList(false);
    }

    /// <summary>
    /// Barista-line deliveries are always graded happy, credited with the order's coffee count; the
    /// line must have a front customer.
    /// </summary>
    public void CompleteBaristaOrder(BaristaQueue orderQueue)
    {
        orderQueue.GetCustomerByQueueIndex(0).OrderDelivered(Satisfaction.happy, 
            orderQueue.GetCustomerByQueueIndex(0).CustomerOrder.recipeOrders.Count);
    }
    
    /// <summary>
    /// Runs when the trigger button is clicked. CompareOrders gives a match flag, a score and a
    /// recipe list. During the tutorial, any null in that list makes the click do nothing.
    /// </summary>
    private void CompleteOrder()
    {
        // checking if required extra recipe means incomplete tutorial scenario
        (bool, float, List<CoffeeRecipe>) comparison = requiredOrders.CompareOrders(deliveredOrder);
        
        bool containsNull = false;
        
        foreach (CoffeeRecipe item in comparison.Item3)
        {
            if (item == null)
            {
                containsNull = true;
                break;
            }
        }
        
        if (!MainSystemController.MainController.cafeController.isTutorialCompleted && containsNull)
        {
            return;
        }
        
        // On a match with a tray: scores above 90, 70 and 40 give excellent, happy and natural and
        // fire the sale achievements. Above 25 gives natural without them, and anything lower
        // gives bad with the extra true flag. A score of 80 gives happy plus item_sold and
        // positive_order_deliver.
        if (deliveredOrder != null && comparison.Item1)
        {
            if (comparison.Item2 > 90f)
            {
                _playerQueue.baristaQueue[0].OrderDelivered(Satisfaction.excellent, 
                    deliveredOrder.CoffeeContainer.Count);
                CustomEventSystem.TriggerAchivementEvent("item_sold", 1);
                CustomEventSystem.TriggerAchivementEvent("positive_order_deliver", 1);
            }
            else if (comparison.Item2 > 70f)
            {
                _playerQueue.baristaQueue[0].OrderDelivered(Satisfaction.happy, 
                    deliveredOrder.CoffeeContainer.Count);
                CustomEventSystem.TriggerAchivementEvent("item_sold", 1);
                CustomEventSystem.TriggerAchivementEvent("positive_order_deliver", 1);
            }
            else if (comparison.Item2 > 40f)
            {
                _playerQueue.baristaQueue[0].OrderDelivered(Satisfaction.natural, 
                    deliveredOrder.CoffeeContainer.Count);
                CustomEventSystem.TriggerAchivementEvent("item_sold", 1);
                CustomEventSystem.TriggerAchivementEvent("positive_order_deliver", 1);
            }
            else if (comparison.Item2 > 25f)
            {
                float delayReduction = 25f;

                if (MainSystemController.MainController.cafeSkillsController.cafeSkills[15].isUnlocked)
                {
                    delayReduction += delayReduction -
                                   (delayReduction * MainSystemController.MainController.cafeSkillsController.cafeSkills[15].GetSkillValue());
                }   
                
                if (MainSystemController.MainController.cafeSkillsController.cafeSkills[14].isUnlocked)
                {
                    delayReduction += delayReduction -
                                   (delayReduction * MainSystemController.MainController.cafeSkillsController.cafeSkills[14].GetSkillValue());
                }
                
                
                _playerQueue.baristaQueue[0].OrderDelivered(Satisfaction.natural, 
                    deliveredOrder.CoffeeContainer.Count);
            }
            else
            {
                _playerQueue.baristaQueue[0].OrderDelivered(Satisfaction.bad, 
                    deliveredOrder.CoffeeContainer.Count, true);
            }

            // Each non-null recipe fires a hot or cold serve event and a per-recipe delivered
            // event.
            List<CoffeeRecipe> recipes = comparison.Item3;
            
            foreach (CoffeeRecipe item in recipes)
            {
                if (item != null)
                {
                    CustomEventSystem.TriggerAchivementEvent(item.isIcedCoffee ? "cold_drink_serve" : "hot_drink_serve", 1);
                    CustomEventSystem.TriggerAchivementEvent(item.recipeKey + "_delivered", 1);
                }
            }
        }
        else
        {
            // Without a match, scores above 70 still give happy and above 40 give natural, but no
            // achievements fire; anything lower gives veryBad.
            if (comparison.Item2 > 70f)
            {
                _playerQueue.baristaQueue[0].OrderDelivered(Satisfaction.happy, 
                    deliveredOrder.CoffeeContainer.Count);
            }
            else if (comparison.Item2 > 40f)
            {
                _playerQueue.baristaQueue[0].OrderDelivered(Satisfaction.natural, 
                    deliveredOrder.CoffeeContainer.Count);
            }
            else
            {
                _playerQueue.baristaQueue[0].OrderDelivered(Satisfaction.veryBad, 
                    deliveredOrder.CoffeeContainer.Count, true);
            }
        }

        // Events fire first, and the UI is closed afterwards, which reloads deliveredOrder from
        // the tray for the next order.
        CustomEventSystem.TriggerCustomEvent("order_delivered");
        
        OnOrderDelivered?.Invoke();

        DisableDeliveredOrderUI();
    }
    
    /// <summary>
    /// Checks all three lines, open or closed.
    /// </summary>
    public bool HasCustomerInCafe()
    {
        return (_playerQueue.HasCustomerInQueue() ||
                _baristaQueueOne.HasCustomerInQueue() ||
                _baristaQueueTwo.HasCustomerInQueue());
    }
    
    /// <summary>
    /// For Immediately, everyone already leaving is destroyed, every chair is freed and the order
    /// UI is closed before the lines are cleared. Every line is then cleared with the given reason.
    /// </summary>
    public void ClearCustomerQueue(QueueClearType clearType)
    {
        if (clearType == QueueClearType.Immediately)
        {
            for (int i = 0; i < leavingCustomers.Count; i++)
            {
                if (leavingCustomers[i] != null)
                {
                    Destroy(leavingCustomers[i].gameObject);
                }
            }
            
            leavingCustomers.Clear();
            
            for (int i = 0; i < chairs.Count; i++)
            {
                chairs[i].isFull = false;
            }
            
            // clear the active order in UI
            DisableDeliveredOrderUI();
        }
        
        _playerQueue.ClearQueue(clearType);
        _baristaQueueOne.ClearQueue(clearType);
        _baristaQueueTwo.ClearQueue(clearType);

        // Each customer still listed at this point runs and leaves its chair, and then the list is
        // emptied.
        for (int i = 0; i < leavingCustomers.Count; i++)
        {
            if (leavingCustomers[i] != null)
            {
                leavingCustomers[i]._CustomerAnimationController.StartRunAnimation();
                leavingCustomers[i].LeaveImmediatelyChair();
            }
        }

        CalculateActiveOrder();
        leavingCustomers.Clear();
    }

    /// <summary>
    /// Flips the player line and returns its new state.
    /// </summary>
    public bool SetPlayerQueueStatus()
    {
        _playerQueue.SetQueueStatus(!_playerQueue.GetQueueStatus());
        return _playerQueue.GetQueueStatus();
    }

    /// <summary>
    /// Sums the crowd of the open lines and sorts them from least to most crowded. Each line with a
    /// crowd above 1 hands over the customers above the integer average. Crowds 5, 1 and 0 give 6 /
    /// 3 = 2. With no open line the loop never runs, so the division by zero is never reached.
    /// </summary>
    public void RecalculateQueueCrowd()
    {
        List<BaristaQueue> queues = new List<BaristaQueue>();
        int totalCrowd = 0;
        for (int i = 0; i < 3; i++)
        {
            BaristaQueue queue = GetQueue(i);
            if (queue.GetQueueStatus())
            {
                queues.Add(queue);
                totalCrowd += queue.GetQueueCrowd();
            }
        }
        
        // Find the average and move customers if this queue is bigger than average
        queues.Sort((x, y) => x.GetQueueCrowd().CompareTo(y.GetQueueCrowd()));
        
        for (int i = 0; i < queues.Count; i++)
        {
            if (queues[i].GetQueueCrowd() > 1)
            {
                List<Customer> customersToMove = queues[i].GetCustomersToMove(totalCrowd / queues.Count);
                
                MoveCustomersToNewQueue(customersToMove);
            }
        }
    }

    /// <summary>
    /// Each customer leaves its current line and joins the shortest open line, looked up again for
    /// each customer. MoveCustomers then reorders everything and checks the active order.
    /// </summary>
    public void MoveCustomersToNewQueue(List<Customer> customers)
    {
        foreach (Customer customer in customers)
        {
            BaristaQueue closestQueue = FindAvailableQueue();

            if (closestQueue != null)
            {
                //previous queue
                if (customer.BaristaQueue != null)
                {
                    customer.BaristaQueue.RemoveCustomerFromQueue(customer);
                }

                closestQueue.AddCustomerToQueue(customer);
                customer.BaristaQueue = closestQueue;
                closestQueue.ReOrderCustomers();
            }
            else
            {
                customer.LeaveShop(QueueClearType.CustomerLeave, true);
            }
        }

        MoveCustomers();
    }

    public void TogglePlayerQueue()
    {
        // The player line can only be toggled while at least one barista line is open; otherwise a
        // sound and two toasts are shown.
        if (!_baristaQueueOne.GetQueueStatus() && !_baristaQueueTwo.GetQueueStatus())
        {
            MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("DisplacementSound", 1f);
            ToastMessageSystem.SendInfoWithTranslation("UI Text", "NeedHireBarista", 3f, true, true, false, true, "!!! ");
            var nameOp = LocalizationSettings.StringDatabase.GetLocalizedStringAsync("UI Text", "ThisActionNotAvailableRightNow");
            // The localized text may not be ready yet, so the toast is sent at once or when the
            // lookup completes.
            if (nameOp.IsDone)
                ToastMessageSystem.sendToastMessage(nameOp.Result, 2, true);
            else
            {
                nameOp.Completed += o =>
                {
                    ToastMessageSystem.sendToastMessage(nameOp.Result, 2, true);
                };
            }

            return;
        }


        // Closing the open player line first hides its order UI; the rebalance afterwards spreads
        // the crowd over the lines that are now open.
        if (_playerQueue.GetQueueStatus())
        {
            DisableDeliveredOrderUI();
        }

        _playerQueue.ToggleQueueStatus();
        RecalculateQueueCrowd();
    }
    
    /// <summary>
    /// Seconds left before spawning resumes; used only while _spawnInCD is true.
    /// </summary>
    private float _cooldown;
    private CafeController _cafeController;
    private bool _spawnInCD;
    /// <summary>
    /// Order of the player line's active customer, as set by SetActivePlayerOrder; CompleteOrder
    /// grades against it.
    /// </summary>
    private CustomerOrder requiredOrders;
    /// <summary>
    /// Set by SetDeliveredOrder, or reloaded from the tray in DisableDeliveredOrderUI.
    /// </summary>
    private DeliveredOrder deliveredOrder;
    /// <summary>
    /// Index 0, and the only line whose orders are filled through the tray and the trigger button.
    /// </summary>
    [SerializeField] private BaristaQueue _playerQueue;
    [SerializeField] private BaristaQueue _baristaQueueOne;
    [SerializeField] private BaristaQueue _baristaQueueTwo;

    public OrderTray orderTray;
    
    /// <summary>
    /// Compared with Time.time, so automatic spawns wait 3 seconds after a delivery; nothing in
    /// this class sets it.
    /// </summary>
    public float lastOrderDeliveredTime;
    
    /// <summary>
    /// Must be true for automatic spawns; the first spawn clears it while the tutorial is
    /// incomplete.
    /// </summary>
    public bool customerSpawnAllowed;
    
    /// <summary>
    /// Blocks automatic spawns while true.
    /// </summary>
    public bool policeAmbushed;
    
    /// <summary>
    /// Spawns pick a random entry; tutorial spawns always use index 11.
    /// </summary>
    public GameObject[] customerPrefab;
    
    /// <summary>
    /// spawnPos is where random and test customers appear.
    /// </summary>
    public Transform spawnPos, exitPos;
    
    public int customerNumber_FirstFloor;
    
    public int customerNumber_SecondFloor;
    
    public int customerNumber_Roof;
    
    /// <summary>
    /// Its click runs CompleteOrder once Initialize has hooked it.
    /// </summary>
    public TriggerButton triggerButton;
}
