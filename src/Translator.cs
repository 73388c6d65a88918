/*
 * Holds the translated string for each Strings key and switches the language at runtime. OnEnable
 * fills the table with the enum names, then loads the saved language or the system language.
 * setLanguage replaces the table from the matching text asset and falls back to English when no
 * asset matches. Finally it refreshes every TextTranslator under the Canvas, inactive ones
 * included.
 */
using UnityEngine;
using System.Collections.Generic;

public class Translator : MonoBehaviour {

    public Dictionary<Strings, string> strings = new Dictionary<Strings, string>();
    SystemLanguage language = SystemLanguage.English;

    readonly string langTag = "lang";

    [Header("Languages")]
    public List<TextAsset> langAssets = new List<TextAsset>();

    bool ready = false;

    private void OnEnable()
    {
        // ready keeps a second enable from calling Add on keys that are already present, which
        // would throw.
        if(!ready)
        {
            foreach(Strings val in System.Enum.GetValues(typeof(Strings)))
            {
                strings.Add(val, val.ToString());
            }

            if (PlayerPrefs.HasKey(langTag))
            {
                setLanguage(resolveLang(PlayerPrefs.GetString(langTag)));
            }
            else
            {
                setLanguage(Application.systemLanguage);
            }
            

            ready = true;
        }
       
    }

    public SystemLanguage resolveLang(string name)
    {
        name = name.ToLower();
        if (name == "english")
            return SystemLanguage.English;
        if (name == "polish" || name == "polski")
            return SystemLanguage.Polish;
        if (name == "german" || name == "deutsch")
            return SystemLanguage.German;
        if (name == "russian" || name == "русский")
            return SystemLanguage.Russian;
        if (name == "french" || name == "français")
            return SystemLanguage.French;
        if (name == "turkish" || name == "türkçe")
            return SystemLanguage.Turkish;
        if (name == "romanian" || name == "română")
            return SystemLanguage.Romanian;
        else
            return SystemLanguage.English;
    }

    public static Translator getInstance()
    {
        return GameObject.Find("GameManager").GetComponent<Translator>();
    }

    public void setLanguage(string lang)
    {
        setLanguage(resolveLang(lang));
    }

    public SystemLanguage getLanguage()
    {
        return language;
    }

    public void setLanguage(SystemLanguage lang)
    {
        print("Setting language: " + lang);
        language = lang;
        // The requested name is saved before the asset search, so a missing language stays the
        // saved choice until the English fallback overwrites it.
        PlayerPrefs.SetString(langTag, lang.ToString());

        bool parsed = false;

        foreach(TextAsset asset in langAssets)
        {
            // Assets are matched by name against the enum name, ignoring case; for example, an
            // asset named polish matches SystemLanguage.Polish.
            if(asset.name.ToLower() == lang.ToString().ToLower())
            {
                parsed = true;
                // Clearing drops the enum-name defaults, but keys missing from the file still fall
                // back to the enum name in getTranslation.
                strings.Clear();
                string[] lines = asset.text.Split('\n');
                foreach(string s in lines)
                {
                    // Each line has the form KEY:text. "&n" becomes a newline and "=" becomes a
                    // colon, so "KEY:Cases=&nopen" gives "Cases:" with "open" on the next line.
                    // Lines whose key doesn't parse, blank lines included, are logged and skipped,
                    // and a key repeated in a file makes Add throw.
                    string[] args = s.Split(':');
                    Strings key;
                    try
                    {
                        key = (Strings)System.Enum.Parse(typeof(Strings), args[0]);
                    }
                    catch(System.Exception ex)
                    {
                        print("String error: " + ex.Message);
                        continue;
                    }
                    strings.Add(key, args[1].Replace("&n", "\n").Replace("=", ":"));
                }
            }
        }


        if(!parsed)
        {
            Debug.LogWarning("Language " +lang.ToString()  + " not found!");
            // The English check stops the recursion when English itself has no asset.
            if(lang != SystemLanguage.English)
            {
                setLanguage(SystemLanguage.English);
            }
        }
        else
        {
            PlayerPrefs.Save();
        }

        TextTranslator[] values = GameObject.Find("Canvas").transform.GetComponentsInChildren<TextTranslator>(true);
        foreach(TextTranslator val in values)
        {
            val.updateText();
        }
    }

    public string getTranslation(Strings str)
    {
        if (strings.ContainsKey(str))
            return strings[str];
        return str.ToString();
    }

    public string getTranslatedCondition(SkinCondition con)
    {
        if (con == SkinCondition.FACTORY_NEW)
            return getTranslation(Strings.FACTORY_NEW);
        if (con == SkinCondition.MINIMAL_WEAR)
            return getTranslation(Strings.MINIMAL_WEAR);
        if (con == SkinCondition.FIELD_TESTED)
            return getTranslation(Strings.FIELD_TESTED);
        if (con == SkinCondition.WELL_WORN)
            return getTranslation(Strings.WELL_WORN);
        if (con == SkinCondition.BATTLE_SCARRED)
            return getTranslation(Strings.BATTLE_SCARRED);
        // Any other condition gives an empty string.
        return string.Empty;
    }
}
