/*
 * Turns Barista's flags into Animator parameters every frame and manages the props the character
 * carries, a coffee cup or a tray, together with the IK hand targets that hold them.
 * OrderCompletedAnimationState picks the prop from the order amount. The Toggle methods then tween
 * the IKControl weights with DOTween and assign the hand targets. After that, Update snaps the
 * targets and props to either the sitting or the standing anchors, depending on
 * Barista.isCustomerSitting. Weight tweens are tracked in IK_Tween, so each toggle stops the
 * running ones before starting new ones. Died turns off movement, collision and animation for the
 * character.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using DG.Tweening;

public class BaristaAnimationController : MonoBehaviour
{
    public Animator _BaristaAnimationController;
    public IKControl _IKController;
    public Barista _Barista;

    public CapsuleCollider MainCollider;

    /// <summary>
    /// Running IK weight tweens. Keeping them lets KillIKTweens stop them before new tweens on the
    /// same weights start, so two tweens never drive one weight at once.
    /// </summary>
    public List<Tween> IK_Tween = new List<Tween>();

    [Header("GameObject Props")]
    public GameObject baristaObject;

    public Transform baristaGarbageSpawnPoint;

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

    /// <summary>
    /// Duration in seconds of each IK weight tween.
    /// </summary>
    float ikHandSmoothSequenceTime = 0.75f;
    /// <summary>
    /// Which prop is held: empty at first, then "Fail", "Coffee" or "Tray" from
    /// OrderCompletedAnimationState. Update positions props only for "Coffee" and "Tray".
    /// </summary>
    string isHandsPropGot = "";

    [Header("Footprints")]
    public float[] footPrintsTimer;

    public GameObject[] footPrints;

    [Header("Garbages")]
    public float[] trashThrowTimer;
    public GameObject[] trashPrefabs;

    float customerFootprintYPoint = 0.116f;

    [Header("Cigarette")]
    public GameObject customerCigarette;
    public GameObject customerCigaretteSpawnPos;
    public GameObject cigarettePrefab;

    public GameObject cleanerBroom;


    /// <summary>
    /// trashThrowTimer needs at least two entries. Each gets a random offset added to its inspector
    /// value: 5 to 10 seconds for the first and 10 to 20 for the second.
    /// </summary>
    void Awake()
    {
        _BaristaAnimationController = GetComponent<Animator>();
        _IKController = GetComponent<IKControl>();
        _Barista = GetComponent<Barista>();
        MainCollider = GetComponent<CapsuleCollider>();

        trashThrowTimer[0] += Random.Range(5f, 10f);
        trashThrowTimer[1] += Random.Range(10f, 20f);
    }

    // Start is called before the first frame update
    void Start()
    {
    }

    /// <summary>
    /// Only true has an effect: the animator is disabled and the pose stops updating. Passing false
    /// does not re-enable it.
    /// </summary>
    public void DoRagdoll(bool isRagdoll)
    {
        if (isRagdoll == true)
        {
            _BaristaAnimationController.enabled = false;
        }
    }

    public void PropsStatus(bool stat)
    {
        orderTrayObject.SetActive(stat);
        orderCoffeeObject.SetActive(stat);
    }

    /// <summary>
    /// Marking the barista inactive stops Barista.Update from refreshing the moving flag. Disabling
    /// the NavMeshAgent also makes MoveTo skip pathing, because it checks agent.enabled.
    /// </summary>
    public void Died(bool revive = false)
    {
        Debug.Log("Barista Dead!");
        _Barista.isBaristaActive = false;
        PropsStatus(false);

        MainCollider.isTrigger = true;
        MainCollider.enabled = false;
        GetComponent<NavMeshAgent>().enabled = false;
        DoRagdoll(true);
    }

    /// <summary>
    /// Drops a pickup dirt at the garbage spawn point only when the barista allows dirtiness.
    /// </summary>
    public void DirtIntentionally()
    {
        if (_Barista.isDirtinessAllowed == true)
            MainSystemController.MainController.cleaningController.CreateDirt(baristaGarbageSpawnPoint.position, Quaternion.identity, DirtType.pickup);
    }

    /// <summary>
    /// InputMagnitude is set to 1 while moving and 0 otherwise. _StaffData must already be set
    /// through Barista.SetBaristaExperience, because its StaffType picks which work parameter is
    /// driven.
    /// </summary>
    void Update()
    {
        if (_BaristaAnimationController != null && _Barista != null)
        {
            if (_Barista.isCustomerMoving == true)
            {
                _BaristaAnimationController.SetFloat("InputMagnitude", 1);
            }
            else
            {
                _BaristaAnimationController.SetFloat("InputMagnitude", 0);
            }

            if (_Barista._StaffData.StaffType == StaffAI.StaffType.Barista)
            {
                if (_Barista.isBaristaWorking == true)
                {
                    _BaristaAnimationController.SetInteger("_int_Crafting", 1);
                }
                else
                {
                    _BaristaAnimationController.SetInteger("_int_Crafting", 0);
                }
            }

            // For cleaners the broom's visibility follows the same flag as the animation, so the
            // broom appears only while the cleaning animation plays.
            if (_Barista._StaffData.StaffType == StaffAI.StaffType.Cleaner)
            {
                if (_Barista.isCleanerWorking == true)
                {
                    _BaristaAnimationController.SetInteger("_int_PokeStickBonFire", 1);
                    cleanerBroom.SetActive(true);
                }
                else
                {
                    _BaristaAnimationController.SetInteger("_int_PokeStickBonFire", 0);
                    cleanerBroom.SetActive(false);
                }
            }
        }

        // Prop Props Positions
        if (isHandsPropGot == "Coffee")
        {
            // Sitting Coffee
            if (_Barista.isCustomerSitting == true)
            {
                // Runs every frame, so props and hand targets follow their anchors as the body
                // moves. A position is written only when it differs from the anchor. Only the
                // right hand is placed for coffee.
                if (orderIK_RightObj.transform.position != orderCoffeeIK_RightObj_Sitting.transform.position)
                    orderIK_RightObj.transform.position = orderCoffeeIK_RightObj_Sitting.transform.position;
                if (orderCoffeeObject.transform.position != orderCoffeeObjectSitting.transform.position)
                    orderCoffeeObject.transform.position = orderCoffeeObjectSitting.transform.position;
            }
            else if (_Barista.isCustomerSitting == false)
            {
                // Legacy Coffee
                if (orderIK_RightObj.transform.position != orderCoffeeIK_RightObj_Legacy.transform.position)
                    orderIK_RightObj.transform.position = orderCoffeeIK_RightObj_Legacy.transform.position;
                if (orderCoffeeObject.transform.position != orderCoffeeObjectLegacy.transform.position)
                    orderCoffeeObject.transform.position = orderCoffeeObjectLegacy.transform.position;
            }


        }
        else if (isHandsPropGot == "Tray")
        {
            // A tray uses both hands: both IK targets and the tray object move to the sitting or
            // the standing anchors.
            if (_Barista.isCustomerSitting == true)
            {
                // Sitting Tray
                if (orderIK_LeftObj.transform.position != orderTrayIK_LeftObj_Sitting.transform.position)
                    orderIK_LeftObj.transform.position = orderTrayIK_LeftObj_Sitting.transform.position;
                if (orderIK_RightObj.transform.position != orderTrayIK_RightObj_Sitting.transform.position)
                    orderIK_RightObj.transform.position = orderTrayIK_RightObj_Sitting.transform.position;
                if (orderTrayObject.transform.position != orderTrayObjectSitting.transform.position)
                    orderTrayObject.transform.position = orderTrayObjectSitting.transform.position;
            }
            else if (_Barista.isCustomerSitting == false)
            {
                // Legacy Tray
                if (orderIK_LeftObj.transform.position != orderTrayIK_LeftObj_Legacy.transform.position)
                    orderIK_LeftObj.transform.position = orderTrayIK_LeftObj_Legacy.transform.position;
                if (orderIK_RightObj.transform.position != orderTrayIK_RightObj_Legacy.transform.position)
                    orderIK_RightObj.transform.position = orderTrayIK_RightObj_Legacy.transform.position;
                if (orderTrayObject.transform.position != orderTrayObjectLegacy.transform.position)
                    orderTrayObject.transform.position = orderTrayObjectLegacy.transform.position;
            }
        }
    }

    /// <summary>
    /// Walks backward so RemoveAt does not shift entries that have not been visited yet.
    /// </summary>
    public void clearKillTweensNullFromList()
    {
        for (int i = IK_Tween.Count - 1; i > -1; i--)
        {
            if (IK_Tween[i] == null)
            {
                IK_Tween.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// Kill(false) stops each tween without jumping it to its end value, so the weights stay
    /// wherever they were. The next toggle's tweens start from there.
    /// </summary>
    public void KillIKTweens()
    {
        for (int i = 0; i < IK_Tween.Count; i++)
        {
            if (IK_Tween[i] != null)
                IK_Tween[i].Kill(false);
        }
        IK_Tween.Clear();
        clearKillTweensNullFromList();
    }

    /// <summary>
    /// 0 marks a failed order and toggles no props. 1 shows the coffee cup, and 2 or more shows the
    /// tray. A negative amount leaves the state unchanged. The previous prop is not hidden here.
    /// </summary>
    public void OrderCompletedAnimationState(int orderAmount)
    {
        if (orderAmount == 0)
        {
            // Noob Barista - Fail Order
            isHandsPropGot = "Fail";
        }
        else if (orderAmount == 1)
        {
            // I'll Give Your Order
            isHandsPropGot = "Coffee";
            ToggleOrderCoffeeProps(true);
        }
        else if (orderAmount >= 2)
        {
            // I Got Your Order
            isHandsPropGot = "Tray";
            ToggleOrderTrayProps(true);
        }
    }

    /// <summary>
    /// On true, both hands' position weights go to 1 and their rotation weights to 0.5 over 0.75
    /// seconds, and both hand targets are assigned. On false, all four weights go to 0 and the
    /// targets stay assigned.
    /// </summary>
    public void ToggleOrderTrayProps(bool _status)
    {
        KillIKTweens();
        orderTrayObject.SetActive(_status);
        if (_status == true)
        {
            IK_Tween.Add(DOTween.To(() => _IKController.ikRightHandPositionAmount, x => _IKController.ikRightHandPositionAmount = x, 1, ikHandSmoothSequenceTime));
            IK_Tween.Add(DOTween.To(() => _IKController.ikLeftHandPositionAmount, x => _IKController.ikLeftHandPositionAmount = x, 1, ikHandSmoothSequenceTime));

            IK_Tween.Add(DOTween.To(() => _IKController.ikLeftHandRotationAmount, x => _IKController.ikLeftHandRotationAmount = x, 0.5f, ikHandSmoothSequenceTime));
            IK_Tween.Add(DOTween.To(() => _IKController.ikRightHandRotationAmount, x => _IKController.ikRightHandRotationAmount = x, 0.5f, ikHandSmoothSequenceTime));

            _IKController.rightHandObj = orderIK_RightObj.transform;
            _IKController.leftHandObj = orderIK_LeftObj.transform;
        }
        else
        {
            IK_Tween.Add(DOTween.To(() => _IKController.ikRightHandPositionAmount, x => _IKController.ikRightHandPositionAmount = x, 0, ikHandSmoothSequenceTime));
            IK_Tween.Add(DOTween.To(() => _IKController.ikLeftHandPositionAmount, x => _IKController.ikLeftHandPositionAmount = x, 0, ikHandSmoothSequenceTime));

            IK_Tween.Add(DOTween.To(() => _IKController.ikRightHandRotationAmount, x => _IKController.ikRightHandRotationAmount = x, 0, ikHandSmoothSequenceTime));
            IK_Tween.Add(DOTween.To(() => _IKController.ikLeftHandRotationAmount, x => _IKController.ikLeftHandRotationAmount = x, 0, ikHandSmoothSequenceTime));
        }
    }

    /// <summary>
    /// Only the right hand's weights are tweened. The left target is assigned as well, but its
    /// weights keep whatever value they had.
    /// </summary>
    public void ToggleOrderCoffeeProps(bool _status)
    {
        KillIKTweens();
        orderCoffeeObject.SetActive(_status);
        if (_status == true)
        {
            IK_Tween.Add(DOTween.To(() => _IKController.ikRightHandPositionAmount, x => _IKController.ikRightHandPositionAmount = x, 1, ikHandSmoothSequenceTime));
            IK_Tween.Add(DOTween.To(() => _IKController.ikRightHandRotationAmount, x => _IKController.ikRightHandRotationAmount = x, 0.5f, ikHandSmoothSequenceTime));

            _IKController.rightHandObj = orderIK_RightObj.transform;
            _IKController.leftHandObj = orderIK_LeftObj.transform;
        }
        else
        {
            IK_Tween.Add(DOTween.To(() => _IKController.ikRightHandPositionAmount, x => _IKController.ikRightHandPositionAmount = x, 0, ikHandSmoothSequenceTime));
            IK_Tween.Add(DOTween.To(() => _IKController.ikRightHandRotationAmount, x => _IKController.ikRightHandRotationAmount = x, 0, ikHandSmoothSequenceTime));
        }
    }

    /// <summary>
    /// The sprint state depends only on the _int_Sprinting value, 1 or 0, and is separate from
    /// InputMagnitude.
    /// </summary>
    public void StartRunAnimation()
    {
        _BaristaAnimationController.SetInteger("_int_Sprinting", 1);
    }
    public void StopRunAnimation()
    {
        _BaristaAnimationController.SetInteger("_int_Sprinting", 0);
    }
}
