/*
 * Drives every NavMesh-moving character in the cafe from one component: queue customers, roaming
 * non-customers, body guards and parking cars, choosing behaviour each frame by
 * damageHandler._charType. Customers walk the barista queue, turn toward the counter or the person
 * ahead, grumble after long waits and run an order countdown once ordered. OrderDelivered settles
 * pay, popularity and sounds, then sends the customer to a free chair or out. Leaving always goes
 * through LeaveShop, which releases any chair, picks the exit or parked-car spawn point and asks
 * the matching manager to destroy the character; Update also destroys it on reaching the exit.
 * One-shot completion callbacks fire once when the agent arrives and are then cleared.
 */
using System;
using System.Collections;
using TorviRa;
using Photon.Pun;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

public class Customer : InteractableItem
{
    [Header("Customer Setup")]
    public CustomerAnimationController _CustomerAnimationController;
    public SatisfactionSystem satisfactionSystem;
    public DamageHandler damageHandler;
    public CustomerOrder CustomerOrder;
    /// <summary>
    /// Seconds left on the current order. SetData overwrites it and DeliverTimeExpireNum lowers it
    /// every frame until it reaches zero.
    /// </summary>
    public float currentOrderExpireTime = 60f;

    [Header("Canvas Setup")]
    public Canvas orderCanvas;
    public TMP_Text orderText;
    public Image orderImage;
    float lastRotationCorrectTime = 0;
    /// <summary>
    /// Raised when the countdown runs out, just before the order is failed with
    /// Satisfaction.timeOut.
    /// </summary>
    public bool isOrderTimeExpired = false;

    /// <summary>
    /// Guards StartDeliverTimeExpire so one order starts one countdown. StopDeliverTimeExpire and
    /// ForceStopDeliverTimeExpire clear it.
    /// </summary>
    public bool isOrdered = false;
    /// <summary>
    /// Seconds spent queued behind another customer. Once it reaches grumbleHoldTime, Update may
    /// start a grumble.
    /// </summary>
    private float customerWaitingTimeOnQue;

    [Header("Wait Times")]
    private float minWaitTimeOnTable = 45f;
    private float maxWaitTimeOnTable = 120f;
    /// <summary>
    /// Awake sets this to 300, so an Inspector value does not survive.
    /// </summary>
    public float maxDeliveryTime = 60f;
    /// <summary>
    /// Serves two purposes: the minimum queue wait before grumbling, and in PlayGrumble the minimum
    /// gap between two grumbles.
    /// </summary>
    float grumbleHoldTime = 60f;
    [Header("Agents")]
    NavMeshAgent meshAgent;

    public string customerName = "";
    [Header("Statements")]
    public bool isCustomerActive = true;
    /// <summary>
    /// Only the y component is read; Update uses it as a yaw while isLookingAtRandomAngle is set.
    /// </summary>
    public Vector3 lookingRandomAngleDir = Vector3.zero;
    /// <summary>
    /// Slot index handed to the managers' Clear…Data calls when this character releases its place;
    /// -1 until a manager sets it.
    /// </summary>
    public int customerManagerTargetPositionIndex = -1;
    public bool isBeatable = true;

    private CustomerManager customerManager;
    private NonCustomerManager nonCustomerManager;
    private CarParkingManager carParkingManager;
    private BodyGuardManager bodyGuardManager;

    [Header("Related")]
    public GameObject parkedCarCustomerSpawnPoint;
    public Customer parkedCar;

    private Table currentTable;
    public TargetPositions currentChair;
    
    [Header("Initialize Order")]
    public bool isGotInitializeOrder = false;
    public float orderInitializeLeftTimer = 0f;

    public bool isCustomerMoving;
    public bool isCustomerSitting;
    public bool isCustomerLeaving = false;
    public bool isCustomerSmoking;
    public bool isGrumbling;
    /// <summary>
    /// Time of the last grumble start. PlayGrumble needs grumbleHoldTime to pass since then, and
    /// StopGrumble is allowed 2 s after it.
    /// </summary>
    float lastGrumbledTime;
    /// <summary>
    /// Grumble cooldown. It drops by 0.4 per second while not grumbling, and a grumble may start
    /// only below 1. After StopGrumble sets it to 10, that takes (10 - 1) / 0.4 = 22.5 s; after a
    /// lost coin flip sets it to 15, it takes 35 s.
    /// </summary>
    float grumbledAllower = 0f;
    public bool isLookingAtRandomAngle = false;

    /// <summary>
    /// Time the walk back to the parked car began. Update ignores arrival for the first second,
    /// while remainingDistance may still describe the previous or a pending path.
    /// </summary>
    private float customerMoveTowardsParkedCarTime = 0;

    private float lastBodyGuardDefendTime;

    public bool isCustomerMovingTowardsParkedCar = false;
    public bool isCustomerArrivedToParkedCar = false;
    public bool isCustomerCompletedOrder = false;
    public bool isDirtinessAllowed = true;

    /// <summary>
    /// One-shot callbacks. Update invokes each one when its character type reaches its destination,
    /// then sets it to null so it fires once.
    /// </summary>
    public Action<Customer> moveCompletionAction;
    Action<Customer> nonCustomerMoveCompletionAction;
    Action<Customer> parkingCarMoveCompletionAction;

    Action<Customer> _customerStatusChangeAction;
    BaristaQueue _baristaQueue;

    TargetPositions currentPosition;

    public bool isNonCustomer = false;
    public bool isNonCustomerActivated = false;
    public bool isCarParking = false;

    public CustomerStatus customerStatus;

