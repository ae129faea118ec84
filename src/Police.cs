/*
 * Drives a police character that walks in, waits and leaves. Update tracks movement from the
 * NavMeshAgent's velocity, fires a one-shot arrival callback, and turns toward
 * MainController._animationController's transform while standing still. It also destroys the
 * character once it comes within 1 unit of the exit while leaving. The first time the character
 * stands still at least a second after spawning, IdleWaitLeaveNum waits 5 to 10 seconds and then
 * calls LeaveShop.
 */
using UnityEngine;
using UnityEngine.AI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using TMPro;

public class Police : MonoBehaviour
{
    [Header("Police Setup")]
    public PoliceAnimationController _PoliceAnimationController;
    public SatisfactionSystem satisfactionSystem;

    [Header("Canvas Setup")]
    public Canvas orderCanvas;
    public TMP_Text orderText;
    public Image orderImage;

    private float lastRotationCorrectTime;

    [Header("Agents")]
    private NavMeshAgent meshAgent;

    [Header("Wait Times")]
    float minWaitTimeOnTable = 45f;
    float maxWaitTimeOnTable = 120f;

    PoliceManager policeManager;

    Table currentTable;

    public bool isPoliceMoving;
    public bool isPoliceLeaving;
    public bool isPoliceSmoking;
    [Header("Statements")]
    public bool isPoliceActive = true;

    public bool isPoliceCompletedOrder;

    public bool isDirtinessAllowed;
    public bool isBeatable;

    private System.Action<Police> moveCompletionAction;

    float spawnTime;

    /// <summary>
    /// Set once the leave countdown starts, so the countdown is never started twice.
    /// </summary>
    bool endSequence = false;

    public int policeManagerTargetPositionIndex = -1;

    private void Awake()
    {
        _PoliceAnimationController = GetComponent<PoliceAnimationController>();
        satisfactionSystem = GetComponent<SatisfactionSystem>();
        policeManager = PoliceManager.instance;
        meshAgent = GetComponent<NavMeshAgent>();
        orderCanvas.worldCamera = Camera.main;
        spawnTime = Time.time;
    }

    private void Update()
    {
        if (isPoliceActive)
        {
            // A remainingDistance of zero while the moving flag is still set counts as arrival;
            // the callback is cleared so it runs only once.
            if (isPoliceMoving && meshAgent.remainingDistance <= 0)
            {
                moveCompletionAction?.Invoke(this);
                moveCompletionAction = null;
            }

            if (meshAgent.velocity.sqrMagnitude > 0f)
            {
                isPoliceMoving = true;
            }
            else
            {
                isPoliceMoving = false;
            }

            if (isPoliceMoving == false && !endSequence)
            {
                // The one-second grace period keeps the agent's zero speed right after spawning
                // from counting as a stop.
                if (Time.time - spawnTime >= 1) 
                {
                    _PoliceAnimationController.StopRunAnimation();
                   StartCoroutine("IdleWaitLeaveNum");
                   endSequence = true;
                }
            }

            if (isPoliceMoving == false)
            {
                Quaternion lookRotation = Quaternion.LookRotation(MainSystemController.MainController._animationController.transform.position - transform.position);
                // Slerps only part of the way each frame, by 1.25 times deltaTime, so the turn
                // eases in instead of snapping.
                transform.rotation = Quaternion.Slerp(transform.rotation, lookRotation, 1.25f * Time.deltaTime);
            }


            if (isPoliceLeaving && isPoliceMoving && Vector3.Distance(transform.position, policeManager.exitPos.position) <= 1f)
            {
                MainSystemController.MainController.policeManager.DestroyPolice(this, 0f);
            }
        }
        
    }

    public IEnumerator IdleWaitLeaveNum()
    {
        yield return new WaitForSeconds(Random.Range(5f, 10f)); //Even Timeout To Leave

        _PoliceAnimationController.StartRunAnimation();
        LeaveShop();
    }

    /// <summary>
    /// A null callback keeps any earlier pending callback instead of clearing it.
    /// </summary>
    public void MoveTo(Vector3 destination, System.Action<Police> moveCompletionAction = null)
    {
        isPoliceMoving = true;

        if (moveCompletionAction != null)
        {
            this.moveCompletionAction = moveCompletionAction;
        }

        meshAgent.SetDestination(destination);
    }

    bool CheckSetCanSitChair()
    {
        return false;
    }

    /// <summary>
    /// Raises the agent's speed by 1.25 for the exit and asks the manager to destroy the character
    /// after 15 seconds, unless Update's exit check does so first; the manager's polices list is
    /// emptied.
    /// </summary>
    public void LeaveShop()
    {
        isPoliceLeaving = true;
        meshAgent.speed += 1.25f;
        meshAgent.SetDestination(policeManager.exitPos.position);
        MainSystemController.MainController.policeManager.DestroyPolice(this, 15f);
        MainSystemController.MainController.policeManager.polices.Clear();
    }
}
