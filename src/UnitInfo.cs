/*
 * Asset holding arrays of power pairs, hit points and run speeds.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Data", menuName = "ZStory/UnitData", order = 1)]
public class UnitInfo :ScriptableObject
{
    public Vector2[] Power;
    public int[] Hp;
    public float[] RunSpeed;
    
}
