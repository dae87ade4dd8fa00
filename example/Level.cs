using UnityEngine;

/// <summary>
/// The host's part of a scene: one small level built in code as the scene would hold it, and the
/// frames that run it. The example plays it and the tests build the same level.
///
/// x: pit | -4 floor 0 ......................................... 12 | wall
///            key box -2.5 (behind)   door 1 (behind)   CLIMB 5 ledge (y 1.5) 7   crate 9
///            zombie -3   player -1   zombie 2.2, 3   enemy NPC 4
/// </summary>
public class Level
{
	public const float FrameTime = 1f / 30f;

	public Manager		sc_Manager;
	public UnitPlayer	sc_Player;
	public UnitZombie[]	sc_Zombies;
	public UnitNpc		sc_Npc;
	public LifeObj		sc_Door;
	public LifeObj		sc_KeyBox;
	public PushObj		sc_Crate;
	public GameObject	go_BtnKey;

	/// <summary>
	/// Builds the level on a clean scene with the equipped items (gun0 gun1 armor hammer item)
	/// and runs its first frame.
	/// </summary>
	public Level(int[] _itemEquip)
	{
		UnityEngine.SceneManagement.SceneManager.LoadScene(0);

		sc_Manager = new GameObject("Manager").AddComponent<Manager>();
		sc_Manager.ItemEquip = _itemEquip;

		//BG
		Box("Floor", new Vector3(4f, -0.25f, 0f), new Vector3(16f, 0.5f, 1f), "Untagged");
		Box("Wall", new Vector3(12.25f, 1.5f, 0f), new Vector3(0.5f, 3f, 1f), "Untagged");
		Box("Climb", new Vector3(5.25f, 0.75f, 0f), new Vector3(0.5f, 1.5f, 1f), "CLIMB");
		Box("Ledge", new Vector3(6.25f, 0.75f, 0f), new Vector3(1.5f, 1.5f, 1f), "Untagged");
		sc_Crate = Box("Crate", new Vector3(9f, 0.2f, 0f), new Vector3(0.4f, 0.4f, 1f), "BG_COLL_PUSH").AddComponent<PushObj>();
		sc_Door = Life("Door", EnumList.LIFEOBJTYPE.Door, new Vector3(1f, 0.5f, 1f), new Vector3(0.8f, 1f, 0.2f));
		sc_KeyBox = Life("KeyBox", EnumList.LIFEOBJTYPE.Key, new Vector3(-2.5f, 0.4f, 1f), new Vector3(0.6f, 0.8f, 0.2f));

		//Unit
		sc_Player = Unit<UnitPlayer>("Player", -1f, 0.1f, LayerMask.NameToLayer("Ignore Raycast"), "Player");
		sc_Zombies = new UnitZombie[]
		{
			Unit<UnitZombie>("Zombie_0", -3f, 0.2f, LayerMask.NameToLayer("Zombie"), "Enemy"),
			Unit<UnitZombie>("Zombie_1", 2.2f, 0.2f, LayerMask.NameToLayer("Zombie"), "Enemy"),
			Unit<UnitZombie>("Zombie_2", 3f, 0.2f, LayerMask.NameToLayer("Zombie"), "Enemy"),
		};
		sc_Npc = Unit<UnitNpc>("Npc_Enemy", 4f, 0.1f, LayerMask.NameToLayer("Zombie"), "Enemy");

		//Camera, HUD
		Transform tm_Camera = new GameObject("Main Camera").transform;
		sc_Manager.tm_PosList = new Transform[]
		{
			Child("BtnItem", tm_Camera, new Vector3(-4f, -2f, 10f)),
			Child("BtnGun_0", tm_Camera, new Vector3(3f, -2f, 10f)),
			Child("BtnGun_1", tm_Camera, new Vector3(4f, -2f, 10f)),
		};
		Ui_InGameInfo sc_Ui = new GameObject("Ui_InGameInfo").AddComponent<Ui_InGameInfo>();
		go_BtnKey = Child("BtnKey", sc_Ui.transform, Vector3.zero).gameObject;
		sc_Ui.go_BtnKey = go_BtnKey;

		sc_Manager.sc_Player = sc_Player;
		sc_Manager.sc_Ui_InGameInfo = sc_Ui;
		sc_Manager.tm_Camera = tm_Camera;

		new GameObject("7_InApp").AddComponent<InAppPurchaser>();

		Wait(1);
	}

	// 누르고 있는 동안 매 프레임 이동, 떼면 멈춘다 (벽에 매달린 채로는 그대로)
	public void Hold(EnumList.DIR _dir, int _frames)
	{
		for(int i=0; i<_frames; i++)
		{
			sc_Player.Move(_dir);
			Wait(1);
		}
		if(!sc_Player.isClimb())
			sc_Player.MoveStop();
	}

	public void Wait(int _frames)
	{
		for(int i=0; i<_frames; i++)
			Engine.Frame(FrameTime);
	}

	private GameObject Box(string _name, Vector3 _pos, Vector3 _size, string _tag)
	{
		GameObject go = new GameObject(_name);
		go.layer = LayerMask.NameToLayer("BG");
		go.tag = _tag;
		go.transform.position = _pos;
		go.AddComponent<BoxCollider>().size = _size;
		return go;
	}

	private LifeObj Life(string _name, EnumList.LIFEOBJTYPE _type, Vector3 _pos, Vector3 _size)
	{
		GameObject go = Box(_name, _pos, _size, "Untagged");
		go.SetActive(false);
		LifeObj sc_Life = go.AddComponent<LifeObj>();
		sc_Life.Type = _type;
		go.SetActive(true);
		return sc_Life;
	}

	private Transform Child(string _name, Transform _parent, Vector3 _localPos)
	{
		Transform tm = new GameObject(_name).transform;
		tm.parent = _parent;
		tm.localPosition = _localPos;
		return tm;
	}

	// 프리팹처럼 꺼진 채로 채운 뒤 켠다
	private T Unit<T>(string _name, float _x, float _width, int _layer, string _tag) where T : UnitBase
	{
		GameObject go = new GameObject(_name);
		go.SetActive(false);
		go.layer = _layer;
		go.tag = _tag;
		go.transform.position = new Vector3(_x, 0f, 0f);

		BoxCollider coll = go.AddComponent<BoxCollider>();
		coll.center = new Vector3(0f, 0.25f, 0f);
		coll.size = new Vector3(_width, 0.5f, 0.2f);
		go.AddComponent<Animator>();

		T unit = go.AddComponent<T>();
		unit.sc_UnitAnimation = go.AddComponent<UnitAnimation>();
		unit.Size = new Vector2(_width, 0.5f);
		unit.MoveSpeed_Run = 2f;
		unit.Hp = 30;
		unit.JumpCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.3f, 0.8f), new Keyframe(0.6f, 0f));
		unit.tm_Ray = new Transform[]
		{
			Child("Ray_0", go.transform, new Vector3(-_width * 0.4f, 0.2f, 0f)),
			Child("Ray_1", go.transform, new Vector3(_width * 0.4f, 0.2f, 0f)),
		};
		Child("Bip001 Neck", go.transform, new Vector3(0f, 0.45f, 0f));
		Child("Bip001 L Finger0", go.transform, new Vector3(0.1f, 0.3f, 0f));

		UnitPlayer sc_Player = unit as UnitPlayer;
		if(sc_Player != null)
			sc_Player.go_fx_Move = Child("fx_Move", go.transform, Vector3.zero).gameObject;

		go.SetActive(true);
		return unit;
	}
}
