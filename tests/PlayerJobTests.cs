/*
 * Plays the example level through Level, which builds the scene with a five-value equipment list
 * and advances it by frames with Wait, or with a direction held with Hold. The tests check
 * running, pushing, climbing, jumps and falls, guns, hammer perks, items, damage and stage end by
 * positions, HP, unit states and the manager's UI values. Place moves a unit and applies the move
 * at once. Test parallelization is turned off for the whole assembly because all tests share the
 * engine's static component list and scene.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The player's jobs, played on the example's level through the player's public calls and frames.
/// </summary>
public class PlayerJobTests
{
	private const EnumList.DIR L = EnumList.DIR.Left;
	private const EnumList.DIR R = EnumList.DIR.Right;

	/// <summary>
	/// By the tests that vary them, the five values choose the first gun, second gun, armor, hammer
	/// and item. Giving none means {0, 1, 0, 0, 0}.
	/// </summary>
	private static Level New(params int[] _equip)
	{
		return new Level(_equip.Length == 0 ? new int[]{0, 1, 0, 0, 0} : _equip);
	}

	private static void Place(UnitBase _unit, float _x, float _y = 0f)
	{
		// The move is applied through PositionUpdate before the next frame runs, so that frame
		// starts from the new spot.
		_unit.SetUnitPos(new Vector3(_x, _y, 0f));
		_unit.PositionUpdate();
	}

	private static float X(UnitBase _unit)
	{
		return _unit.Tm.position.x;
	}

	[Fact]
	public void Job1_RunStopsAtAWallAndTheCameraFollows()
	{
		Level level = New();
		UnitPlayer player = level.sc_Player;

		// From the start at x 0 the player cannot move right at all and stays idle.
		level.Hold(R, 15);
		Assert.Equal(0f, X(player), 2);
		Assert.Equal(EnumList.UNITACTION.idle, player.MainState);

		Place(player, 8f);
		level.Hold(L, 40);
		// From x 8, running left for 40 frames stops between 7 and 7.1, where the wall stands.
		Assert.InRange(X(player), 7f, 7.1f);

		level.Wait(60);
		// After 60 still frames the camera's x matches the player's to one decimal place.
		Assert.Equal(X(player), level.sc_Manager.tm_Camera.position.x, 1);
	}

	[Fact]
	public void Job2_PushACrateUntilAWallStandsBehindIt()
	{
		Level level = New();
		Place(level.sc_Player, 8.5f);

		// From 8.5, running right for 45 frames pushes the crate until it sits between 9.5 and
		// 9.8.
		level.Hold(R, 45);
		float crateX = level.sc_Crate.transform.position.x;
		Assert.InRange(crateX, 9.5f, 9.8f);

		// With the crate at 11.7, just before a wall, pushing moves it at most 0.1, and MoveCheck
		// reports no room to the right.
		level.sc_Crate.transform.position = new Vector3(11.7f, 0.2f, 0f);
		Place(level.sc_Player, 11.45f);
		level.Hold(R, 30);
		Assert.InRange(level.sc_Crate.transform.position.x, 11.7f, 11.8f);
		Assert.Equal(0f, level.sc_Crate.MoveCheck(R));
	}

	[Fact]
	public void Job3_ClimbOntoTheLedgeAndJumpOffTheWall()
	{
		Level level = New();
		UnitPlayer player = level.sc_Player;
		Place(player, 4.6f);

		// At 4.6, running right reaches the wall and starts the climb. Three jumps of 20 frames
		// each lift the player onto the ledge at y 1.5, on floor 1.
		level.Hold(R, 10);
		Assert.Equal(EnumList.UNITACTION.climb_ing, player.MainState);
		for(int i=0; i<3; i++)
		{
			player.OnJump(R);
			level.Wait(20);
		}
		Assert.Equal(EnumList.UNITACTION.idle, player.MainState);
		Assert.Equal(1.5f, player.Tm.position.y, 2);
		Assert.Equal(1, player.FloorNum);

		level = New();
		player = level.sc_Player;
		Place(player, 4.6f);
		level.Hold(R, 10);
		player.OnJump(R);
		level.Wait(20);
		// After one climb jump, a jump to the left leaves the wall, and the player lands on the
		// ground at y 0 left of x 5.
		player.OnJump(L);
		Assert.Equal(EnumList.UNITACTION.jump, player.MainState);
		level.Wait(60);
		Assert.Equal(EnumList.UNITACTION.idle, player.MainState);
		Assert.Equal(0f, player.Tm.position.y, 2);
		Assert.True(X(player) < 5f);
	}

	[Fact]
	public void Job4_JumpFallDropAndDieBelowTheLevel()
	{
		Level level = New();
		UnitPlayer player = level.sc_Player;

		player.OnJump(R);
		level.Wait(9);
		// A jump rises above y 0.6 within 9 frames and has landed idle by frame 29.
		Assert.True(player.Tm.position.y > 0.6f);
		level.Wait(20);
		Assert.Equal(EnumList.UNITACTION.idle, player.MainState);
		Assert.Equal(0f, player.Tm.position.y, 2);

		// off the ledge onto the floor
		Place(player, 6.5f, 1.5f);
		// Running right from 6.5 on the ledge runs off its end and falls to floor 0.
		level.Hold(R, 12);
		level.Wait(40);
		Assert.Equal(0f, player.Tm.position.y, 2);
		Assert.Equal(0, player.FloorNum);
		Assert.Equal(EnumList.UNITACTION.idle, player.MainState);

		// let go of the wall
		Place(player, 4.6f);
		level.Hold(R, 10);
		player.OnJump(R);
		level.Wait(20);
		// OnDown while hanging on the wall drops the player, who reaches the ground within 30
		// frames.
		player.OnDown();
		Assert.Equal(EnumList.UNITACTION.down, player.MainState);
		level.Wait(30);
		Assert.Equal(0f, player.Tm.position.y, 2);

		// into the pit
		Place(player, -3.5f);
		// Running left from -3.5 falls into the pit, and falling out of the level kills the player
		// with HP set to 0.
		level.Hold(L, 20);
		level.Wait(40);
		Assert.Equal(EnumList.UNITACTION.death, player.MainState);
		Assert.Equal(0, player.CurrentHp);
	}

	[Fact]
	public void Job5_ShootTheNearestOrAllInRangeOnTheNearerSide()
	{
		Level level = New();
		UnitPlayer player = level.sc_Player;
		UnitZombie[] zombie = level.sc_Zombies;

		// -1: zombie 0 at -3 is nearer than zombie 1 at 2.2
		player.Attack(0, EnumList.DIR.None);
		Assert.True(zombie[0].CurrentHp < 30);
		Assert.Equal(30, zombie[1].CurrentHp);
		// One shot spends one of the first gun's 30 bullets.
		Assert.Equal(29, level.sc_Manager.UiBullet[0]);

		Place(player, 1f);
		level.Wait(15);
		// From x 1, zombie 1 at 2.2 is the nearest, so the single-target gun leaves zombie 2
		// further right untouched.
		player.Attack(0, EnumList.DIR.None);
		Assert.True(zombie[1].CurrentHp < 30);
		Assert.Equal(30, zombie[2].CurrentHp);

		level.Wait(15);
		int hp1 = zombie[1].CurrentHp;
		// Gun 1 hits every target in range on one side: both zombies lose HP, and zombie 1 is
		// pushed past 2.2.
		player.Attack(1, EnumList.DIR.None);
		Assert.True(zombie[1].CurrentHp < hp1);
		Assert.True(zombie[2].CurrentHp < 30);
		level.Wait(10);
		Assert.True(X(zombie[1]) > 2.2f);

		// Only the enemy NPC stands on the nearer side: the multi-hit gun hits it too.
		Place(zombie[2], 2.8f);
		Place(player, 3.5f);
		level.Wait(15);
		int npcHp = level.sc_Npc.CurrentHp;
		player.Attack(1, EnumList.DIR.None);
		Assert.True(level.sc_Npc.CurrentHp < npcHp);
	}

	[Fact]
	public void Job5_TwoZombiesAtOneDistanceAreBothHit()
	{
		Level level = New();
		// Zombie 2 is put on zombie 1's spot, so both stand at the same distance and the multi-hit
		// gun hits both.
		Place(level.sc_Zombies[2], 2.2f);
		Place(level.sc_Player, 1f);
		level.Wait(1);

		level.sc_Player.Attack(1, EnumList.DIR.None);
		Assert.True(level.sc_Zombies[1].CurrentHp < 30);
		Assert.True(level.sc_Zombies[2].CurrentHp < 30);
	}

	[Fact]
	public void Job5_FlameBurnsLauncherShellBlowsUpAndAnEmptyGunShakes()
	{
		// Guns 4 and 5 fill the two gun slots.
		Level level = New(4, 5, 0, 0, 0);
		UnitPlayer player = level.sc_Player;
		UnitZombie zombie = level.sc_Zombies[1];
		Place(player, 1f);
		level.Wait(1);

		// The flame hurts at once and keeps burning for the next 20 frames, without moving the
		// zombie from 2.2.
		player.Attack(0, EnumList.DIR.None);
		int hp = zombie.CurrentHp;
		Assert.True(hp < 30);
		level.Wait(20);
		Assert.True(zombie.CurrentHp < hp);
		Assert.Equal(2.2f, X(zombie), 2);

		hp = zombie.CurrentHp;
		// Six launcher shots, 35 frames apart, each hurt the zombie or find it dead, and they
		// empty the magazine. A seventh shot with no ammo only sets the bullet UI shake above 0.
		for(int i=0; i<6; i++)
		{
			player.Attack(1, EnumList.DIR.None);
			level.Wait(10);
			Assert.True(zombie.CurrentHp < hp || !zombie.isLife());
			hp = zombie.CurrentHp;
			level.Wait(25);
		}
		Assert.Equal(0, level.sc_Manager.UiBullet[1]);

		player.Attack(1, EnumList.DIR.None);
		Assert.True(level.sc_Manager.UiBulletShake > 0f);
	}

	[Fact]
	public void Job6_HammerKnocksBackAndFinishesAWeakenedZombie()
	{
		Level level = New();
		UnitPlayer player = level.sc_Player;
		UnitZombie zombie = level.sc_Zombies[1];
		UnitNpc npc = level.sc_Npc;
		Place(npc, 1.5f);
		npc.SetDir(R);
		// The NPC faces right just left of the player, and zombie 1, at 14 HP, is within reach on
		// the right.
		Place(player, 1.6f);
		zombie.CurrentHp = 14;
		level.Wait(1);

		// One blow takes zombie 1 from 14 to between 1 and 9 and also hits the NPC behind. The
		// zombie is knocked past 2.5 and the NPC to the left of 1.5. The weakened zombie goes into
		// finish mode and stops.
		player.OnHammer();
		Assert.InRange(zombie.CurrentHp, 1, 9);
		Assert.True(npc.CurrentHp < 30);
		level.Wait(20);
		Assert.True(X(zombie) > 2.5f);
		Assert.True(X(npc) < 1.5f);
		Assert.True(zombie.isFinishMode());
		Assert.Equal(EnumList.UNITACTION.stop, zombie.MainState);

		// Five frames of running right bring the player to the stopped zombie. A second blow kills
		// it, and 70 frames later its GameObject is inactive.
		level.Hold(R, 5);
		player.OnHammer();
		level.Wait(20);
		Assert.Equal(EnumList.UNITACTION.death, zombie.MainState);
		level.Wait(70);
		Assert.False(zombie.gameObject.activeSelf);

		// An enemy NPC within reach on the right is hit too.
		Place(npc, X(player) + 0.5f);
		int hp = npc.CurrentHp;
		level.Wait(1);
		player.OnHammer();
		Assert.True(npc.CurrentHp < hp);
	}

	/// <summary>
	/// Builds a level with the given hammer, sets zombie 1's HP, waits one frame so positions
	/// settle, then strikes once from x 1.6.
	/// </summary>
	private static Level HammerOnce(int _hammer, int _zombieHp)
	{
		Level level = New(0, 1, 0, _hammer, 0);
		level.sc_Zombies[1].CurrentHp = _zombieHp;
		Place(level.sc_Player, 1.6f);
		level.Wait(1);
		level.sc_Player.OnHammer();
		return level;
	}

	[Fact]
	public void Job6_HammerPerksFireHealLightAndBullet()
	{
		// Hammer 1 sets fire: zombie 1 keeps losing HP for 20 frames after the blow.
		Level level = HammerOnce(1, 30);
		int hp = level.sc_Zombies[1].CurrentHp;
		level.Wait(20);
		Assert.True(level.sc_Zombies[1].CurrentHp < hp);

		level = New(0, 1, 0, 2, 0);
		level.sc_Player.Damage(20, L);
		Place(level.sc_Player, 1.6f);
		level.Wait(1);
		level.sc_Player.OnHammer();
		// Hammer 2 heals on a hit: 20 damage less defence 1 leaves 81 HP, and the blow adds 3,
		// giving 84.
		Assert.Equal(81 + 3, level.sc_Player.CurrentHp);

		level = HammerOnce(3, 30);
		// Hammer 3 adds lightning: zombie 2 is untouched by the blow itself but loses HP within 15
		// frames.
		Assert.Equal(30, level.sc_Zombies[2].CurrentHp);
		level.Wait(15);
		Assert.True(level.sc_Zombies[2].CurrentHp < 30);

		level = New(0, 1, 0, 4, 0);
		UnitPlayer player = level.sc_Player;
		player.Attack(1, EnumList.DIR.Right);
		level.Wait(30);
		player.Attack(1, EnumList.DIR.Right);
		// Two shots take the second gun from 12 to 10. Hammer 4 then holds that count for
		// HammerGunLoadAmount hits and gives 2 bullets back on the next hit.
		Assert.Equal(10, level.sc_Manager.UiBullet[1]);
		Place(player, 1.6f);
		// The 1000 HP keeps the zombie alive through every blow, and it is placed back at 2.2 each
		// time because the knockback moves it.
		level.sc_Zombies[1].Hp = level.sc_Zombies[1].CurrentHp = 1000;
		for(int i=0; i<=Info.HammerGunLoadAmount; i++)
		{
			Assert.Equal(10, level.sc_Manager.UiBullet[1]);
			Place(level.sc_Zombies[1], 2.2f);
			level.Wait(1);
			player.OnHammer();
			level.Wait(20);
		}
		Assert.Equal(12, level.sc_Manager.UiBullet[1]);
	}

	[Fact]
	public void Job7_HammerTheDoorOpenAndKnockBackZombiesNearby()
	{
		Level level = New();
		Place(level.sc_Player, 1f);
		level.Wait(1);

		// The door takes three blows 40 frames apart. By the time it opens, zombie 1 behind it has
		// been hurt and knocked past 2.5, while zombie 2 further on is unhurt.
		for(int i=0; i<3; i++)
		{
			Assert.False(level.sc_Door.isOpen());
			level.sc_Player.OnHammer();
			level.Wait(40);
		}
		Assert.True(level.sc_Door.isOpen());
		Assert.True(level.sc_Zombies[1].CurrentHp < 30);
		Assert.True(X(level.sc_Zombies[1]) > 2.5f);
		Assert.Equal(30, level.sc_Zombies[2].CurrentHp);
	}

	[Fact]
	public void Job8_ItemsHealRefillAfterTheIconArrivesAndLayAMine()
	{
		Level level = New();
		// 41 damage less defence 1 leaves 60 HP, and the first item heals back to 89 or 90.
		level.sc_Player.Damage(41, L);
		level.sc_Player.OnItem();
		Assert.InRange(level.sc_Player.CurrentHp, 89, 90);

		// Item 1 refills the first gun: one frame after use the count is still 29, and it reaches
		// 30 only within 30 more frames.
		level = New(0, 1, 0, 0, 1);
		level.sc_Player.Attack(0, EnumList.DIR.Right);
		level.sc_Player.OnItem();
		level.Wait(1);
		Assert.Equal(29, level.sc_Manager.UiBullet[0]);
		level.Wait(30);
		Assert.Equal(30, level.sc_Manager.UiBullet[0]);

		// Item 2 lays a mine at 1.5 that goes off within a frame, hurting zombie 1 but not zombie
		// 2, and leaves no Item_Mine object behind.
		level = New(0, 1, 0, 0, 2);
		Place(level.sc_Player, 1.5f);
		level.Wait(1);
		level.sc_Player.OnItem();
		level.Wait(1);
		Assert.True(level.sc_Zombies[1].CurrentHp < 30);
		Assert.Equal(30, level.sc_Zombies[2].CurrentHp);
		Assert.False(GameObject.FindObjectOfType(typeof(Item_Mine)) != null);
	}

	[Fact]
	public void Job9_TheKeyButtonOpensTheKeyBoxAndHidesItself()
	{
		Level level = New();
		// At -2.5 the key action opens the key box and hides the key button.
		Place(level.sc_Player, -2.5f);
		level.Wait(1);

		level.sc_Player.TriggerItemAction();
		Assert.True(level.sc_KeyBox.isOpen());
		Assert.False(level.go_BtnKey.activeSelf);
	}

	[Fact]
	public void Job10_DamageLessDefAtLeastFiveThenDeathAndGameOver()
	{
		Level level = New();
		UnitPlayer player = level.sc_Player;

		// Damage is reduced by defence 1 and never goes below 5: 31 takes 30 (100 to 70), and 2
		// takes 5 (70 to 65).
		player.Damage(31, L);
		Assert.Equal(70, player.CurrentHp);
		player.Damage(2, L);
		Assert.Equal(65, player.CurrentHp);
		Assert.Equal(65, level.sc_Manager.UiHp);

		player.Damage(100, L);
		Assert.Equal(EnumList.UNITACTION.death, player.MainState);
		// After death the game still counts as playing 30 frames later, and it shows GameOver by
		// frame 70.
		level.Wait(30);
		Assert.True(level.sc_Manager.isGamePlay());
		level.Wait(40);
		Assert.Equal(EnumList.MENU.GameOver, level.sc_Manager.GetMode());

		// Armor 4 gives defence 5, yet DamageKill still kills outright.
		level = New(0, 1, 4, 0, 0);
		Assert.Equal(5, level.sc_Player.Def);
		level.sc_Player.DamageKill();
		Assert.Equal(EnumList.UNITACTION.death, level.sc_Player.MainState);
	}

	[Fact]
	public void Job11_ArmorPerksAutoHealAndAutoReload()
	{
		// Armor 1 heals over time: 31 damage leaves 70 HP, and 65 frames later HP is 75.
		Level level = New(0, 1, 1, 0, 0);
		level.sc_Player.Damage(31, L);
		level.Wait(65);
		Assert.Equal(75, level.sc_Player.CurrentHp);

		// Armor 2 reloads the first gun by itself. Five shots leave 25, still 25 after 380 more
		// frames, and 28 after 60 frames past that.
		level = New(0, 1, 2, 0, 0);
		for(int i=0; i<5; i++)
		{
			level.sc_Player.Attack(0, EnumList.DIR.Right);
			level.Wait(10);
		}
		level.Wait(380);
		Assert.Equal(25, level.sc_Manager.UiBullet[0]);
		level.Wait(60);
		Assert.Equal(28, level.sc_Manager.UiBullet[0]);
	}

	[Fact]
	public void Job12_StageCompleteKeepsThePlayerRunningRight()
	{
		Level level = New();
		foreach(UnitZombie zombie in level.sc_Zombies)
			zombie.Damage(0f, 100, 0f);
		level.Wait(1);
		// Killing every zombie does not end the stage on its own.
		Assert.True(level.sc_Manager.isGamePlay());

		level.sc_Npc.Damage(100, L);
		level.Wait(1);
		// The NPC's death ends the stage, and after that damage no longer lowers the player's HP.
		Assert.Equal(EnumList.MENU.StageComplete, level.sc_Manager.GetMode());
		level.sc_Player.Damage(50, L);
		Assert.Equal(100, level.sc_Player.CurrentHp);

		float x = X(level.sc_Player);
		level.Wait(15);
		// On stage complete the player keeps running right, about one unit in 15 frames.
		Assert.Equal(x + 1f, X(level.sc_Player), 1);
	}
}
