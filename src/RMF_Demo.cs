/*
 * Demo key handler for the radial menu. S toggles the selection follower, but only under lazy
 * selection. Keys 1 and 2 load the scenes at build index 0 and 1. emitButton bursts particles.
 */
using UnityEngine;

public class RMF_Demo : MonoBehaviour
{
    public ParticleSystem ps;
    public RMF_RadialMenu rm;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

        if (Input.GetKeyDown(KeyCode.S) && rm.useLazySelection)
        {
            rm.useSelectionFollower = !rm.useSelectionFollower;
            // Keeps the container's active state matched to the new flag.
            rm.selectionFollowerContainer.gameObject.SetActive(rm.useSelectionFollower);
        }

        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            UnityEngine.Application.LoadLevel(0);
        }

        if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            UnityEngine.Application.LoadLevel(1);
        }
    }

    public void emitButton(int count)
    {
        ps.Emit(count);
    }
}
