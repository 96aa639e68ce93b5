/*
 * Asset listing enemy prefabs, the mini-wave groups to spawn and a reward object.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "WaveSO", menuName = "Scriptable Objects/WaveSO")]
public class WaveSO : ScriptableObject
{
    public List<GameObject> enemiesPrefab;
    public List<MiniWaveSO> wavesToSpawn;
    public GameObject waveReward;
}
