/*
 * Rotates switchObject to afterTog when the button turns on and back to beforeTog when it turns
 * off, each over 0.15 s with linear easing. The shared button-click sound plays either way. t1 is
 * killed first so that a new press cuts off a rotation still in progress.
 */
using DG.Tweening;
using UnityEngine;

public class EspressoSwitch : MachineButtonAnimation
{
    public GameObject switchObject;
    public Vector3 beforeTog = new Vector3(0, 0, 0);
    public Vector3 afterTog = new Vector3(0, 0, 180);

    Tween t1;

    // Update is called once per frame
    void Update()
    {

    }

    public override void UseButton(bool b, int functionIndex = 0)
    {
        if (!b)
        {
            b = !b;
            t1.Kill();
            t1 = switchObject.transform.DOLocalRotate(beforeTog, 0.15f).SetEase(Ease.Linear);
            MainSystemController.MainController._SoundSystem.ButtonClickPlay();
        }
        else
        if (b)
        {
            b = !b;
            t1.Kill();
            t1 = switchObject.transform.DOLocalRotate(afterTog, 0.15f).SetEase(Ease.Linear);
            MainSystemController.MainController._SoundSystem.ButtonClickPlay();
        }

    }
}
