/*
 * Animates a grinder. UseButton shows or hides grindPourEffects, either by scaling it to (3,1,1)
 * or zero or by moving it between beforeTog and afterTog. If isBeansShaking is set, it also plays
 * or pauses the DOTweenAnimation on beansObj. ManualTrig is a separate one-second bean shake: it
 * resets the beans, plays the animation, then pauses it and resets the beans again.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class GrinderGFXGrindAnimation : MachineButtonAnimation
{

    public GameObject grindPourEffects;
    public bool autoTogglePosisionSet = true;
    public bool isPourAnimationActive = true;
    public bool isAnimationStatic = true;

    Tween t1;
    public Tween t2;

    public Vector3 beforeTog = new Vector3(0, 0, 0);
    public Vector3 afterTog = new Vector3(0, 0, 0);

    public bool isBeansShaking = false;
    public GameObject beansObj;

    public Vector3 beansStartPosition;

    /// <summary>
    /// beansObj is optional. When it is null, beansStartPosition keeps its default and every bean
    /// step below is skipped.
    /// </summary>
    void Awake()
    {
        if (beansObj != null)
            beansStartPosition = beansObj.transform.localPosition;
    }


    // Update is called once per frame
    void Update()
    {

    }

    public void ManualTrig()
    {
        if (beansObj != null)
        {
            beansObj.GetComponent<DOTweenAnimation>().DOPause();
        }
        // Stopping by name before starting keeps one burst at a time, and a new call restarts the
        // one-second timer.
        StopCoroutine("ManualTrigNum");
        StartCoroutine("ManualTrigNum");
    }
    public IEnumerator ManualTrigNum()
    {
        if (beansObj != null)
        {
            beansObj.GetComponent<DOTweenAnimation>().DOPause();
            beansObj.transform.localPosition = beansStartPosition;
        }


        if (beansObj != null)
        {
            beansObj.GetComponent<DOTweenAnimation>().DOPlay();
        }

        yield return new WaitForSeconds(1);

        if (beansObj != null)
        {
            beansObj.GetComponent<DOTweenAnimation>().DOPause();
            beansObj.transform.localPosition = beansStartPosition;
        }
    }
    public override void UseButton(bool b, int functionIndex = 0)
    {
        if (!b)
        {
            b = !b;
            // The nested ifs guard only the bean reset; the pour animation below runs whatever
            // isBeansShaking is.
            if (isBeansShaking)
                if (beansObj != null)
                {
                    beansObj.GetComponent<DOTweenAnimation>().DOPause();
                    beansObj.transform.localPosition = beansStartPosition;
                }

            if (isPourAnimationActive)
            if(isAnimationStatic)
            {
                t1.Kill();
                t1 = grindPourEffects.transform.DOScale(new Vector3(0,0,0), 0.75f);
            } else
            {
                t1.Kill();
                t1 = grindPourEffects.transform.DOLocalMove(beforeTog, 0.75f).SetEase(Ease.Linear);
            }

        }
        else
        if (b)
        {
                b = !b;
                if (isBeansShaking)
                    if (beansObj != null)
                {
                    // On turn-on the beans play from wherever they are, without the reset that
                    // ManualTrigNum does first.
                    beansObj.GetComponent<DOTweenAnimation>().DOPlay();
                }

                if (isPourAnimationActive)
                    if (isAnimationStatic)
            {
                t1.Kill();
                t1 = grindPourEffects.transform.DOScale(new Vector3(3, 1, 1), 0.75f);
            }
            else
            {
                t1.Kill();
                t1 = grindPourEffects.transform.DOLocalMove(afterTog, 0.5f).SetEase(Ease.Linear);
            }

        }
    }

  
}
