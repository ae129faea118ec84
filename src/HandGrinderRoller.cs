/*
 * On each press (b true), turns switchObject by 75 degrees about Y over the length of a randomly
 * picked manual grind sound, and plays that sound on rootMachine's AudioSource. A call with b
 * false does nothing.
 */
using DG.Tweening;
using UnityEngine;

public class HandGrinderRoller : MachineButtonAnimation
{
    public GameObject switchObject;
 
    Tween t1;
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public override void UseButton(bool b, int functionIndex = 0)
    {

        if (b)
        {
            b = !b;
            t1.Kill();
            AudioClip sound = MainSystemController.MainController._SoundSystem.manualGrindSounds[
                    Random.Range(0, MainSystemController.MainController._SoundSystem.manualGrindSounds.Length)];
            // The target adds 75 degrees of yaw to the current eulerAngles. Using sound.length as
            // the duration makes the turn end together with the clip.
            t1 = switchObject.transform.DOLocalRotate(switchObject.transform.eulerAngles + new Vector3(0,75,0), sound.length).SetEase(Ease.OutQuad);
            rootMachine.GetComponent<AudioSource>().PlayOneShot(sound, 0.35f);
        }
    }
}
