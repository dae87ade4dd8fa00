/*
 * Hands out pooled objects by name and instantiates a new one from Resources only when no inactive
 * instance of that name exists. Pooled objects stay in the list for reuse. Objects with no
 * MonoBehaviour are hidden again after FxHideTime, and the others stay active until something
 * deactivates them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Reuses hidden instances of the prefabs in Resources "Prefab/Pool/" by name.
/// </summary>
public class PoolManager : MonoSingleton<PoolManager>
{
	// 스크립트가 없는 이펙트는 이 시간 뒤에 숨긴다
	public float FxHideTime = 1f;

	private List<GameObject> PoolList = new List<GameObject>();

	public GameObject Show_ObjectPool_Go(string _name, Vector3 _pos)
	{
		// Destroyed entries compare equal to null and are skipped.
		GameObject item = PoolList.Find(x => x != null && !x.activeSelf && x.name == _name);

		if(item == null)
		{
			item = Instantiate(Resources.Load("Prefab/Pool/" + _name)) as GameObject;
			// Instantiate adds "(Clone)" to the name, so renaming lets the lookup above find it
			// again.
			item.name = _name;
			PoolList.Add(item);
		}

		// Detaches it from any earlier parent. Show_ObjectPool_Link reparents it afterwards.
		item.transform.parent = null;
		item.transform.position = _pos;
		item.SetActive(true);

		if(item.GetComponent<MonoBehaviour>() == null)
			StartCoroutine(IE_Hide(item));

		return item;
	}

	public void Show_ObjectPool(string _name, Vector3 _pos)
	{
		Show_ObjectPool_Go(_name, _pos);
	}

	public void Show_ObjectPool_Link(string _name, Transform _tm)
	{
		Show_ObjectPool_Go(_name, _tm.position).transform.parent = _tm;
	}

	private IEnumerator IE_Hide(GameObject _item)
	{
		yield return new WaitForSeconds(FxHideTime);

		// The object may have been destroyed during the wait.
		if(_item != null)
			_item.SetActive(false);
	}
}
