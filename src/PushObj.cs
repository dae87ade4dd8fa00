using UnityEngine;

/// <summary>
/// A crate (tag BG_COLL_PUSH, layer BG) that the player pushes along the floor.
/// </summary>
public class PushObj : MonoBehaviour
{
	public float PushSpeed = 0.5f;

	/// <summary>
	/// Moves the crate this frame and returns its speed, or returns 0 when a BG wall stands right
	/// behind it.
	/// </summary>
	public float MoveCheck(EnumList.DIR _dir)
	{
		int x = Info.GetRaydirInt(_dir);
		BoxCollider coll = GetComponent<BoxCollider>();
		Vector3 rayPos = transform.TransformPoint(coll.center);
		float step = PushSpeed * Time.deltaTime;
		RaycastHit rayHit;

		if(Physics.Raycast(rayPos, new Vector3(x, 0f, 0f), out rayHit, coll.size.x * transform.localScale.x * 0.5f + step, Info.CollType_Bg))
			return 0f;

		transform.position += new Vector3(x * step, 0f, 0f);
		return PushSpeed;
	}
}
