using System;
using UnityEngine;
using UnityEngine.UI;

public class CountDownTime : MonoBehaviour {
    public Text text;
    private TimeSpan leftTime;

    private void CountDown() {
        // Each call takes one second off the stored time.
        leftTime = TimeSpan.FromSeconds(this.leftTime.TotalSeconds - 1);
        // No zero padding, so 1 h 5 m 3 s shows as "1:5:3", unlike the hh:mm:ss used in
        // SetLeftTime.
        text.text = string.Format("{0}:{1}:{2}", leftTime.Hours, leftTime.Minutes, leftTime.Seconds);
    }

    public void SetLeftTime(TimeSpan timeSpan) {
        this.leftTime = timeSpan;
        text.text = timeSpan.ToString(@"hh\:mm\:ss");
    }
}
