/*
 * Drives the visual side of one customer or non-customer character. It feeds the Animator its
 * movement and sitting values, blends hand IK onto a carried coffee cup or tray, and runs timed
 * coroutines that may leave footprint, garbage and cigarette dirt through the cleaning controller.
 * Awake caches sibling components and shifts the garbage timer range; Start then launches the dirt
 * coroutines, rolls the smoker chance and sets a random uniform scale.
 * OrderCompletedAnimationState records which prop is held, and Update re-positions that prop and
 * its IK targets every frame from sitting or standing anchors. Died tears the character down,
 * stops its coroutines and hands it to the customer or non-customer manager for removal.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.AI;

public class CustomerAnimationController : MonoBehaviour
{
   /// <summary>
   /// These four references are overwritten in Awake by GetComponent on this GameObject, so values
   /// assigned in the inspector are replaced.
   /// </summary>
   public Animator _CusomerAnimationController;
   public IKControl _IKController;
   public Customer _Customer;
   public CapsuleCollider MainCollider;
   /// <summary>
   /// Tweens currently blending the IK weights. KillIKTweens kills and empties this list before
   /// each prop toggle, so two tweens never drive the same weight at once.
   /// </summary>
   public List<Tween> IK_Tween = new List<Tween>();
   /// <summary>
   /// World position where garbage, cigarette dirt and intentional dirt are spawned.
   /// </summary>
   public Transform customerGarbageSpawnPoint;

   [Header("GameObject Props")]
   public GameObject customerObject;

   /// <summary>
   /// Tray prop. While the tray is held, Update copies the position of one of the two anchor
   /// transforms below onto it each frame.
   /// </summary>
   public GameObject orderTrayObject;
   public Transform orderTrayObjectSitting;
   public Transform orderTrayObjectLegacy;
   
   /// <summary>
   /// Coffee prop, moved the same way as the tray between the sitting anchor and the standing
   /// (Legacy) anchor.
   /// </summary>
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
   /// Seconds each IK weight tween takes to reach its target.
   /// </summary>
   private float ikHandSmoothSequenceTime = 0.75f;

   /// <summary>
   /// Which prop the hands hold. It is empty until an order completes, then "Fail", "Coffee" or
   /// "Tray"; only the last two make Update move anything.
   /// </summary>
   private string isHandsPropGot = "";
   [Header("Footprints")]
   public float[] footPrintsTimer;
   public GameObject[] footPrints;   
   /// <summary>
   /// Fixed Y height for footprint dirt, so footprints sit at that level whatever the character's
   /// own height.
   /// </summary>
   private float customerFootprintYPoint = 0.116f;
   
   [Header("Garbages")]
   public float[] trashThrowTimer;
   public GameObject[] trashPrefabs;
   
   [Header("Cigarette")]
   public GameObject customerCigarette;
   public GameObject customerCigaretteSpawnPos;
   public GameObject cigarettePrefab;

   private void Awake()
   {
      _CusomerAnimationController = GetComponent<Animator>();
      _IKController = GetComponent<IKControl>();
      _Customer = GetComponent<Customer>();
      MainCollider = GetComponent<CapsuleCollider>();
      // The lower bound gains 5–10 s and the upper bound 10–20 s. If the inspector range has min
      // not above max, it stays ordered: [0] gains at most 10 and [1] at least 10. For example,
      // {10, 30} might become {17, 42}.
      trashThrowTimer[0] += UnityEngine.Random.Range(5f, 10f);
      trashThrowTimer[1] += UnityEngine.Random.Range(10f, 20f);
   }
   
   private void Start()
   {
      // Started by name so that the string StopCoroutine calls in Died can stop them; Unity only
      // stops string-started coroutines that way.
      StartCoroutine("FootPrintNum");
      StartCoroutine("ThrowGarbageNum");
      if (_Customer.damageHandler._charType == CharType.customer || _Customer.damageHandler._charType == CharType.nonCustomer)
      {
         // The int Range excludes 100, so values 0–99 are compared: a smoker rate of 30 gives a
         // 30% chance. Characters of any other type never smoke.
         if (UnityEngine.Random.Range(0, 100) <
             MainSystemController.MainController.customerManager.customerSmokerRate)
         {
            _Customer.isCustomerSmoking = true;
            customerCigarette.SetActive(true);
            StartCoroutine("CigaretteNum");
         }
      }

      
      // Male characters get a scale in 1.475–1.575, all others 1.375–1.5.
      if (_Customer.damageHandler.isGenderMale)
      {
         RandomCustomerSizer(1.475f, 1.575f);
      }
      else
      {
         RandomCustomerSizer(1.375f, 1.5f);
      }
   }
   
   /// <summary>
   /// Only true has an effect: it disables the Animator, so animation no longer drives the pose.
   /// False leaves everything as it is.
   /// </summary>
   public void DoRagdoll(bool isRagdoll)
   {
      if (isRagdoll)
      {
         _CusomerAnimationController.enabled = false;
      }
   }

   /// <summary>
   /// The float Range includes both ends. The same value goes on all three axes, so proportions
   /// stay uniform. It scales customerObject rather than this GameObject, so the capsule collider
   /// here keeps its size.
   /// </summary>
   public void RandomCustomerSizer(float minSize,float maxSize)
   {
      float rngSize = UnityEngine.Random.Range(minSize, maxSize);
      
      customerObject.transform.localScale = new Vector3(rngSize, rngSize, rngSize);
   }

   /// <summary>
   /// Shows or hides both props together, regardless of which one is held.
   /// </summary>
   public void PropsStatus(bool stat)
   {
      orderTrayObject.SetActive(stat);
      orderCoffeeObject.SetActive(stat);
   }

   /// <summary>
   /// Nothing happens for character types other than customer and nonCustomer. For a customer,
   /// revive only skips the teardown after the delivery timer is stopped; the nonCustomer branch
   /// never reads revive. Every teardown path marks the character inactive, hides props, disables
   /// the collider and NavMeshAgent, freezes the Animator and stops the two dirt coroutines before
   /// handing the character to its manager.
   /// </summary>
   public void Died(bool revive = false)
   {
      if (_Customer.damageHandler._charType == CharType.customer)
      {
         // Runs for revive as well, so the delivery timer stops in both cases.
         _Customer.StopDeliverTimeExpire();
         if (!revive)
         {
            // A customer that has completed its order is removed from leavingCustomers and
            // destroyed with a 3 s delay. One that has not completed it goes through
            // ClearCustomerData instead.
            if (_Customer.isCustomerCompletedOrder)
            {
               if (_Customer.currentChair == null)
               {
                  _Customer.isCustomerActive = false;
                  PropsStatus(false);
                  MainCollider.isTrigger = true;
                  MainCollider.enabled = false;
                  GetComponent<NavMeshAgent>().enabled = false;
                  DoRagdoll(true);
                  // The character is now inactive, and the dirt coroutines restart themselves
                  // whenever the character is inactive. Stopping them here is what ends those
                  // loops.
                  StopCoroutine("FootPrintNum");
                  StopCoroutine("ThrowGarbageNum");
                  MainSystemController.MainController.customerManager.leavingCustomers.Remove(_Customer);
                  MainSystemController.MainController.customerManager.DestroyCustomer(_Customer,3f);   
                  return;
               }

               if (_Customer.currentChair != null)
               {
                  if (_Customer.isCustomerSitting)  
                  {
                     // Stops the Customer's own coroutines before its chair is released, so none
                     // of them acts on the chair afterwards.
                     _Customer.StopAllCoroutines();
                     // Through the Customer's reference to its animation controller, this resets
                     // the sit animator value and may dirty a random table.
                     _Customer._CustomerAnimationController.playStopCampChair_InteractionFunc(_Customer);
                     // Freeing the chair lets another character claim it.
                     _Customer.currentChair.isFull = false;
                     _Customer.currentChair = null;
                     _Customer.isCustomerSitting = false;
                     _Customer.isCustomerActive = false;
                     PropsStatus(false);
                     MainCollider.isTrigger = true;
                     MainCollider.enabled = false;
                     GetComponent<NavMeshAgent>().enabled = false;
                     DoRagdoll(true);
                     StopCoroutine("FootPrintNum");
                     StopCoroutine("ThrowGarbageNum");
                     MainSystemController.MainController.customerManager.leavingCustomers.Remove(_Customer);
                     MainSystemController.MainController.customerManager.DestroyCustomer(_Customer,3f);
                     // This return is needed. isCustomerSitting is now false and currentChair is
                     // null, so falling through would enter the next branch and dereference the
                     // null chair.
                     return;
                  }

                  // Reached with a chair assigned but not yet sitting, such as while still walking
                  // to it. The chair is released without the stand-up call.
                  if (!_Customer.isCustomerSitting)
                  {
                     _Customer.StopAllCoroutines();
                     _Customer.currentChair.isFull = false;
                     _Customer.currentChair = null;
                     _Customer.isCustomerActive = false;
                     PropsStatus(false);
                     MainCollider.isTrigger = true;
                     MainCollider.enabled = false;
                     GetComponent<NavMeshAgent>().enabled = false;
                     DoRagdoll(true);
                     StopCoroutine("FootPrintNum");
                     StopCoroutine("ThrowGarbageNum");
                     MainSystemController.MainController.customerManager.leavingCustomers.Remove(_Customer);
                     MainSystemController.MainController.customerManager.DestroyCustomer(_Customer,3f);
                  }
               }
            }
            else if(!_Customer.isCustomerCompletedOrder)
            {
               _Customer.isCustomerActive = false;
               PropsStatus(false);
               MainCollider.isTrigger = true;
               MainCollider.enabled = false;
               GetComponent<NavMeshAgent>().enabled = false;
               DoRagdoll(true);
               StopCoroutine("FootPrintNum");
               StopCoroutine("ThrowGarbageNum");
               // Customers without a completed order leave through ClearCustomerData, with their
               // target position index and 3, rather than through leavingCustomers.
               MainSystemController.MainController.customerManager.ClearCustomerData(_Customer,_Customer.customerManagerTargetPositionIndex,3);
            }
         }
      }

      else if (_Customer.damageHandler._charType == CharType.nonCustomer)
      {
         // Non-customers follow the same chair cases as customers, but every path ends in
         // ClearNonCustomerData.
         print("Non Customer Dead!");
         if (_Customer.isCustomerCompletedOrder)
         {
            if (_Customer.currentChair == null)
            {
               _Customer.isCustomerActive = false;
               PropsStatus(false);
               MainCollider.isTrigger = true;
               MainCollider.enabled = false;
               GetComponent<NavMeshAgent>().enabled = false;
               DoRagdoll(true);
               StopCoroutine("FootPrintNum");
               StopCoroutine("ThrowGarbageNum");
               MainSystemController.MainController.nonCustomerManager.ClearNonCustomerData(_Customer,_Customer.customerManagerTargetPositionIndex,3);
               return;
            }

            if (_Customer.currentChair != null)
            {
               if (_Customer.isCustomerSitting)  
               {
                  _Customer.StopAllCoroutines();
                  _Customer._CustomerAnimationController.playStopCampChair_InteractionFunc(_Customer);
                  _Customer.currentChair.isFull = false;
                  _Customer.currentChair = null;
                  _Customer.isCustomerSitting = false;
                  _Customer.isCustomerActive = false;
                  PropsStatus(false);
                  MainCollider.isTrigger = true;
                  MainCollider.enabled = false;
                  GetComponent<NavMeshAgent>().enabled = false;
                  DoRagdoll(true);
                  StopCoroutine("FootPrintNum");
                  StopCoroutine("ThrowGarbageNum");
                  MainSystemController.MainController.nonCustomerManager.ClearNonCustomerData(_Customer,_Customer.customerManagerTargetPositionIndex,3);
                  // Return needed for the same reason as in the customer branch: the next check
                  // would otherwise reach the null chair.
                  return;
               }

               if (!_Customer.isCustomerSitting)
               {
                  _Customer.StopAllCoroutines();
                  _Customer.currentChair.isFull = false;
                  _Customer.currentChair = null;
                  _Customer.isCustomerActive = false;
                  PropsStatus(false);
                  MainCollider.isTrigger = true;
                  MainCollider.enabled = false;
                  GetComponent<NavMeshAgent>().enabled = false;
                  DoRagdoll(true);
                  StopCoroutine("FootPrintNum");
                  StopCoroutine("ThrowGarbageNum");
                  MainSystemController.MainController.nonCustomerManager.ClearNonCustomerData(_Customer,_Customer.customerManagerTargetPositionIndex,3);
               }
            }
         }
         else if(!_Customer.isCustomerCompletedOrder)
         {
            _Customer.isCustomerActive = false;
            PropsStatus(false);
            MainCollider.isTrigger = true;
            MainCollider.enabled = false;
            GetComponent<NavMeshAgent>().enabled = false;
            DoRagdoll(true);
            StopCoroutine("FootPrintNum");
            StopCoroutine("ThrowGarbageNum");
            MainSystemController.MainController.nonCustomerManager.ClearNonCustomerData(_Customer,_Customer.customerManagerTargetPositionIndex,3);
         }
      }
      
   }

   /// <summary>
   /// After a random wait within footPrintsTimer, an active, moving character gets one footprint
   /// roll and the coroutine ends. An inactive or standing character instead restarts the
   /// coroutine, which waits again.
   /// </summary>
   public IEnumerator FootPrintNum()
   {
      yield return new WaitForSeconds(UnityEngine.Random.Range(footPrintsTimer[0], footPrintsTimer[1]));

      if (_Customer.isCustomerActive && _Customer.isCustomerMoving)
      {
         if (_Customer.isDirtinessAllowed)
         {
            // Chance in percent, starting at 100 and multiplied by each unlocked skill value. With
            // two unlocked skills returning 0.8 and 0.5, 100 × 0.8 × 0.5 = 40, so the roll below
            // succeeds about 40% of the time.
            float rngDirtPerc = 100;

            if (MainSystemController.MainController._animationController._playerMovement.Manager.isUnlocked)
            {
               rngDirtPerc =
                  rngDirtPerc * (MainSystemController.MainController._animationController._playerMovement.Manager
                     .GetSkillValue());
            }

            if (MainSystemController.MainController._animationController._playerMovement.Manager2.isUnlocked)
            {
               rngDirtPerc =
                  rngDirtPerc * (MainSystemController.MainController._animationController._playerMovement.Manager2
                     .GetSkillValue());
            }

            if (MainSystemController.MainController.cafeSkillsController.cafeSkills[7].isUnlocked)
            {
               rngDirtPerc = rngDirtPerc *
                             (MainSystemController.MainController.cafeSkillsController.cafeSkills[7].GetSkillValue());
            }

            if (MainSystemController.MainController.cafeSkillsController.cafeSkills[6].isUnlocked)
            {
               rngDirtPerc = rngDirtPerc *
                             (MainSystemController.MainController.cafeSkillsController.cafeSkills[6].GetSkillValue());
            }

            if (UnityEngine.Random.Range(0f, 100f) < rngDirtPerc)
            {
               // Broom dirt is placed under the character at the fixed footprint height, with the
               // character's facing.
               MainSystemController.MainController.cleaningController.CreateDirt(
                  new Vector3(transform.position.x, customerFootprintYPoint, transform.position.z), 
                  transform.rotation,
                  DirtType.broom);
            }
         }   

      }
      else
      {
         StartCoroutine("FootPrintNum");
      }
      
   }

   /// <summary>
   /// Same scheme as FootPrintNum, but it uses the trashThrowTimer range and places pickup dirt at
   /// customerGarbageSpawnPoint with no rotation.
   /// </summary>
   public IEnumerator ThrowGarbageNum()
   {
      yield return new WaitForSeconds(UnityEngine.Random.Range(trashThrowTimer[0], trashThrowTimer[1]));
      
      if (_Customer.isCustomerActive && _Customer.isCustomerMoving)
      {
         if (_Customer.isDirtinessAllowed)
         {
            // Scaled by the same four skill checks as footprints.
            float rngDirtPerc = 100;

            if (MainSystemController.MainController._animationController._playerMovement.Manager.isUnlocked)
            {
               rngDirtPerc =
                  rngDirtPerc * (MainSystemController.MainController._animationController._playerMovement.Manager
                     .GetSkillValue());
            }

            if (MainSystemController.MainController._animationController._playerMovement.Manager2.isUnlocked)
            {
               rngDirtPerc =
                  rngDirtPerc * (MainSystemController.MainController._animationController._playerMovement.Manager2
                     .GetSkillValue());
            }

            if (MainSystemController.MainController.cafeSkillsController.cafeSkills[7].isUnlocked)
            {
               rngDirtPerc = rngDirtPerc *
                             (MainSystemController.MainController.cafeSkillsController.cafeSkills[7].GetSkillValue());
            }

            if (MainSystemController.MainController.cafeSkillsController.cafeSkills[6].isUnlocked)
            {
               rngDirtPerc = rngDirtPerc *
                             (MainSystemController.MainController.cafeSkillsController.cafeSkills[6].GetSkillValue());
            }

            if (UnityEngine.Random.Range(0f, 100f) < rngDirtPerc)
            {
               MainSystemController.MainController.cleaningController.CreateDirt(
                  customerGarbageSpawnPoint.position,
                  Quaternion.identity,
                  DirtType.pickup);
            }
         }
      }
      else
      {
         StartCoroutine("ThrowGarbageNum");
      }
   }

   /// <summary>
   /// Runs once for smokers. After 8–15 s it rolls a single cigar dirt without checking whether the
   /// character is active or moving, then hides the cigarette whether or not dirt was made.
   /// </summary>
   public IEnumerator CigaretteNum()
   {
      yield return new WaitForSeconds(UnityEngine.Random.Range(8f, 15f));
      
      if (_Customer.isDirtinessAllowed)
      {
         float rngDirtPerc = 100;

         if (MainSystemController.MainController._animationController._playerMovement.Manager.isUnlocked)
         {
            rngDirtPerc =
               rngDirtPerc * (MainSystemController.MainController._animationController._playerMovement.Manager
                  .GetSkillValue());
         }

         if (MainSystemController.MainController._animationController._playerMovement.Manager2.isUnlocked)
         {
            rngDirtPerc =
               rngDirtPerc * (MainSystemController.MainController._animationController._playerMovement.Manager2
                  .GetSkillValue());
         }

         if (MainSystemController.MainController.cafeSkillsController.cafeSkills[7].isUnlocked)
         {
            rngDirtPerc = rngDirtPerc *
                          (MainSystemController.MainController.cafeSkillsController.cafeSkills[7].GetSkillValue());
         }

         if (MainSystemController.MainController.cafeSkillsController.cafeSkills[6].isUnlocked)
         {
            rngDirtPerc = rngDirtPerc *
                          (MainSystemController.MainController.cafeSkillsController.cafeSkills[6].GetSkillValue());
         }

         if (UnityEngine.Random.Range(0f, 100f) < rngDirtPerc)
         {
            MainSystemController.MainController.cleaningController.CreateDirt(
               customerGarbageSpawnPoint.position,
               Quaternion.identity,
               DirtType.cigar);
         }
      }
            
      // Sits outside the dirtiness check, so the cigarette disappears even when dirt is not
      // allowed.
      customerCigarette.SetActive(false);
   }

   /// <summary>
   /// Unlike the timed coroutines, no chance roll or skill scaling applies: dirt is created
   /// whenever dirtiness is allowed.
   /// </summary>
   public void DirtIntentionally()
   {
      if (_Customer.isDirtinessAllowed)
      {
         MainSystemController.MainController.cleaningController.CreateDirt( 
            customerGarbageSpawnPoint.position,
            Quaternion.identity,
            DirtType.pickup);
      }
   }

   private void Update()
   {
      if (_CusomerAnimationController != null && _Customer != null)
      {
         // InputMagnitude is set to either 1 or 0 from isCustomerMoving, not to a real speed.
         if (_Customer.isCustomerMoving)
            _CusomerAnimationController.SetFloat("InputMagnitude",1);
         else
            _CusomerAnimationController.SetFloat("InputMagnitude",0);
      }

      // Runs every frame because the sitting flag can change while the prop is held. Only
      // positions are copied; rotations are left untouched.
      if (isHandsPropGot == "Coffee")
      {
         if (_Customer.isCustomerSitting)
         {
            orderIK_RightObj.transform.position = orderCoffeeIK_RightObj_Sitting.transform.position;
            orderCoffeeObject.transform.position = orderCoffeeObjectSitting.transform.position;
         }
         else if (!_Customer.isCustomerSitting)
         {
            orderIK_RightObj.transform.position = orderCoffeeIK_RightObj_Legacy.transform.position;
            orderCoffeeObject.transform.position = orderCoffeeObjectLegacy.transform.position;
         }
      }
      
      
      // A tray moves both hand targets; coffee moves only the right one.
      if (isHandsPropGot == "Tray")
      {
         if (_Customer.isCustomerSitting)
         {
            orderIK_LeftObj.transform.position = orderTrayIK_LeftObj_Sitting.transform.position;;
            orderIK_RightObj.transform.position = orderTrayIK_RightObj_Sitting.transform.position;
            orderTrayObject.transform.position = orderTrayObjectSitting.transform.position;
         }
         else if (!_Customer.isCustomerSitting)
         {
            orderIK_LeftObj.transform.position = orderTrayIK_LeftObj_Legacy.transform.position;
            orderIK_RightObj.transform.position = orderTrayIK_RightObj_Legacy.transform.position;
            orderTrayObject.transform.position = orderTrayObjectLegacy.transform.position;
         }
      }
      
      
   }

   public void clearKillTweensNullFromList()
   {
      // Walks backward so that RemoveAt does not shift entries still to be checked.
      for (int i = IK_Tween.Count - 1; i > -1; i--)
      {
         if (IK_Tween[i] == null)
         {
            IK_Tween.RemoveAt(i);
         }
      }
   }


   public void KillIKTweens()
   {
      // Kills each live tween so it stops writing to IKControl, then empties the list. The list is
      // already empty when the null sweep runs.
      for (int i = 0; i < IK_Tween.Count; i++)
      {
         if (IK_Tween[i] != null)
         {
            IK_Tween[i].Kill();
         }
         
      }

      IK_Tween.Clear();
      clearKillTweensNullFromList();
   }

   public void OrderCompletedAnimationState(int orderAmount)
   {
      // 0 marks a failed order with no prop, 1 a single coffee, and 2 or more a tray. A negative
      // amount changes nothing.
      if (orderAmount == 0)
      {
         isHandsPropGot = "Fail";  
      }
      else if (orderAmount == 1)
      {
         isHandsPropGot = "Coffee";
         ToggleOrderCoffeeProps(true);
      }
      else if (orderAmount >= 2)
      {
         isHandsPropGot = "Tray";
         ToggleOrderTrayProps(true);
      }
   }
   
   public void ToggleOrderTrayProps(bool _status)
   {
       // Killing first keeps old tweens from fighting the new ones over the same IK weights.
       KillIKTweens();
       orderTrayObject.SetActive(_status);

       if (_status)
       {
           // Both hands blend their position weight to 1 and their rotation weight to 0.5 over
           // 0.75 s.
           IK_Tween.Add(DOTween.To(() => _IKController.ikRightHandPositionAmount, x => _IKController.ikRightHandPositionAmount = x, 
               1, ikHandSmoothSequenceTime));
           
           IK_Tween.Add(DOTween.To(() => _IKController.ikLeftHandPositionAmount, x => _IKController.ikLeftHandPositionAmount = x, 
               1, ikHandSmoothSequenceTime));
           
           IK_Tween.Add(DOTween.To(() => _IKController.ikLeftHandRotationAmount, x => _IKController.ikLeftHandRotationAmount = x, 
               0.5f, ikHandSmoothSequenceTime));
           
           IK_Tween.Add(DOTween.To(() => _IKController.ikRightHandRotationAmount, x => _IKController.ikRightHandRotationAmount = x, 
               0.5f, ikHandSmoothSequenceTime));

           // The targets are the shared IK objects that Update keeps moving onto the tray anchors.
           _IKController.rightHandObj = orderIK_RightObj.transform;
           _IKController.leftHandObj = orderIK_LeftObj.transform;
           return;
       }
       
           // Hiding blends all four weights back to 0 but leaves the hand targets assigned.
           IK_Tween.Add(DOTween.To(() => _IKController.ikRightHandPositionAmount, x => _IKController.ikRightHandPositionAmount = x, 
               0, ikHandSmoothSequenceTime));
           
           IK_Tween.Add(DOTween.To(() => _IKController.ikLeftHandPositionAmount, x => _IKController.ikLeftHandPositionAmount = x, 
               0, ikHandSmoothSequenceTime));
           
           IK_Tween.Add(DOTween.To(() => _IKController.ikRightHandRotationAmount, x => _IKController.ikRightHandRotationAmount = x, 
               0, ikHandSmoothSequenceTime));
           
           IK_Tween.Add(DOTween.To(() => _IKController.ikLeftHandRotationAmount, x => _IKController.ikLeftHandRotationAmount = x, 
               0, ikHandSmoothSequenceTime));
           
       

   }
   
   public void ToggleOrderCoffeeProps(bool _status)
   {
      KillIKTweens();
      orderCoffeeObject.SetActive(_status);
      
      if (_status)
      {
         // Coffee uses the right hand only, so only right-hand weights are raised. The left target
         // is still assigned, but its weights are not tweened here.
         IK_Tween.Add(DOTween.To(() => _IKController.ikRightHandPositionAmount, x => _IKController.ikRightHandPositionAmount = x, 
            1, ikHandSmoothSequenceTime));
         
         IK_Tween.Add(DOTween.To(() => _IKController.ikRightHandRotationAmount, x => _IKController.ikRightHandRotationAmount = x, 
            0.5f, ikHandSmoothSequenceTime));
         
         _IKController.rightHandObj = orderIK_RightObj.transform;
         _IKController.leftHandObj = orderIK_LeftObj.transform;
         return;
      }
      
      // Only right-hand weights are lowered, matching what showing the coffee raised.
      IK_Tween.Add(DOTween.To(() => _IKController.ikRightHandPositionAmount, x => _IKController.ikRightHandPositionAmount = x, 
         0, ikHandSmoothSequenceTime));
      
      IK_Tween.Add(DOTween.To(() => _IKController.ikRightHandRotationAmount, x => _IKController.ikRightHandRotationAmount = x, 
         0, ikHandSmoothSequenceTime));
      
   }
   
   
   /// <summary>
   /// Starts the sit sequence by name. currentChair must already be set, because the coroutine
   /// reads its rotation immediately.
   /// </summary>
   public void playStartCampChair_InteractionFunc(Customer c)
   {
      StartCoroutine("playStartCampChair_InteractionFuncNum",c);
      
     
   }
   IEnumerator playStartCampChair_InteractionFuncNum (Customer c)
   {
      // Turns to the chair's rotation over 0.5 s; the matching wait lets the turn finish before
      // sitting.
      _Customer.transform.DORotate(_Customer.currentChair.transform.rotation.eulerAngles, 0.5f);

      yield return new WaitForSeconds(0.5f);
      
      // Set only after the turn, so Update keeps using the standing anchors until the sit starts.
      _Customer.isCustomerSitting = true;
      _CusomerAnimationController.SetInteger("_int_Chair_Sit",1);

      
   }

   public void playStopCampChair_InteractionFunc(Customer c)
   {
      StartCoroutine("playStopCampChair_InteractionFuncNum",c);
      
   }

   IEnumerator playStopCampChair_InteractionFuncNum(Customer c)
   {
      // Clears the sit value at once; the table pick below happens in the same frame.
      _CusomerAnimationController.SetInteger("_int_Chair_Sit",0);
      
      
      // Picks a random table index, which the exclusive upper bound keeps in range, and skips null
      // slots. Nothing is dirtied when there are no tables.
      if (MainSystemController.MainController.customerManager.tables.Count > 0)
      {
         int rng = UnityEngine.Random.Range(0, MainSystemController.MainController.customerManager.tables.Count);
         
      
         if (MainSystemController.MainController.customerManager.tables[rng] != null)
         {
            MainSystemController.MainController.customerManager.DirtTable(rng, 5000);
         }
      }

      yield return null;
   }

   /// <summary>
   /// Started by name, like the other coroutines.
   /// </summary>
   public void playPunchLeft() => StartCoroutine("playPunchLeftNum");



   /// <summary>
   /// Fires the punch trigger, then plays the punch sound 0.1 s later. The coroutine then waits
   /// another 0.7 s with no further action.
   /// </summary>
   IEnumerator playPunchLeftNum ()
   {
      _CusomerAnimationController.SetTrigger("_Puncing_Left");
      yield return new WaitForSeconds(0.1f);
      MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("Punching",1);
      yield return new WaitForSeconds(0.4f);
      yield return new WaitForSeconds(0.3f);
   }
   
   public void StartRunAnimation()
   {
      // Animator integer 1 turns sprinting on; StopRunAnimation sets it back to 0.
      _CusomerAnimationController.SetInteger("_int_Sprinting",1);

   }
   
   public void StopRunAnimation()
   {
      _CusomerAnimationController.SetInteger("_int_Sprinting",0);
   }



}
