/*
 * Plays the game's sounds through static calls: the first SoundManager to wake becomes the shared
 * instance and survives scene loads, and each public wrapper hands a field selector to PlayEffect,
 * PlayMusic or StopMusic, which read the clip from that instance. Effects play one-shot on the
 * effect source, while music swaps the clip on the music source and loops it. Before any instance
 * wakes, every call does nothing.
 */
using UnityEngine;

namespace TCore
{
	/// <summary>
	/// One object for every scene's sounds, kept across scene loads: a music source, an effects
	/// source and a clip per sound. PlayerPrefs "SoundValue" 1 mutes effects and "MusicValue" 1
	/// mutes music.
	/// </summary>
	public class SoundManager : MonoBehaviour
	{
		/// <summary>
		/// Set only by the first SoundManager to wake; a later copy destroys its own object, so
		/// every static call uses the first copy's sources and clips.
		/// </summary>
		private static SoundManager instance;
		
		public AudioSource music;
		public AudioSource effect;
		
		public AudioClip homeBG;
		public AudioClip gameWin;
		public AudioClip clickButton;
		public AudioClip showPopup;
		public AudioClip bossDie;
		public AudioClip bulletEnemy;
		public AudioClip enemyShow;
		public AudioClip gameLose;
		public AudioClip hightScore;
		public AudioClip itemShow;
		public AudioClip playerDie;
		public AudioClip playerShow;
		public AudioClip playerEnemy;
		public AudioClip playerItem;
		public AudioClip score;
		
		void Awake()
		{
			// A copy loaded with a later scene leaves the first one playing.
			if (instance != null && instance != this)
			{
				Destroy(gameObject);
				return;
			}
			instance = this;
			DontDestroyOnLoad(gameObject);
		}
		
		/// <summary>
		/// Takes a selector rather than a clip so the clip is read from the live instance; the
		/// effect is skipped only when SoundValue is exactly 1, so an unset pref, which GetInt
		/// reads as 0, still plays.
		/// </summary>
		static void PlayEffect(System.Func<SoundManager, AudioClip> clip)
		{
			if (instance != null && PlayerPrefs.GetInt("SoundValue") != 1)
			{
				instance.effect.PlayOneShot(clip(instance));
			}
		}
		
		static void PlayMusic(System.Func<SoundManager, AudioClip> clip)
		{
			if (instance == null)
				return;
			// With music off the track stops rather than plays.
			if (PlayerPrefs.GetInt("MusicValue") == 1)
			{
				instance.music.Stop();
				return;
			}
			// loop is set on every call, so each music track repeats until StopMusic or a muted
			// PlayMusic stops it.
			instance.music.clip = clip(instance);
			instance.music.loop = true;
			instance.music.Play();
		}
		
		static void StopMusic(System.Func<SoundManager, AudioClip> clip)
		{
			// Stops only when the current clip is the one named, so StopHomeBG leaves a win track
			// playing.
			if (instance != null && instance.music.clip == clip(instance))
			{
				instance.music.Stop();
			}
		}
		
		public static void PlayHomeBG() { PlayMusic(s => s.homeBG); }
		public static void StopHomeBG() { StopMusic(s => s.homeBG); }
		public static void PlayGameWin() { PlayMusic(s => s.gameWin); }
		public static void StopGameWin() { StopMusic(s => s.gameWin); }
		
		public static void PlayClickButton() { PlayEffect(s => s.clickButton); }
		public static void PlayShowPopup() { PlayEffect(s => s.showPopup); }
		public static void SoundBossDie() { PlayEffect(s => s.bossDie); }
		public static void SoundBullet_Enemy() { PlayEffect(s => s.bulletEnemy); }
		public static void SoundEnemyShow() { PlayEffect(s => s.enemyShow); }
		public static void SoundGameLose() { PlayEffect(s => s.gameLose); }
		public static void SoundHightScore() { PlayEffect(s => s.hightScore); }
		public static void SoundItemShow() { PlayEffect(s => s.itemShow); }
		public static void SoundPlayerDie() { PlayEffect(s => s.playerDie); }
		public static void SoundPlayerShow() { PlayEffect(s => s.playerShow); }
		public static void SoundPlayer_Enemy() { PlayEffect(s => s.playerEnemy); }
		public static void SoundPlayer_Item() { PlayEffect(s => s.playerItem); }
		public static void SoundScore() { PlayEffect(s => s.score); }
	}
}
