// The host's part of the engine: builds each scene that Application.LoadLevel asks for, with every
// object, prefab and inspector value that the scripts read, as Unity would load it from the editor.
// Art and sounds are blank placeholders that carry only a name.
using System;
using System.Collections.Generic;
using System.Linq;
using Holoville.HOTween.Path;
using PathologicalGames;
using TCore;
using UnityEngine;

/// <summary>
/// Build is the engine's scene builder, set by Program.Start, and each scene is made in code here,
/// so every field a script reads must be set in these methods; the helpers return what they make so
/// the callers can wire objects and callbacks together.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Build sets this before it calls the scene method, so MainLevel can hand the current scene's
	/// camera to ReloadPlayer.
	/// </summary>
	static tk2dCamera mainCamera;

	public static void Build(string level)
	{
		// Every scene has its own SoundManager; a copy that finds one kept from an earlier scene
		// destroys itself.
		var sound = Obj("SoundManager");
		var soundManager = sound.AddComponent<SoundManager>();
		// Two AudioSources on the one object: the first becomes the music source and the second
		// the effects source.
		soundManager.music = sound.AddComponent<AudioSource>();
		soundManager.effect = sound.AddComponent<AudioSource>();
		// Reflection gives each AudioClip field a blank clip named after the field, so homeBG gets
		// a clip named homeBG, and that name is what show prints as the music playing.
		foreach (var field in typeof(SoundManager).GetFields().Where(f => f.FieldType == typeof(AudioClip)))
			field.SetValue(soundManager, new AudioClip { name = field.Name });

		var camera = Obj("Main Camera");
		camera.transform.localPosition = new Vector3(0, 0, -10);
		camera.AddComponent<Camera>();
		mainCamera = camera.AddComponent<tk2dCamera>();

		// Only Home, SelectLevel and Main exist; any other name throws after the sound manager and
		// camera are already made.
		if (level == "Home")
			Home();
		else if (level == "SelectLevel")
			SelectLevel();
		else if (level == "Main")
			MainLevel();
		else
			throw new ArgumentException("no scene " + level);
	}

	/// <summary>
	/// x and y are local to the parent and z is always 0; activity is set last, so an object made
	/// with active false, as every prefab below is, stays out of play until a script or the pool
	/// activates a copy.
	/// </summary>
	static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, string tag = "Untagged", bool active = true)
	{
		var go = new GameObject(name) { tag = tag };
		go.transform.parent = parent?.transform;
		go.transform.localPosition = new Vector3(x, y, 0);
		go.SetActive(active);
		return go;
	}

	static UILabel Label(string name, GameObject parent)
	{
		return Obj(name, parent).AddComponent<UILabel>();
	}

	static UISprite Sprite(string name, GameObject parent, string spriteName)
	{
		var sprite = Obj(name, parent).AddComponent<UISprite>();
		sprite.spriteName = spriteName;
		return sprite;
	}

	static tk2dTextMesh Text(string name)
	{
		return Obj(name).AddComponent<tk2dTextMesh>();
	}

	// An NGUI button: a collider for the touch and a list of callbacks run in order.
	static GameObject Button(string name, GameObject parent, params EventDelegate.Callback[] onClick)
	{
		var button = Obj(name, parent);
		button.AddComponent<BoxCollider>();
		// Each callback becomes its own EventDelegate, run in the given order on OnClick;
		// ButtonSetup, for instance, first runs HomeButton.ButtonSetup and then shows
		// PopupSetting.
		button.AddComponent<UIButton>().onClick = onClick.Select(c => new EventDelegate(c)).ToList();
		return button;
	}

	/// <summary>
	/// A tween made with enabled false does nothing until a script enables it; onFinished is added
	/// only when given.
	/// </summary>
	static void Tween(GameObject go, bool enabled, EventDelegate.Callback onFinished = null)
	{
		var tween = go.AddComponent<TweenScale>();
		tween.enabled = enabled;
		if (onFinished != null)
			tween.onFinished.Add(new EventDelegate(onFinished));
	}

	static GameObject Box(GameObject go, float width, float height)
	{
		// Adds a 2D collider sized width by height with z 0, and returns the same object so the
		// call can wrap Obj.
		go.AddComponent<Collider2D>().size = new Vector3(width, height, 0);
		return go;
	}

	static HOPath Path(string name, float x, float y, params float[] points)
	{
		var path = Obj(name, null, x, y).AddComponent<HOPath>();
		// points are read as x, y pairs, each placed at z 10, so six values give three points and
		// an odd last value is dropped; the object's own x and y do not move them.
		path.Points = Enumerable.Range(0, points.Length / 2).Select(i => new Vector3(points[2 * i], points[2 * i + 1], 10)).ToArray();
		return path;
	}

	static void Home()
	{
		var home = Obj("HomeScene");
		var homeScene = home.AddComponent<HomeScene>();
		var homeButton = home.AddComponent<HomeButton>();

		// PopupSetting starts hidden, and with it the buttons made under it, until ButtonSetup
		// activates it; ButtonBack hides it again.
		var setting = Obj("PopupSetting", active: false);
		var popupSetting = setting.AddComponent<PopupSetting>();
		Button("ButtonPlay", null, homeButton.ButtonPlay);
		Button("ButtonRate", null, homeButton.RateButton);
		Button("ButtonSetup", null, homeButton.ButtonSetup, () => setting.SetActive(true));
		Button("ButtonExit", null, homeButton.ButtonExit);

		homeScene.btn_music = Button("ButtonMusic", setting, popupSetting.MusicButton);
		Sprite("IconMusic", homeScene.btn_music, "bt_music");
		homeScene.btn_sound = Button("ButtonSound", setting, popupSetting.SoundButton);
		Sprite("IconSound", homeScene.btn_sound, "bt_sound_on");
		Button("ButtonBack", setting, popupSetting.BackButton, () => setting.SetActive(false));
		Button("ButtonMoreGame", setting, popupSetting.MoreGameButton);
		Button("ButtonInvFB", setting, popupSetting.ButtonInvFB);

		homeScene.popupExit = Obj("PopupExit", active: false);
		var exitPopup = homeScene.popupExit.AddComponent<ExitPopup>();
		Button("ButtonYes", homeScene.popupExit, exitPopup.ButtonYes);
		Button("ButtonNo", homeScene.popupExit, exitPopup.ButtonNo);

		Sprite("beak_1", null, "beak_1").gameObject.AddComponent<ChangeSpriteBreak>().timeDelay = 1;
	}

	// Pages of 20 cells; odd pages have the space background.
	static void SelectLevel()
	{
		// Six pages give room for 120 levels, but the inner bound stops at 110: page 3 holds 41 to
		// 60, page 6 only 101 to 110.
		for (int page = 1; page <= 6; page++)
		{
			var pageObj = Obj("Page" + page);
			pageObj.AddComponent<UISprite>().spriteName = page % 2 == 1 ? "bg_lv_space" : "bg_lv_planet";
			for (int n = page * 20 - 19; n <= Math.Min(page * 20, 110); n++)
			{
				var cell = Obj("Level" + n, pageObj);
				// Each cell has a collider so it can take a tap, and its LevelItemObj gets the
				// level number and the label made for it.
				cell.AddComponent<BoxCollider>();
				// n % 20 == 0 picks levels 20, 40, 60, 80 and 100 for the boss icon, one for each
				// boss that GetLevelBoss can spawn.
				Sprite("Icon" + n, cell, n % 20 == 0 ? "bg_lv_boss" : "bg_lv_space");
				var item = cell.AddComponent<LevelItemObj>();
				item.numLevel = n;
				item.lNumLevel = Label("Number" + n, cell);
			}
		}
	}

	static void MainLevel()
	{
		var main = Obj("MainScene").AddComponent<MainScene>();
		// posLeft and posRight are bare marks at x -2.7 and 2.7; the top and bottom marks also get
		// a 10 by 1 collider and a tag of their own name, at y 5.3 and -5.3.
		main.posLeft = Obj("posLeft", null, -2.7f).transform;
		main.posRight = Obj("posRight", null, 2.7f).transform;
		main.posUp = Box(Obj("posTop", null, 0, 5.3f, "posTop"), 10, 1).transform;
		main.posBotton = Box(Obj("posBottom", null, 0, -5.3f, "posBottom"), 10, 1).transform;
		main.bulletParent = Obj("BulletParent");
		main.enemyParent = Obj("EnemyParent");
		// Starts hidden; GetLevelBoss.StartSpawnBoss activates it when a boss is spawned.
		main.enemyParentLvBoss = Obj("EnemyParentLvBoss", active: false);

		// Ship gets the numbers 1 to 6, so each prefab's indexPlayer matches its slot:
		// player3Prefab is Player3.
		var ships = Enumerable.Range(1, 6).Select(Ship).ToArray();
		main.player1Prefab = ships[0];
		main.player2Prefab = ships[1];
		main.player3Prefab = ships[2];
		main.player4Prefab = ships[3];
		main.player5Prefab = ships[4];
		main.player6Prefab = ships[5];

		main.poolManager = Obj("PoolManager");
		var pool = main.poolManager.AddComponent<SpawnPool>();
		// The name must be Pools, as EffectManager and EnemyController look the pool up by that
		// key.
		pool.poolName = "Pools";
		string[] bulletNames = { "blue", "violet", "gold", "cam", "green", "yellow", "pink", "light", "phoenix", "moon" };
		// Two prefabs per type, named by type, colour and the 1 or 3 suffix: type 3 gives
		// bullet3_gold1 and bullet3_gold3; power and powerStart equal the type, so type 10 has
		// power 10.
		for (int type = 1; type <= 10; type++)
			foreach (int count in new[] { 1, 3 })
			{
				var prefab = Box(Obj("bullet" + type + "_" + bulletNames[type - 1] + count, null, 0, 0, "bullet", false), 0.2f, 0.4f);
				var bullet = prefab.AddComponent<Bullet>();
				bullet.speedBullet = 8;
				bullet.power = bullet.powerStart = type;
				bullet.posEffect = Obj("posEffect", prefab, 0, 0.2f).transform;
				// This name is looked up in the same pool, so the effect prefab of that name built
				// below must exist; Spawn throws on a name it lacks.
				bullet.nameEffect = "Effect_TrigerBullet_Enemy";
				pool.prefabs.Add(prefab.transform);
			}
		foreach (string name in new[] { "bulletEnemy", "bulletBoss" })
		{
			var prefab = Box(Obj(name, null, 0, 0, "bulletEnemy", false), 0.2f, 0.2f);
			var bullet = prefab.AddComponent<BulletEnemy>();
			bullet.speedBulletEnemy = 3;
			bullet.power = 20;
			bullet.hpBullet = bullet.hpStart = 1;
			prefab.AddComponent<SpriteRenderer>().sprite = new Sprite { name = name };
			pool.prefabs.Add(prefab.transform);
		}
		foreach (string name in new[] { "Effect_TrigerBullet_Enemy", "Effect_EnemyDie", "Effect_EnemyDie2", "Effect_TrigerPlayer-Bullet", "Effect_TrigerItem", "Effect_PlayerDie" })
		{
			var prefab = Obj(name, active: false);
			// Every effect gets timeHide 0.5, so EffectManager.StartHide despawns it half a second
			// after it is started.
			prefab.AddComponent<EffectManager>().timeHide = 0.5f;
			pool.prefabs.Add(prefab.transform);
		}

		// The same three item prefabs are shared by the level manager and every boss.
		var items = new List<GameObject> { Item("itemBullet3", TypeItem.bullet3, TypeItemRotate.bullet), Item("itemTwoBullet", TypeItem.twoBullet, TypeItemRotate.bullet), Item("itemShield", TypeItem.shield, TypeItemRotate.heart) };
		main.getLevelManager = LevelManager(items);
		main.getLevelBoss = Obj("GetLevelBoss").AddComponent<GetLevelBoss>();
		// Built in boss order, so GetLevelBoss's index level / 20 - 1 picks the matching one:
		// level 60 gives index 2, Boss3, with hp 120 and score 3000.
		main.getLevelBoss.bossList = Enumerable.Range(1, 5).Select(k => Boss(k, items)).ToList();

		Popups(main);

		var reload = Obj("ReloadPlayer");
		reload.AddComponent<BoxCollider>();
		main.reloadPlayer = reload.AddComponent<ReloadPlayer>();
		main.reloadPlayer.tk2dCameraMain = mainCamera;

		main.tk2dClippedHpPlayer = Obj("HpPlayerBar").AddComponent<tk2dClippedSprite>();
		main.lHpPlayer = Text("HpPlayer");
		main.lnumLifePlayer = Text("NumLife");
		main.lnumLevel = Text("NumLevel");
		main.lnumScore = Text("NumScore");
		var pause = Obj("ButtonPause");
		pause.AddComponent<BoxCollider>();
		// The tk2dButton sits on ButtonPause, which has the collider; MainButton sits on its own
		// object and only holds the reference.
		Obj("MainButton").AddComponent<MainButton>().pauseButton = pause.AddComponent<tk2dButton>();

		for (int i = 1; i <= 2; i++)
		{
			var background = Obj("Background" + i, null, 0, 9.6f * i);
			background.AddComponent<SpriteRenderer>().sprite = new Sprite { name = "bg_space" };
			background.AddComponent<BGMove>();
			background.AddComponent<Scale>();
		}
	}

	static GameObject Ship(int index)
	{
		// Every ship is an inactive prefab tagged Player with a 0.6 square collider; its shield
		// and bullet spawn points are children.
		var ship = Box(Obj("Player" + index, null, 0, 0, "Player", false), 0.6f, 0.6f);
		var player = ship.AddComponent<PlayerController>();
		player.indexPlayer = index;
		player.hp = 100;
		player.shieldStart = Sprite("Shield", ship, "shield").gameObject;
		player.posAddBullet1 = Obj("posAddBullet1", ship, 0, 0.5f).transform;
		player.posAddBullet21 = Obj("posAddBullet21", ship, -0.2f, 0.4f).transform;
		player.posAddBullet22 = Obj("posAddBullet22", ship, 0.2f, 0.4f).transform;
		player.posAddBullet31 = Obj("posAddBullet31", ship, -0.3f, 0.3f).transform;
		player.posAddBullet33 = Obj("posAddBullet33", ship, 0.3f, 0.3f).transform;
		// These default names must match bullet prefabs in the pool built in MainLevel;
		// bullet1_blue1 and bullet1_blue3 are the type 1 pair.
		player.nameBulletDefault1 = "bullet1_blue1";
		player.nameBulletDefault3 = "bullet1_blue3";
		return ship;
	}

	static GameObject Item(string name, TypeItem type, TypeItemRotate rotate)
	{
		var prefab = Box(Obj(name, null, 0, 0, "itemEnemy", false), 0.5f, 0.5f);
		var item = prefab.AddComponent<ItemInEnemyManager>();
		item.item_name = name;
		item.typeItem = type;
		item.speedItem = 1.5f;
		// The icon spins; the item itself falls straight down.
		Sprite("Icon", prefab, name).gameObject.AddComponent<RotateItem>().typeItem = rotate;
		return prefab;
	}

	// Enemies fly a start path, then to their point of a 2 x 6 formation near the top; attackers
	// dive to the ship's row, sweep across it and come back from above.
	static GetLevelManager LevelManager(List<GameObject> items)
	{
		var levelManager = Obj("GetLevelManager").AddComponent<GetLevelManager>();
		var enemy = Box(Obj("enemy1", null, 0, 0, "enemy", false), 0.6f, 0.6f).AddComponent<EnemyController>();
		enemy.enemy_name = "enemy1";
		enemy.hp = 3;
		enemy.power = 50;
		enemy.numScore = 100;
		levelManager.enemyList = new List<EnemyController> { enemy };
		levelManager.pathsStartList = new List<HOPath>
		{
			Path("pathStartLeft", -3.2f, 5.6f, -2.4f, 3, -2.2f, 0.5f, -1.4f, -0.8f, -0.9f, 0.6f, -1.6f, 2.2f),
			Path("pathStartRight", 3.2f, 5.6f, 2.4f, 3, 2.2f, 0.5f, 1.4f, -0.8f, 0.9f, 0.6f, 1.6f, 2.2f),
		};
		levelManager.pathGoPoinList = new List<HOPath>();
		levelManager.pathBackPoinList = new List<HOPath>();
		for (int k = 1; k <= 12; k++)
		{
			// Slot k sits in column (k - 1) % 6 at 0.9 spacing from -2.25, top row y 3.6 for 1 to
			// 6, lower row y 2.8 for 7 to 12: k = 8 gives x -1.35, y 2.8.
			float x = -2.25f + 0.9f * ((k - 1) % 6), y = k <= 6 ? 3.6f : 2.8f;
			levelManager.pathGoPoinList.Add(Path("pathToPoin" + k, x, y, x, y));
			// The go path is the slot itself; the back path starts straight above it at y 5.6 and
			// drops to it.
			levelManager.pathBackPoinList.Add(Path("pathBackPoin" + k, x, 5.6f, x, y));
		}
		// Each attack runs down one side to y -3.9, across to the other side and up to y 6, above
		// the posTop mark at 5.3.
		levelManager.pathAttackList = new List<HOPath>
		{
			Path("pathAttack1", 0, 0, -2.4f, 1, -2.4f, -3.9f, 2.4f, -3.9f, 2.4f, 6),
			Path("pathAttack2", 0, 0, 2.4f, 1, 2.4f, -3.9f, -2.4f, -3.9f, -2.4f, 6),
		};
		levelManager.listItemInEnemy = items;
		levelManager.listEnemyShow = new List<GameObject>();
		levelManager.listEnemyChooseAttack = new List<GameObject>();
		return levelManager;
	}

	static GameObject Boss(int k, List<GameObject> items)
	{
		// k runs 1 to 5, so Boss5 has 200 hp and scores 5000; every boss sits at y 2.6 with a 2 by
		// 1.2 collider.
		var prefab = Box(Obj("Boss" + k, null, 0, 2.6f, "boss", false), 2, 1.2f);
		var boss = prefab.AddComponent<BossController>();
		boss.enemy_name = "boss" + k;
		boss.hp = 40 * k;
		boss.numScore = 1000 * k;
		boss.s3bulletBoss = new Sprite { name = "bullet_boss3" };
		boss.s5bulletBoss = new Sprite { name = "bullet_boss5" };
		// The filled bar lies under a hidden HpBoss holder one unit above the boss.
		boss.tk2dClippedHpBoss = Obj("HpBossFilled", Obj("HpBoss", prefab, 0, 1, active: false)).AddComponent<tk2dClippedSprite>();
		boss.itemInEnemy = items;
		boss.enemyChild = new List<GameObject>();
		return prefab;
	}

	// The win, lose and pause popups, under the hidden CameraRoot that shows them.
	static void Popups(MainScene main)
	{
		// CameraRoot and each popup under it start hidden; a popup shows only when both are
		// active.
		main.cameraRoot = Obj("CameraRoot", active: false);

		main.popupGameWin = Obj("PopupGameWin", main.cameraRoot, active: false);
		var win = main.popupGameWin.AddComponent<PopupGameWin>();
		// The popup's own tween is enabled, so it plays as soon as the popup becomes active and
		// then calls FinishPopupWin.
		Tween(main.popupGameWin, true, win.FinishPopupWin);
		win.lScoreBonus = Label("ScoreBonus", main.popupGameWin);
		win.lScoreBonus.gameObject.SetActive(false);
		win.lTotalScore = Label("TotalScore", main.popupGameWin);
		win.lHighScore = Label("HighScore", main.popupGameWin);
		// The high-score tween starts disabled; FinishHighScore runs only after a script enables
		// it and it completes.
		Tween(win.lHighScore.gameObject, false, win.FinishHighScore);
		win.sNewHigh = Sprite("NewHigh", main.popupGameWin, "s_new_high").gameObject;
		win.sNewHigh.SetActive(false);
		var fade = Sprite("Fade", main.popupGameWin, "fade");
		// The fade sprite starts disabled, so show does not list it until it is enabled.
		fade.enabled = false;
		win.fade = fade.gameObject;
		win.panelBtnNext = Panel("PanelNext", main.popupGameWin, "ButtonNext", win.NextLevel);
		win.panelBtnReset = Panel("PanelReset", main.popupGameWin, "ButtonReset", win.ButtonReset);
		win.panelBtnLevel = Panel("PanelLevel", main.popupGameWin, "ButtonLevel", win.BackListLevel);
		win.panelBtnReset.GetComponent<TweenScale>().onFinished.Add(new EventDelegate(win.FinishScaleBtnReset));

		main.popupGameLose = Obj("PopupGameLose", main.cameraRoot, active: false);
		var lose = main.popupGameLose.AddComponent<PopupGameLose>();
		Tween(main.popupGameLose, true, lose.OnFinishPopup);
		lose.lScore = Label("LoseScore", main.popupGameLose);
		lose.lHighScore = Label("LoseHighScore", main.popupGameLose);
		Button("ButtonRetry", main.popupGameLose, lose.ButtonRetry);
		Button("ButtonLevel", main.popupGameLose, lose.BackListLevel);

		main.popupPause = Obj("PopupPause", main.cameraRoot, active: false);
		var pause = main.popupPause.AddComponent<PopupPause>();
		pause.lNumLevel = Label("PauseLevel", main.popupPause);
		Button("ButtonResume", main.popupPause, pause.Resume);
		Button("ButtonReset", main.popupPause, pause.Reset);
		Button("ButtonLevel", main.popupPause, pause.BackListLevel);
	}

	// A panel whose tween opens its button (child 0), which starts with its collider off.
	static GameObject Panel(string name, GameObject parent, string buttonName, EventDelegate.Callback onClick)
	{
		var panel = Obj(name, parent);
		Tween(panel, false);
		Button(buttonName, panel, onClick).GetComponent<BoxCollider>().enabled = false;
		return panel;
	}
}
