// One test for each thing the game does, played through the example's scenes and commands.
using System;
using System.IO;
using System.Linq;
using TCore;
using UnityEngine;
using Xunit;
using static Play;

public class FeatureTests
{
	[Fact]
	public void Home_PlaysMusicUnlocksLevelOneSetsUpNotificationsAndBackKeyOpensExit()
	{
		Begin();
		Assert.Contains("music homeBG", Do("show"));
		Assert.Equal(1, CacheGame.GetMaxLevel());
		Assert.NotNull(GameThrive.Handler);
		Do("key escape");
		Assert.NotNull(Find("PopupExit"));

		CacheGame.SetMaxLevel(5);
		Application.LoadLevel("Home");
		Do("wait 0.1");
		Assert.Equal(5, CacheGame.GetMaxLevel());
	}

	[Fact]
	public void ExitPopup_ShowsWithBannerNoHidesItYesQuits()
	{
		Begin();
		TextWriter output = Console.Out;
		var log = new StringWriter();
		Console.SetOut(log);
		Do("tap ButtonExit");
		Console.SetOut(output);
		Assert.NotNull(Find("PopupExit"));
		Assert.Contains("big banner shown", log.ToString());
		Do("tap ButtonNo");
		Assert.Null(Find("PopupExit"));
		Assert.False(Engine.QuitCalled);
		Do("tap ButtonExit", "tap ButtonYes");
		Assert.True(Engine.QuitCalled);
	}

	[Fact]
	public void RateAndMoreGames_OpenTheirStorePages()
	{
		Begin();
		Do("tap ButtonRate");
		Assert.StartsWith("market://details?id=", Engine.LastUrl);
		Do("tap ButtonSetup", "tap ButtonMoreGame");
		Assert.StartsWith("https://play.google.com/store/apps/developer", Engine.LastUrl);
	}

	[Fact]
	public void Settings_ShowSavedStateToggleSaveSwapIconMuteAndBackCloses()
	{
		Begin();
		PlayerPrefs.SetInt("SoundValue", 1);
		PlayerPrefs.SetInt("MusicValue", 2);
		Do("tap ButtonSetup");
		Assert.Equal("bt_sound_off", SpriteName("IconSound"));
		Assert.Equal("bt_music", SpriteName("IconMusic"));

		Do("tap ButtonMusic");
		Assert.Equal(1, PlayerPrefs.GetInt("MusicValue"));
		Assert.Equal("bt_music_off", SpriteName("IconMusic"));
		Assert.Contains("music none", Do("show"));
		Do("tap ButtonMusic", "tap ButtonSound");
		Assert.Equal("bt_music", SpriteName("IconMusic"));
		Assert.Contains("music homeBG", Do("show"));
		Assert.Equal(2, PlayerPrefs.GetInt("SoundValue"));
		Assert.Equal("bt_sound_on", SpriteName("IconSound"));

		Do("tap ButtonBack");
		Assert.Null(Find("PopupSetting"));
	}

	[Fact]
	public void LevelPicker_LockedCellsIgnoreTapsAndAnOpenOneStartsItWithThreeLives()
	{
		Begin();
		CacheGame.SetNumberLifePlayer(0);
		Do("tap ButtonPlay");
		Assert.Equal("1", Text("Number1"));
		Assert.Null(Find("Number2"));
		Assert.Contains("collider is off", Do("tap Level2"));
		Assert.Equal("SelectLevel", Application.loadedLevelName);
		Do("tap Level1");
		Assert.Equal("Main", Application.loadedLevelName);
		Assert.Equal(1, CacheGame.GetCurrentLevel());
		Assert.Equal(3, CacheGame.GetNumberLifePlayer());
	}

	static bool AtPoint(Transform enemy)
	{
		Vector3 p = enemy.position;
		return (Math.Abs(p.y - 3.6f) < 0.01f || Math.Abs(p.y - 2.8f) < 0.01f) && Math.Abs((p.x + 2.25f) / 0.9f % 1) < 0.01f;
	}

