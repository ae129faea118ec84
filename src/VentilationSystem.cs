/*
 * Simulates room temperature from registered fans and heaters. Once at least 0.015 seconds have
 * passed since the last pass, it sums powered, active fans as a negative value and heaters as a
 * positive one, scales both sums by two skills, and shows the temperature in whole degrees. Every
 * frame the target is 25 plus both sums, clamped between 0 and 50, and the current temperature
 * eases toward it.
 */
using System.Collections.Generic;
using UnityEngine;

public class VentilationSystem : MonoBehaviour
{
    private float tempCalculationInterval = 0.015f;
    private float defaultTemperature = 25f;
    public float environmentTemperature = 25f;

    public float dynamicEnvironmentTemperature = 25f;
    private float maxEnvironmentTemp = 50f;

    public List<CoolingFan> _coolingFans = new List<CoolingFan>();
    public List<Heaters> _heaters = new List<Heaters>();
    
    private float lastTempCalculatedTime = 0f;

    private float minEnvironmentTemp = 0f;

    private float temp = 100f;

    public float netCoolerVal;
    public float netHeaterVal;
    public GameUIController controller;

    void Start()
    {
    }

    public void Initialize()
    {
        controller = MainSystemController.MainController._gameUIController;
    }

    void Update()
    {
        if (Time.time - lastTempCalculatedTime >= tempCalculationInterval)
        {
            CalculateCoolingSystems();
            CalculateHeatingSystems();
            
            
            lastTempCalculatedTime = Time.time;
            // The cast truncates, so 24.9 is shown as 24.
            controller.SetTemperature((int)environmentTemperature);
        }
        
        
        // Example: heaters summing 10 and fans summing -20 give a target of 15; heaters summing 30
        // alone give 55, which is clamped to 50.
        dynamicEnvironmentTemperature = defaultTemperature + netHeaterVal + netCoolerVal;
        dynamicEnvironmentTemperature = Mathf.Clamp(dynamicEnvironmentTemperature, minEnvironmentTemp, maxEnvironmentTemp);
        
        // Moves a share of the gap each frame, about deltaTime times 2: easing from 25 toward 18
        // at 60 frames per second, t is about 0.033, so the first step reaches about 24.77.
        environmentTemperature = Mathf.Lerp(environmentTemperature, dynamicEnvironmentTemperature, Time.deltaTime * 2f);
        environmentTemperature = Mathf.Clamp(environmentTemperature, minEnvironmentTemp, maxEnvironmentTemp);
        

    }

    public void ChangeTemperature(float value)
    {
        dynamicEnvironmentTemperature += value;
    }

    public void UpdateCoolingPossibleInteractions(InteractableItem _interactableItem, bool isAdding)
    {
        if (isAdding)
        {
            _coolingFans.Add(_interactableItem.GetComponent<CoolingFan>());
        }
        else
        {
            _coolingFans.Remove(_interactableItem.GetComponent<CoolingFan>());
        }
    }
    
    public void UpdateHeatingPossibleInteractions(InteractableItem _interactableItem, bool isAdding)
    {
        if (isAdding)
        {
            _heaters.Add(_interactableItem.GetComponent<Heaters>());
        }
        else
        {
            _heaters.Remove(_interactableItem.GetComponent<Heaters>());
        }
    }

    public void CalculateCoolingSystems()
    {
        netCoolerVal = 0;
        for (int i = 0 ; i < _coolingFans.Count ; i++)
        {
            // A fan counts only when its electric switch has power and it is active; each counting
            // fan subtracts its coolerPower.
            if (_coolingFans[i].GetComponent<CoolingFan>().electricSwitch.isElectricEnable && _coolingFans[i].isActive)
            {
                netCoolerVal = netCoolerVal - _coolingFans[i].coolerPower;
            }
        }

        // The skills strengthen the fans' sum, as they do the heaters'.
        if (MainSystemController.MainController.cafeSkillsController.cafeSkills[23].isUnlocked)
        {
            // Each unlocked skill turns the sum v into 2v minus v times the skill value: with v of
            // -10 and a value of 0.2, v becomes -18. Both skills apply in turn, the second working
            // on the already changed sum.
            netCoolerVal += netCoolerVal - (netCoolerVal * MainSystemController.MainController.cafeSkillsController
                .cafeSkills[23].GetSkillValue());
            
        }
        
        if (MainSystemController.MainController.cafeSkillsController.cafeSkills[22].isUnlocked)
        {
            netCoolerVal += netCoolerVal - (netCoolerVal * MainSystemController.MainController.cafeSkillsController
                .cafeSkills[22].GetSkillValue());
        }
    }
    
    public void CalculateHeatingSystems()
    {
        netHeaterVal = 0;
        for (int i = 0 ; i < _heaters.Count ; i++)
        {
            if (_heaters[i].GetComponent<Heaters>().electricSwitch.isElectricEnable && _heaters[i].isActive)
            {
                netHeaterVal = netHeaterVal + _heaters[i].heaterPower;
            }
        }
        
        // The same rule as for the fans: heaters summing 10 with one skill of value 0.2 give 18.
        if (MainSystemController.MainController.cafeSkillsController.cafeSkills[23].isUnlocked)
        {
            netHeaterVal += netHeaterVal- (netHeaterVal * MainSystemController.MainController.cafeSkillsController
                .cafeSkills[23].GetSkillValue());
            
        }
        
        if (MainSystemController.MainController.cafeSkillsController.cafeSkills[22].isUnlocked)
        {
            netHeaterVal += netHeaterVal- (netHeaterVal * MainSystemController.MainController.cafeSkillsController
                .cafeSkills[22].GetSkillValue());
        }
    }
}
