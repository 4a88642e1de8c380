// The rules that the features rest on, related cases grouped.
using System;
using System.Linq;
using TCore;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>
/// Each test begins with Begin, so it starts from the reset hook and seed 7. Loops and local
/// helpers that replay a case call Begin again, or clear PlayerPrefs, so values saved by one case
/// do not carry into the next.
/// </summary>
public class RuleTests
{
	[Fact]
	public void ShipIsChosenByLevelBand()
	{
		// Levels 20 and 21 sit on either side of a band edge and get different ships. Level 101
		// checks a high band.
		foreach (var (level, ship) in new[] { (20, "Player1(Clone)"), (21, "Player2(Clone)"), (101, "Player6(Clone)") })
		{
			Begin();
			Level(level);
			Do("wait 0.7");
			Assert.Equal(ship, Ship.name);
		}
	}

	[Fact]
	public void BulletsAreNamedByTypeAndFiredByCount()
	{
		Begin();
		Level(1);
		Do("wait 1");
		var player = Ship.GetComponent<PlayerController>();
		// Saves a bullet type and count, then has the player read them again. It returns only the
		// bullets that are new since that call, each as "name power", by diffing against the
		// bullets tagged before.
		string[] Fire(int type, int count)
		{
			CacheGame.SetTypeBullet(type);
			CacheGame.SetNumberBulletShoot(count);
			var before = Tagged("bullet");
			player.ChangeTypeBullet();
			player.ChangeNumberBullet();
			return Tagged("bullet").Except(before).Select(b => b.name + " " + b.GetComponent<Bullet>().power).ToArray();
		}

		Assert.Equal(new[] { "bullet1_blue1(Clone) 1" }, Fire(0, 0));
		Assert.Equal(new[] { "bullet2_violet1(Clone) 2" }, Fire(2, 1));
		// Type 6 with count 2 fires two bullets of power 4.8 each.
		Assert.Equal(new[] { "bullet6_yellow1(Clone) 4.8", "bullet6_yellow1(Clone) 4.8" }, Fire(6, 2));
		Assert.Equal(new[] { "bullet10_moon1(Clone) 10" }, Fire(10, 3));
		// Type 10 with count 3 first adds one moon1 bullet. After 0.3 seconds at least two moon3
		// bullets exist.
		Do("wait 0.3");
		Assert.True(Tagged("bullet").Count(b => b.name == "bullet10_moon3(Clone)") >= 2);
	}

	[Fact]
	public void WinUnlocksUpTo110OnlyFromTheHighestLevelAndNextWrapsTo1()
	{
		Begin();
		// Winning the top level leaves the max at 110. Next then goes to level 1, shown as "Lv:
		// 1".
		WinLevel(110);
		Assert.Equal(110, CacheGame.GetMaxLevel());
		Do("tap ButtonNext");
		Assert.Equal(1, CacheGame.GetCurrentLevel());
		Assert.Equal("Lv: 1", Text("NumLevel"));

		// With the max at 5, winning level 2 leaves it at 5. Only a win on the highest unlocked
		// level raises it.
		Begin();
		CacheGame.SetMaxLevel(5);
		WinLevel(2);
		Assert.Equal(5, CacheGame.GetMaxLevel());
	}

	[Fact]
	public void BonusRewardsTimeAndShotsAndFloorsLowParts()
	{
		// Overwrites the play time and shots used after the win popup appears, then runs 0.1
		// seconds of frames before reading the popup's bonus.
		int Bonus(int time, int shots)
		{
			Begin();
			PlayToWin(2);
			MainScene.Instance.timePlay = time;
			MainScene.Instance.numBulletPlayerUse = shots;
			Do("wait 0.1");
			return Find("PopupGameWin").GetComponent<PopupGameWin>().scoreBonus;
		}

		// With 10 seconds and 100 shots: 1268 - 120 = 1148 and 2168 - 500 = 1668. Adding 20 gives
		// 2836.
		Assert.Equal(1268 - 10 * 12 + 2168 - 100 * 5 + 20, Bonus(10, 100));
		// With 103 seconds and 428 shots the parts are 32 and 28, so the bonus is exactly 80.
		Assert.Equal(32 + 28 + 20, Bonus(103, 428));
		// One more second and one more shot would make the parts 20 and 23. These are floored, so
		// only the range 75 to 118 is checked.
		Assert.InRange(Bonus(104, 429), 30 + 25 + 20, 49 + 49 + 20);
	}

