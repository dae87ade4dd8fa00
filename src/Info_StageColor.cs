/*
 * Editor-created asset holding two colour lists, an upper and a lower one, for stage colouring.
 */
using UnityEngine;
using System.Collections.Generic;

[CreateAssetMenu(fileName = "Data", menuName = "ZStory/StageColor", order = 1)]
public class info_StageColor : ScriptableObject
{
    public List<Color> Color_Up = new List<Color>(); //일러스트
    public List<Color> Color_Down = new List<Color>();
}
