/*
 * Tracks the player's health and mirrors it on a health bar found by name in Start. Damage plays
 * hit effects and camera and bar shakes. Reaching zero marks the player dead, deactivates the
 * object and raises the static OnPlayerDeath event once, because later damage returns early.
 */
using DG.Tweening;
using System;
using UnityEngine;

public class PlayerHealth : MonoBehaviour,Idamageable,IHealable
{
    [SerializeField]
    private int maxHealth;

    private int currentHealth;

    public bool isDead;

    private HealthBar healthBar;

    [SerializeField]
    private AudioClip hitSound;

    [SerializeField]
    private AudioClip DeathSound;

    public static Action OnPlayerDeath;
    private void Start()
    {
        healthBar = GameObject.Find("Player Healthbar").GetComponent<HealthBar>();
        currentHealth = maxHealth;
        healthBar.SetMaxHealth(maxHealth);
        healthBar.SetCurrentHealth(currentHealth);
    }


    public void TakeDamage(int damage)
    {
        if(isDead)
        {
            return;
        }
        VfxManager.instance.PlayVFX(0, this.transform.position);
        currentHealth -= damage; 

        healthBar.transform.DOShakePosition(1f,30f, 10);
        SoundManager.instance.PlaySound(hitSound);
        Camera.main.DOShakePosition(0.4f, 0.1f, 30);

        // For example, 3 health and 5 damage gives -2, which is clamped to 0.
        if (currentHealth <= 0)
        {
            currentHealth = 0;
            isDead = true;
            this.gameObject.SetActive(false);
            OnPlayerDeath?.Invoke();
            SoundManager.instance.PlaySound(DeathSound);
        }
        healthBar.SetCurrentHealth(currentHealth);
    }

    public void TakeHeal(int healAmmount)
    {
        // Capped at the maximum: 8 of 10 healed by 5 gives 10.
        currentHealth = Math.Min(currentHealth + healAmmount, maxHealth);
        healthBar.SetCurrentHealth(currentHealth);
    }
}
