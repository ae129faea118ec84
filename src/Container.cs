/*
 * Holds a list of CupFill entries with a capacity and keeps visuals and listeners in step. AddFill
 * and IncreaseFillAmount merge into the entry for the same item or append a new one, within
 * acceptedItems and isSingleFill; DecreaseFill drops entries that get near zero. After changes
 * UpdateFillGfx raises OnContainerUpdated and sends the fill percentage to Wobble and
 * steamParticle. Temperature-sensitive containers apply TemperatureFactor every half second unless
 * the cooling or heating flag is set, which pickup clears.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Container : InteractableItem
{
    /// <summary>
    /// AddFill and IncreaseFillAmount keep at most one entry per InventoryItem.
    /// </summary>
    public List<CupFill> fillList = new List<CupFill>();
    public float cupCapacity = 250;
    public CupSize cupSize;
    private float durability = 100;
    public bool isTempSensitive = false;
    private bool isCoolingOrHeating = false;

    public GameObject cupLid;

    public InventoryItem[] acceptedItems;

    public FillType fillType;
    public bool isSingleFill;
    public bool isInfiniteFill;

    public FillAnimationControl Wobble;
    public FillAnimationControl steamParticle;

    public MachineButtonUse fillAnim;

    public System.Action<Container> OnContainerUpdated;

    /// <summary>
    /// counter adds up frame time until it reaches updateInterval (0.5 s), then the temperature
    /// tick runs and counter restarts at 0.
    /// </summary>
    private float updateInterval = .5f;
    private float counter = 0;

    public enum ContainerType
    {
        Cup,
        Brewer,
        Spout,
        EspressoShot,
        Milk,
        MilkJug,
        Coffeebag,
        Spout1Shot,
        Spout2Shot,
        Faucet,
        MachineContainer,
        Carafe,
        CoctailShaker,
        Filter1Brewer,
        Filter1Target,
        Filter2Brewer,
        Filter2Target,
        Filter3Brewer,
        Filter3Target,
        Syrup,
        Scoop,
        CoffeeFilter,
        Kettle,
        Mixer,
        MilkFrother,
        Grinder,
        CoffeePot,
        ColdCup,
        WhipCream,
        HandGrinder,
        HandFrother,
        Knockbox,
        EndlessContainer,
        Cream,
        Blender2Container,
        Blender3Container
    }

    public ContainerType _containerType;

    public void SetFillType(FillType fillType)
    {
        this.fillType = fillType;
    }

    void Start()
    {
        // Runs the first visual update 0.1 s after Start, called by name through Invoke.
        Invoke("UpdateFillGfx", .1f);
    }

    void Update()
    {
        if (isTempSensitive && !isCoolingOrHeating)
        {
            counter += Time.deltaTime;
            if (counter >= updateInterval)
            {
                foreach (CupFill fill in fillList)
                {
                    // OnContainerUpdated fires once per entry inside the loop, so three fills
                    // notify listeners three times per tick and an empty container none.
                    fill.TemperatureFactor(.1f);
                    OnContainerUpdated?.Invoke(this);
                }

                if (steamParticle != null)
                    steamParticle.SetOpacity(GetCupTemperature());

                counter = 0;
            }
        }
    }

    public void DecreaseFill(CupFill fill, float amount)
    {
        // The stored entry is found by item; the argument's own amount is not used, and the
        // container must already hold that item.
        CupFill _fill = GetFill(fill.GetFillInventoryItem());
        _fill.DecreaseFillAmount(amount);
        // Entries below 0.01 are removed, e.g. 50 decreased by 49.995 leaves 0.005 and the entry
        // goes.
        if (_fill.GetFillAmount() < .01f)
        {
            fillList.Remove(_fill);
        }
        UpdateFillGfx();
    }

    public void SetTempChangeRestriction(bool status)
    {
        isCoolingOrHeating = status;
    }

    public bool AddFill(CupFill fill)
    {
        if (!acceptedItems.Contains<InventoryItem>(fill.GetFillInventoryItem()))
            return false;


        // A held item merges into its entry, a different item in a single-fill container is
        // refused, and anything else is appended; no branch compares against cupCapacity.
        if (IsContainingFill(fill.GetFillInventoryItem()))
        {
            GetFill(fill.GetFillInventoryItem()).IncreaseFillAmount(fill);
        }
        else if (isSingleFill && fillList.Count > 0)
        {
            return false;
        }
        else
        {
            fillList.Add(fill);
            // Colours are refreshed only when an entry is appended, since merging does not change
            // the set of items.
            UpdateFillColor();
        }

        UpdateFillGfx();
        return true;
    }
    public void UpdateFillColor()
    {
        if (Wobble != null)
        {
            // One colour per entry, in fillList order.
            Color[] fillColors = new Color[fillList.Count];
            for (int i = 0; i < fillList.Count; i++)
            {
                fillColors[i] = fillList[i].GetFillInventoryItem().fillColor;
            }
            Wobble.SetColor(fillColors);
        }
    }
    public float GetCupTemperature()
    {
        if (fillList.Count > 0)
        {
            float totalAmount = 0;
            float totalMassTemp = 0;
            foreach (CupFill fill in fillList)
            {
                totalAmount += fill.GetFillAmount();
                totalMassTemp += fill.GetMassTemperature();
            }

            // Sum of GetMassTemperature divided by total amount, e.g. 500 over 100 gives 5; an
            // empty container reports 0.
            return totalMassTemp / totalAmount;
        }
        else
        {
            return 0;
        }
    }

    public float GetCupTotalAmount()
    {
        float cupTotalAmount = 0;
        foreach (CupFill _cupFill in fillList)
        {
            cupTotalAmount += _cupFill.GetFillAmount();
        }

        return cupTotalAmount;
    }

    public override void pickUpItem()
    {
        base.pickUpItem();
        // Picking up clears the cooling or heating flag so the temperature tick in Update resumes.
        isCoolingOrHeating = false;
    }

    public void HeatCupContent(float increment)
    {
        foreach (CupFill fill in fillList)
        {
            fill.IncreaseFillTemperature(increment);
        }

        OnContainerUpdated?.Invoke(this);
    }

    /// <summary>
    /// Reports whether adding amount would reach capacity: 200 held plus 50 against 250 gives true;
    /// infinite-fill containers never count as full.
    /// </summary>
    public bool IsCupFull(float amount)
    {
        if (isInfiniteFill)
        {
            return false;
        }

        if (GetCupTotalAmount() + amount >= cupCapacity)
        {
            return true;
        }

        return false;
    }

    public bool IsCupFull()
    {
        if (isInfiniteFill)
        {
            return false;
        }

        if (GetCupTotalAmount() >= cupCapacity)
        {
            return true;
        }

        return false;
    }

    public bool IsCupEmpty()
    {
        if (fillList.Count == 0)
        {
            return true;
        }

        return false;
    }

    public void CupLidStatus(bool status)
    {
        if (cupLid != null)
        {
            cupLid.SetActive(status);
        }
    }

    public bool IncreaseFillAmount(CupFill fill)
    {
        // Unlike AddFill, an item already held merges without the acceptedItems check; only new
        // items go through AddFill.
        if (GetFill(fill.GetFillInventoryItem()) != null)
        {
            GetFill(fill.GetFillInventoryItem()).IncreaseFillAmount(fill);
            UpdateFillGfx();
            return true;
        }
        else
            return AddFill(fill);
    }

    public virtual void UpdateFillGfx()
    {
        OnContainerUpdated?.Invoke(this);

        if (Wobble != null)
        {
            // Percentage is floored: 125 of 250 gives 50, 249.9 of 250 gives 99.
            Wobble.SetFill(Mathf.FloorToInt(GetCupTotalAmount() / cupCapacity * 100));
        }

        if (steamParticle != null)
        {
            steamParticle.SetFill(Mathf.FloorToInt(GetCupTotalAmount() / cupCapacity * 100));
        }
    }

    /// <summary>
    /// Amount-weighted average of each colour channel, divided by a further 255, with alpha 0; e.g.
    /// 100 units with red 1 and 100 with red 0 give r = 0.5 / 255.
    /// </summary>
    Color CalculateColor()
    {
        float totalOpacity = 0;
        float r = 0;
        float g = 0;
        float b = 0;
        for (int i = 0; i < fillList.Count; i++)
        {
            float fillAmount = fillList[i].GetFillAmount();
            InventoryItem ıtem = fillList[i].GetFillInventoryItem();
            r += ıtem.fillColor.r * fillAmount;
            g += ıtem.fillColor.g * fillAmount;
            b += ıtem.fillColor.b * fillAmount;
            totalOpacity += fillAmount;
        }

        return new Color(r / totalOpacity / 255, g / totalOpacity / 255, b / totalOpacity / 255, 0);
    }

    private CupFill GetFill(InventoryItem item)
    {
        for (int i = 0; i < fillList.Count; i++)
        {
            if (fillList[i].GetFillInventoryItem() == item)
                return fillList[i];
        }
        return null;
    }

    public bool IsContainingFill(InventoryItem item)
    {
        if (GetFill(item) == null)
        {
            return false;
        }
        return true;
    }

    public void EmptyContainer()
    {
        fillList.Clear();

        UpdateFillGfx();
    }

    public bool CanBeFilledWith(InventoryItem inventoryItem)
    {
        bool returnValue = false;
        foreach (InventoryItem i in acceptedItems)
        {
            if (i == inventoryItem)
                returnValue = true;
        }

        // A single-fill container already holding another item refuses, and any stacked container
        // (stackParent set) refuses regardless of accepted items.
        if (isSingleFill && fillList.Count > 0 && !IsContainingFill(inventoryItem))
            returnValue = false;


        if (stackParent)
            returnValue = false;

        return returnValue;
    }

    /// <summary>
    /// Unity calls Reset when the component is added or reset in the editor, giving it the
    /// container type and the "Interactable" tag.
    /// </summary>
    private void Reset()
    {
        _type = interactableType.container;
        gameObject.tag = "Interactable";
    }
}
