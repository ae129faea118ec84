/*
 * Counts customers inside this object's trigger volume for one floor and fades an audio source
 * toward a crowd volume based on that count. The count lives on the shared customer manager, in
 * one of three counters chosen by floorId. OnTriggerEnter increments that counter and
 * OnTriggerExit decrements it, never below zero. A self-restarting coroutine zeroes the counter
 * every 15 seconds while the box collider is briefly disabled. Update reads the counter each
 * frame, but only while the player is on this floor; otherwise the volume fades toward zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;

public class CustomerDetector : MonoBehaviour
{
    public int floorId;

    public AudioSource _audioSource;
    public float VolTransitionTimeMultiplier = 1f;

    void Start()
    {

        // Started by string name. ResetDetector starts itself again at its end, so this single
        // call begins an endless cycle of 15-second resets.
        StartCoroutine("ResetDetector");
    }

   
    void Update()
    {
        // Mathf.Lerp with factor deltaTime * VolTransitionTimeMultiplier closes a share of the
        // remaining gap each frame, so the volume eases in rather than taking a fixed time. At 60
        // fps with a multiplier of 1, each frame moves about 1/60 of the way toward the target. A
        // floorId other than 0, 1 or 2 leaves the volume unchanged while the player is on that
        // floor.
        if(MainSystemController.MainController.utilityController.playerFloorId == floorId) {
            if (floorId == 0) _audioSource.volume = Mathf.Lerp(_audioSource.volume, GetCrowdVolumeLevel(MainSystemController.MainController.customerManager.customerNumber_FirstFloor), Time.deltaTime * VolTransitionTimeMultiplier);
            else if (floorId == 1) _audioSource.volume = Mathf.Lerp(_audioSource.volume, GetCrowdVolumeLevel(MainSystemController.MainController.customerManager.customerNumber_SecondFloor), Time.deltaTime * VolTransitionTimeMultiplier);
            else if (floorId == 2) _audioSource.volume = Mathf.Lerp(_audioSource.volume, GetCrowdVolumeLevel(MainSystemController.MainController.customerManager.customerNumber_Roof), Time.deltaTime * VolTransitionTimeMultiplier);
        } else {
            // The player is on another floor, so the crowd sound fades out using the same easing.
            _audioSource.volume = Mathf.Lerp(_audioSource.volume, 0f, Time.deltaTime * VolTransitionTimeMultiplier);
        }
    }
    
    /// <summary>
    /// Maps a head count to a target volume with half-open ranges. For example, 10 customers falls
    /// in [9, 12) and returns 0.25, while 4 falls in [3, 5) and returns 0.15. Counts outside 1–14,
    /// including 0 and negatives, reach the final else and return 0.
    /// </summary>
    public float GetCrowdVolumeLevel(int customerCount) {
        // Define each volume range
        if (customerCount >= 1 && customerCount < 2) return 0;
        else if (customerCount >= 2 && customerCount < 3) return 0.125f;
        else if (customerCount >= 3 && customerCount < 5) return 0.15f;      // Very Calm (3-4 customers)
        else if (customerCount >= 5 && customerCount < 7) return 0.175f;      // Calm (5-6 customers)
        else if (customerCount >= 7 && customerCount < 9) return 0.2f;      // Moderately Quiet (7-8 customers)
        else if (customerCount >= 9 && customerCount < 12) return 0.25f;    // Quiet (9-11 customers)
        else if (customerCount >= 12 && customerCount < 15) return 0.3f;    // Noisy (12-14 customers)
        else return 0f;
    }
   
    public IEnumerator ResetDetector() {
        // The collider stays enabled for 15 seconds, and then counting pauses while the counter is
        // reset.
        yield return new WaitForSeconds(15f);
        GetComponent<BoxCollider>().enabled = false;
        // The collider is disabled before the counter is zeroed, and a frame boundary separates
        // the two steps.
        yield return new WaitForEndOfFrame();
        
        if (floorId == 0)
            MainSystemController.MainController.customerManager.customerNumber_FirstFloor = 0;
        else if (floorId == 1)
            MainSystemController.MainController.customerManager.customerNumber_SecondFloor = 0;
        else if (floorId == 2)
            MainSystemController.MainController.customerManager.customerNumber_Roof = 0;
        yield return new WaitForEndOfFrame();
        GetComponent<BoxCollider>().enabled = true;
        // Rather than looping, the method starts a fresh copy of itself by name for the next
        // 15-second cycle.
        StartCoroutine("ResetDetector");
    }
    void OnTriggerEnter(Collider other) {       
        // Only objects carrying a Customer component are counted, so other colliders entering the
        // volume are ignored.
        if (other.gameObject.GetComponent<Customer>() != null) {
            if (floorId == 0)
                MainSystemController.MainController.customerManager.customerNumber_FirstFloor += 1;
            else if (floorId == 1)
                MainSystemController.MainController.customerManager.customerNumber_SecondFloor += 1;
            else if (floorId == 2)
                MainSystemController.MainController.customerManager.customerNumber_Roof += 1;
        }
    }
    void OnTriggerExit(Collider other) {     
        if (other.gameObject.GetComponent<Customer>() != null) {
            if (floorId == 0) {
                // The >= 1 guard keeps the counter from going negative. This can happen when a
                // reset has already zeroed it and a customer who was inside then leaves.
                if (MainSystemController.MainController.customerManager.customerNumber_FirstFloor >= 1)
                    MainSystemController.MainController.customerManager.customerNumber_FirstFloor -= 1;
            }
            else if (floorId == 1) {
                if (MainSystemController.MainController.customerManager.customerNumber_SecondFloor >= 1)
                    MainSystemController.MainController.customerManager.customerNumber_SecondFloor -= 1;
            }
            else if (floorId == 2) {
                if (MainSystemController.MainController.customerManager.customerNumber_Roof >= 1)
                    MainSystemController.MainController.customerManager.customerNumber_Roof -= 1;
            }
        }
    }

   
}
