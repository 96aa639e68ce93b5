/*
 * Lets the player pick this object up: Interact adds the matching inventory prefab, and only when
 * that succeeds plays a sound, removes this object and raises OnPickUp.
 */
using System;
using UnityEngine;

public class PickableItem : MonoBehaviour, IInteractable
{

    private Inventory inventory;
    public ItemSO itemInfo;

    public Action OnPickUp;

    [SerializeField]
    private AudioClip pickUpSound;

    private void Awake()
    {
        
        inventory = FindFirstObjectByType<Inventory>();

    }

    public void Interact()
    {
        if (!inventory.AddItem(ItemPrefabs.instance.GetInventorytemPrefab(itemInfo.itemName), -1))
        {
            return;
        }
        SoundManager.instance.PlaySound(pickUpSound);
        Destroy(this.gameObject);
        OnPickUp?.Invoke();
    }
}
