/*
 * Keeps a unit's logical foot position in UnitPos and moves it through a state machine held in
 * MainState; the transform is written only in PositionUpdate, as UnitPos plus JumpHeight. Update
 * here is empty, so the per-frame run_ methods and PositionUpdate must be driven by the caller
 * each frame. Ground and walls are found by raycasts against Info.CollType_Bg: two downward rays
 * from tm_Ray decide between landing and falling, and sideways rays at the FrontRayList heights
 * stop the unit at walls. MainStateChange is where most state switches happen and where the
 * matching clip starts. Delayed switches run as coroutines kept in the co_ fields, so a newer one
 * can cancel an older one.
 */
using UnityEngine;
using System.Collections;

public class UnitBase : MonoBehaviour 
{
	public EnumList.UNITTYPE Type;

	public	int				FloorNum;


	public	int BlockNum;
	public EnumList.DIR Dir = EnumList.DIR.Left;

	public UnitAnimation sc_UnitAnimation;

	/// <summary>
	/// Size.x is the unit's width and Size.y its height. The collision box, the ray offsets and
	/// GetPlayerEnter all measure up from the feet by Size.y and sideways by fractions of Size.x.
	/// </summary>
	public Vector2 Size = new Vector2 (0.1f, 0.5f);


	/// <summary>
	/// Hp is the maximum that Init restores; CurrentHp is what Damage lowers and what isLife tests.
	/// </summary>
	public int	Hp = 10;
	public int CurrentHp = 10;

	public int Power_Min = 1;
	public int Power_Max = 1;

	public EnumList.UNITYSTATESUB		SubState;
	public float MoveSpeed_Run = 1f;
	public float MoveSpeed_Walk = 1f;
	public float AttackMoveSpeed = 1f;

	#region MainState
	public EnumList.UNITACTION MainState = EnumList.UNITACTION.idle;


	#endregion


	/// <summary>
	/// Only the first two entries are read, each as the origin of a downward ground ray in
	/// Fall_Check and FloorAttach.
	/// </summary>
	public Transform[] tm_Ray;


	public AnimationCurve JumpCurve;

	/// <summary>
	/// Foot position without the jump offset; movement code edits this, and PositionUpdate copies
	/// it to the transform.
	/// </summary>
	protected Vector3 	UnitPos = new Vector3();

	public EnumList.EQUIPWEAPON EquipWeapon;


	protected float JumpHeight;
	protected float JumpTime;


	protected float ClimbTime;
	protected float ClimbUp_StartY;
	protected float ClimbUp_EndY;


	protected Vector3 ClimbEnd_StartPos;


	protected Vector3 ClimbEnd_EndPos;


	#region 
	private EnumList.FLOORSTATE					FloorState;




	#endregion

	#region FrontRay

	/// <summary>
	/// Heights above the feet for the sideways wall rays. FrontRayPos_Init overwrites them from
	/// Size.y; for types other than character and Npc only the first three are recomputed, and the
	/// last two keep 3 and 4.
	/// </summary>
	protected float[] FrontRayList = new float[5] {0, 1, 2, 3, 4};
	/// <summary>
	/// Speed of the climb-end lerp. OnClimbEnd sets it and run_ClimbEnd multiplies deltaTime by it,
	/// so a value of 2 finishes the move in 0.5 s.
	/// </summary>
	protected float ClimbEndTimeMul = 2f;
	#endregion


	#region raycastHit
	private float RayCheckTime;
	protected	RaycastHit	RayHit;
	#endregion




	#region Reusable Objects
	[HideInInspector]
	public Transform Tm;
	[HideInInspector]
	public Transform Tm_StunPos;
	#endregion

	void Awake()
	{

		// Cached in Awake, which runs before OnEnable and Start, so Tm is ready before Start and
		// the per-frame methods read it.
		Tm = transform;
	}
	public virtual void Start()
	{
		// Reads Type and Size, so the ray heights follow whatever those are set to by the time
		// Start runs.
		FrontRayPos_Init ();
		// Takes the scene position as the starting logical position; otherwise the first
		// PositionUpdate would move the unit to the zero vector.
		UnitPos = Tm.position;
		Tm_StunPos = Info.GetFindTm ("Bip001 Neck", Tm);

	}
	public virtual void Update()
	{

	}

	/// <summary>
	/// Init runs on every activation. A unit deactivated by IE_Hide and enabled again therefore
	/// gets its collider back, full HP, the idle state, and no leftover coroutines or knock-back
	/// callback.
	/// </summary>
	public void  OnEnable()
	{
		Init ();
	}
	/// <summary>
	/// Marks the hit window; SetAttackState sets it, and OnDamageMove and Init clear it.
	/// </summary>
	protected	bool		bAttack;


	public void run_RayCheckTime()
	{
		
		// Flips bRay each time more than 0.05 s has built up, so GetRayActive alternates roughly
		// every 0.05 s. Any time past 0.05 is dropped when the timer resets.
		RayCheckTime += Time.deltaTime;
		if (RayCheckTime > 0.05f)
		{
			bRay = !bRay;
			RayCheckTime = 0f;
		}
	}


