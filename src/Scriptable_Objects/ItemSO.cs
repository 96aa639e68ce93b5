/*
 * Asset holding an item's name and description, created from the Scriptable Objects asset menu.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "ItemSO", menuName = "Scriptable Objects/ItemSO")]
public class ItemSO : ScriptableObject
{
    public string itemName;
    public string description;
}
