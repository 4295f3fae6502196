// The host's part of the engine: it builds each scene's objects (what the scripts find by name or tag, or
// are handed in their public fields), the prefabs kept out of the scenes and the Resources the code loads.
// Art and sound are blank placeholders with names.
using System.Linq;
using UnityEngine;

public static class Scenes
{
	/// <summary>
	/// Layer indexes given to the zombie prefab, the enemy spawn point and the player.
	/// </summary>
	public const int EnemyLayer = 9, PlayerLayer = 12;
	/// <summary>
	/// Prefabs built once by Register and shared by every scene build; the boss and corpse arrays
	/// are kept in the same order: police, boy, soldier.
	/// </summary>
	static GameObject wall, goal, spawnPoint, dropItem, mapBlock, blood, wood;
	static GameObject[] bosses, corpses;

	/// <summary>Builds the prefabs and Resources once, and registers the scene builders with the engine.</summary>
	public static void Register()
	{
		Engine.Scenes["OP"] = OP;
		Engine.Scenes["Select"] = Select;
		Engine.Scenes["Shop"] = Shop;
		Engine.Scenes["Main"] = MainScene;
		Engine.Scenes["Arrival"] = Arrival;
		Engine.Scenes["Clear"] = Clear;
		// The scene builders are registered again on every call, but the prefabs are built only on
		// the first, so the shared prefab objects stay the same.
		if (wall != null) return;
		// Engine.Clone makes its copies in prefab mode and registers them only when this flag is
		// off, so objects built while it is on stay out of the scene lists that LoadScene clears;
		// it must be off again before any scene is built.
		Engine.prefabMode = true;
		wall = Obj("Wall", null, 0, 0, 0, "Wall");
		wall.transform.localScale = new Vector3(4, 4, 4);
		wall.AddComponent<BoxCollider>();
		goal = Obj("Goal");
		goal.transform.localScale = new Vector3(4, 4, 4);
		goal.AddComponent<BoxCollider>().isTrigger = true;
		goal.AddComponent<Goal>();
		// The spawn point carries the Enemy tag and the enemy layer, so its copies are among the
		// objects found with the Enemy tag.
		spawnPoint = Obj("EnemyGenerate", null, 0, 0, 0, "Enemy");
		spawnPoint.layer = EnemyLayer;
		spawnPoint.AddComponent<EnemyGenerate>();
		dropItem = Obj("DropItem");
		dropItem.transform.localScale = new Vector3(4, 4, 4);
		mapBlock = Obj("MapBlock");
		mapBlock.AddComponent<UISprite>();
		blood = Obj("BloodParticle");
		blood.AddComponent<Blood>();
		wood = Obj("WoodParticle");
		wood.AddComponent<Blood>();

		GameObject zombieDead = Obj("ZombieDead");
		zombieDead.AddComponent<Animator>();
		zombieDead.AddComponent<EnemyDead>();
		GameObject zombie = Character("Zombie", "Enemy", 0.4f);
		zombie.layer = EnemyLayer;
		Enemy enemy = zombie.AddComponent<Enemy>();
		enemy.VoiceSE = Clips("zombie_voice", 2);
		enemy.attackSE = Clips("zombie_attack", 2);
		enemy.DeadObject = zombieDead;
		// Resources.Load uses these keys as paths; the tutorial room in MainScene loads
		// Enemy/Zombie from here.
		Resources.Registry["Enemy/Zombie"] = zombie;

		// Corpse prefabs in boss order, so corpses[i] is the DeadObject of bosses[i];
		// ClearController receives the whole array.
		corpses = new[] { "ZombiePoliceDead", "ZombieBoyDead", "ZombieSoldierDead" }.Select(n => { GameObject g = Obj(n); g.AddComponent<Animator>(); return g; }).ToArray();
		GameObject police = Character("ZombiePolice", "Boss", 0.5f);
		BossPolice p = police.AddComponent<BossPolice>();
		p.speed = 0.05f; p.punchDamage = 10; p.SE = Clips("police", 2); p.DeadObject = corpses[0];
		p.gunSite = Obj("gunSite", police, 0.3f, 1.3f, 0.3f);
		p.gunSite.AddComponent<LineRenderer>();
		p.gunSite.AddComponent<LaserSite>();
		GameObject boy = Character("ZombieBoy", "Boss", 0.5f);
		BossBoy b = boy.AddComponent<BossBoy>();
		b.SE = Clips("boy", 1); b.DeadObject = corpses[1];
		GameObject soldier = Character("ZombieSoldier", "Boss", 0.5f);
		BossSoldier s = soldier.AddComponent<BossSoldier>();
		s.SE = Clips("soldier", 1); s.DeadObject = corpses[2];
		Obj("gun_shot_enemy", soldier, 0.3f, 1.3f, 0.5f).AddComponent<GunParticles>();
		bosses = new[] { police, boy, soldier };
		foreach (GameObject g in bosses) Resources.Registry["Enemy/" + g.name] = g;

		foreach (string w in new[] { "M9", "shotgun", "Ak-47", "Grenade Launcher", "katana", "Guitar" }) Resources.Registry["Weapon/" + w] = Obj(w);
		// The grenade prefab carries the Grenade script, and GunShot instantiates it at the muzzle
		// for weapon 3; the other weapon entries are bare named objects.
		Resources.Registry["Weapon/Grenade"] = Obj("Grenade").AddComponent<Grenade>().gameObject;
		foreach (string sky in new[] { "DSR", "DSB", "DSG", "DSBWP" }) Resources.Registry["Skybox/" + sky] = new Material { name = sky };
		Engine.prefabMode = false;
	}