	/// <summary>
	/// Base fall speed in units per second; run_Fall adds FallSpeedAdd to it.
	/// </summary>
	private float FallSpeed = 1.5f;
	private float FallSpeedAdd = 0.1f;
	private float FallSpeedTime = 0.1f;
	private bool bRay = true;
	/// <summary>
	/// Maps the integer value of a DIR to an x sign: index 1 gives -1, index 2 gives +1, and 0, 3
	/// and 4 give no horizontal motion.
	/// </summary>
	private int[] DirSignX = new int[5] {0, -1, 1, 0, 0};

	public bool GetRayActive()
	{
		return bRay;
	}

	[HideInInspector]
	protected bool bDown = false;
	/// <summary>
	/// Only a Zombie stores written values; for every other type the setter does nothing, and Down
	/// keeps whatever bDown was last set to directly.
	/// </summary>
	public bool Down {
		get { return bDown;}
		set 
		{
			if (Type == EnumList.UNITTYPE.Zombie)
			{
				bDown = value;
			}
		}
	}


	public void Init()
	{
		sc_UnitAnimation.Init ();

		// Turns back on the collider that switching to death disables.
		GetComponent<BoxCollider> ().enabled = true;
		// If MainState is already idle this call changes nothing, so PlayAnimation follows to
		// force the idle clip.
		MainStateChange (EnumList.UNITACTION.idle, EnumList.ANIMATIONLIST.baseAni);
		PlayAnimation (EnumList.UNITACTION.idle);
		CurrentHp = Hp;
		bDamageMove = false;
		bInit = true;
		bAttack = false;
		// Goes through OnStopCoroutine so that handles still null on a first activation are
		// skipped.
		OnStopCoroutine (co_MainChange);
		OnStopCoroutine (co_Attack);
		OnStopCoroutine (co_Death);
		OnStopCoroutine (co_Layer);

		Event_DamageMoveEnd = null;
	}

	[HideInInspector]
	protected bool bInit = false;



	public void OnStopCoroutine(IEnumerator _co)
	{
		if (_co != null)
		{
			MJ_StopCoroutine (_co);
		}
	}

	public EnumList.DIR	Dir_LastFront = EnumList.DIR.Left;





	private void FrontRayPos_Init()
	{
		// Characters and Npcs get five evenly spaced heights, and other units get three. With
		// Size.y 0.5, a character gets 0.05, 0.175, 0.3, 0.425 and 0.55; any other type gets 0.05,
		// about 0.217 and about 0.383.
		if (Type == EnumList.UNITTYPE.character || Type == EnumList.UNITTYPE.Npc)
		{
			// 좌측 우측 3방향에 5개로 영향을 줄것이다
			float AddPos = Size.y / 4;
			for (int i=0; i<5 ; ++i)
			{
				FrontRayList [i] = 0.05f + AddPos * i;
			}
		}
		else
		{
			float AddPos = Size.y / 3;
			for (int i=0; i<3 ; ++i)
			{
				FrontRayList [i] = 0.05f + AddPos * i;
			}

		}
	}

	public bool isLife()
	{
		// Zero or negative HP counts as dead.
		if (CurrentHp > 0)
		{ return true;}

		return false;
	}
	public void SetUnitPos(Vector3 _pos)
	{
		
		// Clearing JumpHeight makes the new position the resting foot position. FloorNum comes
		// from the height, and BlockNum from FloorNum and x, so both are refreshed together.
		JumpHeight = 0f;
		UnitPos = _pos;
		FloorNum = Info.GetFloorNum (_pos.y);
		BlockNum = Manager.Instance.GetBlockNum (FloorNum, _pos.x);


	}
	public virtual void PositionUpdate()
	{

		// The transform is set here from UnitPos plus JumpHeight, and BlockNum is refreshed from
		// the new x on the current FloorNum.
		Tm.position = new Vector3 (UnitPos.x, UnitPos.y + JumpHeight, UnitPos.z);
		BlockNum = Manager.Instance.GetBlockNum (FloorNum, Tm.position.x);

	}
	public void SetDir(EnumList.DIR _dir)
	{
		Tm.rotation = Info.GetRotationDir (_dir);
		Dir = _dir;

	}


