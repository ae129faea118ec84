/*
 * Plays a cargo truck's round trip timed to a delivery. The truck drives off, comes back, honks
 * two seconds before arrival and announces the cargo. Then it leaves, removes itself from the
 * cargo manager's list and destroys itself.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class CargoTruck : MonoBehaviour
{
    public GameObject cargoOffScreenTarget;
    public GameObject startPosition;
    public AudioClip truckHorn;
    Tweener t1;
    public void StartDeliver(float deliveryDuration)
    {
        // The coroutine is started by name, so the same string can stop it.
        StartCoroutine("StartDeliverNum", deliveryDuration);
        
    }

    IEnumerator StartDeliverNum(float deliveryDuration)
    {
        gameObject.SetActive(true);
        if(cargoOffScreenTarget!=null) {cargoOffScreenTarget.SetActive(true); }
        transform.position = startPosition.transform.position;
        
        t1.Kill();
        // The truck drives away for all but the final ten seconds (none for a shorter delivery).
        t1 = transform.DOMoveX(-250.0f, Mathf.Max(0f, deliveryDuration - 10.0f)).SetEase(Ease.Linear);

        yield return new WaitForSeconds(Mathf.Max(0f, deliveryDuration - 10f));

        t1.Kill();
        // For a 120 s delivery, the truck drives away for 110 s and then takes 10 s to reach x =
        // 20. It honks at 118 s and announces the cargo at 120 s.
        t1 = transform.DOMoveX(20, 10.0f).SetEase(Ease.Linear);

        yield return new WaitForSeconds(8);

        // Horn Sound
        if(truckHorn!=null)
        {
            GetComponent<AudioSource>().PlayOneShot(truckHorn,1.25f);
        }
        yield return new WaitForSeconds(2);

        ToastMessageSystem.SendInfoWithTranslation("UI Text", "CargoArrived", 2, true, true, true, false, "");

        if (cargoOffScreenTarget != null) { cargoOffScreenTarget.SetActive(false); }

        transform.DOMoveX(500, 20).SetEase(Ease.Linear);
        yield return new WaitForSeconds(20);
        MainSystemController.MainController.cargoManager.RemoveFromTruckList(this);
        Destroy(gameObject);
    }
}
