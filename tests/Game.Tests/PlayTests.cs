/*
 * Plays each part of the game through text commands given to Run: loading scenes, setting
 * PlayerPrefs ints, waiting game seconds, clicking or pressing named objects, sending messages to
 * GameController and moving or turning the player. Each test then checks the loaded scene name,
 * label texts, active flags, prefs and private fields read by reflection. Prefs written before a
 * load decide how that scene starts, so their order within a Run call matters, and a scene change
 * is read only after at least a wait 0.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Each part of the game played from the start, driven as the start's commands drive it.</summary>
public class PlayTests : GameTest
{
	[Fact]
	public void Title_ShakesFadesRedThenStartsTheTutorialOrTheSelectScreen()
	{
		// Two and a half seconds into the title the main camera's rigidbody falls under gravity,
		// and three seconds later the red overlay is at least half opaque with no enemy in the
		// scene.
		Run("load OP", "wait 2.5");
		Assert.True(Get<Rigidbody>("MainCamera").useGravity);
		Run("wait 3");
		Assert.True(Get<UISprite>("RedScreen").color.a >= 0.5f);
		Assert.Empty(GameObject.FindGameObjectsWithTag("Enemy"));
		// With no Tutorial pref the start button opens Main in tutorial mode; after Tutorial is
		// set to 1 and OP is reloaded, the same button opens the select screen.
		Run("send GameController GameStartButton", "wait 0");
		Assert.Equal("Main", Application.loadedLevelName);
		Assert.True(Main.isTutorial);
		Run("pref Tutorial 1", "load OP", "send GameController GameStartButton", "wait 0");
		Assert.Equal("Select", Application.loadedLevelName);
	}

	[Fact]
	public void DungeonSelect_NamesClearedDungeonsBriefsEachAndStartsOnlyUnlockedOnes()
	{
		Run("pref ClearStage 1", "load Select");
		Assert.Equal("ブルーダンジョン", ChildText("Dungeon1", "Label"));
		Assert.Equal("???", ChildText("Dungeon2", "Label"));
		Run("click Dungeon1");
		Assert.Equal(new object[] { "Boy", "ブルーダンジョン", true, true }, new object[] { Text("BossName"), Text("StageName"), Active("StartButton"), Active("BossImage2") });
		Run("click Dungeon3");
		Assert.Equal(new object[] { "???", "???", false, false }, new object[] { Text("BossName"), Text("StageName"), Active("StartButton"), Active("BossImage2") });
		// Clicking DungeonN stores Stage as N + 1 whether or not it is unlocked: Dungeon3 gives 4
		// here and Dungeon0 gives 1 below, while starting the locked one keeps the select screen.
		Assert.Equal(4, Pref("Stage"));
		Run("click StartButton", "wait 0");
		Assert.Equal("Select", Application.loadedLevelName);
		Run("click Dungeon0", "click StartButton", "wait 0");
		Assert.Equal("Main", Application.loadedLevelName);
		Assert.Equal(1, Pref("Stage"));
	}

	[Fact]
	public void MenuButtons_FadeToTheShopAndBackToTheSelectScreen()
	{
		Run("load Select", "click ShopButton", "wait 0");
		Assert.Equal("Shop", Application.loadedLevelName);
		Run("click DungeonButton", "wait 0");
		Assert.Equal("Select", Application.loadedLevelName);
	}

	[Fact]
	public void Shop_ConfirmsAndBuysAnItemWithTheTapPointBalance()
	{
		TapjoyPlugin.AwardTapPoints(1000);
		Run("pref Tutorial2 1", "load Shop", "wait 0");
		Assert.Equal("1000", Text("Label(Money)"));
		Assert.Equal("$ 800", Any("Item_2").transform.FindChild("Price").GetComponent<UILabel>().text);
		Run("click Item_2");
		Assert.True(Active("BuyButton"));
		Assert.Equal("所持数：0", Text("CountText"));
		// Buy arrives as a message, not a click: 1000 minus the 800 price leaves 200, written to
		// both the Money pref and the money label, and the Item_2 count becomes 1.
		Run("send GameController Buy", "wait 0");
		Assert.Equal(1, Pref("Item_2"));
		Assert.Equal(200, Pref("Money"));
		Assert.Equal("200", Text("Label(Money)"));
		Assert.Equal("お買い上げありがとうございます！", Text("TalkText"));
		Run("click Item_2");
		Assert.EndsWith("すでに持っています", Text("TalkText"));
		Assert.False(Active("BuyButton"));
	}

	[Fact]
	public void ShareRewards_PayOnceADayInTheShopAndPopUpOnTheSelectScreen()
	{
		// Each share pays 100 once the 1.1 second wait is over; Sns0 stores today's day of the
		// month, so reloading the shop on the same day keeps the Twitter button hidden.
		Run("pref Tutorial2 1", "load Shop", "send GameController Twitter", "wait 1.1");
		Assert.True(Printed("open url: https://twitter.com/intent/tweet?&text=%E7%84%A1"));
		Assert.Equal(new object[] { 100, DateTime.Now.Day, false, true, 5 },
			new object[] { Pref("Money"), Pref("Sns0"), Active("Twitter"), Active("TwitterLimit"), Get<UIPanel>("PopUpWindow").depth });
		Run("load Shop");
		Assert.False(Active("Twitter"));
		// Line on the select screen pays a second 100, taking Money from 100 to 200, and shows the
		// reward in a pop-up.
		Run("load Select", "send GameController Line", "wait 1.1");
		Assert.Equal(new object[] { 200, true, "$100 GET!!", false }, new object[] { Pref("Money"), Active("SharePopUp"), Text("SharePopUpText"), Active("Line") });
		Run("send GameController ClosePopUpWindow");
		Assert.False(Active("SharePopUp"));
		Run("pref Stage 2", "load Clear", "wait 0", "send GameController Twitter");
		Assert.True(Printed("text=" + WWW.EscapeURL("ゾンビダンジョンでゾンビボーイを撃破!")));
	}

	[Fact]
	public void Tutorial_ShootingTheZombieOpensTheSelectScreenAndTheShop()
	{
		Run("load OP", "send GameController GameStartButton", "wait 4");
		Assert.Equal("ゾンビに照準を合わせて撃て！", Text("ReloadLabel"));
		Assert.True(Get<Joystick>("LeftTouchPad").touchPad);
		// One attack kills the tutorial zombie within half a second; two seconds later both
		// tutorial prefs are 1 and the select screen is loaded.
		Run("send GameController Attack", "wait 0.5");
		Assert.NotNull(GameObject.Find("ZombieDead(Clone)"));
		Assert.Equal("チュートリアル完了！", Text("ReloadLabel"));
		Run("wait 2");
		Assert.Equal(new object[] { "Select", 1, 1 }, new object[] { Application.loadedLevelName, Pref("Tutorial"), Pref("Tutorial2") });
		Run("load Shop");
		Assert.Equal("$ 500", Any("Item_1").transform.FindChild("Price").GetComponent<UILabel>().text);
	}

	[Fact]
	public void Floor_BuildsMazeGoalZombiesHudAndAMinimapThatFollowsThePlayer()
	{
		Run("pref Tutorial 1", "pref Stage 1", "load Main", "wait 1");
		Assert.Equal("Floor1", Text("ReloadLabel"));
		Assert.InRange(Any("MainCamera").transform.localPosition.y, 1.6f, 3.9f);
		Run("wait 2");
		Assert.Equal(Any("MainCameraPosition").transform.position, Any("MainCamera").transform.position);
		int[,] maze = MazeGenerator.Instance.getMazeData();
		Assert.Equal(16, maze.GetLength(0));
		Assert.NotNull(GameObject.Find("Goal(Clone)"));
		Assert.Equal(4, GameObject.FindGameObjectsWithTag("Enemy").Count(g => g.GetComponent<Enemy>() != null));
		// Every UISprite in the scene is counted: one per open maze cell plus one, so a maze with
		// 100 zeros must hold 101 sprites.
		Assert.Equal(maze.Cast<int>().Count(c => c == 0) + 1, Engine.FindAll<UISprite>().Count());
		Assert.Equal(new object[] { "12", "∞", "0", true }, new object[] { Text("AmmoLabel"), Text("AllAmmoLabel"), Text("HealLabel"), Active("WeaponButton0") });
		// Picks the open neighbour of the start cell (1, 1): (2, 1) if it is 0, else (1, 2); the
		// border is all wall, so one of the two must be open. Cells are 4 units apart, so cell (2,
		// 1) is the world point (8, 0, 4).
		int x = maze[2, 1] == 0 ? 2 : 1, z = maze[2, 1] == 0 ? 1 : 2;
		Run("move Player " + x * 4 + " 0 " + z * 4, "wait 0");
		// The map camera stays 30 above the player, and MapPlayer maps each cell to 30 units with
		// maze z on world y: cell (2, 1) puts it at (60, 30, 0).
		Assert.Equal(new Vector3(x * 4, 30, z * 4), Any("MapCamera").transform.position);
		GameObject mapPlayer = (GameObject)Field(Main, "MapPlayer");
		Assert.Equal(new Vector3(x * 30, z * 30, 0), mapPlayer.transform.position);
		Run("send GameController sizeChangeMapCamera");
		Assert.Equal(new object[] { 1f, 0 }, new object[] { Get<Camera>("MapCamera").rect.width, Get<Camera>("NGUICamera").cullingMask });
		Run("touch", "wait 0");
		Assert.Equal(new object[] { 0.3f, 256 }, new object[] { Get<Camera>("MapCamera").rect.width, Get<Camera>("NGUICamera").cullingMask });
	}

	[Fact]
	public void Combat_GunsMeleeAndTheGrenadeLauncherHitTheZombieInFront()
	{
		StartFloor(1);
		Enemy zombie = Spawn("Enemy/Zombie", Ahead(2.5f)).GetComponent<Enemy>();
		// The wait 0 gives the new zombie its first frame before the shot; one shot from the
		// starting weapon leaves it at 20 HP and the magazine at 11 of 12.
		Run("wait 0", "send GameController Attack", "wait 0");
		Assert.Equal(20, Field(zombie, "HP"));
		Assert.Equal("11", Text("AmmoLabel"));
		// Weapon 4 takes HP from 20 to −5, a 25-point hit, and the zombie is gone within 0.1
		// second and counted in EnemyKill.
		Run("send GameController WeaponChange 4", "send GameController Attack");
		Assert.Equal(-5, Field(zombie, "HP"));
		Run("wait 0.1");
		Assert.DoesNotContain(zombie, Engine.FindAll<Enemy>());
		Assert.Equal(1, Main.EnemyKill);

		zombie = Spawn("Enemy/Zombie", Ahead(2.5f)).GetComponent<Enemy>();
		Run("wait 0", "send GameController WeaponChange 3", "send GameController Attack", "wait 0.5");
		Assert.DoesNotContain(zombie, Engine.FindAll<Enemy>());
		Assert.Equal("2", Text("AmmoLabel"));

		// Holding the shot button for half a second fires repeatedly; the count left may be 23 to
		// 27 to allow for frame timing and must not change after release.
		Run("send GameController WeaponChange 2", "press ShotButton", "wait 0.5", "release ShotButton", "wait 0.5");
		int left = int.Parse(Text("AmmoLabel"));
		Assert.InRange(left, 23, 27);
		Run("wait 0.5");
		Assert.Equal(left.ToString(), Text("AmmoLabel"));
		Assert.Equal(1280, Get<Camera>("NGUICamera").cullingMask);
	}

	[Fact]
	public void Zombies_TrackChaseAttackAreStaggeredAndTopUp()
	{
		StartFloor(1);
		GameObject tracker = GameObject.FindGameObjectsWithTag("Enemy").First(g => g.GetComponent<Enemy>() != null);
		Vector3 from = tracker.transform.position;
		Run("wait 3");
		Vector3 to = tracker.transform.position;
		Assert.NotEqual(from, to);
		// A cell index is floor((p + 2) / 4), since cells are 4 wide and centred on multiples of
		// 4: x 9.9 gives floor(11.9 / 4) = 2. The zombie that moved must stand in an open cell.
		Assert.Equal(0, MazeGenerator.Instance.getMazeData()[(int)Mathf.Floor((to.x + 2) / 4), (int)Mathf.Floor((to.z + 2) / 4)]);

		// A zombie on the default layer does not see the player through the wall at cell (2, 2).
		Enemy blind = Spawn("Enemy/Zombie", 12, 12).GetComponent<Enemy>();
		blind.gameObject.layer = 0;
		blind.transform.LookAt(Any("Player").transform.position);
		Run("wait 0");
		Assert.False((bool)Field(blind, "playerSearch"));
		UnityEngine.Object.Destroy(blind.gameObject);

		// A zombie that sees the player round a wall's corner slides along the wall and bites.
		int[,] m = MazeGenerator.Instance.getMazeData();
		// Finds a cell (2i, 2j) with open cells on its z side b and its x side a. For i = j = 1
		// and a = b = 1 that cell's square spans 6 to 10 on both axes, the chaser starts at (12.5,
		// 8.5) and the player at (5, 13.5), so the line between them passes just outside that
		// square.
		var (x, z, sx, sz) = (from i in Enumerable.Range(1, 6) from j in Enumerable.Range(1, 6) from a in new[] { -1, 1 } from b in new[] { -1, 1 }
			where m[2 * i, 2 * j + b] == 0 && m[2 * i + a, 2 * j] == 0 select (8f * i, 8f * j, a, b)).First();
		Run("move Player " + (x - 3 * sx) + " 0 " + (z + 5.5f * sz));
		Enemy chaser = Spawn("Enemy/Zombie", x + 4.5f * sx, z + 0.5f * sz).GetComponent<Enemy>();
		chaser.transform.LookAt(Any("Player").transform.position);
		Run("wait 7", "look Player " + chaser.transform.position.x + " 0 " + chaser.transform.position.z);
		Assert.True(LifeWidth < 200 && Vector3.Distance(chaser.transform.position, Any("Player").transform.position) < 2.3f);
		Run("send GameController WeaponChange 5");
		float before = Vector3.Distance(chaser.transform.position, Any("Player").transform.position);
		Run("send GameController Attack", "wait 0.3");
		Assert.True(Vector3.Distance(chaser.transform.position, Any("Player").transform.position) > before);
		Assert.Equal("Hit", chaser.GetComponent<Animator>().state);

		// After 100 damage to each enemy and eleven seconds, the floor again holds 4 zombies with
		// an Enemy component, its starting number.
		foreach (Enemy e in Engine.FindAll<Enemy>()) e.Damage(100);
		Run("wait 11");
		Assert.Equal(4, GameObject.FindGameObjectsWithTag("Enemy").Count(g => g.GetComponent<Enemy>() != null));
	}

	[Fact]
	public void PlayerHealth_DamageFlashHealDeathAndResurrection()
	{
		StartFloor(1);
		Run("pref Item_13 1");
		// The bar is 2 pixels per HP, 200 at full health: 30 damage leaves 70 HP and a width of
		// 140.
		Main.PlayerDamage(30);
		Assert.Equal(new object[] { 140f, true }, new object[] { LifeWidth, Active("DamageFlash") });
		Run("wait 0.2");
		Assert.False(Active("DamageFlash"));
		Run("press HealButton", "wait 0");
		Assert.Equal(new object[] { 200f, 0, true }, new object[] { LifeWidth, Pref("Item_13"), Active("HealParticle") });

		Run("pref Item_14 1");
		Main.PlayerDamage(150);
		Run("wait 0");
		// With an Item_14 held, a fatal hit opens the resurrection window and sets the time scale
		// to 0.
		Assert.Equal(new object[] { 0f, true, 0f }, new object[] { LifeWidth, Active("ResurrectionWindow"), Time.timeScale });
		Run("press ResurrectionButton", "wait 1");
		Main.PlayerDamage(20);
		// Right after resurrection a 20-point hit leaves the bar full, and the Item_14 is used up.
		Assert.Equal(new object[] { 200f, false, 1f, 0 }, new object[] { LifeWidth, Active("ResurrectionWindow"), Time.timeScale, Pref("Item_14") });
		Run("wait 2.1");

		Main.PlayerDamage(150);
		Run("wait 1.1");
		// With no Item_14 left, the fatal hit ends in the failure window, whose home button shows
		// a second later.
		Assert.True(Active("FailureWindow"));
		Assert.False(Active("HomeButton"));
		Run("wait 1");
		Assert.True(Active("HomeButton"));
		Run("send GameController Home", "wait 0");
		Assert.Equal("Select", Application.loadedLevelName);
	}

	[Fact]
	public void Floors_TheGoalLeadsToTheNextFloorWithHpCarriedThenToTheBossArrival()
	{
		StartFloor(1);
		Main.PlayerDamage(30);
		Vector3 goal = GameObject.Find("Goal(Clone)").transform.position;
		Run("move Player " + goal.x + " 0 " + goal.z, "wait 0");
		// Floor 2 starts from the 70 HP carried in the PlayerHP pref, shown as 140 pixels.
		Assert.Equal(new object[] { "Main", 2, 70 }, new object[] { Application.loadedLevelName, Pref("Floor"), Pref("PlayerHP") });
		Run("wait 3");
		Assert.Equal(20, MazeGenerator.Instance.getMazeData().GetLength(0));
		Assert.Equal(140f, LifeWidth);
		goal = GameObject.Find("Goal(Clone)").transform.position;
		Run("move Player " + goal.x + " 0 " + goal.z, "wait 0");
		// PlayTime 6 matches the two three-second waits: StartFloor's and the one above.
		Assert.Equal(new object[] { "Arrival", 6 }, new object[] { Application.loadedLevelName, Pref("PlayTime") });
	}

	[Fact]
	public void BossArrival_PansTheCamerasThenStartsTheBossFloor()
	{
		Run("pref Tutorial 1", "pref Stage 2", "pref Floor 3", "pref PlayerHP 100", "load Arrival", "wait 3.1");
		Assert.NotNull(GameObject.Find("ZombieBoy(Clone)"));
		Assert.Equal(new object[] { -1.5f, -1f }, new object[] { Any("LeftCamera").transform.position.x, Get<Camera>("LeftCamera").depth });
		Run("wait 6");
		Assert.Equal(Any("MainCameraEndPosition").transform.position, Any("MainCamera").transform.position);
		Run("wait 1");
		Assert.Equal("RollingAttack", GameObject.Find("ZombieBoy(Clone)").GetComponent<Animator>().state);
		Run("wait 3.1");
		Assert.Equal("Main", Application.loadedLevelName);
		Assert.NotNull(GameObject.Find("ZombieBoy(Clone)"));
		// The boss floor builds no maze data.
		Assert.Null(MazeGenerator.Instance.getMazeData());

		// Shots that hit the demo's player deal no damage, and the laser sight and the machine gun end off.
		Run("pref Stage 4", "load Arrival");
		GameObject.Find("Player").AddComponent<CharacterController>();
		Run("wait 12");
		Assert.True(Printed("GunShot HITPlayer"));
		Assert.Equal(new object[] { false, false }, new object[] { Get<LineRenderer>("gunSite").enabled, Get<GunParticles>("gun_shot_enemy").emitting });
	}

	[Fact]
	public void Bosses_AttackThePlayerAndTheirDeathClearsTheStage()
	{
		foreach (int stage in new[] { 1, 2, 3 })
		{
			Engine.Reset();
			StartFloor(stage, 3);
			GameObject boss = GameObject.FindGameObjectWithTag("Boss");
			MonoBehaviour script = boss.GetComponents<MonoBehaviour>().Single();
			// With actionPercent set to {100, 0}, the loop polls every half second, for at most 20
			// seconds, until the life bar drops.
			SetField(script, "actionPercent", new[] { 100, 0 });
			for (int i = 0; i < 40 && LifeWidth >= 200; i++) Run("wait 0.5");
			Assert.True(LifeWidth < 200, boss.name);
			// SendMessage reaches whichever boss script handles Damage, so one call serves all
			// three stage bosses.
			boss.SendMessage("Damage", 999);
			Run("wait 0");
			Assert.Equal("Clear", Application.loadedLevelName);
		}
		Engine.Reset();
		StartFloor(4, 99);
		GameObject[] bosses = GameObject.FindGameObjectsWithTag("Boss");
		Assert.Equal(3, bosses.Length);
		// Dungeon four's floor 99 holds three bosses; 350 damage to each clears the stage.
		foreach (GameObject boss in bosses) { boss.SendMessage("Damage", 350); Run("wait 0"); }
		Run("wait 0");
		Assert.Equal("Clear", Application.loadedLevelName);
	}

	[Fact]
	public void StageClear_CountsTheBonusesAwardsTapPointsAndUnlocksTheNextDungeon()
	{
		Run("pref Stage 1", "pref EnemyKill 3", "pref PlayTime 100", "load Clear", "wait 14");
		// A PlayTime of 100 seconds reads as 1 minute 40; the clear stores ClearStage 1 and sets
		// Stage back to 0.
		Assert.Equal("Time : 0h01m40s", Text("Time"));
		Assert.Equal("530", Text("Reward"));
		Assert.True(Active("HomeButton"));
		Assert.Equal(new object[] { 530, 1, 0 }, new object[] { Pref("Money"), Pref("ClearStage"), Pref("Stage") });
		Run("send GameController goHome", "wait 0.1");
		Assert.Equal("Select", Application.loadedLevelName);
		Assert.Equal("ブルーダンジョン", ChildText("Dungeon1", "Label"));
	}

	[Fact]
	public void DebugOverlay_ShowsTheSavedValues()
	{
		Run("pref Money 250", "load Select", "wait 0", "screen");
		Assert.True(Printed("Money : 250"));
	}

	[Fact]
	public void OfferWallButton_AsksTheAdService()
	{
		Run("load Select", "click GameFeatButton");
		Assert.True(Printed("ads: the offer wall would open"));
	}

	[Fact]
	public void DropItem_LandsOnADeadEnd()
	{
		StartFloor(1);
		Run("send GameController GenerateDropItem");
		Vector3 p = GameObject.Find("DropItem(Clone)").transform.position;
		int[,] maze = MazeGenerator.Instance.getMazeData();
		int x = (int)p.x / 4, z = (int)p.z / 4;
		Assert.Equal(0, maze[x, z]);
		// Cells are 4 units wide, so (20, 0, 12) is cell (5, 3); a dead end is an open cell with
		// three wall neighbours, which sum to 3.
		Assert.Equal(3, maze[x + 1, z] + maze[x - 1, z] + maze[x, z + 1] + maze[x, z - 1]);
	}
}
