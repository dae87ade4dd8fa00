/*
 * Editor-created asset of an item's stats. Each stat is an array of values with a single price
 * field beside it, plus an LvUpgread array.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Data", menuName = "ZStory/ItemInfoData", order = 1)]
public class ItemInfo :ScriptableObject
{
    public Vector2[] Power;
    public int Power_Price;

    public float[] Speed;
    public int Speed_Price;

    public int[] BulletCount;
    public int BulletPrice;

    public int[] ShotCount;
    public int ShotPrice;

    public int[] Magazine;
    public int MagazinePrice;

    public int[] Hp;
    public int Hp_Price;

    public int[] Def;
    public int DefPrice;


    public float[] Extent;
    public int ExtentPrice;

    public int[] Heal;
    public int HealPrice;

    public float[] Stun;
    public int StunPrice;

    public float[] Door;
    public int DoorPrice;

    public int[] LvUpgread;
}
