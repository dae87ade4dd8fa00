/*
 * Runs the player unit on top of UnitBase. Each frame Update rebuilds sorted left and right lists
 * of the zombies and enemy NPCs on the player's floor, then steps jumping, falling, climbing,
 * position, height death, the armor timers and the speech timer. Gun shots (Attack, Bullet_Update,
 * then OneHit, MultiHit or ShowLauncher) and hammer swings (OnHammer, then a finish kill, a melee
 * hit or a LifeObj hit) read those lists, so they use positions from the latest Update. The
 * Set*Stat methods load equipment stats, and per-gun arrays are indexed by weapon button 0 or 1.
 * Cooldown flags are cleared by coroutines or timers, and Init stops those coroutines.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UnitPlayer : UnitBase
{
	/// <summary>
	/// Taken off every hit in Damage before the minimum of 5 is applied. SetArmorStat fills it from
	/// armor stat slot 1.
	/// </summary>
	[HideInInspector] public int	Def = 1;					//피방어율
	/// <summary>
	/// HP added on each run_AutoHeal tick when the armor type is AutoHeal. It comes from armor stat
	/// slot 2.
	/// </summary>
	protected int	AutoHeal		= 100;	//자동시전 시 값

	public ChrInfo	ChrBaseInfo;

	//UI
	public ShowPlay		sc_ShowPlay;

	/// <summary>
	/// Gives the height for the raycasts in OneHit, HammerAction and TriggerItemAction, and the
	/// spawn point for launcher shells. If it is left null, AimPoint_Init looks up a child
	/// transform by name at Start.
	/// </summary>
	public Transform	tm_AimPoint;
	public bool			bBtnAttack;
	/// <summary>
	/// Shown only while MainState is run. Update switches it every frame.
	/// </summary>
	public GameObject	go_fx_Move;

	/// <summary>
	/// Step height used by climbing: ClimbUp_Check adds it to its ray height, and OnClimbUp adds it
	/// to UnitPos.y when it is given -1.
	/// </summary>
	protected float	ClimbUpHeight = 0.5f;

	/// <summary>
	/// This array and the ones below are indexed by weapon button 0 or 1. Damage is rolled with the
	/// int Random.Range(min, max + 1), so the maximum can be rolled.
	/// </summary>
	protected int[]	Power_Min	= new int[]{0, 1};	//공격 최소 데미지
	protected int[]	Power_Max	= new int[]{0, 1};	//공격 최대 데미지
	/// <summary>
	/// Gun kind per button. Attack uses it to pick the animation, the sound (offset from Gun_0),
	/// the hit routine and the hit fx entry.
	/// </summary>
	protected int[]	GunNum	= new int[]{0, 1};

	/// <summary>
	/// Time IE_AttackState waits before it clears the attack lock. Delays above 0.5 also show the
	/// gun-load icon.
	/// </summary>
	protected float[]	GunDelay	= new float[2];	//공격 딜레이
	protected float[]	GunStun		= new float[2];	//스턴 지속시간

	/// <summary>
	/// Capacity per button. Reloads clamp CurrentBulletCount to it, and shots clamp
	/// CurrentBulletCount at 0.
	/// </summary>
	protected int[]	BulletCount			= new int[2];	//탄알 수량
	protected int[]	CurrentBulletCount	= new int[2];	//현재 탄알 수량

	protected int	Magazine		= 1;	//탄창 수량
	protected int	CurrentMagazine;	//현재 남은 탄창 수량
	protected float	GunLoad			= 1f;	//소총 사격 딜레이
	/// <summary>
	/// Bullets spent by one Attack call. SetGunStat resets it to 1.
	/// </summary>
	protected int	ShotCount		= 1;	//한번 사격시 탄 수

	/// <summary>
	/// Selects the extra per-hit effect in HammerEtc. The Bullet type also turns on the hammer
	/// gun-load UI.
	/// </summary>
	protected EnumList.HAMMERTYPE	HammerType;// 해머별 효과
	protected int	HammerPower_Min		= 1;		//공격 최소 데미지
	protected int	HammerPower_Max		= 1;		//공격 최대 데미지
	/// <summary>
	/// Heal amount per hit for the Heal hammer. For the Bullet hammer it is the reload percent, and
	/// 0 becomes 10 percent.
	/// </summary>
	protected int	HammerEtcPower;	//해머 추가 효과 - 실질적으로 수치로 사용
	/// <summary>
	/// Damage dealt to a LifeObj by the delayed hit that HammerAction schedules.
	/// </summary>
	protected int	HammerDoorPower		= 1;		//문 공격 력
	protected float	HammerDelay			= 1f;		//공격 딜레이
	/// <summary>
	/// Furthest absolute GetDist that GetHammerAttack will still hit.
	/// </summary>
	protected float	HammerExtent		= 1f;	//공격 사거리
	protected float	HammerStun			= 1f;	//스턴 지속시간

	/// <summary>
	/// Counts Bullet-hammer hits on zombies. When the count passes Info.HammerGunLoadAmount it
	/// drops to 0 and both guns get a reload.
	/// </summary>
	protected int	HammerBulletAmount	= 0;	//탄알 획득 값.

	protected EnumList.ARMORTYPE	ArmorType;
	/// <summary>
	/// Share of each gun's capacity that one auto-reload tick restores. SetArmorStat sets it to 0.1
	/// when the stat is 0.
	/// </summary>
	protected float	AutoGunReloadValue;			//자동 장전 퍼센트

	private EnumList.ITEMTYPE	ItemType = EnumList.ITEMTYPE.None;
	/// <summary>
	/// For item numbers 0 and 1 these hold fractions (stat × 0.01). For other items they hold the
	/// raw stat. See SetItemStat.
	/// </summary>
	protected float	ItemPower_Min	= 1f;		//최소 데미지
	protected float	ItemPower_Max	= 1f;		//최대 데미지
	protected float	ItemTime		= 20f;		//아이템 지속시간
	protected int	ItemEtc			= 1; //기타 효과

	/// <summary>
	/// Set by Front_Check when ray 1 hits a BG_COLL_PUSH object while idle or running. Push then
	/// asks it how fast to move.
	/// </summary>
	protected PushObj	sc_PushObj;

	/// <summary>
	/// Rebuilt every frame by run_Zombie_PlayerPosCheck, with index 0 the nearest.
	/// ZombieNearCheckList is only scratch space for the sort.
	/// </summary>
	protected List<UnitZombie>	ZombieLNearList		= new List<UnitZombie>();
	protected List<UnitZombie>	ZombieRNearList		= new List<UnitZombie>();
	protected List<UnitZombie>	ZombieNearCheckList	= new List<UnitZombie>();

	/// <summary>
	/// Same layout as the zombie lists, but run_NpcEnemy_PlayerPosCheck fills them only for the
	/// character type.
	/// </summary>
	protected List<UnitNpc>	NpcEnemyLNearList		= new List<UnitNpc>();
	protected List<UnitNpc>	NpcEnemyRNearList		= new List<UnitNpc>();
	protected List<UnitNpc>	NpcEnemyNearCheckList	= new List<UnitNpc>();
	/// <summary>
	/// Chooses which collider tags GetAttackDir accepts as targets when it auto-aims.
	/// </summary>
	protected EnumList.NPCTYPE	TargetTag = EnumList.NPCTYPE.Enemy;

	/// <summary>
	/// While true, Bullet_Update and HammerEtc skip the bullet-count icons. run_Speech clears it
	/// after 3 seconds.
	/// </summary>
	protected bool	bSpeech;
	protected float	SpeechTime;
	public Info_ShowInfo	ShowInfo_Run;

	//Coroutine
	protected bool	bHammer;
	/// <summary>
	/// Handles are kept so that OnHammer and Init can stop a pending cooldown or delayed hit before
	/// starting another.
	/// </summary>
	private IEnumerator	co_Hammer;
	private IEnumerator	co_HammerObjHit;
	protected bool	bItem;
	private IEnumerator	co_Item;

	/// <summary>
	/// Accumulates frame time until it passes the matching limit in Info, then resets to 0.
	/// </summary>
	private float	AutoHealTime;	//자동 시전 제한 시간
	private float	AutoGunReloadTime;	//자동 시전 제한 시간

	protected int	SelectGunBtnNum;//button of the gun last fired

	/// <summary>
	/// Reload fraction read by Event_GunReload_0 and _1 when they run. Items, the Bullet hammer and
	/// the auto-reload armor all write it first, and a callback applies whatever value the field
	/// holds when it runs.
	/// </summary>
	private float	EventGunReloadValue;

	/// <summary>
	/// Indexed by gun number in OneHit to pick the hit fx spawned at the ray hit point. It holds
	/// seven entries, for guns 0 to 6.
	/// </summary>
	private string[]	ShowFx_attack_w = new string[]{"fx_weapon0_hit", "fx_weapon0_hit", "fx_weapon0_hit",
		"fx_weapon0_hit", "fx_weapon0_hit", "fx_weapon0_hit", "fx_ElectricDamage_01"};

	void Start()
	{
		// Base setup runs first, so Tm is available when AimPoint_Init searches under it.
		base.Start();
		AimPoint_Init();
	}

	protected virtual void	Update()
	{
		// Outside gameplay, the player walks right only on the StageComplete screen. Every other
		// mode skips the frame.
		if(!Manager.Instance.isGamePlay())
		{
			if(Manager.Instance.GetMode() == EnumList.MENU.StageComplete)
			{
				Move(EnumList.DIR.Right);
			}
			else
				return;
		}

		// A dead body only sinks, at 1 unit per second, until it is no lower than the background
		// hit below it. The early return stops all other steps.
		if(MainState == EnumList.UNITACTION.death)
		{
			Vector2	rayPos = Tm.position;

			rayPos.y += 0.5f;
			// The ray starts 0.5 above the unit so that it still finds the ground when the body is
			// slightly inside it.
			if(Physics.Raycast(rayPos, new Vector3(0f, -1f, 0f), out RayHit, 10f, Info.CollType_Bg))
			{
				if(Tm.position.y > RayHit.point.y)
					Tm.Translate(0f, -1f * Time.deltaTime, 0f);
			}
			return;
		}

		// The near lists are refreshed first, so the later steps and any attacks this frame see
		// current positions.
		run_Zombie_PlayerPosCheck();
		run_NpcEnemy_PlayerPosCheck();

		run_Jump();
		run_Fall();
		run_RayCheckTime();
		run_Floor_Check();
		run_ClimbUp();
		run_ClimbEnd();

		// Applies the UnitPos changes made by the jump, fall and climb steps. The height-death
		// check after it reads the new position.
		PositionUpdate();
		run_HeightDeath_Check();

		run_AutoHeal();
		run_AutoGunReload();
		run_Speech();

		if(MainState == EnumList.UNITACTION.run)
			go_fx_Move.SetActive(true);
		else
			go_fx_Move.SetActive(false);

		// Under manual control the camera follows, but run_IngameCameraPosUpdate also skips while
		// the player is running.
		if(!Info.AutoMove)
			run_IngameCameraPosUpdate();
	}

	//Scene change에 의해 바뀌지 말아야 할 것은 Basic class에서 셋팅
	public void	Init()
	{
		base.Init();

		// Stopping the pending cooldown coroutines first keeps them from firing after the flags
		// below reset, so a reused unit starts with hammer, item and speech ready.
		OnStopCoroutine(co_Hammer);
		OnStopCoroutine(co_HammerObjHit);
		OnStopCoroutine(co_Item);

		bHammer = false;
		bItem = false;
		bSpeech = false;
	}

	private void run_HeightDeath_Check()
	{
		if(MainState == EnumList.UNITACTION.death) return;

		// Falling below y = -2 counts as leaving the level, and it kills the unit.
		if(Tm.position.y < -2f)
			Death();
	}

	/// <summary>
	/// Stat layout is [0] min damage, [1] max damage, [2] delay, [3] capacity, [4] stun. For
	/// example, {10, 20, 0.3, 30, 0.5} on button 1 gives 10 to 20 damage and a full load of 30.
	/// Only the character type pushes the bullet count to the UI.
	/// </summary>
	public void SetGunStat(int _weaponBtnNum, int _gunNum, float[] _stat)
	{
		GunNum[_weaponBtnNum] = _gunNum;

		Power_Min[_weaponBtnNum]			= (int)_stat[0];
		Power_Max[_weaponBtnNum]			= (int)_stat[1];
		GunDelay[_weaponBtnNum]				= _stat[2];
		BulletCount[_weaponBtnNum]			= (int)_stat[3];
		CurrentBulletCount[_weaponBtnNum]	= BulletCount[_weaponBtnNum];
		GunStun[_weaponBtnNum]				= _stat[4];

		ShotCount = 1;
		Magazine = 1;
		CurrentMagazine = Magazine;

		if(Type == EnumList.UNITTYPE.character)
		{
			Manager.Instance.Bullet_Init(_weaponBtnNum, CurrentBulletCount[_weaponBtnNum]);
			Manager.Instance.Magazine_Update(0, 0);
		}
	}

	/// <summary>
	/// Stat layout is [0] min, [1] max, [2] extra power, [3] stun, [4] door power. Delay and reach
	/// are fixed at 1, and the hammer number is cast straight to HAMMERTYPE.
	/// </summary>
	public void SetHammerStat(int _hammerNum, float[] _stat)
	{
		HammerPower_Min	= (int)_stat[0];
		HammerPower_Max	= (int)_stat[1];
		HammerDelay		= 1f;
		HammerEtcPower	= (int)_stat[2];
		HammerExtent	= 1f;
		HammerStun		= _stat[3];
		HammerDoorPower	= (int)_stat[4];

		HammerType	= (EnumList.HAMMERTYPE)_hammerNum;

		//UiController.
		if(Type == EnumList.UNITTYPE.character)
		{
			if(HammerType == EnumList.HAMMERTYPE.Bullet)
				Manager.Instance.SetHammerGunLoad_Init(true);
			else
				Manager.Instance.SetHammerGunLoad_Init(false);
		}

		switch(HammerType)
		{
		case EnumList.HAMMERTYPE.Base:
			break;
		case EnumList.HAMMERTYPE.Fire:
			break;
		case EnumList.HAMMERTYPE.Heal:
			break;
		case EnumList.HAMMERTYPE.Light:
			break;
		case EnumList.HAMMERTYPE.Bullet:
			break;
		}
	}

	/// <summary>
	/// Stat slot 2 is read twice: as AutoHeal HP and as AutoGunReloadValue, with 0 becoming 0.1.
	/// Setting max HP also refills CurrentHp and resets the HP bar.
	/// </summary>
	public virtual void	SetArmorStat(int _armorNum, float[] _stat)
	{
		Hp	= (int)_stat[0];
		Def = (int)_stat[1];
		AutoHeal = (int)_stat[2];
		AutoGunReloadValue = _stat[2] == 0 ? 0.1f : _stat[2];

		CurrentHp = Hp;

		//Hp bar reset//
		Manager.Instance.Hp_Init(Hp);

		ArmorType = (EnumList.ARMORTYPE)_armorNum;

		switch(ArmorType)
		{
		case EnumList.ARMORTYPE.Base:
			break;
		case EnumList.ARMORTYPE.AutoHeal:
			break;
		}
	}

	/// <summary>
	/// Item numbers 0 and 1 are given in percent. For example, stats 30 and 50 become 0.3 and 0.5,
	/// which OnItem multiplies by HP or by bullet capacity.
	/// </summary>
	public virtual void SetItemStat(int _itemNum, float[] _stat)
	{
		if(_itemNum == 0 || _itemNum == 1)
		{
			ItemPower_Min = _stat[0] * 0.01f;
			ItemPower_Max = _stat[1] * 0.01f;
		}
		else
		{
			ItemPower_Min = _stat[0];
			ItemPower_Max = _stat[1];
		}

		ItemTime = _stat[2];
		ItemEtc = (int)_stat[3];

		ItemType = (EnumList.ITEMTYPE)_itemNum;
	}

	/// <summary>
	/// Returns false when the gun is already empty. The attack is still locked for GunDelay, so
	/// repeated presses can't retry at once. The bullet icon shows the count from before this shot.
	/// </summary>
	private bool Bullet_Update(int _weaponBtnNum, int _useBulletCount)
	{
		if(!isSpeech())
		{
			Manager.Instance.ShowIconBulletCount(Tm, Size.y, CurrentBulletCount[_weaponBtnNum], BulletCount[_weaponBtnNum]);
			if(HammerType == EnumList.HAMMERTYPE.Bullet)
				Manager.Instance.SetHammerGunLoad(HammerBulletAmount);
		}

		if(CurrentBulletCount[_weaponBtnNum] <= 0)
		{
			SetAttackState(true, 0f);
			co_Attack = IE_AttackState(false, 0f, GunDelay[_weaponBtnNum]);
			MJ_StartCoroutine(co_Attack);

			return false;
		}

		// Subtracting ShotCount can undershoot. For example, 1 left with ShotCount 2 gives -1,
		// which is clamped to 0.
		CurrentBulletCount[_weaponBtnNum] -= _useBulletCount;

		if(CurrentBulletCount[_weaponBtnNum] < 0)
			CurrentBulletCount[_weaponBtnNum] = 0;

		// Only slow guns, with GunDelay above 0.5, show the gun-load icon.
		if(GunDelay[_weaponBtnNum] > 0.5f)
			Manager.Instance.ShowIconGunLoad(Tm, Size.y, CurrentBulletCount[_weaponBtnNum], BulletCount[_weaponBtnNum], GunDelay[_weaponBtnNum]);

		if(Type == EnumList.UNITTYPE.character)
			Manager.Instance.Bullet_Update(_weaponBtnNum, CurrentBulletCount[_weaponBtnNum]);

		return true;
	}

	/// <summary>
	/// bItem locks out items for ItemTime seconds, even for ITEMTYPE.None. The float Random.Range
	/// gives one power roll for the whole use.
	/// </summary>
	public void	OnItem()
	{
		if(bItem) return;

		bItem = true;
		OnStopCoroutine(co_Item);

		co_Item = IE_ItemState(false, ItemTime);
		MJ_StartCoroutine(co_Item);

		float power = Random.Range(ItemPower_Min, ItemPower_Max);	//effect power value

		switch(ItemType)
		{
		case EnumList.ITEMTYPE.None:
			break;
		case EnumList.ITEMTYPE.Heal:
			// Heals a share of max HP. For example, Hp 200 with power 0.3 heals 60.
			Heal((int)(Hp * power), true);
			break;
		case EnumList.ITEMTYPE.Bullet:
			Vector3	iconStartPos = Manager.Instance.tm_PosList[0].position;
			EventGunReloadValue = power;
			// Each gun gets its own flying icon. Its callback later reloads that gun by
			// EventGunReloadValue of its capacity.
			Manager.Instance.ShowIconBullet(iconStartPos, 0, Event_GunReload_0);
			Manager.Instance.ShowIconBullet(iconStartPos, 1, Event_GunReload_1);
			break;
		case EnumList.ITEMTYPE.Boom:
			GameObject item = PoolManager.Instance.Show_ObjectPool_Go("Item_Mine_0", Tm.position);
			// The mine receives the raw min and max cast to int, not the rolled power.
			item.GetComponent<Item_Mine>().ShowMine((int)ItemPower_Min, (int)ItemPower_Max, ItemEtc, Tm.position);
			break;
		}

		Manager.Instance.ui_OnItemTimer();
	}

	protected IEnumerator	IE_ItemState(bool _state, float _delay)
	{
		// The flag is written back only if the unit is still active when the wait ends.
		yield return new WaitForSeconds(_delay);
		if(gameObject.activeSelf)
			bItem = _state;
	}

	public void	OnHammer()
	{
		// bHammer is the hammer cooldown flag, cleared by IE_HammerState after the equipped hammer's
		// delay.
		if(bHammer) return;
		// Hammering is allowed only from none, idle, run or walk states, so jumping, climbing or
		// stunned units ignore it.
		if(MainState != EnumList.UNITACTION.none &&
			MainState != EnumList.UNITACTION.idle &&
			MainState != EnumList.UNITACTION.run &&
			MainState != EnumList.UNITACTION.walk) return;

		// The cooldown starts before the action is chosen, so every accepted press costs a full
		// cooldown, including an empty swing.
		bHammer = true;

		OnStopCoroutine(co_Hammer);

		float delay = Stat.GetHammerDelay(Manager.Instance.GetItemEquipInfo(EnumList.EQUIPWEAPON.Hammer));
		co_Hammer = IE_HammerState(false, delay);
		MJ_StartCoroutine(co_Hammer);

		// Priority is: a finish kill on a nearby finish-mode zombie, then a melee hit on enemies,
		// then a LifeObj in front, and last an empty swing. After a finish kill, a normal sweep
		// follows 0.5 s later.
		if(GetFinishAction())
		{
			GetHammerAttack(0.5f);
		}
		else if(GetHammerAttack())
		{
			Sound.Instance.Play(Sound.SOUNDMENU.Door_Hit_Tree);
			HammerAttack();

			if(Type == EnumList.UNITTYPE.character)
				Manager.Instance.OnCameraShake(EnumList.CAMERASHAKE.weak);
		}
		else
		{
			if(HammerAction())
			{
			}
			else
			{
				//Sound
				Sound.Instance.Play(Sound.SOUNDMENU.HammerAttack);
				HammerAttack();
			}
		}

		Manager.Instance.ui_OnHammerTimer();
	}

	/// <summary>
	/// Picks the finish-mode zombie with the smallest absolute GetDist across both lists, and acts
	/// only if it is closer than 1. For example, left at 0.8 and right at 0.6 picks the right one.
	/// The player is then locked in stop for 1.5 s.
	/// </summary>
	private bool GetFinishAction()
	{
		EnumList.DIR finishDir = EnumList.DIR.None;
		float	dist = 1000f;
		int		num = -1;

		int count = ZombieLNearList.Count;
		for(int i=0; i<count; i++)
		{
			if(ZombieLNearList[i].isFinishMode() && Mathf.Abs(ZombieLNearList[i].GetDist(UnitPos.x)) < dist)
			{
				finishDir = EnumList.DIR.Left;
				num = i;
				dist = Mathf.Abs(ZombieLNearList[i].GetDist(UnitPos.x));
			}
		}

		count = ZombieRNearList.Count;
		for(int i=0; i<count; i++)
		{
			if(ZombieRNearList[i].isFinishMode() && Mathf.Abs(ZombieRNearList[i].GetDist(UnitPos.x)) < dist)
			{
				finishDir = EnumList.DIR.Right;
				num = i;
				dist = Mathf.Abs(ZombieRNearList[i].GetDist(UnitPos.x));
			}
		}

		//Finish Attack
		if(dist < 1f)
		{
			switch(finishDir)
			{
			case EnumList.DIR.Right:
				ZombieRNearList[num].DamageKill(0.5f);
				break;
			case EnumList.DIR.Left:
				ZombieLNearList[num].DamageKill(0.5f);
				break;
			}

			MainStateChange(EnumList.UNITACTION.stop, EnumList.ANIMATIONLIST.baseAni);
			co_MainChange = IE_MainStateChange(EnumList.UNITACTION.idle, 1.5f);
			MJ_StartCoroutine(co_MainChange);

			sc_UnitAnimation.Play(EnumList.ANIMATIONLIST.hammer02, 0, 0f);
			SetDir(finishDir);
			Tm.localRotation	= Info.GetRotationDir(Dir);
			return true;
		}

		return false;
	}

	/// <summary>
	/// A side is enabled only if a ray from that side, at FrontRayList heights 2 or 4 and 2 units
	/// long, hits an Enemy-tagged collider. Then every listed zombie and NPC on that side within
	/// HammerExtent is hit, each with its own damage roll.
	/// </summary>
	private bool GetHammerAttack()
	{
		bool	isHit = false;

		// Index 0 is the left side: that ray starts 0.5 right of centre and points left. Index 1
		// mirrors it.
		int[]	dir = new int[]{-1, 1};
		float[] startX = new float[]{0.5f, -0.5f};
		int[]	checkList = new int[]{2, 4};
		bool[]	check = new bool[2];

		for(int i=0; i<2; i++)
		{
			for(int j=0; j<checkList.Length; j++)
			{
				Vector3 tempPos = Tm.position + new Vector3(startX[i], FrontRayList[checkList[j]], 0f);
				if(Physics.Raycast(tempPos, new Vector3(dir[i], 0, 0), out RayHit, 2f))
					if(RayHit.transform.CompareTag("Enemy"))
					{
						check[i] = true;
						break;
					}
			}
		}

		if(check[0])
		{
			int count = ZombieLNearList.Count;
			for(int i=0; i<count; i++)
			{
				int power = Random.Range(HammerPower_Min, HammerPower_Max + 1);
				if(Mathf.Abs(ZombieLNearList[i].GetDist(UnitPos.x)) < HammerExtent)
				{
					HammerAttack(ZombieLNearList[i], power);
					HammerEtc(ZombieLNearList[i], HammerType, power);
					isHit = true;
				}
			}

			count = NpcEnemyLNearList.Count;
			for(int i=0; i<count; i++)
			{
				int power = Random.Range(HammerPower_Min, HammerPower_Max + 1);
				if(Mathf.Abs(NpcEnemyLNearList[i].GetDist(UnitPos.x)) < HammerExtent)
				{
					HammerAttack(NpcEnemyLNearList[i], power);
					HammerEtc(NpcEnemyLNearList[i], HammerType, power);
					isHit = true;
				}
			}
		}

		if(check[1])
		{
			int count = ZombieRNearList.Count;
			for(int i=0; i<count; i++)
			{
				int power = Random.Range(HammerPower_Min, HammerPower_Max + 1);
				if(Mathf.Abs(ZombieRNearList[i].GetDist(UnitPos.x)) < HammerExtent)
				{
					HammerAttack(ZombieRNearList[i], power);
					HammerEtc(ZombieRNearList[i], HammerType, power);
					isHit = true;
				}
			}

			count = NpcEnemyRNearList.Count;
			for(int i=0; i<count; i++)
			{
				int power = Random.Range(HammerPower_Min, HammerPower_Max + 1);
				if(Mathf.Abs(NpcEnemyRNearList[i].GetDist(UnitPos.x)) < HammerExtent)
				{
					HammerAttack(NpcEnemyRNearList[i], power);
					HammerEtc(NpcEnemyRNearList[i], HammerType, power);
					isHit = true;
				}
			}
		}

		return isHit;
	}

	/// <summary>
	/// Runs the sweep after a delay through IE_GetHammerAttack. The returned hit flag is discarded.
	/// </summary>
	private void GetHammerAttack(float _time)
	{
		MJ_StartCoroutine(IE_GetHammerAttack(_time));
	}

	protected IEnumerator IE_GetHammerAttack(float _delay)
	{
		yield return new WaitForSeconds(_delay);
		if(gameObject.activeSelf)
			GetHammerAttack();
	}

	/// <summary>
	/// Runs once per zombie hit, so a Heal hammer that hits three zombies heals 3 × HammerEtcPower.
	/// </summary>
	private void HammerEtc(UnitZombie _unit, EnumList.HAMMERTYPE _type, int _power)
	{
		switch(_type)
		{
		case EnumList.HAMMERTYPE.Heal:
			Heal(HammerEtcPower);
			break;
		case EnumList.HAMMERTYPE.Fire:
			_unit.OnFireDamage(_power, 0.5f);
			break;
		case EnumList.HAMMERTYPE.Light:
			_unit.OnLightningDamage(_power, 0.4f, 1f);
			break;
		case EnumList.HAMMERTYPE.Bullet:
			HammerBulletAmount++;
			if(!isSpeech())
			{
				Manager.Instance.ShowIconBulletCount(Tm, Size.y, CurrentBulletCount[0], BulletCount[0]);
				Manager.Instance.SetHammerGunLoad(HammerBulletAmount);
			}

			// Uses a strict comparison. For example, with an amount of 5 the sixth counted hit
			// triggers the reload.
			if(HammerBulletAmount > Info.HammerGunLoadAmount)
			{
				HammerBulletAmount = 0;
				// HammerEtcPower is a percent. For example, 25 restores 25% of each gun's
				// capacity.
				EventGunReloadValue = HammerEtcPower == 0 ? 0.1f : HammerEtcPower * 0.01f;

				Manager.Instance.ShowIconBullet(Tm_StunPos.position, 0, Event_GunReload_0);
				Manager.Instance.ShowIconBullet(Tm_StunPos.position, 1, Event_GunReload_1);
			}
			break;
		}
	}

	/// <summary>
	/// For NPCs only the Heal and Fire effects act. Light does nothing, and Bullet-hammer hits on
	/// NPCs are not counted.
	/// </summary>
	private void HammerEtc(UnitNpc _npc, EnumList.HAMMERTYPE _type, int _power)
	{
		switch(_type)
		{
		case EnumList.HAMMERTYPE.Heal:
			Heal(HammerEtcPower);
			break;
		case EnumList.HAMMERTYPE.Fire:
			_npc.OnFireDamage(_power, 0.5f);
			break;
		case EnumList.HAMMERTYPE.Light:
			break;
		}
	}

	/// <summary>
	/// Casts 10 units into the scene (+z) on the background layer, from aim height and 0.1 behind
	/// the facing side. Any LifeObj it hits counts, even a type without an animation case. The hit
	/// lands 0.5 s later, and the unit is locked in stop for 1 s.
	/// </summary>
	private bool HammerAction()
	{
		float offsetX = Dir == EnumList.DIR.Right ? -0.1f : 0.1f;
		Vector3	barrelPos = Tm.position + new Vector3(offsetX, FrontRayList[4], 0f);
		barrelPos.y = tm_AimPoint.position.y;

		int hammerNum = 0;
		if(Physics.Raycast(barrelPos, new Vector3(0, 0, 1), out RayHit, 10f, Info.CollType_Bg))
		{
			LifeObj	lifeObj = RayHit.transform.GetComponent<LifeObj>();
			if(lifeObj != null)
			{
				// Door and front-hit objects turn the player toward the object by comparing the
				// object's x with the player's x.
				EnumList.DIR dir = lifeObj.GetPosX() > Manager.Instance.GetPlayerPosX() ? EnumList.DIR.Right : EnumList.DIR.Left;

				switch(lifeObj.Type)
				{
				case EnumList.LIFEOBJTYPE.Door:
				case EnumList.LIFEOBJTYPE.HammerFront:
					SetDir(dir);
					sc_UnitAnimation.Play(EnumList.ANIMATIONLIST.hammer01, 0, 0f);
					break;
				case EnumList.LIFEOBJTYPE.HammerUp:
					sc_UnitAnimation.Play(EnumList.ANIMATIONLIST.hammer01, 0, 0f);
					Tm.rotation = Info.GetRotationDir(EnumList.DIR.Up);
					break;
				case EnumList.LIFEOBJTYPE.HammerDown:
					sc_UnitAnimation.Play(EnumList.ANIMATIONLIST.hammer02, 0, 0f);
					Tm.localRotation = Info.GetRotationDir(EnumList.DIR.Down);
					break;
				}

				MainStateChange(EnumList.UNITACTION.stop, EnumList.ANIMATIONLIST.baseAni);
				co_MainChange = IE_MainStateChange(EnumList.UNITACTION.idle, 1f);
				MJ_StartCoroutine(co_MainChange);

				HammerObjHit(lifeObj, HammerDoorPower, hammerNum);
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Uses the same forward ray as HammerAction. For a Key object it stops the player and faces
	/// them up. It hides the key button whether or not ItemKeyCheck lets the object open.
	/// </summary>
	public void	TriggerItemAction()
	{
		float offsetX = Dir == EnumList.DIR.Right ? -0.1f : 0.1f;
		Vector3	barrelPos = Tm.position + new Vector3(offsetX, FrontRayList[4], 0f);
		barrelPos.y = tm_AimPoint.position.y;

		if(Physics.Raycast(barrelPos, new Vector3(0, 0, 1), out RayHit, 10f, Info.CollType_Bg))
		{
			LifeObj	lifeObj = RayHit.transform.GetComponent<LifeObj>();
			if(lifeObj != null)
			{
				EnumList.LIFEOBJTYPE type = lifeObj.Type;

				switch(type)
				{
				case EnumList.LIFEOBJTYPE.Key:
					bAttack = false;
					if(lifeObj.ItemKeyCheck())
					{
						lifeObj.Open();
					}
					MoveStop();
					Tm.rotation = Info.GetRotationDir(EnumList.DIR.Up);

					Manager.Instance.sc_Ui_InGameInfo.HideBtnKey();
					break;
				default:
					break;
				}
			}
		}
	}

	protected IEnumerator	IE_HammerAction(EnumList.DIR _dir, int _power, float _delay)
	{
		yield return new WaitForSeconds(_delay);
		if(gameObject.activeSelf)
		{
		}
	}

	//animation
	private void	HammerAttack()
	{
		// From idle the full-body idle swing plays with the attack layer off. From any other state
		// hammer03 plays through PlayAttack, with the layer weight raised to 1 and then set back
		// to 0 through the timed overload.
		if(MainState == EnumList.UNITACTION.idle)
		{
			SetLayerWeight(0f);
			sc_UnitAnimation.Play(EnumList.ANIMATIONLIST.idle_hammer01, 0, 0f);
		}
		else
		{
			SetLayerWeight(1f);
			SetLayerWeight(0f, 0.4f);
			sc_UnitAnimation.PlayAttack("hammer03");
		}

		Manager.Instance.Show_Fx("ShowFx_hammer03", Tm);
	}

	/// <summary>
	/// Knockback is skipped for zombies already in finish mode. A zombie that just qualifies gets
	/// OnFinishModeStart as the knockback callback. Fx spawn only if the zombie survived.
	/// </summary>
	public virtual void	HammerAttack(UnitZombie _zombie, int _power)
	{
		if(_zombie != null)
		{
			_zombie.Damage(UnitPos.x, _power, HammerStun);
			_zombie.SetDir(Tm.position.x > _zombie.Tm.position.x ? EnumList.DIR.Right : EnumList.DIR.Left);

			if(_zombie.FinishMode_Check())
			{
				_zombie.OnDamageMove(UnitPos.x, 3f, _zombie.OnFinishModeStart);
			}
			else if(!_zombie.isFinishMode())
			{
				_zombie.OnDamageMove(UnitPos.x, 3f);
			}

			if(_zombie.isLife())
			{
				GameObject item = PoolManager.Instance.Show_ObjectPool_Go("fx_damage01", _zombie.Tm.position);
				// The damage fx is flipped to face left when the zombie stands right of the
				// player.
				if(Tm.position.x < _zombie.Tm.position.x)
					item.transform.localRotation = Info.GetRotationDir(EnumList.DIR.Left);
			}

			//stun
			if(_zombie.isLife())
				PoolManager.Instance.Show_ObjectPool_Link("fx_stun01", _zombie.Tm_StunPos);
		}
	}

	private void	HammerAttack(UnitNpc _npc, int _power)
	{
		// The swing animation and fx replay for every NPC hit, not once per press.
		HammerAttack();

		if(_npc != null)
		{
			_npc.Damage(_power, 0.1f);
			_npc.OnDamageMove(UnitPos.x, 2f);

			if(_npc.isLife())
				Manager.Instance.Show_Fx("ShowFx_stun", _npc.Tm_StunPos);
		}
	}

	//Hammer
	protected IEnumerator IE_HammerState(bool _state, float _delay)
	{
		yield return new WaitForSeconds(_delay);
		if(gameObject.activeSelf)
			bHammer = _state;
	}

	//prefab 07, 08
	private void	HammerObjHit(LifeObj _lifeObj, int _power, int _hammerNum)
	{
		// The delay is fixed at 0.5 s. The handle is kept so that Init can cancel a pending object
		// hit.
		float delay = 0.5f;

		co_HammerObjHit = IE_HammerObjHit(_lifeObj, _power, delay);
		MJ_StartCoroutine(co_HammerObjHit);
	}

	protected IEnumerator	IE_HammerObjHit(LifeObj _lifeObj, int _power, float _delay)
	{
		yield return new WaitForSeconds(_delay);
		if(gameObject.activeSelf)
		{
			_lifeObj.Damage(_power);

			Manager.Instance.OnCameraShake(EnumList.CAMERASHAKE.middle);

			// Opening the object knocks back zombies that are crowding it.
			if(_lifeObj.isOpen())
				NearZombiePush();
		}
	}

	/// <summary>
	/// One damage roll is shared by every zombie within 1.5 on either side. Enemy NPCs are not
	/// pushed.
	/// </summary>
	private void	NearZombiePush()
	{
		int count = ZombieLNearList.Count;
		int power = Random.Range(HammerPower_Min, HammerPower_Max + 1);

		for(int i=0; i<count; i++)
		{
			if(Mathf.Abs(ZombieLNearList[i].GetDist(UnitPos.x)) < 1.5f)
			{
				ZombieLNearList[i].Damage(UnitPos.x, power, 0.5f);
				ZombieLNearList[i].OnDamageMove(UnitPos.x, 3f);
			}
		}

		count = ZombieRNearList.Count;
		for(int i=0; i<count; i++)
		{
			if(Mathf.Abs(ZombieRNearList[i].GetDist(UnitPos.x)) < 1.5f)
			{
				ZombieRNearList[i].Damage(UnitPos.x, power, 0.5f);
				ZombieRNearList[i].OnDamageMove(UnitPos.x, 3f);
			}
		}
	}

	public void	DamageKill()
	{
		// One point over current HP, plus Def that Damage takes off again, makes sure the kill works.
		Damage(CurrentHp + Def + 1, EnumList.DIR.None);
	}

	public virtual void	Damage(int _damage, EnumList.DIR _targetDir)
	{
		// Hits are ignored once dead and during stage completion.
		if(MainState == EnumList.UNITACTION.death) return;
		if(Manager.Instance.GetMode() == EnumList.MENU.StageComplete) return;

		Sound.Instance.Play(Sound.SOUNDMENU.Damage_Pc);

		// Armor subtracts flat and the result is floored at 5. For example, 30 against Def 10
		// deals 20, and 12 against Def 10 still deals 5.
		int damage = _damage - Def;
		if(damage < 5)
			damage = 5;
		CurrentHp -= damage;

		// A lethal hit goes straight to Death, without the hit fx or HP-bar shake below.
		if(CurrentHp <= 0)
		{
			Death();
			return;
		}

		//Show damage
		ShowDamageFx(_targetDir);

		//Bg image
		Manager.Instance.ShowDamageBg();

		Manager.Instance.OnHpShake();	//hp bar
		Manager.Instance.OnCameraShake(EnumList.CAMERASHAKE.middle);	//camera
		Manager.Instance.Hp_Update(CurrentHp);	//hp value
	}

	public void	Death()
	{
		Sound.Instance.Play(Sound.SOUNDMENU.Death_Pc);

		// HP is forced to 0 so that the UI shows empty even after overkill or a fall.
		CurrentHp = 0;

		Manager.Instance.YouDie();
		Manager.Instance.Hp_Update(CurrentHp);	//hp value
		Manager.Instance.OnHpShake();	//hp bar
		Manager.Instance.OnCameraShake(EnumList.CAMERASHAKE.middle);	//camera

		base.Death();
	}

	protected void	ShowDamageFx(EnumList.DIR _dir)
	{
		// Only Right uses the first fx. Left and None both use the second.
		int i = (_dir == EnumList.DIR.Right) ? 0 : 1;
		PoolManager.Instance.Show_ObjectPool((i == 0) ? "fx_ChrDamage_01" : "fx_ChrDamage_02", Tm.position);
	}

	public void	SetAttackTag(EnumList.NPCTYPE _type)
	{
		TargetTag = _type;
	}

	public string	GetAttackTagString()
	{
		// All matches the first test, so it yields "Enemy". "Human" comes back only for Human.
		if(TargetTag == EnumList.NPCTYPE.Enemy || TargetTag == EnumList.NPCTYPE.All ) return "Enemy";
		if(TargetTag == EnumList.NPCTYPE.Human || TargetTag == EnumList.NPCTYPE.All ) return "Human";

		return "Enemy";
	}

	/// <summary>
	/// For each side it casts from every FrontRayList height up to 5 units, and the first ray that
	/// hits an accepted tag records the signed x distance. A side with no hit keeps 10, so it
	/// counts as out of range.
	/// </summary>
	private bool	GetAttackDir(out EnumList.DIR _dir)
	{
		float[] dist = new float[]{-10f, 10f};
		int[] num = new int[]{-1, 1};

		for(int i=0; i<2; i++)
		{
			for(int j=0; j<FrontRayList.Length; j++)
			{
				Vector3 tempPos = Tm.position + new Vector3(0f, FrontRayList[j], 0f);
				if(Physics.Raycast(tempPos, new Vector3(num[i], 0, 0), out RayHit, 5f))
				{
					if(TargetTag == EnumList.NPCTYPE.Enemy || TargetTag == EnumList.NPCTYPE.All)
						if(RayHit.transform.CompareTag("Enemy"))
						{
							dist[i] = RayHit.point.x - UnitPos.x;
							break;
						}

					if(TargetTag == EnumList.NPCTYPE.Human || TargetTag == EnumList.NPCTYPE.All)
						if(RayHit.transform.CompareTag("Human"))
						{
							dist[i] = RayHit.point.x - UnitPos.x;
							break;
						}
				}
			}
		}

		// The left distance is negated so both sides are compared as positive. Ties go Right. For
		// example, left -2 and right 3 give Left and true. With no hits at all the result is Right
		// and false.
		dist[0] = dist[0] * -1;
		if(dist[0] < dist[1])
		{
			_dir = EnumList.DIR.Left;
			if(dist[0] > 5f)
				return false;
		}
		else
		{
			_dir = EnumList.DIR.Right;
			if(dist[1] > 5f)
				return false;
		}

		return true;
	}

	public void	Attack(int _weaponBtnNum, EnumList.DIR _dir)
	{
		// Guns fire only from movable states, and never while the previous shot's lock (isAttack)
		// is active.
		if(MainState != EnumList.UNITACTION.none &&
			MainState != EnumList.UNITACTION.idle &&
			MainState != EnumList.UNITACTION.run &&
			MainState != EnumList.UNITACTION.walk) return;

		if(!isAttack())
		{
			if(!Bullet_Update(_weaponBtnNum, ShotCount))
			{
				if(Type == EnumList.UNITTYPE.character)
					Manager.Instance.OnBulletShake();
				return;
			}

			if(co_Attack != null)
				OnStopCoroutine(co_Attack);

			EnumList.DIR attackDir = _dir;
			bool	findEnemy = false;

			// DIR.None asks for auto-aim. findEnemy stays false when a direction is given, so
			// OneHit then deals no damage.
			if(_dir == EnumList.DIR.None)
			{
				findEnemy = GetAttackDir(out attackDir);
			}


			// When idle the whole body turns toward the target. While moving the facing is kept
			// and the fx and animation show front or back instead.
			if(MainState == EnumList.UNITACTION.idle)
			{
				SetAttackState(true, 0f);
				ShowAttackFx(EnumList.DIR.Right, GunNum[_weaponBtnNum] + "_idle");
				PlayGunAttackAnimation(EnumList.GUNATTACKTYPE.Idle, GunNum[_weaponBtnNum]);

				Tm.rotation = Info.GetRotationDir(attackDir);
			}
			else
			{
				EnumList.DIR findDir = attackDir;
				// With manual control facing Left, a found target direction is swapped so that it
				// stays relative to facing. Facing Left with the enemy on the Left gives Right,
				// which plays the Front animation.
				if(!Info.AutoMove && Dir == EnumList.DIR.Left && findEnemy)
					findDir = attackDir == EnumList.DIR.Left ? EnumList.DIR.Right : EnumList.DIR.Left;

				SetAttackState(true, 1f);
				ShowAttackFx(findDir, GunNum[_weaponBtnNum].ToString());

				if(findDir == EnumList.DIR.Right)
				{
					PlayGunAttackAnimation(EnumList.GUNATTACKTYPE.Front, GunNum[_weaponBtnNum]);
				}
				else
				{
					PlayGunAttackAnimation(EnumList.GUNATTACKTYPE.Back, GunNum[_weaponBtnNum]);
				}
			}

			// The sound is chosen by offsetting Gun_0 by the gun number.
			Sound.Instance.Play(Sound.SOUNDMENU.Gun_0 + GunNum[_weaponBtnNum]);
			// Guns 0 and 2 hit one target. Guns 1, 3, 4 and 6 hit as many as MultiHit counts. Gun
			// 5 fires a launcher shell. Any other number still spends bullets and starts the
			// delay.
			switch(GunNum[_weaponBtnNum])
			{
			case 0:
				OneHit(findEnemy, 1, attackDir, _weaponBtnNum, GunNum[_weaponBtnNum]);
				break;
			case 1:
				MultiHit(findEnemy, attackDir, _weaponBtnNum, GunNum[_weaponBtnNum]);
				break;
			case 2:
				OneHit(findEnemy, 1, attackDir, _weaponBtnNum, GunNum[_weaponBtnNum]);
				break;
			case 3:
				MultiHit(findEnemy, attackDir, _weaponBtnNum, GunNum[_weaponBtnNum]);
				break;
			case 4:
				MultiHit(findEnemy, attackDir, _weaponBtnNum, GunNum[_weaponBtnNum]);
				break;
			case 5:
				ShowLauncher(attackDir, _weaponBtnNum);
				break;
			case 6:
				MultiHit(findEnemy, attackDir, _weaponBtnNum, GunNum[_weaponBtnNum]);
				break;
			}

			// Move reads this to re-equip the last gun fired when running.
			SelectGunBtnNum = _weaponBtnNum;
			co_Attack = IE_AttackState(false, 0f, GunDelay[_weaponBtnNum]);
			MJ_StartCoroutine(co_Attack);
		}
	}

	private void	PlayGunAttackAnimation(EnumList.GUNATTACKTYPE _type, int _gunNum)
	{
		// Guns 0, 1, 4, 5 and 6 use the attack02 family, and guns 2 and 3 use attack01. Both
		// families share attackback01 for back shots.
		switch(_gunNum)
		{
		case 0:
		case 1:
		case 4:
		case 5:
		case 6:
			if(_type == EnumList.GUNATTACKTYPE.Idle)
				sc_UnitAnimation.Play(EnumList.ANIMATIONLIST.idle_attack02, 0, 0f);
			else if(_type == EnumList.GUNATTACKTYPE.Front)
				sc_UnitAnimation.PlayAttack("attack02");
			else if(_type == EnumList.GUNATTACKTYPE.Back)
			 	sc_UnitAnimation.PlayAttack("attackback01");
			break;
			
		case 2:
		case 3:
			if(_type == EnumList.GUNATTACKTYPE.Idle)
				sc_UnitAnimation.Play(EnumList.ANIMATIONLIST.idle_attack01, 0, 0f);
			else if(_type == EnumList.GUNATTACKTYPE.Front)
				sc_UnitAnimation.PlayAttack("attack01");
			else if(_type == EnumList.GUNATTACKTYPE.Back)
				sc_UnitAnimation.PlayAttack("attackback01");
			break;
		}
	}

	private void	ShowLauncher(EnumList.DIR _attackDir, int _weaponBtnNum)
	{
		// The cast fx is placed at RayHit.point, the point stored by the most recent raycast in
		// this unit.
		GameObject item = PoolManager.Instance.Show_ObjectPool_Go("fx_weapon5_cast", RayHit.point);
		item.SetActive(true);
		item.transform.localScale = Vector3.one;
		item.transform.localRotation = Info.GetRotationDir(Dir);

		GameObject item1 = PoolManager.Instance.Show_ObjectPool_Go("Item_Boom_1", tm_AimPoint.position);
		// The shell flies in the attack direction, using this button's damage range and the
		// position of front ray 4 on the facing side.
		item1.GetComponent<Item_Boom>().ShowBoom(_attackDir, Power_Min[_weaponBtnNum], Power_Max[_weaponBtnNum], GetFrontRayPos(Dir, 4), true);
	}

	public void	ShowAttackFx(EnumList.DIR _dir, string _gunNum)
	{
		// Right gives a name like "ShowFx_attack_w3_idle" for gun 3 when idle. Any other direction
		// inserts "_b", as in "ShowFx_attack_w_b3".
		string fxPath =
			"Prefab/ShowFx/ShowFx_attack_w" +
			(_dir == EnumList.DIR.Right ? _gunNum : "_b" + _gunNum);
		// Loaded from Resources and instantiated on each shot, not pooled. It is parented to the
		// unit so it follows the unit.
		GameObject pre = Instantiate(Resources.Load(fxPath), Tm.position, Quaternion.identity) as GameObject;
		pre.SetActive(true);
		pre.transform.parent = Tm;
		pre.transform.localPosition = Vector3.zero;
		pre.transform.localRotation = Info.GetRotationDir(_dir);
		pre.transform.localScale = Vector3.one;
	}

	//sc_Status - speed
	//Run Distance
	public float	Move(EnumList.DIR _dir)
	{
		// While climbing, input only plays the climb animation (01 toward the wall, 02 away from
		// it) and moves nothing, so the return value is 0.
		if(isClimb())
		{
			if(MainState == EnumList.UNITACTION.climb_ing)
			{
				if(Dir == _dir)
					sc_UnitAnimation.Play(EnumList.ANIMATIONLIST.climb_ing01, 0, 0.1f);
				else
					sc_UnitAnimation.Play(EnumList.ANIMATIONLIST.climb_ing02, 0, 0.1f);
			}
			return 0f;
		}
		else
		{
			if(MainState == EnumList.UNITACTION.down) return 0f;
			if(MainState == EnumList.UNITACTION.stop) return 0f;
			if(MainState == EnumList.UNITACTION.death) return 0f;
		}

		// Returns the distance speed used this frame: the run speed, the pushed object's speed, or
		// 0 when blocked.
		float speed = MoveSpeed_Run;

		SetDir(_dir);
		EnumList.UNITACTION result = Front_Check(_dir);
		if(result == EnumList.UNITACTION.run)
		{
			// Running re-equips the last gun fired unless the hammer cooldown is still active.
			if(!bHammer)
			{
				if(SelectGunBtnNum == 0)
					Manager.Instance.SetWeaponEquip(EnumList.EQUIPWEAPON.Gun_0);
				else
					Manager.Instance.SetWeaponEquip(EnumList.EQUIPWEAPON.Gun_1);
			}

			MainStateChange(EnumList.UNITACTION.run, EnumList.ANIMATIONLIST.baseAni);
			Move(_dir, speed);	
		}
		else if(result == EnumList.UNITACTION.push)
		{
			MainStateChange(EnumList.UNITACTION.push, EnumList.ANIMATIONLIST.baseAni);
			speed = Push();
			Move(_dir, speed);
		}
		else
		{
			if(MainState == EnumList.UNITACTION.run)
				MoveStop();
			return 0f;
		}
		return speed;
	}

	private void	TwoHit(bool _findEnemy, EnumList.DIR _dir, int _weaponBtnNum, int _gunNum)
	{
		// Fires OneHit twice, at 0 s and 0.1 s.
		for(int i=0; i<2; i++)
			MJ_StartCoroutine(IE_TwoHit(_findEnemy, _dir, _weaponBtnNum, _gunNum, i * 0.1f));
	}

	protected IEnumerator	IE_TwoHit(bool _findEnemy, EnumList.DIR _dir, int _weaponBtnNum, int _gunNum, float _delay)
	{
		yield return new WaitForSeconds(_delay);
		if(gameObject.activeSelf)
			OneHit(_findEnemy, 1, _dir, _weaponBtnNum, _gunNum);

	}

	/// <summary>
	/// Targets are taken from the sorted lists nearest first. Out-of-range entries return null and
	/// are skipped, but they still use up a pass. Knockback applies for guns 1, 2 and 5 on zombies,
	/// and for guns 2 and 5 on NPCs.
	/// </summary>
	public void OneHit(bool _findEnemy, int _attackCount, EnumList.DIR _dir, int _weaponBtnNum, int _gunNum)
	{
		int	ray		= Info.GetRaydirInt(_dir);
		
		Vector3	aimPos = Tm.position;
		aimPos.y = tm_AimPoint.position.y;

		// Reach comes from Stat per gun and direction. It is compared with each target's distance
		// in GetNearZombie and GetNearNpcEnemy.
		float dist = Stat.GetGunDist(_gunNum, _dir);//default is(4.5f)
		bool	bFxShow = true;

		//1. attack enemy
		if(_findEnemy)
		{
			//enemy count
			int count = _dir == EnumList.DIR.Left ? ZombieLNearList.Count : ZombieRNearList.Count;
			if(_attackCount < count)
				count = _attackCount;	//짤립

			for(int i=0; i<count; i++)
			{
				int power = Random.Range(Power_Min[_weaponBtnNum], Power_Max[_weaponBtnNum] + 1);

				UnitZombie uZombie = GetNearZombie(_dir, dist, i);

				if(uZombie != null)
				{
					uZombie.SetDir(ray == 1 ? EnumList.DIR.Left : EnumList.DIR.Right);

					uZombie.Damage(UnitPos.x, power, GunStun[_weaponBtnNum]);
					switch(_gunNum)
					{
					case 1:
					case 2:
						uZombie.OnDamageMove(UnitPos.x, 1f);
						break;
					case 4:	//화염 스프레터 넉백없는대신 화상
						bFxShow = false;
						// The flamethrower case burns zombies for 30% of the roll. For example, a
						// roll of 20 burns for 6. NPCs burn for the full roll.
						uZombie.OnFireDamage((int)(power * 0.3f), 0.5f);
						break;
					case 5: //tripple attack
						bFxShow = false;
						uZombie.OnDamageMove(UnitPos.x, 1f);
						break;
					case 6://리볼버 - 스턴시간 2배
						bFxShow = false;
						break;
					}
				}
			}

			count = _dir == EnumList.DIR.Left ? NpcEnemyLNearList.Count : NpcEnemyRNearList.Count;
			if(_attackCount < count)
				count = _attackCount;	//짤립
			// This loop runs _attackCount times, not the clamped count; GetNearNpcEnemy returns
			// null past the list end, so extra passes do nothing.
			for(int i=0; i<_attackCount; i++)
			{
				int power = Random.Range(Power_Min[_weaponBtnNum], Power_Max[_weaponBtnNum] + 1);

				UnitNpc npc = GetNearNpcEnemy(_dir, dist, i);

				if(npc != null)
				{
					npc.SetDir(ray == 1 ? EnumList.DIR.Left : EnumList.DIR.Right);
					npc.Damage(power, npc.Dir);
					switch(_gunNum)
					{
					case 2:
						npc.OnDamageMove(UnitPos.x, 1f);
						break;
					case 4:	//화염 스프레터 넉백없는대신 화상
						bFxShow = false;
						npc.OnFireDamage(power, 0.5f);
						break;
					case 5: //tripple attack
						bFxShow = false;
						npc.OnDamageMove(UnitPos.x, 1f);
						break;
					case 6://리볼버 - 스턴시간 2배
						bFxShow = false;
						break;
					}
				}
			}
		}

		// With no target found, the impact ray follows the current facing instead of the requested
		// direction.
		if(!_findEnemy) ray = Info.GetRaydirInt(Dir);
		// The impact fx appears only when something lies within 2.5 units at aim height.
		if(Physics.Raycast(aimPos, new Vector3(ray, 0, 0), out RayHit, 2.5f))
		{
			//Direction fx setting
			GameObject tempObj = PoolManager.Instance.Show_ObjectPool_Go(ShowFx_attack_w[_gunNum], RayHit.point);
			tempObj.SetActive(true);
			tempObj.transform.localScale = Vector3.one;
			tempObj.transform.localRotation = Info.GetRotationDir(Dir);
		}
	}

	//atkDist is set default or (4.5f) set
	private void	MultiHit(bool _findEnemy, EnumList.DIR _dir, int _weaponBtnNum, int _gunNum)
	{
		// MultiHit passes the larger of the zombie and enemy NPC counts on that side, so every
		// zombie and NPC within gun range on that side is hit once.
		int count = Mathf.Max(GetNearZombieCount(_dir), GetNearNpcEnemyCount(_dir));
		OneHit(_findEnemy, count, _dir, _weaponBtnNum, _gunNum);
	}

	/// <summary>
	/// Casts up to five rays of length Size.x, from bottom to top, skipping any above the ceiling.
	/// CLIMB hits are collected. A non-climb hit on the bottom ray is ignored. A higher non-push
	/// hit stops the move, and ray 1 on a push object returns push. For example, two bottom CLIMB
	/// hits with a plain wall at ray 2 still step up, because ray 0 was a climb hit.
	/// </summary>
	private EnumList.UNITACTION Front_Check(EnumList.DIR _dir)
	{
		if(MainState == EnumList.UNITACTION.idle ||
			MainState == EnumList.UNITACTION.run ||
			MainState == EnumList.UNITACTION.jump ||
			MainState == EnumList.UNITACTION.fall ||
			isClimb())
		{
			int isClimbCount = 0;
			float	isClimbX = 0f;

			bool[]	isClimbList = new bool[5];

			float ceilingY = GetCeilingPos();

			for(int i=0; i<5; i++)
			{
				Vector3 tempPos = GetFrontRayPos(_dir, i);

				if(ceilingY <= tempPos.y)
					continue;

				if(Physics.Raycast(tempPos, new Vector3(Info.GetRaydirInt(_dir, false), 0, 0), out RayHit, Size.x, Info.CollType_Bg))
				{
					if(RayHit.transform.CompareTag("CLIMB"))
					{
						++isClimbCount;
						isClimbX = RayHit.point.x;
						isClimbList[i] = true;
					}
					else
					{
						if(isClimbList[0]) continue;

						// While falling, any wall stops horizontal motion, unless the bottom ray
						// already found a climb surface.
						if(MainState == EnumList.UNITACTION.fall)
							return EnumList.UNITACTION.stop;

						if(i != 0)
						{
							if(!RayHit.transform.CompareTag("BG_COLL_PUSH"))
								return EnumList.UNITACTION.stop;

							if(i == 1)
							{
								if(MainState == EnumList.UNITACTION.idle || MainState == EnumList.UNITACTION.run)
								{
									if(RayHit.transform.CompareTag("BG_COLL_PUSH"))
									{
										sc_PushObj = RayHit.transform.GetComponent<PushObj>();
										return EnumList.UNITACTION.push;
									}
								}
							}
						}
					}
				}
			}

			// Any climb hit hands over to SetClimbState. The floor number is recomputed because
			// the player may now be on a new level.
			if(isClimbCount > 0)
			{
				SetClimbState(isClimbList, isClimbCount, isClimbX);
				FloorNum = Info.GetFloorNum(UnitPos.y);
				return EnumList.UNITACTION.stop;
			}

			return EnumList.UNITACTION.run;
		}
		else if(MainState == EnumList.UNITACTION.push)
		{
			Vector3 tempPos = GetFrontRayPos(_dir, 1);
			if(Physics.Raycast(tempPos, new Vector3(Info.GetRaydirInt(_dir, false), 0, 0), out RayHit, Size.x, Info.CollType_Bg))
			{
				if(RayHit.transform.CompareTag("BG_COLL_PUSH"))
				{
					return EnumList.UNITACTION.push;
				}
				else
				{
					return base.Front_Check(_dir);
				}
			}
			else
			{
				return base.Front_Check(_dir);
			}
		}
		else
		{
			return base.Front_Check(_dir);
		}
	}

	private void AimPoint_Init()
	{
		if(tm_AimPoint == null)
		{
			tm_AimPoint =  Info.GetFindTm("Bip001 L Finger0", Tm);
		}
	}

	private float Push()
	{
		// Returns 0, which stops the move, unless the unit is pushing and has a PushObj recorded
		// by Front_Check.
		if(MainState != EnumList.UNITACTION.push) return 0f;
		if(sc_PushObj == null) return 0f;

		return sc_PushObj.MoveCheck(Dir);
	}

	public void	OnJump(EnumList.DIR _dir)
	{
		float ceilingPos = GetCeilingPos();
		// A jump is refused when the head height (FrontRayList[3]) is already at or above the
		// ceiling.
		if(Tm.position.y + FrontRayList[3] >= ceilingPos)
			return;

		Sound.Instance.Play(Sound.SOUNDMENU.Jump);

		if(isClimb()) //if climb dir is climb dir
		{
			if(MainState == EnumList.UNITACTION.climb_ing || MainState == EnumList.UNITACTION.dangle)
			{
				// Jumping away from the wall lets go, with a 0.1 nudge so that the next
				// Front_Check doesn't grab it again. Jumping toward it climbs up or over the edge.
				if(_dir != Dir)
				{
					UnitPos.x += Info.GetRaydirInt(_dir) * 0.1f;
					PositionUpdate();

					SetDir(_dir);
					MainStateChange(EnumList.UNITACTION.jump, EnumList.ANIMATIONLIST.baseAni);
					JumpTime = 0f;
				}
				else
				{
					float climbY = 0f;
					EnumList.UNITACTION result = ClimbUp_Check(out climbY);

					if(result == EnumList.UNITACTION.climb_up)
						OnClimbUp(climbY);
					else if(result == EnumList.UNITACTION.climb_end)
						OnClimbEnd(climbY, 2f, 0.1f);
				}
			}
		}
		else
		{
			if(MainState == EnumList.UNITACTION.jump || MainState == EnumList.UNITACTION.fall)
				return;

			// Clears the attack layer so that a shot animation doesn't overlay the jump.
			if(bAttack)
				SetLayerWeight(0f);
			
			MainStateChange(EnumList.UNITACTION.jump, EnumList.ANIMATIONLIST.baseAni);
			JumpTime = 0f;
		}
	}

	public void	run_Jump()
	{
		if(MainState != EnumList.UNITACTION.jump) return;

		// After the first 0.2 s, the jump ends as soon as the curve height reaches 0.
		if(JumpTime > 0.2f && JumpHeight <= 0f)
		{
			MainStateChange(EnumList.UNITACTION.idle, EnumList.ANIMATIONLIST.baseAni);
			return;
		}

		JumpTime += Time.deltaTime;

		// Hitting a ceiling turns the jump into a fall.
		if(Up_Check() != EnumList.UNITACTION.stop)
		{
			JumpHeight = JumpCurve.Evaluate(JumpTime);
		}
		else
		{
			MainStateChange(EnumList.UNITACTION.fall, EnumList.ANIMATIONLIST.baseAni);
		}
	}

	/// <summary>
	/// Probes 0.5 units toward the facing side, starting 0.3 behind centre, at ClimbUpHeight plus
	/// FrontRayList[2], or higher while dangling. The probes are clamped to the ceiling. A returned
	/// y of -1 means a plain ClimbUpHeight step. Otherwise y is the top to climb to. climb_end
	/// means the top is within reach.
	/// </summary>
	private EnumList.UNITACTION ClimbUp_Check(out float _y)
	{
		if(MainState == EnumList.UNITACTION.jump ||
		   MainState == EnumList.UNITACTION.fall ||
		   isClimb())
		{
			bool isStop = false;

			int x = 1;
			float	extent = 0.5f;
			if(Dir == EnumList.DIR.Left)
				x = -1;

			float rayHeight = ClimbUpHeight;
			if(MainState == EnumList.UNITACTION.dangle)
				rayHeight += FrontRayList[3];

			float ceilingPos = GetCeilingPos();

			float rayPosX = Dir == EnumList.DIR.Left ? 0.3f : -0.3f;
			Vector3 tempPos = Tm.position + new Vector3(rayPosX, rayHeight + FrontRayList[2], 0f);
			if(tempPos.y >= ceilingPos)
			{
				isStop = true;
				tempPos.y = ceilingPos;
			}

			if(Physics.Raycast(tempPos, new Vector3(x, 0f, 0f), out RayHit, extent, Info.CollType_Bg))
			{
				// At the ceiling the climb target is the ceiling itself.
				if(isStop)
				{
					_y = ceilingPos;
					return EnumList.UNITACTION.climb_up;
				}

				_y = -1;

				tempPos = Tm.position + new Vector3(rayPosX, rayHeight + FrontRayList[3], 0f);
				if(tempPos.y >= ceilingPos)
				{
					tempPos.y = ceilingPos;
				}
				// A wall still present at head height means a plain step. Otherwise the ledge top
				// is measured at that height.
				if(Physics.Raycast(tempPos, new Vector3(x, 0f, 0f), out RayHit, extent, Info.CollType_Bg))
				{
					return EnumList.UNITACTION.climb_up;
				}
				else
				{
					_y = GetClimbEndY(EnumList.AXISTYPE.World, tempPos.y);
					return EnumList.UNITACTION.climb_up;
				}

			}
			else
			{
				// The wall has ended at the first probe. A lower probe still touching the wall
				// climbs up to the measured top, and no wall there means finish onto the ledge.
				_y = GetClimbEndY(EnumList.AXISTYPE.World, tempPos.y);

				tempPos = Tm.position + new Vector3(rayPosX, rayHeight + FrontRayList[1], 0f);
				if(Physics.Raycast(tempPos, new Vector3(x, 0f, 0f), out RayHit, extent, Info.CollType_Bg))
				{
					return EnumList.UNITACTION.climb_up;
				}
				else
				{
					return EnumList.UNITACTION.climb_end;
				}
			}
		}

		// When the unit is not jumping, falling or climbing, it returns a plain step. The caller
		// only uses this while climbing.
		_y = -1;
		return EnumList.UNITACTION.climb_up;
	}

	private EnumList.UNITACTION	SetClimbState(bool[] _check, int _checkCount, float _collX)
	{
		EnumList.UNITACTION result = EnumList.UNITACTION.none;

		//only the bottom ray: step up onto the ledge
		if(_check[0] && _checkCount == 1)
		{
			result = EnumList.UNITACTION.climb_end;
		}
		//the bottom two rays: step up onto the ledge
		else if(_check[0] && _check[1] && _checkCount == 2)
		{
			result = EnumList.UNITACTION.climb_end;
		}
		//the bottom three rays or more: climb the wall
		else if(_check[0] && _check[1] && _check[2] && _checkCount >= 3)
		{
			result = EnumList.UNITACTION.climb_ing;
		}
		//otherwise hang from the wall
		else
		{
			result = EnumList.UNITACTION.dangle;
		}

		switch(result)
		{
		case EnumList.UNITACTION.climb_end:
			// climb_end snaps to the wall, then starts the climb over to a ledge measured at local
			// head height.
			MainStateChange(EnumList.UNITACTION.climb_ing, EnumList.ANIMATIONLIST.None);
			PosX_Attach(_collX);
			OnClimbEnd(GetClimbEndY(EnumList.AXISTYPE.Local, FrontRayList[3]), 2f, 0.1f);
			break;
		case EnumList.UNITACTION.climb_ing:
			UnitPos.y = Tm.position.y;
			JumpHeight = 0f;
			PosX_Attach(_collX);
			MainStateChange(EnumList.UNITACTION.climb_ing, EnumList.ANIMATIONLIST.baseAni);
			break;
		case EnumList.UNITACTION.dangle:
			JumpHeight = 0f;
			for(int i=0; i<_check.Length; i++)
			{
				if(_check[i])
				{
					// Dangling lowers UnitPos.y so that the lowest ray that touched the wall sits
					// at the height of ray 4. For example, a first hit on ray 3 lowers y by
					// FrontRayList[4] - FrontRayList[3].
					UnitPos.y = Tm.position.y - (FrontRayList[4] - FrontRayList[i]);
					break;
				}
			}
			PosX_Attach(_collX);
			MainStateChange(EnumList.UNITACTION.dangle, EnumList.ANIMATIONLIST.baseAni);
			break;
		}

		return result;
	}

	public void run_ClimbUp()
	{
		if(MainState != EnumList.UNITACTION.climb_up) return;

		// Time advances at double rate, so a climb step lerps over 0.5 s. Mathf.Lerp clamps the
		// position once ClimbTime passes 1.
		ClimbTime += Time.deltaTime * 2f;

		UnitPos.y = Mathf.Lerp(ClimbUp_StartY, ClimbUp_EndY, ClimbTime);

		if(ClimbTime >= 1f)
		{
			// At the end of the step, Front_Check picks the next state: climbing on, dangling, or
			// running.
			Front_Check(Dir);
		}
	}
	
	public void OnClimbUp(float _y)
	{
		ClimbTime = 0f;
		JumpHeight = 0f;
		UnitPos.y = Tm.position.y;
		ClimbUp_StartY = UnitPos.y;

		// -1 climbs one ClimbUpHeight step. For example, from y 2.0 it goes to 2.5. Otherwise it
		// stops FrontRayList[2] below the measured top.
		ClimbUp_EndY = _y == -1 ? UnitPos.y + ClimbUpHeight : _y - FrontRayList[2];
		MainStateChange(EnumList.UNITACTION.climb_up, EnumList.ANIMATIONLIST.baseAni);
	}

	private void OnClimbEnd(float _y, float _timeSpeed, float _moveX)
	{
		// Ignored unless the unit is on a wall. The climb starts FrontRayList[2] below the target
		// y.
		if(MainState != EnumList.UNITACTION.climb_ing && MainState != EnumList.UNITACTION.dangle) return;
		
		OnClimbEnd(_y - FrontRayList[2], _y, _timeSpeed, _moveX);
	}

	private EnumList.UNITACTION	Up_Check()
	{
		// Uses the two upward rays from tm_Ray. A hit below the top of the unit (Tm.y + Size.y)
		// blocks the jump.
		for(int i=0; i<2; i++)
		{
			if(Physics.Raycast(tm_Ray[i].transform.position, new Vector3(0f, 1f, 0f), out RayHit, 10f, Info.CollType_Bg))
			{
				if(RayHit.point.y < Tm.position.y + Size.y)
					return EnumList.UNITACTION.stop;
			}
		}

		return EnumList.UNITACTION.run;
	}

	public void OnDown()
	{
		MainStateChange(EnumList.UNITACTION.down, EnumList.ANIMATIONLIST.baseAni);
		// Shifts 0.1 away from the facing side as the down state starts.
		PosX_Attach(Tm.position.x + (Dir == EnumList.DIR.Right ? -0.1f : 0.1f));
	}

	/// <summary>
	/// Only active zombies on the same FloorNum are kept. A negative GetDist puts a zombie in the
	/// left list, and zero or positive puts it in the right list.
	/// </summary>
	public void run_Zombie_PlayerPosCheck()
	{
		ZombieLNearList.Clear();
		ZombieRNearList.Clear();

		for(int i=0; i<Manager.Instance.GetZombieCount(); i++)
		{
			if(Manager.Instance.ZombieList[i].gameObject.activeSelf)
			{
				float playerDist = Manager.Instance.ZombieList[i].GetDist(UnitPos.x);

				if(Manager.Instance.ZombieList[i].FloorNum == FloorNum)
				{
					SetZombieNearList(i, playerDist);
				}
			}
		}

		ZombieNearSort();
	}

	private void	SetZombieNearList(int _zombieNum, float _dist)
	{
		if(_dist < 0f)
		{
			ZombieLNearList.Add(Manager.Instance.ZombieList[_zombieNum]);
		}
		else
		{
			ZombieRNearList.Add(Manager.Instance.ZombieList[_zombieNum]);
		}
	}

	/// <summary>
	/// Each entry's slot is the number of other entries that rank ahead of it, an O(n²) rank sort.
	/// The scratch list is pre-filled so that every slot index exists. For example, right distances
	/// 3, 1, 2 get ranks 2, 0, 1, giving the order 1, 2, 3.
	/// </summary>
	private void	ZombieNearSort()
	{
		if(ZombieLNearList.Count > 0)
		{
			//subject sorting
			ZombieNearCheckList.Clear();
			for(int i=0; i<ZombieLNearList.Count; i++)
				ZombieNearCheckList.Add(ZombieLNearList[i]);

			for(int i=0; i<ZombieLNearList.Count; i++)
			{
				float standDist = ZombieLNearList[i].GetDist(UnitPos.x);
				int num = 0;

				for(int j=0; j<ZombieLNearList.Count; j++)
				{
					if(i == j) continue;

					float subjectDist = ZombieLNearList[j].GetDist(UnitPos.x);
					if(standDist < subjectDist || (standDist == subjectDist && j < i))
						num++;
				}

				// Counting sort by rank: num is how many other left-side zombies are nearer (a larger
				// GetDist is nearer), so index 0 ends up nearest. Two zombies at the same distance
				// keep their list order, so every rank is used once.
				ZombieNearCheckList[num] = ZombieLNearList[i];
			}

			for(int i=0; i<ZombieLNearList.Count; i++)
				ZombieLNearList[i] = ZombieNearCheckList[i];
		}

		// On the right, a smaller GetDist ranks ahead, so index 0 ends up nearest.
		if(ZombieRNearList.Count > 0)
		{
			//subject sorting
			ZombieNearCheckList.Clear();
			for(int i=0; i<ZombieRNearList.Count; i++)
				ZombieNearCheckList.Add(ZombieRNearList[i]);

			for(int i=0; i<ZombieRNearList.Count; i++)
			{
				float standDist = ZombieRNearList[i].GetDist(UnitPos.x);
				int num = 0;

				for(int j=0; j<ZombieRNearList.Count; j++)
				{
					if(i == j) continue;

					float subjectDist = ZombieRNearList[j].GetDist(UnitPos.x);
					if(standDist > subjectDist || (standDist == subjectDist && j < i))
						num++;
				}

				// Right side ranks by how many others are closer, so index 0 is the nearest; ties
				// keep their list order the same way as the left list.
				ZombieNearCheckList[num] = ZombieRNearList[i];
			}

			for(int i=0; i<ZombieRNearList.Count; i++)
				ZombieRNearList[i] = ZombieNearCheckList[i];
		}
	}

	private int	GetNearZombieCount(EnumList.DIR _dir)
	{
		return _dir == EnumList.DIR.Left ? ZombieLNearList.Count : ZombieRNearList.Count;
	}

	/// <summary>
	/// Returns null past the list end, for a null entry, or when the entry is beyond _dist. Left
	/// distances are negated first. For example, GetDist -3 with reach 4.5 is returned.
	/// </summary>
	public UnitZombie	GetNearZombie(EnumList.DIR _dir, float _dist, int _num)
	{
		if(_dir == EnumList.DIR.Left)
		{
			if(_num >= ZombieLNearList.Count) return null;

			if(ZombieLNearList[_num] == null)
			{
				Debug.Log("ZombieLNearList Null");
				return null;
			}

			if(ZombieLNearList[_num].GetDist(UnitPos.x) * -1f < _dist)
				return ZombieLNearList[_num];
		}
		else
		{
			if(_num >= ZombieRNearList.Count) return null;

			if(ZombieRNearList[_num] == null)
			{
				Debug.Log("ZombieRNearList Null");
				return null;
			}

			if(ZombieRNearList[_num].GetDist(UnitPos.x) < _dist)
				return ZombieRNearList[_num];				
		}

		return null;
	}

	public void run_NpcEnemy_PlayerPosCheck()
	{
		// Only the character type tracks enemy NPCs. For other types these lists stay as they
		// were.
		if(Type != EnumList.UNITTYPE.character) return;

		NpcEnemyLNearList.Clear();
		NpcEnemyRNearList.Clear();

		for(int i=0; i<Manager.Instance.GetNpcCount(EnumList.NPCTYPE.Enemy); i++)
		{
			if(Manager.Instance.GetNpc(EnumList.NPCTYPE.Enemy, i).gameObject.activeSelf)
			{
				float playerDist = Manager.Instance.GetNpc(EnumList.NPCTYPE.Enemy, i).GetDist(UnitPos.x);

				if(Manager.Instance.GetNpc(EnumList.NPCTYPE.Enemy, i).FloorNum == FloorNum)
				{
					SetNpcEnemyNearList(i, playerDist);
				}
			}
		}

		NpcEnemyNearSort();
	}

	private void	SetNpcEnemyNearList(int _npcNum, float _dist)
	{
		if(_dist < 0f)
		{
			NpcEnemyLNearList.Add(Manager.Instance.GetNpc(EnumList.NPCTYPE.Enemy, _npcNum));
		}
		else
		{
			NpcEnemyRNearList.Add(Manager.Instance.GetNpc(EnumList.NPCTYPE.Enemy, _npcNum));
		}
	}

	/// <summary>
	/// Uses the same rank sort as ZombieNearSort, with this class's scratch list.
	/// </summary>
	private void	NpcEnemyNearSort()
	{
		if(NpcEnemyLNearList.Count > 0)
		{
			//subject sorting
			NpcEnemyNearCheckList.Clear();
			for(int i=0; i<NpcEnemyLNearList.Count; i++)
				NpcEnemyNearCheckList.Add(NpcEnemyLNearList[i]);

			for(int i=0; i<NpcEnemyLNearList.Count; i++)
			{
				float standDist = NpcEnemyLNearList[i].GetDist(UnitPos.x);
				int num = 0;

				for(int j=0; j<NpcEnemyLNearList.Count; j++)
				{
					if(i == j) continue;

					float subjectDist = NpcEnemyLNearList[j].GetDist(UnitPos.x);
					if(standDist < subjectDist || (standDist == subjectDist && j < i))
						num++;
				}

				// Same ranking as the zombie left list: an NPC's slot is the count of other left
				// NPCs with a larger (nearer) GetDist, and equal distances keep their list order.
				NpcEnemyNearCheckList[num] = NpcEnemyLNearList[i];
			}

			for(int i=0; i<NpcEnemyLNearList.Count; i++)
				NpcEnemyLNearList[i] = NpcEnemyNearCheckList[i];
		}

		if(NpcEnemyRNearList.Count > 0)
		{
			//subject sorting
			NpcEnemyNearCheckList.Clear();
			for(int i=0; i<NpcEnemyRNearList.Count; i++)
				NpcEnemyNearCheckList.Add(NpcEnemyRNearList[i]);

			for(int i=0; i<NpcEnemyRNearList.Count; i++)
			{
				float standDist = NpcEnemyRNearList[i].GetDist(UnitPos.x);
				int num = 0;

				for(int j=0; j<NpcEnemyRNearList.Count; j++)
				{
					if(i == j) continue;

					float subjectDist = NpcEnemyRNearList[j].GetDist(UnitPos.x);
					// Right-side NPCs rank by smaller GetDist, matching the zombie right list.
					if(standDist > subjectDist || (standDist == subjectDist && j < i))
						num++;
				}

				NpcEnemyNearCheckList[num] = NpcEnemyRNearList[i];
			}

			for(int i=0; i<NpcEnemyRNearList.Count; i++)
				NpcEnemyRNearList[i] = NpcEnemyNearCheckList[i];
		}
	}

	/// <summary>
	/// Mirrors GetNearZombie for enemy NPCs, with the same null cases and the same sign handling on
	/// the left.
	/// </summary>
	public UnitNpc	GetNearNpcEnemy(EnumList.DIR _dir, float _dist, int _num)
	{
		if(_dir == EnumList.DIR.Left)
		{
			if(_num >= NpcEnemyLNearList.Count) return null;

			if(NpcEnemyLNearList[_num] == null)
			{
				Debug.Log("NpcEnemyLNearList Null");
				return null;
			}

			if(NpcEnemyLNearList[_num].GetDist(UnitPos.x) * -1f < _dist)
				return NpcEnemyLNearList[_num];
		}
		else
		{
			if(_num >= NpcEnemyRNearList.Count) return null;

			if(NpcEnemyRNearList[_num] == null)
			{
				Debug.Log("NpcEnemyRNearList Null");
				return null;
			}

			if(NpcEnemyRNearList[_num].GetDist(UnitPos.x) < _dist)
				return NpcEnemyRNearList[_num];
		}

		return null;
	}

	public int	GetNearNpcEnemyCount(EnumList.DIR _dir)
	{
		if(_dir == EnumList.DIR.Left)
			return NpcEnemyLNearList.Count;
		else
			return NpcEnemyRNearList.Count;
	}

	private void	run_AutoHeal()
	{
		// Runs only with AutoHeal armor. For example, with a 3 s limit in Info it heals AutoHeal
		// HP about every 3 s.
		if(ArmorType != EnumList.ARMORTYPE.AutoHeal) return;

		AutoHealTime += Time.deltaTime;
		if(AutoHealTime > Info.AutoHealTime)
		{
			AutoHealTime = 0f;

			Heal(AutoHeal);
		}
	}

	private void	run_AutoGunReload()
	{
		// Runs only with AutoReload armor. Each tick sends one reload icon per gun, and the icon's
		// callback applies AutoGunReloadValue.
		if(ArmorType != EnumList.ARMORTYPE.AutoReload) return;

		AutoGunReloadTime += Time.deltaTime;
		if(AutoGunReloadTime > Info.ArmorGunLoadTime)
		{
			AutoGunReloadTime = 0f;

			EventGunReloadValue = AutoGunReloadValue;

			Manager.Instance.ShowIconBullet(Tm_StunPos.position, 0, Event_GunReload_0);
			Manager.Instance.ShowIconBullet(Tm_StunPos.position, 1, Event_GunReload_1);
		}
	}

	/// <summary>
	/// Reloads the truncated share of capacity, at least 1, capped at capacity. For example,
	/// capacity 30 at 0.1 gives 3, and capacity 8 at 0.1 gives 0, which is raised to 1.
	/// </summary>
	private void	Event_GunReload_0()
	{
		int reloadCount = (int)(BulletCount[0] * EventGunReloadValue);
		if(reloadCount < 1)
			reloadCount = 1;

		CurrentBulletCount[0] += reloadCount;

		if(CurrentBulletCount[0] > BulletCount[0])
			CurrentBulletCount[0] = BulletCount[0];

		Manager.Instance.Bullet_Update(0, CurrentBulletCount[0]);
	}

	/// <summary>
	/// Same rule as Event_GunReload_0, for the second weapon button.
	/// </summary>
	private void	Event_GunReload_1()
	{
		int reloadCount = (int)(BulletCount[1] * EventGunReloadValue);
		if(reloadCount < 1)
			reloadCount = 1;

		CurrentBulletCount[1] += reloadCount;

		if(CurrentBulletCount[1] > BulletCount[1])
			CurrentBulletCount[1] = BulletCount[1];

		Manager.Instance.Bullet_Update(1, CurrentBulletCount[1]);
	}

	public void	Heal(int _value, bool _fx = false)
	{
		// HP is capped at max. Effects play on a 1-in-4 roll (int Random.Range 0 to 3), or when
		// forced with _fx.
		CurrentHp += _value;

		if(CurrentHp > Hp)
			CurrentHp = Hp;

		Manager.Instance.Hp_Update(CurrentHp);

		int num = Random.Range(0, 4);

		if(num == 0 || _fx)
		{
			Sound.Instance.Play(Sound.SOUNDMENU.Heal);
			GameObject	item = PoolManager.Instance.Show_ObjectPool_Go("fx_Heal01", Tm.position);
			item.transform.parent = Tm;
		}
	}

	public void run_IngameCameraPosUpdate()
	{
		if(Type != EnumList.UNITTYPE.character) return;
		// The camera isn't moved from here while the player is running.
		if(MainState == EnumList.UNITACTION.run) return;

		Manager.Instance.IngameCameraPosUpdate();
	}

	public void	OnSpeech()
	{
		// Restarts the 3 s window and hides the gun-load icon. During the window, bullet-count
		// icons are suppressed.
		SpeechTime = 0f;
		bSpeech = true;

		Manager.Instance.HideIconGunLoad();
	}

	private bool isSpeech()
	{
		return bSpeech;
	}

	private void	run_Speech()
	{
		if(!bSpeech) return;

		SpeechTime += Time.deltaTime;
		// Clears the flag after 3 s of accumulated frame time.
		if(SpeechTime > 3f)
		{
			SpeechTime = 0f;
			bSpeech = false;
		}
	}
}
