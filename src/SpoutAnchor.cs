/*
 * Shows the grind pour effects when switched on and, unless isAnimationStatic is set, tweens them
 * to afterTog in 0.5 seconds, returning them to beforeTog in 0.75 seconds when switched off.
 */
using UnityEngine;
using DG.Tweening;

public class SpoutAnchor : MachineButtonAnimation
{
    public GameObject grindPourEffects;

    public bool autoTogglePosisionSet = true;

    public Vector3 beforeTog = new Vector3(0,0,0);
    public Vector3 afterTog = new Vector3(0,0,0);

    public bool isAnimationStatic = true;

    Tween t1;

    public override void UseButton(bool b, int functionIndex = 0)
    {
        if (!b)
        {
            b = !b;

            if (!isAnimationStatic)
            {
                 t1.Kill();
                // Switching off only moves the effects back; it leaves them active.
                t1 = grindPourEffects.transform.DOLocalMove(beforeTog, 0.75f).SetEase(Ease.InOutSine);
            }
            
        }
        else if (b)
        {
            b = !b;
            grindPourEffects.SetActive(true);

            if (!isAnimationStatic)
            {
                t1.Kill();
                t1 = grindPourEffects.transform.DOLocalMove(afterTog, 0.5f).SetEase(Ease.InOutSine);
            }
            
        }
    }
}
