/*
 * Declares an InteractableItem subtype that adds no members of its own.
 */
using UnityEngine;
using Photon.Pun;

public class ConsumableItem : InteractableItem
{



}
