/*
 * Lazily creates one shared instance. When the device reports network access, it writes the
 * TimeManager date to PlayerPrefs under todayReward as day-month-year without leading zeros;
 * offline, the stored value stays unchanged.
 */
using System;
using UnityEngine;

public class DailyReward
{
    private readonly string todayLabel = "todayReward";

    private static DailyReward instance = null;

    public static DailyReward getInstance()
    {
        if (instance == null)
        {
            instance = new DailyReward();
        }

        return instance;
    }

    public void initDate()
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            DateTime time = TimeManager.getInstance().getTime();

            string today = time.ToString("d-M-yyyy");

            Debug.Log("Daily: " + today);

            PlayerPrefs.SetString(todayLabel, today);
            PlayerPrefs.Save();
        }
    }
}
