/*
 * Holds at most one InventoryItem as its first child and keeps currentItem in sync whenever its
 * children change. Drops place or swap items and select the slot in the parent Inventory. Hovering
 * shows a tooltip and clicking selects the slot. The slot's sibling index is its position in
 * GameData.itemName for saving and loading.
 */
using UnityEngine;
using UnityEngine.EventSystems;


public class InventorySlot : MonoBehaviour, IDropHandler, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler, IDataPersistence
{
    public InventoryItem currentItem;
    public Inventory inventory;
    private void Awake()
    {
        inventory = GetComponentInParent<Inventory>();
    }

    private void Start()
    {
        if (transform.childCount > 0)
        {
            currentItem = transform.GetChild(0).GetComponent<InventoryItem>();
        }
    }
    public virtual void OnDrop(PointerEventData eventData)
    {
        GameObject dropped = eventData.pointerDrag;
        if (!currentItem)
        {
            // OnDrop runs before the item's OnEndDrag, so the lastSlot set here is where the item
            // finally lands.
            dropped.GetComponent<InventoryItem>().SetSlot(transform);
        }
        else
        {
            InventoryItem draggableItem = dropped.GetComponent<InventoryItem>();

            // Swap: the occupant moves to the dragged item's previous slot before the dragged item
            // takes this one.
            currentItem.GetComponent<InventoryItem>().SetSlot(draggableItem.lastSlot);
            draggableItem.SetSlot(transform);
        }

        inventory.SetSlotSelected(this);
    }

    public virtual void SetItem(GameObject item)
    {
        item.GetComponent<InventoryItem>().SetSlot(transform);
    }

    public void ThrowItem()
    {
        // Destroy is deferred to the end of the frame, so currentItem is still readable for the
        // prefab lookup below.
        Destroy(currentItem.gameObject);
        Transform player = GameObject.Find("Player").transform;
        Instantiate(ItemPrefabs.instance.GetPickableItemPrefab(currentItem.itemInfo.itemName), player.position, Quaternion.identity);
    }

    void OnTransformChildrenChanged()
    {
        if (transform.childCount > 0)
        {
            // Runs after any reparent into or out of this slot, including SetSlot and the start of
            // a drag.
            currentItem = transform.GetChild(0).GetComponent<InventoryItem>();
        }
        else
        {
            currentItem = null;
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (currentItem)
        {
            inventory.SetSlotSelected(this);
        }
        else
        {
            inventory.SetSlotSelected(null);
        }
    }

    public void LoadData(GameData data)
    {
        // Without saved names, nothing is loaded.
        if (data.itemName == null) return;

        // Each slot reads the entry at its own sibling index; for example, the third slot reads
        // itemName[2].
        GameObject itemPrefab = ItemPrefabs.instance.GetInventorytemPrefab(data.itemName[transform.GetSiblingIndex()]);

        if (itemPrefab)
        {
            inventory.AddItem(itemPrefab, transform.GetSiblingIndex());
        }
    }

    public void saveData(ref GameData data)
    {
        if (currentItem)
        {
            data.itemName[transform.GetSiblingIndex()] = currentItem.itemInfo.itemName;
        }
        else
        {
            data.itemName[transform.GetSiblingIndex()] = null;
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        ToolTipItems.Instance.Hide();
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (currentItem)
        {
            ToolTipItems.Instance.SetToolTip(currentItem.itemInfo.itemName, currentItem.itemInfo.description);
        }
    }
}
