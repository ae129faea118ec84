/*
 * Declares RadialMenu as an empty MonoBehaviour with no members.
 */
using UnityEngine;
using Photon.Pun;

using UnityEngine.UI;
using UnityEngine.Events;

public class RadialMenu : MonoBehaviour
{
    
}
