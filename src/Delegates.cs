/// <summary>
/// Shop and supply buttons hand the item they stand for to the shopping list.
/// </summary>
public delegate void ShopButtonAction(InventoryItem item);

/// <summary>
/// A crafting entry reports itself to the menu when the player selects it.
/// </summary>
public delegate void craftSelectionFeedback(CraftingItem item);
