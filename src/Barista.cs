/*
 * Drives one staff character in the café: it moves the character with a NavMeshAgent, keeps the
 * working, waiting and moving flags that BaristaAnimationController reads every frame to set
 * animator parameters, and shows status prompts on a head canvas. A caller hands MoveTo a
 * MovementData. MoveTo starts the path, and Update watches for arrival, then invokes the stored
 * completion action and turns the character toward the target object. PlayAnimation and
 * StopAnimations switch the work flags and the warning icon. The PromptText overloads write to the
 * canvas and copy the same status into baristaStatus, so the last prompt can be read back.
 */
using HighlightPlus;
using JetBrains.Annotations;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using DG.Tweening;
using UnityEngine.Localization.Settings;
using UnityEngine.ResourceManagement.AsyncOperations;
using static Customer;

public class Barista : InteractableItem
{
    [Header("Barista Setup")]
    public BaristaAnimationController _BaristaAnimationController;
    public DamageHandler damageHandler;
    [Header("Canvas Setup")]
    public BaristaHeadCanvas baristaCanvas;
    private float lastRotationCorrectTime = 0f;

    [Header("Agents")]
    NavMeshAgent meshAgent;
    [CanBeNull] private MovementData _movementData;

    [Header("Wait Times")]
    private float minWaitTimeOnTable = 45f;
    private float maxWaitTimeOnTable = 120f;

    [Header("Initialize Order")]
    public bool isGotInitializeOrder = false;
    public float orderInitializeLeftTimer = 0f;

    public string baristaName = "";
    public bool isBaristaActive = true;
    [Header("Statements")]
    public bool isBaristaWorking = false;
    [Header("Statements")]
    public bool isCleanerWorking = false;
    [Header("Statements")]
    public bool isBaristaRequiredResource = false;
    public bool isCustomerMoving = false;
    public bool isCustomerSitting = false;
    public bool isCustomerLeaving = false;
    public bool isCustomerSmoking = false;
    public bool isGrumbling = false;
    private float lastGrumbledTime = 0f;
    private float grumbledAllower = 0f;
    public bool isLookingAtRandomAngle = false;
    public Vector3 lookingRandomAngleDir = Vector3.zero;
    private float customerMoveTowardsParkedCarTime = 0f;
    private float lastBodyGuardDefendTime = 0f;
    public float customerWaitingTimeOnQue = 0f;
    public bool isCustomerMovingTowardsParkedCar = false;
    public bool isCustomerArrivedToParkedCar = false;
    public bool isCustomerCompletedOrder = false;

    public int customerManagerTargetPositionIndex = -1;

    public bool isBeatable = true;
    public bool isDirtinessAllowed = false;

    public BaristaStatus baristaStatus = new BaristaStatus();

    /// <summary>
    /// Kept across moves: MoveTo replaces it only when the new MovementData carries an action, so a
    /// later move with no callback invokes the previous one again on arrival.
    /// </summary>
    System.Action<Barista> moveCompletionAction;

    [Header("Barista")]
    public bool isBarista = false;
    public InteractableItem activeItem;
    private bool isPathActive = false;

    public GameObject[] workSuits;
    public StaffAI.StaffData _StaffData;

    /// <summary>
    /// Caches sibling components. baristaCanvas has no lookup here, so it must be assigned in the
    /// inspector before Awake dereferences it to hand the canvas the main camera.
    /// </summary>
    void Awake()
    {
        effect = GetComponent<HighlightEffect>();
        _BaristaAnimationController = GetComponent<BaristaAnimationController>();
        meshAgent = GetComponent<NavMeshAgent>();
        damageHandler = GetComponent<DamageHandler>();
        baristaCanvas.canvas.worldCamera = Camera.main;
    }

    void Start()
    {
        CharType charType = damageHandler._charType;
    }

    /// <summary>
    /// Always clears every work flag and the warning first, so at most one state is set afterwards.
    /// For a Barista, true sets the working flag and false shows the warning and sets the resource
    /// flag. For any other staff type, true sets the cleaner flag and false leaves everything
    /// cleared.
    /// </summary>
    public void PlayAnimation(StaffAI.StaffType type, bool isWorkingOrWaiting)
    {
        StopAnimations();

        if (type == StaffAI.StaffType.Barista)
        {
            if (isWorkingOrWaiting)
            {
                isBaristaWorking = true;
            }
            else
            {
                baristaCanvas.warningObj.SetActive(true);
                isBaristaRequiredResource = true;
            }
        }
        else
        {
            if (isWorkingOrWaiting)
            {
                isCleanerWorking = true;
            }
        }
    }

    public void StopAnimations()
    {
        isBaristaWorking = false;
        isCleanerWorking = false;
        isBaristaRequiredResource = false;
        baristaCanvas.warningObj.SetActive(false);
    }

    /// <summary>
    /// Stores the staff data; BaristaAnimationController.Update reads its StaffType every frame. It
    /// hides every suit, then shows index 0, 1 or 2 by experience, so workSuits needs at least
    /// three entries. An experience value outside the three checked leaves all suits hidden.
    /// </summary>
    public void SetBaristaExperience(StaffAI.StaffData staffData)
    {
        _StaffData = staffData;

        for (int i = 0; i < workSuits.Length; i++)
        {
            workSuits[i].SetActive(false);
        }

        if (staffData.StaffPropertySet.Experience == StaffPropertySet.StaffExperience.Novice)
        {
            workSuits[0].SetActive(true);
        }
        else if (staffData.StaffPropertySet.Experience == StaffPropertySet.StaffExperience.Intermediate)
        {
            workSuits[1].SetActive(true);
        }
        else if (staffData.StaffPropertySet.Experience == StaffPropertySet.StaffExperience.Expert)
        {
            workSuits[2].SetActive(true);
        }
    }

