/*
 * Inventory item subtype that adds nothing to InventoryItem's drag and slot behavior.
 */
using UnityEngine;

public class WeaponItem : InventoryItem
{
    
}
