using UnityEngine;

/// <summary>
/// A door, a hammer target or a key box on the BG layer behind the units. It opens at 0 HP, or
/// by key, and then lets nothing hit it.
/// </summary>
public class LifeObj : MonoBehaviour
{
	public EnumList.LIFEOBJTYPE Type;
	public int Hp = 3;
	public int CurrentHp = 3;

	private bool bOpen;

	void Awake()
	{
		CurrentHp = Hp;
	}

	public float GetPosX()
	{
		return transform.position.x;
	}

	public void Damage(int _power)
	{
		if(bOpen) return;

		CurrentHp -= _power;
		if(CurrentHp <= 0)
			Open();
	}

	public void Open()
	{
		bOpen = true;
		GetComponent<BoxCollider>().enabled = false;
	}

	public bool isOpen()
	{
		return bOpen;
	}

	// 아직 닫혀 있으면 열쇠를 쓸 수 있다
	public bool ItemKeyCheck()
	{
		return !bOpen;
	}
}
