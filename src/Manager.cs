/*
 * Holds one stage's shared state plus the values the HUD reads. Start gathers every active
 * UnitZombie and UnitNpc, loads BaseInfo from PlayerPrefs, applies the equipped items' level-0
 * stats to the player, and snaps the camera to it, so sc_Player, tm_Camera and ItemEquip must be
 * set before Start runs. Each Update counts the HUD and shake timers down to zero and puts the
 * camera at CameraPos plus a random shake. It also moves the mode from InGame to StageComplete
 * once every zombie and enemy NPC is down. The HUD methods only store values in the Ui fields.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Runs one stage: the units the scene holds, the player's equipment, the mode, the saved base
/// info, the camera and what the in-game HUD shows.
/// </summary>
public class Manager : MonoSingleton<Manager>
{
	//Scene
	public UnitPlayer		sc_Player;
	public Ui_InGameInfo	sc_Ui_InGameInfo;
	public Transform[]		tm_PosList;		//HUD 위치 - 0 은 아이템 버튼, 1 과 2 는 총 버튼
	public Transform		tm_Camera;
	/// <summary>
	/// PlayerEquip reads Info.EquipCount entries, so the array needs at least that many.
	/// </summary>
	public int[]	ItemEquip	= new int[]{0, 1, 0, 0, 0};	//EQUIPWEAPON 별 장착 아이템 번호
	/// <summary>
	/// Used by GetBlockNum, e.g. x = 9 gives block 2.
	/// </summary>
	public float	BlockWidth	= 4f;

	/// <summary>
	/// Filled once in Start, so units created later are missing. Dead units stay in the list, and
	/// callers check isLife.
	/// </summary>
	public List<UnitZombie>	ZombieList	= new List<UnitZombie>();
	protected List<UnitNpc>	NpcList		= new List<UnitNpc>();

	protected EnumList.MENU	Mode = EnumList.MENU.InGame;
	/// <summary>
	/// Start and Save_BaseInfo use each enum name as the PlayerPrefs key, e.g. "Money_0". A missing
	/// key loads as 0.
	/// </summary>
	public int[]	BaseInfo = new int[3];	//BASEINFOTYPE 별 값
	public EnumList.EQUIPWEAPON	WeaponEquip;	//손에 든 무기

	//Camera
	public Vector3	CameraOffset	= new Vector3(0f, 1f, -10f);
	public float	CameraSpeed		= 5f;
	/// <summary>
	/// The unshaken position. Update adds the shake on top each frame, so shaking never moves the
	/// point the camera follows.
	/// </summary>
	private Vector3	CameraPos;
	private float	CameraShakeTime;
	private float	CameraShakePower;

	//HUD - 화면에 보이는 값
	public float	ShakeTime		= 0.3f;
	public float	IconBulletSpeed	= 10f;	//초당 거리
	public int		UiHp;
	public int		UiHpMax;
	public int[]	UiBullet = new int[2];
	public string	UiMagazine = string.Empty;
	public bool		UiHammerGunLoad;
	public int		UiHammerGunLoadAmount;
	public float	UiHpShake;
	public float	UiBulletShake;
	public float	UiDamageBg;
	public string	UiIconBulletCount = string.Empty;
	public float	UiIconGunLoad;
	public int		UiIconBullet;	//날아가는 중인 탄알 아이콘
	public float	UiItemTimer;
	public float	UiHammerTimer;

	void Start()
	{
		ZombieList.AddRange(FindObjectsOfType<UnitZombie>());
		NpcList.AddRange(FindObjectsOfType<UnitNpc>());

		for(int i=0; i<BaseInfo.Length; i++)
			BaseInfo[i] = PlayerPrefs.GetInt(((EnumList.BASEINFOTYPE)i).ToString());

		PlayerEquip();
		CameraAttach();
	}

	void Update()
	{
		UiHpShake		= TimeDown(UiHpShake);
		UiBulletShake	= TimeDown(UiBulletShake);
		UiDamageBg		= TimeDown(UiDamageBg);
		UiIconGunLoad	= TimeDown(UiIconGunLoad);
		UiItemTimer		= TimeDown(UiItemTimer);
		UiHammerTimer	= TimeDown(UiHammerTimer);
		CameraShakeTime	= TimeDown(CameraShakeTime);

		float shake = CameraShakeTime > 0f ? CameraShakePower : 0f;
		// With no shake active the range is (0, 0), so the camera sits exactly at CameraPos.
		tm_Camera.position = CameraPos + new Vector3(Random.Range(-shake, shake), Random.Range(-shake, shake), 0f);

		// Only InGame changes here, so StageComplete is set once and not rechecked.
		if(Mode == EnumList.MENU.InGame && StageClear_Check())
			Mode = EnumList.MENU.StageComplete;
	}

	private float TimeDown(float _time)
	{
		// Clamped at zero, e.g. 0.02 - 0.033 gives 0, not a negative time.
		return Mathf.Max(_time - Time.deltaTime, 0f);
	}

	//장착 아이템의 0 레벨 값으로 플레이어를 셋팅
	private void PlayerEquip()
	{
		for(int i=0; i<Info.EquipCount; i++)
		{
			// Every item is read at level 0, and ItemEquip[i] chooses which item of type i.
			ItemInfo info = Info.GetItemInfo(0, i, ItemEquip[i]);

			switch((EnumList.EQUIPWEAPON)i)
			{
			case EnumList.EQUIPWEAPON.Gun_0:
			case EnumList.EQUIPWEAPON.Gun_1:
				sc_Player.SetGunStat(i, ItemEquip[i], new float[]{info.Power[0].x, info.Power[0].y, info.Speed[0], info.BulletCount[0], info.Stun[0]});
				break;
			case EnumList.EQUIPWEAPON.Armor:
				sc_Player.SetArmorStat(ItemEquip[i], new float[]{info.Hp[0], info.Def[0], info.Heal[0]});
				break;
			case EnumList.EQUIPWEAPON.Hammer:
				sc_Player.SetHammerStat(ItemEquip[i], new float[]{info.Power[0].x, info.Power[0].y, info.Heal[0], info.Stun[0], info.Door[0]});
				break;
			case EnumList.EQUIPWEAPON.Item:
				sc_Player.SetItemStat(ItemEquip[i], new float[]{info.Power[0].x, info.Power[0].y, info.Speed[0], info.Extent[0]});
				break;
			}
		}
	}

	public int GetItemEquipInfo(EnumList.EQUIPWEAPON _type)
	{
		// No range check, so an enum value past the array's end throws.
		return ItemEquip[(int)_type];
	}

	//좀비와 적 NPC 가 모두 쓰러지면 스테이지 완료
	private bool StageClear_Check()
	{
		for(int i=0; i<ZombieList.Count; i++)
			if(ZombieList[i].isLife()) return false;

		for(int i=0; i<GetNpcCount(EnumList.NPCTYPE.Enemy); i++)
			if(GetNpc(EnumList.NPCTYPE.Enemy, i).isLife()) return false;

		// With no zombies and no enemy NPCs this returns false, so an empty stage never completes
		// by itself. The example level's 3 + 1 units make it true once all are down.
		return ZombieList.Count + GetNpcCount(EnumList.NPCTYPE.Enemy) > 0;
	}

	#region Unit
	public int GetZombieCount()
	{
		return ZombieList.Count;
	}

	public int GetNpcCount(EnumList.NPCTYPE _type)
	{
		// Each call filters the whole list again. The index used by GetNpc counts only NPCs of
		// that type, in the order Start found them.
		return NpcList.FindAll(x => x.NpcType == _type).Count;
	}

	public UnitNpc GetNpc(EnumList.NPCTYPE _type, int _num)
	{
		return NpcList.FindAll(x => x.NpcType == _type)[_num];
	}

	public float GetPlayerPosX()
	{
		return sc_Player.Tm.position.x;
	}

	public int GetBlockNum(int _floor, float _x)
	{
		// _floor is not used. The cast truncates toward zero and the result is clamped, e.g. x =
		// -3 gives (int)(-0.75) = 0, and x = 9 gives 2.
		return Mathf.Clamp((int)(_x / BlockWidth), 0, Info.StageBlockCount - 1);
	}

	public void SetWeaponEquip(EnumList.EQUIPWEAPON _weapon)
	{
		WeaponEquip = _weapon;
	}
	#endregion

	#region Mode
	public bool isGamePlay()
	{
		return Mode == EnumList.MENU.InGame;
	}

	public EnumList.MENU GetMode()
	{
		return Mode;
	}

	//죽은 플레이어가 가라앉은 뒤 게임 오버
	public void YouDie()
	{
		// Mode stays InGame during the two-second delay, so isGamePlay is still true meanwhile.
		StartCoroutine(IE_GameOver(2f));
	}

	private IEnumerator IE_GameOver(float _delay)
	{
		yield return new WaitForSeconds(_delay);
		Mode = EnumList.MENU.GameOver;
	}
	#endregion

	#region BaseInfo
	public void SetBaseInfo(EnumList.BASEINFOTYPE _type, int _value, bool _add)
	{
		// e.g. Money 100 with _add true and 50 gives 150, while _add false sets it to 50. Nothing
		// is saved until Save_BaseInfo runs.
		BaseInfo[(int)_type] = _add ? BaseInfo[(int)_type] + _value : _value;
	}

	public void Save_BaseInfo()
	{
		for(int i=0; i<BaseInfo.Length; i++)
			PlayerPrefs.SetInt(((EnumList.BASEINFOTYPE)i).ToString(), BaseInfo[i]);

		PlayerPrefs.Save();
	}
	#endregion

	#region Camera
	public void CameraAttach()
	{
		CameraPos = sc_Player.transform.position + CameraOffset;
		tm_Camera.position = CameraPos;
	}

	public void IngameCameraPosUpdate()
	{
		// CameraPos follows the player only when this is called. Update itself applies only the
		// shake. At 1/30 s and speed 5, it closes one sixth of the gap per call.
		CameraPos = Vector3.Lerp(CameraPos, sc_Player.Tm.position + CameraOffset, Time.deltaTime * CameraSpeed);
	}

	public void OnCameraShake(EnumList.CAMERASHAKE _power)
	{
		CameraShakeTime = ShakeTime;
		// weak, middle and strong give 0.05, 0.1 and 0.15.
		CameraShakePower = 0.05f * ((int)_power + 1);
	}
	#endregion

	#region HUD
	public void Hp_Init(int _hp)
	{
		UiHpMax = _hp;
		UiHp = _hp;
	}

	public void Hp_Update(int _hp)
	{
		UiHp = _hp;
	}

	public void Bullet_Init(int _weaponBtnNum, int _count)
	{
		UiBullet[_weaponBtnNum] = _count;
	}

	public void Bullet_Update(int _weaponBtnNum, int _count)
	{
		UiBullet[_weaponBtnNum] = _count;
	}

	public void Magazine_Update(int _current, int _max)
	{
		UiMagazine = _current + "/" + _max;
	}

	public void SetHammerGunLoad_Init(bool _show)
	{
		UiHammerGunLoad = _show;
		UiHammerGunLoadAmount = 0;
	}

	public void SetHammerGunLoad(int _amount)
	{
		UiHammerGunLoadAmount = _amount;
	}

	public void OnHpShake()
	{
		UiHpShake = ShakeTime;
	}

	public void OnBulletShake()
	{
		UiBulletShake = ShakeTime;
	}

	public void ShowDamageBg()
	{
		UiDamageBg = ShakeTime;
	}

	public void ShowIconBulletCount(Transform _tm, float _sizeY, int _current, int _max)
	{
		UiIconBulletCount = _current + "/" + _max;
	}

	public void ShowIconGunLoad(Transform _tm, float _sizeY, int _current, int _max, float _delay)
	{
		UiIconGunLoad = _delay;
	}

	public void HideIconGunLoad()
	{
		UiIconGunLoad = 0f;
	}

	public void ui_OnItemTimer()
	{
		// The item timer starts at the equipped item's level-0 Speed.
		UiItemTimer = Info.GetItemInfo(0, (int)EnumList.EQUIPWEAPON.Item, GetItemEquipInfo(EnumList.EQUIPWEAPON.Item)).Speed[0];
	}

	public void ui_OnHammerTimer()
	{
		UiHammerTimer = Stat.GetHammerDelay(GetItemEquipInfo(EnumList.EQUIPWEAPON.Hammer));
	}

	//탄알 아이콘이 버튼까지 날아가 도착하면 장전 이벤트를 부른다
	public void ShowIconBullet(Vector3 _pos, int _weaponBtnNum, Delegate_Void _event)
	{
		// Slot 0 of tm_PosList is the item button, so gun button n flies to slot n + 1. Travel
		// time is distance over speed, e.g. 5 units at 10 per second takes 0.5 s.
		StartCoroutine(IE_IconBullet(Vector3.Distance(_pos, tm_PosList[_weaponBtnNum + 1].position) / IconBulletSpeed, _event));
	}

	private IEnumerator IE_IconBullet(float _time, Delegate_Void _event)
	{
		// UiIconBullet counts icons in flight. Each coroutine adds one and takes it back before
		// firing its event.
		UiIconBullet++;
		yield return new WaitForSeconds(_time);
		UiIconBullet--;
		_event();
	}

	public void Show_Fx(string _name, Transform _tm)
	{
		Instantiate(Resources.Load("Prefab/ShowFx/" + _name), _tm.position, _tm.rotation);
	}
	#endregion
}