    /// <summary>
    /// Clears the stored text so baristaStatus holds only the enum. If there is no canvas,
    /// baristaStatus is left unchanged.
    /// </summary>
    public void PromptText(CustomerStatus status)
    {
        if (baristaCanvas != null)
        {
            baristaCanvas.SetStatus(status);

            baristaStatus.baristaStatus = status;
            baristaStatus.baristaStatusText = "";
        }
    }

    /// <summary>
    /// Free text is always recorded under the WaitingOrder status, whatever status was shown
    /// before.
    /// </summary>
    public void PromptText(string promptText, Sprite iconImage = null)
    {
        if (baristaCanvas != null)
        {
            baristaCanvas.PromptText(promptText);

            baristaStatus.baristaStatus = CustomerStatus.WaitingOrder;
            baristaStatus.baristaStatusText = promptText;
        }
    }

    /// <summary>
    /// The localized lookup may finish at once when the table is already loaded. In that case the
    /// text is shown in this call; otherwise it is shown from the Completed callback on a later
    /// frame.
    /// </summary>
    public void PromptText(string localizationTableString, string localizationKeyString)
    {
        var nameOp = LocalizationSettings.StringDatabase.GetLocalizedStringAsync(localizationTableString, localizationKeyString);
        if (nameOp.IsDone)// is already present in memory ?
            PromptText(nameOp.Result);
        else
        {
            nameOp.Completed += (obj) =>
            {
                PromptText(obj.Result);
            };
        }
    }

    public override void interactObject()
    {
        if (damageHandler._charType == CharType.barista)
        {
            if (isCustomerCompletedOrder)
                return;

            if (isCustomerSitting)
                return;

            if (isCustomerLeaving)
                return;

            if (MainSystemController.MainController.cafeController.isTutorialCompleted == false)
            {
                return;
            }
        }
    }

    /// <summary>
    /// isCustomerMoving is refreshed only while the barista is active. After Died it keeps its last
    /// value, and the animation controller keeps driving InputMagnitude from it.
    /// </summary>
    void Update()
    {
        if (isBaristaActive == true)
        {
            if (meshAgent.velocity.sqrMagnitude > 0)
            {
                isCustomerMoving = true;
            }
            else
            {
                isCustomerMoving = false;

                if (activeItem != null)
                {
                }
            }
        }

        if (MainSystemController.MainController._gameUIController._playerInput != null)
        {
            if (MainSystemController.MainController._gameUIController._playerInput.actions.FindAction("PrefDELETE").WasPressedThisFrame())
            {
            }
        }

        // Arrival needs both the distance within stopping distance and no path left on the agent.
        // Clearing isPathActive first makes the completion fire once for each MoveTo.
        if (isPathActive)
        {
            if (meshAgent.remainingDistance <= meshAgent.stoppingDistance)
            {
                if (!meshAgent.hasPath)
                {
                    isPathActive = false;
                    moveCompletionAction?.Invoke(this);
                    if (_movementData != null)
                    {
                        if (_movementData.targetObject != null)
                        {
                            // Tweens the facing over 1 second toward a point that takes only the
                            // target's x and keeps the character's own y and z. _movementData is
                            // cleared only when it had a target object.
                            transform.DOLookAt(new Vector3(_movementData.targetObject.transform.position.x, transform.position.y, transform.position.z), 1, AxisConstraint.None);
                            _movementData = null;
                        }
                    }
                }
            }
        }

    }

    /// <summary>
    /// Truncates to whole seconds before splitting. For example, 125.7 becomes 125, which gives 2
    /// minutes and 5 seconds, shown as "02:05".
    /// </summary>
    public string GetTimeInFormat(float leftTime)
    {
        int showingMinutes = ((int)leftTime) / 60;
        int showingSeconds = ((int)leftTime) % 60;

        return showingMinutes.ToString("D2") + ":" + showingSeconds.ToString("D2");
    }

    /// <summary>
    /// The callback is stored even when the agent is missing or disabled, but then no path starts
    /// and isPathActive is not set, so the callback waits for a later successful move.
    /// </summary>
    public void MoveTo(MovementData movementData)
    {
        if (movementData.moveCompletionAction != null)
        {
            moveCompletionAction = movementData.moveCompletionAction;
        }
        if (meshAgent != null)
        {
            if (meshAgent.enabled == true)
            {
                isPathActive = true;
                _movementData = movementData;

                // Jitters the target so several characters sent to one spot don't stack: x moves
                // by up to 0.25 toward negative and z by up to 0.25 toward positive, and y is
                // fixed at 0.575. For example, (2, 0, 3) could become (1.9, 0.575, 3.2).
                float randomMinX = Random.Range(-0.25f, 0f);
                float randomPlusZ = Random.Range(0f, 0.25f);

                meshAgent.SetDestination(new Vector3(movementData.destination.x + randomMinX, 0.575f, movementData.destination.z + randomPlusZ));
            }
        }

    }
}

/// <summary>
/// Bundles one move request: the object to face on arrival, the world destination, and an optional
/// action that receives the arriving Barista.
/// </summary>
[System.Serializable]
public class MovementData
{
    public GameObject targetObject;
    public Vector3 destination;
    public System.Action<Barista> moveCompletionAction;
    public MovementData(GameObject targetObject, Vector3 destination, System.Action<Barista> moveCompletionAction = null)
    {
        this.targetObject = targetObject;
        this.destination = destination;
        this.moveCompletionAction = moveCompletionAction;
    }
}

/// <summary>
/// Last prompt shown on the head canvas: the status enum and, for text prompts, the text itself.
/// </summary>
public class BaristaStatus
{
    public CustomerStatus baristaStatus;
    public string baristaStatusText;
}
