/*
 * Editor-created asset of timing values: a time list, two death-box times, and camera shake times
 * with shake strengths.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Data", menuName = "ZStory/CheckTimer", order = 1)]
public class CheckTimer : ScriptableObject
{
    public float[] TimeList;
    public float DeathCollBoxShowTime;
    public float DeathCollBoxLifeTime;
    public float[] CameraShakeTimeList;
    public EnumList.CAMERASHAKE[] CameraShakePower;
}
