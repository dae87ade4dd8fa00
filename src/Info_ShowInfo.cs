/*
 * Editor-created asset describing one timed show: a loop flag, a length defaulting to 1, and lists
 * of animation, object-pool spawn, UI, event key and sound entries.
 */
using UnityEngine;
using System.Collections.Generic;

[CreateAssetMenu(fileName = "ShowInfo", menuName = "Show/ShowInfo", order = 1)]
public class Info_ShowInfo : ScriptableObject
{
    public bool Loop;
    public float Length = 1.0f;
    public List<ShowData_Animation> AnimationList = new List<ShowData_Animation>();
    public List<ShowData_SpawnObjetPool> SpawnObjetPoolList = new List<ShowData_SpawnObjetPool>();
    public List<ShowDta_ShowUi> ShowUiList = new List<ShowDta_ShowUi>();
    public List<ShowDta_EventKey> EventKey = new List<ShowDta_EventKey>();
    public List<ShowData_Sound> Sound = new List<ShowData_Sound>();
}
