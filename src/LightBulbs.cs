/*
 * Shows or hides every bulb to match an electric switch. In Awake it subscribes ToggleSwitch to
 * the switch's change action, and if no switch was assigned it falls back to an ElectricSwitch on
 * the same object.
 */
using UnityEngine;

public class LightBulbs : MonoBehaviour
{
    public GameObject[] bulbs;
    public ElectricSwitch electricSwitch;

    private void Awake()
    {
        if (electricSwitch == null)
        {
            electricSwitch = GetComponent<ElectricSwitch>();
        }
       
        electricSwitch.switchChangeAction += ToggleSwitch;
    }

    public void ToggleSwitch(bool status)
    {
        // Writes the same flag that the switch's own handler sets, so the state is correct
        // whichever handler runs first.
        electricSwitch.isElectricEnable = status;
        foreach (GameObject bulb in bulbs)
        {
            bulb.SetActive(status);
        }
    }
}
