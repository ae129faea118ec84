/*
 * Animates a manual frother plunger. Each UseButton call plays a random press sound on
 * rootMachine's AudioSource and flips isPressed. The flip moves switchObject to afterTog (ease in)
 * or back to beforeTog (ease out), each over 0.35 s.
 */
using DG.Tweening;
using UnityEngine;

public class HandFrotherPress : MachineButtonAnimation
{
    public GameObject switchObject;
    public Vector3 beforeTog = new Vector3(0, 0, 0);
    public Vector3 afterTog = new Vector3(0, 0, 0);
    Tween t1;
    public bool isPressed = true;

    public override void UseButton(bool b, int functionIndex = 0)
    {
        // Both branches play the same sound, so every call plays one whatever b is.
        if (b)
        {
            b = !b;
            AudioClip sound = MainSystemController.MainController._SoundSystem.manualFrotherPressSounds[
                    Random.Range(0, MainSystemController.MainController._SoundSystem.manualFrotherPressSounds.Length)];
            rootMachine.GetComponent<AudioSource>().PlayOneShot(sound, 0.25f);
        }
        else
       if (!b)
        {
            b = !b;
            AudioClip sound = MainSystemController.MainController._SoundSystem.manualFrotherPressSounds[
                    Random.Range(0, MainSystemController.MainController._SoundSystem.manualFrotherPressSounds.Length)];
            rootMachine.GetComponent<AudioSource>().PlayOneShot(sound, 0.25f);
        }



        // The motion follows isPressed, not b. It starts as true, so the first call makes it false
        // and moves the plunger to afterTog.
        isPressed = !isPressed;

        if (!isPressed)
        {
            t1.Kill();
            t1 = switchObject.transform.DOLocalMove(afterTog, 0.35f).SetEase(Ease.InQuad);
        }
        else
        {

            t1.Kill();
            t1 = switchObject.transform.DOLocalMove(beforeTog, 0.35f).SetEase(Ease.OutQuad);
        }
    }

    /// <summary>
    /// isPressed is left unchanged here. If a reset follows a press, isPressed is false, so the
    /// next press sets it to true and moves the plunger toward beforeTog, where it already is.
    /// </summary>
    public void ResetHandFrotherPress()
    {
        t1.Kill();
        t1 = switchObject.transform.DOLocalMove(beforeTog, 0.35f).SetEase(Ease.OutQuad);
    }
}
