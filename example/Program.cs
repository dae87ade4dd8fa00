/*
 * Reads space-separated commands from standard input, drives the level with them, and prints one
 * state line after each accepted command. Main builds the Level from up to five integer arguments,
 * then loops until input ends or "quit" is read. Commands that need a number are checked before
 * the switch. A rejected or unknown command prints a message and skips the readout. Purchase
 * results print whenever the callback set before the loop fires.
 */
using System;
using System.Text;
using UnityEngine;

/// <summary>
/// The start: builds the level and plays it from commands typed on standard input, printing one
/// readout line after each. Arguments: the equipped items gun0 gun1 armor hammer item.
/// </summary>
public static class Program
{
	/// <summary>
	/// "buy N" indexes this with N - 1, so "buy 1" picks productId1.
	/// </summary>
	private static string[] ProductIds = new string[]
	{
		InAppPurchaser.productId1, InAppPurchaser.productId2, InAppPurchaser.productId3,
		InAppPurchaser.productId4, InAppPurchaser.productId5
	};

	public static void Main(string[] _args)
	{
		// Slots with no argument keep these defaults, e.g. arguments "3 2" give {3, 2, 0, 0, 0}.
		// Arguments past the fifth are ignored, and int.Parse throws on a non-numeric one.
		int[] equip = new int[]{0, 1, 0, 0, 0};
		for(int i=0; i<_args.Length && i<equip.Length; i++)
			equip[i] = int.Parse(_args[i]);

		Level level = new Level(equip);
		UnitPlayer player = level.sc_Player;
		// Only left and right change lastDir, so jump leaps toward the last walked direction, or
		// the starting facing if the player has not walked yet.
		EnumList.DIR lastDir = player.Dir;
		InAppPurchaser.Instance.SetPurchaseEvent(x => Console.WriteLine("purchase: " + x));
		Console.WriteLine(Readout(level));

		string line;
		while((line = Console.ReadLine()) != null)
		{
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if(words.Length == 0) continue;
			if(words[0] == "quit") break;

			int n = 1;
			bool needsNumber = words[0] == "left" || words[0] == "right" || words[0] == "shoot" || words[0] == "hit" || words[0] == "wait" || words[0] == "buy";
			// Commands without a number keep n at 1, which they never read. A bad number hits the
			// continue below, so the 0 that a failed TryParse leaves in n is never used.
			if(needsNumber && (words.Length < 2 || !int.TryParse(words[1], out n)))
			{
				Console.WriteLine(words[0] + ": needs a number");
				continue;
			}

			switch(words[0])
			{
			case "left":
			case "right":
				lastDir = words[0] == "left" ? EnumList.DIR.Left : EnumList.DIR.Right;
				// "left 0" runs no frames, but Hold still stops the player unless they are
				// climbing.
				level.Hold(lastDir, n);
				break;
			case "jump":	player.OnJump(lastDir);	level.Wait(1);	break;
			case "down":	player.OnDown();		level.Wait(1);	break;
			case "shoot":
				// Only two buttons exist, matching the two slots of Manager.UiBullet.
				if(n < 0 || n > 1)
				{
					Console.WriteLine("shoot: button 0 or 1");
					continue;
				}
				player.Attack(n, EnumList.DIR.None);
				level.Wait(1);
				break;
			case "hammer":	player.OnHammer();		level.Wait(1);	break;
			case "item":	player.OnItem();		level.Wait(1);	break;
			case "key":		player.TriggerItemAction();	level.Wait(1);	break;
			// The hit comes from the player's own facing direction.
			case "hit":		player.Damage(n, player.Dir);	level.Wait(1);	break;
			// A zero or negative count runs no frames but still prints the readout.
			case "wait":	level.Wait(n);	break;
			case "buy":
				if(n < 1 || n > ProductIds.Length)
				{
					Console.WriteLine("buy: 1 to " + ProductIds.Length);
					continue;
				}
				// buy and restore run no frames, and their outcome arrives through the purchase
				// callback.
				InAppPurchaser.Instance.BuyProductID(ProductIds[n - 1]);
				break;
			case "restore":	InAppPurchaser.Instance.RestorePurchase();	break;
			default:
				Console.WriteLine("unknown command: " + words[0] + " (left N, right N, jump, down, shoot 0|1, hammer, item, key, hit N, wait N, buy 1..5, restore, quit)");
				// continue, unlike break, skips the readout below.
				continue;
			}

			Console.WriteLine(Readout(level));
		}
	}

	private static string Readout(Level _level)
	{
		Manager manager = _level.sc_Manager;
		UnitPlayer player = _level.sc_Player;
		StringBuilder sb = new StringBuilder();

		sb.AppendFormat("player x={0:F2} y={1:F2} {2} hp={3}/{4} bullets={5}/{6} weapon={7}",
			player.Tm.position.x, player.Tm.position.y, player.MainState, player.CurrentHp, player.Hp,
			manager.UiBullet[0], manager.UiBullet[1], manager.WeaponEquip);

		// A deactivated zombie prints "hidden" in place of its state, and " finish" is added while
		// it is in finish mode.
		foreach(UnitZombie zombie in _level.sc_Zombies)
			sb.AppendFormat(" | {0} x={1:F2} hp={2} {3}{4}", zombie.name, zombie.Tm.position.x, zombie.CurrentHp,
				zombie.gameObject.activeSelf ? zombie.MainState.ToString() : "hidden", zombie.isFinishMode() ? " finish" : "");

		UnitNpc npc = _level.sc_Npc;
		sb.AppendFormat(" | npc x={0:F2} hp={1} {2}", npc.Tm.position.x, npc.CurrentHp,
			npc.gameObject.activeSelf ? npc.MainState.ToString() : "hidden");

		sb.AppendFormat(" | door {0} key box {1} key button {2} crate x={3:F2} | money {4} cash {5} | {6}",
			_level.sc_Door.isOpen() ? "open" : "closed", _level.sc_KeyBox.isOpen() ? "open" : "closed",
			_level.go_BtnKey.activeSelf ? "shown" : "hidden", _level.sc_Crate.transform.position.x,
			manager.BaseInfo[(int)EnumList.BASEINFOTYPE.Money_0], manager.BaseInfo[(int)EnumList.BASEINFOTYPE.CashCount],
			manager.GetMode());

		return sb.ToString();
	}
}