	public void run_Fall()
	{
		// 떨어지는 액션중에
		if (MainState == EnumList.UNITACTION.fall || 
			MainState == EnumList.UNITACTION.down ||
			MainState == EnumList.UNITACTION.damageMoveFall)
		{
			// Fall acceleration grows by 2 per second on top of the base speed. For example, after
			// 0.5 s of falling the speed is 1.5 + 1.0 = 2.5 units per second. FallSpeedAdd is
			// reset to 0 when the unit enters fall, down or damageMoveFall.
			FallSpeedAdd += Time.deltaTime * 2f;
			UnitPos.y -= (FallSpeed + FallSpeedAdd) * Time.deltaTime;
		}
	}
	// 떨어진다면 떨어지게 설정
	private EnumList.UNITACTION Fall_Check()
	{
		// Both ground rays reach 10 units down, and the highest hit becomes the target floor. If
		// neither ray hits, MaxY stays at -10000, which always reads as a fall.
		int	NonCollCount = 0;
		float MaxY = -10000f;
		for (int i=0; i<2 ; ++i)
		{

			if (Physics.Raycast(tm_Ray[i].transform.position, new Vector3(0, -1, 0), out RayHit, 10f, Info.CollType_Bg))
			{
				if (MaxY < RayHit.point.y)
				{
					MaxY = RayHit.point.y;
				}
			}

		}


		// Differences inside the band from 0.01 above to 0.015 below the feet are ignored. With
		// the feet at y 2, a hit at 2.3 gives land and a hit at 1.99 gives none. A hit at 1.4
		// gives fall and, because the drop exceeds 0.5, also asks for Down.
		if (MaxY > Tm.position.y + 0.01f)
		{// 가야할곳이 현재 있는곳보다 높다면
			return EnumList.UNITACTION.land;
		}
		else
		if (MaxY < Tm.position.y - 0.015f)
		{// 가야할곳이 현재 있는곳보다 낮다면
			// 레이 충돌이 있으면 넘어진다
			if (!Down)
			{
				if (MaxY < Tm.position.y - 0.5f)
				{
					Down = true;
				}
				
			}
			return EnumList.UNITACTION.fall;
		}



		return 	EnumList.UNITACTION.none;
	}


	private void FloorAttach(EnumList.UNITACTION _action = EnumList.UNITACTION.none)
	{

		// Same highest-hit search as Fall_Check. Here it is called only after Fall_Check returned
		// land, which needs a hit above the feet.
		float PosY = -1000;
		for (int i=0; i<2 ; ++i)
		{


			if (Physics.Raycast(tm_Ray[i].transform.position, new Vector3(0, -1, 0), out RayHit, 10f, Info.CollType_Bg))
			{
				if (PosY < RayHit.point.y)
				{
					PosY = RayHit.point.y;
				}
			}

		}

		FloorAttach (PosY, _action);
	}
	private void FloorAttach(float _y, EnumList.UNITACTION _action = EnumList.UNITACTION.none)
	{
		// 점프의 수치 제거
		JumpHeight = 0f;
		// JumpHeight is cleared so the next PositionUpdate puts the feet exactly on _y.
		UnitPos.y = _y;

		FloorNum = Info.GetFloorNum (_y);

		if (_action != EnumList.UNITACTION.none)
		{
			PlayAnimation (_action);
		}
	}

	void OnLand()
	{
		
		// A hard fall lands in stop with the down01 clip and returns to idle after 1.5 s. Any
		// pending delayed switch is cancelled first so it cannot cut the recovery short.
		if (Down)
		{
			Down = false;
			MainStateChange (EnumList.UNITACTION.stop, EnumList.ANIMATIONLIST.down01);
			OnStopCoroutine (co_MainChange);
			co_MainChange = IE_MainStateChange (EnumList.UNITACTION.idle, 1.5f);
			MJ_StartCoroutine (co_MainChange);
		}
		else
		{
			MainStateChange (EnumList.UNITACTION.idle, EnumList.ANIMATIONLIST.baseAni);
			// Characters and Npcs play the land clip; other types play the idle clip instead.
			if (Type == EnumList.UNITTYPE.character || Type == EnumList.UNITTYPE.Npc)
			{
				PlayAnimation (EnumList.UNITACTION.land);
			}
			else
			{
				PlayAnimation (EnumList.UNITACTION.idle);
			}
		}

	}
	public void run_Floor_Check()
	{
		// Each state reads the ground differently. Jump, fall and down react only to land, and
		// grounded states can start a fall. Knock-back states swap between damageMove and
		// damageMoveFall without calling OnLand. Climb states skip the check entirely.
		switch (MainState)
		{
			case EnumList.UNITACTION.jump:
				// 일정시간이지나면 실행
				if (JumpTime > 0.3f)
				{
					switch (Fall_Check())
					{
						case EnumList.UNITACTION.none:
							break;
						case EnumList.UNITACTION.fall:
							break;
						case EnumList.UNITACTION.land:
							FloorAttach(EnumList.UNITACTION.land);
							OnLand ();
							break;
					}
				}
				break;
			case EnumList.UNITACTION.fall:
				switch (Fall_Check())
				{
					case EnumList.UNITACTION.none:
						break;
					case EnumList.UNITACTION.fall:
						break;
					case EnumList.UNITACTION.land:
						FloorAttach(EnumList.UNITACTION.land);
						OnLand ();
						break;
				}
				break;

			case EnumList.UNITACTION.down:
				switch (Fall_Check())
				{
					case EnumList.UNITACTION.none:
						break;
					case EnumList.UNITACTION.fall:
						break;
					case EnumList.UNITACTION.land:
						FloorAttach(EnumList.UNITACTION.land);
						OnLand();
						break;
				}
				break;
			case EnumList.UNITACTION.idle:
			case EnumList.UNITACTION.run:
			case EnumList.UNITACTION.attack:
			case EnumList.UNITACTION.stop:
			case EnumList.UNITACTION.push:
				switch (Fall_Check())
				{
					case EnumList.UNITACTION.none:
						break;
					case EnumList.UNITACTION.fall:
						
						// A stop that turns into a fall, such as the stun set by Damage, asks for
						// Down so the landing plays the knocked-down recovery.
						if (MainState == EnumList.UNITACTION.stop)
						{
							Down = true;
						}
						MainStateChange(EnumList.UNITACTION.fall, EnumList.ANIMATIONLIST.baseAni);
						break;
					case EnumList.UNITACTION.land:
						FloorAttach(EnumList.UNITACTION.land);
						OnLand();
						break;
				}
				break;
			case EnumList.UNITACTION.damageMove:
			case EnumList.UNITACTION.damageMoveFall:

				switch (Fall_Check())
				{
					case EnumList.UNITACTION.none:
						break;
					case EnumList.UNITACTION.fall:
						MainStateChange(EnumList.UNITACTION.damageMoveFall, EnumList.ANIMATIONLIST.baseAni);
						break;
					case EnumList.UNITACTION.land:
						FloorAttach(EnumList.UNITACTION.land);
						// Landing during a knock-back returns to damageMove rather than idle; the
						// slide itself is driven by bDamageMove.
						MainStateChange(EnumList.UNITACTION.damageMove, EnumList.ANIMATIONLIST.baseAni);
						break;
				}
				break;

			case EnumList.UNITACTION.climb_start:
			case EnumList.UNITACTION.climb_ing:
			case EnumList.UNITACTION.climb_up:
			case EnumList.UNITACTION.climb_end:
				
				break;

		}
	}
	public void PlayAnimation(EnumList.UNITACTION _type)
	{
		// Only idle, land, damage and runLoop have clips here; any other action plays nothing.
		switch (_type)
		{
			case EnumList.UNITACTION.idle:
				sc_UnitAnimation.Play(EnumList.ANIMATIONLIST.idle, 0, 0.1f);
				break;
			case EnumList.UNITACTION.land:
				sc_UnitAnimation.Play(EnumList.ANIMATIONLIST.land, 0, 0.1f);
				break;

			case EnumList.UNITACTION.damage:
				sc_UnitAnimation.Play("damage01", 0, 0f);
				break;
			case EnumList.UNITACTION.runLoop:
				sc_UnitAnimation.Play(EnumList.ANIMATIONLIST.runLoop, 0, 0.1f);	
				break;
		}
	}
	protected void Move(EnumList.DIR _dir, float _speed)
	{
		// Distance is speed times the DirSignX sign times frame time. At speed 2 and 0.02 s the
		// unit moves 0.04 units; a DIR whose sign is 0 does not move.
		float AddPosX = _speed * DirSignX[(int)_dir] * Time.deltaTime;
		UnitPos.x += AddPosX;
	}


