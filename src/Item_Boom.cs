using UnityEngine;

/// <summary>
/// The launcher's shell: it flies from where it is shown and blows up at the first BG wall, the
/// first living zombie or enemy NPC on its floor, or at the gun's range.
/// </summary>
public class Item_Boom : MonoBehaviour
{
	public float Speed = 8f;
	public float BoomReach = 1f;	//폭발 범위

	protected int	Power_Min;
	protected int	Power_Max;
	protected int	DirX;
	protected float	MoveDist;	//남은 사거리

	public void ShowBoom(EnumList.DIR _dir, int _min, int _max, Vector3 _pos, bool _show)
	{
		Power_Min = _min;
		Power_Max = _max;
		DirX = Info.GetRaydirInt(_dir);
		MoveDist = Stat.GetGunDist(5, _dir);
		transform.position = _pos;
	}

	void Update()
	{
		float step = Mathf.Min(Speed * Time.deltaTime, MoveDist);
		RaycastHit rayHit;

		if(Physics.Raycast(transform.position, new Vector3(DirX, 0f, 0f), out rayHit, step, Info.CollType_Bg))
		{
			transform.position = rayHit.point;
			step = 0f;
			MoveDist = 0f;
		}

		transform.position += new Vector3(DirX * step, 0f, 0f);
		MoveDist -= step;

		if(MoveDist <= 0f || Item_Mine.GetTarget(transform.position, step))
			Item_Mine.Boom(transform.position, BoomReach, Power_Min, Power_Max, gameObject);
	}
}
