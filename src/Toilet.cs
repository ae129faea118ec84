/*
 * An interactable item with no behavior of its own.
 */
using UnityEngine;

public class Toilet : InteractableItem
{
    void Start()
    {

    }

    void Update()
    {

    }
}
