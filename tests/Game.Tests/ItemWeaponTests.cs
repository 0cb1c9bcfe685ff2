using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// J13 items, J14 weapons, J15 the pre-play popup; then the weapon stats by level and the inventory order they rest on.
public class ItemWeaponTests
{
	const string Popup = "Shop/UI_Shop/PopUpCheckScroll(Clone)/frame1/";
	const string Box = Popup + "Scroll/UIGrid/InvenCheckBox(Clone)";
	const string Inv = "UI Root/Stage/Inventory/";

	// The finger held, the bar swept across the screen and back, a step a frame (0.23 s a lap): it catches what falls.
	static string Sweep(int laps) => string.Concat(Enumerable.Repeat(string.Concat(
		new[] { 40, 120, 200, 280, 360, 440, 520, 600, 520, 440, 360, 280, 200, 120 }.Select(x => "move " + x + " 200\n")), laps));

	// One player's session for the three jobs. Debug panel: weapons +10 levels, the three weapons unlocked (so items drop),
	// coins. Round 1 (first play) → shop: buy a random box and a canon box → restart popup: tick the random item → round 2:
	// fire the special slot four times while sweeping to catch items, fire slot 0 → time over → shop → restart popup: the
	// random box (now 0) and the canon → the canon run → touch. `show` k is screen k; after it come its logs.
	const int Ticked = 1, Round2 = 2, SpecialFired = 3, Dead = 5, Popup2 = 7, Round3 = 8;
	static readonly Lazy<(StartRun run, string[] parts)> Session = new Lazy<(StartRun, string[])>(() =>
	{
		StartRun run = new StartRun().Run(
			"wait 8\nclick DebugCanvas/TGL_Debug\nclick DebugCanvas/DebugPanel/BTN_ItemLevelUp\nclick DebugCanvas/DebugPanel/BTN_UnLockLazer\n" +
			"click DebugCanvas/DebugPanel/BTN_UnLockRocket\nclick DebugCanvas/DebugPanel/BTN_UnLockMachin\nclick DebugCanvas/DebugPanel/BTN_GetCoin\nclick DebugCanvas/TGL_Debug\n" +
			"click UI Root/StartMenu/BTN_GameStart\nwait 3\ntouch 320 200\nmove 330 200\nrelease\nwait 32\n" +
			"click UI Root/Stage/PopUpScore(Clone)/BTN_Close\nwait 6\n" +
			"click Shop/UI_Shop/ListWindow/List_Item/Scroll/UIGrid/ListBox_Special1(Clone)/frame2\nclick Shop/UI_Shop/PopUpConfirmItemCount(Clone)/frame1/BTN_OK\n" +
			"click Shop/UI_Shop/ListWindow/List_Item/Scroll/UIGrid/ListBox_Special1(Clone)#2/frame2\nclick Shop/UI_Shop/PopUpConfirmItemCount(Clone)/frame1/BTN_OK\n" +
			"click Shop/UI_Shop/BTN_ReStart\nwait 0.1\nclick " + Box + "/frame2\n" +
			"show\nclick " + Popup + "BTN_Start\nwait 3\n" +
			"show\ntouch 320 200\n" + string.Concat(Enumerable.Repeat("click " + Inv + "SpecialSlot/BTN_\n" + Sweep(10), 4)) + Sweep(42) +
			"show\nclick " + Inv + "Slot_0\n" + Sweep(8) +
			"show\nrelease\nwait 8\n" +
			"show\nwait 2\n" +
			"show\nclick UI Root/Stage/PopUpScore(Clone)/BTN_Close\nwait 6\nclick Shop/UI_Shop/BTN_ReStart\nwait 0.1\n" +
			"show\nclick " + Box + "/frame2\nclick " + Box + "#2/frame2\nclick " + Popup + "BTN_Start\nwait 25\ntouch 320 200\nwait 0.5\n" +
			"show\nquit\n");
		return (run, run.Output.Split("--- screen ---"));
	});

	static string Screen(int k) { string p = Session.Value.parts[k]; return p.Substring(0, p.IndexOf("--- end ---")); }
	static string LogsAfter(int k) { string p = Session.Value.parts[k]; return p.Substring(p.IndexOf("--- end ---")); }
	static int Count(string text, string line) => Regex.Matches(text, "^" + Regex.Escape(line) + "\r?$", RegexOptions.Multiline).Count;
	static int Label(int screen, string path) => int.Parse(Regex.Match(Screen(screen), Regex.Escape(path) + @": .*?(\d+)\r?\n").Groups[1].Value);
	static JsonElement Saved(string section) =>
		JsonDocument.Parse(File.ReadAllText(Path.Combine(Session.Value.run.DataDir, "gameData"))).RootElement.GetProperty(section);

