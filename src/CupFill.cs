/*
 * A serializable value for one portion of liquid in a cup: its item, amount, temperature (default
 * 25) and quality. IncreaseFillAmount mixes another fill into this one using an amount-weighted
 * average temperature. Each call to a temperature helper moves the temperature by a fixed step,
 * either toward 25 or down toward a base temperature.
 */
using System;
using UnityEngine;

[Serializable]
public class CupFill
{
    [SerializeField]
    private InventoryItem fillItem;
    [SerializeField]
    private float fillAmount;
    private float quality;
    /// <summary>
    /// 25 is the temperature that TemperatureFactor drifts toward and the default for new fills.
    /// </summary>
    private float fillTemperature = 25f;
    public CupFill(InventoryItem fillItem, float fillAmount, float fillTemperature)
    {
        this.fillItem = fillItem;
        this.fillAmount = fillAmount;
        this.fillTemperature = fillTemperature;
    }
    public CupFill(InventoryItem fillItem, float fillAmount, float fillTemperature, float quality)
    {
        this.fillItem = fillItem;
        this.fillAmount = fillAmount;
        this.fillTemperature = fillTemperature;
        this.quality = quality;
    }
    /// <summary>
    /// Copies the item, amount and temperature; quality is left at its default of 0.
    /// </summary>
    public CupFill(CupFill fill)
    {
        this.fillItem = fill.GetFillInventoryItem();
        this.fillAmount = fill.GetFillAmount();
        this.fillTemperature = fill.GetFillTemperature();
    }
    public CupFill()
    {
        fillItem = null;
        fillAmount = 0;
        fillTemperature = 25f;
    }
    /// <summary>
    /// Moves the temperature one step toward 25, and a fill at exactly 25 is unchanged. A step
    /// larger than the gap overshoots: 26 with a factor of 2 becomes 24.
    /// </summary>
    public void TemperatureFactor(float factor)
    {
        if (fillTemperature > 25f)
            fillTemperature -= factor;
        else if (fillTemperature < 25f)
            fillTemperature += factor;
    }
    /// <summary>
    /// Only cools. Fills at or below baseTemp are untouched, and a single step can end below
    /// baseTemp.
    /// </summary>
    public void CoolFill(float factor, float baseTemp)
    {
        if (fillTemperature > baseTemp)
        {
            fillTemperature -= factor;
        }
    }

    public void SetFillAmount(float fillAmount)
    {
        this.fillAmount = fillAmount;
    }
    public float GetFillAmount()
    {
        return fillAmount;
    }
    public void SetQuality(float quality)
    {
        this.quality = quality;
    }
    public float GetQuality()
    {
        return quality;
    }
    /// <summary>
    /// The product of temperature and amount, the same weighting IncreaseFillAmount uses when
    /// mixing.
    /// </summary>
    public float GetMassTemperature()
    {
        return fillTemperature * fillAmount;
    }


    public void SetFillInventoryItem(InventoryItem fillItem)
    {
        this.fillItem = fillItem;
    }
    public InventoryItem GetFillInventoryItem()
    {
        return fillItem;
    }
    public void SetFillTemperature(float fillTemperature)
    {
        this.fillTemperature = fillTemperature;
    }
    public float GetFillTemperature()
    {
        return fillTemperature;
    }
    public void IncreaseFillTemperature(float increment)
    {
        SetFillTemperature(GetFillTemperature() + increment);
    }
    /// <summary>
    /// Amount-weighted mix: 100 at 80 plus 50 at 20 gives (8000+1000)/150 = 60 with an amount of
    /// 150. The increment's item and quality are not merged. When both amounts are zero the float
    /// division yields NaN.
    /// </summary>
    public void IncreaseFillAmount(CupFill increment)
    {
        float temp1 = fillAmount * fillTemperature;
        float temp2 = increment.GetFillTemperature() * increment.GetFillAmount();
        float temp3 = (temp1 + temp2) / (fillAmount + increment.GetFillAmount());
        SetFillTemperature(temp3);
        fillAmount = fillAmount + increment.fillAmount;
    }
    public void DecreaseFillAmount(float decreaseAmount)
    {
        // Subtracts without clamping, so the amount can drop below zero.
        fillAmount = fillAmount - decreaseAmount;
    }
}