    /// <summary>
    /// Queue slot this customer is walking to; the slot's AssignedCustomer points back here while
    /// it is reserved.
    /// </summary>
    private TargetPositions _targetPosition;
    public TargetPositions TargetPosition
    {
        get => _targetPosition;
        set
        {
            // Reassigning the same slot returns early, so the agent is not re-pathed and the slot
            // is not released.
            if (value == _targetPosition) return;

            // Releases the old slot only if it still names this customer, so a slot already handed
            // to someone else is left alone.
            if (_targetPosition != null && _targetPosition.AssignedCustomer == this)
            {
                _targetPosition.AssignedCustomer = null;
            }

            // SetDestination also stores the field and reserves the new slot. The assignment below
            // matters when value is null: the old slot is released and nothing is assigned.
            if (value)
            {
                SetDestination(value);
            }
            _targetPosition = value;
        }
    }
    /// <summary>
    /// Only the front customer of a queue whose orderIndex is 0 can be dismissed, and only after
    /// the tutorial.
    /// </summary>
    public bool CanBeDismissed()
    {
        if (!MainSystemController.MainController.cafeController.isTutorialCompleted) return false;

        if (_baristaQueue != null && _baristaQueue.orderIndex == 0 && _baristaQueue.GetCustomerByQueueIndex(0) == this)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Runs the failed-order path of OrderDelivered with natural satisfaction and amount 0: no
    /// payment, negative sound, and the customer leaves.
    /// </summary>
    public void DismissCustomer()
    {
        OrderDelivered(Satisfaction.natural, 0, true);
    }
    public BaristaQueue BaristaQueue
    {
        get => _baristaQueue;
        set
        {
            if (value == _baristaQueue) return;

            _baristaQueue = value;
        }
    }
    /// <summary>
    /// Starts the agent walking and marks the slot as taken by this customer. Status becomes Moving
    /// until MovementCompleted sets WaitingOrder.
    /// </summary>
    void SetDestination(TargetPositions destination)
    {
        customerStatus = CustomerStatus.Moving;
        meshAgent.SetDestination(destination.transform.position);
        _targetPosition = destination;
        destination.AssignedCustomer = this;
    }
    /// <summary>
    /// Stores the order, its countdown length and its queue. This does not start the countdown;
    /// StartDeliverTimeExpire does.
    /// </summary>
    public void SetData(CustomerOrder order, float deliveryTime, BaristaQueue queue)
    {
        CustomerOrder = order;
        currentOrderExpireTime = deliveryTime;
        _baristaQueue = queue;
    }
    /// <summary>
    /// Hooked up by InitializeCustomer. Update calls it only when this customer is first in line
    /// and within 0.125 of its destination.
    /// </summary>
    public void MovementCompleted(Customer customer)
    {
        customerStatus = CustomerStatus.WaitingOrder;
    }
    /// <summary>
    /// Caches components and manager singletons for Start, Update and the movement methods.
    /// orderCanvas must already be assigned, because its camera is set here.
    /// </summary>
    void Awake()
    {
        effect = GetComponent<HighlightPlus.HighlightEffect>();
        _CustomerAnimationController = GetComponent<CustomerAnimationController>();
        satisfactionSystem = GetComponent<SatisfactionSystem>();
        customerManager = CustomerManager.instance;
        nonCustomerManager = NonCustomerManager.instance;
        carParkingManager = CarParkingManager.instance;
        bodyGuardManager = BodyGuardManager.instance;
        meshAgent = GetComponent<NavMeshAgent>();
        damageHandler = GetComponent<DamageHandler>();
        orderCanvas.worldCamera = Camera.main;

        // The name is drawn from the male list when there is no DamageHandler, otherwise from the
        // list for the handler's gender.
        if (damageHandler != null) customerName = MainSystemController.MainController.customerManager.GetRandomCustomerName(damageHandler.isGenderMale);
        else customerName = MainSystemController.MainController.customerManager.GetRandomCustomerName(true);

        maxDeliveryTime = 300f;
    }

    public BaristaQueue GetQueue()
    {
        return _baristaQueue;
    }

    void Start()
    {
        // Customers and non-customers walk at a random 1.5 to 4 and start the looping random-look
        // coroutine. Parking cars get 10 to 20, and body guards get the speed from
        // BodyGuardManager.
        if (damageHandler._charType == CharType.customer)
        {
            meshAgent.speed = UnityEngine.Random.Range(1.5f, 4f);
            StartCoroutine("isLookingAtRandomAngleNum");
        }

        if(damageHandler._charType == CharType.nonCustomer)
        {
            meshAgent.speed = UnityEngine.Random.Range(1.5f, 4f);
            StartCoroutine("isLookingAtRandomAngleNum");

            // Non-customers show their head canvas as soon as they spawn, updated with an empty
            // text.
            orderCanvas.gameObject.SetActive(true);
            orderCanvas.gameObject.GetComponent<CustomerHeadCanvas>().UpdateCanvas(CharType.nonCustomer, "");
        }

        if (damageHandler._charType == CharType.bodyGuard) meshAgent.speed = MainSystemController.MainController.bodyGuardManager.GetBodyGuardSpeed(true);

        if (damageHandler._charType == CharType.parkingCar)
        {
            meshAgent.speed = UnityEngine.Random.Range(10f, 20f);
        }

        if(damageHandler._charType == CharType.customer)
        {
            // A customer that spawned with a ready order has its expiry worked out by
            // CustomerManager as soon as it starts.
            if (isGotInitializeOrder)
            {
                MainSystemController.MainController.customerManager.CalculateOrderTimeExpire(this);
            }
        }
    }

    /// <summary>
    /// Update sets moveCompletionAction to null after invoking it, so this must be called again
    /// before each move whose arrival should set WaitingOrder. Calling it twice before an arrival
    /// subscribes the handler twice.
    /// </summary>
    public void InitializeCustomer()
    {
        moveCompletionAction += MovementCompleted;
    }

    /// <summary>
    /// Handles a player tap on a queued customer. Taps are ignored once the customer is done,
    /// seated or leaving, and also while the tablet or club view is active.
    /// </summary>
    public override void interactObject()
    {
        if(damageHandler._charType == CharType.customer)
        {
            if(isCustomerCompletedOrder) return;
            if(isCustomerSitting) return;
            if(isCustomerLeaving) return;

            if (MainSystemController.MainController.cafeController.isTutorialCompleted)
            {
                if(MainSystemController.MainController.utilityController.isTabletEnable || MainSystemController.MainController.utilityController._isClubActive) return;
                // Queue position: the front customer (index 0) only plays a sound. Positions up to
                // 2 swap lineup while the queue's orderIndex is 0; any other position also only
                // plays the sound.
                int index = customerManager.FindCustomerIndex(this);

                if (index == 0) MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("DisplacementSound");
                else if (index <= 2 && _baristaQueue.orderIndex == 0) customerManager.SwitchCustomerLineUp(this);
                else MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("DisplacementSound");
            }
        }
    }

    /// <summary>
    /// Finds a body guard target. Item1 says an active non-customer is within 10 m, Item2 is its
    /// position, Item3 says it is within 1 m and alive (strike range), and Item4 is the character.
    /// Example: the first entry is active and 5 m away, so the result is (true, its position,
    /// false, it).
    /// </summary>
    public (bool,Vector3, bool, Customer) CheckNonCustomerFar()
    {
        for (int i = 0; i < MainSystemController.MainController.nonCustomerManager.nonCustomers.Count; i++)
        {
            // Scanning stops at the first null or not-yet-activated entry, which returns "nothing
            // found". Entries after it are not checked.
            if (MainSystemController.MainController.nonCustomerManager.nonCustomers[i] != null && MainSystemController.MainController.nonCustomerManager.nonCustomers[i].isNonCustomerActivated)
            {
                if (Vector3.Distance(transform.position, MainSystemController.MainController.nonCustomerManager.nonCustomers[i].transform.position) <= 10f)
                {
                    // A target within 1 m that is already dead is skipped, and the loop moves on
                    // to the next entry.
                    if (Vector3.Distance(transform.position, MainSystemController.MainController.nonCustomerManager.nonCustomers[i].transform.position) <= 1f)
                    {
                        if(!MainSystemController.MainController.nonCustomerManager.nonCustomers[i].damageHandler.isDead) return (true, MainSystemController.MainController.nonCustomerManager.nonCustomers[i].transform.position, true, MainSystemController.MainController.nonCustomerManager.nonCustomers[i]);
                    }
                    else
                    {
                        return (true, MainSystemController.MainController.nonCustomerManager.nonCustomers[i].transform.position, false, MainSystemController.MainController.nonCustomerManager.nonCustomers[i]);
                    }
                }
            }
            else
            {
                return (false, Vector3.zero, false, null);
            }
        }

        return (false, Vector3.zero, false, null);
    }

    /// <summary>
    /// Per-frame logic in a fixed order: body guard chase, arrival callbacks per type, the moving
    /// flag, sitting, facing, and exit checks. The non-customer arrival check reads
    /// isCustomerMoving before it is refreshed, so it sees last frame's value.
    /// </summary>
    void Update()
    {
        // A body guard runs toward the target. In strike range it calls DamageTaken(1000, 0) on it
        // and plays a punch; with no target it heads back to the exit.
        if(damageHandler._charType == CharType.bodyGuard)
        {
            (bool, Vector3, bool, Customer) checkResult = CheckNonCustomerFar();

            if (checkResult.Item1)
            {
                _CustomerAnimationController.StartRunAnimation();
                if (meshAgent != null && meshAgent.enabled)
                {
                    meshAgent.SetDestination(checkResult.Item2);
                }
                if (checkResult.Item3)
                {
                    MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("BatHit", 0.1f);

                    checkResult.Item4.damageHandler.DamageTaken(1000, 0);
                    _CustomerAnimationController.playPunchLeft();
                    _CustomerAnimationController.StopRunAnimation();
                    lastBodyGuardDefendTime = Time.time;
                }
            }
            else
            {
                if (meshAgent != null && meshAgent.enabled)
                {
                    meshAgent.SetDestination(MainSystemController.MainController.bodyGuardManager.exitPos.transform.position);
                }
            }
        }

        if (isCustomerActive && damageHandler._charType == CharType.customer)
        {
            // Arrival counts only for the customer first in line; customers further back keep
            // their callback until they reach the front.
            if(meshAgent.remainingDistance <= 0.125f && moveCompletionAction != null)
            {
                if(MainSystemController.MainController.customerManager.FindCustomerIndex(this) == 0)
                {
                    moveCompletionAction?.Invoke(this);
                    moveCompletionAction = null;
                }
            }

            // Arrival at the parked car is handled once, guarded by isCustomerArrivedToParkedCar.
            // It sends the car and this customer away together.
            if(parkedCar != null && Time.time - customerMoveTowardsParkedCarTime > 1f)
            {
                if(isCustomerMovingTowardsParkedCar && meshAgent.remainingDistance <= 0.25f && !isCustomerArrivedToParkedCar)
                {
                    isCustomerArrivedToParkedCar = true;
                    ParkedCarLeaveWithCustomer();
                }
            }
        }

        if(isCustomerActive && damageHandler._charType == CharType.nonCustomer)
        {
            if(isCustomerMoving)
            {
                // On arrival a non-customer becomes activated, which makes it a target for
                // CheckNonCustomerFar.
                if (meshAgent.remainingDistance <= 0.1f)
                {
                    if(nonCustomerMoveCompletionAction != null) 
                    {
                        nonCustomerMoveCompletionAction?.Invoke(this);
                        nonCustomerMoveCompletionAction = null;
                        isNonCustomerActivated = true;
                    }
                }
            }
        }

        if(isCustomerActive)
        {
            if (isCustomerActive && damageHandler._charType == CharType.parkingCar)
            {
                if(isCustomerMoving)
                {
                    // Cars use a looser 1.75 arrival radius than walkers (0.1 to 0.25).
                    if (meshAgent.remainingDistance <= 1.75f)
                    {
                        if(parkingCarMoveCompletionAction != null) 
                        {
                            parkingCarMoveCompletionAction?.Invoke(this);
                            parkingCarMoveCompletionAction = null;
                        }
                    }
                }
            }

            // The moving flag is derived from agent velocity every frame. The sit and facing logic
            // below depend on it.
            if(meshAgent.velocity.sqrMagnitude > 0f)
            {
                isCustomerMoving = true;
            }
            else
            {
                isCustomerMoving = false;
            }

            // Sitting is tracked by distance to the claimed chair. Within 0.65 m the sit animation
            // starts; once leaving and 0.65 m or more away, the stand animation plays.
            if(currentChair != null)
            {
                if(!isCustomerLeaving && !isCustomerSitting)
                {
                    if (Vector3.Distance(transform.position, currentChair.transform.position) <= 0.65f) 
                    {
                        _CustomerAnimationController.playStartCampChair_InteractionFunc(this);
                        isCustomerSitting = true;
                    }
                }
                else if(isCustomerLeaving && isCustomerSitting)
                {
                    if(Vector3.Distance(transform.position, currentChair.transform.position) >= 0.65f)
                    {
                        _CustomerAnimationController.playStopCampChair_InteractionFunc(this);
                        isCustomerSitting = false;
                    }
                }
            }
            else
            {
                // The chair was released (LeaveShop or LeaveChairNum set it to null) while still
                // seated, so the character stands at once.
                if(isCustomerLeaving && isCustomerSitting)
                {
                    _CustomerAnimationController.playStopCampChair_InteractionFunc(this);
                    isCustomerSitting = false;
                }
            }
            if(damageHandler._charType == CharType.customer)
            {
                // Facing logic for a customer standing still in the queue and not bound for a
                // chair.
                if(!isCustomerLeaving && !isCustomerSitting && currentChair == null)
                {
                    if(!isCustomerMoving)
                    {
                        int currentOrder = customerManager.FindCustomerIndex(this);
                        if (currentOrder == 0)
                        {
                            Vector3 lookAtPos = Vector3.zero;
                            // The front customer faces the player's animation controller while
                            // orderIndex is 0, and otherwise the assigned barista. If neither
                            // applies, lookAtPos stays zero and it turns toward the world origin.
                            if(_baristaQueue.orderIndex == 0)
                            {
                                lookAtPos = MainSystemController.MainController._animationController.transform.position;
                            }
                            else if(_baristaQueue.assignedBarista)
                            {
                                lookAtPos = _baristaQueue.assignedBarista.transform.position;
                            }

                            Quaternion rotation = Quaternion.LookRotation(lookAtPos - transform.position);
                            transform.rotation = Quaternion.Slerp(transform.rotation, rotation, 1.25f * Time.deltaTime);
                        }
                        else
                        {
                            // Customers further back are handled only when the one ahead exists.
                            // Their wait time grows, grumbling is tried, and they face the player
                            // within 2 m, else the customer ahead, else their random yaw.
                            if(currentOrder >= 1)
                            {
                                if(_baristaQueue.GetCustomerByQueueIndex(currentOrder-1) != null) 
                                {
                                    customerWaitingTimeOnQue += Time.deltaTime;
                                    if(!isGrumbling) grumbledAllower -= Time.deltaTime/2.5f;
                                    if(!isGrumbling && customerWaitingTimeOnQue >= grumbleHoldTime && grumbledAllower < 1f) 
                                    {
                                        // Past the wait threshold with the cooldown below 1, a
                                        // coin flip decides: grumble now, or push the cooldown to
                                        // 15 (35 s at 0.4/s) before the next try.
                                        if(UnityEngine.Random.Range(0,2) == 0) PlayGrumble();
                                        else grumbledAllower = 15f;
                                    }
                                    else if(isGrumbling && Time.time - lastGrumbledTime > 2f) StopGrumble();

                                    if(Vector3.Distance(MainSystemController.MainController._animationController.transform.position, transform.position) <= 2f)
                                    {
                                        Quaternion look = Quaternion.LookRotation(MainSystemController.MainController._animationController.transform.position - transform.position);
                                        transform.rotation = Quaternion.Slerp(transform.rotation, look, 1.75f * Time.deltaTime);
                                    }
                                    else if(!isLookingAtRandomAngle)
                                    {
                                        Quaternion rotation = Quaternion.LookRotation(_baristaQueue.GetCustomerByQueueIndex(currentOrder-1).transform.position - transform.position);
                                        transform.rotation = Quaternion.Slerp(transform.rotation, rotation, 1.25f * Time.deltaTime);
                                    }
                                    else
                                    {
                                        transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(0, lookingRandomAngleDir.y, 0), 1.25f * Time.deltaTime);
                                    }
                                }
                            }
                            lastRotationCorrectTime = Time.time;
                        }
                    }
                }
            }
            else if (damageHandler._charType == CharType.nonCustomer)
            {
                if(!isCustomerMoving)
                {
                    Quaternion rotation = Quaternion.LookRotation(MainSystemController.MainController._animationController.transform.position - transform.position);
                    transform.rotation = Quaternion.Slerp(transform.rotation, rotation, 1.25f * Time.deltaTime);
                }
            }
            else if (damageHandler._charType == CharType.bodyGuard)
            {
                if(!isCustomerMoving)
                {
                    Quaternion rotation = Quaternion.LookRotation(MainSystemController.MainController._animationController.transform.position - transform.position);
                    transform.rotation = Quaternion.Slerp(transform.rotation, rotation, 1.25f * Time.deltaTime);
                }
            }

            // A leaving character with no chair is destroyed on reaching its manager's exit,
            // passing 0 as the second argument. The radius is 1 m for customers and cars and 5 m
            // for non-customers.
            if(isCustomerLeaving && !isCustomerSitting && currentChair == null)
            {
                if(damageHandler._charType == CharType.customer)
                {
                    if(Vector3.Distance(transform.position, customerManager.exitPos.position) <= 1f)
                    {
                        MainSystemController.MainController.customerManager.DestroyCustomer(this, 0);
                    }
                }
                else if(damageHandler._charType == CharType.nonCustomer)
                {
                    if(Vector3.Distance(transform.position, nonCustomerManager.exitPos.position) <= 5f)
                    {
                        MainSystemController.MainController.nonCustomerManager.DestroyNonCustomer(this, 0);
                    }
                }
                else if (damageHandler._charType == CharType.parkingCar)
                {
                    if(Vector3.Distance(transform.position, carParkingManager.exitPos.position) <= 1f)
                    {
                        MainSystemController.MainController.carParkingManager.DestroyCarParking(this, 0);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Only the first call per order counts, because isOrdered blocks repeats. The coroutine is
    /// stopped by name before starting so two countdowns never run together. During the tutorial
    /// the flag is set but no countdown runs.
    /// </summary>
    public void StartDeliverTimeExpire()
    {
        if (!isOrdered)
        {
            if (MainSystemController.MainController.cafeController.isTutorialCompleted)
            {
                StopCoroutine("DeliverTimeExpireNum");
                StartCoroutine("DeliverTimeExpireNum");
            }
            isOrdered = true;
        }
    }

    public void StopDeliverTimeExpire()
    {
        isOrdered = false;
        StopCoroutine("DeliverTimeExpireNum");
    }

    /// <summary>
    /// Beyond stopping the countdown, this ends any grumble and hides and disables the head canvas.
    /// </summary>
    public void ForceStopDeliverTimeExpire()
    {
        isOrdered = false;
        StopGrumble();
        orderCanvas.gameObject.GetComponent<CustomerHeadCanvas>().DisableCanvas();
        orderCanvas.gameObject.SetActive(false);
        StopCoroutine("DeliverTimeExpireNum");
    }

    /// <summary>
    /// Counts down once per frame at end of frame. The shared order timer text is updated only
    /// while the queue's orderIndex is 0. At zero the customer is toasted, flagged and failed with
    /// timeOut.
    /// </summary>
    public IEnumerator DeliverTimeExpireNum()
    {
        while (currentOrderExpireTime > 0f) 
        {
            yield return new WaitForEndOfFrame();
            currentOrderExpireTime -= Time.deltaTime;
            // The loop ends once the value is at or below zero, so the last display may be
            // slightly negative; GetTimeInFormat truncates, for example -0.3 to 00:00.
            if(_baristaQueue.orderIndex == 0) MainSystemController.MainController._gameUIController.orderListController.orderTimeExpire.text = GetTimeInFormat(currentOrderExpireTime);
        }
        
        ToastMessageSystem.SendInfoWithTranslation("UI Text","CustomerTimeExpire",3f,true,true,false,false,"");
        isOrderTimeExpired = true;
        StopGrumble();
        
        OrderDelivered(Satisfaction.timeOut, 0, true);
    }

    public void PlayGrumble()
    {
        // A new grumble needs grumbleHoldTime (60 s by default) since the previous one started, on
        // top of the cooldown check in Update.
        if(!isGrumbling && Time.time - lastGrumbledTime > grumbleHoldTime)
        {
            isGrumbling = true;
            lastGrumbledTime = Time.time;
            orderCanvas.gameObject.SetActive(true);
            orderCanvas.gameObject.GetComponent<CustomerHeadCanvas>().UpdateCanvas(damageHandler._charType, "Grumble");
        }
    }

    public void StopGrumble()
    {
        if(isGrumbling)
        {
            orderCanvas.gameObject.SetActive(false);
            isGrumbling = false;
            // Restarts the cooldown at 10, so Update waits about 22.5 s before another grumble is
            // allowed.
            grumbledAllower = 10f;
        }
    }

    /// <summary>
    /// Loops by starting a fresh copy of itself. After 0 to 15 s, a coin flip picks either no
    /// random look or a yaw from 0 to 359 (integer Range excludes 360); that state is held 5 to 10
    /// s before the next cycle.
    /// </summary>
    public IEnumerator isLookingAtRandomAngleNum()
    {
        yield return new WaitForSeconds(UnityEngine.Random.Range(0f, 15f));

        if(UnityEngine.Random.Range(0,2) == 0) 
        {
            lookingRandomAngleDir = Vector3.zero;
            isLookingAtRandomAngle = false;
        }
        else 
        {
            lookingRandomAngleDir = new Vector3(0,UnityEngine.Random.Range(0,360),0);
            isLookingAtRandomAngle = true;
        }

        yield return new WaitForSeconds(UnityEngine.Random.Range(5f, 10f));
        StartCoroutine("isLookingAtRandomAngleNum");
    }

    /// <summary>
    /// Truncates to whole seconds before splitting. Example: 125.7 gives (int)125, then 125 / 60 =
    /// 2 and 125 % 60 = 5, which prints "02:05".
    /// </summary>
    public string GetTimeInFormat(float leftTime)
    {
        var minutes = (int)leftTime / 60;
        var seconds = (int)leftTime % 60;

        string str = minutes.ToString("D2") + ":" + seconds.ToString("D2");
        return str;
    }

    /// <summary>
    /// Settles an order through one of three branches: failed (amount 0 or flagged failed), good
    /// (natural, happy, excellent) or bad (bad, worst). Any other satisfaction with a nonzero,
    /// unflagged amount only sets the completion flags. Every path then moves the queue forward.
    /// </summary>
    public void OrderDelivered(Satisfaction s, int orderAmount, bool isOrderFailed = false)
    {
        // The countdown is stopped first, so a timeout cannot fire on an order that is already
        // settled.
        StopDeliverTimeExpire();
        // The non-short-circuit | evaluates both sides; either one routes to the failure branch,
        // where nothing is paid.
        if(orderAmount == 0 | isOrderFailed)
        {
            MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("OrderNotCompleted");

            orderCanvas.gameObject.SetActive(false);
            satisfactionSystem.PlaySatisfaction(s);
            _CustomerAnimationController.DirtIntentionally();
            // The last ClearCustomerData argument is false while CustomerManager reports a police
            // ambush, and true otherwise.
            if(!MainSystemController.MainController.customerManager.policeAmbushed) customerManager.ClearCustomerData(this, customerManagerTargetPositionIndex, -1, true);
            else customerManager.ClearCustomerData(this, customerManagerTargetPositionIndex, -1, false);

            if(damageHandler != null)
            {
                if(damageHandler.isGenderMale) MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("MaleCustomerSatisfactionNegative");
                else MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("FemaleCustomerSatisfactionNegative");
            }

            LeaveShop(CustomerManager.QueueClearType.CustomerLeave);
		}
        else if(s == Satisfaction.natural || s == Satisfaction.happy || s == Satisfaction.excellent)
        {
            MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("OrderCompleted");

            orderCanvas.gameObject.SetActive(false);
            satisfactionSystem.PlaySatisfaction(s);

            if (s == Satisfaction.happy || s == Satisfaction.excellent)
            {
                if(damageHandler != null)
                {
                    if(damageHandler.isGenderMale) MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("MaleCustomerSatisfactionPositive");
                    else MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("FemaleCustomerSatisfactionPositive");
                }
            }
            else if(s == Satisfaction.natural)
            {
                if(damageHandler != null)
                {
                    if(damageHandler.isGenderMale) MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("MaleCustomerSatisfactionNeutral");
                    else MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("FemaleCustomerSatisfactionNeutral");
                }
            }

            // A random tip box receives the tip when at least one exists. With none, no tip is
            // added.
            if (MainSystemController.MainController.propsSystem.tipBoxes.Count >= 1)
            {
                int selectedTipBox = UnityEngine.Random.Range(0, MainSystemController.MainController.propsSystem.tipBoxes.Count);

                MainSystemController.MainController.propsSystem.tipBoxes[selectedTipBox].AddTip(s);
            }
            
            float orderArrangedAsPrice = 0;

            // With a barista assigned, the price comes from this customer's own order; otherwise
            // it comes from the order list's completed prices.
            if(_baristaQueue.assignedBarista)
            {
                orderArrangedAsPrice = GetOrderPrice(CustomerOrder);
            }
            else
            {
                orderArrangedAsPrice = MainSystemController.MainController.customerManager.orderListController.GetCompletedOrderPrices();
            }

            // The skill bonuses compound. With base 10, skill 1 returning 0.1 and skill 0
            // returning 0.2: 10 becomes 11, then 13.2. Happy then multiplies by 0.9, giving 11.88.
            if (MainSystemController.MainController.cafeSkillsController.cafeSkills[1].isUnlocked) orderArrangedAsPrice += orderArrangedAsPrice * MainSystemController.MainController.cafeSkillsController.cafeSkills[1].GetSkillValue();
            if (MainSystemController.MainController.cafeSkillsController.cafeSkills[0].isUnlocked) orderArrangedAsPrice += orderArrangedAsPrice * MainSystemController.MainController.cafeSkillsController.cafeSkills[0].GetSkillValue();

            // Natural pays 80% and adds 5 to 9 popularity, happy pays 90% and adds 10 to 14, and
            // excellent pays in full and adds 20 to 24 (integer Range excludes the max).
            if (s == Satisfaction.natural)
            {
                orderArrangedAsPrice *= 0.8f;
                MainSystemController.MainController.cafeController.popularityController.AddPopularity(UnityEngine.Random.Range(5,10));
            }
            else if (s == Satisfaction.happy)
            {
                orderArrangedAsPrice *= 0.9f;
                MainSystemController.MainController.cafeController.popularityController.AddPopularity(UnityEngine.Random.Range(10,15));
            }
            else if (s == Satisfaction.excellent)
            {
                MainSystemController.MainController.cafeController.popularityController.AddPopularity(UnityEngine.Random.Range(20,25));
            }

            Economy.AddToCurrency(orderArrangedAsPrice);
            // Picks animation state 1 or 2; the integer Range excludes 3.
            _CustomerAnimationController.OrderCompletedAnimationState(UnityEngine.Random.Range(1, 3));

            // Working hours are checked first, so a chair is only claimed (CheckSetCanSitChair
            // marks it full) when the customer will actually sit.
            if(MainSystemController.MainController.cafeController.isInCafeWorkingHours().Item1 && CheckSetCanSitChair())
            {
                customerManager.ClearCustomerData(this, customerManagerTargetPositionIndex, -1, true);
                if (meshAgent != null && meshAgent.enabled)
                {
                    // The Chair component lives on the same object as the claimed TargetPositions;
                    // the agent walks to its interaction point.
                    meshAgent.SetDestination(currentChair.GetComponent<Chair>().customerInteractionPoint.transform.position);
                }
                
                float randWaitTimeOnTable = UnityEngine.Random.Range(minWaitTimeOnTable,maxWaitTimeOnTable);
                // Started by name with an argument so LeaveImmediatelyChair can stop it by name.
                StartCoroutine("LeaveChairNum", randWaitTimeOnTable);
            }
            else
            {
                customerManager.ClearCustomerData(this, customerManagerTargetPositionIndex, -1, true);
                LeaveShop(CustomerManager.QueueClearType.CustomerLeave);
            }
        }
        else if(s == Satisfaction.bad || s == Satisfaction.worst)
        {
            MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("OrderNotCompleted");
            
            float orderArrangedAsPrice = 0;
            if(_baristaQueue.assignedBarista)
            {
                orderArrangedAsPrice = GetOrderPrice(CustomerOrder);
            }
            else
            {
                orderArrangedAsPrice = MainSystemController.MainController.customerManager.orderListController.GetCompletedOrderPrices();
            }

            if (MainSystemController.MainController.cafeSkillsController.cafeSkills[1].isUnlocked) orderArrangedAsPrice += orderArrangedAsPrice * MainSystemController.MainController.cafeSkillsController.cafeSkills[1].GetSkillValue();
            if (MainSystemController.MainController.cafeSkillsController.cafeSkills[0].isUnlocked) orderArrangedAsPrice += orderArrangedAsPrice * MainSystemController.MainController.cafeSkillsController.cafeSkills[0].GetSkillValue();

            // Bad orders still pay a reduced share: worst pays 25% and costs 20 popularity, bad
            // pays 50% and costs 10. The same skill bonuses apply before the cut.
            if (s == Satisfaction.worst)
            {
                orderArrangedAsPrice *= 0.25f;
                MainSystemController.MainController.cafeController.popularityController.DecreasePopularity(20);
            }
            else if (s == Satisfaction.bad)
            {
                orderArrangedAsPrice *= 0.5f;
                MainSystemController.MainController.cafeController.popularityController.DecreasePopularity(10);
            }

            if(damageHandler != null)
            {
                if(damageHandler.isGenderMale) MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("MaleCustomerSatisfactionNegative");
                else MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("FemaleCustomerSatisfactionNegative");
            }

            Economy.AddToCurrency(orderArrangedAsPrice);

            orderCanvas.gameObject.SetActive(false);
            satisfactionSystem.PlaySatisfaction(s);
            _CustomerAnimationController.OrderCompletedAnimationState(UnityEngine.Random.Range(1, 3));
            _CustomerAnimationController.DirtIntentionally();
            customerManager.ClearCustomerData(this, customerManagerTargetPositionIndex, -1, true);
            LeaveShop(CustomerManager.QueueClearType.CustomerLeave);
        }

        // Set on every path. It makes interactObject ignore this customer from now on.
        isCustomerCompletedOrder = true;

        MainSystemController.MainController.customerManager.lastOrderDeliveredTime = Time.time;
        // Advances the remaining customers now that this one has left the front of the queue.
        MainSystemController.MainController.customerManager.MoveCustomers();
    }

    /// <summary>
    /// Adds each item's price plus each recipe's price at its chosen cup size. An order with both
    /// lists empty costs 0.
    /// </summary>
    public float GetOrderPrice(CustomerOrder order)
    {
        float orderPrice = 0;

        foreach (var VARIABLE in order.itemOrders)
        {
            orderPrice += VARIABLE.itemPrice;
        }
        foreach (var VARIABLE in order.recipeOrders)
        {
            orderPrice += VARIABLE.coffeeRecipe.GetSizePrice(VARIABLE.cupSize);
        }

        return orderPrice;
    }

    /// <summary>
    /// Half the time a non-customer tries for a free chair and stays 45 to 120 s. Otherwise, or
    /// when no chair is free, it walks to destination. A zero vector means there is nowhere to go,
    /// so it leaves. The callback is kept only on the walk path.
    /// </summary>
    public void MoveNonCustomer(Vector3 destination, Action<Customer> moveCompletionAction = null)
    {
        if(UnityEngine.Random.Range(0,2) == 0) //sit to chair
        {
            if(CheckSetCanSitChair())
            {
                if (meshAgent != null && meshAgent.enabled)
                {
                    meshAgent.SetDestination(currentChair.GetComponent<Chair>().customerInteractionPoint.transform.position);
                }

                float randWaitTimeOnTable = UnityEngine.Random.Range(minWaitTimeOnTable,maxWaitTimeOnTable);
                StartCoroutine("LeaveChairNum", randWaitTimeOnTable);
            }
            else
            {
                if(destination != Vector3.zero)
                {
                    if(moveCompletionAction != null) nonCustomerMoveCompletionAction = moveCompletionAction;
                    if (meshAgent != null && meshAgent.enabled)
                    {
                        meshAgent.SetDestination(destination);
                    }
                }
                else
                {
                    LeaveShop(CustomerManager.QueueClearType.CustomerLeave);
                }
            }
        }
        else
        {
            if(destination != Vector3.zero)
            {
                if(moveCompletionAction != null) nonCustomerMoveCompletionAction = moveCompletionAction;
                if (meshAgent != null && meshAgent.enabled)
                {
                    meshAgent.SetDestination(destination);
                }
            }
            else
            {
                LeaveShop(CustomerManager.QueueClearType.CustomerLeave);
            }
        }
    }

    /// <summary>
    /// Same contract as the walk path of MoveNonCustomer: a zero destination sends the car away,
    /// otherwise the callback waits for arrival within 1.75.
    /// </summary>
    public void MoveParkingCars(Vector3 destination, Action<Customer> moveCompletionAction = null)
    {
        if(destination != Vector3.zero)
        {
            if(moveCompletionAction != null) parkingCarMoveCompletionAction = moveCompletionAction;
            if (meshAgent != null && meshAgent.enabled)
            {
                meshAgent.SetDestination(destination);
            }
        }
        else
        {
            LeaveShop(CustomerManager.QueueClearType.CustomerLeave);
        }
    }

    public void MoveNonCustomerTrigger()
    {
        // After a random 5 to 12 s, the non-customer releases its manager slot and leaves.
        Invoke("MoveNonCustomerRoam", UnityEngine.Random.Range(5f, 12f));
    }

    public void MoveNonCustomerRoam()
    {
        nonCustomerManager.ClearNonCustomerData(this, customerManagerTargetPositionIndex, -1);
        LeaveShop(CustomerManager.QueueClearType.CustomerLeave);
    }

    public void MoveParkingCarTrigger()
    {
        ParkingCarTriggerCustomerSpawn();
    }

    /// <summary>
    /// Asks CustomerManager to spawn the customer who arrives by this car.
    /// </summary>
    public void ParkingCarTriggerCustomerSpawn()
    {
        MainSystemController.MainController.customerManager.SpawnParkedCarCustomer(this);
    }

    public void PlayOrderSound()
    {
        if(damageHandler.isGenderMale) MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("MaleCustomerSatisfactionNeutral");
        else MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("FemaleCustomerSatisfactionNeutral");
    }

    /// <summary>
    /// Sets the flags Update watches. Arrival counts once the agent is within 0.25 and at least 1 s
    /// has passed since this call.
    /// </summary>
    public void CustomerArrivedBackParkedCarTrigger(Vector3 destination)
    {
        if (meshAgent != null && meshAgent.enabled)
        {
            meshAgent.SetDestination(destination);
        }
        isCustomerMovingTowardsParkedCar = true;
        customerMoveTowardsParkedCarTime = Time.time;
    }

    /// <summary>
    /// The car releases its parking slot and leaves, and this customer's data is cleared with 0 and
    /// false as the last two arguments.
    /// </summary>
    private void ParkedCarLeaveWithCustomer()
    {
        if(parkedCar != null)
        {
            carParkingManager.ClearParkingCarData(parkedCar.GetComponent<Customer>(), parkedCar.GetComponent<Customer>().customerManagerTargetPositionIndex, -1);
            parkedCar.GetComponent<Customer>().LeaveShop(CustomerManager.QueueClearType.CustomerLeave);
            customerManager.ClearCustomerData(this, customerManagerTargetPositionIndex, 0, false);
        }
    }

    public void LeaveImmediatelyChair()
    {
        // Cancels the pending seated timer, releases the chair and leaves at once.
        StopCoroutine("LeaveChairNum");
        if(currentChair != null) if(currentChair.isFull) 
            {
                currentChair.isFull = false;
                currentChair = null;
            }
        LeaveShop(CustomerManager.QueueClearType.CustomerLeave);
    }

    /// <summary>
    /// Spends waitingTime in total, raising isCustomerLeaving 1.5 s before the chair is released.
    /// Example: 60 s gives 58.5 s seated, then 1.5 s flagged as leaving.
    /// </summary>
    public IEnumerator LeaveChairNum(float waitingTime)
    {
        float leavePredict = 1.5f;
        yield return new WaitForSeconds(waitingTime-leavePredict);
        isCustomerLeaving = true;
        yield return new WaitForSeconds(leavePredict);
        if(currentChair != null) if(currentChair.isFull) 
            {
                currentChair.isFull = false;
                currentChair = null;
            }
        // Non-customers free their manager slot here. Customers already cleared theirs in
        // OrderDelivered before sitting.
        if(damageHandler._charType == CharType.nonCustomer) nonCustomerManager.ClearNonCustomerData(this, customerManagerTargetPositionIndex, -1);
        LeaveShop(CustomerManager.QueueClearType.CustomerLeave);
    }

    /// <summary>
    /// Claims the first chair not marked full, setting isFull at once so no other character takes
    /// it in the same frame. Returns false when every chair is full or the list is empty.
    /// </summary>
    private bool CheckSetCanSitChair()
    {
        for (int i = 0; i < customerManager.chairs.Count; i++)
        {
            if(!customerManager.chairs[i].isFull)
            {
                currentChair = customerManager.chairs[i].GetComponent<TargetPositions>();
                customerManager.chairs[i].isFull = true;
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Sends a character out according to its type. The destroy call passes 60 as the second
    /// argument, while Update passes 0 when the exit is reached. writeComment is forwarded only for
    /// CafeClosed.
    /// </summary>
    public void LeaveShop(CustomerManager.QueueClearType clearType, bool writeComment = true)
    {
        if(damageHandler._charType == CharType.customer)
        {
            // A customer gives up its chair before leaving, so the sitting logic in Update sees no
            // chair and plays the stand animation.
            if(currentChair != null) if(currentChair.isFull) 
            {
                currentChair.isFull = false;
                currentChair = null;
            }
            
            isCustomerLeaving = true;

            if(clearType == CustomerManager.QueueClearType.PoliceAmbush)
            {
                // Police ambush always adds 2.25 to 3.25 to speed; other leaves add 1 to 3.5 one
                // time in four.
                if(meshAgent != null && meshAgent.enabled) meshAgent.speed += UnityEngine.Random.Range(2.25f, 3.25f);

                // Customers who came by car head back to the car's spawn point, and Update then
                // sends the car away with them. The others walk to the exit.
                if(parkedCar != null)
                {
                    CustomerArrivedBackParkedCarTrigger(parkedCar.parkedCarCustomerSpawnPoint.transform.position);
                }
                else
                {
                    if (meshAgent != null && meshAgent.enabled)
                    {
                        meshAgent.SetDestination(customerManager.exitPos.position);
                    }
                }

                MainSystemController.MainController.customerManager.DestroyCustomer(this, 60);
            }
            else
            {
                if(meshAgent != null && meshAgent.enabled) if(UnityEngine.Random.Range(0,4) == 0) meshAgent.speed += UnityEngine.Random.Range(1f, 3.5f);

                if(parkedCar != null)
                {
                    CustomerArrivedBackParkedCarTrigger(parkedCar.parkedCarCustomerSpawnPoint.transform.position);
                }
                else
                {
                    if (meshAgent != null && meshAgent.enabled)
                    {
                        meshAgent.SetDestination(customerManager.exitPos.position);
                    }
                }

                // One leaving customer in ten runs out.
                if(UnityEngine.Random.Range(0,10) == 0) _CustomerAnimationController.StartRunAnimation();
                
                // At closing time any grumble ends and a closed-time satisfaction is shown, with
                // writeComment passed through.
                if(clearType == CustomerManager.QueueClearType.CafeClosed)
                {
                    StopGrumble();
                    satisfactionSystem.PlaySatisfaction(Satisfaction.closedTime, writeComment);
                }

                MainSystemController.MainController.customerManager.DestroyCustomer(this, 60);
            }
        }
        else if(damageHandler._charType == CharType.nonCustomer)
        {
            // Non-customers also release a chair, always get 1.5 to 3 extra speed and run half the
            // time.
            if(currentChair != null) if(currentChair.isFull) 
            {
                currentChair.isFull = false;
                currentChair = null;
            }
            isCustomerLeaving = true;
            if (meshAgent != null && meshAgent.enabled)
            {
                meshAgent.speed += UnityEngine.Random.Range(1.5f, 3f);
                meshAgent.SetDestination(nonCustomerManager.exitPos.position);
            }
            if(UnityEngine.Random.Range(0,2) == 0) _CustomerAnimationController.StartRunAnimation();
            MainSystemController.MainController.nonCustomerManager.DestroyNonCustomer(this, 60);
        }
        else if(damageHandler._charType == CharType.parkingCar)
        {
            // Cars hold no chair, so they only speed up and head for the car-park exit.
            isCustomerLeaving = true;
            if (meshAgent != null && meshAgent.enabled)
            {
                meshAgent.speed += UnityEngine.Random.Range(1.5f, 3f);
                meshAgent.SetDestination(carParkingManager.exitPos.position);
            }
            MainSystemController.MainController.carParkingManager.DestroyCarParking(this, 60);
        }
    }

    public void DestroyImmediately()
    {
        Destroy(gameObject);
    }

    /// <summary>
    /// States for customerStatus. In this class SetDestination sets Moving and MovementCompleted
    /// sets WaitingOrder.
    /// </summary>
    public enum CustomerStatus
    {
        Idle = 0,
        WaitingOrder = 1,
        Moving = 2,
        Sitting = 3,
        Leaving = 4,
        Grumbling = 5,
        CompletedOrder = 6,
    }
}
