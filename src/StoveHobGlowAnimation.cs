/*
 * Turns a hob glow on or off by showing and playing, or stopping and hiding, a particle object.
 */
using UnityEngine;

public class StoveHobGlowAnimation : MachineButtonAnimation
{
    public GameObject toggleObject;

    void Update()
    {

    }

    public override void UseButton(bool b, int functionIndex = 0)
    {
        if (!b)
        {
            b = !b;
            toggleObject.GetComponent<ParticleSystem>().Stop();
            toggleObject.SetActive(false);
        }
        else if (b)
        {
            b = !b;
            // The object is activated first, since a particle system on an inactive object will
            // not play.
            toggleObject.SetActive(true);
            toggleObject.GetComponent<ParticleSystem>().Play();
        }
    }
}
