/*
 * Builds the first scene: the splash animation and the game's managers with their assets. These
 * include a softLoadingPanel that starts hidden, four fonts named Font0 to Font3, and one
 * SoundClip for each sound and music name.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

/// <summary>
/// The first scene: the splash animation and the managers that keep themselves across scenes, with
/// their fonts and a sound clip (a blank placeholder) for every name the game plays.
/// </summary>
public static class SplashScene
{
	/// <summary>
	/// Each name here becomes one SoundClip in SFXManager, and all of them go to the SFX mixer
	/// group.
	/// </summary>
	static readonly string[] Sounds =
	{
		"Applause", "BlimpSound", "ButtonClick", "Confetti", "ContinentCleared", "Drone", "Freeze", "GPrizeTicket",
		"MissionClaimRip", "MrMissileRun", "Purchase", "ResultsButton", "ResultsSpin", "Shield1", "WMBeep",
		"WMOpenPanel", "WMStartLevel", "WeatherCloudy", "WeatherInfiniteNumber", "WeatherPartly", "WeatherRainy",
		"WeatherRegular", "WeatherSlow", "WeatherSunny", "WideBite", "WideBurp", "missileLaunching", "SlimeEat",
	};

	static readonly string[] Music = { "HeroTheme" };

	public static void Build()
	{
		Host.Add<SplashAnimation>("Splash");
		Host.Add<GameManager>("GameManager");
		MainManager main = Host.Add<MainManager>("MainManager");
		main.softLoadingPanel = Host.Obj("softLoadingPanel", main.gameObject);
		main.softLoadingPanel.SetActive(false);
		LanguageManager language = Host.Add<LanguageManager>("LanguageManager");
		language.fonts = new List<Font>();
		for (int i = 0; i < 4; i++) language.fonts.Add(new Font { name = "Font" + i });
		Host.Add<SFXManager>("SFXManager").clips = Clips(Sounds, "SFX");
		Host.Add<MusicManager>("MusicManager").clips = Clips(Music, "Music");
		Host.Add<DailyMissionManager>("DailyMissionManager");
		Host.Add<AdsManager>("AdsManager");
		Host.Add<SocialMediaManager>("SocialMediaManager");
	}

	/// <summary>
	/// All clips from one call share a single mixer group named after group. Each SoundClip and its
	/// AudioClip carry the same name.
	/// </summary>
	static List<SoundClip> Clips(string[] names, string group)
	{
		var mixerGroup = new AudioMixerGroup { name = group };
		var clips = new List<SoundClip>();
		foreach (string name in names)
			clips.Add(new SoundClip { name = name, clip = new AudioClip { name = name }, mixerGroup = mixerGroup });
		return clips;
	}
}
