using UnityEngine;
using System.Collections;

/// <summary>
/// A zombie: knocked back, stunned, burnt and struck by lightning by the player's weapons. A
/// weakened zombie goes down in finish mode, where the next hammer finishes it.
/// </summary>
public class UnitZombie : UnitBase
{
	public float HideTime = 2f;	//죽은 뒤 숨기는 시간

	protected bool	bFinishMode;

	public override void Start()
	{
		Type = EnumList.UNITTYPE.Zombie;
		base.Start();
	}

	public override void Update()
	{
		run_DamageMove();
		run_Fall();
		run_Floor_Check();
		PositionUpdate();
	}

	public void Damage(float _attackerX, int _power, float _stun)
	{
		if(!isLife()) return;

		base.Damage(_power, _stun);

		if(!isLife())
		{
			Death();
			co_Death = IE_Hide(HideTime);
			MJ_StartCoroutine(co_Death);
		}
	}

	//Hp 30% 이하에서 피니시 모드
	public bool FinishMode_Check()
	{
		return isLife() && !bFinishMode && CurrentHp <= Hp * 0.3f;
	}

	public void OnFinishModeStart()
	{
		bFinishMode = true;
		OnStopCoroutine(co_MainChange);
		MainStateChange(EnumList.UNITACTION.stop, EnumList.ANIMATIONLIST.down01);
	}

	public bool isFinishMode()
	{
		return bFinishMode;
	}

	public void DamageKill(float _delay)
	{
		MJ_StartCoroutine(IE_DamageKill(_delay));
	}

	protected IEnumerator IE_DamageKill(float _delay)
	{
		yield return new WaitForSeconds(_delay);
		Damage(Tm.position.x, CurrentHp, 0f);
	}

	public void OnFireDamage(int _power, float _delay)
	{
		MJ_StartCoroutine(IE_FireDamage(_power, _delay));
	}

	protected IEnumerator IE_FireDamage(int _power, float _delay)
	{
		yield return new WaitForSeconds(_delay);
		Damage(Tm.position.x, _power, 0f);
	}

	public void OnLightningDamage(int _power, float _delay, float _dist)
	{
		MJ_StartCoroutine(IE_LightningDamage(_power, _delay, _dist));
	}

	//같은 층의 _dist 안에 있는 다른 좀비에게 번개가 옮겨간다
	protected IEnumerator IE_LightningDamage(int _power, float _delay, float _dist)
	{
		yield return new WaitForSeconds(_delay);

		for(int i=0; i<Manager.Instance.GetZombieCount(); i++)
		{
			UnitZombie zombie = Manager.Instance.ZombieList[i];
			if(zombie != this && zombie.isLife() && zombie.FloorNum == FloorNum && Mathf.Abs(zombie.GetDist(Tm.position.x)) <= _dist)
			{
				zombie.Damage(Tm.position.x, _power, 0.1f);
				PoolManager.Instance.Show_ObjectPool("fx_ElectricDamage_01", zombie.Tm.position);
			}
		}
	}
}