	[Fact]
	public void J13_CaughtItemFillsSlotThatFires_SpecialSlotSpendsItsAmount()
	{
		int amount = Label(Round2, Inv + "SpecialSlot/Label_amount");
		Assert.Contains("PopSpecialInven amount : " + (amount - 1), LogsAfter(Round2));
		Assert.Equal(amount - 4, Label(SpecialFired, Inv + "SpecialSlot/Label_amount"));
		Assert.Equal(Label(Round2, Inv + "SpecialSlot/Label_reinforce"), Label(SpecialFired, Inv + "SpecialSlot/Label_reinforce"));
		// Slot 0 holds a caught item: its click fires that weapon.
		Assert.Matches(@"fx: (Missile|RandomShot|Lazer)Fire", LogsAfter(SpecialFired));
	}

	[Fact]
	public void J14_MinigunWhilePlaying_WeaponsHitBlocks_CanonClearsToReachedStage()
	{
		Assert.InRange(Count(LogsAfter(SpecialFired), "[GameSound] fx: MinigunFire"), 8, 11);   // 112 frames, a shot per 0.2 s
		Assert.Contains("[popup] UI Root/Stage/PopUpScore(Clone)", Screen(Dead));
		Assert.Equal(0, Count(LogsAfter(Dead), "[GameSound] fx: MinigunFire"));          // dead: no more shots

		// The weapons of the special slot and of slot 0 (random types: rockets, machine gun, laser) hit blocks.
		foreach (string fired in new[] { LogsAfter(Round2), LogsAfter(SpecialFired) })
		{
			string weapon = Regex.Match(fired, @"fx: (Missile|RandomShot|Lazer)Fire").Groups[1].Value;
			Assert.True(Count(fired, "[GameSound] fx: " + weapon + "Hit") > 0, weapon + " hit no block");
		}

		// From the checkpoint the popup shows, the canon clears up to the reached stage, then a touch begins the round there.
		int reach = Saved("userData").GetProperty("reachStage").GetInt32();
		Assert.True(reach > Label(Popup2, Popup + "Label_stage"));
		Assert.Contains("[GameSound] fx: ultimateCanonEnd", LogsAfter(Popup2));
		Assert.Equal(reach, Label(Round3, "UI Root/Stage/StageNotation"));
	}

	[Fact]
	public void J15_PopupSpendsRandomItemAndCanon_ZeroCountBoxUnusable()
	{
		// Bought one of each: the ticked random item counts down to 0; after the round both counts read back as written.
		Assert.Equal(0, Label(Ticked, Box + "/frame1/title"));
		Assert.Equal(0, Label(Popup2, Box + "/frame1/title"));
		Assert.Equal(1, Label(Popup2, Box + "#2/frame1/title"));
		Assert.InRange(Label(Round2, Inv + "SpecialSlot/Label_amount"), 5, 10);   // the random item's amount and attack
		Assert.InRange(Label(Round2, Inv + "SpecialSlot/Label_reinforce"), 1, 10);
		Assert.Contains("click: nothing to click at " + Box + "/frame2", LogsAfter(Popup2));
		Assert.Contains("[GameSound] fx: ultimateCanonStart", LogsAfter(Popup2));
		Assert.Equal(0, Saved("invenDt").GetProperty("ranItemNum").GetInt32());
		Assert.Equal(0, Saved("invenDt").GetProperty("canonItemNum").GetInt32());
	}

	// Weapon stats by level with the default config (gameConfig.weapon): term bonuses, integer steps and caps.
	[Theory]
	[InlineData("minigunDmg", 5, 35f)]         // +3 a level, +3 at i = 4
	[InlineData("machineDmg", 70, 31355f)]     // first term bonus at i = 69
	[InlineData("machineDur", 3, 1.6f)]
	[InlineData("machineDur", 25, 5f)]         // cap
	[InlineData("machineRate", 10, 16f)]
	[InlineData("machineRate", 40, 30f)]       // cap
	[InlineData("rocketDmg", 4, 1100f)]
	[InlineData("rocketTerm", 3, 3f / 18f)]
	[InlineData("rocketCount", 3, 18f)]
	[InlineData("lazerDmg", 2, 1300f)]
	[InlineData("lazerDur", 2, 1.4f)]
	[InlineData("lazerDur", 30, 5f)]           // cap
	[InlineData("lazerRate", 1, 3f)]
	[InlineData("lazerRate", 30, 20f)]         // cap
	public void WeaponStatsByLevel(string stat, int level, float expected)
	{
		float value = stat switch
		{
			"minigunDmg" => Bullet.ResizeDmg(Weapon.WeaponType.MINIGUN, level),
			"machineDmg" => Bullet.ResizeDmg(Weapon.WeaponType.MACHINEGUN, level),
			"machineDur" => Bullet.ResizeMachineDurTime(level),
			"machineRate" => Bullet.ResizeMachineShotPerSecond(level),
			"rocketDmg" => Rocket.ResizeDmg(level),
			"rocketTerm" => Rocket.ResizeShootTerm(level),
			"rocketCount" => Rocket.ResizeTotalCount(level),
			"lazerDmg" => Lazer.ResizeDmg(level),
			"lazerDur" => Lazer.ResizeDurTime(level),
			_ => Lazer.ResizeShotPerSecond(level),
		};
		Assert.Equal(expected, value, 3);
	}

