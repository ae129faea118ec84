using UnityEngine;


/// <summary>
/// Base for machine part animations; subclasses override UseButton and may use the clips and
/// rootMachine.
/// </summary>
public class MachineButtonAnimation : MonoBehaviour
{
    public AudioClip effectStartSound;
    public AudioClip effectEndSound;
    public AudioClip effectLoopSound;
    public GameObject rootMachine;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// b is the requested on/off state; functionIndex is unused by the animations here.
    /// </summary>
    public virtual void UseButton(bool b, int functionIndex = 0)
    {

    }
    
}
