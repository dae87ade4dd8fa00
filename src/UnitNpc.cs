using UnityEngine;
using System.Collections;

/// <summary>
/// A human-shaped unit on the player's side or the enemy's. It takes damage like the player but
/// without the player's HUD, camera or game over, and dies at 0 HP.
/// </summary>
public class UnitNpc : UnitPlayer
{
	public EnumList.NPCTYPE NpcType = EnumList.NPCTYPE.Enemy;
	public float HideTime = 2f;	//죽은 뒤 숨기는 시간

	public override void Start()
	{
		Type = EnumList.UNITTYPE.Npc;
		base.Start();
	}

	protected override void Update()
	{
		run_DamageMove();
		PositionUpdate();
	}

	//방어력을 빼고 최소 5
	public override void Damage(int _damage, EnumList.DIR _targetDir)
	{
		Damage(Mathf.Max(_damage - Def, 5), 0.1f);
		ShowDamageFx(_targetDir);
	}

	public override void Damage(int _damage, float _stopDelay = 0.1f)
	{
		if(!isLife()) return;

		base.Damage(_damage, _stopDelay);

		if(!isLife())
		{
			MainStateChange(EnumList.UNITACTION.death, EnumList.ANIMATIONLIST.baseAni);
			co_Death = IE_Hide(HideTime);
			MJ_StartCoroutine(co_Death);
		}
	}

	public void OnFireDamage(int _power, float _delay)
	{
		MJ_StartCoroutine(IE_FireDamage(_power, _delay));
	}

	protected IEnumerator IE_FireDamage(int _power, float _delay)
	{
		yield return new WaitForSeconds(_delay);
		Damage(_power, 0f);
	}
}
