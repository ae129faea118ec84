/*
 * Keeps per-type lists of interactable props in the scene, such as routers, cameras, music boxes
 * and tip boxes. UpdatePossibleInteractions chooses a list by the item's _type. It then adds or
 * removes that item's matching component.
 */
using System.Collections.Generic;
using UnityEngine;

public class PropsSystem : MonoBehaviour
{
    public List<WifiRouter> wifiRouters = new List<WifiRouter>();
    public List<SecurityCamera> securityCameras = new List<SecurityCamera>();
    public List<MusicBox> musicBoxes = new List<MusicBox>();
    public List<TipBox> tipBoxes = new List<TipBox>();

    private void Awake()
    {
    }
    /// <summary>
    /// Items of any other _type are ignored. Adds do not check for duplicates, and List.Remove
    /// drops only the first match, so each add needs exactly one matching remove. For example,
    /// adding a router twice and removing it once leaves one entry. If the matching component is
    /// missing, GetComponent returns null and that null is what gets added or removed.
    /// </summary>
    public void UpdatePossibleInteractions(InteractableItem _interactableItem, bool isAdding)
    {
        
        if (_interactableItem._type == interactableType.wifiRouter)
        {
            if (isAdding)
            {
                // Each list stores the type-specific component from the item's GameObject, not the
                // InteractableItem itself.
                wifiRouters.Add(_interactableItem.GetComponent<WifiRouter>());
            }
            else
            {
                wifiRouters.Remove(_interactableItem.GetComponent<WifiRouter>());
            }
        }
        else if (_interactableItem._type == interactableType.securityCam)
        {
            if (isAdding)
            {
                securityCameras.Add(_interactableItem.GetComponent<SecurityCamera>());
            }
            else
            {
                securityCameras.Remove(_interactableItem.GetComponent<SecurityCamera>());
            }
        }
        else if (_interactableItem._type == interactableType.musicBox)
        {
            if (isAdding)
            {
                musicBoxes.Add(_interactableItem.GetComponent<MusicBox>());
            }
            else
            {
                musicBoxes.Remove(_interactableItem.GetComponent<MusicBox>());
            }
        }
        else if(_interactableItem._type == interactableType.tipbox)
        {
            if (isAdding)
            {
                tipBoxes.Add(_interactableItem.GetComponent<TipBox>());
            }
            else
            {
                tipBoxes.Remove(_interactableItem.GetComponent<TipBox>());
            }
        }
    }

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
