/*
 * An empty MonoBehaviour with no fields or methods.
 */
using UnityEngine;

public class miniMap_System : MonoBehaviour
{
}
