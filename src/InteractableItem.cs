/*
 * Base component for world objects the player can highlight, pick up, stack, place or trigger,
 * shared in a multiplayer session through Photon. Awake caches the highlight effect, the rigidbody
 * and each collider object's layer, so SetLayer can later swap those layers and restore them. The
 * SetItemData overloads rebuild an object from saved spawn or machine data and then register it
 * with the spawn manager. Slotted items are found through the spawn manager by ID, and fill
 * contents through the save system's inventory items by identifier; destroyRoomObject and
 * OnDestroy unregister the object. Stacking is kept two-way: a child holds stackParent and the
 * parent lists the child in _stackedItemObjects, and subclasses override interactObject and
 * pickUpItem to give each kind of object its behaviour.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Photon.Pun;
using Photon.Realtime;
using System;
using BaristaSimulator.Save;
using HighlightPlus;
using DG.Tweening;

[RequireComponent(typeof(HighlightEffect))]
public class InteractableItem : MonoBehaviourPunCallbacks
{
    #region Variables
    #region SaveVariables
    [HideInInspector]
    public string prefabName;
    /// <summary>
    /// -1 means no ID; the saved slot arrays use the same -1 for an empty slot, and GetParentID
    /// returns it for an unstacked item.
    /// </summary>
    public int itemID = -1;
    #endregion
    /// <summary>
    /// pickUpItem, and the overrides shown here, return at once when canPickedUp is false.
    /// </summary>
    public bool canPickedUp,canDestroyable,isBuildItem;
    public BuildingGhostData ghostData;
    [HideInInspector]
    public AnimationController _playerAnimationController;

    public interactableType _type;

    public bool isInteractable =true;

    [Header("Stack Count")]
    public int maxStackCount;
    [Header("Corresponding Item")]
    public InventoryItem correspodingItem;

    /// <summary>
    /// Cached highlight component. setInteractable only toggles highlighting while this is set, so
    /// DisableHighlightEffect stops highlighting without removing the component.
    /// </summary>
    protected HighlightEffect effect;

    /// <summary>
    /// Items resting on or placed in this one. Each entry's stackParent should point back here;
    /// setStackParent and removeFromStackList keep both sides in step.
    /// </summary>
    public List<InteractableItem> _stackedItemObjects = new List<InteractableItem>();

   
   

    /// <summary>
    /// Cached in Awake and may be null when the object has no Rigidbody, which ToggleRigidbody
    /// allows for.
    /// </summary>
    Rigidbody body;

    public float itemPickTime = 0.125f;

    /// <summary>
    /// When false, getInteractable reports false whatever the highlight state.
    /// </summary>
    public bool isMouseInteractionAllowed = true;
    
    [Header("Item Front")]
    public Transform itemFront;

    public AudioClip placeSound;

    /// <summary>
    /// Written by changeInteractionStateRPC on every client that receives the RPC.
    /// </summary>
    [HideInInspector]
    public bool canInteractableInServer = true;

    public InteractableItem stackParent;

    public ElectricSwitch electricSwitch;

    public GameObject[] colliderObjects;
    /// <summary>
    /// Layers of colliderObjects recorded in Awake in the same order, so SetLayer(true) can put
    /// each one back by index.
    /// </summary>
    [HideInInspector]
    private List<int> colliderObjectsLayerReferences = new List<int>();

    public delegate void interactionCallback();

    /// <summary>
    /// Raised by the base pickUpItem after the pickup manager takes the item. The LightningItem and
    /// MusicBox overrides do not raise it.
    /// </summary>
    public event interactionCallback DestroyRequest;

    #endregion

    #region Getter-Setters
    private bool _isOccupied = false;

    public bool IsOccupied
    {
        get
        {
            return _isOccupied;
        }
        set
        {
            _isOccupied = value;
        }
    }
    #endregion

    #region Unity Methods

    /// <summary>
    /// The layer list is filled only here, and SetLayer(true) indexes into it, so this must have
    /// run first; subclass Awake methods reach it through base.Awake.
    /// </summary>
    protected void Awake()
    {
        effect = GetComponent<HighlightEffect>();
        body = GetComponent<Rigidbody>();
        for (int i = 0; i < colliderObjects.Length; i++)
        {
            colliderObjectsLayerReferences.Add(colliderObjects[i].layer);
        }
    }
    #endregion

    #region SavingMethods
    
    /// <summary>
    /// Only drops the cached reference. The HighlightEffect component stays, and getInteractable
    /// still reads it directly.
    /// </summary>
    public void DisableHighlightEffect(){
        effect = null;
    }

    public void EnableHighlightEffect(){
        effect = GetComponent<HighlightEffect>();
    }

    /// <summary>
    /// Falls back to the object's own position when no itemFront transform is assigned.
    /// </summary>
    public Vector3 GetItemFrontPosition()
    {
        if (itemFront != null)
        {
            return itemFront.position;
        }
        else
        {
            return transform.position;
        }
    }

    /// <summary>
    /// false moves every assigned collider object to layer 29. true gives each one back the layer
    /// it had in Awake, matched by array index. Null entries are skipped in both cases.
    /// </summary>
    public void SetLayer(bool stat)
    {
        if (!stat)
        {
            for (int i = 0; i < colliderObjects.Length; i++)
            {
                if (colliderObjects[i] != null)
                {
                    colliderObjects[i].layer = 29;
                }
            }
        }
        else
        {
            for (int i = 0; i < colliderObjects.Length; i++)
            {
                if (colliderObjects[i] != null)
                {
                    colliderObjects[i].layer = colliderObjectsLayerReferences[i];
                    
                }
            }
        }
    }

    /// <summary>
    /// The lightest overload: it records the ID and prefab name and registers with the spawn
    /// manager, restoring no contents.
    /// </summary>
    public virtual void SetItemData(int itemID,string prefabName){
        this.prefabName = prefabName;
        this.itemID = itemID;
        MainSystemController.MainController.spawnManager.AddToList(this);

    }

    /// <summary>
    /// Restores a loose item from save data. Storage slots are rebuilt in saved order, and -1
    /// becomes a null entry so empty slots keep their position; for example, saved IDs [4, -1, 7]
    /// become [item 4, null, item 7]. Every non-negative slot ID must already resolve through
    /// spawnManager.GetItemByID, because its component is read straight from the result.
    /// </summary>
    public virtual void SetItemData(SpawnItem spawnData,SpawnManager spawnManager){
        prefabName = spawnData.PrefabName;
        itemID = spawnData.ItemId;

        if(spawnData.StorageData != null && GetComponent<ItemStorage>())
        {
            List<InteractableItem> tmpList = new List<InteractableItem>();
            for (int i = 0; i < spawnData.StorageData.Value.SlottedItemIdsLength; i++)
            {
                int slotItemID = spawnData.StorageData.Value.SlottedItemIds(i);
                if(slotItemID != -1)
                {
                    tmpList.Add(spawnManager.GetItemByID(slotItemID).GetComponent<InteractableItem>());
                }
                else
                {
                    tmpList.Add(null);
                }
            }
            GetComponent<ItemStorage>().AddListToSlots(tmpList);
        }

        if(spawnData.ContainerData !=null && GetComponent<Container>()){
            
            List<CupFill> fillList = new List<CupFill>();
            for (int i = 0; i < spawnData.ContainerData.Value.FillListLength; i++)
            {
                var fill = spawnData.ContainerData.Value.FillList(i).Value;

                // Fill entries whose identifier matches no inventory item are dropped, so the
                // restored list can be shorter than the saved one.
                var item = MainSystemController.MainController.saveSystem.inventoryItems.Find(x=>x.identifierName.Equals(fill.FillItemIdn));
                
                if(item){
                    fillList.Add(new CupFill(item,fill.FillAmount,fill.FillTemp));
                }
            }
            // The list is assigned before UpdateFillColor and UpdateFillGfx so both draw the
            // restored contents.
            GetComponent<Container>().fillList = fillList;
            GetComponent<Container>().UpdateFillColor();
            GetComponent<Container>().UpdateFillGfx();
        }

        // Here the interactable type, not a component check, picks the branch, so a warehouse
        // package is expected to carry a WarehouseCargoItem. Entries with an unknown identifier
        // are skipped.
        if(_type == interactableType.warehousePackage){

            List<WarehouseItem> _tmpList = new List<WarehouseItem>();

            for (int i = 0; i < spawnData.WarehouseDataLength; i++)
            {
                var item = MainSystemController.MainController.saveSystem.GetInventoryItemByIdn(spawnData.WarehouseData(i).Value.ItemIdn);

                if(item){
                    _tmpList.Add(new WarehouseItem(item,spawnData.WarehouseData(i).Value.Amount));
                }
            }
            GetComponent<WarehouseCargoItem>().warehouseItem = _tmpList;
        }

        // A cargo box takes its inventory item from the saved identifier and passes that item's
        // building data on to its CargoObject as ghost data.
        if(_type == interactableType.CargoBox){
            correspodingItem = MainSystemController.MainController.saveSystem.GetInventoryItemByIdn(spawnData.InventoryItemIdn);
            GetComponent<CargoObject>().ghostData = correspodingItem.buildigData;
        }

        // Registration happens last, after all contents are restored.
        MainSystemController.MainController.spawnManager.AddToList(this);
    }

    /// <summary>
    /// Restores a machine. Storage slots go to the refrigerator's own item storage for the two
    /// fridge types, and otherwise to an ItemStorage if one is present. A hand machine's container
    /// fill is rebuilt the same way as a loose container's.
    /// </summary>
    public virtual void SetItemData(BaristaSimulator.Save.MachineData machineData,SpawnManager spawnManager){
        prefabName = machineData.PrefabName;
        itemID = machineData.ItemId;
        
        BaseMachine bm = GetComponent<BaseMachine>();

        if(machineData.StorageData != null)
        {
            List<InteractableItem> tmpList = new List<InteractableItem>();
            for (int i = 0; i < machineData.StorageData.Value.SlottedItemIdsLength; i++)
            {
                int slotItemID = machineData.StorageData.Value.SlottedItemIds(i);
                if(slotItemID != -1)
                {
                    tmpList.Add(spawnManager.GetItemByID(slotItemID).GetComponent<InteractableItem>());
                }
                else
                {
                    tmpList.Add(null);
                }
            }


            if(_type == interactableType.MiniFridge || _type == interactableType.SaleFridge){
                GetComponent<Refrigerator>().itemStorage.AddListToSlots(tmpList);
            }
            else if(GetComponent<ItemStorage>()){
                GetComponent<ItemStorage>().AddListToSlots(tmpList);
            }
            
        }

        if(machineData.HandMachineContainer != null && GetComponent<BaseHandMachine>())
        {
            List<CupFill> fillList = new List<CupFill>();
            for (int i = 0; i < machineData.HandMachineContainer.Value.FillListLength; i++)
            {
                var fill = machineData.HandMachineContainer.Value.FillList(i).Value;

                var item = MainSystemController.MainController.saveSystem.inventoryItems.Find(x=>x.identifierName.Equals(fill.FillItemIdn));
                
                if(item){
                    fillList.Add(new CupFill(item,fill.FillAmount,fill.FillTemp));
                }
            }
            GetComponent<BaseHandMachine>().machineContainer.fillList = fillList;

            GetComponent<BaseHandMachine>().machineContainer.UpdateFillGfx();
           
        }


        // The machine is initialized with its save flag set before its slots and fixed containers
        // are refilled.
        if(bm){
            bm.Initialize(true);

            // Saved functions are matched to the machine's functions by index, and saved entries
            // past bm.machineFunctions.Length are ignored. Every slot of one function receives
            // that function's saved input or output ID, according to the slot's type.
            for (int i = 0; i < machineData.MachineFunctionsLength; i++)
            {
                if(bm.machineFunctions.Length > i){
                    foreach (var slot in bm.machineFunctions[i].slots)
                    { 
                        if(machineData.MachineFunctions(i) != null){
                            if(slot.GetComponent<MachineSlot>().type == SlotType.input){
                                // -1 leaves the slot empty. Otherwise the item goes through
                                // PutItemToSlot with its usual checks, so an item whose container
                                // type the slot does not accept is not placed.
                                if(machineData.MachineFunctions(i).Value.InputItemId != -1){

                                    spawnManager.GetItemByID(machineData.MachineFunctions(i).Value.InputItemId).GetComponent<InteractableItem>();
                                    slot.GetComponent<MachineSlot>().PutItemToSlot(spawnManager.GetItemByID(machineData.MachineFunctions(i).Value.InputItemId).GetComponent<InteractableItem>());
                                }
                            }
                            else if(slot.GetComponent<MachineSlot>().type == SlotType.output){
                                if(machineData.MachineFunctions(i).Value.OutputItemId != -1){
                                    spawnManager.GetItemByID(machineData.MachineFunctions(i).Value.OutputItemId).GetComponent<InteractableItem>();
                                    slot.GetComponent<MachineSlot>().PutItemToSlot(spawnManager.GetItemByID(machineData.MachineFunctions(i).Value.OutputItemId).GetComponent<InteractableItem>());
                                }
                            }
                        }
                    }

                    // Fixed input and target containers take their saved fill lists directly
                    // rather than through a slot, with unknown identifiers dropped as above.
                    if(bm.machineFunctions[i].hasFixInputContainer){
                        if(machineData.MachineFunctions(i).Value.FixedInputContainerData != null){
                            List<CupFill> fillList = new List<CupFill>();
                            for (int y = 0; y < machineData.MachineFunctions(i).Value.FixedInputContainerData.Value.FillListLength; y++)
                            {
                                var fill = machineData.MachineFunctions(i).Value.FixedInputContainerData.Value.FillList(y).Value;

                                var item = MainSystemController.MainController.saveSystem.inventoryItems.Find(x=>x.identifierName.Equals(fill.FillItemIdn));
                                
                                if(item){
                                    fillList.Add(new CupFill(item,fill.FillAmount,fill.FillTemp));
                                }
                            }
                        bm.machineFunctions[i].inputCup.fillList = fillList;
                        bm.machineFunctions[i].inputCup.UpdateFillGfx();
                        }
                    }

                     if(bm.machineFunctions[i].hasFixTargetContainer){
                        if(machineData.MachineFunctions(i).Value.FixedOutputContainerData != null){
                            List<CupFill> fillList = new List<CupFill>();
                            for (int y = 0; y < machineData.MachineFunctions(i).Value.FixedOutputContainerData.Value.FillListLength; y++)
                            {
                                var fill = machineData.MachineFunctions(i).Value.FixedOutputContainerData.Value.FillList(y).Value;

                                var item = MainSystemController.MainController.saveSystem.inventoryItems.Find(x=>x.identifierName.Equals(fill.FillItemIdn));
                                
                                if(item){
                                    fillList.Add(new CupFill(item,fill.FillAmount,fill.FillTemp));
                                }
                            }
                        bm.machineFunctions[i].targetCup.fillList = fillList;
                        bm.machineFunctions[i].targetCup.UpdateFillGfx();
                        }
                    }
                }
            }

           
        }

       

        // Registered only after slots and containers are restored.
        MainSystemController.MainController.spawnManager.AddToList(this);
    }
    #endregion

    #region OtherMethods
    #region virtual methods
    public virtual void changeInteractionState(Photon.Realtime.Player _player, bool val)
    {

    }

    public virtual void changePickupInteractionState(Photon.Realtime.Player _player, bool val)
    {

    }

    /// <summary>
    /// Denies interaction by default; subclasses that allow it must override this.
    /// </summary>
    public virtual bool isInteractionAllowed(AnimationController _animationController)
    {
        return false;
    }

    /// <summary>
    /// Runs as a Photon RPC on each receiving client. Every client stores the flag, but only the
    /// master client transfers the PhotonView's ownership to the given player.
    /// </summary>
    [PunRPC]
    public virtual void changeInteractionStateRPC(Photon.Realtime.Player _player, bool val)
    {
        canInteractableInServer = val;
        if (PhotonNetwork.IsMasterClient)
        {
            GetComponent<PhotonView>().TransferOwnership(_player);
        }
    }
    public virtual void interactObject()
    {

    }
    [PunRPC]
    public virtual void toggleVisualEffects(bool _state)
    {

    }

    /// <summary>
    /// Switches the highlight only when an effect is held, and asks the overlay controller to show
    /// this item when it becomes interactable.
    /// </summary>
    public virtual void setInteractable(bool _status)
    {
        if(effect)
            effect.highlighted = _status;
        if(_status)
            MainSystemController.MainController._gameUIController._OverlayController.EnableItemOverlay(this);
    }
    /// <summary>
    /// True only when both flags allow interaction and this object's HighlightEffect is currently
    /// highlighted, so the highlight that setInteractable sets also serves as the interactable
    /// state. The component is looked up fresh rather than through the cached effect.
    /// </summary>
    public virtual bool getInteractable()
    {
       
        if(!isInteractable){
            return false;
        }
        
        if(!isMouseInteractionAllowed){
            return false;
        }
        if(GetComponent<HighlightEffect>() != null)
            return (GetComponent<HighlightEffect>().highlighted);

        return false;
    }

    /// <summary>
    /// Casts straight down up to 10 units from the pivot and snaps the object to the hit point;
    /// with nothing below in range, the position is left unchanged.
    /// </summary>
    public virtual void GroundItem(){
        RaycastHit hit;
        if(Physics.Raycast(transform.position,Vector3.down,out hit,10)){
            transform.position = hit.point;
        }
    }

    public virtual void animationStarted()
    {

    }

    public virtual void animationEnded()
    {

    }

    /// <summary>
    /// The order is: hand the item to the pickup manager, raise DestroyRequest, then unlink it from
    /// its stack parent and clear stackParent.
    /// </summary>
    public virtual void pickUpItem()
    {
        if(!canPickedUp){
            return;
        }

        MainSystemController.MainController.pickupManager.PickupItem(this);
        
        if(DestroyRequest != null)
            DestroyRequest.Invoke();


        if (stackParent != null)
        {
            stackParent.removeFromStackList(this);
            stackParent = null;
        }
    }
    public virtual void setStackParent(int _parentView)
    {

    }

    /// <summary>
    /// A null parent is ignored and the current link stays. Otherwise both sides are linked, so the
    /// parent's list and this item's stackParent agree.
    /// </summary>
    public virtual void setStackParent(InteractableItem parent){
        if(parent){
            parent.addToStackList(this);
            stackParent = parent;
        }
    }
    
    /// <summary>
    /// List.Add does not check for duplicates, and removeFromStackList removes one occurrence per
    /// call.
    /// </summary>
    public virtual void addToStackList(InteractableItem _itemAdd)
    {
        _stackedItemObjects.Add(_itemAdd);
    }
    public virtual void removeFromStackList(InteractableItem _itemRemove)
    {
        _stackedItemObjects.Remove(_itemRemove);
    }

    /// <summary>
    /// Clears the player's current interaction target if it is this item, unlinks it from its stack
    /// parent and unregisters it before destroying. OnDestroy performs these same steps again once
    /// Unity destroys the object.
    /// </summary>
    public virtual void destroyRoomObject()
    {

        if(MainSystemController.MainController._animationController.Interactable_Object == this){
            MainSystemController.MainController._animationController.Interactable_Object = null;
        }

        if (stackParent != null)
        {
            stackParent.removeFromStackList(this);
        }
        MainSystemController.MainController.spawnManager.RemoveFromList(this);
        Destroy(this.gameObject);
    }

 

    /// <summary>
    /// true makes the body kinematic, so physics stops moving it. Nothing happens without a
    /// Rigidbody.
    /// </summary>
    public virtual void ToggleRigidbody(bool status){
        if(body){
            body.isKinematic = status;
        }
    }
    #endregion

    #region helperMethods
    public int GetParentID(){
        if(stackParent){
            return stackParent.itemID;
        }
        return -1;
    }
    /// <summary>
    /// Uses a fresh Rigidbody lookup rather than the cached body, and returns false when none
    /// exists.
    /// </summary>
    public bool GetRBStatus(){
        if(GetComponent<Rigidbody>()){
            return GetComponent<Rigidbody>().isKinematic;
        }
        
        return false;
    }
    #endregion
    #endregion

    #region DebugMethods
    /// <summary>
    /// Unity calls Reset in the editor when the component is added or reset, giving the object the
    /// Interactable tag and the layer of that name.
    /// </summary>
    void Reset()
    {
        tag = "Interactable";
        gameObject.layer = LayerMask.NameToLayer("Interactable");
    }


    /// <summary>
    /// Runs however the object is destroyed, so the interaction target, stack link and spawn list
    /// are cleaned up even without destroyRoomObject.
    /// </summary>
    void OnDestroy()
    {
        if(MainSystemController.MainController._animationController.Interactable_Object == this){
            MainSystemController.MainController._animationController.Interactable_Object = null;
        }

        if (stackParent != null)
        {
            stackParent.removeFromStackList(this);
        }

        MainSystemController.MainController.spawnManager.RemoveFromList(this);

    }
    
    
    #endregion

}