	public bool isClimb()
	{
		// dangle counts as climbing along with the four climb states.
		if (MainState == EnumList.UNITACTION.climb_start ||
			MainState == EnumList.UNITACTION.climb_ing ||
			MainState == EnumList.UNITACTION.climb_up ||
			MainState == EnumList.UNITACTION.climb_end ||
			MainState == EnumList.UNITACTION.dangle
		)
		{
			return true;
		}

		return false;
	}



	// 옆에 장애물이 있는지 체크
	protected EnumList.UNITACTION Front_Check(EnumList.DIR _dir)
	{
		// Rays are tested from index 2 down to 0, each reaching Size.x from the unit's edge. Only
		// the first three heights are used here, whatever the unit type.
		for (int i = 2 ; i >= 0 ; --i)
		{
			Vector3 RayPos = GetFrontRayPos (_dir, i);
			if (Physics.Raycast(RayPos, new Vector3(DirSignX[(int)_dir], 0, 0), out RayHit, Size.x, Info.CollType_Bg))
			{
				Debug.DrawLine (RayPos, RayHit.point);
				// On a hit, the unit is snapped beside the wall, offset by 40% of its width along
				// Info.GetRaydirInt, and the method reports stop; with no hit it reports run.
				// SetUnitPos also clears JumpHeight and sets z to 0.
				float AddPos = Info.GetRaydirInt (_dir, true) * (Size.x * 0.4f);
				SetUnitPos (new Vector3 (RayHit.point.x + AddPos, Tm.position.y, 0));

				return EnumList.UNITACTION.stop;
			}
		}
		return EnumList.UNITACTION.run;
	}

	protected Vector3 GetFrontRayPos(EnumList.DIR _dir, int _i)
	{
		// Right gives -1 and every other direction +1. The ray starts half a width to that side,
		// at height FrontRayList[_i] above the feet.
		int DirInt = _dir == EnumList.DIR.Right ? -1 : 1;
		Vector3 RayPos = Tm.position + new Vector3 (DirInt * (Size.x * 0.5f), FrontRayList [_i], 0);
		return RayPos ;
	}


	public float GetCeilingPos()
	{
		// Casts upward from one full width to the side, at the lowest front-ray height. Returns
		// the ceiling minus 0.05, or 10 when nothing is hit within 10 units.
		int DirInt = Dir == EnumList.DIR.Right ? -1 : 1;

		Vector3 RayPos = Tm.position + new Vector3 (DirInt * (Size.x * 1f), FrontRayList [0], 0);
		if (Physics.Raycast(RayPos, new Vector3(0, 1, 0), out RayHit, 10f, Info.CollType_Bg))
		{
			return RayHit.point.y - 0.05f;
		}


		return 10f;
	}

