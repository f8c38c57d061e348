/*
 * Plays game audio through three AudioSources: one for background music, one for one-shot effects
 * and one for looping effects. Each public method names a clip that getClip loads from the
 * Resources folder "Sound/", then passes it to the helper for one of the sources. When bSound is
 * false, effects and loops are skipped, but music still starts muted, so setBGMSound can later
 * unmute it without restarting the track.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
	public AudioSource bgmSource;
	public AudioSource effectSource;
	public AudioSource loopSource;

	public bool bSound = true;

	/// <summary>
	/// Loads on every call with no caching; a missing clip gives null.
	/// </summary>
	AudioClip getClip(string clipName)
	{
		return Resources.Load("Sound/" + clipName, typeof(AudioClip)) as AudioClip;
	}

	void play(string clipName)
	{
		if (!bSound)
			return;
		// With a single effect source, a new effect cuts off the one still playing.
		effectSource.clip = getClip(clipName);
		effectSource.Play();
	}

	void playLoop(string clipName)
	{
		if (!bSound)
			return;
		// Only one loop plays at a time, so starting the boost loop replaces a held gear loop and
		// the reverse.
		loopSource.clip = getClip(clipName);
		loopSource.loop = true;
		loopSource.Play();
	}

	void playBGM(string clipName)
	{
		bgmSource.clip = getClip(clipName);
		bgmSource.loop = true;
		bgmSource.mute = !bSound;
		bgmSource.Play();
	}

	public void setBGMSound()
	{
		bgmSource.mute = !bSound;
	}

	public void pauseBGMSound()
	{
		bgmSource.Pause();
	}

	/// <summary>
	/// Music keeps playing here; pauseBGMSound pauses it separately.
	/// </summary>
	public void pauseSound()
	{
		effectSource.Pause();
		loopSource.Pause();
	}

	public void resumeSound()
	{
		effectSource.UnPause();
		loopSource.UnPause();
	}

	public void StartLobbyBGMSound()
	{
		playBGM("LobbyBGM");
	}

	public void StartEventBGMSound()
	{
		playBGM("EventBGM");
	}

	public void StartRaceBGMSound()
	{
		playBGM("RaceBGM");
	}

	public void StartPVPBGMSound(bool bLobby)
	{
		playBGM(bLobby ? "PVPLobbyBGM" : "PVPRaceBGM");
	}

	public void playRaceBGMAutoStop()
	{
		bgmSource.Stop();
	}

	public void playBoost()
	{
		playLoop("Boost");
	}

	/// <summary>
	/// The loop is stopped first because the stop sound plays on the effect source and would not
	/// end the loop.
	/// </summary>
	public void playStopBoost()
	{
		loopSource.Stop();
		play("StopBoost");
	}

	public void playBoostAutoStop()
	{
		loopSource.Stop();
	}

	public void pressGear()
	{
		playLoop("PressGear");
	}

	public void releaseGear()
	{
		loopSource.Stop();
		play("ReleaseGear");
	}

	public void stopGear()
	{
		loopSource.Stop();
	}

	public void Gearetc()
	{
		play("Gearetc");
	}

	public void GearPefect()
	{
		play("GearPefect");
	}

	public void boltEtc()
	{
		play("boltEtc");
	}

	public void boltPefect()
	{
		play("boltPefect");
	}

	/// <summary>
	/// idx becomes part of the clip name: idx 2 loads Sound/BoltScrew2.
	/// </summary>
	public void playBoltScrew(int idx)
	{
		play("BoltScrew" + idx);
	}

	public void carUp()
	{
		play("carUp");
	}

	public void carDown()
	{
		play("carDown");
	}

	public void upElevator()
	{
		play("upElevator");
	}

	public void downEleavtor()
	{
		play("downElevator");
	}

	public void myCarPitOutPVP()
	{
		play("myCarPitOutPVP");
	}

	public void playmyCarPitin()
	{
		play("myCarPitin");
	}

	public void playmyCarPitOut()
	{
		play("myCarPitOut");
	}

	public void playTireSpin()
	{
		play("TireSpin");
	}

	public void play_PBossTire()
	{
		play("PBossTire");
	}

	public void play_PCycleTire()
	{
		play("PCycleTire");
	}

	public void OnEvo()
	{
		play("Evo");
	}

	public void OnEvoSuccess()
	{
		play("EvoSuccess");
	}

	public void OnPitSound()
	{
		play("Pit");
	}

	public void OnPitStopSound()
	{
		play("PitStop");
	}

	public void OnThrophy()
	{
		play("Throphy");
	}

	public void playAirHorn()
	{
		play("AirHorn");
	}

	public void playHornready()
	{
		play("Hornready");
	}

	public void playComplete()
	{
		play("Complete");
	}

	public void playRankUp()
	{
		play("RankUp");
	}

	public void playwhitepanel_user()
	{
		play("whitepanel_user");
	}

	public void playMusicStart()
	{
		play("MusicStart");
	}

	public void playMusicWin()
	{
		play("MusicWin");
	}

	public void playMusicLose()
	{
		play("MusicLose");
	}

	public void playRaceWin()
	{
		play("RaceWin");
	}

	public void playRaceLose()
	{
		play("RaceLose");
	}
}
