// Stand-in for the ground fitter kit's FSimpleFitter component (FIMSpace.GroundFitter).
using UnityEngine;

namespace FIMSpace.GroundFitter
{
    /// <summary>
    /// Base of a character that sits on the ground. Finds the optional CharacterController on
    /// Start; the slope fitting itself is not modelled.
    /// </summary>
    public class FSimpleFitter : MonoBehaviour
    {
        public CharacterController optionalCharContr;

        protected virtual void Start()
        {
            if (optionalCharContr == null)
                optionalCharContr = GetComponent<CharacterController>();
        }
    }
}