	/// <summary>
	/// Parents the object before setting localPosition, so x, y and z are relative to the parent
	/// when one is given.
	/// </summary>
	static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0, string tag = "Untagged", bool active = true)
	{
		GameObject g = new GameObject(name) { tag = tag };
		if (parent != null) g.transform.parent = parent.transform;
		g.transform.localPosition = new Vector3(x, y, z);
		if (!active) g.SetActive(false);
		return g;
	}

	static UILabel Label(string name, string text = "", GameObject parent = null, bool active = true)
	{
		UILabel l = Obj(name, parent, 0, 0, 0, "Untagged", active).AddComponent<UILabel>();
		l.text = text;
		return l;
	}

	static AudioClip[] Clips(string name, int count) { return Enumerable.Range(0, count).Select(i => new AudioClip { name = name + "_" + i }).ToArray(); }

	static GameObject Character(string name, string tag, float radius)
	{
		GameObject g = Obj(name, null, 0, 0, 0, tag);
		g.AddComponent<CharacterController>().radius = radius;
		g.AddComponent<Animator>();
		g.AddComponent<AudioSource>();
		Obj("EnemyTarget", g, 0, 1.5f, 0);
		return g;
	}

	static GameObject Cam(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0, string tag = "Untagged", bool active = true)
	{
		GameObject g = Obj(name, parent, x, y, z, tag, active);
		g.AddComponent<Camera>();
		return g;
	}

	/// <summary>
	/// TapjoyPlugin reports balances by finding the object named TapjoyController, so the money in
	/// PlayerPrefs is updated only in scenes that call this.
	/// </summary>
	static void Services()
	{
		Obj("GoogleAnalytics").AddComponent<GoogleAnalyticsController>();
		Obj("TapjoyController").AddComponent<TapjoyController>();
	}

	/// <summary>The DataObject: plain values that make every stage playable from floor 1 to its boss.</summary>
	static WeaponData DataObject()
	{
		// Grenade finds this object by the name DataObject to read weapon values; the per-stage
		// arrays hold four entries, the per-weapon arrays six, and only the WeaponData is
		// returned, for the shop.
		GameObject d = Obj("DataObject");
		StageData stage = d.AddComponent<StageData>();
		stage.FloorCount = new[] { 3, 3, 3, 99 };
		stage.ClearTime = new[] { 600, 900, 1200, 3600 };
		stage.ClearBounus = new[] { 300, 500, 800, 2000 };
		stage.KillBounus = new[] { 10, 15, 20, 30 };
		stage.TimeBounus = new[] { 200, 300, 400, 1000 };
		stage.Stage1Lv = new[] { 1, 2, 0 };
		stage.Stage2Lv = new[] { 2, 3, 0 };
		stage.Stage3Lv = new[] { 3, 4, 0 };
		stage.Stage4Lv = new[] { 1, 2, 3, 4, 5, 1, 2, 3, 4, 5 };
		StageLvData lv = d.AddComponent<StageLvData>();
		lv.Enemy = new[] { 4, 6, 8, 10, 12 };
		lv.FloorSize = new[] { 16, 20, 24, 28, 32 };
		WeaponData weapon = d.AddComponent<WeaponData>();
		weapon.ItemPrices = new[] { 0, 500, 800, 1000, 600, 100, 150, 200, 150, 300 };
		weapon.WeaponAttack = new[] { 10, 8, 10, 50, 25, 20 };
		weapon.WeaponSpeed = new[] { 0.3f, 1.0f, 0.1f, 1.5f, 0.5f, 0.6f };
		weapon.WeaponCapacity = new[] { 12, 6, 30, 3, 0, 0 };
		EnemyData enemy = d.AddComponent<EnemyData>();
		enemy.HP = new[] { 30, 120, 150, 180 };
		enemy.Attack1 = new[] { 10, 15, 10, 3 };
		enemy.Attack2 = new[] { 0, 0, 15, 0 };
		enemy.Speed = new[] { 2, 0, 3, 0 };
		enemy.Acction1 = new[] { 0, 60, 40, 60 };
		enemy.Accction2 = new[] { 0, 0, 30, 0 };
		return weapon;
	}

	static void OP()
	{
		// OP, Select, Shop and Clear add the service objects; Main and Arrival do not, so no
		// TapjoyController exists there.
		Services();
		GameObject cam = Cam("MainCamera", null, 0, 1.5f, -5, "MainCamera");
		cam.AddComponent<Rigidbody>().useGravity = false;
		GameObject gc = Obj("GameController", null, 0, 0, 0, "GameController");
		OPController op = gc.AddComponent<OPController>();
		gc.AddComponent<AudioSource>();
		op.SE = Clips("op_scream", 1);
		op.maincamera = cam;
		op.LookPosition = Obj("LookPosition", null, 0, 1, 0);
		op.RedScreen = Obj("RedScreen").AddComponent<UISprite>();
		// Red with alpha 0, so the overlay starts invisible.
		op.RedScreen.color = new Color(1, 0, 0, 0);
		op.shakeSpeed = 1; op.shakeSize = 0.3f; op.shakeStartTime = 2;
		for (int i = 0; i < 3; i++)
		{
			// Three zombies at x = -1.5, 0 and 1.5; the middle one stands one unit further along
			// z.
			GameObject z = Obj("OPZombie" + i, null, -1.5f + 1.5f * i, 0, i == 1 ? 1 : 0, "Enemy");
			z.AddComponent<Animator>();
			z.AddComponent<OPEnemy>();
		}
	}

	static void Select()
	{
		Services();
		GameObject gc = Obj("GameController", null, 0, 0, 0, "GameController");
		SelectController select = gc.AddComponent<SelectController>();
		gc.AddComponent<BriefingController>();
		ShareReward share = gc.AddComponent<ShareReward>();
		gc.AddComponent<AudioSource>();
		select.BossImages = Enumerable.Range(1, 4).Select(i => Obj("BossImage" + i, null, 0, 0, 0, "Untagged", false)).ToArray();
		select.StartButton = Obj("StartButton", null, 0, 0, 0, "Untagged", false);
		// The start button starts inactive; its click sends Dungeon through
		// UIButtonMessage.OnClick to each script on GameController that has a Dungeon method.
		UIButtonMessage start = select.StartButton.AddComponent<UIButtonMessage>();
		start.target = gc;
		start.functionName = "Dungeon";
		share.PopUpWindow = Obj("SharePopUp", null, 0, 0, 0, "Untagged", false);
		share.PopUpText = Label("SharePopUpText", "", share.PopUpWindow).gameObject;
		share.ShareButton = new[] { Obj("Facebook"), Obj("Twitter"), Obj("Line") };
		share.SE = Clips("share", 1);
		for (int i = 0; i < 4; i++)
		{
			// Dungeon0 to Dungeon3, each with a child label named Label showing ???.
			GameObject d = Obj("Dungeon" + i);
			d.AddComponent<StageSelectButton>();
			Label("Label", "???", d);
		}
		Label("BossName");
		Label("StageName");
		// Select gives its PopUpWindow panel depth 5, while Shop gives its own depth -5.
		Obj("PopUpWindow").AddComponent<UIPanel>().depth = 5;
		Obj("DungeonButton").AddComponent<MenuButton>();
		Obj("ShopButton").AddComponent<MenuButton>();
		Obj("AdController").AddComponent<AdController>();
		Obj("GameFeatButton").AddComponent<GameFeatButton>();
		Obj("Debug").AddComponent<DebugController>();
	}

	static void Shop()
	{
		Services();
		// The shop is handed the WeaponData directly instead of finding it.
		WeaponData data = DataObject();
		GameObject gc = Obj("GameController", null, 0, 0, 0, "GameController");
		ShopController shop = gc.AddComponent<ShopController>();
		gc.AddComponent<AudioSource>();
		shop.WeaponData = data;
		shop.BuyButton = Obj("BuyButton");
		shop.TalkText = Label("TalkText");
		shop.SE = Clips("buy", 1);
		// Limit labels in the order Twitter, Facebook, Line, all inactive at first.
		shop.LimitLabels = new[] { "TwitterLimit", "FacebookLimit", "LineLimit" }.Select(n => Label(n, "", null, false).gameObject).ToArray();
		Label("Label(Money)", "0");
		Label("CountText");
		// One ShopItem-tagged object per item id, each with a Price label child; the ids skip 0
		// and 5 to 9.
		foreach (int id in new[] { 1, 2, 3, 4, 10, 11, 12, 13, 14 })
		{
			GameObject item = Obj("Item_" + id, null, 0, 0, 0, "ShopItem");
			item.AddComponent<ItemBuy>();
			Label("Price", "", item);
		}
		Obj("Twitter"); Obj("Facebook"); Obj("Line");
		Obj("PopUpWindow").AddComponent<UIPanel>().depth = -5;
		Label("PopUpText");
		Obj("DungeonButton").AddComponent<MenuButton>();
		Obj("ShopButton").AddComponent<MenuButton>();
	}

	static void MainScene()
	{
		DataObject();
		GameObject gc = Obj("GameController", null, 0, 0, 0, "GameController");
		MainController main = gc.AddComponent<MainController>();
		MazeGenerator maze = gc.AddComponent<MazeGenerator>();
		gc.AddComponent<TutorialController>();
		gc.AddComponent<AudioSource>();

		GameObject player = Obj("Player", null, 4, 0, 4, "Player");
		player.layer = PlayerLayer;
		player.AddComponent<CharacterController>();
		// The main camera rides 4 above and 6 behind the player.
		Cam("MainCamera", player, 0, 4, -6, "MainCamera");
		Obj("MainCameraPosition", player, 0, 1.5f, 0);
		// The muzzle is gun_shot, half a unit ahead of GunPosition, which sits 1.3 up, 0.3 right
		// and 0.5 ahead of the player; grenades start from here.
		GameObject gunShot = Obj("gun_shot", Obj("GunPosition", player, 0.3f, 1.3f, 0.5f), 0, 0, 0.5f);
		gunShot.AddComponent<GunShot>();
		gunShot.AddComponent<AudioSource>().clip = new AudioClip { name = "gun_shot" };
		Obj("PlayerObject", player);
		// Two objects are named PlayerObject: one under the player and one at the top level at the
		// same position.
		Obj("PlayerObject", null, 4, 0, 4);

		// A culling mask of 256 is 1 << 8, so this camera draws only layer 8.
		Cam("NGUICamera").camera.cullingMask = 256;
		GameObject mapCamera = Cam("MapCamera", null, 4, 30, 4);
		// Viewport fractions: the map starts 3% from the left and 65% up and covers 30% of each
		// side, which puts its top edge at 95%, near the top-left corner.
		mapCamera.camera.rect = new Rect(0.03f, 0.65f, 0.3f, 0.3f);
		Obj("LeftTouchPad").AddComponent<Joystick>();
		Obj("RightTouchPad").AddComponent<Joystick>();
		main.ShotButton = Obj("ShotButton").AddComponent<ShotButton>();
		main.ShotButton.mainController = main;
		Obj("HealButton").AddComponent<HealButton>();
		main.ResurrectionWindow = Obj("ResurrectionWindow", null, 0, 0, 0, "Untagged", false);
		Obj("ResurrectionButton", main.ResurrectionWindow).AddComponent<ResurrectionButton>();
		Obj("GameOverButton", main.ResurrectionWindow).AddComponent<GameOverButton>();

		main.Player = player;
		main.MapCamera = mapCamera;
		main.MapWindow = Obj("MapWindow");
		main.MapBlock = mapBlock;
		main.LifeBar = Obj("LifeBar").AddComponent<GUITexture>();
		main.LifeBar.pixelInset = new Rect(10, 600, 200, 16);
		main.ScopeTexture = new Texture { name = "scope" };
		// The order sets each sound's index in main.SE: weapon_open is 0, count is 9 and
		// guitar_hit is 13.
		main.SE = new[] { "weapon_open", "weapon_close", "shot", "katana", "reload", "heal", "dead", "se_7", "se_8", "count", "failure", "se_11", "guitar", "guitar_hit" }
			.Select(n => new AudioClip { name = n }).ToArray();
		main.woodParticle = wood;
		main.bloodParticle = blood;
		main.ReloadLabel = Label("ReloadLabel", "", null, false).gameObject;
		main.AmmoLabel = Label("AmmoLabel");
		main.AllAmmoLabel = Label("AllAmmoLabel");
		main.HealLabel = Label("HealLabel");
		main.ResurrectionCount = Label("ResurrectionCount");
		// Six weapon buttons, of which only WeaponButton0 starts active.
		main.WeaponButtons = Enumerable.Range(0, 6).Select(i => Obj("WeaponButton" + i, null, 0, 0, 0, "Untagged", i == 0)).ToArray();
		main.EnemyGenerateTIme = 10;
		main.DeadCamera = Cam("DeadCamera", null, 0, 10, 0, "Untagged", false);
		// Each name must match a public MainController field: GetField returns null for any other
		// name, and the SetValue call then throws NullReferenceException.
		foreach (string n in new[] { "DamageFlash", "WeaponWindow", "ResultWindow", "HomeButton", "HealParticle", "ResurrectionParticle", "FailureWindow" })
			typeof(MainController).GetField(n).SetValue(main, Obj(n, null, 0, 0, 0, "Untagged", false));

		// The tutorial room: walls around the player and one zombie in front of it.
		main.TutorialWalls = Obj("TutorialWalls", null, 0, 0, 0, "Untagged", false);
		// Each entry is {x, z, width, depth}: walls at z = 16 and -8 and at x = -4 and 12 enclose
		// x from -2 to 10 and z from -6 to 14, with the player at (4, 4) and the zombie 6 units
		// ahead at (4, 10).
		float[][] room = { new float[] { 4, 16, 20, 4 }, new float[] { 4, -8, 20, 4 }, new float[] { -4, 4, 4, 20 }, new float[] { 12, 4, 4, 20 } };
		foreach (float[] r in room)
		{
			// Each copy gets the entry's scale in place of the prefab's 4 x 4 x 4; under the
			// inactive TutorialWalls, the walls and zombie stay inactive and are not woken until
			// that object is switched on.
			GameObject w = (GameObject)Object.Instantiate(wall, new Vector3(r[0], 0, r[1]), Quaternion.identity);
			w.transform.localScale = new Vector3(r[2], 4, r[3]);
			w.transform.parent = main.TutorialWalls.transform;
		}
		((GameObject)Object.Instantiate(Resources.Load("Enemy/Zombie"), new Vector3(4, 0, 10), Quaternion.identity)).transform.parent = main.TutorialWalls.transform;

		// MazeGenerator is handed the shared prefabs themselves, not copies.
		maze.Player = player;
		maze.wall = wall;
		maze.goal = goal;
		maze.enemy = spawnPoint;
		maze.DropItem = dropItem;
	}

	static void Arrival()
	{
		DataObject();
		GameObject gc = Obj("GameController", null, 0, 0, 0, "GameController");
		ArrivalController arrival = gc.AddComponent<ArrivalController>();
		arrival.Cameras = new[] { Cam("LeftCamera", null, -4, 1.5f, -4), Cam("RightCamera", null, 4, 1.5f, -4), Cam("MainCamera", null, 0, 3, -10, "MainCamera") };
		arrival.MainCameraEndPosition = Obj("MainCameraEndPosition", null, 0, 1.5f, -4);
		// The boss prefabs themselves, in police, boy, soldier order.
		arrival.BossObjects = bosses;
		Obj("Player", null, 0, 0, -8, "Player");
	}

	static void Clear()
	{
		Services();
		DataObject();
		Cam("MainCamera", null, 0, 1.5f, -5, "MainCamera");
		GameObject gc = Obj("GameController", null, 0, 0, 0, "GameController");
		ClearController clear = gc.AddComponent<ClearController>();
		gc.AddComponent<AudioSource>();
		// The clip order fixes each sound's index in clear.SE, from count_tick at 0 to result at
		// 5.
		clear.SE = new[] { "count_tick", "count_end", "success", "failure", "boss_dead", "result" }.Select(n => new AudioClip { name = n }).ToArray();
		clear.HomeButton = Obj("HomeButton", null, 0, 0, 0, "Untagged", false);
		clear.GUICamera = Cam("GUICamera", null, 0, 0, 0, "Untagged", false);
		clear.DeadObject = corpses;
		Label("Time");
		Label("Reward", "0");
		// Each bonus row has inactive Success and Failure children.
		foreach (string n in new[] { "ClearBounus", "KillBounus", "TimeBounus" })
		{
			GameObject g = Obj(n);
			Obj("Success", g, 0, 0, 0, "Untagged", false);
			Obj("Failure", g, 0, 0, 0, "Untagged", false);
		}
	}
}
