/*
 * A small door that tweens its own transform between the pose it has at Awake and fixed open
 * values when the player interacts, unless it is locked, playing a cabinet sound each time.
 */
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;
using HighlightPlus;

public class MiniDoors : InteractableItem
{
    #region Variables
    Vector3 startPos, startRot;
    /// <summary>
    /// Absolute local position and rotation of the open door, used directly as tween targets.
    /// </summary>
    public Vector3 moveAmount, rotateAmount;
    float lidAnimationTime = .35f;
    public bool isDoorLocked, isDoorOpen;
    public float lastDoorOpenedTime;
    #endregion

    #region UnityMethods
    void Awake()
    {
        effect = GetComponent<HighlightEffect>();
        // The rest pose is the object's own local pose at Awake, and closing always returns to it.
        startPos = transform.localPosition;
        startRot = transform.localEulerAngles;

    }

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    #endregion


    public override void interactObject()
    {
        if(!isDoorLocked){
            ChangeDoorStatus(!isDoorOpen);
        }
        else{
            ToastMessageSystem.SendInfoWithTranslation("UI Text","TheDoorIsLocked",5f,false,true);
        }
    }

    /// <summary>
    /// isDoorOpen flips at once, before the .35 second tweens end, and lastDoorOpenedTime updates
    /// only when opening.
    /// </summary>
    public void ChangeDoorStatus(bool status){
        if(status){
            MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("CheapCabinetDoorSound");
            transform.DOLocalRotate(rotateAmount,lidAnimationTime);
            transform.DOLocalMove(moveAmount,lidAnimationTime);
            isDoorOpen = true;
            lastDoorOpenedTime = Time.time;
        }
        else if(!status)
        {
            MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("CheapCabinetDoorSound");
            transform.DOLocalRotate(startRot,lidAnimationTime);
            transform.DOLocalMove(startPos,lidAnimationTime);
            isDoorOpen = false;
            
        }
    }




   
}
