using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Inventory : MonoBehaviour
{
    /// <summary>
    /// Filled in Awake from this object's children in child order, so index n is the slot on child
    /// n, which is the index AddItem's slotIndex refers to.
    /// </summary>
    [HideInInspector] public List<InventorySlot> inventorySlots;
    [HideInInspector] public WeaponSlot weaponSlot;
    /// <summary>
    /// The slot that RemoveItem acts on; set through SetSlotSelected.
    /// </summary>
    [HideInInspector] private InventorySlot slotSelected;
    private Button removeButton;
    private Animator animator;
    public bool isOpen;

    private Transform selectIcon;

    public Action<string> OnMainWeaponChange;
    private void Awake()
    {
        animator = GetComponentInParent<Animator>();
        // The weapon slot and the remove button are looked up under this object's parent, not
        // under this object.
        weaponSlot = transform.parent.GetComponentInChildren<WeaponSlot>();
        removeButton = transform.parent.GetComponentInChildren<Button>();

        // Found by name in the scene and kept hidden until a slot is selected.
        selectIcon = GameObject.Find("SelectIcon").transform;
        selectIcon.gameObject.SetActive(false);
        for (int i = 0; i < transform.childCount; i++)
        {
            InventorySlot slot = transform.GetChild(i).GetComponent<InventorySlot>();
            inventorySlots.Add(slot);
        }

        // A click throws the selected slot's item and hides the button until a slot is selected
        // again.
        removeButton.onClick.AddListener(() =>
        {
            RemoveItem();
            removeButton.gameObject.SetActive(false);
        });
        removeButton.gameObject.SetActive(false);
    }

    /// <summary>
    /// With slotIndex -1 the first empty slot in list order is used: with slots 0 and 1 full and 2
    /// empty, slot 2 gets the item. Any other value must be a valid index, and only that slot is
    /// tried. Returns false when no empty slot is found or the given slot is occupied.
    /// </summary>
    public bool AddItem(GameObject item, int slotIndex = -1)
    {
        bool noSlot = true;

        if (slotIndex == -1)
        {
            foreach (InventorySlot slot in inventorySlots)
            {
                if (slot.currentItem == null)
                {
                    // A clone is parented to the slot, so the passed object is left where it was.
                    GameObject InventoryItem = Instantiate(item, slot.transform);
                    slot.SetItem(InventoryItem);

                    noSlot = false;
                    return true;
                }
            }
        }
        else if (inventorySlots[slotIndex].currentItem == null)
        {
            GameObject InventoryItem = Instantiate(item, inventorySlots[slotIndex].transform);
            inventorySlots[slotIndex].SetItem(InventoryItem);
            noSlot = false;
        }
        else
        {
            noSlot = true;
        }
        return !noSlot;
    }

    /// <summary>
    /// Null clears the selection and hides both the icon and the remove button.
    /// </summary>
    public void SetSlotSelected(InventorySlot slotSelected)
    {
        this.slotSelected = slotSelected;
        selectIcon.gameObject.SetActive(true);

        if (slotSelected != null)
        {
            selectIcon.transform.position = slotSelected.transform.position;
            removeButton.gameObject.SetActive(true);
        }
        else
        {
            selectIcon.gameObject.SetActive(false);
            removeButton.gameObject.SetActive(false);
        }
    }

    public void RemoveItem()
    {
        slotSelected.ThrowItem();
    }

    public void ToggleInventory()
    {
        if (isOpen)
        {
            animator.Play("Hide");
            isOpen = false;
        }
        else
        {
            animator.Play("Show");
            isOpen = true;
        }
    }


}