	protected float GetFrontX()
	{
		Vector3 RayPos = Tm.position ;
		// Returns the x of the first background hit along the facing sign within 10 units, or 10
		// when nothing is hit.
		if (Physics.Raycast(RayPos, new Vector3(DirSignX[(int)Dir], 0, 0), out RayHit, 10f, Info.CollType_Bg))
		{
			return RayHit.point.x;
		}


		return 10f;
	}

	protected void PosX_Attach(float _collX)
	{
		UnitPos.x = _collX;
	}


	/// <summary>
	/// Each field holds the enumerator it started, so that exact run can be passed to
	/// MJ_StopCoroutine and stopped by itself.
	/// </summary>
	protected IEnumerator co_MainChange;
	protected IEnumerator co_Attack;
	protected IEnumerator co_Death;
	protected IEnumerator co_Layer;

	protected IEnumerator IE_MainStateChange(EnumList.UNITACTION _type, float _delay)
	{

		// The target state is applied only if the unit is still active and has not died during the
		// wait.
		yield return new WaitForSeconds (_delay);

		if (gameObject.activeSelf && MainState != EnumList.UNITACTION.death)
		{
			MainStateChange (_type, EnumList.ANIMATIONLIST.baseAni);
		}
	}



	public void SetLayerWeight(float _weight)
	{
		// Cancels any pending delayed weight change so it cannot overwrite this one later.
		OnStopCoroutine (co_Layer);
		sc_UnitAnimation.SetLayerWeight (_weight);
	}
	public void SetLayerWeight(float _weight, float _delay)
	{
		// Only the newest delayed weight is kept; an earlier pending one is stopped.
		OnStopCoroutine (co_Layer);

		co_Layer = IE_SetLayerWeight (_weight, _delay);
		MJ_StartCoroutine (co_Layer);
	}
	protected IEnumerator IE_SetLayerWeight(float _weight, float _delay)
	{

		yield return new WaitForSeconds (_delay);

		if (gameObject.activeSelf)
		{
			sc_UnitAnimation.SetLayerWeight (_weight);
		}
	}

	/// <summary>
	/// 만약 같은 액션이라면 동작하지 말게 하자
	/// </summary>
	public virtual void MainStateChange(EnumList.UNITACTION _type, EnumList.ANIMATIONLIST _playAni = EnumList.ANIMATIONLIST.baseAni)
	{
		// Repeated requests for the current state are ignored, so that state's clip is not
		// restarted.
		if (MainState == _type)
		{
			return;
		}


		// 점프같은 것을 하는 중이라면 상태를 바꾸지 말아라
		// 단, 대기, 이동 정도로 바꿔야 한다
		switch (MainState)
		{
			// jump and fall refuse a direct switch to run.
			case EnumList.UNITACTION.jump:
				if (_type == EnumList.UNITACTION.run) { return;}
				break;
			case EnumList.UNITACTION.run:
				break;
			case EnumList.UNITACTION.fall:
				if (_type == EnumList.UNITACTION.run) { return;}
				break;
		}


		switch (_type)
		{
			case EnumList.UNITACTION.damage:
				if (_playAni == EnumList.ANIMATIONLIST.baseAni)
				{
					sc_UnitAnimation.Play(EnumList.ANIMATIONLIST.damage, 0, 0f);
				}
				break;
			case EnumList.UNITACTION.damageMove:

				if (_playAni == EnumList.ANIMATIONLIST.baseAni)
				{
					sc_UnitAnimation.Play(EnumList.ANIMATIONLIST.damage, 0, 0f);
				}
				break;
			case EnumList.UNITACTION.jump:
				if (_playAni == EnumList.ANIMATIONLIST.baseAni)
				{
					sc_UnitAnimation.Play ("jump", 0, 0.1f);
				}
				break;
			// idle plays no clip here; callers that need the idle clip also call PlayAnimation.
			case EnumList.UNITACTION.idle:
				break;
			case EnumList.UNITACTION.run:
				if (_playAni == EnumList.ANIMATIONLIST.baseAni)
				{
					sc_UnitAnimation.PlayRun ();
				}
				break;
			case EnumList.UNITACTION.push:
				if (_playAni == EnumList.ANIMATIONLIST.baseAni)
				{
					sc_UnitAnimation.Play (EnumList.ANIMATIONLIST.push01_move, 0, 0.1f);
				}
				break;

			// walk plays on layer 1, and only for the walk or walk_back clips; any other clip
			// choice plays nothing.
			case EnumList.UNITACTION.walk:
				if (_playAni == EnumList.ANIMATIONLIST.walk)
				{
					sc_UnitAnimation.Play ("walk", 1, 0.1f);
				}	
				else if (_playAni == EnumList.ANIMATIONLIST.walk_back)
				{
					sc_UnitAnimation.Play ("walk_back", 1, 0.1f);
				}
				break;
			// fall falls through to down, so both reset the fall acceleration and play the fall
			// clip.
			case EnumList.UNITACTION.fall:

			case EnumList.UNITACTION.down:
				FallSpeedAdd = 0f;
				sc_UnitAnimation.Play(EnumList.ANIMATIONLIST.fall, 0, 0.1f);
				break;
			case EnumList.UNITACTION.damageMoveFall:
				FallSpeedAdd = 0f;
				break;
			case EnumList.UNITACTION.death:

				// The collider goes off at death; Init turns it back on.
				GetComponent<BoxCollider> ().enabled = false;
				if (_playAni == EnumList.ANIMATIONLIST.baseAni)
				{
					sc_UnitAnimation.Play(EnumList.ANIMATIONLIST.death01, 0, 0.1f);
				}
				break;

			case EnumList.UNITACTION.climb_end:
				if (_playAni == EnumList.ANIMATIONLIST.baseAni)
				{
					sc_UnitAnimation.Play(EnumList.ANIMATIONLIST.climb_end01, 0, 0.1f);
				}
				break;

			case EnumList.UNITACTION.climb_ing:
				if (_playAni == EnumList.ANIMATIONLIST.baseAni)
				{
					sc_UnitAnimation.Play(EnumList.ANIMATIONLIST.climb_ing01, 0, 0.1f);
				}
				break;

			case EnumList.UNITACTION.climb_start:
				if (_playAni == EnumList.ANIMATIONLIST.baseAni)
				{
					sc_UnitAnimation.Play(EnumList.ANIMATIONLIST.climb_start01, 0, 0.1f);
				}
				break;

			case EnumList.UNITACTION.climb_up:
				if (_playAni == EnumList.ANIMATIONLIST.baseAni)
				{
					sc_UnitAnimation.Play(EnumList.ANIMATIONLIST.climb_up01, 0, 0.1f);
				}
				break;
			case EnumList.UNITACTION.dangle:
				if (_playAni == EnumList.ANIMATIONLIST.baseAni)
				{
					sc_UnitAnimation.Play(EnumList.ANIMATIONLIST.dangle01, 0, 0.1f);
				}
				break;
			// stop plays only an explicitly given clip. With baseAni the current clip keeps
			// running, which is why Damage plays the damage clip itself.
			case EnumList.UNITACTION.stop:

				if (_playAni != EnumList.ANIMATIONLIST.baseAni)
				{
					sc_UnitAnimation.Play(_playAni, 0, 0.0f);
				}
				break;
		}
			
		// Reached only when no earlier check returned, so a refused request leaves MainState
		// unchanged.
		MainState = _type;
	}


