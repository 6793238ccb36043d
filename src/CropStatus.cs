using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Status bar of something growing: the filler runs from 0 to maxValue as Targetdate comes near,
/// and the text shows the time left. The caller sets Targetdate and filler.maxValue, then enables it.
/// </summary>
public class CropStatus : MonoBehaviour {

	public DateTime Targetdate;
	public Slider filler;
	public Text timeLeftText;

	void OnEnable () {
		showStatus ();
	}

	void Update () {
		showStatus ();
	}

	public void showStatus() {
		TimeSpan timeLeft = Targetdate - DateTime.Now;
		if (timeLeft.TotalSeconds < 0) {
			timeLeft = TimeSpan.Zero;
		}
		filler.value = filler.maxValue - (float)timeLeft.TotalSeconds;
		timeLeftText.text = timeLeft.Minutes.ToString ("00") + ":" + timeLeft.Seconds.ToString ("00");
	}
}
