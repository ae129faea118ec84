/// <summary>
/// What an interactable is; pickup, placement, overlays and the staff tasks switch on it. The
/// default value marks an item with no special handling.
/// </summary>
public enum interactableType
{
    default_,
    container,
    cup,
    HandMachine,
    Snack,
    SaleFridge,
    warehousePackage,
    machineSlot,
    MiniFridge,
    ItemShelf,
    CoffeeMachine,
    ServiceTray,
    MilkWand,
    KnockBox,
    CargoBox,
    table,
    chair,
    Customer,
    CupHolder,
    wifiRouter,
    tipbox,
    securityCam,
    openClosedSign,
    musicBox,
    machineButton,
    garbage,
    WarehouseShelf,
    ServiceBell,
    RecipeBook,
    IceMaker,
    Grinder,
    FuseBox,
    CafePC,
    Bed,
    BaristaPC,
    Barista
}

/// <summary>
/// Saved as int and cast from (index + 1) of the 354/473/591 ml sizes, so the order is fixed.
/// Names end in "Cup": the staff cut those three letters to build item names.
/// </summary>
public enum CupSize
{
    shortCup = 0,
    tallCup = 1,
    grandeCup = 2,
    ventiCup = 3
}

/// <summary>
/// Saved as int. Random dirt draws 0 to 2, so garbageBag must stay last.
/// </summary>
public enum DirtType
{
    broom = 0,
    garbage = 1,
    // Litter dropped by guests and staff is collected as garbage, so it shares that value.
    pickup = garbage,
    cigar = 2,
    garbageBag = 3
}

/// <summary>
/// Saved as int.
/// </summary>
public enum BillType
{
    Electricity,
    Water,
    Rent,
    Loan,
    StaffWage
}

/// <summary>
/// Inventory tabs are found by this value as an index.
/// </summary>
public enum itemCategory
{
    CoffeeMachines = 0,
    Decoration = 1,
    Shelves = 2
}

public enum MachineType
{
    Grinder,
    MilkFrother,
    EspressoMachine,
    Blender,
    WhipCreamer,
    Shaker,
    Kettle,
    IceMaker,
    FilterCoffeeMachine
}

/// <summary>
/// An input slot feeds the function's inputCup, an output slot its targetCup.
/// </summary>
public enum SlotType
{
    input,
    output
}

/// <summary>
/// GameObject cargo arrives as boxes to place; WarehouseItem cargo goes to the warehouse stock.
/// </summary>
public enum CargoType
{
    GameObject = 0,
    WarehouseItem = 1
}

public enum ShopItemType
{
    shop,
    supply,
    Decoration
}

/// <summary>
/// One value per supply tab; coffee opens first.
/// </summary>
public enum SupplyTabType
{
    coffee,
    milk,
    syrup,
    cups,
    food,
    other
}

/// <summary>
/// One value per equipment shop tab; EspressoMachines opens first.
/// </summary>
public enum ShopTabType
{
    EspressoMachines,
    Grinders,
    Frothers,
    Blenders,
    FilterMachines,
    Storage,
    other
}

/// <summary>
/// One value per decoration shop tab; Chairs opens first.
/// </summary>
public enum DecorationTabType
{
    Chairs,
    Tables,
    Lights,
    Paintings,
    Plants,
    other
}

/// <summary>
/// Inventory crafts stay in the backpack; Building crafts are placed straight after crafting.
/// </summary>
public enum CraftingType
{
    Inventory,
    Building
}

/// <summary>
/// Nothing sets customer, so it must stay the default value.
/// </summary>
public enum CharType
{
    customer = 0,
    nonCustomer,
    bodyGuard,
    parkingCar,
    barista
}

/// <summary>
/// Indexes the mood icons of SatisfactionSystem, so the order follows that array.
/// </summary>
public enum Satisfaction
{
    veryBad,
    bad,
    natural,
    happy,
    excellent,
    timeOut,
    closedTime,
    worst
}

/// <summary>
/// Unit written after a container's amount.
/// </summary>
public enum FillType
{
    ml,
    gr,
    pcs
}
