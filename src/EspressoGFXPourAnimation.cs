/*
 * Drives the espresso machine's pour effect. SetMachineAnimation tints the pourEffects particle
 * start colour by the item's identifierName. UseButton shows or hides the effect with a DOTween:
 * with isAnimationStatic it scales between zero and (3,1,1), otherwise it moves between the local
 * positions beforeTog and afterTog. t1 is killed before each new tween so that only one tween
 * drives the transform.
 */
using DG.Tweening;
using UnityEngine;


public class EspressoGFXPourAnimation : MachineButtonAnimation
{

    public GameObject pourEffects;
    public bool autoTogglePosisionSet = true;
    public bool isPourAnimationActive = true;
    public bool isAnimationStatic = true;

    Tween t1;

    public Vector3 beforeTog = new Vector3(0, 0, 0);
    public Vector3 afterTog = new Vector3(0, 0, 0);

    // Update is called once per frame
    void Update()
    {

    }
    
    public void SetMachineAnimation(InventoryItem i)
    {
        // Only these three names set a colour; any other item keeps the current start colour. The
        // colour is written as a Vector4 of components divided by 255 and converted to Color.
        if(i.identifierName == "water")
        {
            Color c = new Vector4(3f / 255, 3f / 255, 3f / 255, 1); 
            ParticleSystem.MainModule main = pourEffects.GetComponent<ParticleSystem>().main;
            main.startColor = new ParticleSystem.MinMaxGradient(c);

        } else
            if (i.identifierName == "bad_quality_espresso")
        {
            Color c = new Vector4(3f / 255, 1f / 255, 1f / 255, 1);
            ParticleSystem.MainModule main = pourEffects.GetComponent<ParticleSystem>().main;
            main.startColor = new ParticleSystem.MinMaxGradient(c);

        } else
            if (i.identifierName == "espresso") {
            Color c = new Vector4(3f / 255, 1f / 255, 1f / 255, 1);
            ParticleSystem.MainModule main = pourEffects.GetComponent<ParticleSystem>().main;
            main.startColor = new ParticleSystem.MinMaxGradient(c);
        }
    }

    public override void UseButton(bool b, int functionIndex = 0)
    {
        // false hides the effect (scale to zero or move to beforeTog over 0.75 s); true shows it.
        if (!b)
        {
            b = !b;
            // With isPourAnimationActive false nothing moves; the else below belongs to the
            // isAnimationStatic test.
            if(isPourAnimationActive)
            if(isAnimationStatic)
            {
                t1.Kill();
                t1 = pourEffects.transform.DOScale(new Vector3(0,0,0), 0.75f);
            } else
            {
                t1.Kill();
                t1 = pourEffects.transform.DOLocalMove(beforeTog, 0.75f).SetEase(Ease.Linear);
            }

        }
        else
        if (b)
        {
            b = !b;
            if (isPourAnimationActive)
                if (isAnimationStatic)
            {
                t1.Kill();
                t1 = pourEffects.transform.DOScale(new Vector3(3, 1, 1), 0.75f);
            }
            else
            {
                t1.Kill();
                // Showing by movement takes 0.5 s, while hiding by movement takes 0.75 s.
                t1 = pourEffects.transform.DOLocalMove(afterTog, 0.5f).SetEase(Ease.Linear);
            }

        }
    }

  
}
