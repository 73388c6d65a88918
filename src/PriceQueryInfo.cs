/*
 * Carries one price lookup: the skin, a callback for the price and one for the condition, plus its
 * URL, transaction ID and completion state, which start unset, empty and false.
 */
using System;
using UnityEngine;

public class PriceQueryInfo
{
    public Skin skin;
    public Action<float> pricecallback;
    public Action<SkinCondition> conditionCallback;
    public bool changedCondition;
    public string queryURL;
    public string transactionID = string.Empty;
    public bool finished;


    public PriceQueryInfo(Skin skin, Action<float> pricecallback, Action<SkinCondition> conditionCallback, bool changedCondition)
    {
        this.skin = skin;
        this.pricecallback = pricecallback;
        this.conditionCallback = conditionCallback;
        this.changedCondition = changedCondition;
    }

    public void reset()
    { 
    
    }
}
