/*
 * Opens and closes a lid by tweening a separate lid object between its rest pose and fixed open
 * values, unless the lid is locked. Each change plays a sound. When a custom clip is set, it plays
 * through the root machine's AudioSource; otherwise a shared cabinet sound plays through the
 * player controller's RPC.
 */
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;
using HighlightPlus;

/// <summary>
/// An openable lid that tweens a separate lid object and takes its rest pose from that
/// object.
/// </summary>
public class MachineLid : InteractableItem
{
    #region Variables
    public GameObject machineLid;
    Vector3 startPos, startRot;
    /// <summary>
    /// Absolute local position and rotation of the open lid, used directly as tween targets rather
    /// than added to the rest pose.
    /// </summary>
    public Vector3 moveAmount, rotateAmount;
    float lidAnimationTime = .35f;
    public bool isDoorLocked, isDoorOpen;
    /// <summary>
    /// Time.time of the latest opening; closing leaves it unchanged.
    /// </summary>
    public float lastDoorOpenedTime;

    public AudioClip effectStartSound;
    public GameObject rootMachine;
    #endregion

    #region UnityMethods
    void Awake()
    {
        effect = GetComponent<HighlightEffect>();
        // The rest pose is read from machineLid, the same object the tweens move.
        startPos = machineLid.transform.localPosition;
        startRot = machineLid.transform.localEulerAngles;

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
        // A locked lid only shows a translated toast, and its state does not change.
        if(!isDoorLocked){
            ChangeDoorStatus(!isDoorOpen);
        }
        else{
            ToastMessageSystem.SendInfoWithTranslation("UI Text","TheDoorIsLocked",5f,false,true);
        }
    }

    /// <summary>
    /// The state flag changes at once, not when the .35 second tweens finish.
    /// </summary>
    public void ChangeDoorStatus(bool status){
        if(status){

            if(effectStartSound == null){
                MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("CheapCabinetDoorSound");
            }
            else{
                // With a custom clip but no root machine or no AudioSource on it, no sound plays
                // at all.
                if(rootMachine != null && rootMachine.GetComponent<AudioSource>() != null){
                    rootMachine.GetComponent<AudioSource>().PlayOneShot(effectStartSound,.9f);
                }
            }
            machineLid.transform.DOLocalRotate(rotateAmount,lidAnimationTime);
            machineLid.transform.DOLocalMove(moveAmount,lidAnimationTime);
            isDoorOpen = true;
            lastDoorOpenedTime = Time.time;
        }
        else if(!status)
        {
            if(effectStartSound == null){
                MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("CheapCabinetDoorSound");
            }
            else{
                if(rootMachine != null && rootMachine.GetComponent<AudioSource>() != null){
                    rootMachine.GetComponent<AudioSource>().PlayOneShot(effectStartSound,.9f);
                }
            }
            machineLid.transform.DOLocalRotate(startRot,lidAnimationTime);
            machineLid.transform.DOLocalMove(startPos,lidAnimationTime);
            isDoorOpen = false;
            
        }
    }




   
}
