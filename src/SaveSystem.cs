/*
 * Writes and reads the whole cafe state as a single FlatBuffers file, and also sets up a fresh
 * game. StartNewGame and LoadGame bring the same controllers, reached through
 * MainSystemController.MainController, into a usable state in nearly the same order. StartNewGame
 * passes empty lists or starting values; LoadGame passes values read from a CafeData root.
 * SaveGame walks those controllers and packs their state into that root. Items are stored by
 * identifier string and resolved on load against inventoryItems, and slotted objects are stored by
 * item id with -1 for an empty slot.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using BaristaSimulator.Save;
using Google.FlatBuffers;
using UnityEngine;
using StaffAI;


/// <summary>
/// A MonoBehaviour whose save, load and new-game methods are called from elsewhere. It holds the
/// item catalog and the scene references that both the new-game path and the load path need.
/// </summary>
public class SaveSystem : MonoBehaviour
{
    #region Declerations

    public bool isTestMode = false;

    /// <summary>
    /// Catalog that turns saved identifier strings back into InventoryItem objects. Lookups take
    /// the first item whose identifierName matches, and return null when none does, so an
    /// identifier missing from this list loads as a null item.
    /// </summary>
    public List<InventoryItem> inventoryItems = new List<InventoryItem>();

    private int _requestAnswerCount;
    private bool _isSaving = false;
    /// <summary>
    /// Set to Time.time, in seconds since the app started, at the end of each SaveGame that reaches
    /// the file write. It stays 0 until the first save.
    /// </summary>
    public float lastSavedTime = 0;

    #endregion

    #region Initialize

    [Header("Dependency")] public MoneyGainNotif moneyGainNotif;

    /// <summary>
    /// Cup holders placed in the scene rather than spawned. StartNewGame and LoadGame each hand
    /// every one of them the warehouse controller, after the warehouse has been initialized.
    /// </summary>
    [Header("Manuel Initialize")]
    public CupHolder[] manuelCupHolderInit;

    /// <summary>
    /// Rebuilt on every new game and load from cafe skills 20 and 21, then passed to the economy.
    /// Any value assigned in the inspector is overwritten on both paths.
    /// </summary>
    public Skill[] discountSkills;

    #endregion

    private int _slotID;


    private IEnumerator Start()
    {
        yield return new WaitForSeconds(2f);

    }


    /// <summary>
    /// Puts every controller into a fresh-game state. It passes empty lists or starting values
    /// wherever LoadGame passes saved ones, and keeps a similar order so that each dependency
    /// exists before it is handed on.
    /// </summary>
    public void StartNewGame()
    {
        // The true argument marks a new game; LoadGame passes false.
        MainSystemController.MainController.spawnManager.Initialize(true);

        // Indexes 20 and 21 require cafeSkills to hold at least 22 entries, otherwise this throws
        // before anything else is set up. The array is taken before InitializeCafeSkillSystem
        // runs.
        discountSkills = new Skill[]
        {
            MainSystemController.MainController.cafeSkillsController.cafeSkills[20],
            MainSystemController.MainController.cafeSkillsController.cafeSkills[21]
        };

        MainSystemController.MainController.cafeSkillsController.InitializeCafeSkillSystem();
        MainSystemController.MainController.characterSkillsController.InitializeCharacterSkillSystem();

        // A new cafe starts with 250 currency. LoadGame passes the saved money here instead.
        TorviRa.Economy.Initialize(250, discountSkills);
        // An empty list gives an empty warehouse. The warehouse controller is set up here so that
        // it is ready when the scene cup holders receive it further down.
        MainSystemController.MainController.warehouseController.Initialize(CargoManager.instance,
            new List<WarehouseItem>());

        // false marks a fresh start, where LoadGame passes true.
        MainSystemController.MainController.cleaningController.Initialize(false);
        MainSystemController.MainController.ventilationSystem.Initialize();
        // Reset runs before Initialize, the same order LoadGame keeps around its
        // SetAchievementData calls.
        MainSystemController.MainController.achievementController.ResetAchievements();
        MainSystemController.MainController.achievementController.Initialize();

        // Receives the achievement, quest and tutorial controllers, so those references must
        // already be assigned on the main controller when this runs.
        CustomEventSystem.Initialize(MainSystemController.MainController.achievementController,
            MainSystemController.MainController.questController,
            MainSystemController.MainController._gameUIController._TutorialController);

        MainSystemController.MainController.billController.Initialize();
        MainSystemController.MainController.cafeController.InitializeCafeController(false);
        MainSystemController.MainController._gameUIController.cafeCanvasController.Initialize(false);

        // Each scene cup holder is given the warehouse controller initialized a few steps earlier.
        foreach (CupHolder cupHolder in manuelCupHolderInit)
        {
            cupHolder.Initialize(MainSystemController.MainController.warehouseController);
        }

        CargoManager.instance.Initialize();
        // Starts with an empty inventory, where LoadGame passes the item sets read from the save.
        MainSystemController.MainController._inventoryManager.Initialize(MainSystemController.MainController,
            new List<itemSet>());
        MainSystemController.MainController.questController.Initialize(MainSystemController.MainController.spawnManager,
            MainSystemController.MainController._gameUIController._questUIController);

        MainSystemController.MainController.loanManager.Initialize();
        MainSystemController.MainController.environmentUpgradeSystem.Initialize();
        // Resets the stored dosage tutorial value to 0 on every new game.
        PlayerPrefs.SetInt("DosageTutorial_", 0);
        Debug.Log("New Game Started");
    }


    private void Update()
    {
    }


    /// <summary>
    /// Packs the whole game state into one FlatBuffers buffer and writes it to
    /// SaveFiles/&lt;fileName&gt;.bsim. FlatBuffers builds bottom-up, so every string, vector and
    /// child table is created first and only its offset is kept. The root CafeData table is opened
    /// last, once all of those offsets exist. cafeController supplies the tutorial, status, time
    /// and popularity fields; all other state is read through MainSystemController.MainController.
    /// </summary>
    public void SaveGame(string fileName, CafeController cafeController)
    {
        _isSaving = true;

        // 1024 is only the starting capacity in bytes; the builder grows its buffer as data is
        // added.
        FlatBufferBuilder builder = new FlatBufferBuilder(1024);


        #region NewSaveSystem

        // One SkillData per cafe skill, holding its identifier and its isUnlocked flag. LoadGame
        // hands each entry back to SetSkillData by that identifier.
        List<Offset<SkillData>> cafeSkillsList = new List<Offset<SkillData>>();
        foreach (Skill skill in MainSystemController.MainController.cafeSkillsController.cafeSkills)
        {
            StringOffset skillIdn = builder.CreateString(skill.skillIdentifier);
            var skillData = SkillData.CreateSkillData(builder, skillIdn, skill.isUnlocked);
            cafeSkillsList.Add(skillData);
        }

        //SaveSkills
        List<Offset<SkillData>> baristaSkillsList = new List<Offset<SkillData>>();

        // Barista skills use the same SkillData layout but are stored in a separate vector, which
        // LoadGame applies to the character skills controller.
        foreach (Skill skill in MainSystemController.MainController.characterSkillsController.characterSkills)
        {
            StringOffset skillIdn = builder.CreateString(skill.skillIdentifier);
            var skillData = SkillData.CreateSkillData(builder, skillIdn, skill.isUnlocked);
            baristaSkillsList.Add(skillData);
        }

        //Save Reviews
        int[] reviewList = MainSystemController.MainController.reviewSystem.GetReviewList();


        //SaveDirtyItems
        List<Offset<DirtItemData>> dirtItemsSaved = new List<Offset<DirtItemData>>();
        // Each dirt item keeps only its type, as an int, and its world position. Rotation is not
        // saved, and LoadGame recreates dirt with Quaternion.identity.
        foreach (var dirtItem in MainSystemController.MainController.cleaningController.GetDirtItems())
        {
            var pos = dirtItem.transform.position;

            // Vec3 is a struct, so it is written inline between Start and End. A string or vector
            // would have to be created before StartDirtItemData, because no other object can be
            // built while a table is open.
            DirtItemData.StartDirtItemData(builder);
            DirtItemData.AddType(builder, (int)dirtItem.dirtType);
            DirtItemData.AddPos(builder, Vec3.CreateVec3(builder, pos.x, pos.y, pos.z));
            dirtItemsSaved.Add(DirtItemData.EndDirtItemData(builder));
        }
        //SaveCargoQueue
        List<Offset<CargoQueueData>> queueData = new List<Offset<CargoQueueData>>();
        // Every queue entry writes both item vectors, plus its cargo type and remaining delivery
        // time. A list that is null is written as an empty vector.
        foreach (CargoQueue cargoQueue in MainSystemController.MainController.cargoManager.cargoQueue)
        {
            List<Offset<ItemSet>> inventoryCargoItemOffsets = new List<Offset<ItemSet>>();
            List<Offset<ItemSet>> warehouseCargoItemOffsets = new List<Offset<ItemSet>>();
            if (cargoQueue.GetWarehouseItems() != null)
            {
                foreach (WarehouseItem cargoItem in cargoQueue.GetWarehouseItems())
                {
                    Offset<ItemSet> item =
                        ItemSet.CreateItemSet(builder, builder.CreateString(cargoItem.item.identifierName),
                            cargoItem.Amount);
                    warehouseCargoItemOffsets.Add(item);
                }
            }


            if (cargoQueue.GetCargoItems() != null)
            {
                foreach (CargoItem cargoItem in cargoQueue.GetCargoItems())
                {
                    Offset<ItemSet> item =
                        ItemSet.CreateItemSet(builder, builder.CreateString(cargoItem.InventoryItem.identifierName),
                            cargoItem.amount);
                    inventoryCargoItemOffsets.Add(item);
                }
            }

            VectorOffset warehouseItemsVector =
                CargoQueueData.CreateWarehouseItemsVector(builder, warehouseCargoItemOffsets.ToArray());
            VectorOffset inventoryItemsVector =
                CargoQueueData.CreateInventoryItemsVector(builder, inventoryCargoItemOffsets.ToArray());

            // leftDeliverTime is floored, so 12.7 is stored as 12 and the fraction is lost. The
            // cargo type is stored as its int value.
            Offset<CargoQueueData> cargoQueueData = CargoQueueData.CreateCargoQueueData(builder,
                (int)cargoQueue.GetCargoType(), warehouseItemsVector, inventoryItemsVector,
                Mathf.FloorToInt(cargoQueue.leftDeliverTime));
            queueData.Add(cargoQueueData);
        }

        //SaveCustomer
        CustomerOrder customerOrder = MainSystemController.MainController.customerManager.GetActiveOrder();

        List<Offset<CoffeeRecipeData>> recipeDatas = new List<Offset<CoffeeRecipeData>>();
        List<Offset<ItemSet>> itemDatas = new List<Offset<ItemSet>>();

        if (customerOrder != null)
        {
            foreach (InventoryItem inventoryItem in customerOrder.itemOrders)
            {
                Offset<ItemSet> item =
                    ItemSet.CreateItemSet(builder, builder.CreateString(inventoryItem.identifierName), 1);
                itemDatas.Add(item);
            }

            foreach (CoffeeOrder coffeeOrder in customerOrder.recipeOrders)
            {
                Offset<CoffeeRecipeData> item = CoffeeRecipeData.CreateCoffeeRecipeData(builder,
                    builder.CreateString(coffeeOrder.coffeeRecipe.recipeKey), (int)coffeeOrder.cupSize);
                recipeDatas.Add(item);
            }
        }

        VectorOffset orderRecipesVector = CustomerData.CreateOrderRecipesVector(builder, recipeDatas.ToArray());
        VectorOffset orderItemsVector = CustomerData.CreateOrderItemsVector(builder, itemDatas.ToArray());
        // The occupation of queue 0 is stored as a vector, and LoadGame uses only its length, as
        // the number of waiting customers.
        VectorOffset customerQueueVector =
            CustomerData.CreateCustomerQueueVector(builder,
                MainSystemController.MainController.customerManager.QueueOccupation(0).ToArray());

        // IsSpawnInCd is always written as false here.
        CustomerData.StartCustomerData(builder);
        CustomerData.AddOrderRecipes(builder, orderRecipesVector);
        CustomerData.AddOrderItems(builder, orderItemsVector);
        CustomerData.AddIsSpawnInCd(builder, false);
        CustomerData.AddCustomerQueue(builder, customerQueueVector);
        Offset<CustomerData> customerData = CustomerData.EndCustomerData(builder);

        //Save Barista Customer Queue Data for coffee machine baristas
        Offset<BaristaSimulator.Save.BaristaQueue> baristaQueueDataOne = default;
        Offset<BaristaSimulator.Save.BaristaQueue> baristaQueueDataTwo = default;

        var baristQueueOne = MainSystemController.MainController.customerManager.GetQueue(1);
        // Queues 1 and 2 are the coffee-machine barista queues, and each is saved only when a
        // barista is assigned. Unity's bool conversion on the staff object is false both for null
        // and for a destroyed object.
        var baristaStaffAI1 = MainSystemController.MainController.customerManager.GetQueue(1).assignedBarista;
        if (baristaStaffAI1)
        {
            // The name string is created before StartBaristaData, since no string may be built
            // while a table is open.
            StringOffset staffName = builder.CreateString(baristaStaffAI1.staffData.StaffName);

            BaristaData.StartBaristaData(builder);
            BaristaData.AddGender(builder, baristaStaffAI1.staffData.gender);
            BaristaData.AddExperience(builder, baristaStaffAI1.staffData.Experience);
            BaristaData.AddLevel(builder, baristaStaffAI1.staffData.Level);
            BaristaData.AddStaffName(builder, staffName);
            BaristaData.AddPropertySetId(builder, baristaStaffAI1.staffData.StaffPropertySet.index);
            BaristaData.AddStaffType(builder, (int)baristaStaffAI1.staffData.StaffType);
            BaristaData.AddCharacterId(builder, baristaStaffAI1.staffData.characterIndex);
            Offset<BaristaData> baristaData = BaristaData.EndBaristaData(builder);

            Offset<CustomerData> customerDataBaristaQueueOne;
            customerDataBaristaQueueOne = default;

            // The first customer's order is saved only when slot 0 of this queue holds a customer.
            // Otherwise the offset stays default, and FirstCustomerOrder is left out of the file.
            if (baristQueueOne.GetCustomerByQueueIndex(0) != null)
            {
                // ActiveOrder can still be null while a customer is present; then both order
                // vectors are written empty.
                CustomerOrder order = MainSystemController.MainController.customerManager.GetQueue(1).ActiveOrder;
                List<Offset<CoffeeRecipeData>> coffeeRecipeList = new List<Offset<CoffeeRecipeData>>();
                List<Offset<ItemSet>> itemDataList = new List<Offset<ItemSet>>();

                if (order != null)
                {
                    foreach (InventoryItem inventoryItem in order.itemOrders)
                    {
                        Offset<ItemSet> item =
                            ItemSet.CreateItemSet(builder, builder.CreateString(inventoryItem.identifierName), 1);
                        itemDataList.Add(item);
                    }

                    foreach (CoffeeOrder coffeeOrder in order.recipeOrders)
                    {
                        Offset<CoffeeRecipeData> item = CoffeeRecipeData.CreateCoffeeRecipeData(builder,
                            builder.CreateString(coffeeOrder.coffeeRecipe.recipeKey), (int)coffeeOrder.cupSize);
                        coffeeRecipeList.Add(item);
                    }
                }

                VectorOffset orderRecipesVectorBaristaQueue =
                    CustomerData.CreateOrderRecipesVector(builder, coffeeRecipeList.ToArray());
                VectorOffset orderItemsVectorBaristaQueue =
                    CustomerData.CreateOrderItemsVector(builder, itemDataList.ToArray());

                // Unlike the main queue's CustomerData, this table carries only the two order
                // vectors, with no customer queue and no IsSpawnInCd value.
                CustomerData.StartCustomerData(builder);
                CustomerData.AddOrderItems(builder, orderItemsVectorBaristaQueue);
                CustomerData.AddOrderRecipes(builder, orderRecipesVectorBaristaQueue);
                customerDataBaristaQueueOne = CustomerData.EndCustomerData(builder);
            }


            BaristaSimulator.Save.BaristaQueue.StartBaristaQueue(builder);
            BaristaSimulator.Save.BaristaQueue.AddAssignedBarista(builder, baristaData);
            BaristaSimulator.Save.BaristaQueue.AddQueueIndex(builder, 1);
            // Only the number of customers waiting in this queue is stored; no order beyond the
            // first one is kept.
            BaristaSimulator.Save.BaristaQueue.AddCustomersInQueue(builder, baristQueueOne.baristaQueue.Count);
            BaristaSimulator.Save.BaristaQueue.AddFirstCustomerOrder(builder, customerDataBaristaQueueOne);
            baristaQueueDataOne = BaristaSimulator.Save.BaristaQueue.EndBaristaQueue(builder);
        }

        // Same steps as queue 1, with queue index 2 and its own offsets.
        var baristQueueTwo = MainSystemController.MainController.customerManager.GetQueue(2);
        var baristaStaffAI2 = MainSystemController.MainController.customerManager.GetQueue(2).assignedBarista;
        if (baristaStaffAI2)
        {
            StringOffset staffName = builder.CreateString(baristaStaffAI2.staffData.StaffName);

            BaristaData.StartBaristaData(builder);
            BaristaData.AddGender(builder, baristaStaffAI2.staffData.gender);
            BaristaData.AddExperience(builder, baristaStaffAI2.staffData.Experience);
            BaristaData.AddLevel(builder, baristaStaffAI2.staffData.Level);
            BaristaData.AddStaffName(builder, staffName);
            BaristaData.AddPropertySetId(builder, baristaStaffAI2.staffData.StaffPropertySet.index);
            BaristaData.AddStaffType(builder, (int)baristaStaffAI2.staffData.StaffType);
            BaristaData.AddCharacterId(builder, baristaStaffAI2.staffData.characterIndex);
            Offset<BaristaData> baristaData = BaristaData.EndBaristaData(builder);

            Offset<CustomerData> customerDataBaristaQueueTwo;
            customerDataBaristaQueueTwo = default;

            if (baristQueueTwo.GetCustomerByQueueIndex(0) != null)
            {
                CustomerOrder order = MainSystemController.MainController.customerManager.GetQueue(2).ActiveOrder;
                List<Offset<CoffeeRecipeData>> coffeeRecipeList = new List<Offset<CoffeeRecipeData>>();
                List<Offset<ItemSet>> itemDataList = new List<Offset<ItemSet>>();

                if (order != null)
                {
                    foreach (InventoryItem inventoryItem in order.itemOrders)
                    {
                        Offset<ItemSet> item =
                            ItemSet.CreateItemSet(builder, builder.CreateString(inventoryItem.identifierName), 1);
                        itemDataList.Add(item);
                    }

                    foreach (CoffeeOrder coffeeOrder in order.recipeOrders)
                    {
                        Offset<CoffeeRecipeData> item = CoffeeRecipeData.CreateCoffeeRecipeData(builder,
                            builder.CreateString(coffeeOrder.coffeeRecipe.recipeKey), (int)coffeeOrder.cupSize);
                        coffeeRecipeList.Add(item);
                    }
                }

                VectorOffset orderRecipesVectorBaristaQueueTwo =
                    CustomerData.CreateOrderRecipesVector(builder, coffeeRecipeList.ToArray());
                VectorOffset orderItemsVectorBaristaQueueTwo =
                    CustomerData.CreateOrderItemsVector(builder, itemDataList.ToArray());

                CustomerData.StartCustomerData(builder);
                CustomerData.AddOrderItems(builder, orderItemsVectorBaristaQueueTwo);
                CustomerData.AddOrderRecipes(builder, orderRecipesVectorBaristaQueueTwo);
                customerDataBaristaQueueTwo = CustomerData.EndCustomerData(builder);
            }


            BaristaSimulator.Save.BaristaQueue.StartBaristaQueue(builder);
            BaristaSimulator.Save.BaristaQueue.AddAssignedBarista(builder, baristaData);
            BaristaSimulator.Save.BaristaQueue.AddQueueIndex(builder, 2);
            BaristaSimulator.Save.BaristaQueue.AddCustomersInQueue(builder, baristQueueTwo.baristaQueue.Count);
            BaristaSimulator.Save.BaristaQueue.AddFirstCustomerOrder(builder, customerDataBaristaQueueTwo);
            baristaQueueDataTwo = BaristaSimulator.Save.BaristaQueue.EndBaristaQueue(builder);
        }

        // The cleaner is written with the same BaristaData table used for baristas. It stays
        // default, and so is absent from the file, when no cleaner controller exists.
        var cleanerAI = MainSystemController.MainController.StaffManager.cleanerAIController;

        Offset<BaristaData> cleanerData = default;
        if (cleanerAI)
        {
            StaffData staffData = cleanerAI.staffData;

            StringOffset staffName = builder.CreateString(staffData.StaffName);

            BaristaData.StartBaristaData(builder);
            BaristaData.AddGender(builder, staffData.gender);
            BaristaData.AddExperience(builder, staffData.Experience);
            BaristaData.AddLevel(builder, staffData.Level);
            BaristaData.AddStaffName(builder, staffName);
            BaristaData.AddStaffType(builder, (int)staffData.StaffType);
            BaristaData.AddPropertySetId(builder, staffData.StaffPropertySet.index);
            BaristaData.AddCharacterId(builder, staffData.characterIndex);
            cleanerData = BaristaData.EndBaristaData(builder);
        }

        // Inventory is saved as identifier and amount pairs. LoadGame resolves each identifier
        // through inventoryItems.
        List<Offset<ItemSet>> inventoryItemList = new List<Offset<ItemSet>>();
        foreach (itemSet itemList in MainSystemController.MainController._inventoryManager._inventoryList
                     .GetInventoryData())
        {
            Offset<ItemSet> item =
                ItemSet.CreateItemSet(builder, builder.CreateString(itemList.Item.identifierName), itemList.amount);
            inventoryItemList.Add(item);
        }

        VectorOffset inventoryDataVector =
            CafeData.CreateInventoryDataVector(builder, inventoryItemList.ToArray());


        List<Offset<ItemSet>> warehouseItemList = new List<Offset<ItemSet>>();
        // Warehouse stock uses the same identifier and amount layout as the inventory, but is
        // stored in its own vector.
        foreach (WarehouseItem warehouseItem in MainSystemController.MainController.warehouseController.itemList)
        {
            Offset<ItemSet> item = ItemSet.CreateItemSet(builder,
                builder.CreateString(warehouseItem.item.identifierName), warehouseItem.Amount);
            warehouseItemList.Add(item);
        }

        VectorOffset warehouseDataVector = CafeData.CreateWarehouseDataVector(builder, warehouseItemList.ToArray());


        List<Offset<AchievementData>> achievementList = new List<Offset<AchievementData>>();

        // Achievements are keyed by name and carry their status and progress. LoadGame hands these
        // fields back to SetAchievementData.
        foreach (AchievementSystem.Achievement achievement in MainSystemController.MainController
                     .achievementController.achievementList)
        {
            Offset<AchievementData> item = AchievementData.CreateAchievementData(builder,
                builder.CreateString(achievement.name),
                achievement.GetAchievementStatus(), achievement.GetAchievementProgress());
            achievementList.Add(item);
        }

        VectorOffset achievementDataVector = CafeData.CreateAchievementsVector(builder, achievementList.ToArray());


        // save bills
        List<Offset<BillData>> billList = new List<Offset<BillData>>();

        // Each bill stores its type as an int, together with its cost and days left. LoadGame
        // rebuilds it through the Bill constructor.
        foreach (Bill bill in MainSystemController.MainController.billController.bills)
        {
            Offset<BillData> item =
                BillData.CreateBillData(builder, (int)bill.type, bill.cost, bill.daysLeft);
            billList.Add(item);
        }

        VectorOffset billDataVector =
            CafeData.CreateBillsVector(builder, billList.ToArray());


        // save upgrade stages

        List<Offset<UpgradeStageData>> upgradeStageDatas = new List<Offset<UpgradeStageData>>();
        // Each upgrade stage stores its unlockID and one bool per level, in level order. For
        // example, three levels with only the first unlocked are stored as [true, false, false].
        foreach (UpgradeSystem.UpgradeStage upgradeStage in MainSystemController.MainController
                     .environmentUpgradeSystem.GetStageList())
        {
            StringOffset unlockID = builder.CreateString(upgradeStage.unlockID);

            List<bool> upgradeLocks = new List<bool>();

            foreach (UpgradeSystem.UpgradeStageLevel stageLevel in upgradeStage.upgradeLevels)
            {
                upgradeLocks.Add(stageLevel._isUnlocked);
            }

            VectorOffset lockStatuses = UpgradeStageData.CreateLockStatusesVector(builder, upgradeLocks.ToArray());

            Offset<UpgradeStageData> upgradeStageData =
                UpgradeStageData.CreateUpgradeStageData(builder, unlockID, lockStatuses);

            upgradeStageDatas.Add(upgradeStageData);
        }


        // Only cooldown state is saved for each loan. LoadGame rebuilds each Loan with zeros and
        // false for its other constructor arguments.
        List<Offset<LoanData>> loanDataList = new List<Offset<LoanData>>();

        foreach (var loan in MainSystemController.MainController.loanManager.loans)
        {
            var offsetBuffer = LoanData.CreateLoanData(builder, loan.isLoanOnCooldown, loan.loanCooldown);
            loanDataList.Add(offsetBuffer);
        }
        

        // save spawned itemSet
        List<Offset<SpawnItem>> spawnItems = new List<Offset<SpawnItem>>();
        List<Offset<MachineData>> machineDatas = new List<Offset<MachineData>>();
        // Each spawned item writes its id, prefab name, position and rotation. Optional parts are
        // attached only where they apply: container fills, a cargo box's item identifier, storage
        // slots and warehouse package contents.
        foreach (InteractableItem interactableItem in MainSystemController.MainController.spawnManager
                     .GetSpawnedItemList())
        {
            StringOffset prefabName = builder.CreateString(interactableItem.prefabName);
            Transform transform = interactableItem.transform;

            // Save Container (Refrigerators, Cupholders)
            Container itemContains = interactableItem.GetComponent<Container>();
            var inventoryItemIdn = builder.CreateString("");
            Offset<ContainerData> containerDataBuffer = default;
            if (itemContains)
            {
                // Each fill stores the item's identifier, the amount and the temperature.
                List<Offset<FillData>> fillDataList = new List<Offset<FillData>>();

                foreach (var fillItem in itemContains.fillList)
                {
                    var identifierName = builder.CreateString(fillItem.GetFillInventoryItem().identifierName);
                    var fillOffSet = FillData.CreateFillData(builder, identifierName, fillItem.GetFillAmount(),
                        fillItem.GetFillTemperature());
                    fillDataList.Add(fillOffSet);
                }

                VectorOffset fillItemVector = ContainerData.CreateFillListVector(builder, fillDataList.ToArray());
                containerDataBuffer = ContainerData.CreateContainerData(builder, fillItemVector);
            }

            // Only a cargo box that points at an item gets an identifier. The same test further
            // down decides whether the identifier is attached.
            if (interactableItem.correspodingItem && interactableItem._type == interactableType.CargoBox)
            {
                inventoryItemIdn = builder.CreateString(interactableItem.correspodingItem.identifierName);
            }

            List<Offset<ItemSet>> itemSets = new List<Offset<ItemSet>>();
            // A package reads its contents from the WarehouseCargoItem component on the same
            // object and stores them as identifier and amount pairs.
            if (interactableItem._type == interactableType.warehousePackage)
            {
                foreach (WarehouseItem warehouseveItem in interactableItem
                             .GetComponent<WarehouseCargoItem>().warehouseItem)
                {
                    StringOffset stringOffset = builder.CreateString(warehouseveItem.item.identifierName);
                    itemSets.Add(ItemSet.CreateItemSet(builder, stringOffset, warehouseveItem.Amount));
                }
            }

            var itemStorage = interactableItem.GetComponent<ItemStorage>();
            List<int> itemIDListStorage = new List<int>();
            if (itemStorage)
            {
                var indexofItems = itemStorage.GetFullList();

                // Slots are saved in order, with -1 for an empty one, so slot positions survive
                // the round trip. For example, slots holding item 7, nothing and item 9 become [7,
                // -1, 9].
                for (int i = 0; i < indexofItems.Count; i++)
                {
                    if (indexofItems[i] == null)
                    {
                        itemIDListStorage.Add(-1);
                    }
                    else
                    {
                        itemIDListStorage.Add(indexofItems[i].itemID);
                    }
                }
            }

            // The storage table is built for every item so that its offset exists before
            // StartSpawnItem, but it is attached only when an ItemStorage component is present.
            VectorOffset itemIdVectorStorage = StorageData.CreateSlottedItemIdsVector(builder, itemIDListStorage.ToArray());
            Offset<StorageData> itemIDDataBufferStorage = StorageData.CreateStorageData(builder, itemIdVectorStorage);


            VectorOffset warehouseItemVector = SpawnItem.CreateWarehouseDataVector(builder, itemSets.ToArray());

            // All child offsets are finished, so the table can be opened now. Position and
            // rotation are structs and are built inline.
            SpawnItem.StartSpawnItem(builder);
            SpawnItem.AddItemId(builder, interactableItem.itemID);
            SpawnItem.AddPrefabName(builder, prefabName);
            SpawnItem.AddPosition(builder,
                Vec3.CreateVec3(builder, transform.position.x, transform.position.y, transform.position.z));
            // Rotation is written as the quaternion's x, y, z and w components.
            SpawnItem.AddRotation(builder,
                Vec4.CreateVec4(builder, transform.rotation.x, transform.rotation.y, transform.rotation.z,
                    transform.rotation.w));
            if (itemContains)
            {
                SpawnItem.AddContainerData(builder, containerDataBuffer);
            }

            if (interactableItem.correspodingItem && interactableItem._type == interactableType.CargoBox)
            {
                SpawnItem.AddInventoryItemIdn(builder, inventoryItemIdn);
            }

            if (itemStorage)
            {
                SpawnItem.AddStorageData(builder, itemIDDataBufferStorage);
            }

            if (interactableItem._type == interactableType.warehousePackage)
            {
                SpawnItem.AddWarehouseData(builder, warehouseItemVector);
            }

            Offset<SpawnItem> item = SpawnItem.EndSpawnItem(builder);

            spawnItems.Add(item);
        }


        VectorOffset spawnDataVector = SpawnData.CreateSpawnedItemsVector(builder, spawnItems.ToArray());

        //SpawnMachines
        foreach (InteractableItem interactableItem in MainSystemController.MainController.spawnManager
                     .GetSpawnedMachineList())
        {
            // Machines are classified in order: BaseMachine first, then BaseHandMachine, then the
            // fridge and shelf types. An object that matches none still gets its prefab name,
            // transform and id, with an empty function list.
            StringOffset prefabName = builder.CreateString(interactableItem.prefabName);

            Transform transform = interactableItem.transform;
            List<Offset<BaristaSimulator.Save.MachineFunction>> machineFunctions = new List<Offset<BaristaSimulator.Save.MachineFunction>>();

            // Both offsets stay default unless the matching branch fills them, which leaves those
            // fields absent from MachineData.
            Offset<ContainerData> handMachineContainerData = default;
            Offset<StorageData> storageData = default;

            //if the object is a normal machine
            if (interactableItem.GetComponent<BaseMachine>())
            {
                // For each function, the input and target cups are saved by item id, or -1 when
                // the cup is null. A cup's fills are saved as well, but only when the function
                // marks that container as fixed.
                foreach (MachineFunction prefabMachineFunction in interactableItem.GetComponent<BaseMachine>()
                             .machineFunctions)
                {
                    var inputItem = prefabMachineFunction.inputCup;
                    var targetItem = prefabMachineFunction.targetCup;
                    Offset<ContainerData> inputContainerData = default;
                    Offset<ContainerData> targetContainerData = default;
                    if (prefabMachineFunction.hasFixInputContainer)
                    {
                        var list = prefabMachineFunction.inputCup.fillList;
                        List<Offset<FillData>> fillDataList = new List<Offset<FillData>>();


                        foreach (var fillItem in list)
                        {
                            var identifierName = builder.CreateString(fillItem.GetFillInventoryItem().identifierName);
                            var fillOffSet = FillData.CreateFillData(builder, identifierName, fillItem.GetFillAmount(),
                                fillItem.GetFillTemperature());
                            fillDataList.Add(fillOffSet);
                        }


                        VectorOffset fillItemVector = ContainerData.CreateFillListVector(builder, fillDataList.ToArray());
                        inputContainerData = ContainerData.CreateContainerData(builder, fillItemVector);
                    }

                    if (prefabMachineFunction.hasFixTargetContainer)
                    {
                        var list = prefabMachineFunction.targetCup.fillList;
                        List<Offset<FillData>> fillDataList = new List<Offset<FillData>>();


                        foreach (var fillItem in list)
                        {
                            var identifierName = builder.CreateString(fillItem.GetFillInventoryItem().identifierName);
                            var fillOffSet = FillData.CreateFillData(builder, identifierName, fillItem.GetFillAmount(),
                                fillItem.GetFillTemperature());
                            fillDataList.Add(fillOffSet);
                        }

                        VectorOffset fillItemVector = ContainerData.CreateFillListVector(builder, fillDataList.ToArray());
                        targetContainerData = ContainerData.CreateContainerData(builder, fillItemVector);
                    }

                    Offset<BaristaSimulator.Save.MachineFunction> item = BaristaSimulator.Save.MachineFunction.CreateMachineFunction(builder,
                        inputItem == null ? -1 : inputItem.itemID, targetItem == null ? -1 : targetItem.itemID,
                        inputContainerData, targetContainerData);

                    machineFunctions.Add(item);
                }
            }
            //if the object is a handmachine
            else if (interactableItem.GetComponent<BaseHandMachine>())
            {
                // Hand machine functions save only their cup ids, with default container offsets.
                // The fill of the machine's single machineContainer goes into HandMachineContainer
                // instead. Every pass reads that same container, so the offset kept is the one
                // built on the last pass.
                foreach (MachineFunction baseHandMachine in interactableItem.GetComponent<BaseHandMachine>()
                             .machineFunctions)
                {
                    var inputItem = baseHandMachine.inputCup;
                    var targetItem = baseHandMachine.targetCup;

                    if (interactableItem.GetComponent<BaseHandMachine>().machineContainer)
                    {
                        var list = interactableItem.GetComponent<BaseHandMachine>().machineContainer.fillList;
                        List<Offset<FillData>> fillDataList = new List<Offset<FillData>>();


                        foreach (var fillItem in list)
                        {
                            var identifierName = builder.CreateString(fillItem.GetFillInventoryItem().identifierName);
                            var fillOffSet = FillData.CreateFillData(builder, identifierName, fillItem.GetFillAmount(),
                                fillItem.GetFillTemperature());
                            fillDataList.Add(fillOffSet);
                        }

                        VectorOffset fillItemVector = ContainerData.CreateFillListVector(builder, fillDataList.ToArray());
                        handMachineContainerData = ContainerData.CreateContainerData(builder, fillItemVector);
                    }


                    Offset<BaristaSimulator.Save.MachineFunction> item = BaristaSimulator.Save.MachineFunction.CreateMachineFunction(builder,
                        inputItem == null ? -1 : inputItem.itemID, targetItem == null ? -1 : targetItem.itemID, default,
                        default);
                    machineFunctions.Add(item);
                }
            }
            else if (interactableItem._type == interactableType.SaleFridge
                     || interactableItem._type == interactableType.MiniFridge
                     || interactableItem._type == interactableType.ItemShelf)
            {
                // Fridge types read their slots through the Refrigerator's itemStorage, and the
                // shelf type through its own ItemStorage. Empty slots become -1, as for the
                // spawned items above.
                if (interactableItem.GetComponent<Refrigerator>() || interactableItem.GetComponent<ItemStorage>())
                {
                    List<int> itemIDList = new List<int>();

                    List<InteractableItem> indexOfItems;
                    if (interactableItem._type == interactableType.SaleFridge
                        || interactableItem._type == interactableType.MiniFridge)
                    {
                        indexOfItems = interactableItem.GetComponent<Refrigerator>().itemStorage.GetFullList();
                    }
                    else
                    {
                        indexOfItems = interactableItem.GetComponent<ItemStorage>().GetFullList();
                    }


                    for (int i = 0; i < indexOfItems.Count; i++)
                    {
                        if (indexOfItems[i] == null)
                        {
                            itemIDList.Add(-1);
                        }
                        else
                        {
                            itemIDList.Add(indexOfItems[i].itemID);
                        }
                    }


                    VectorOffset itemIdVector = StorageData.CreateSlottedItemIdsVector(builder, itemIDList.ToArray());
                    storageData = StorageData.CreateStorageData(builder, itemIdVector);
                }
            }

            // The function vector is created before StartMachineData, because no vector can be
            // built while a table is open.
            VectorOffset machineFunctionVector = MachineData.CreateMachineFunctionsVector(builder, machineFunctions.ToArray());
            MachineData.StartMachineData(builder);
            MachineData.AddPrefabName(builder, prefabName);
            MachineData.AddPosition(builder,
                Vec3.CreateVec3(builder, transform.position.x, transform.position.y, transform.position.z));
            MachineData.AddRotation(builder,
                Vec4.CreateVec4(builder, transform.rotation.x, transform.rotation.y, transform.rotation.z,
                    transform.rotation.w));
            MachineData.AddItemId(builder, interactableItem.itemID);
            MachineData.AddMachineFunctions(builder, machineFunctionVector);
            MachineData.AddStorageData(builder, storageData);
            MachineData.AddHandMachineContainer(builder, handMachineContainerData);
            Offset<MachineData> machineDataOffset = MachineData.EndMachineData(builder);
            machineDatas.Add(machineDataOffset);
        }


        VectorOffset spawnMachineDataVector = SpawnData.CreateSpawnedMachinesVector(builder, machineDatas.ToArray());

        //ShelfSections
        List<InteractableItem> storageShelfList = MainSystemController.MainController.spawnManager.GetStorageShelfList();
        // Storage shelves are written as SpawnItem tables that hold only the item id and the slot
        // ids. A service tray takes its slots from OrderTray and other shelves from ItemStorage. A
        // shelf with neither gets an empty slot list.
        List<Offset<SpawnItem>> storageShelfDataList = new List<Offset<SpawnItem>>();
        foreach (var storageShelf in storageShelfList)
        {
            List<int> itemIDList = new List<int>();
            List<InteractableItem> indexOfItems = new List<InteractableItem>();
            if (storageShelf._type == interactableType.ServiceTray)
            {
                indexOfItems = storageShelf.GetComponent<OrderTray>().GetFullList();
            }
            else if (storageShelf.GetComponent<ItemStorage>())
            {
                indexOfItems = storageShelf.GetComponent<ItemStorage>().GetFullList();
            }

            for (int i = 0; i < indexOfItems.Count; i++)
            {
                if (indexOfItems[i] == null)
                {
                    itemIDList.Add(-1);
                }
                else
                {
                    itemIDList.Add(indexOfItems[i].itemID);
                }
            }


            VectorOffset itemIdVector = StorageData.CreateSlottedItemIdsVector(builder, itemIDList.ToArray());
            Offset<StorageData> itemIDDataBuffer = StorageData.CreateStorageData(builder, itemIdVector);


            SpawnItem.StartSpawnItem(builder);

            SpawnItem.AddItemId(builder, storageShelf.itemID);

            SpawnItem.AddStorageData(builder, itemIDDataBuffer);
            var item = SpawnItem.EndSpawnItem(builder);
            storageShelfDataList.Add(item);
        }

        VectorOffset shelfSectionDataVector = SpawnData.CreateStorageShelvesVector(builder, storageShelfDataList.ToArray());


        //Save Cafe Coffe Recipes
        List<CoffeeRecipe> cafeCoffeeRecipeList = MainSystemController.MainController.cafeController.coffeeRecipeList;
        // Each cafe recipe stores its key, a price override vector and its sale status. LoadGame
        // passes these to SetCraftableRecipeDatas.
        List<Offset<UnlockedRecipeData>> cafeRecipeDataList = new List<Offset<UnlockedRecipeData>>();
        foreach (var cafeCoffeeRecipe in cafeCoffeeRecipeList)
        {
            var recipeKey = builder.CreateString(cafeCoffeeRecipe.recipeKey);
            List<int> priceOverrides = new List<int>();
            for (int i = 0; i < 4; i++)
            {
                priceOverrides.Add(1); //dummy data
            }

            var priceOverridesList = UnlockedRecipeData.CreatePriceOverridesVector(builder, priceOverrides.ToArray());

            var unlockedRecipeData =
                UnlockedRecipeData.CreateUnlockedRecipeData(builder, recipeKey, priceOverridesList,
                    cafeCoffeeRecipe.GetRecipeSaleStatus());
            cafeRecipeDataList.Add(unlockedRecipeData);
        }


        // SpawnData groups the spawned items, the machines and the storage shelves built above.
        Offset<SpawnData> spawnData =
            SpawnData.CreateSpawnData(builder, spawnDataVector, spawnMachineDataVector, shelfSectionDataVector);

        // Stores the fuse box status and the electricity cut status, both read from the fuse box.
        Offset<FuseData> fuseBoxData = FuseData.CreateFuseData(builder, MainSystemController.MainController.FuseBox.fuseBoxStatus,
            MainSystemController.MainController.FuseBox.GetElectricityCutStatus());


        VectorOffset baristaSkillsVector = CafeData.CreateBaristaSkillsVector(builder, baristaSkillsList.ToArray());
        VectorOffset cafeSkillsVector = CafeData.CreateCafeSkillsVector(builder, cafeSkillsList.ToArray());
        VectorOffset reviewsVector = CafeData.CreateReviewsVector(builder, reviewList);
        VectorOffset dirtyItemsVector = CafeData.CreateDirtItemsVector(builder, dirtItemsSaved.ToArray());
        VectorOffset queueVector = CafeData.CreateQueueVector(builder, queueData.ToArray());

        // The cafe name is taken from PlayerPrefs, not from a controller, and LoadGame writes it
        // back there.
        StringOffset cafeName = builder.CreateString(PlayerPrefs.GetString("CafeName"));
        VectorOffset upgradeVector = CafeData.CreateUpgradeStagesVector(builder, upgradeStageDatas.ToArray());
        VectorOffset loanVector = CafeData.CreateLoanDatasVector(builder, loanDataList.ToArray());
        VectorOffset unlockedRecipesVector =
            CafeData.CreateUnlockedRecipesVector(builder, cafeRecipeDataList.ToArray());

        var playerPosition = MainSystemController.MainController._animationController.GetPlayerPosition();

        // Every offset is ready, so the root table can be opened. Fields may be added in any
        // order, and optional ones passed a default offset are not written.
        CafeData.StartCafeData(builder);
        CafeData.AddCafeName(builder, cafeName);
        CafeData.AddIsTutorialCompleted(builder, cafeController.isTutorialCompleted);
        CafeData.AddCafeStatus(builder, cafeController.cafeAvailability);
        // Stores the time system's tick count, which LoadGame returns to InitializeCafeController.
        CafeData.AddCafeTimeStamp(builder, cafeController.TimeSystem.GetTimeTicks());
        CafeData.AddPopularityExperience(builder, cafeController.popularityController.GetRawPopularityExperience());

        CafeData.AddBaristaSkills(builder, baristaSkillsVector);
        CafeData.AddCafeSkills(builder, cafeSkillsVector);
        CafeData.AddReviews(builder, reviewsVector);
        CafeData.AddDirtItems(builder, dirtyItemsVector);
        CafeData.AddQueue(builder, queueVector);
        CafeData.AddCustomerData(builder, customerData);
        CafeData.AddInventoryData(builder, inventoryDataVector);
        CafeData.AddWarehouseData(builder, warehouseDataVector);
        CafeData.AddAchievements(builder, achievementDataVector);
        CafeData.AddBills(builder, billDataVector);
        CafeData.AddMoney(builder, TorviRa.Economy.GetCurrency());
        CafeData.AddUpgradeStages(builder, upgradeVector);
        CafeData.AddPlayerPosition(builder,
            Vec3.CreateVec3(builder, playerPosition.x, playerPosition.y, playerPosition.z));
        CafeData.AddLoanDatas(builder, loanVector);
        CafeData.AddFuseBoxData(builder, fuseBoxData);
        CafeData.AddSpawnData(builder, spawnData);
        CafeData.AddUnlockedRecipes(builder, unlockedRecipesVector);
        CafeData.AddBaristaQueueOne(builder, baristaQueueDataOne);
        CafeData.AddBaristaQueueTwo(builder, baristaQueueDataTwo);
        CafeData.AddCleanerData(builder, cleanerData);
        Offset<CafeData> cafeData = CafeData.EndCafeData(builder);
        // Marks CafeData as the root. The buffer is complete only after this call, and
        // SizedByteArray then returns exactly the finished bytes.
        builder.Finish(cafeData.Value);

        // The folder is created on the first save. WriteAllBytes replaces any existing file with
        // the same name.
        if (!Directory.Exists(Application.persistentDataPath + "/SaveFiles"))
            Directory.CreateDirectory(Application.persistentDataPath + "/SaveFiles");

        File.WriteAllBytes(Application.persistentDataPath + "/SaveFiles/" + fileName + ".bsim",
            builder.SizedByteArray());
        Debug.Log("Game Saved");
        lastSavedTime = Time.time;

        #endregion
    }


    /// <summary>
    /// Rebuilds the game from SaveFiles/&lt;fileName&gt;.bsim. The file is read whole, so a missing
    /// file makes ReadAllBytes throw after only the discount skills and the spawn manager have been
    /// touched. Controllers are then restored section by section, and several steps rely on earlier
    /// ones.
    /// </summary>
    public void LoadGame(string fileName)
    {
        // Uses the same skills 20 and 21 as a new game, taken before the skill systems are
        // initialized again.
        discountSkills = new Skill[]
        {
            MainSystemController.MainController.cafeSkillsController.cafeSkills[20],
            MainSystemController.MainController.cafeSkillsController.cafeSkills[21]
        };
        // false marks a load, as opposed to StartNewGame's true.
        MainSystemController.MainController.spawnManager.Initialize(false);
        ByteBuffer bufor = new ByteBuffer(File.ReadAllBytes(Application.persistentDataPath + "/SaveFiles/" + fileName + ".bsim"));

        #region NewLoadSystem

        // Reads the root table in place; the accessors below read fields straight from these
        // bytes.
        CafeData gameData = CafeData.GetRootAsCafeData(bufor);

        #region Player Prefs

        // Restores the cafe name into PlayerPrefs, which is where SaveGame reads it from.
        PlayerPrefs.SetString("CafeName", gameData.CafeName);
        // The saved money replaces the 250 that a new game starts with.
        TorviRa.Economy.Initialize(gameData.Money, discountSkills);
        MainSystemController.MainController._gameUIController.cafeCanvasController.stockUIController.Initialize();

        #endregion


        #region Achievements

        // Achievements are reset, overwritten entry by entry from the save, and then initialized,
        // the same reset-before-initialize order as a new game.
        MainSystemController.MainController.achievementController.ResetAchievements();
        for (int i = 0; i < gameData.AchievementsLength; i++)
        {
            var achievementData = gameData.Achievements(i);

            MainSystemController.MainController.achievementController.SetAchievementData(achievementData.Value.AchievementIdn,
                achievementData.Value.Progress, achievementData.Value.IsLocked);
        }

        MainSystemController.MainController.achievementController.Initialize();

        #endregion

        #region WarehouseData

        // Each saved identifier is matched against inventoryItems. An identifier that is not found
        // gives a WarehouseItem whose item is null.
        List<WarehouseItem> cafeWarehouseItems = new List<WarehouseItem>();

        for (int i = 0; i < gameData.WarehouseDataLength; i++)
        {
            var itemData = gameData.WarehouseData(i);
            cafeWarehouseItems.Add(new WarehouseItem(inventoryItems.Find(x => x.identifierName == itemData.Value.ItemIdn),
                itemData.Value.Amount));
        }

        MainSystemController.MainController.warehouseController.Initialize(CargoManager.instance, cafeWarehouseItems);
        MainSystemController.MainController.cargoManager.cargoNotifyUI.TogglePanel(true);

        #endregion

        #region DirtyItemData

        // Called before the saved dirt is created, which needs the HUD it sets; the true argument
        // marks this as a load.
        MainSystemController.MainController.cleaningController.Initialize(true);

        // Each dirt item is recreated at its saved position and with its saved type, using
        // identity rotation.
        for (int i = 0; i < gameData.DirtItemsLength; i++)
        {
            var dirtItemData = gameData.DirtItems(i);
            MainSystemController.MainController.cleaningController.CreateDirt(
                new Vector3(dirtItemData.Value.Pos.Value.X, dirtItemData.Value.Pos.Value.Y,
                    dirtItemData.Value.Pos.Value.Z),
                Quaternion.identity, (DirtType)dirtItemData.Value.Type, false);
        }

        #endregion

        #region InventoryData

        // The inventory is built here but handed to the inventory manager only after the cafe
        // controller and the recipes are set up.
        List<itemSet> inventoryItemList = new();
        for (int i = 0; i < gameData.InventoryDataLength; i++)
        {
            var inventoryItemData = gameData.InventoryData(i);
            inventoryItemList.Add(new itemSet(inventoryItems.Find(x => x.identifierName == inventoryItemData.Value.ItemIdn),
                inventoryItemData.Value.Amount));
        }

        #endregion

        #region BaristaSkillsData

        // Both skill systems are initialized before the saved flags are applied, so SetSkillData
        // works on freshly initialized skills.
        MainSystemController.MainController.cafeSkillsController
            .InitializeCafeSkillSystem();
        MainSystemController.MainController.characterSkillsController
            .InitializeCharacterSkillSystem();

        for (int i = 0; i < gameData.BaristaSkillsLength; i++)
        {
            var baristaSkillsData = gameData.BaristaSkills(i);
            MainSystemController.MainController.characterSkillsController.SetSkillData(baristaSkillsData.Value.SkillIdn,
                baristaSkillsData.Value.IsLocked);
        }

        #endregion

        #region CafeSkillsData

        for (int i = 0; i < gameData.CafeSkillsLength; i++)
        {
            var cafeSkillData = gameData.CafeSkills(i);
            MainSystemController.MainController.cafeSkillsController.SetSkillData(cafeSkillData.Value.SkillIdn,
                cafeSkillData.Value.IsLocked);
        }

        #endregion

        #region ReviewsData

        // Reviews are copied in stored order and passed as one list to the review system.
        List<int> reviews = new List<int>();
        for (int i = 0; i < gameData.ReviewsLength; i++)
        {
            var reviewRate = gameData.Reviews(i);
            reviews.Add(reviewRate);
        }

        MainSystemController.MainController.reviewSystem.Initialize(reviews);

        #endregion

        #region BillData

        // Bills are rebuilt from type, cost and days left, then passed as one list to the bill
        // controller.
        List<Bill> bills = new();
        for (int i = 0; i < gameData.BillsLength; i++)
        {
            var billData = gameData.Bills(i);

            bills.Add(new Bill((BillType)billData.Value.Type, billData.Value.Cost, billData.Value.DaysLeft));
        }

        MainSystemController.MainController.billController.Initialize(bills);
        
        // Set up after the achievements are restored and before the cafe controller, as in
        // StartNewGame.
        CustomEventSystem.Initialize(MainSystemController.MainController.achievementController,
            MainSystemController.MainController.questController,
            MainSystemController.MainController._gameUIController._TutorialController);

        // Restores the tutorial flag, availability, time ticks and popularity experience that
        // SaveGame took from the cafe controller.
        MainSystemController.MainController.cafeController.InitializeCafeController(gameData.IsTutorialCompleted,
            gameData.CafeStatus, gameData.CafeTimeStamp, gameData.PopularityExperience, false);
        #endregion

        #region BaristaRecipeData

        // Each entry is the FlatBuffers table view itself, which still reads from the loaded
        // buffer.
        List<UnlockedRecipeData> unlockedRecipeDatas = new();
        for (int i = 0; i < gameData.UnlockedRecipesLength; i++)
        {
            var unlockedRecipeData = gameData.UnlockedRecipes(i);
            unlockedRecipeDatas.Add(unlockedRecipeData.Value);
        }

        MainSystemController.MainController.cafeController.SetCraftableRecipeDatas(unlockedRecipeDatas);

        #endregion

        MainSystemController.MainController._inventoryManager.Initialize(MainSystemController.MainController, inventoryItemList);

        #region LoanData

        // Each restored Loan carries only the saved cooldown flag and cooldown value; its other
        // arguments are zero or false.
        List<Loan> loans = new List<Loan>();

        for (int i = 0; i < gameData.LoanDatasLength; i++)
        {
            var loanData = gameData.LoanDatas(i);
            loans.Add(new Loan(0,0,false,loanData.Value.IsLoanCooldown, loanData.Value.LoanCooldown));
        }
        
        MainSystemController.MainController.loanManager.SetLoans(loans);

        #endregion

        #region CargoQueueData

        // An entry with inventory items is restored as a cargo of CargoItems. Only when it has
        // none are its warehouse items used, and an entry with neither is dropped. For example, an
        // entry saved with 2 inventory items and 1 warehouse item comes back with just the 2
        // inventory items.
        List<CargoQueue> cargoQueues = new List<CargoQueue>();

        for (int i = 0; i < gameData.QueueLength; i++)
        {
            var queueData = gameData.Queue(i);

            List<WarehouseItem> warehouseItems = new List<WarehouseItem>();
            List<CargoItem> cargoItems = new List<CargoItem>();

            if (queueData.Value.InventoryItemsLength > 0)
            {
                for (int j = 0; j < queueData.Value.InventoryItemsLength; j++)
                {
                    cargoItems.Add(new CargoItem(
                        inventoryItems.Find(x => x.identifierName == queueData.Value.InventoryItems(j).Value.ItemIdn)
                        , queueData.Value.InventoryItems(j).Value.Amount));
                }

                // LeftTime is the floored whole number written by SaveGame.
                cargoQueues.Add(new CargoQueue(cargoItems, queueData.Value.LeftTime));
            }
            else if (queueData.Value.WarehouseItemsLength > 0)
            {
                for (int j = 0; j < queueData.Value.WarehouseItemsLength; j++)
                {
                    warehouseItems.Add(new WarehouseItem(
                        inventoryItems.Find(x => x.identifierName == queueData.Value.WarehouseItems(j).Value.ItemIdn)
                        , queueData.Value.WarehouseItems(j).Value.Amount));
                }

                cargoQueues.Add(new CargoQueue(warehouseItems, queueData.Value.LeftTime));
            }
        }

        CargoManager.instance.Initialize(cargoQueues);

        # endregion

        #region UpgradeData

        // Upgrade stage views are passed whole, and the upgrade system reads each unlockID and
        // lock list from them.
        List<UpgradeStageData> upgradeStageDatas = new List<UpgradeStageData>();
        for (int i = 0; i < gameData.UpgradeStagesLength; i++)
        {
            var upgradeData = gameData.UpgradeStages(i);
            upgradeStageDatas.Add(upgradeData.Value);
        }

        MainSystemController.MainController.environmentUpgradeSystem.Initialize(upgradeStageDatas);

        #endregion


        #region SpawnMachines

        var sm = MainSystemController.MainController.spawnManager;

        // Items are spawned before machines, and shelf slot data is applied only after both loops.
        // A null entry is logged and skipped rather than stopping the load.
        for (int i = 0; i < gameData.SpawnData.Value.SpawnedItemsLength; i++)
        {
            var spawnedItem = gameData.SpawnData.Value.SpawnedItems(i);
            if (spawnedItem != null) sm.SpawnSavedGameObject(spawnedItem.Value);
            else Debug.LogError("Spawn data is null");
        }

        for (int i = 0; i < gameData.SpawnData.Value.SpawnedMachinesLength; i++)
        {
            var spawnMachine = gameData.SpawnData.Value.SpawnedMachines(i);

            if(spawnMachine != null) sm.SpawnSavedMachine(spawnMachine.Value);
            else Debug.LogError("Machine data is null");
        }
        
        // Ventilation and the scene cup holders are set up after spawning, with the warehouse
        // controller restored earlier.
        MainSystemController.MainController.ventilationSystem.Initialize(); 
        
        foreach (CupHolder cupHolder in manuelCupHolderInit)
        {
            cupHolder.Initialize(MainSystemController.MainController.warehouseController);
        }
        #endregion

        #region Player

        // Moves the player to the saved position before the cafe canvas is initialized in load
        // mode.
        var playerPos = gameData.PlayerPosition.Value;
        MainSystemController.MainController._animationController.SetPlayerPosition(new Vector3(playerPos.X, playerPos.Y, playerPos.Z));
        MainSystemController.MainController._gameUIController.cafeCanvasController.Initialize(true);

        #endregion
        

        #region FuseData

        var fuseBox = MainSystemController.MainController.FuseBox;

        bool fuseBoxStatus = gameData.FuseBoxData.Value.FuseBoxStatus;
        // Restores the fuse box from its saved status and electricity flag, and then the pickup
        // manager starts in load mode.
        fuseBox.Init(fuseBoxStatus, gameData.FuseBoxData.Value.IsElectricirtyEnabled);
        
        MainSystemController.MainController.pickupManager.Initialize(true);
        
        #endregion
        
        

        #region CustomerQueue

        // The main queue's active order is rebuilt from recipe keys and item identifiers. This
        // runs after the cafe controller and the recipe data are set, since recipes are fetched
        // through GetRecipeByKey.
        var customerData = gameData.CustomerData.Value;
        List<CoffeeOrder> coffeeOrders = new List<CoffeeOrder>();
        List<InventoryItem> items = new List<InventoryItem>();

        for (int i = 0; i < customerData.OrderRecipesLength; i++)
        {
            var customerOrderData = customerData.OrderRecipes(i);
            coffeeOrders.Add(new CoffeeOrder(
                MainSystemController.MainController.cafeController
                    .GetRecipeByKey(customerOrderData.Value.RecipeIdn),
                (CupSize)customerOrderData.Value.CupSize));
        }

        for (int i = 0; i < customerData.OrderItemsLength; i++)
        {
            var customerOrderData = customerData.OrderItems(i);
            items.Add(inventoryItems.Find(x => x.identifierName == customerOrderData.Value.ItemIdn));
        }

        // A CustomerOrder is always built, and it is empty when none was saved. Only the length of
        // the saved queue vector is used, as the customer count for queue 0.
        MainSystemController.MainController.customerManager.InitializeSavedCustomerQue(0, customerData.CustomerQueueLength, new CustomerOrder(coffeeOrders, items));
        
        for (int i = 0; i < gameData.SpawnData.Value.StorageShelvesLength; i++)
        {
            var shelfData = gameData.SpawnData.Value.StorageShelves(i);
            if(shelfData != null) MainSystemController.MainController.spawnManager.SetShelfData(shelfData.Value);
            else Debug.LogError("Shelf data is null");
        }

        // Barista queues and the cleaner are restored only when their tables exist in the file.
        // SaveGame writes them only when a barista or a cleaner was present.
        if (gameData.BaristaQueueOne != null)
            MainSystemController.MainController.customerManager.InitializeBaristaQueue(gameData.BaristaQueueOne.Value);

        if (gameData.BaristaQueueTwo != null)
            MainSystemController.MainController.customerManager.InitializeBaristaQueue(gameData.BaristaQueueTwo.Value);

        if (gameData.CleanerData != null)
            MainSystemController.MainController.StaffManager.LoadCleaner(gameData.CleanerData.Value);
        #endregion

        #endregion
        
        
        Debug.Log("Game Loaded");
    }

    /// <summary>
    /// Linear search of inventoryItems by identifier. It returns the first match, or null when
    /// nothing matches.
    /// </summary>
    public InventoryItem GetInventoryItemByIdn(string idn)
    {
        return inventoryItems.Find(x => x.identifierName == idn);
    }
}
