/*
 * Creates one child UI Image per sprite in icons on Awake, parenting each under this object.
 */
using UnityEngine;
using UnityEngine.UI;

public class IconPreview : MonoBehaviour
{
    public Sprite[] icons;
    /// <summary>
    /// Only the most recent child is kept here; earlier ones remain reachable through the
    /// hierarchy.
    /// </summary>
    GameObject icon;
    void Awake()
    {
        for(int i = 0; i < icons.Length; i++)
        {
            icon = new GameObject("icon"+i);
            icon.transform.SetParent(this.gameObject.transform);
            icon.AddComponent<RectTransform>();
            icon.AddComponent<Image>();
            icon.GetComponent<Image>().sprite = icons[i];
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
