using UnityEngine;

/// <summary>
/// Plays a unit's animation states through the Animator on the same object. Layer 0 is the
/// whole body, layer 1 the upper body that attacks while running.
/// </summary>
public class UnitAnimation : MonoBehaviour
{
	private Animator sc_Animator;

	public void Init()
	{
		if(sc_Animator == null)
			sc_Animator = GetComponent<Animator>();

		SetLayerWeight(0f);
	}

	public void Play(EnumList.ANIMATIONLIST _ani, int _layer, float _time)
	{
		Play(_ani.ToString(), _layer, _time);
	}

	public void Play(string _name, int _layer, float _time)
	{
		sc_Animator.Play(_name, _layer, _time);
	}

	public void PlayAttack(string _name)
	{
		Play(_name, 1, 0f);
	}

	public void PlayRun()
	{
		Play(EnumList.ANIMATIONLIST.runLoop, 0, 0.1f);
	}

	public void SetLayerWeight(float _weight)
	{
		sc_Animator.SetLayerWeight(1, _weight);
	}
}
