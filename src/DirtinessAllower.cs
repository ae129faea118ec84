/*
 * Marks customers inside this trigger volume as allowed to create dirt:
 * Customer.isDirtinessAllowed is set on enter and cleared on exit.
 */
using UnityEngine;

public class DirtinessAllower : MonoBehaviour
{
    void Start()
    {
    }    
    void Update()
    {   
    }
    void OnTriggerEnter(Collider other) {
        if (other.gameObject.GetComponent<Customer>() != null) {
            other.gameObject.GetComponent<Customer>().isDirtinessAllowed = true;
        }
    }
    void OnTriggerExit(Collider other) {
        if (other.gameObject.GetComponent<Customer>() != null) {
            other.gameObject.GetComponent<Customer>().isDirtinessAllowed = false;
        }
    }
}
