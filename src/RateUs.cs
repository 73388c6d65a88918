/*
 * Decides when to ask the player to rate the app and keeps the answer in PlayerPrefs. The first
 * prompt needs more than 100 opened cases. Choosing "later" asks again on the next day a check
 * runs, while rating or refusing stops the prompts.
 */
using PoqXert.MessageBox;
using UnityEngine;
using System;

public class RateUs
{
    private RateState rateState;
    private Translator translator;

    private readonly string state = "rateState";
    private readonly string lastDay = "lastDay";

    public RateUs()
    {
        translator = Translator.getInstance();

        if (PlayerPrefs.HasKey(state))
        {
            int i = PlayerPrefs.GetInt(state);

            // Stored values 1, 2 and 3 map to LATER, RATED and NO. Any other value leaves the
            // field at the enum's default value.
            if (i == 1)
                rateState = RateState.LATER;
            else if (i == 2)
                rateState = RateState.RATED;
            else if (i == 3)
                rateState = RateState.NO;

        }
        else
        {
            PlayerPrefs.SetInt(state, (int)RateState.NOT_YET);
        }
        Debug.Log("RateState: "+rateState);
    }

    private static RateUs instance = null;

    public static RateUs getInstance()
    {
        if (instance == null)
            instance = new RateUs();

        return instance;
    }

    private void setState(RateState st)
    {
        rateState = st;
        PlayerPrefs.SetInt(state, (int)st);
        PlayerPrefs.Save();
    }

    public void checkForRate()
    {
        Debug.Log("Checking for rate");
        if(rateState == RateState.NOT_YET)
        {
            if (StatsManager.getInstance().getTotalCasesDropped() > 100)
                showDialog();
        }
        else if(rateState == RateState.LATER)
        {
            // Only the day of the year is compared, so a check on any other calendar day asks
            // again.
            if (PlayerPrefs.GetInt(lastDay) != DateTime.Now.DayOfYear)
                showDialog();
        }

        // Today's day is recorded on every check, whatever the state.
        PlayerPrefs.SetInt(lastDay, DateTime.Now.DayOfYear);
        PlayerPrefs.Save();
    }

    private void showDialog()
    {
        MsgBox.Show(0, translator.getTranslation(Strings.RATE_US_TEXT), translator.getTranslation(Strings.RATE_US_TITLE),
                        MsgBoxButtons.YES_NO_CANCEL, MsgBoxStyle.Information, playerRespond,true,
                        translator.getTranslation(Strings.RATE_US_ANSWER_YES), translator.getTranslation(Strings.RATE_US_ANSWER_LATER), translator.getTranslation(Strings.RATE_US_ANSWER_NO));
    }

    public void playerRespond(int id, DialogResult btn)
    {
        MsgBox.Close();
        
        // The buttons are labelled yes, later and no in that order. A NO result therefore means
        // "later", and CANCEL means "never".
        if (btn == DialogResult.YES)
        {
            setState(RateState.RATED);
            Debug.Log("Result- rated");
            AppManager.openStore();
        } else if(btn == DialogResult.NO)
        {
            setState(RateState.LATER);
            Debug.Log("Result- later");
        }
        else if(btn == DialogResult.CANCEL)
        {
            setState(RateState.NO);
            Debug.Log("Result- never");
        }

        // Every answer is logged with the button's hash code as the event value.
        AnalyticsWrapper.logEvent("rateRespond", btn.GetHashCode());
    }
    
}
