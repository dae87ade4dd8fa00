/*
 * Asset listing in-game events, sounds and hit times; a new asset starts with one zero hit time.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Data", menuName = "ZStory/IngameEventList", order = 1)]
public class IngameEventList : ScriptableObject
{
	public EnumList.EVENTLIST[] EventList;
	public Sound.SOUNDMENU[] SoundList;
	public float[] HitTime = new float[1];
}