	[Fact]
	public void LevelStart_ShowsHudAndEnemiesFlyToTheirPointsThenDiveAndFlyBack()
	{
		Begin();
		Level(1);
		Assert.Equal("Lv: 1", Text("NumLevel"));
		Assert.Equal("Score: 0", Text("NumScore"));
		Assert.Equal("3", Text("NumLife"));
		Assert.Equal(12, GetLevelManager.Instance.totalEnemyStart);
		Do("wait 1");
		MoveShipTo(0, -2);
		Assert.True(WaitUntil(() => Tagged("enemy").Count(e => AtPoint(e.transform)) >= 10, 20));

		Transform diver = null;
		Assert.True(WaitUntil(() => (diver = Tagged("enemy").FirstOrDefault(e => e.transform.position.y < -3.5f)?.transform) != null, 10));
		var enemy = diver.GetComponent<EnemyController>();
		Assert.False(enemy.isCompletePoin);
		Assert.True(WaitUntil(() => enemy.isCompletePoin, 20));
		Assert.True(AtPoint(diver));

		// A level with a single item spawns its enemies and hands the item to one of them.
		string file = Path.Combine(AppContext.BaseDirectory, "Resources", "itemLevel1.txt");
		string items = File.ReadAllText(file);
		File.WriteAllText(file, "{\"listEnemyItem\":[{\"item_name\":\"itemBullet3\",\"numEnemy\":0}]}");
		try
		{
			Begin();
			Level(1);
		}
		finally
		{
			File.WriteAllText(file, items);
		}
		Assert.Equal(12, GetLevelManager.Instance.listEnemyShow.Count);
		Assert.Single(GetLevelManager.Instance.listEnemyShow, e => e.GetComponent<EnemyController>().itemInEnemy != null);
	}

	[Fact]
	public void Ship_ComesAfterAMomentShieldedFiresTheSavedBulletAndDragsWithinBounds()
	{
		Begin();
		Level(1);
		Do("wait 0.5");
		Assert.Null(Ship);
		Do("wait 0.15");
		Assert.Equal("Player1(Clone)", Ship.name);
		Assert.NotNull(Find("Shield"));

		int fired = MainScene.Instance.numBulletPlayerUse;
		Do("wait 2.2");
		Assert.InRange(MainScene.Instance.numBulletPlayerUse - fired, 9, 11);
		CacheGame.SetTypeBullet(4);
		Do("wait 0.3");
		Assert.NotNull(Find("bullet4_cam1(Clone)"));
		Do("wait 0.5");
		Assert.Null(Find("Shield"));

		MoveShipTo(9, 9);
		Assert.Equal(new Vector3(2.44f, 2, 0).ToString(), Ship.position.ToString());
		MoveShipTo(-9, -9);
		Assert.Equal(new Vector3(-2.44f, -4.2f, 0).ToString(), Ship.position.ToString());
	}

	[Fact]
	public void Shooting_KillsEnemiesWithEffectsCountsScoreDropsItemAndTheLastShowsWin()
	{
		Begin();
		Level(1);
		Do("wait 16");
		bool effect = false, item = false;
		for (int round = 0; round < 4 && Find("PopupGameWin") == null; round++)
			foreach (float x in new[] { -2.25f, -1.35f, -0.45f, 0.45f, 1.35f, 2.25f })
			{
				MoveShipTo(x);
				WaitUntil(() =>
				{
					effect |= Find("Effect_EnemyDie(Clone)") != null;
					item |= Tagged("itemEnemy").Any();
					return false;
				}, 2.5f);
			}
		Assert.True(effect);
		Assert.True(item);
		Assert.Equal(0, GetLevelManager.Instance.totalEnemy);
		Assert.Empty(GetLevelManager.Instance.listEnemyShow);
		Assert.Equal(1200, MainScene.Instance.numScore);
		Assert.Equal("Score: 1200", Text("NumScore"));
		Assert.NotNull(Find("PopupGameWin"));
	}

	[Fact]
	public void Items_FallAndSpinAndChangeTheShipOrHideAtTheBottom()
	{
		Begin();
		Level(1);
		Do("wait 4");
		GameObject Drop(string name, float x) => (GameObject)UnityEngine.Object.Instantiate(GetLevelManager.Instance.GetItemEnemyByName(name), new Vector3(x, -1, 10), Quaternion.identity);

		var bullet = Drop("itemBullet3", 0);
		Do("wait 0.5");
		Assert.InRange(bullet.transform.position.y, -1.8f, -1.7f);
		Assert.NotEqual(0, bullet.transform.GetChild(0).rotation.z);
		Assert.True(WaitUntil(() => !bullet.activeSelf, 3));
		Assert.Equal(3, CacheGame.GetTypeBullet());

		var two = Drop("itemTwoBullet", 2);
		Assert.True(WaitUntil(() => !two.activeSelf, 4));
		Assert.Equal(0, CacheGame.GetNumberBulletShoot());

		var shield = Drop("itemShield", 0);
		Assert.True(WaitUntil(() => !shield.activeSelf, 3));
		Assert.NotNull(Find("Shield"));
		Do("wait 7");
		Assert.Null(Find("Shield"));
		Assert.Equal(2, CacheGame.GetShield());
	}

