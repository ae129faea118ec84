/*
 * Opens and closes a lid. UseButton(true) tweens lidObject to rotateAmount and/or moveAmount, and
 * UseButton(false) tweens it back to the rotation and position captured in Awake. isRotationActive
 * and isMovementActive pick which of the two tweens run, while isDoorOpen and lastDoorOpenedTime
 * record the state. While isDoorLocked is set, calls do nothing, not even the sound.
 */
using DG.Tweening;
using UnityEngine;

public class LidAnimator : MachineButtonAnimation
{
    public GameObject lidObject;
    public bool isMovementActive = false;
    public bool isRotationActive = false;
    public bool isDoorLocked = false;
    public bool isDoorOpen = false;
    public float lastDoorOpenedTime = 0;

    public Vector3 moveAmount;
    public Vector3 rotateAmount;

    Tween t1;
    Tween t2;

    /// <summary>
    /// Shared duration in seconds for both the open and the close tweens.
    /// </summary>
    private float lidAnimationTime = 0.7f;
    Vector3 startPos;
    Vector3 startRot;

    void Awake()
    {
        // Awake stores the closed pose, so lidObject must start closed and be assigned before
        // Awake.
        startPos = lidObject.transform.localPosition;
        startRot = lidObject.transform.localEulerAngles;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public override void UseButton(bool b, int functionIndex = 0)
    {
        if (!isDoorLocked)
        {

            if (!b)
                {
                    b = !b;
                    // The closing sound is effectEndSound, played on rootMachine's AudioSource. If
                    // that clip is null, playCustomSoundRPC is called with "CheapCabinetDoorSound"
                    // instead. If the clip is set but rootMachine or its AudioSource is missing,
                    // no sound plays.
                    if (effectEndSound == null)
                    {
                        MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("CheapCabinetDoorSound", 1);
                    }  else 
                    if (rootMachine != null)
                    {
                        if (rootMachine.GetComponent<AudioSource>() != null)
                        {
                            rootMachine.GetComponent<AudioSource>().PlayOneShot(effectEndSound, 0.9f);
                        }
                    }
                    // Both tweens are killed even when only one kind is active, so a half-finished
                    // open can't fight the close.
                    t1.Kill();
                t2.Kill();
                if (isRotationActive)
                    t1 = lidObject.transform.DOLocalRotate(startRot, lidAnimationTime);
                if(isMovementActive)
                    t2 = lidObject.transform.DOLocalMove(startPos, lidAnimationTime);
                isDoorOpen = false;
                }
            else
            if (b)
                {
                    b = !b;
                    if (effectStartSound == null)
                    {
                        MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("CheapCabinetDoorSound", 1);
                    }
                    else
                    if (rootMachine != null)
                    {
                        if (rootMachine.GetComponent<AudioSource>() != null)
                        {
                            rootMachine.GetComponent<AudioSource>().PlayOneShot(effectStartSound, 0.9f);
                        }
                    }

                    t1.Kill();
                    t2.Kill();
                if (isRotationActive)
                    t1 = lidObject.transform.DOLocalRotate(rotateAmount, lidAnimationTime);
                if (isMovementActive)
                    t2 = lidObject.transform.DOLocalMove(moveAmount, lidAnimationTime);
                isDoorOpen = true;
                // Time.time at the moment of opening. Closing leaves this value unchanged.
                lastDoorOpenedTime = Time.time;
            }
        }
    }

}
