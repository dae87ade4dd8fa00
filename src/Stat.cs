/// <summary>
/// Stats read from the equipped items' ItemInfo assets at upgrade level 0.
/// </summary>
public static class Stat
{
	/// <summary>
	/// The gun's Extent; 4.5 when the asset has none.
	/// </summary>
	public static float GetGunDist(int _gunNum, EnumList.DIR _dir)
	{
		ItemInfo info = Info.GetItemInfo(0, (int)EnumList.EQUIPWEAPON.Gun_0, _gunNum);

		if(info.Extent == null || info.Extent.Length == 0)
			return 4.5f;

		return info.Extent[0];
	}

	public static float GetHammerDelay(int _hammerNum)
	{
		return Info.GetItemInfo(0, (int)EnumList.EQUIPWEAPON.Hammer, _hammerNum).Speed[0];
	}
}
