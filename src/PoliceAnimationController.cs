/*
 * Drives a police character's animator, hand IK and held props, and asks the cleaning controller
 * to spawn dirt at random intervals. Awake caches the sibling components. Start launches the
 * footprint and garbage coroutines, each of which waits a random time between the two entries of
 * its timer array. Update sets the animator's InputMagnitude from Police.isPoliceMoving and pins
 * the IK targets and tray to the legacy anchors every frame. The order methods show the tray or
 * coffee prop and tween the IKControl weights with DOTween, killing any earlier tweens first so
 * two tweens never drive the same weight.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.InputSystem;

public class PoliceAnimationController : MonoBehaviour {
    public Animator _PoliceAnimationController;
    public IKControl _IKController;
    public Police _Police;
    public CapsuleCollider MainCollider;
    public DamageHandler _DamageHandler;   
    public Transform customerGarbageSpawnPoint;
    [Header("GameObject Props")]
    public GameObject orderTrayObject;    
    public Transform orderTrayObjectSitting;
    public Transform orderTrayObjectLegacy;
    public GameObject orderCoffeeObject;
    public GameObject orderCoffeeObjectSitting;
    public GameObject orderCoffeeObjectLegacy;
    [Header("IK Target Positions")]
    public GameObject orderIK_RightObj;
    public GameObject orderIK_LeftObj;
    [Header("Tray Target Positions")]
    public GameObject orderTrayIK_RightObj_Sitting;
    public GameObject orderTrayIK_LeftObj_Sitting;
    public GameObject orderTrayIK_RightObj_Legacy;
    public GameObject orderTrayIK_LeftObj_Legacy;
    [Header("Coffee Target Positions")]
    public GameObject orderCoffeeIK_RightObj_Sitting;
    public GameObject orderCoffeeIK_RightObj_Legacy;
    public List<Tween> IK_Tween = new List<Tween>();
    /// <summary>
    /// The duration in seconds of every IK weight tween started by the toggle methods.
    /// </summary>
    float ikHandSmoothSequenceTime = 0.75f;
    /// <summary>
    /// Records the result of OrderCompletedAnimationState: "Fail", "Coffee" or "Tray".
    /// </summary>
    string isHandsPropGot = "";
    /// <summary>
    /// A fixed world Y height for footprint dirt, used in place of the character's own Y.
    /// </summary>
    float customerFootprintYPoint = 0.116f;
    [Header("Footprints")]
    public float[] footPrintsTimer;
    public GameObject[] footPrints;
    [Header("Garbages")]
    public float[] trashThrowTimer;
    public GameObject[] trashPrefabs;
    [Header("Cigarette")]
    public GameObject customerCigarette;
    public GameObject customerCigaretteSpawnPos;
    public GameObject cigarettePrefab;
    /// <summary>
    /// Overwrites any Inspector assignments with components found on this same GameObject.
    /// </summary>
    void Awake() {
        _PoliceAnimationController = GetComponent<Animator>();
        _IKController = GetComponent<IKControl>();
        _Police = GetComponent<Police>();
        MainCollider = GetComponent<CapsuleCollider>();
    }
        
    void Start() {
        StartCoroutine("FootPrintNum");
        StartCoroutine("ThrowGarbageNum");
    }

    /// <summary>
    /// Only a true argument has an effect (it disables the Animator); false leaves the Animator as
    /// it is.
    /// </summary>
    public void DoRagdoll(bool isRagdoll) {
        if (isRagdoll) {
            _PoliceAnimationController.enabled = false;
        }
    }
    public void PropsStatus(bool stat) {
        orderTrayObject.SetActive(stat);
        orderCoffeeObject.SetActive(stat);
    }
    public void Died(bool revive = false) {
        
    }
    /// <summary>
    /// After the random wait, the coroutine drops one broom dirt if the police is active, moving
    /// and allowed to make dirt. In that case it ends without restarting. If the police is not both
    /// active and moving, it schedules itself again.
    /// </summary>
    public IEnumerator FootPrintNum() {   
        yield return new WaitForSeconds(Random.Range(footPrintsTimer[0], footPrintsTimer[1]));
        
        if(_Police.isPoliceActive && _Police.isPoliceMoving) {            
            if(_Police.isDirtinessAllowed) {
                MainSystemController.MainController.cleaningController.CreateDirt(new Vector3(this.transform.position.x, customerFootprintYPoint, this.transform.position.z), this.transform.rotation, DirtType.broom, false);
            }
        }
        else {
            StartCoroutine("FootPrintNum");
        }
    }
    /// <summary>
    /// Follows the same pattern as FootPrintNum, but drops pickup dirt at customerGarbageSpawnPoint
    /// and uses trashThrowTimer for its range.
    /// </summary>
    public IEnumerator ThrowGarbageNum() {        
        yield return new WaitForSeconds(Random.Range(trashThrowTimer[0], trashThrowTimer[1]));

        if (_Police.isPoliceActive && _Police.isPoliceMoving) {
            if (_Police.isDirtinessAllowed) {
                MainSystemController.MainController.cleaningController.CreateDirt(customerGarbageSpawnPoint.position, Quaternion.identity, DirtType.pickup, false);
            }
        }
        else {
            StartCoroutine("ThrowGarbageNum");  
        }
    }
    /// <summary>
    /// Waits 8–15 seconds and drops cigar dirt only if dirt is allowed. The cigarette prop is
    /// hidden in either case.
    /// </summary>
    public IEnumerator CigaretteNum() {
        
        yield return new WaitForSeconds(Random.Range(8f, 15f));        
        if (_Police.isDirtinessAllowed) {
            MainSystemController.MainController.cleaningController.CreateDirt(customerGarbageSpawnPoint.position, Quaternion.identity, DirtType.cigar, false);
        }

        customerCigarette.SetActive(false);
    }
    
    void Update() {
        // Skips the animator update until both cached components exist.
        if(_PoliceAnimationController != null && _Police != null) {
            if (_Police.isPoliceMoving) {
                _PoliceAnimationController.SetFloat("InputMagnitude", 1f);
            }
            else {
                _PoliceAnimationController.SetFloat("InputMagnitude", 0f);                
            }
        }

        // The IK hand targets and the tray are copied to the legacy anchors every frame. This
        // overrides any other placement, including the sitting anchors.
        orderIK_LeftObj.transform.position = orderTrayIK_LeftObj_Legacy.transform.position;
        orderIK_RightObj.transform.position = orderTrayIK_RightObj_Legacy.transform.position;
        orderTrayObject.transform.position = orderTrayObjectLegacy.position;
    }
    public void clearKillTweensNullFromList() {
        // Iterates backward so that RemoveAt does not shift an element that has not been checked
        // yet.
        for (int i = IK_Tween.Count-1; i >-1; i--) {
            if (IK_Tween[i] == null) {
                IK_Tween.RemoveAt(i);
            }
        }
    }
    /// <summary>
    /// Kills each live tween and empties the list. After Clear, the null sweep below finds nothing
    /// to remove.
    /// </summary>
    public void KillIKTweens() {
        for (int i = 0; i < IK_Tween.Count; i++) {
            if (IK_Tween[i] != null) {
                IK_Tween[i].Kill();
            }
        }
        IK_Tween.Clear();
        clearKillTweensNullFromList();
    }
    /// <summary>
    /// Chooses the prop from the order size: 0 shows no prop and records "Fail", 1 shows coffee,
    /// and 2 or more shows the tray. A negative amount changes nothing.
    /// </summary>
    public void OrderCompletedAnimationState(int orderAmount) {
        if (orderAmount == 0) {
            isHandsPropGot = "Fail";

        }
        else if (orderAmount == 1) {
            isHandsPropGot = "Coffee";
            ToggleOrderCoffeeProps(true);
        }
        else if (orderAmount >= 2) {
            isHandsPropGot = "Tray";
            ToggleOrderTrayProps(true);
        }
    }
    /// <summary>
    /// Showing the tray tweens both hands' position weights to 1 and their rotation weights to 0.5
    /// over 0.75 s. Hiding it tweens all four weights to 0 and leaves the hand targets assigned.
    /// </summary>
    public void ToggleOrderTrayProps(bool _status) {
        KillIKTweens();

        orderTrayObject.SetActive(_status);
        if (_status) {
            IK_Tween.Add(DOTween.To(() => _IKController.ikRightHandPositionAmount, x => _IKController.ikRightHandPositionAmount = x, 1, ikHandSmoothSequenceTime));
            IK_Tween.Add(DOTween.To(() => _IKController.ikLeftHandPositionAmount, x => _IKController.ikLeftHandPositionAmount = x, 1, ikHandSmoothSequenceTime));

            IK_Tween.Add(DOTween.To(() => _IKController.ikLeftHandRotationAmount, x => _IKController.ikLeftHandRotationAmount = x, 0.5f, ikHandSmoothSequenceTime));
            IK_Tween.Add(DOTween.To(() => _IKController.ikRightHandRotationAmount, x => _IKController.ikRightHandRotationAmount = x, 0.5f, ikHandSmoothSequenceTime));

            _IKController.rightHandObj = orderIK_RightObj.transform;
            _IKController.leftHandObj = orderIK_LeftObj.transform;
        }
        else {
            IK_Tween.Add(DOTween.To(() => _IKController.ikRightHandPositionAmount, x => _IKController.ikRightHandPositionAmount = x, 0, ikHandSmoothSequenceTime));
            IK_Tween.Add(DOTween.To(() => _IKController.ikLeftHandPositionAmount, x => _IKController.ikLeftHandPositionAmount = x, 0, ikHandSmoothSequenceTime));

            IK_Tween.Add(DOTween.To(() => _IKController.ikRightHandRotationAmount, x => _IKController.ikRightHandRotationAmount = x, 0, ikHandSmoothSequenceTime));
            IK_Tween.Add(DOTween.To(() => _IKController.ikLeftHandRotationAmount, x => _IKController.ikLeftHandRotationAmount = x, 0, ikHandSmoothSequenceTime));
        }
    }
    /// <summary>
    /// Only the right hand's weights are tweened here. The left hand target is assigned on show,
    /// but its weights keep whatever value they already had.
    /// </summary>
    public void ToggleOrderCoffeeProps(bool _status) {
        KillIKTweens();

        orderCoffeeObject.SetActive(_status);
        if (_status) {
            IK_Tween.Add(DOTween.To(() => _IKController.ikRightHandPositionAmount, x => _IKController.ikRightHandPositionAmount = x, 1, ikHandSmoothSequenceTime));
            IK_Tween.Add(DOTween.To(() => _IKController.ikRightHandRotationAmount, x => _IKController.ikRightHandRotationAmount = x, 0.5f, ikHandSmoothSequenceTime));            

            _IKController.rightHandObj = orderIK_RightObj.transform;
            _IKController.leftHandObj = orderIK_LeftObj.transform;
        }
        else {
            IK_Tween.Add(DOTween.To(() => _IKController.ikRightHandPositionAmount, x => _IKController.ikRightHandPositionAmount = x, 0, ikHandSmoothSequenceTime));
            IK_Tween.Add(DOTween.To(() => _IKController.ikRightHandRotationAmount, x => _IKController.ikRightHandRotationAmount = x, 0, ikHandSmoothSequenceTime));
        }
    }
    /// <summary>
    /// The animator integer _int_Sprinting is 1 while running and is reset to 0 by
    /// StopRunAnimation.
    /// </summary>
    public void StartRunAnimation() {
        _PoliceAnimationController.SetInteger("_int_Sprinting", 1);
    }
    public void StopRunAnimation() {
        _PoliceAnimationController.SetInteger("_int_Sprinting", 0);
    }
}
