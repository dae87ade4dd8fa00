/// <summary>
/// The game's enums in one place. Order matters where the code casts or indexes them.
/// </summary>
public class EnumList
{
	public enum UNITTYPE { character, Zombie, Npc }

	public enum NPCTYPE { Enemy, Human, All }

	// UnitBase.DirSignX 가 정수값으로 인덱스한다
	public enum DIR { None, Left, Right, Up, Down }

	public enum UNITACTION
	{
		none, idle, run, walk, jump, fall, land, down, stop, push, attack,
		damage, damageMove, damageMoveFall, death,
		climb_start, climb_ing, climb_up, climb_end, dangle, runLoop
	}

	public enum UNITYSTATESUB { none }

	public enum ANIMATIONLIST
	{
		None, baseAni, idle, runLoop, land, fall, damage, death01, down01, push01_move, walk, walk_back,
		climb_start01, climb_ing01, climb_ing02, climb_up01, climb_end01, dangle01,
		hammer01, hammer02, idle_hammer01, idle_attack01, idle_attack02
	}

	public enum FLOORSTATE { none, Water }

	public enum AXISTYPE { World, Local }

	public enum GUNATTACKTYPE { Idle, Front, Back }

	// Info.GetItemInfo 의 타입 0..4
	public enum EQUIPWEAPON { Gun_0, Gun_1, Armor, Hammer, Item }

	// 아이템 번호가 그대로 타입이 된다, None 은 어느 번호도 아니다
	public enum ITEMTYPE { None = -1, Heal = 0, Bullet = 1, Boom = 2 }

	public enum HAMMERTYPE { Base, Fire, Heal, Light, Bullet }

	public enum ARMORTYPE { Base, AutoHeal, AutoReload }

	public enum LIFEOBJTYPE { Door, HammerFront, HammerUp, HammerDown, Key }

	public enum CAMERASHAKE { weak, middle, strong }

	public enum BASEINFOTYPE { Money_0, CashCount, AllStageLv }

	public enum MENU { InGame, StageComplete, GameOver }

	public enum EVENTLIST { none }
}
