/*
 * Attaches no behaviour: its Start and Update methods are empty.
 */
using UnityEngine;

public class Character_Controller_H : MonoBehaviour
{
    private void Start()
    {
        
    }

    private void Update()
    {
        
    }
}
