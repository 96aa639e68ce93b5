/*
 * Asset holding a delay between enemies and a list of integer enemy indices.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "MiniWaveSO", menuName = "Scriptable Objects/MiniWaveSO")]
public class MiniWaveSO : ScriptableObject
{
    public float timeBetweenEnemy;
    public List<int> indexEnemies;
}
