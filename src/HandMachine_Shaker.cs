/*
 * Bounces switchObject upward with a DOPunchPosition on each press and plays a random sound on
 * rootMachine's AudioSource. The sound comes from the shaker list when the object has a
 * ShakerFunction and from the general shake list otherwise. A press with b false does nothing.
 */
using DG.Tweening;
using UnityEngine;

public class HandMachine_Shaker : MachineButtonAnimation
{
    public GameObject switchObject;
    private Vector3 initialPos;

    Tween t1;
    // Start is called before the first frame update
    void Start()
    {
        // The rest position of switchObject, which ResetShaker and UseButton put back.
        initialPos = switchObject.transform.localPosition;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void ResetShaker()
    {
        print("reset s init 4");
        // Killing the punch before snapping back stops a running tween from moving the object
        // again after the reset.
        t1.Kill();
        switchObject.transform.localPosition = initialPos;
    }

    public override void UseButton(bool b, int functionIndex = 0)
    {

        if (b)
        {
            b = !b;
            t1.Kill();
            // Resetting before each punch means repeated presses start from the rest position and
            // don't add up offsets.
            switchObject.transform.localPosition = initialPos;
            // The WhipCreamer test comes first, so an object that has both components uses
            // manualShakeSounds. This branch and the final else behave the same.
            if (switchObject.GetComponent<WhipCreamer>() != null)
            {
                AudioClip sound = MainSystemController.MainController._SoundSystem.manualShakeSounds[
                    Random.Range(0, MainSystemController.MainController._SoundSystem.manualShakeSounds.Length)];

                // Punch strength Vector3.up / 10 is 0.1 units upward, over 1 s, with 8 vibrations
                // and elasticity 0.5.
                t1 = switchObject.transform.DOPunchPosition(Vector3.up / 10, 1f, 8, 0.5f).SetEase(Ease.OutQuad);
                rootMachine.GetComponent<AudioSource>().PlayOneShot(sound, 0.55f);
            }
            else
            if (switchObject.GetComponent<ShakerFunction>() != null)
            {
                AudioClip sound = MainSystemController.MainController._SoundSystem.manualShakerSounds[
                    Random.Range(0, MainSystemController.MainController._SoundSystem.manualShakerSounds.Length)];

                t1 = switchObject.transform.DOPunchPosition(Vector3.up / 10, 1f, 8, 0.5f).SetEase(Ease.OutQuad);
                rootMachine.GetComponent<AudioSource>().PlayOneShot(sound, 0.55f);
            } else
            {
                AudioClip sound = MainSystemController.MainController._SoundSystem.manualShakeSounds[
                    Random.Range(0, MainSystemController.MainController._SoundSystem.manualShakeSounds.Length)];

                t1 = switchObject.transform.DOPunchPosition(Vector3.up / 10, 1f, 8, 0.5f).SetEase(Ease.OutQuad);
                rootMachine.GetComponent<AudioSource>().PlayOneShot(sound, 0.55f);
            }

        }
    }
}
