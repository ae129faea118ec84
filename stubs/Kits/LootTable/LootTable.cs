// Stand-in for the loot table kit's LootTable component (global).
using UnityEngine;

/// <summary>
/// Held by the UI controller; nothing in the game draws from it.
/// </summary>
public class LootTable : MonoBehaviour
{
}
