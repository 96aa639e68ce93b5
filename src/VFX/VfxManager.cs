/*
 * PlayVFX moves the ParticleSystem at list index fxID to the given position and plays it; the
 * first instance is kept, and later ones destroy their GameObject.
 */
using System.Collections.Generic;
using UnityEngine;

public class VfxManager : MonoBehaviour
{
    public static VfxManager instance;

    public List<ParticleSystem> VFX;
    private void Awake()
    {
        if(instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public void PlayVFX(int fxID, Vector3 position)
    {
        VFX[fxID].transform.position = position;
        VFX[fxID].Play();
    }
}