	[Fact]
	public void BossScoresItsValueLessTheSecondsItLived()
	{
		// Level 40 has one boss. After 5 seconds of play, damage of 1000 scores 2000 - 5 = 1995.
		Begin();
		Level(40);
		Do("wait 0.7");
		MoveShipTo(2.44f);
		Do("wait 5");
		var boss = Tagged("boss").Single().GetComponent<BossController>();
		boss.updateHP(1000);
		Assert.Equal(2000 - 5, MainScene.Instance.numScore);
		// The score label catches up with the score within 2 seconds.
		Assert.True(WaitUntil(() => Text("NumScore") == "Score: 1995", 2));
	}

	[Fact]
	public void HpBarsClampBetweenEmptyAndFull()
	{
		Begin();
		Level(20);
		Do("wait 0.7");
		var player = Ship.GetComponent<PlayerController>();
		// Negative damage heals the player to 150% while the bar offset stays at 0. Damage of 75
		// then leaves 75%, an offset of -0.25. Damage of 500 stops the offset at -1.
		player.UpdateHpPlayer(-50);
		Assert.Equal(0, MainScene.Instance.tk2dClippedHpPlayer.ClipRect.x);
		Assert.Equal("150%", Text("HpPlayer"));
		player.UpdateHpPlayer(75);
		Assert.Equal(-0.25f, MainScene.Instance.tk2dClippedHpPlayer.ClipRect.x);
		player.UpdateHpPlayer(500);
		Assert.Equal(-1, MainScene.Instance.tk2dClippedHpPlayer.ClipRect.x);

		var boss = Tagged("boss").Single().GetComponent<BossController>();
		// The boss bar follows the same rule: 0 is full and -1 is empty.
		boss.updateHP(-100);
		Assert.Equal(0, boss.tk2dClippedHpBoss.ClipRect.x);
		boss.updateHP(boss.hp - 10);
		Assert.Equal(-0.75f, boss.tk2dClippedHpBoss.ClipRect.x);
		boss.updateHP(1000);
		Assert.Equal(-1, boss.tk2dClippedHpBoss.ClipRect.x);
	}

	[Fact]
	public void SettingsTogglesGoFromUnsetToOffThenOnAndBack()
	{
		Begin();
		// Unset prefs show both icons as on. Each pair of taps then saves 1, then 2, then 1 again.
		Do("tap ButtonSetup");
		Assert.Equal("bt_sound_on", SpriteName("IconSound"));
		Assert.Equal("bt_music", SpriteName("IconMusic"));
		foreach (int value in new[] { 1, 2, 1 })
		{
			Do("tap ButtonMusic", "tap ButtonSound");
			Assert.Equal(value, PlayerPrefs.GetInt("MusicValue"));
			Assert.Equal(value, PlayerPrefs.GetInt("SoundValue"));
		}
	}

	[Fact]
	public void LockedCellsShowTheirKindOfLockedSprite()
	{
		// With the max at 3, cell 3 is open. Cells 4 and 41 use the disabled space sprite, 20 the
		// disabled boss sprite, and 21 the locked space sprite.
		Begin();
		CacheGame.SetMaxLevel(3);
		Do("tap ButtonPlay");
		Assert.Equal("bg_lv_space", SpriteName("Icon3"));
		Assert.Equal("bg_lv_space_disable", SpriteName("Icon4"));
		Assert.Equal("bg_lv_boss_disable", SpriteName("Icon20"));
		Assert.Equal("bg_lv_space_lock", SpriteName("Icon21"));
		Assert.Equal("bg_lv_space_disable", SpriteName("Icon41"));
	}

