/*
 * An inventory slot that accepts only WeaponItem drags, swapping with any weapon already there,
 * and reports the weapon it holds through the Inventory's OnMainWeaponChange whenever its children
 * change. It also saves that weapon's name into GameData and, on load, rebuilds the weapon from
 * the ItemPrefabs lookup.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class WeaponSlot : InventorySlot, IDataPersistence
{
    private void Awake()
    {
        // The Inventory is searched from this slot's parent downward, so it must be on the parent
        // or one of its descendants.
        inventory = transform.parent.GetComponentInChildren<Inventory>();
        if (transform.childCount > 0)
        {
            currentItem = transform.GetChild(0).GetComponent<InventoryItem>();
        }
    }
    public override void OnDrop(PointerEventData eventData)
    {
        //Si el objeto recibido es un arma.
        if (!eventData.pointerDrag.TryGetComponent(out WeaponItem item))
        {
            return;
        }
        if (!currentItem)
        {
            item.SetSlot(transform);
        }
        else
        {
            // Swap: the held weapon goes back to the slot the dragged one came from before the
            // dragged one moves in.
            currentItem.GetComponent<WeaponItem>().SetSlot(item.lastSlot);
            item.SetSlot(transform);
        }
        inventory.SetSlotSelected(this);
    }

    private void OnTransformChildrenChanged()
    {
        //Obtenemos el item que tenemos en el slot cuando alguien cambia de slot.
        if (transform.childCount > 0)
        {
            currentItem = transform.GetChild(0).GetComponent<InventoryItem>();
        }
        else
        {
            currentItem = null;
        }

        if (currentItem)
        {
            inventory.OnMainWeaponChange?.Invoke(currentItem.itemInfo.itemName);
        }
        else
        {
            // An empty slot still fires the event, so listeners hear about the removal too.
            inventory.OnMainWeaponChange?.Invoke(string.Empty);
        }
    }
    public void EquipWeapon(GameObject item)
    {
        // Only equips into an empty slot.
        if (currentItem == null)
        {
            GameObject g = Instantiate(item, transform);
            SetItem(g);
        }
    }

    public void saveData(ref GameData data)
    {
        if (currentItem)
        {
            data.mainWeaponName = currentItem.itemInfo.itemName;
        }
        else
        {
            data.mainWeaponName = null;
        }
    }

    public void LoadData(GameData data)
    {
        if (data.mainWeaponName == null)
        {
            return;
        }
        GameObject g = ItemPrefabs.instance.GetInventorytemPrefab(data.mainWeaponName);
        if (g)
        {
            EquipWeapon(g);
        }
    }
}
