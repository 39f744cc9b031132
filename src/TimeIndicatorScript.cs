/*
 * Counts down from a number of minutes each frame and shows the rest as days, hours and minutes,
 * rounded up to the minute. 1501 minutes shows "1d 1h 1m", and 59.5 seconds left shows "0d 0h 1m".
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TimeIndicatorScript : MonoBehaviour {

    public Text timeText;
    double secondsLeft;

    public void Init(short minutesLeft) {
        secondsLeft = minutesLeft * 60f;
        ShowTime();
    }

    void Update() {
        if (secondsLeft > 0f) {
            secondsLeft -= Time.deltaTime;
            ShowTime();
        }
    }

    void ShowTime() {
        int minutes = (int)Math.Ceiling(secondsLeft / 60f);
        timeText.text = minutes / 1440 + "d " + minutes / 60 % 24 + "h " + minutes % 60 + "m";
    }
}