	[Fact]
	public void EachItemTypeSetsItsUpgradeAndHidesTheItem()
	{
		Begin();
		Level(1);
		var item = ((GameObject)UnityEngine.Object.Instantiate(GetLevelManager.Instance.listItemInEnemy[0], Vector3.zero, Quaternion.identity)).GetComponent<ItemInEnemyManager>();
		// Clears the prefs and reactivates the item before each pick. It returns the saved "type
		// count shield".
		string Pick(TypeItem type)
		{
			PlayerPrefs.DeleteAll();
			item.gameObject.SetActive(true);
			item.typeItem = type;
			item.SetItemToPlayer();
			Assert.False(item.gameObject.activeSelf);
			return CacheGame.GetTypeBullet() + " " + CacheGame.GetNumberBulletShoot() + " " + CacheGame.GetShield();
		}

		// bullet1 saves type 2 and bullet2 saves type 0. bullet3 through bullet10 save their own
		// enum value plus one.
		Assert.Equal("2 0 0", Pick(TypeItem.bullet1));
		Assert.Equal("0 0 0", Pick(TypeItem.bullet2));
		for (var type = TypeItem.bullet3; type <= TypeItem.bullet10; type++)
			Assert.Equal((int)type + 1 + " 0 0", Pick(type));
		Assert.Equal("0 2 0", Pick(TypeItem.twoBullet));
		Assert.Equal("0 3 0", Pick(TypeItem.threeBullet));
		Assert.Equal("0 0 1", Pick(TypeItem.shield));
	}

	[Fact]
	public void SoundManagerMutesBySavedValuesAndOneCopyOutlivesSceneLoads()
	{
		Begin();
		var sound = UnityEngine.Object.FindObjectOfType<SoundManager>();
		SoundManager.PlayClickButton();
		Assert.Equal("clickButton", sound.effect.played.Last().name);
		int played = sound.effect.played.Count;
		// A SoundValue of 1 mutes effects, so the played count stays the same.
		PlayerPrefs.SetInt("SoundValue", 1);
		SoundManager.PlayClickButton();
		Assert.Equal(played, sound.effect.played.Count);

		// A MusicValue of 1 stops home and win music from starting.
		PlayerPrefs.SetInt("MusicValue", 1);
		SoundManager.PlayHomeBG();
		Assert.False(sound.music.isPlaying);
		SoundManager.PlayGameWin();
		Assert.False(sound.music.isPlaying);
		// With music at 2, StopHomeBG leaves the win music playing on loop.
		PlayerPrefs.SetInt("MusicValue", 2);
		SoundManager.PlayGameWin();
		SoundManager.StopHomeBG();
		Assert.True(sound.music.isPlaying && sound.music.loop);
		SoundManager.StopGameWin();
		Assert.False(sound.music.isPlaying);

		// The manager and its home music survive loading the level picker, and there is still only
		// one manager.
		SoundManager.PlayHomeBG();
		Do("tap ButtonPlay");
		Assert.Same(sound, UnityEngine.Object.FindObjectOfType<SoundManager>());
		Assert.Single(Engine.Objects, o => o.GetComponent<SoundManager>() != null);
		Assert.Equal("homeBG", sound.music.clip.name);
	}

	[Fact]
	public void AnEnemyDeathKeepsTheWaveCountsAndStartsTheNextWaveWhenTheRestWait()
	{
		Begin();
		Level(1);
		Do("wait 1");
		// Waits up to 25 seconds for every enemy to reach its point. It then waits up to 5 seconds
		// for some to leave before an attack is flagged.
		MoveShipTo(0, -2);
		var levelManager = GetLevelManager.Instance;
		Assert.True(WaitUntil(() => levelManager.numEnemyComplete == levelManager.totalEnemy && levelManager.totalEnemy > 0, 25));
		Assert.True(WaitUntil(() => levelManager.numEnemyComplete < levelManager.totalEnemy && !levelManager.isStartAttack, 5));

		var waiting = Tagged("enemy").Select(e => e.GetComponent<EnemyController>()).First(e => e.isCompletePoin);
		int complete = levelManager.numEnemyComplete, total = levelManager.totalEnemy;
		// Killing one enemy that waits at its point lowers both counts by one.
		waiting.updateHP(100);
		Assert.Equal(complete - 1, levelManager.numEnemyComplete);
		Assert.Equal(total - 1, levelManager.totalEnemy);

		// Killing the enemies that are away from their points starts the next wave.
		foreach (var attacker in Tagged("enemy").Select(e => e.GetComponent<EnemyController>()).Where(e => !e.isCompletePoin))
			attacker.updateHP(100);
		Assert.True(levelManager.isStartAttack);
	}
}
