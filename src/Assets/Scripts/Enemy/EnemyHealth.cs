/*
 * Tracks enemy hit points and shows them on a child HealthBar. Each hit plays a VFX and a sound,
 * then stuns movement for timeStunDamage seconds. Reaching zero sets isDead and raises
 * OnEnemyDeath.
 */
using UnityEngine;

public class EnemyHealth : MonoBehaviour, Idamageable
{
    private EnemyMovement movement;
    [SerializeField] private int maxHealth;
    [SerializeField] private float timeStunDamage;
    private int currentHealth;
    public bool isDead;
    private HealthBar healthBar;

    public System.Action OnEnemyDeath;

    [SerializeField] private AudioClip hitSound;
    private void Awake()
    {
        movement = GetComponent<EnemyMovement>();
    }
    void Start()
    {
        healthBar = GetComponentInChildren<HealthBar>();

        // inicializa a vida do inimigo
        currentHealth = maxHealth;

        healthBar.SetMaxHealth(maxHealth);
        healthBar.SetCurrentHealth(currentHealth);
    }

    // Função que toma o dano
    public void TakeDamage(int damage)
    {
        // Hits after death are ignored, so OnEnemyDeath fires only once.
        if (isDead) return;

        VfxManager.instance.PlayVFX(1, transform.position);
        SoundManager.instance.PlaySound(hitSound);

        currentHealth -= damage;
        healthBar.SetCurrentHealth(currentHealth);

        // Freezes the enemy's velocity for the stun time through the shared isInteracting flag in
        // EnemyMovement.
        movement.EnableInteracting(timeStunDamage);

        if (currentHealth <= 0)
        {
            // Overkill damage is stored as 0 rather than a negative value.
            currentHealth = 0;
            isDead = true;
            OnEnemyDeath?.Invoke();
        }
    }
}
