/*
 * Shakes a blender part for one second at a time by playing and pausing a DOTweenAnimation on
 * shakingObj, snapping the part back to a recorded start position before and after each burst.
 * ManualTrig runs a single burst. UseButton calls AutoTrig, which restarts the AutoTrigNum
 * coroutine, and that coroutine repeats while the root machine's BlenderFunction reports
 * isRunning. Awake must run before any trigger so that shakingStartPosition holds the rest
 * position.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class BlenderShakeGFXAnimation : MachineButtonAnimation
{
    Tween t1;
    public Tween t2;
    public bool autoTogglePosisionSet = true;
    public bool isLocal = false;
    public GameObject shakingObj;

    public Vector3 shakingStartPosition;

    public Vector3 beforeTog = new Vector3(0, 0, 0);
    public Vector3 afterTog = new Vector3(0, 0, 0);

    void Awake()
    {
        // isLocal chooses world or local space here, and every later reset reads the same flag, so
        // both sides of each reset use the same space only if isLocal is unchanged after Awake.
        if(!isLocal)
        shakingStartPosition = shakingObj.transform.position;
        else
            shakingStartPosition = shakingObj.transform.localPosition;
    }

    // Update is called once per frame
    void Update()
    {

    }
    

    /// <summary>
    /// Pausing first and stopping the named coroutine before starting it keeps one burst at a time,
    /// and a new call restarts the one-second timer.
    /// </summary>
    public void ManualTrig()
    {
        if (shakingObj != null)
        {
           shakingObj.GetComponent<DOTweenAnimation>().DOPause();
        }
        StopCoroutine("ManualTrigNum");
        StartCoroutine("ManualTrigNum");
    }
    public IEnumerator ManualTrigNum()
    {
        if (shakingObj != null)
        {
            shakingObj.GetComponent<DOTweenAnimation>().DOPause();
            if (!isLocal)
            {
                shakingObj.transform.position = shakingStartPosition;
            }
            else
            {
                shakingObj.transform.localPosition = shakingStartPosition;
            }
        }


        if (shakingObj != null)
        {
            shakingObj.GetComponent<DOTweenAnimation>().DOPlay();
        }

        // The shake runs for one second, then is paused and put back at the start position.
        yield return new WaitForSeconds(1);

        if (shakingObj != null)
        {
            shakingObj.GetComponent<DOTweenAnimation>().DOPause();
            if (!isLocal)
            {
                shakingObj.transform.position = shakingStartPosition;
            }
            else
            {
                shakingObj.transform.localPosition = shakingStartPosition;
            }
        }
    }

    public void AutoTrig()
    {
        if (rootMachine != null)
        {
            // StopCoroutine by name stops the current link of the self-restarting chain, so
            // repeated presses never run two loops at once.
            StopCoroutine("AutoTrigNum");
            if (shakingObj != null)
            {
                shakingObj.GetComponent<DOTweenAnimation>().DOPause();
            }

            if (shakingObj != null)
            {
                shakingObj.GetComponent<DOTweenAnimation>().DOPause();
                if (!isLocal)
                {
                    shakingObj.transform.position = shakingStartPosition;
                }
                else
                {
                    shakingObj.transform.localPosition = shakingStartPosition;
                }
            }

            StartCoroutine("AutoTrigNum");
        }
    }

    public IEnumerator AutoTrigNum()
    {
        if (shakingObj != null)
        {
            shakingObj.GetComponent<DOTweenAnimation>().DOPause();
        }
        if (shakingObj != null)
        {
            shakingObj.GetComponent<DOTweenAnimation>().DOPause();
            if (!isLocal)
            {
                shakingObj.transform.position = shakingStartPosition;
            }
            else
            {
                shakingObj.transform.localPosition = shakingStartPosition;
            }
        }
        if (shakingObj != null)
        {
            shakingObj.GetComponent<DOTweenAnimation>().DOPlay();
        }

        yield return new WaitForSeconds(1);

        if (shakingObj != null)
        {
            shakingObj.GetComponent<DOTweenAnimation>().DOPause();
            if (!isLocal)
            {
                shakingObj.transform.position = shakingStartPosition;
            }
            else
            {
                shakingObj.transform.localPosition = shakingStartPosition;
            }
        }

        // Together with the one-second shake, each cycle lasts 2.25 s: 1 s shaking and 1.25 s at
        // rest.
        yield return new WaitForSeconds(1.25f);
        // The loop goes on only while rootMachine has a BlenderFunction whose isRunning is true.
        // Otherwise the chain ends after this cycle.
        if (rootMachine.GetComponent<BlenderFunction>() != null)
        {
            if (rootMachine.GetComponent<BlenderFunction>().isRunning)
            {
                // Each cycle starts a new coroutine rather than looping in place, so AutoTrig's
                // StopCoroutine("AutoTrigNum") reaches whichever cycle is current.
                StartCoroutine("AutoTrigNum");
            }
        }
    }


    /// <summary>
    /// b and functionIndex are ignored: any call with rootMachine set restarts the automatic shake
    /// loop.
    /// </summary>
    public override void UseButton(bool b, int functionIndex = 0)
    {
        if (rootMachine != null)
        {
            AutoTrig();
        }
    }

}
