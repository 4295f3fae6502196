/*
 * Checks the rules under play through the same command harness: the maze as a walled spanning
 * tree, stage table lookups, shop refusals and caps, reload bookkeeping, clear bonuses, zombie
 * tracking and auto-aim. Several checks call game methods directly or rewrite private state by
 * reflection, then let the game run.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules that the play rests on.</summary>
public class RuleTests : GameTest
{
	[Theory]
	[InlineData(1, 1, 16)]
	[InlineData(2, 2, 24)]
	[InlineData(4, 5, 32)]
	public void Maze_KeepsItsOuterWallReachesEveryPathCellAndHasNoLoops(int stage, int floor, int size)
	{
		StartFloor(stage, floor);
		int[,] m = MazeGenerator.Instance.getMazeData();
		Assert.Equal(size, m.GetLength(0));
		for (int i = 0; i < size; i++)
			Assert.True(m[i, 0] + m[i, size - 1] + m[0, i] + m[size - 1, i] == 4, "border " + i);
		var seen = new HashSet<(int, int)> { (1, 1) };
		var todo = new Stack<(int, int)>(seen);
		int edges = 0;
		while (todo.Count > 0)
		{
			var (x, z) = todo.Pop();
			// Each open-to-open step is counted from both ends: three open cells in a row give 4
			// steps, 2 edges. Reaching every open cell with edges = cells − 1 means one connected
			// tree with no loops.
			foreach (var (nx, nz) in new[] { (x + 1, z), (x - 1, z), (x, z + 1), (x, z - 1) })
				if (m[nx, nz] == 0) { edges++; if (seen.Add((nx, nz))) todo.Push((nx, nz)); }
		}
		Assert.Equal(m.Cast<int>().Count(c => c == 0), seen.Count);
		Assert.Equal(seen.Count - 1, edges / 2);
		Assert.Equal(m.Cast<int>().Count(c => c == 1), GameObject.FindGameObjectsWithTag("Wall").Length);
	}

	[Fact]
	public void StageData_FindsFloorsBossFloorsAndDungeonFoursRepeatedLastLevel()
	{
		Run("load Shop");
		StageData data = Get<StageData>("DataObject");
		// Stage 1 floor 1 gives {4, 16}, the zombie count and maze size seen on that floor; boss
		// floors give {0, 0}, and dungeon four repeats {12, 32} from floor 10 to 98.
		Assert.Equal(new[] { 4, 16 }, data.getStageData(1, 1));
		Assert.Equal(new[] { 0, 0 }, data.getStageData(1, 3));
		Assert.Equal(new[] { 12, 32 }, data.getStageData(4, 10));
		Assert.Equal(new[] { 12, 32 }, data.getStageData(4, 11));
		Assert.Equal(new[] { 12, 32 }, data.getStageData(4, 98));
		Assert.Equal(new[] { 0, 0 }, data.getStageData(4, 99));
		Assert.Equal(new[] { 500, 15, 300 }, data.getRewardData(2));
		Assert.Equal(900, data.getClearTime(2));
	}

	[Fact]
	public void Shop_RefusesWhatIsFullOrTooDearAndCapsAmmoAtTenClips()
	{
		TapjoyPlugin.AwardTapPoints(120);
		// Item_10 holds up to 60, ten magazines of the 6 rounds weapon 1 reloads: at 59 the buy
		// button shows, and at 60 the item is refused.
		Run("pref Tutorial2 1", "pref Item_10 59", "pref Item_13 10", "load Shop", "wait 0");
		Run("click Item_10");
		Assert.True(Active("BuyButton"));
		Run("click Item_13");
		Assert.EndsWith("これ以上持てません", Text("TalkText"));
		Assert.False(Active("BuyButton"));
		Run("click Item_14");
		Assert.EndsWith("お金が足りません", Text("TalkText"));
		Assert.False(Active("BuyButton"));
		Run("pref Item_10 60", "click Item_10");
		Assert.EndsWith("これ以上持てません", Text("TalkText"));
		Assert.True(MyFunctions.isItemFull(12) == false && MyFunctions.isItemFull(1) == false);
	}

	[Fact]
	public void Reload_RefillsFromTheStockAndStaysBlockedWhenItIsEmpty()
	{
		StartFloor(1);
		Run("pref Item_10 4", "send GameController WeaponChange 1");
		((int[])Field(Main, "ammoCounts"))[1] = 0;
		Run("wait 0.1");
		Assert.Equal("Reloading...", Text("ReloadLabel"));
		Run("wait 3.1");
		// A stock of 4 refills 4, not a full 6, and leaves the stock at 0.
		Assert.Equal(new object[] { "4", 0, false }, new object[] { Text("AmmoLabel"), Pref("Item_10"), Active("ReloadLabel") });
		((int[])Field(Main, "ammoCounts"))[1] = 0;
		Run("wait 4");
		// With no stock the reload stays blocked, and a shot leaves the count at 0.
		Assert.Equal(new object[] { "0", true }, new object[] { Text("AmmoLabel"), Active("ReloadLabel") });
		Run("send GameController Attack");
		Assert.Equal("0", Text("AmmoLabel"));
		Run("pref Item_10 20");
		// setAllAmmo takes a full magazine of 6 from a stock of 20, leaving 14; weapon 0 reports
		// 12.
		Assert.Equal(6, Main.setAllAmmo());
		Assert.Equal(14, Pref("Item_10"));
		Run("send GameController WeaponChange 0");
		Assert.Equal(12, Main.setAllAmmo());

		// A weapon change during the wait leaves the refill in the magazine it was taken for.
		Run("pref Item_10 4", "send GameController WeaponChange 1", "wait 0.1", "send GameController WeaponChange 0", "wait 3.1");
		Assert.Equal(new object[] { "12", 4, 0 }, new object[] { Text("AmmoLabel"), ((int[])Field(Main, "ammoCounts"))[1], Pref("Item_10") });
		// Back on the old weapon before its refill lands, no second refill is taken from the stock.
		((int[])Field(Main, "ammoCounts"))[1] = 0;
		Run("pref Item_10 12", "send GameController WeaponChange 1", "wait 0.1", "send GameController WeaponChange 0", "send GameController WeaponChange 1", "wait 3.1");
		// The stock of 12 loses one refill of 6, leaving 6, and weapon 1 shows its 6.
		Assert.Equal(new object[] { "6", 6, false }, new object[] { Text("AmmoLabel"), Pref("Item_10"), Active("ReloadLabel") });
	}

	[Fact]
	public void StageClear_GivesNoKillOrTimeBonusForNoKillsOrASlowClear()
	{
		Run("pref Stage 1", "pref PlayTime 40000", "load Clear", "wait 12");
		// 40000 seconds is 11 hours (39600 s) plus 400 s, which is 6 minutes 40.
		Assert.Equal("Time : 11h06m40s", Text("Time"));
		Assert.Equal(new[] { true, false, true, false, true }, new[] {
			Any("ClearBounus").transform.FindChild("Success").gameObject.activeInHierarchy,
			Any("KillBounus").transform.FindChild("Success").gameObject.activeInHierarchy,
			Any("KillBounus").transform.FindChild("Failure").gameObject.activeInHierarchy,
			Any("TimeBounus").transform.FindChild("Success").gameObject.activeInHierarchy,
			Any("TimeBounus").transform.FindChild("Failure").gameObject.activeInHierarchy });
		Assert.Equal(new object[] { "300", 300 }, new object[] { Text("Reward"), Pref("Money") });
	}

	[Fact]
	public void Zombie_TracksToTheOpenNeighbourNearestThePlayerNotThroughAWall()
	{
		StartFloor(1);
		MazeGenerator.Instance.Maze = new int[,] { { 1, 1, 1, 1, 1 }, { 1, 0, 0, 0, 1 }, { 1, 0, 1, 0, 1 }, { 1, 0, 0, 0, 1 }, { 1, 1, 1, 1, 1 } };
		Enemy zombie = Spawn("Enemy/Zombie", 4, 8).GetComponent<Enemy>();
		Run("wait 0");
		zombie.enabled = false;
		Main.isGameStart = false;
		Any("Player").transform.position = new Vector3(12, 0, 12);
		zombie.resetTracking();
		zombie.thisMazePos = new Vector2(1, 2);
		// In this 5 by 5 ring around the wall at (2, 2), cell (1, 2) has the open neighbours (1,
		// 1) at world (4, 4) and (1, 3) at (4, 12). The second is 8 from the player at (12, 12),
		// against about 11.3. The wall at (8, 8), about 5.7 away, is not chosen.
		zombie.TrackingPlayer();
		Assert.Equal(new Vector3(4, 0, 12), Field(zombie, "moveTrackingPosition"));
		Run("wait 2.5");
		Assert.Equal(new Vector3(4, 0, 12), zombie.transform.position);
	}

	[Fact]
	public void AutoAim_TurnsThePlayerToANearbyZombieInSight()
	{
		StartFloor(1);
		Vector3 ahead = Ahead(1.5f);
		Vector3 side = ahead + (ahead.x == 4 ? new Vector3(1.5f, 0, 0) : new Vector3(0, 0, 1.5f));
		Spawn("Enemy/Zombie", side);
		// The look point (8 − x, 8 − z) mirrors the zombie through the start point (4, 4): ahead
		// (4, 0, 5.5) puts the zombie at (5.5, 0, 5.5) and the look point at (2.5, 0, 2.5),
		// straight away from it.
		Run("look Player " + (8 - side.x) + " 0 " + (8 - side.z), "send GameController AutoAiming");
		Assert.True(Vector3.Angle(side - new Vector3(4, 0, 4), Any("Player").transform.forward) < 1);
	}
}
