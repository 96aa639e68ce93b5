/*
 * Holds the lists of inventory and pickable prefabs and finds one by the item name stored in its
 * component's itemInfo; the first Awake sets the static instance and later ones leave it. Lookups
 * are linear, return the first match and return null when no prefab matches.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemPrefabs : MonoBehaviour
{
    public List<GameObject> inventoryItemsPrefab;

    public List<GameObject> pickableItemsPrefab;

    public static ItemPrefabs instance;

    private void Awake()
    {
        if(instance == null)
        {
            instance = this;
        }
    }
    public GameObject GetInventorytemPrefab(string itemName)
    {
        foreach(GameObject item in inventoryItemsPrefab)
        {
            if(itemName == item.GetComponent<InventoryItem>().itemInfo.itemName)
            {
                return item;
            }
        }
        return null;
    }

    public GameObject GetPickableItemPrefab(string itemName)
    {
        foreach (GameObject item in pickableItemsPrefab)
        {
            if (itemName == item.GetComponent<PickableItem>().itemInfo.itemName)
            {
                return item;
            }
        }
        return null;
    }
}
