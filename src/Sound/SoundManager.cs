/*
 * Single audio player: the first instance stays, any later one destroys its GameObject, and
 * PlaySound fires clips with PlayOneShot so they overlap instead of cutting each other off.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public static SoundManager instance;

    public AudioSource audioSource;
    private void Awake()
    {
        
        audioSource = GetComponent<AudioSource>();
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public void PlaySound(AudioClip sound)
    {
        audioSource.PlayOneShot(sound);
    }
}
