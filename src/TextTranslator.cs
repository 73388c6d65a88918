/*
 * Sets its Text from the current translation, once at Start and again whenever Translator changes
 * the language. WATCH_AD gets a bullet prefix, and the reward count replaces "%". The colon is
 * added before upper-casing, and endingFixedText is appended afterwards, so it keeps its own case.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class TextTranslator : MonoBehaviour {

    public Strings enumString;
    public bool addColon;
    public bool upperCase;
    public string endingFixedText = string.Empty;

    private void Start()
    {
        updateText();
    }

    public void updateText()
    {
        string val = Translator.getInstance().getTranslation(enumString);
        if(enumString == Strings.WATCH_AD)
        {
            val = "• " + Translator.getInstance().getTranslation(Strings.WATCH_AD).Replace("%", MysteryOpeningPrepare.casesInReward+"");
        }
        if(addColon)
        {
            val += ":";
        }
        if(upperCase)
        {
            val = val.ToUpper();
        }
        if(endingFixedText != string.Empty)
        {
           val += endingFixedText;
        }
        GetComponent<Text>().text = val;
    }
}
