/*
 * Drives a two-state push button: switching on slides switchObject to a pressed position and
 * paints one material slot green, and switching off slides it back and paints the slot red. Start
 * records the resting and pressed positions that UseButton later tweens between. Each press also
 * plays the shared machine-use click through the root machine's AudioSource when one is present.
 */
using UnityEngine;
using DG.Tweening;

public class MachineButtonUse : MachineButtonAnimation
{
    public bool animateObject = true;

    public GameObject switchObject;
    Tween t1;

    public bool autoTogglePosisionSet = true;

    public Vector3 beforeTog = new Vector3(0, 0, 0);
    public Vector3 afterTog = new Vector3(0, 0, 0);

    public Material ButtonRedMat;
    public Material ButtonGreenMat;

    public int buttonMaterialId;

    void Start()
    {
        // The resting position comes from this object's own local position, while the tweens move
        // switchObject, so both are expected to share a local frame.
        beforeTog = this.transform.localPosition;

        if (autoTogglePosisionSet)
        {
            // The pressed position sits 0.01 back on local Z; for example, a rest position of (0,
            // 0.2, 0.05) gives (0, 0.2, 0.04).
            afterTog = beforeTog - new Vector3(0,0,0.01f);
        }
        else
        {
            afterTog = beforeTog;
        }
    }

    public override void UseButton(bool b, int functionIndex = 0)
    {
        if (!b)
        {

            if (animateObject)
            {
                b = !b;
                // Killing the previous tween stops a half-finished move before the new one starts
                // on the same transform.
                t1.Kill();
                t1 = switchObject.transform.DOLocalMove(beforeTog, 0.1f).SetEase(Ease.InOutSine);
            }

            if (rootMachine != null)
            {
                if (rootMachine.GetComponent<AudioSource>() != null)
                {
                    rootMachine.GetComponent<AudioSource>().PlayOneShot(MainSystemController.MainController._SoundSystem.machineUseSound);
                }
            }

            // The materials property hands back an array, so the slot is changed on that array and
            // the array is assigned back; buttonMaterialId must be a valid slot index.
            Material[] replacedMats = switchObject.GetComponent<MeshRenderer>().materials;

            replacedMats[buttonMaterialId] = ButtonRedMat;

            switchObject.GetComponent<MeshRenderer>().materials = replacedMats;
        }
        else if (b)
        {

            if (animateObject)
            {
                b = !b;
                t1.Kill();
                t1 = switchObject.transform.DOLocalMove(afterTog, 0.1f).SetEase(Ease.InOutSine);
            }

            if (rootMachine != null)
            {
                if (rootMachine.GetComponent<AudioSource>() != null)
                {
                    rootMachine.GetComponent<AudioSource>().PlayOneShot(MainSystemController.MainController._SoundSystem.machineUseSound);
                }
            }

            Material[] replacedMats = switchObject.GetComponent<MeshRenderer>().materials;

            replacedMats[buttonMaterialId] = ButtonGreenMat;

            switchObject.GetComponent<MeshRenderer>().materials = replacedMats;
        }
    }
}
