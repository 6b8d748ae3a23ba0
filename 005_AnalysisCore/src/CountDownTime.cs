using System;
using UnityEngine;
using UnityEngine.UI;

public class CountDownTime : MonoBehaviour {
    public Text text;
    private TimeSpan leftTime;

    private void CountDown() {
        // Each call takes one second off the stored time, down to zero.
        if (leftTime <= TimeSpan.Zero)
            return;
        leftTime = TimeSpan.FromSeconds(this.leftTime.TotalSeconds - 1);
        text.text = leftTime.ToString(@"hh\:mm\:ss");
    }

    public void SetLeftTime(TimeSpan timeSpan) {
        this.leftTime = timeSpan;
        text.text = timeSpan.ToString(@"hh\:mm\:ss");
        // Ticks once a second from the first call on.
        if (!IsInvoking("CountDown"))
            InvokeRepeating("CountDown", 1f, 1f);
    }
}