	[Fact]
	public void Damage_FromEnemiesBulletsAndBossCutsHpThenDeathResetsUpgradesTakesALifeAndRespawns()
	{
		Begin();
		Level(1);
		Assert.True(WaitUntil(() => Text("HpPlayer") == "50%", 40));
		Assert.Equal(-0.5f, MainScene.Instance.tk2dClippedHpPlayer.ClipRect.x);

		Begin();
		Level(20);
		Do("wait 1");
		MoveShipTo(2.44f);
		Assert.True(WaitUntil(() => Text("HpPlayer") == "80%", 20));
		CacheGame.SetTypeBullet(5);
		CacheGame.SetNumberBulletShoot(3);
		MoveShipTo(1, 2);
		Assert.Null(Ship);
		Assert.Equal("0%", Text("HpPlayer"));
		Assert.Equal("2", Text("NumLife"));
		Assert.Equal(1, CacheGame.GetTypeBullet());
		Assert.Equal(1, CacheGame.GetNumberBulletShoot());
		Assert.Equal(2, CacheGame.GetShield());
		Do("wait 0.9");
		Assert.Null(Ship);
		Do("wait 0.2");
		Assert.NotNull(Ship);
		Assert.Equal("100%", Text("HpPlayer"));

		// Two hits in the frame of death take one life and bring one ship back.
		var player = Ship.GetComponent<PlayerController>();
		player.UpdateHpPlayer(100);
		player.UpdateHpPlayer(100);
		Assert.Equal("1", Text("NumLife"));
		Do("wait 1.2");
		Assert.Single(Tagged("Player"));
		Assert.Null(Find("PopupGameLose"));
	}

	[Fact]
	public void BossLevel_BossShootsUnderItsCapShowsHpBarPerHitAndItsDeathScoresDropsAndWins()
	{
		Begin();
		Level(20);
		Do("wait 0.1");
		var boss = Tagged("boss").Single().GetComponent<BossController>();
		Assert.Equal("Boss1(Clone)", boss.name);
		Assert.Equal(16, boss.maxBulletBoss);
		Do("wait 1");
		MoveShipTo(2.44f);
		int most = 0;
		WaitUntil(() =>
		{
			most = Math.Max(most, MainScene.Instance.numEnemyBulletShow);
			return false;
		}, 8);
		Assert.InRange(most, 1, 16 + 7);
		Assert.Null(Find("HpBoss"));

		MoveShipTo(0);
		Assert.True(WaitUntil(() => Find("HpBoss") != null, 1));
		Assert.True(WaitUntil(() => Find("PopupGameWin") != null, 30));
		Assert.InRange(MainScene.Instance.numScore, 1000 - 30, 1000 - 9);
		Assert.Single(Tagged("itemEnemy"));
		Assert.Null(Find("EnemyParentLvBoss"));

		// Two hits in the frame of its death score and drop once.
		Begin();
		Level(20);
		Do("wait 0.1");
		boss = Tagged("boss").Single().GetComponent<BossController>();
		boss.updateHP(boss.hp);
		boss.updateHP(1);
		Do("wait 0.1");
		Assert.Equal(1000, MainScene.Instance.numScore);
		Assert.Single(Tagged("itemEnemy"));
	}

	[Fact]
	public void Pause_FreezesTheGameShowsThePopupAndResumesResetsOrLists()
	{
		Begin();
		Level(1);
		Do("wait 3", "tap ButtonPause");
		Assert.Equal(0, Time.timeScale);
		Assert.Equal("Level : 1", Text("PauseLevel"));
		Transform enemy = Tagged("enemy")[0].transform;
		string at = enemy.position.ToString();
		Do("wait 1");
		Assert.Equal(at, enemy.position.ToString());

		Do("tap ButtonResume", "wait 0.1");
		Assert.Equal(1, Time.timeScale);
		Assert.Null(Find("PopupPause"));
		Assert.NotEqual(at, enemy.position.ToString());

		Do("key escape");
		Assert.NotNull(Find("PopupPause"));
		CacheGame.SetTypeBullet(5);
		CacheGame.SetNumberLifePlayer(1);
		Do("tap ButtonReset");
		Assert.Null(Find("PopupPause"));
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(1, CacheGame.GetTypeBullet());
		Assert.Equal("3", Text("NumLife"));

		Do("key escape", "tap ButtonLevel");
		Assert.Equal("SelectLevel", Application.loadedLevelName);
	}

