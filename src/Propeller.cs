/*
 * Spins the object about one local axis in the negative direction. The speed eases up while
 * propellerStatus is on and eases down while it is off, and the extra animation objects stay
 * active only while it is on. Speed is in degrees per second and is passed to Transform.Rotate
 * each frame.
 */
using DG.Tweening;
using UnityEngine;

public class Propeller : MonoBehaviour
{
    public enum PropellerAxis
    {
        X,
        Y,
        Z
    }

    public bool propellerStatus;
    public PropellerAxis propellerAxis;
    /// <summary>
    /// Speed ceiling in degrees per second; at a gain of 100 per second, the default of 750 is
    /// reached after 7.5 seconds.
    /// </summary>
    public float maxPropellerSpeed = 750f;     
    private float propellerSpeed = 0;

    // Start is called before the first frame update
    void Start()
    {
        propellerSpeed = 0;
    }

    // Update is called once per frame
    void Update()
    {
        if(propellerStatus)
        {
            if(propellerSpeed < maxPropellerSpeed)
            {
                // The clamp below stops the last frame's step from overshooting the ceiling.
                propellerSpeed += Time.deltaTime * 100f;
                if(propellerSpeed > maxPropellerSpeed)
                {
                    propellerSpeed = maxPropellerSpeed;
                }
            }

            
             
            // Objects are switched only when their state differs, which avoids repeating SetActive
            // calls every frame.
            if(propellerExtraAnimation.Length != 0)
            {
                for (int x = 0; x < propellerExtraAnimation.Length; x++)
                {
                    if (!propellerExtraAnimation[x].activeInHierarchy)
                    {
                        propellerExtraAnimation[x].SetActive(true);
                    }
                }
            }
             
        }
        else
        {
            if(propellerSpeed > 0)
            {
                // Slows at 150 per second, so full default speed stops in 5 seconds; the clamp at
                // zero keeps it from reversing.
                propellerSpeed -= Time.deltaTime * 150f;
                if(propellerSpeed < 0)
                {
                    propellerSpeed = 0;
                }
            }

            if (propellerExtraAnimation.Length != 0)
            {
                for (int x = 0; x < propellerExtraAnimation.Length; x++)
                {
                    if (propellerExtraAnimation[x].activeInHierarchy)
                    {
                        propellerExtraAnimation[x].SetActive(false);
                    }
                }
            }
        }
        

        if(propellerAxis == PropellerAxis.X)
        {
            transform.Rotate(new Vector3(-1, 0, 0) * propellerSpeed * Time.deltaTime);
        }
        else if (propellerAxis == PropellerAxis.Y)
        {
            transform.Rotate(new Vector3(0, -1, 0) * propellerSpeed * Time.deltaTime);
        }
        else if (propellerAxis == PropellerAxis.Z)
        {
            transform.Rotate(new Vector3(0, 0, -1) * propellerSpeed * Time.deltaTime);
        }
    }

    /// <summary>
    /// Only flips the flag; Update then changes the speed gradually.
    /// </summary>
    public void ChangeStatus(bool status)
    {
        propellerStatus = status;
    }

    public GameObject[] propellerExtraAnimation;
}
