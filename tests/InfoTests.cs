/*
 * Checks the static helpers of Info by their outputs alone: level scaling tables that give zero
 * past their levels, floor bands, three-star codes, slash-separated int lists, box overlap, item
 * assets, names, colours, rotations, distances, layer masks and a named child search. The
 * StageLevel test clears the class's private static instance by reflection, so that each
 * GetInstance after it must build a new one. The test then checks that this one object is shared
 * by later calls and survives Save.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The static rules of Info (job 14) and the StageLevel asset (job 15).
/// </summary>
public class InfoTests
{
	[Fact]
	public void Job14_LevelScalingGivesZeroOutsideTheLevels()
	{
		Assert.Equal(53, Info.GetZombieLvPower(2, 30));
		Assert.Equal(71, Info.GetZombieLvPower(3, 30));
		// Levels past the table, and level -1 below it, give 0 rather than throwing.
		Assert.Equal(0, Info.GetZombieLvPower(4, 30));
		Assert.Equal(30, Info.GetZombieLvHp(1, 10));
		Assert.Equal(0, Info.GetZombieLvHp(-1, 10));
		Assert.Equal(35, Info.GetNpcLvDef(2, 5));
		Assert.Equal(0, Info.GetNpcLvDef(4, 5));
	}

	[Fact]
	public void Job14_FloorBandsAreHalfOpen()
	{
		// Each position maps to the floor number of the band it falls in, so 7.2 is already in
		// floor 5's band.
		Assert.Equal(0, Info.GetFloorNum(1.19f));
		Assert.Equal(2, Info.GetFloorNum(2.6f));
		Assert.Equal(5, Info.GetFloorNum(7.2f));
	}

	[Fact]
	public void Job14_StarCodesRoundTripAndCount()
	{
		// Codes 0 to 7 each decode to a bool[3] that encodes back to the same code.
		for(int i=0; i<8; i++)
			Assert.Equal(i, Info.GetStar_Int(Info.GetStar_bool(i)));

		// Codes above 7 are not read bit by bit: 8 gives all three stars, 9 gives none, and 9
		// counts 0 stars.
		Assert.Equal(new bool[]{true, true, true}, Info.GetStar_bool(8));
		Assert.Equal(new bool[3], Info.GetStar_bool(9));
		Assert.Equal(2, Info.GetStar_int_Count(6));
		Assert.Equal(0, Info.GetStar_int_Count(9));
	}

	[Fact]
	public void Job14_SlashArraysRoundTrip()
	{
		Assert.Equal(new int[]{1, 22, 3}, Info.GetStringToArray("1/22/3"));
		Assert.Equal("1/22/3", Info.GetArrayToString(new int[]{1, 22, 3}));
		Assert.Equal(string.Empty, Info.GetArrayToString(new int[0]));
		// Empty input is not symmetric: an empty array gives an empty string, but an empty string
		// throws instead of giving an empty array.
		Assert.Throws<System.FormatException>(() => Info.GetStringToArray(""));
	}

	[Fact]
	public void Job14_BoxesOverlapWhenTheyTouch()
	{
		// The first two vectors are one box's corners, (0,0) and (1,1), and the last two the
		// other's. Boxes sharing only the point (1,1) overlap, while a 0.1 gap on x or on y
		// separates them.
		Assert.True(Info.GetBoxColl(new Vector2(0, 0), new Vector2(1, 1), new Vector2(1, 1), new Vector2(2, 2)));
		Assert.False(Info.GetBoxColl(new Vector2(0, 0), new Vector2(1, 1), new Vector2(1.1f, 0), new Vector2(2, 1)));
		Assert.False(Info.GetBoxColl(new Vector2(0, 0), new Vector2(1, 1), new Vector2(0, 1.1f), new Vector2(1, 2)));
	}

	[Fact]
	public void Job14_EveryItemLoadsItsShippedAsset()
	{
		// Loads every item of every inventory type, so any item whose asset is missing or fails to
		// parse fails this test.
		for(int type=0; type<Info.InvenTypeCount; type++)
			for(int item=0; item<Info.GetInvenItemCount(type); item++)
				Assert.NotNull(Info.GetItemInfo(0, type, item));

		ItemInfo gun = Info.GetItemInfo(0, 1, 2);
		Assert.Equal(Info.ItemMaxLv, gun.Power.Length);
		Assert.Equal(6f, Stat.GetGunDist(2, EnumList.DIR.Right));
		// Type 0 item 2 gives the very same object as type 1 item 2, so both types resolve to one
		// cached asset.
		Assert.Same(gun, Info.GetItemInfo(0, 0, 2));
		Assert.Null(Info.GetItemInfo(1, 0, 0));
		Assert.Equal(4, Info.GetInvenItemCount(7));
	}

	[Fact]
	public void Job14_NamesAndColoursByType()
	{
		Assert.Equal("item_gun", Info.GetItemTypeImgName(EnumList.EQUIPWEAPON.Gun_1));
		Assert.Equal("img_armor3", Info.GetItemImgName(EnumList.EQUIPWEAPON.Armor, 3));
		Assert.Equal("common_25_exit", Info.GetItemTypeImgName(EnumList.EQUIPWEAPON.Hammer, 1, 0));
		Assert.Equal("magazine", Info.GetItemTypeName(EnumList.EQUIPWEAPON.Item, 0, 1));
		Assert.Equal(string.Empty, Info.GetItemTypeName(EnumList.EQUIPWEAPON.Item, 0, 9));

		Assert.Equal(Color.yellow, Info.GetItemColor(2));
		Color grey = Info.GetItemColor(9);
		// A type with no colour of its own, such as 9, falls back to a grey whose green channel is
		// 135/255.
		Assert.Equal(135f / 255f, grey.g, 3);
	}

	[Fact]
	public void Job14_DirectionsRotationsAndLayers()
	{
		Assert.Equal(-1f, (Info.GetRotationDir(EnumList.DIR.Left) * Vector3.right).x, 3);
		Assert.Equal(1f, (Info.GetRotationDir(EnumList.DIR.Right) * Vector3.right).x, 3);
		Assert.Equal(1, Info.GetRaydirInt(EnumList.DIR.Left, true));
		Assert.Equal(0, Info.GetRaydirInt(EnumList.DIR.Up));
		Assert.Equal(2f, Info.Distance(1f, 3f));
		// FastDistance adds the absolute axis differences: 1 + 2 + 3 = 6.
		Assert.Equal(6f, Info.FastDistance(Vector3.zero, new Vector3(1, -2, 3)));
		Assert.Equal(1 << 8, Info.CollType_Bg);
		Assert.Equal(1 << 9, Info.CollType_Zombie);
	}

	[Fact]
	public void Job14_GetFindTmSearchesChildrenBeforeTheirSubtrees()
	{
		UnityEngine.SceneManagement.SceneManager.LoadScene(0);
		// Builds Root with children A and Target, and A with its own child Target, so two
		// transforms share the searched name.
		Transform root = new GameObject("Root").transform;
		Transform a = new GameObject("A").transform;
		Transform deep = new GameObject("Target").transform;
		Transform near = new GameObject("Target").transform;
		a.parent = root;
		deep.parent = a;
		near.parent = root;

		// Both searches give the Target under A, not Root's direct child of the same name.
		Assert.Same(deep, Info.GetFindTm("Target", root));
		Assert.Same(deep, Info.GetFindTm("Target", a));
		Assert.Null(Info.GetFindTm("None", root));
	}

	[Fact]
	public void Job15_StageLevelLoadsOnceSetsLevelZeroAndSaveMakesOne()
	{
		FieldInfo instance = typeof(StageLevel).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static);
		instance.SetValue(null, null);
		// With no instance, Save itself makes one, and its Lv0 list is empty.
		StageLevel.Save();
		Assert.Empty(StageLevel.GetInstance().Lv0);

		instance.SetValue(null, null);
		StageLevel level = StageLevel.GetInstance();
		Assert.Same(level, StageLevel.GetInstance());
		// A fresh instance has StageMaxCount entries in Lv0 with only stage 0 marked.
		Assert.Equal(Info.StageMaxCount, level.Lv0.Count);
		Assert.True(level.Lv0[0]);
		Assert.False(level.Lv0[1]);

		level.Set(0, 1, true);
		level.Set(1, 1, true);
		Assert.True(level.Lv0[1]);
		Assert.False(level.Lv1[1]);
		// Stage 1 is unmarked again before Save, so the saved Lv0 matches how it began.
		level.Set(0, 1, false);

		StageLevel.Save();
		Assert.Same(level, StageLevel.GetInstance());
	}
}
