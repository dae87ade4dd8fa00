using UnityEngine;

/// <summary>
/// Plays the game's sounds; each clip is loaded from Resources "Sound/" + its SOUNDMENU name.
/// </summary>
public class Sound : MonoSingleton<Sound>
{
	// 총 사운드는 20 + 총 번호
	public enum SOUNDMENU
	{
		Damage_Pc, Death_Pc, Door_Hit_Tree, HammerAttack, Heal, Jump,
		Gun_0 = 20, Gun_1, Gun_2, Gun_3, Gun_4, Gun_5, Gun_6
	}

	private AudioSource sc_AudioSource;

	public void Play(SOUNDMENU _sound)
	{
		if(sc_AudioSource == null)
			sc_AudioSource = gameObject.AddComponent<AudioSource>();

		sc_AudioSource.PlayOneShot(Resources.Load<AudioClip>("Sound/" + _sound));
	}
}