	public virtual void Damage(int _damage, float _stopDelay = 0.1f)
	{
		// A fatal hit only lowers CurrentHp and returns, with no state change here, and a
		// _stopDelay of 0 applies damage without a stun. Example: CurrentHp 10 and _damage 3 leave
		// 7, then the unit stops with the damage clip for 0.1 s before idle.
		CurrentHp -= _damage;
		if (CurrentHp <= 0)
		{
			return;
		}
		if (_stopDelay == 0f)
		{
			return;
		}
		MainStateChange (EnumList.UNITACTION.stop, EnumList.ANIMATIONLIST.baseAni);
		OnStopCoroutine (co_MainChange);
		sc_UnitAnimation.Play(EnumList.ANIMATIONLIST.damage, 0, 0f);
		co_MainChange = IE_MainStateChange (EnumList.UNITACTION.idle, _stopDelay);
		MJ_StartCoroutine (co_MainChange);
	}

	/// <summary>
	/// 만약 같은 액션이라면 동작하지 말게 하자
	/// </summary>

	public void SubStateChange(EnumList.UNITYSTATESUB _type)
	{
		// An unchanged SubState is left alone.
		if (SubState == _type)
		{
			return;
		}

		SubState = _type;
	}


	/// <summary>
	/// 트리거나 범위를 넓혀 보았을때 체크된 Object
	/// </summary>
	public bool GetPlayerEnter(float _x, float _y)
	{
		// The horizontal test allows a full Size.x on each side of UnitPos.x, twice the half-width
		// used by GetCollBoxSize. The vertical test is strictly between the feet and the head.
		// Example: UnitPos.x 3 and Size.x 0.1 accept x in (2.9, 3.1).
		if (UnitPos.x + Size.x > _x && UnitPos.x - Size.x < _x)
		{
			if (Tm.position.y + Size.y > _y)
			{
				if (Tm.position.y < _y)
				{
					return true;
				}
			}
		}
		return false;			
	}

	/// <summary>
	/// 이동을 중지시킨다
	/// </summary>
	public void MoveStop()
	{
		// Idle, jump, stop and fall are left untouched; any other state, such as run or walk, is
		// switched to idle with the idle clip.
		if (MainState == EnumList.UNITACTION.idle)
		{

			return;
		}
		if (MainState == EnumList.UNITACTION.jump)
		{
			return;
		}
		if (MainState == EnumList.UNITACTION.stop)
		{
			return;
		}
		if (MainState == EnumList.UNITACTION.fall)
		{
			return;
		}
		PlayAnimation (EnumList.UNITACTION.idle);
		MainStateChange (EnumList.UNITACTION.idle, EnumList.ANIMATIONLIST.baseAni);
	}

