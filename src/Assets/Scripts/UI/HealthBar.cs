/*
 * Mirrors health on a Slider; SetMaxHealth sets both the top of the range and the current value,
 * so it also refills the bar.
 */
using UnityEngine;
using UnityEngine.UI;

public class HealthBar : MonoBehaviour
{

    private Slider slider;

    public void Awake()
    {
        slider = GetComponent<Slider>();
    }

    public virtual void SetMaxHealth(int maxHealth)
    {
        slider.maxValue = maxHealth;
        slider.value = maxHealth;
    }
    public virtual void SetCurrentHealth(int health)
    {
        slider.value = health;
    }
}
