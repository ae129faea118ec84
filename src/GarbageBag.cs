/*
 * Animates a garbage bin. LidStatus(true) plays a sound, tilts the lid open, shakes the bin and
 * records the time. Update then closes the lid with a bounce once more than a second passes
 * without another opening. Awake stores the bin's local position, and it is restored before each
 * shake.
 */
using UnityEngine;
using DG.Tweening;

public class GarbageBag : MonoBehaviour
{
    private Vector3 lidStartPos;
    private Vector3 garbageBagStartPos;
    float lastGarbageAddedTime;
    public GameObject dustParticle;
    public GameObject lidObject;
    public GameObject garbageLoad;
    public Transform plasticGarbageBagSpawnPoint;
    bool lidStatus;
    Tween t1;
    Tween t2;
    private void Awake()
    {
        lidStartPos=lidObject.transform.localPosition;
        garbageBagStartPos = transform.localPosition;
    }

    void Start()
    {
        
    }

    void Update()
    {
        if (lidStatus==true)
        {
            // Each new LidStatus(true) resets this timer, so items thrown in quick succession keep
            // the lid open.
            if(Time.time-lastGarbageAddedTime>1) 
                LidStatus(false);
        }
        
    }
    
    public void PlayDustParticle()
    {
        // The clone is parented with its world position kept, then given the template's local
        // position and activated, so the template itself may stay inactive.
        GameObject p = Instantiate(dustParticle);
        p.transform.SetParent(transform, true);
        p.transform.localPosition = dustParticle.transform.localPosition;
        p.SetActive(true);
    }
    
    public void LidStatus(bool status)
    {
        if (status == true)
        {
            MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("BinThrow",1f);
            // Kill(false) stops the running tween where it is, without jumping to its end, so the
            // new rotation starts from the current angle.
            t1.Kill(false);
            t1 = lidObject.transform.DOLocalRotate(new Vector3(-45f,0f,0f), .25f);
            t2.Kill(false);
            // Snapping back to the stored position before shaking keeps an interrupted shake from
            // leaving the bin offset.
            transform.localPosition = garbageBagStartPos;
            t2 = transform.DOShakePosition(.15f, Vector3.one / 20f, 5);
            lastGarbageAddedTime = Time.time;
            lidStatus = true;

        }
        else
        {
            t1.Kill(false);
            t1 = lidObject.transform.DOLocalRotate(new Vector3(0f, 0f, 0f), 0.45f).SetEase(Ease.OutBounce);
            t2.Kill(false);
            transform.localPosition = garbageBagStartPos;
            t2 =transform.DOShakePosition(.15f, Vector3.one / 20f, 5);
            lidStatus = false;
        }
    }
}