	[Fact]
	public void WinPopup_UnlocksCountsBonusAndTotalSavesHighScoreOpensButtonsAndNextResetListWork()
	{
		Begin();
		PlayToWin(2);
		Do("wait 0.1");
		var win = Find("PopupGameWin").GetComponent<PopupGameWin>();
		Assert.Equal(3, CacheGame.GetMaxLevel());
		Assert.Equal(win.scoreBonus + MainScene.Instance.numScore, win.totalScore);
		Assert.Contains("collider is off", Do("tap ButtonNext"));
		Assert.True(WaitUntil(() => Find("NewHigh") != null, 10));
		Assert.Equal("Bonus: " + win.scoreBonus, Text("ScoreBonus"));
		Assert.Equal("TotalScore: " + win.totalScore, Text("TotalScore"));
		Assert.Equal("HighScore: " + win.totalScore, Text("HighScore"));
		Assert.Equal(win.totalScore, CacheGame.GetHighScore(2));
		Assert.True(WaitUntil(() => Find("ButtonNext").GetComponent<BoxCollider>().enabled, 5));
		Do("tap ButtonNext");
		Assert.Equal("Lv: 3", Text("NumLevel"));

		CacheGame.SetNumberLifePlayer(1);
		WinLevel(3);
		Do("tap ButtonReset");
		Assert.Equal("Lv: 3", Text("NumLevel"));
		Assert.Equal("3", Text("NumLife"));
		WinLevel(3);
		Do("tap ButtonLevel");
		Assert.Equal("SelectLevel", Application.loadedLevelName);
	}

	[Fact]
	public void LosePopup_SavesAHigherScoreCountsItUpRetriesWithThreeLivesAndLists()
	{
		Begin();
		Level(1);
		CacheGame.SetHighScore(1, 50);
		Do("wait 16");
		MoveShipTo(-2.25f);
		Assert.True(WaitUntil(() => MainScene.Instance.numScore >= 100, 5));
		MoveShipTo(0);
		CacheGame.SetNumberLifePlayer(1);
		Assert.True(WaitUntil(() => Find("PopupGameLose") != null, 40));
		Do("wait 0.1");
		int score = MainScene.Instance.numScore;
		Assert.Equal("Score: 0", Text("LoseScore"));
		Assert.Equal(score, CacheGame.GetHighScore(1));
		Assert.True(WaitUntil(() => Text("LoseScore") == "Score: " + score, 10));
		Assert.Equal("HighScore: " + score, Text("LoseHighScore"));

		Do("tap ButtonRetry");
		Assert.Equal("3", Text("NumLife"));
		Assert.Null(Find("PopupGameLose"));
		Do("key escape", "tap ButtonResume");
		CacheGame.SetNumberLifePlayer(1);
		Do("wait 1");
		Ship.GetComponent<PlayerController>().UpdateHpPlayer(100);
		Assert.True(WaitUntil(() => Find("PopupGameLose") != null, 1));
		Do("tap ButtonLevel");
		Assert.Equal("SelectLevel", Application.loadedLevelName);
	}

	[Fact]
	public void Scenery_BackgroundLoopsScalesToTheScreenAndTheBeakCycles()
	{
		Begin();
		Assert.True(WaitUntil(() => SpriteName("beak_1") == "beak_2", 18.5f));
		Do("wait 17");
		Assert.Equal("beak_3", SpriteName("beak_1"));
		Do("wait 17");
		Assert.Equal("beak_4", SpriteName("beak_1"));
		Do("wait 17");
		Assert.Equal("beak_2", SpriteName("beak_1"));

		Level(1);
		Transform background = Find("Background1").transform;
		Assert.Equal(480f * 540 / (320 * 960), background.localScale.x, 4);
		var stretched = new GameObject("Stretched");
		stretched.transform.localScale = new Vector3(2, 3, 1);
		stretched.AddComponent<Scale>();
		Do("wait 0");
		Assert.Equal(2 * 480f * 540 / (320 * 960), stretched.transform.localScale.x, 4);
		Assert.Equal(3, stretched.transform.localScale.y);
		Do("wait 7");
		Assert.InRange(background.localPosition.y, 0, 1);
		Do("wait 1");
		Assert.InRange(background.localPosition.y, 18, 19.2f);
	}

	[Fact]
	public void LevelLoader_ReadsResourcesAndJsonAndWritesJsonBack()
	{
		var level = LevelLoader.ParserDataFromTxtFile<LevelData>("level1");
		Assert.Equal(12, level.enemies.Length);
		Assert.Equal("pathStartRight", level.enemies[1].pathStart);
		Assert.Equal(0.4f, level.enemies[1].time);
		Assert.Equal("12", level.enemies[11].number);

		string json = LevelLoader.ExportDataString(LevelLoader.ParserDataFromTxtFile<EnemyItemData>("itemLevel1"));
		var items = LevelLoader.ParserDataFromJsonString<EnemyItemData>(json);
		Assert.Equal(new[] { "itemBullet3", "itemTwoBullet" }, items.listEnemyItem.Select(i => i.item_name));
		Assert.Throws<NullReferenceException>(() => LevelLoader.ParserDataFromTxtFile<LevelData>("level20"));
	}
}
