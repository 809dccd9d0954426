/*
 * Counts down CountTotal seconds once started, showing the remaining time as hour, minute and
 * second text and filling a progress bar from 0 toward 1. At zero it plays the upgrade particle
 * effect and deactivates the parent object. Update ticks when at least one second of Time.time has
 * passed since the last tick.
 */
using UnityEngine;
using DAL;

public class TestUpgradeFur : MonoBehaviour {
    public UILabel L_TimeCountShow;
    public UIProgressBar P_TimeProgressBar;
    public ParticleSystem UpgradeEffect;
    float StartTime;
    float NowTime;
    /// <summary>
    /// 保留上次进度条 使用量
    /// </summary>
    int Total;
    bool start=false;

    public int CountTotal=1800;//默认30分钟
	void Start () {
        // Total keeps the starting count and serves as the denominator of the bar fraction.
        Total = CountTotal;

	}

    public void StartCount()
    {
        StartTime = Time.time;
        // This is a toggle, so a second call pauses the countdown.
        start = !start;
    }
    void CountDown()
    {
        CountTotal--;
        if (CountTotal>0)
        {

            string countString = string.Empty;
            int hh = CountTotal / 3600;
            int mm = (CountTotal % 3600) / 60;
            int ss = (CountTotal % 3600) % 60;

            if (hh > 0)
            {
                countString += hh + "小时";
            }
            if (mm > 0)
            {
                countString += mm + "分";
            }
            countString += ss + "秒";


            L_TimeCountShow.text = countString;

            // Example: with Total = 1800, a CountTotal of 900 gives 0.5 and a CountTotal of 1
            // gives about 0.9994.
            P_TimeProgressBar.value = 1 - (float)CountTotal / Total;
            print(P_TimeProgressBar.value);

        }
        else if (CountTotal ==0)
        {
            UpgradeEffect.Play(true);
            this.transform.parent.gameObject.SetActive(false);
        }

    }
	void Update () {
        NowTime = Time.time;
        if (NowTime - StartTime >= 1 && start && CountTotal>=0)
        {
            StartTime = NowTime;
            CountDown();
        }

    
	}
}
