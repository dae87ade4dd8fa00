/*
 * Editor-created asset of one character's power pair, hit points, run speed and damage effects.
 */
using UnityEngine;
[CreateAssetMenu(fileName = "Data", menuName = "ZStory/UnitChrData", order = 1)]
public class ChrInfo :ScriptableObject
{
    public Vector2 Power;
    public int Hp;
    public float RunSpeed;
    public GameObject[] go_fx_Damage;

}