	public void Death()
	{
		
		MainStateChange (EnumList.UNITACTION.death, EnumList.ANIMATIONLIST.baseAni);
	}
	protected IEnumerator IE_Hide(float _delay)
	{
		yield return new WaitForSeconds(_delay);
		if (gameObject.activeSelf)
		{
			// Deactivating stops this object's coroutines, and Init runs again when it is next
			// enabled.
			gameObject.SetActive (false);
		}
	}




	public	bool isAttack()
	{
		return bAttack;
	}


	public void SetAttackState(bool _state, float _layerWeight)
	{
		// 공격을 때릴수 있는 타이밍
		bAttack = _state;
		// Setting the weight at once also cancels any pending delayed weight change.
		SetLayerWeight (_layerWeight);
	}
	protected IEnumerator IE_AttackState(bool _state, float _layerWeight, float _delay)
	{

		yield return new WaitForSeconds(_delay);
		// Skipped if the unit was deactivated during the wait.
		if (gameObject.activeSelf)
		{
			SetAttackState(_state, _layerWeight);
		}
		yield break;
	}


	protected float GetClimbEndY(EnumList.AXISTYPE _rayYPosType, float _rayYPos)
	{
		// The probe starts 0.3 to one side: +0.3 for Right, -0.3 otherwise.
		Vector3 RayPos = Tm.position + new Vector3 (Dir == EnumList.DIR.Right ? 0.3f : -0.3f, 0, 0);
		// World replaces the probe height with _rayYPos, and Local adds it to the feet height.
		// Example: feet at 2 with Local 1 cast down from 3. With no hit within 10 units the result
		// is 0.
		if (_rayYPosType == EnumList.AXISTYPE.World)
		{
			RayPos.y = _rayYPos;
		}
		else
		if (_rayYPosType == EnumList.AXISTYPE.Local)
		{
			RayPos.y += _rayYPos;
		}
		if (Physics.Raycast(RayPos, new Vector3(0, -1, 0), out RayHit, 10f, Info.CollType_Bg))
		{
			return RayHit.point.y;
		}

		return 0f;
	}


	protected void OnClimbEnd(float _startY, float _endY, float _timeSpeed, float _moveX)
	{
		ClimbTime = 0f;
		JumpHeight = 0f;



		// The start keeps the current x at height _startY; the end shifts x by _moveX along the
		// facing direction and sits at _endY.
		ClimbEnd_StartPos = Tm.position; ClimbEnd_StartPos.y = _startY;
		ClimbEndTimeMul = _timeSpeed;
		ClimbEnd_EndPos = ClimbEnd_StartPos;
		ClimbEnd_EndPos.x += Info.GetRaydirInt(Dir, false) * _moveX;
		ClimbEnd_EndPos.y = _endY;
		MainStateChange (EnumList.UNITACTION.climb_end, EnumList.ANIMATIONLIST.baseAni);
	}



	protected void run_ClimbEnd()
	{

		if (MainState != EnumList.UNITACTION.climb_end)
		{
			return;
		}

		// Vector3.Lerp clamps its factor to 0..1, so once ClimbTime passes 1 the unit holds the
		// end position.
		ClimbTime += Time.deltaTime * ClimbEndTimeMul;


		UnitPos = Vector3.Lerp (ClimbEnd_StartPos, ClimbEnd_EndPos, ClimbTime);

		// On finishing, the state leaves climb_end through run or MoveStop, so this method stops
		// moving the unit.
		if (ClimbTime >= 1f)
		{// 끝
			FloorNum = Info.GetFloorNum (UnitPos.y);
			if (Type == EnumList.UNITTYPE.character)
			{
				Manager.Instance.CameraAttach ();
			}
			if (Info.AutoMove)
			{
				MainStateChange (EnumList.UNITACTION.run);
			}
			else
			{
				MoveStop ();
			}
		}
	}

	public Vector4 GetCollBoxSize()
	{

		// Packs the box as x = left, y = bottom, z = right, w = top. Example: UnitPos.x 3, Size
		// (0.1, 0.5) and feet at 1 give (2.95, 1, 3.05, 1.5).
		Vector4 PosXSize = Vector4.zero;
		PosXSize.x = UnitPos.x - Size.x * 0.5f;
		PosXSize.y = Tm.position.y ;
		PosXSize.z = UnitPos.x + Size.x * 0.5f;
		PosXSize.w = Tm.position.y + Size.y;


		return PosXSize;
	}

	public float GetDist(float _x)
	{
		// Positive when the unit is to the right of _x.
		return Tm.position.x - _x;
	}


	/// <summary>
	/// bDamageMove gates run_DamageMove, and DamageMoveTime counts toward its 0.15 s limit.
	/// </summary>
	private bool bDamageMove = false;
	private float DamageMoveSpeed = 0f;
	private float DamageMoveTime = 0f;
	private EnumList.DIR DamageMoveDir;


