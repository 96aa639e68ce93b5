/*
 * Makes an inventory icon draggable. While dragged, it follows the mouse on top of the UI root.
 * When released, it returns to lastSlot, which a slot's drop handler may have reassigned through
 * SetSlot.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class InventoryItem : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    [HideInInspector] public Transform lastSlot;
    [HideInInspector] public Image image;

    public ItemSO itemInfo;
    private void Awake()
    {
        image = GetComponent<Image>();
        lastSlot = transform.parent;
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        // Raycasts are turned off so the slot under the pointer, not this image, receives the
        // drop.
        image.raycastTarget = false;
        transform.SetParent(transform.root);
        transform.SetAsLastSibling();
    }

    public void OnDrag(PointerEventData eventData)
    {
        transform.position = Input.mousePosition;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        image.raycastTarget = true;
        transform.SetParent(lastSlot);
    }

    public void SetSlot(Transform slot)
    {
        lastSlot = slot;
        transform.SetParent(lastSlot);
    }

    public void OnPointerMove(PointerEventData eventData)
    {
    }
}
