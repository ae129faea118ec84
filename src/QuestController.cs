/*
 * Drives a linear quest chain. It picks a Quest from questList by ID, walks its nodes in list
 * order, counts gameplay events against the active node's tasks, and advances once every task is
 * complete. Nodes and tasks carry trigger method names that are looked up by reflection on
 * QuestTriggerMethods and invoked without arguments, so tutorial steps can toggle colliders,
 * buttons and glow objects. Spawned interactables named by the active node's glow items get the
 * quest highlight profile, and they go back to the default profile when the node changes.
 * Initialize must run before any event trigger, because it supplies the spawn manager and UI
 * controller that later steps use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TorviRa;
using HighlightPlus;
using Photon.Pun;
using QuestSystem;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.ResourceManagement.AsyncOperations;

/// <summary>
/// The active chain and node are shared state read by every event trigger, completion check and
/// highlight pass. Both become null when the last node finishes.
/// </summary>
public class QuestController : MonoBehaviourPunCallbacks
{
    public HighlightProfile questProfile;
    public HighlightProfile defaultProfile;
    public List<Quest> questList;
    Quest activeQuest;
    QuestNodeData activeNode;
    /// <summary>
    /// Effects switched to questProfile, kept so ResetHighlightedObjects can put them back on
    /// defaultProfile. The same effect can appear more than once if several glow items select it.
    /// </summary>
    List<HighlightEffect> _highlightedObjects = new List<HighlightEffect>();
    [Space]
    public QuestTriggerMethods questTriggerMethods = new QuestTriggerMethods();

    QuestUIController _UIController;
    SpawnManager _spawnManager;


    #region Quest System
    /// <summary>
    /// Starts a fresh game on the chain whose questID is 1, at its first node. The spawn manager
    /// and UI controller are assigned before SetNode because the highlighting and UI update inside
    /// it use them.
    /// </summary>
    public void Initialize(SpawnManager spawnManager, QuestUIController UIController)
    {
        _spawnManager = spawnManager;
        _UIController = UIController;
        SetChain(GetQuestChainWithID(1));
        SetNode(0);
    }

    /// <summary>
    /// Restores saved progress. It selects the chain by questID, enters node nodeID (running its
    /// start trigger and showing it animated), then writes taskProgresses over that node's task
    /// counters. An unknown questID gives a null chain, and ResetChain then throws on it.
    /// </summary>
    public void Initialize(SpawnManager spawnManager, QuestUIController UIController, int questID, int nodeID, List<int> taskProgresses)
    {
        _spawnManager = spawnManager;
        _UIController = UIController;
        SetChain(GetQuestChainWithID(questID));
        SetNode(nodeID);
        OverrideQuestTaskDatas(taskProgresses);
    }

    private void SetChain(Quest chain)
    {
        activeQuest = chain;
        // Every node of the newly selected chain is reset before use, so completion flags left
        // from an earlier pass do not carry over.
        ResetChain();
    }
    /// <summary>
    /// Jumps straight to nodeID, which must be a valid index into questNodes. It runs the node's
    /// start trigger, then highlights its glow items and shows it with the fade-in.
    /// </summary>
    public void SetNode(int nodeID)
    {
        activeNode = activeQuest.questNodes[nodeID];
        // This only forgets the tracked effects; unlike ResetHighlightedObjects, it does not
        // reload defaultProfile on them.
        _highlightedObjects.Clear();

        // Type.GetMethod returns null when no public method has this name, so an unmatched trigger
        // string is skipped; a match is invoked with no arguments.
        var method = questTriggerMethods.GetType().GetMethod(activeNode.startMethodTrigger);
        if (method != null)
        {
            method.Invoke(questTriggerMethods, null);
        }
        DecideHighligtedObjects(activeNode);
        NextNodeUIUpdate(true);
    }

    /// <summary>
    /// Builds highlights for each glow item of each task. With an inventory item set, the
    /// candidates are spawned objects of that item, narrowed to its type unless the type is
    /// default_. Without one, the type alone selects spawned objects, and a default_ type
    /// highlights nothing. Cup and container types are further narrowed by container type, and
    /// machineSlot swaps the machines for their matching slots.
    /// </summary>
    void DecideHighligtedObjects(QuestNodeData questNode)
    {
        List<HighlightEffect> highlightedObjectsList = new List<HighlightEffect>();
        foreach (QuestTask task in questNode.completionTasks)
        {
            foreach (GlowItem item in task.glowItems)
            {
                if(item.interactableItem)
                {
                    //Take list of spawned items with given inventory item
                    var list = _spawnManager.GetSpawnedItemWithInventoryItem(item.interactableItem);
                    if(item.type != interactableType.default_)
                    {
                        list = DecideFromTag(list,item.type);
                        if (item.type == interactableType.cup || item.type == interactableType.container)
                        {
                            list = DecideFromContainerType(list,item.containerType);
                        }
                        else if (item.type == interactableType.machineSlot)
                        {
                            list = DecideFromMachineSlotType(list,item.slotType);
                        }
                    }
                    // Each glow item is highlighted as soon as its list is built, so results from
                    // several glow items accumulate in _highlightedObjects.
                    SetHighlight(list);
                }
                else
                {
                    //Find spawned interactables with tags
                    if (item.type != interactableType.default_)
                    {
                        var list = _spawnManager.GetSpawnedItemWithType(item.type);
                        list = DecideFromTag(list, item.type);
                        if (item.type == interactableType.cup || item.type == interactableType.container)
                        {
                            list = DecideFromContainerType(list,item.containerType);
                        }
                        else if (item.type == interactableType.machineSlot)
                        {
                            list = DecideFromMachineSlotType(list,item.slotType);
                        }
                        SetHighlight(list);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Every live item needs a HighlightEffect; if GetComponent returns null, ProfileLoad throws.
    /// The item's DisableHighlightEffect call made here is undone by EnableHighlightEffect in
    /// ResetHighlightedObjects.
    /// </summary>
    void SetHighlight(List<InteractableItem> highlightList)
    {
        foreach (InteractableItem item in highlightList)
        {
            // Unity's overloaded bool check also skips items whose objects have been destroyed.
            if (!item)
                continue;
            HighlightEffect effect = item.GetComponent<HighlightEffect>();
            effect.ProfileLoad(questProfile);
            effect.highlighted = true;
            item.DisableHighlightEffect();
            _highlightedObjects.Add(effect);
        }
    }

    /// <summary>
    /// Keeps live items whose _type equals type, in their original order; for example, [cup A,
    /// machine B, destroyed cup C] filtered by cup gives [A].
    /// </summary>
    List<InteractableItem> DecideFromTag(List<InteractableItem> interactables, interactableType type)
    {
        List<InteractableItem> finalList = new List<InteractableItem>();
        foreach (InteractableItem item in interactables)
        {
            if (item && item._type == type)
            {
                finalList.Add(item);
            }
        }
        return finalList;
    }
    /// <summary>
    /// Keeps live items that carry a Container with a matching _containerType; items without a
    /// Container are dropped.
    /// </summary>
    List<InteractableItem> DecideFromContainerType(List<InteractableItem> interactables, Container.ContainerType type)
    {
        List<InteractableItem> finalList = new List<InteractableItem>();
        foreach (InteractableItem item in interactables)
        {
            if (item && item.GetComponent<Container>() && item.GetComponent<Container>()._containerType == type)
            {
                finalList.Add(item);
            }
        }
        return finalList;
    }

    /// <summary>
    /// Keeps the slots of the given machines that match the slot type.
    /// </summary>
    List<InteractableItem> DecideFromMachineSlotType(List<InteractableItem> interactables, SlotType type)
    {
        List<InteractableItem> finalList = new List<InteractableItem>();
        List<InteractableItem> allSlots = new List<InteractableItem>();
        foreach (InteractableItem item in interactables)
        {
            //Collect all machines first
            if (item.GetComponent<BaseMachine>())
            {
                // All machines' slots are gathered before filtering, so several machines can
                // contribute matching slots to one list.
                allSlots.AddRange(item.GetComponent<BaseMachine>().GetMachineSlots());
            }
        }
        //Then handle desired slot type
        foreach (InteractableItem item in allSlots)
        {
            if (item && item.GetComponent<MachineSlot>() && item.GetComponent<MachineSlot>().type == type)
            {
                finalList.Add(item);
            }
        }
        return finalList;
    }

    /// <summary>
    /// Clears every task through ResetTask and unmarks every node of the active chain; activeQuest
    /// must not be null.
    /// </summary>
    public void ResetChain()
    {
        foreach(QuestNodeData node in activeQuest.questNodes)
        {
            foreach(QuestTask task in node.completionTasks)
            {
                task.ResetTask();
            }
            node.isCompleted = false;
        }
    }

    /// <summary>
    /// Reverses SetHighlight for each tracked effect that is still alive, then empties the list.
    /// Each effect's object is assumed to also have an InteractableItem.
    /// </summary>
    void ResetHighlightedObjects()
    {
        foreach (HighlightEffect item in _highlightedObjects)
        {
            if(item)
            {
                item.ProfileLoad(defaultProfile);
                item.highlighted = false;
                item.GetComponent<InteractableItem>().EnableHighlightEffect();
            }
        }
        _highlightedObjects.Clear();
    }
    /// <summary>
    /// Copies saved values by position, so taskDatas[i] goes to task i of the active node. The list
    /// must have at least as many entries as the node has tasks, or indexing throws. The completion
    /// check that follows can finish tasks, or the whole node, whose restored values already reach
    /// their goals.
    /// </summary>
    void OverrideQuestTaskDatas(List<int> taskDatas)
    {
        for(int i = 0; i < activeNode.completionTasks.Count; i++)
        {
            activeNode.completionTasks[i].tmpValue = taskDatas[i];
        }
        CheckNodeCompletionStatus();
    }
    /// <summary>
    /// Linear search that returns the first chain with this ID, or null when none matches;
    /// GetQuestChainWithName does the same keyed on questName.
    /// </summary>
    Quest GetQuestChainWithID(int id)
    {
        foreach (Quest chain in questList)
        {
            if (chain.questID == id)
                return chain;
        }
        return null;
    }
    Quest GetQuestChainWithName(string questName)
    {
        foreach (Quest chain in questList)
        {
            if (chain.questName == questName)
                return chain;
        }
        return null;
    }

    /// <summary>
    /// Advances by list position. With 3 nodes and the active one at index 1, Count 3 &gt; 2, so
    /// index 2 becomes active. From index 2, 3 &gt; 3 fails and the chain ends: the quest bar is
    /// hidden and highlights, chain and node are cleared.
    /// </summary>
    private void MoveToNextNode()
    {
        var currentNodeIndex = activeQuest.questNodes.IndexOf(activeNode);
        if (activeQuest.questNodes.Count > currentNodeIndex + 1)
        {
            //Activate next node
            activeNode = activeQuest.questNodes[currentNodeIndex + 1];

            var method = questTriggerMethods.GetType().GetMethod(activeNode.startMethodTrigger);
            if (method != null)
            {
                method.Invoke(questTriggerMethods, null);
            }
            // The UI is rebuilt here without the fade-in, which only SetNode requests. Old
            // highlights are cleared before the new node's glow items are applied.
            NextNodeUIUpdate(false);
            ResetHighlightedObjects();
            DecideHighligtedObjects(activeNode);
        }
        else
        {
            //Disable UI
            DisableQuestUI();
            ResetHighlightedObjects();
            // With both nulled, later event triggers and completion checks return early.
            activeQuest = null;
            activeNode = null;
        }
    }
    /// <summary>
    /// Counting task types complete once tmpValue reaches goal; for example, goal 3 after events of
    /// 2 and 1 gives 3 and completes. Pass tasks complete after one matching zone entry, and other
    /// task types are not completed here. After the UI refresh, a node with no incomplete task runs
    /// its completion trigger, pays a Money reward, shows a toast, plays a sound and advances.
    /// </summary>
    private void CheckNodeCompletionStatus()
    {
        if (activeQuest == null)
            return;
        foreach (QuestTask task in activeNode.completionTasks)
        {
            if (!task.isComplete)
            {
                if (task.type == questType.collect || task.type == questType.use || task.type == questType.custom || task.type == questType.buy || task.type == questType.pick)
                {
                    if (task.goal <= task.tmpValue)
                    {
                        CompleteTask(task);
                    }
                }
                // Zone collides
                else if (task.type == questType.pass && task.tmpValue >= 1)
                {
                    CompleteTask(task);
                }
            }
        }


        // The UI refresh comes after task completion so that newly completed tasks get their
        // completion tint.
        _UIController.UpdateQuest(activeNode);
        if (!activeNode.completionTasks.Any(x => !x.isComplete))
        {
            //Node completed
            activeNode.isCompleted = true;
            //Invoke method
            var method = questTriggerMethods.GetType().GetMethod(activeNode.completionMethodTrigger);
            if (method != null)
            {
                method.Invoke(questTriggerMethods, null);
            }
            //Give reward
            if(activeNode.reward.rewardType == QuestReward.RewardType.Money)
            {
                Economy.AddToCurrency(activeNode.reward.amount);
            }
            ToastMessageSystem.SendInfoWithTranslation("UI Text", "quest_comleted", 2, true, true, true);
            MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("QuestNodeCompleted");
            // The node's completion trigger has already run at this point, so it always precedes
            // the next node's start trigger.
            MoveToNextNode();
        }
    }
    /// <summary>
    /// Marks the task done, plays the QuestChainCompleted sound for it, then runs the task's own
    /// completion trigger by name.
    /// </summary>
    private void CompleteTask(QuestTask task)
    {
        task.isComplete = true;
        MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("QuestChainCompleted");

        var method = questTriggerMethods.GetType().GetMethod(task.completionMethodTrigger);
        if (method != null)
        {
            method.Invoke(questTriggerMethods, null);
        }
    }
    private void NextNodeUIUpdate(bool isAnimate=false)
    {
        _UIController.SetQuest(activeNode, isAnimate);
    }

    private void DisableQuestUI()
    {
        _UIController.DisableQuestUI();
    }
    #endregion

    #region Event Triggers
    /// <summary>
    /// Adds amount to every incomplete collect task whose taskItem contains collectedItem. A task
    /// listing the item twice still gains amount only once because of the flag. The completion
    /// check runs even when nothing matched, which also refreshes the quest UI.
    /// </summary>
    public void TriggerCollectEvent(InventoryItem collectedItem, int amount)
    {
        if (activeNode == null)
            return;
        foreach (QuestTask task in activeNode.completionTasks)
        {
            if (!task.isComplete && task.type == questType.collect)
            {
                bool temp = false;
                foreach (InventoryItem item in task.taskItem)
                {
                    if (item == collectedItem)
                        temp = true;
                }
                if (temp)
                {
                    MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("QuestDotCompleted");

                    task.tmpValue += amount;
                }
            }
        }
        CheckNodeCompletionStatus();
    }

    /// <summary>
    /// Same counting flow as TriggerCollectEvent, applied to use tasks.
    /// </summary>
    public void TriggerItemUseEvent(InventoryItem usedItem, int amount)
    {
        if (activeNode == null)
            return;
        foreach (QuestTask task in activeNode.completionTasks)
        {
            if (!task.isComplete && task.type == questType.use)
            {
                bool temp = false;
                foreach (InventoryItem item in task.taskItem)
                {
                    if (item == usedItem)
                        temp = true;
                }
                if (temp)
                {
                    MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("QuestDotCompleted");

                    task.tmpValue += amount;
                }
            }
        }
        CheckNodeCompletionStatus();
    }

    /// <summary>
    /// Same counting flow, applied to buy tasks.
    /// </summary>
    public void TriggerItemBuyEvent(InventoryItem boughtItem, int amount)
    {
        if (activeNode == null)
            return;
        foreach (QuestTask task in activeNode.completionTasks)
        {
            if (!task.isComplete && task.type == questType.buy)
            {
                bool temp = false;
                foreach (InventoryItem item in task.taskItem)
                {
                    if (item == boughtItem)
                        temp = true;
                }
                if (temp)
                {
                    MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("QuestDotCompleted");

                    task.tmpValue += amount;
                }
            }
        }
        CheckNodeCompletionStatus();
    }

    /// <summary>
    /// Each call adds exactly 1 to incomplete custom tasks whose eventName equals eventString,
    /// since no amount is passed.
    /// </summary>
    public void TriggerCustomEvent(string eventString)
    {
        if (activeNode == null)
            return;
        foreach (QuestTask task in activeNode.completionTasks)
        {
            if (!task.isComplete && task.type == questType.custom && task.eventName == eventString)
            {
                MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("QuestDotCompleted");

                task.tmpValue++;
            }
        }
        CheckNodeCompletionStatus();
    }

    /// <summary>
    /// Adds 1 to matching pass tasks; one entry is enough, because pass tasks complete at tmpValue
    /// &gt;= 1.
    /// </summary>
    public void TriggerZoneEvent(string zoneName)
    {
        if (activeNode == null)
            return;
        foreach (QuestTask task in activeNode.completionTasks)
        {
            if (!task.isComplete && task.type == questType.pass && task.eventName == zoneName)
            {
                MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("QuestDotCompleted");

                task.tmpValue++;
            }
        }
        CheckNodeCompletionStatus();
    }

    /// <summary>
    /// Same counting flow as the collect trigger, applied to pick tasks.
    /// </summary>
    public void TriggerPickEvent(InventoryItem pickedItem, int amount)
    {
        if (activeNode == null)
            return;

        foreach (QuestTask task in activeNode.completionTasks)
        {
            if (!task.isComplete && task.type == questType.pick)
            {
                bool temp = false;
                foreach (InventoryItem item in task.taskItem)
                {
                    if (item == pickedItem)
                        temp = true;
                }
                if (temp)
                {
                    MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("QuestDotCompleted");

                    task.tmpValue += amount;
                }
            }
        }
        CheckNodeCompletionStatus();
    }

    #endregion

    #region QuestTriggerMethods
    /// <summary>
    /// In this order, it enables customer spawning, marks the tutorial completed, buys the club,
    /// fires the tutorial_complete achievement event and credits 500 currency.
    /// </summary>
    public void TutorialCompletedBeforeSave()
    {
        MainSystemController.MainController.customerManager.customerSpawnAllowed = true;
        MainSystemController.MainController.cafeController.isTutorialCompleted = true;
        MainSystemController.MainController.utilityController.BuyClub();
        CustomEventSystem.TriggerAchivementEvent("tutorial_complete");
        Economy.AddToCurrency(500);
    }
    #endregion
}

/// <summary>
/// Holds scene references and the tutorial step methods that quest data names as start and
/// completion triggers. QuestController finds them by name and invokes them with no arguments, so a
/// trigger method must be public and parameterless to run.
/// </summary>
[System.Serializable]
public class QuestTriggerMethods
{
    public ItemStorage itemStorage;

    public BoxCollider pcCollider;
    public BoxCollider bellCollider;
    public GameObject[] shopGlowObjectsOne;
    public GameObject[] shopGlowObjectsTwo;
    public Ricimi.CleanButton[] shopUIButtons;
    public Ricimi.CleanButton[] supplyUIButtons;
    public GameObject[] shelvesToIgnore;
    public ShopList[] shopLists;
    public List<InventoryItem> coffeeBag;

    #region Tutorial Task Complete
    public void TutorialCompletionMethod()
    {
        MainSystemController.MainController.cafeController.isCafeSetupFinished = true;
        MainSystemController.MainController.customerManager.customerSpawnAllowed = true;
    }
    #endregion

    #region Tutorial UI Completion Methods (TRIGGERED AFTER TASK IS COMPLETED)
    public void TriggerFillTutorial()
    {
        MainSystemController.MainController._gameUIController._TutorialController.triggerTutorial("fill_tutorial");
    }

    public void TutorialStart()
    {
        // Resets the shop customer count stored in PlayerPrefs under a key suffixed with the
        // active scene's name, so each scene keeps its own counter.
        PlayerPrefs.SetInt("totalShopCustomerCount_" + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name, 0);
        MainSystemController.MainController._gameUIController._TutorialController.triggerTutorial("how_to_play");
        MainSystemController.MainController.cleaningController.tutorialGarbage.SpawnTutorialGarbage();
    }
    public void TriggerUtilityTutorial()
    {
        MainSystemController.MainController._gameUIController._TutorialController.triggerTutorial("utility_tutorial");
        // The PC and bell colliders stay off until ShopStageOneStart and DeliverOrder turn them
        // back on.
        pcCollider.enabled = false;
        bellCollider.enabled = false;
    }
    public void TriggerNameWriteTutorial()
    {
    }
    public void TriggerKnockBoxTutorial()
    {
        MainSystemController.MainController._gameUIController._TutorialController.triggerTutorial("knockbox_tutorial");
    }
    public void DeliverOrder()
    {
        bellCollider.enabled = true;
    }
    /// <summary>
    /// Puts every shop list into tutorial mode; SupplyCargoEnd and PlaceCargoItems switch it off
    /// again.
    /// </summary>
    public void SupplyCargoStart()
    {
        foreach(ShopList list in shopLists)
        {
            list.TutorialActive(true);
        }
    }

    public void SupplyCargoEnd()
    {
        foreach (GameObject item in shopGlowObjectsOne)
        {
            item.SetActive(false);
        }
        foreach (ShopList list in shopLists)
        {
            list.TutorialActive(false);
        }
    }

    /// <summary>
    /// In the first shop stage only the supply buttons are interactable and the first glow set is
    /// shown. The colliders of shelvesToIgnore, each of which needs a BoxCollider, stay off until
    /// PlaceCargoItems restores them.
    /// </summary>
    public void ShopStageOneStart()
    {
        pcCollider.enabled = true;
        foreach (GameObject item in shopGlowObjectsOne)
        {
            item.SetActive(true);
        }
        foreach (ShopList list in shopLists)
        {
            list.TutorialActive(true);
        }
        foreach (GameObject shelf in shelvesToIgnore)
        {
            shelf.GetComponent<BoxCollider>().enabled = false;
        }
        foreach (Ricimi.CleanButton button in shopUIButtons)
        {
            button.interactable = false;
        }
        foreach (Ricimi.CleanButton button in supplyUIButtons)
        {
            button.interactable = true;
        }
    }
    public void ShopStageOneEnd()
    {
        foreach (GameObject item in shopGlowObjectsOne)
        {
            item.SetActive(false);
        }
    }
    /// <summary>
    /// Swaps button access relative to stage one, shows the second glow set and opens the cafe
    /// canvas.
    /// </summary>
    public void ShopStageTwoStart()
    {
        foreach (Ricimi.CleanButton button in shopUIButtons)
        {
            button.interactable = true;
        }
        foreach (Ricimi.CleanButton button in supplyUIButtons)
        {
            button.interactable = false;
        }
        foreach (GameObject item in shopGlowObjectsTwo)
        {
            item.SetActive(true);
        }
        MainSystemController.MainController._gameUIController.cafeCanvasController.EnableCanvas();
    }

    /// <summary>
    /// Re-enables both button groups and hides the second glow set. It then orders one unit each of
    /// coffee beans and short cups as warehouse cargo and one espresso machine as regular cargo,
    /// looked up by item identifier through the save system, and finally closes the canvas.
    /// </summary>
    public void ShopStageTwoEnd()
    {
        foreach (Ricimi.CleanButton button in shopUIButtons)
        {
            button.interactable = true;
        }
        foreach (Ricimi.CleanButton button in supplyUIButtons)
        {
            button.interactable = true;
        }
        foreach (GameObject item in shopGlowObjectsTwo)
        {
            item.SetActive(false);
        }
        List<WarehouseItem> coffeeCargo = new List<WarehouseItem>();
        coffeeCargo.Add(new WarehouseItem(MainSystemController.MainController.saveSystem.GetInventoryItemByIdn("coffee_beans_brasil_standard"), 1));
        var shortCupCargo = MainSystemController.MainController.saveSystem.GetInventoryItemByIdn("shortcup");
        coffeeCargo.Add(new WarehouseItem(shortCupCargo, 1));
        CargoManager.instance.OrderWarehouseCargo(coffeeCargo);

        //Order machine
        List<CargoItem> machineCargo = new List<CargoItem>();
        machineCargo.Add(new CargoItem(MainSystemController.MainController.saveSystem.GetInventoryItemByIdn("espressomachine_1"), 1));
        CargoManager.instance.OrderCargo(machineCargo);
        MainSystemController.MainController._gameUIController.cafeCanvasController.CloseCanvas();
    }

    public void PlaceCargoItems()
    {
        foreach (ShopList list in shopLists)
        {
            list.TutorialActive(false);
        }
        foreach (GameObject shelf in shelvesToIgnore)
        {
            shelf.GetComponent<BoxCollider>().enabled = true;
        }
    }
    public void TriggerTutorialComplete()
    {
        MainSystemController.MainController._gameUIController._TutorialController.triggerTutorial("tutorials_completed");
        MainSystemController.MainController.customerManager.customerSpawnAllowed = true;
        MainSystemController.MainController.cafeController.isTutorialCompleted = true;
        MainSystemController.MainController.utilityController.BuyClub();
    }
    public void SaveTheGameTutorial()
    {
        MainSystemController.MainController._gameUIController._TutorialController.triggerTutorial("savethegame_tutorial");
    }
    public void EnableSave()
    {
        MainSystemController.MainController.cafeController.CanGameSaved = true;
    }
    public void PreparationEndMethod()
    {
        MainSystemController.MainController.utilityController.DisableAllActions();
        MainSystemController.MainController.FuseBox.TurnOffTheFuseBox();
    }
    #endregion
}