	public void OnDamageMove(float _targetPosX, float _speed)
	{
		bAttack = false;
		bDamageMove = true;
		DamageMoveTime = 0;
		DamageMoveSpeed = _speed;

		MainStateChange (EnumList.UNITACTION.damageMove, EnumList.ANIMATIONLIST.baseAni);
		// Left when the target x is at or to the right of the unit, Right otherwise; only that
		// side's wall bound is looked up.
		DamageMoveDir = _targetPosX >= UnitPos.x ? EnumList.DIR.Left : EnumList.DIR.Right;
		DamageMoveStopPosX = GetDamageStopPosX (DamageMoveDir);
	}

	private Delegate_Void Event_DamageMoveEnd;

	public void OnDamageMove(float _targetPosX, float _speed, Delegate_Void _endEvent)
	{
		OnDamageMove (_targetPosX, _speed);
		// Set after the call, so the shorter overload alone leaves any stored event unchanged.
		Event_DamageMoveEnd = _endEvent;
	}

	#region DamageMove

	private Vector2 DamageMoveStopPosX = Vector2.zero;


	/// <summary>
	/// Finds the min and max x of a knock-back. 0 is left, 1 is right
	/// </summary>
	public Vector2	GetDamageStopPosX(EnumList.DIR _dir)
	{
		// Starts from (-100, 100); only the side matching _dir is replaced, by a wall hit within
		// 10 units cast 0.1 above the feet. Example: moving Left, a wall hit at x 1 with Size.x
		// 0.1 gives a minimum of 1.05.
		Vector2 PosX = new Vector2 (-100, 100);

		int DirInt = Info.GetRaydirInt (_dir, false);
		Vector3		RayPos = Tm.position + new Vector3(0, 0.1f, 0);
		if (Physics.Raycast(RayPos, new Vector3(DirInt, 0, 0), out RayHit, 10f, Info.CollType_Bg))
		{
			// 충돌한 부분 포인트 점의 중심지점은 0.5f 를 좌우로 뺀값으로 설정
			if (_dir == EnumList.DIR.Left)
			{
				PosX [0] = RayHit.point.x + Size.x * 0.5f; 
			}
			else
			if (_dir == EnumList.DIR.Right)
			{
				PosX [1] = RayHit.point.x - Size.x * 0.5f; 
			}
		}



		return PosX;
	}
	#endregion



	private float 		DamageMove_DistMinus = 0.5f;

	public void run_DamageMove()
	{

		if (!bDamageMove)
		{
			return;
		}

		DamageMoveTime += Time.deltaTime;
		// The slide moves opposite the facing Dir at DamageMoveSpeed, then is clamped to the bound
		// stored for DamageMoveDir.
		EnumList.DIR _dir = Dir == EnumList.DIR.Right ? EnumList.DIR.Left : EnumList.DIR.Right;
		Move(_dir, DamageMoveSpeed);
		if (DamageMoveDir == EnumList.DIR.Left)
		{
			if (UnitPos.x < DamageMoveStopPosX[0])
			{
				UnitPos.x = DamageMoveStopPosX[0];
			}
		}
		else
			if (DamageMoveDir == EnumList.DIR.Right)
		{
			if (UnitPos.x > DamageMoveStopPosX[1])
			{
				UnitPos.x = DamageMoveStopPosX[1]; 
			}
		}

		// Ends once more than 0.15 s has passed, which at speed 4 is about 0.6 units before
		// clamping. The end event fires once and is then cleared.
		if (DamageMoveTime > 0.15f)
		{
			bDamageMove = false;
			if (Event_DamageMoveEnd != null)
			{
				Event_DamageMoveEnd ();
				Event_DamageMoveEnd = null;
			}
		}
	}




	public void SetFloorState(EnumList.FLOORSTATE _state)
	{
		// Stored for ShowFx_FloorState, which returns at once while the state is none.
		FloorState = _state;

	}

	public void ShowFx_FloorState(EnumList.UNITACTION _action)
	{
		if (FloorState == EnumList.FLOORSTATE.none)
		{
			return;
		}

		string Path = string.Empty;
		switch (_action)
		{
			case EnumList.UNITACTION.idle:
				switch (FloorState)
				{
					case EnumList.FLOORSTATE.Water:
						break;
				}
				break;
			case EnumList.UNITACTION.jump:
				switch (FloorState)
				{
					case EnumList.FLOORSTATE.Water:
						break;
				}
				break;
			case EnumList.UNITACTION.run:
				switch (FloorState)
				{
					case EnumList.FLOORSTATE.Water:
						break;
				}
				break;

		}
	}

	public	void		MJ_StartCoroutine(IEnumerator _coroutine)
	{
		// StartCoroutine cannot run on an inactive object, so the call is skipped instead.
		if (!gameObject.activeSelf)
		{
			return;
		}

		StartCoroutine (_coroutine);
	}
	public	void 		MJ_StopCoroutine(IEnumerator _coroutine)
	{
		// An inactive object's coroutines were already stopped when it was deactivated.
		// StopCoroutine receives the same enumerator held in a co_ field, which stops only that
		// run.
		if (!gameObject.activeSelf)
		{
			return;
		}

		StopCoroutine (_coroutine);
	}

}
