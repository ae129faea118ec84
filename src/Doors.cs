/*
 * A door that opens by tweening its graphic to a set local rotation and position, and returns to
 * its start pose when it closes. Manual doors change only when interacted with, and locked doors
 * refuse interaction with a message. Automatic doors keep a list of objects tagged Player,
 * Customer, Police or Barista that are inside the trigger. They stay open while that list, after
 * destroyed entries are pruned, is not empty. ChangeDoorStatus acts only on a real change of
 * state, so repeated open or close calls do not restart the tweens or the sound.
 */
using System.Collections.Generic;
using UnityEngine;
using Photon.Pun;
using DG.Tweening;
using HighlightPlus;
public class Doors : InteractableItem
{
    /// <summary>
    /// Duration in seconds of both the rotation tween and the move tween.
    /// </summary>
    float lidAnimationTime = 0.35f;
    float checkFrequency = 0.1f;
    float minPlayerDistanceTreshold = 3f;
    float minCustomerDistanceTreshold = 2.5f;
    public bool isDoorManual = false;
    public bool isDoorLocked = false;
    public bool isDoorOpen = false;
    public float lastDoorOpenedTime;
    public GameObject doorGFX;
    public bool isPlayerAllowed = true;
    public bool isCustomerAllowed = true;
    public bool isRestrictedFromOutside;
    public GameObject doorCenter;
    /// <summary>
    /// Local target position and Euler rotation of the open pose; the closed pose is captured in
    /// Start.
    /// </summary>
    public Vector3 moveAmount;
    public Vector3 rotateAmount;
    /// <summary>
    /// Objects with an accepted tag that are currently inside the trigger; a destroyed object stays
    /// as a null entry until it is pruned.
    /// </summary>
    private List<GameObject> _customersOnCollider = new List<GameObject>(); 
    Vector3 startPos;
    Vector3 startRot;
    void Awake()
    {
        effect = GetComponent<HighlightEffect>();
    }
    // Start is called before the first frame update
    void Start()
    {
        // Without an assigned graphic, the door moves its own object.
        if (doorGFX == null)
        {
            doorGFX = transform.gameObject;
        }
        // The closed pose is read here, so the graphic must be in its closed pose when the scene
        // starts.
        startPos = doorGFX.transform.localPosition;
        startRot = doorGFX.transform.localEulerAngles;
    }
    public override void interactObject()
    {
        if (!isDoorLocked)
        {
            // On an automatic door this toggle holds only until the next trigger enter or exit,
            // which resets the state from occupancy.
            ChangeDoorStatus(!isDoorOpen);
        }else
        {
            ToastMessageSystem.SendInfoWithTranslation("UI Text", "TheDoorIsLocked", 5f, false, true, false, false, "");
        }
    }
    private void OnTriggerEnter(Collider other)
    {
        if(isDoorManual)
        {
            return;
        }
        // The Contains check keeps a single entry per object even if several of its colliders
        // enter.
        if (!_customersOnCollider.Contains(other.gameObject))
        {
            if (other.gameObject.CompareTag("Player") || other.gameObject.CompareTag("Customer") || other.gameObject.CompareTag("Police") || other.gameObject.CompareTag("Barista"))
            {
                _customersOnCollider.Add(other.gameObject);
                CheckDoorStatus();
            }
        }
    }
    private void OnTriggerExit(Collider other)
    {
        if (isDoorManual)
        {
            return;
        }
        // Only objects that were counted are removed, and the recount runs after the removal.
        if (_customersOnCollider.Contains(other.gameObject))
        {
            if (other.gameObject.CompareTag("Player") || other.gameObject.CompareTag("Customer") || other.gameObject.CompareTag("Police") || other.gameObject.CompareTag("Barista"))
            {
                _customersOnCollider.Remove(other.gameObject);
                CheckDoorStatus();
            }
        }
    }
    private void CheckDoorStatus()
    {
        // A locked door keeps whatever state it had, so a door locked while open stays open.
        if (isDoorLocked || isDoorManual)
            return;
        // Destroyed objects never fire an exit, so nulls are pruned before counting; otherwise
        // they would hold the door open.
        RemoveNullFromList();
        if (_customersOnCollider.Count > 0)
            ChangeDoorStatus(true);
        else
            ChangeDoorStatus(false);
    }
    /// <summary>
    /// Opening and closing play the same sound; lastDoorOpenedTime is set only on opening.
    /// </summary>
    public void ChangeDoorStatus(bool status)
    {
        if (!isDoorOpen && status)
        {
            MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("DoorClosing", 1f);
            doorGFX.transform.DOLocalRotate(rotateAmount, lidAnimationTime);
            doorGFX.transform.DOLocalMove(moveAmount, lidAnimationTime);
            isDoorOpen = true;
            lastDoorOpenedTime = Time.time;
        }
        else if (isDoorOpen && !status)
        {
            MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("DoorClosing", 1f);
            doorGFX.transform.DOLocalRotate(startRot, lidAnimationTime);
            doorGFX.transform.DOLocalMove(startPos, lidAnimationTime);
            isDoorOpen = false;
        }
    }
    private void RemoveNullFromList()
    {
        // Iterates backwards so that RemoveAt does not shift entries that have not been visited
        // yet.
        for (int i = _customersOnCollider.Count -1; i >= 0; i--)
        {
            if(_customersOnCollider[i] == null)
            {
                _customersOnCollider.RemoveAt(i); 
            }
        }
    }
}
