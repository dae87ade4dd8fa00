using UnityEngine;

/// <summary>
/// A mine laid by the Boom item: it blows up when a living zombie or enemy NPC on its floor comes
/// within reach, hurting each one within reach, and then hides.
/// </summary>
public class Item_Mine : MonoBehaviour
{
	protected int	Power_Min;
	protected int	Power_Max;
	protected float	Reach;

	public void ShowMine(int _min, int _max, float _reach, Vector3 _pos)
	{
		Power_Min = _min;
		Power_Max = _max;
		Reach = _reach;
		transform.position = _pos;
	}

	void Update()
	{
		if(GetTarget(transform.position, Reach))
			Boom(transform.position, Reach, Power_Min, Power_Max, gameObject);
	}

	/// <summary>
	/// Whether a living zombie or enemy NPC on the floor of _pos stands within _reach of it.
	/// </summary>
	public static bool GetTarget(Vector3 _pos, float _reach)
	{
		return Hit(_pos, _reach, 0, 0, false);
	}

	/// <summary>
	/// Hurts each living zombie and enemy NPC within _reach on the floor of _pos for
	/// Random.Range(_min, _max + 1), then hides _item.
	/// </summary>
	public static void Boom(Vector3 _pos, float _reach, int _min, int _max, GameObject _item)
	{
		Hit(_pos, _reach, _min, _max, true);
		_item.SetActive(false);
	}

	private static bool Hit(Vector3 _pos, float _reach, int _min, int _max, bool _damage)
	{
		bool isHit = false;
		int floor = Info.GetFloorNum(_pos.y);
		Manager manager = Manager.Instance;

		for(int i=0; i<manager.GetZombieCount(); i++)
		{
			UnitZombie zombie = manager.ZombieList[i];
			if(zombie.isLife() && zombie.FloorNum == floor && Mathf.Abs(zombie.GetDist(_pos.x)) <= _reach)
			{
				isHit = true;
				if(_damage)
					zombie.Damage(_pos.x, Random.Range(_min, _max + 1), 0.5f);
			}
		}

		for(int i=0; i<manager.GetNpcCount(EnumList.NPCTYPE.Enemy); i++)
		{
			UnitNpc npc = manager.GetNpc(EnumList.NPCTYPE.Enemy, i);
			if(npc.isLife() && npc.FloorNum == floor && Mathf.Abs(npc.GetDist(_pos.x)) <= _reach)
			{
				isHit = true;
				if(_damage)
					npc.Damage(Random.Range(_min, _max + 1), 0.5f);
			}
		}

		return isHit;
	}
}
