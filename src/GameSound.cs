using UnityEngine;

/// <summary>
/// Plays the game's music and sound effects. No audio device is driven: it keeps what would be
/// playing (music, pause, low-pass, mutes) and logs each sound it would play; muted sounds are
/// skipped. BGM and effect mutes are the volumes in gameConfig.gen (0 = muted), saved with the
/// config; the limited effects (hits and shots, at most one of a kind per frame) have their own
/// mute, taken from the effect volume at start.
/// </summary>
public class GameSound : MonoBehaviour
{
	public static GameSound inst = null;

	public enum MusicType
	{
		None,
		Menu,
		InGame,
	}

	public int gameBgmIndex = 0;
	public int shopBgmIndex = 0;

	public MusicType curMusic = MusicType.None;
	public bool isMusicPaused = false;
	public bool isLowPass = false;
	public bool isLimitFxMute = false;
	public bool isCanonPlaying = false;

	private string mLastLimitFx;
	private int mLastLimitFxFrame = -1;

	public bool isBgmMute { get { return gameConfig.gen.sndMusicVol <= 0f; } }
	public bool isGenerFxMute { get { return gameConfig.gen.sndFxVol <= 0f; } }

	void Awake()
	{
		inst = this;
	}

	void Start()
	{
		// The config is loaded in AppMain's Awake, so it is read here.
		isLimitFxMute = isGenerFxMute;
	}

	#region Music
	public void playMusic_Menu(bool restart_)
	{
		playMusic(MusicType.Menu, restart_);
	}

	public void playMusicInGame(bool restart_)
	{
		playMusic(MusicType.InGame, restart_);
	}

	// The music already playing keeps playing unless restart_ is set.
	void playMusic(MusicType type_, bool restart_)
	{
		if (curMusic == type_ && isMusicPaused == false && restart_ == false)
			return;
		curMusic = type_;
		isMusicPaused = false;
		logMusic();
	}

	void logMusic()
	{
		if (isBgmMute == false && curMusic != MusicType.None)
			Debug.Log("[GameSound] music: " + ((curMusic == MusicType.Menu) ? "shop_bgm_" + shopBgmIndex : "game_bgm_" + gameBgmIndex) + (isLowPass ? " (low-pass)" : ""));
	}

	public void stopMusic()
	{
		curMusic = MusicType.None;
		isMusicPaused = false;
		Debug.Log("[GameSound] music: stop");
	}

	public void pauseMusic(bool pause_)
	{
		isMusicPaused = pause_;
		Debug.Log("[GameSound] music: " + (pause_ ? "pause" : "resume"));
	}

	public void changeMusicToLowPass(bool lowPass_)
	{
		isLowPass = lowPass_;
	}

	// Applies a new gameBgmIndex or shopBgmIndex to the music playing now.
	public void changeBGMType()
	{
		logMusic();
	}
	#endregion

	#region Mute
	public void bgmMuteReversal()
	{
		gameConfig.gen.sndMusicVol = isBgmMute ? 1f : 0f;
		logMusic();
	}

	public void generFxMuteReversal()
	{
		gameConfig.gen.sndFxVol = isGenerFxMute ? 1f : 0f;
	}

	public void limitFxMuteReversal()
	{
		isLimitFxMute = !isLimitFxMute;
	}
	#endregion

	void playFx(string name_)
	{
		if (isGenerFxMute == false)
			Debug.Log("[GameSound] fx: " + name_);
	}

	void playLimitFx(string name_)
	{
		if (isLimitFxMute || (name_ == mLastLimitFx && Time.frameCount == mLastLimitFxFrame))
			return;
		mLastLimitFx = name_;
		mLastLimitFxFrame = Time.frameCount;
		Debug.Log("[GameSound] fx: " + name_);
	}

	#region General Fx
	public void ButtonClick() { playFx("ButtonClick"); }
	public void PopupWindow() { playFx("PopupWindow"); }
	public void ItemBuy() { playFx("ItemBuy"); }
	public void ItemGet() { playFx("ItemGet"); }
	public void ItemUnlock() { playFx("ItemUnlock"); }
	public void MoneyWarning() { playFx("MoneyWarning"); }
	public void GameStart() { playFx("GameStart"); }
	public void GameOver() { playFx("GameOver"); }
	public void FiveSecWarning() { playFx("FiveSecWarning"); }
	public void BlockDrop() { playFx("BlockDrop"); }

	public void ultimateCanonStart()
	{
		isCanonPlaying = true;
		playFx("ultimateCanonStart");
	}

	public void ultimateCanonIng() { playFx("ultimateCanonIng"); }

	// The cannon calls this every frame at its end; the sound plays once.
	public void ultimateCanonEnd()
	{
		if (isCanonPlaying == false)
			return;
		isCanonPlaying = false;
		playFx("ultimateCanonEnd");
	}
	#endregion

	#region Limited Fx
	public void BlockHit() { playLimitFx("BlockHit"); }
	public void BlockDestroy() { playLimitFx("BlockDestroy"); }
	public void MinigunFire() { playLimitFx("MinigunFire"); }
	public void MinigunHit() { playLimitFx("MinigunHit"); }
	public void RandomShotFire() { playLimitFx("RandomShotFire"); }
	public void RandomShotHit() { playLimitFx("RandomShotHit"); }
	public void MissileFire() { playLimitFx("MissileFire"); }
	public void MissileHit() { playLimitFx("MissileHit"); }
	public void LazerFire() { playLimitFx("LazerFire"); }
	public void LazerHit() { playLimitFx("LazerHit"); }
	#endregion
}
