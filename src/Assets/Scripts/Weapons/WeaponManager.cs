/*
 * Treats each child as one weapon, hides them all at startup and listens to the Inventory's main
 * weapon change. The received tag is mapped to a child index, and ChangeWeapon shows only that
 * child, re-enables attacking and turns its damage collider off.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class WeaponManager : MonoBehaviour
{
    public List<GameObject> weapons = new List<GameObject>();

    public List<string> weaponTags;

    private Inventory inventory;

    private PlayerAttack playerAttack;

    private DamageCollider damageCollider;

    private void Awake()
    {
        playerAttack = GetComponentInParent<PlayerAttack>();
        // Children are taken in hierarchy order, so the Sword, Axe and Bow indexes below depend on
        // that order.
        for (int i = 0; i < transform.childCount; i++)
        {
           weapons.Add(transform.GetChild(i).gameObject);
           weapons[i].SetActive(false);
        }

        inventory = FindFirstObjectByType<Inventory>();
        inventory.OnMainWeaponChange += WeaponHandler;

    }
    void Start()
    {
       
    }

    public void WeaponHandler(string weaponTag)
    {
       foreach(string tag in weaponTags)
        {
            switch(weaponTag)
            {
                case "Sword":
                    ChangeWeapon(0);
                    break;
                case "Axe":
                    ChangeWeapon(1);
                    break;
                case "Bow":
                    ChangeWeapon(2);
                    break;
                // Any other tag becomes -1, which ChangeWeapon treats as no weapon shown.
                default:
                    ChangeWeapon(-1);
                    break;
            }

        }
       
    }

    public void ChangeWeapon(int index)
    {
        //Deasignamos todas las armas
        for (int i =0; i < weapons.Count; i++)
        {
            weapons[i].SetActive(false);
        }
        //Asignamos el arma.
        if (index >= 0  && index < weapons.Count)
        {
            weapons[index].SetActive(true);
            playerAttack.EnableAttack();
            weapons[index].GetComponent<DamageCollider>()?.DisableDamageCollider();
        }
    }
}
