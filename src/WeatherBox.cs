/*
 * Forwards weather animation callbacks. The finish callback tells the result panel to start
 * revealing the building, and each sound method plays its matching weather clip through the sound
 * manager.
 */
using UnityEngine;

/// <summary>
/// Weather box.
/// This class provides weather animation delegates.
/// </summary>
public class WeatherBox : MonoBehaviour {

	public ResultPanel resultPanel;

	public void AnimationFinished () {
		resultPanel.StartRevealBuilding ();
	}

	public void PlaySFXWeatherSunny () {
		SFXManager.Instance.PlayClip ("WeatherSunny");
	}

	public void PlaySFXWeatherPartly () {
		SFXManager.Instance.PlayClip ("WeatherPartly");
	}

	public void PlaySFXWeatherCloudy () {
		SFXManager.Instance.PlayClip ("WeatherCloudy");
	}

	public void PlaySFXWeatherRainy () {
		SFXManager.Instance.PlayClip ("WeatherRainy");
	}
}