	static Item NewItem(Item.ItemType type)
	{
		Item item = Engine.Prefab("item").AddComponent<Item>();
		Engine.SetField(item, "m_ItemInfo", new Item.ItemInfo { m_Type = type, m_IconName = "icon_" + type });
		return item;
	}

	static string Slots(InvenTory inv) => string.Join(",", inv.GItemList.Select(s => s.m_isEmpty ? "-" : s.m_IconName.Substring(5)));

	[Fact]
	public void Inventory_FillsFirstEmpty_FullDropsOldest_SpecialCountsDown()
	{
		InvenTory inv = Engine.Prefab("bar").AddComponent<InvenTory>();
		inv.CreateInven(3);
		inv.CreateSpecialInven();
		inv.PushInven(NewItem(Item.ItemType.MACHINEGUN));
		inv.PushInven(NewItem(Item.ItemType.ROCKET));
		inv.PushInven(NewItem(Item.ItemType.RAZER));
		inv.PushInven(NewItem(Item.ItemType.MACHINEGUN));
		Assert.Equal("ROCKET,RAZER,MACHINEGUN", Slots(inv));
		Assert.Equal(Item.ItemType.RAZER, inv.PopInven(1));
		Assert.Equal(Item.ItemType.END, inv.PopInven(1));
		inv.PushInven(NewItem(Item.ItemType.ROCKET));
		Assert.Equal("ROCKET,ROCKET,MACHINEGUN", Slots(inv));

		inv.PushSpecialInven(NewItem(Item.ItemType.RAZER), 2, 7);
		Assert.Equal(Item.ItemType.RAZER, inv.PopSpecialInven());
		Assert.False(inv.GSpecialSlot1.m_isEmpty);
		Assert.Equal(Item.ItemType.RAZER, inv.PopSpecialInven());
		Assert.True(inv.GSpecialSlot1.m_isEmpty);
		Assert.Equal(Item.ItemType.END, inv.PopSpecialInven());
	}

	// A weapon's sprite animation (laser beam, canon) whose finish callback plays it again: shown, and the new callback fires.
	[Fact]
	public void SpriteAnimation_FinishCallbackPlaysAgain_ShownAndItsCallbackFires()
	{
		SpriteRenderer sr = Engine.Prefab("beam").AddComponent<SpriteRenderer>();
		Mibenia2DSpriteAnimation anim = sr.gameObject.AddComponent<Mibenia2DSpriteAnimation>();
		anim.frames = new[] { SceneKit.Spr("beam_0", 8, 8), SceneKit.Spr("beam_1", 8, 8) };
		int first = 0, second = 0;
		Action frames = () => { for (int i = 0; i < 2 && anim.isPlaying; i++) { Time.realtimeSinceStartup += 0.05f;
			typeof(Mibenia2DSpriteAnimation).GetMethod("Update", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(anim, null); } };
		anim.Play(() => { first++; anim.Play(() => second++); });
		frames();
		Assert.Equal((1, 0, true), (first, second, sr.enabled));
		frames();
		Assert.Equal((1, 1, false), (first, second, sr.enabled));
	}

	// Pooled weapons and items: after changeParent, what the pool hands out sits under the new parent.
	[Fact]
	public void Pool_HandsOutUnderTheChangedParent()
	{
		Transform first = Engine.Prefab("first").transform, second = Engine.Prefab("second").transform;
		MibeniaObjectSubPool2 pool = new MibeniaObjectSubPool2(first, Engine.Prefab("shot"), 6);
		pool.changeParent(second);
		Assert.Same(second, pool.getObject(Vector3.zero).transform.parent);
		Assert.Same(second, pool.getObject(Vector3.zero, Quaternion.identity).transform.parent);
	}
}
