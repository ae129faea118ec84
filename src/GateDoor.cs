/*
 * A gate that opens when any parked car from the car parking manager is near doorCenter and closes
 * otherwise; it stays closed while cars are not allowed. DoorCheckerNum polls every 0.1 seconds
 * and starts the next pass at the end of each one, so a single coroutine chain runs from Start
 * onward. ChangeDoorStatus tweens the gate's own transform between its Awake pose and the open
 * targets, and will not close within 0.5 seconds of opening.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Photon.Pun;
using DG.Tweening;

public class GateDoor : InteractableItem
{
    float lidAnimationTime = 0.35f;
    float checkFrequency = 0.1f;
    float minCarsDistanceTreshold = 2.5f;
    public bool isDoorOpen = false;
    public float lastDoorOpenedTime;
    public bool isCarsAllowed = true;
    public GameObject doorCenter;
    public Vector3 moveAmount;
    public Vector3 rotateAmount;

    Vector3 startPos;
    Vector3 startRot;
    void Awake()
    {
        // The pose captured in Awake, before any tween runs, defines the closed state.
        startPos = transform.localPosition;
        startRot = transform.localEulerAngles;
    }
    void Start()
    {
        StartCoroutine("DoorCheckerNum");
    }
    public void ChangeDoorStatus(bool status)
    {
        if (!isDoorOpen && status)
        {
            MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("DoorClosing", 1f);
            transform.DOLocalRotate(rotateAmount, lidAnimationTime);
            transform.DOLocalMove(moveAmount, lidAnimationTime);
            isDoorOpen = true;
            lastDoorOpenedTime = Time.time;
        }
        else if (isDoorOpen && !status)
        {
            // Close requests within 0.5 s of opening are ignored and the next poll retries. A car
            // that opens the gate and leaves at once therefore sees it close at the first 0.1 s
            // poll after 0.5 s have passed.
            if(Time.time - lastDoorOpenedTime >= 0.5f)
            {
                MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("DoorClosing", 1f);
                transform.DOLocalRotate(startRot, lidAnimationTime);
                transform.DOLocalMove(startPos, lidAnimationTime);
                isDoorOpen = false;
            }
        }
    }
    /// <summary>
    /// Returns true as soon as any non-null parked car is within minCarsDistanceTreshold of
    /// doorCenter; null entries are skipped.
    /// </summary>
    public bool CheckCarsFar()
    {
        for (int i = 0; i < MainSystemController.MainController.carParkingManager.carParkings.Count; i++)
        {
            if (MainSystemController.MainController.carParkingManager.carParkings[i] != null)
            {
                if (Vector3.Distance(doorCenter.transform.position, MainSystemController.MainController.carParkingManager.carParkings[i].transform.position) <= minCarsDistanceTreshold)
                {
                    return true;
                }
            }
        }
        return false;
    }
    public IEnumerator DoorCheckerNum()
    {
        // Set only when cars are allowed and none is close, which closes the gate in the same
        // pass.
        bool carsFar = false;
        yield return new WaitForSeconds(checkFrequency);
        if (!isCarsAllowed)
        {
            ChangeDoorStatus(false);
        }else
        {
            if (isCarsAllowed)
            {
                if (CheckCarsFar())
                {
                    ChangeDoorStatus(true);
                }
                else
                {
                    carsFar = true;
                }
            }
            if (isCarsAllowed)
            {
                if (carsFar)
                {
                    ChangeDoorStatus(false);
                }
            }
        }
        // Each pass starts the next one by name. Deactivating the object stops the chain, and
        // Start does not run again to restart it.
        StartCoroutine("DoorCheckerNum");
    }
}
