/*
 * Looks up UI text by key and language. LString holds the key names, and LocalizationManager is
 * created lazily through i. init builds a table from the XML resource "localized_texts/text",
 * keyed first by language code and then by string id, and picks the current language. GetText then
 * reads from that table, so init must come first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

public class LString
{
    public static string YES = "YES";
    public static string NO = "NO";
    public static string OK = "OK";

    public static string ON = "ON";
    public static string OFF = "OFF";

    public static string MAIN_MENU = "MAIN_MENU";
    public static string INSTRUCTIONS = "INSTRUCTIONS";
    public static string ABOUT = "ABOUT";
    public static string QUIT = "QUIT";

    public static string REALLY_QUIT = "REALLY_QUIT";

    public static string MUSIC = "MUSIC";
    public static string RESTART_GAME = "RESTART_GAME";
    public static string TO_MENU = "TO_MENU";
    public static string RESUME = "RESUME";
    public static string RESTART_Q = "RESTART_Q";
    public static string PARENT = "PARENT";
    public static string INS_TXT = "INS_TXT";
    public static string SETTINGS = "SETTINGS";

}

public class LocalizationManager
{
    public static LocalizationManager instance;

    private Dictionary<string, Dictionary<string, string>> localizedContent;

    string[] languages = new string[] { "en", "de", "fr", "es", "pt", "it" };

    Dictionary<string, string> unityLanguages = new Dictionary<string, string>();

    string _currentLanguage = "en";

    /// <summary>
    /// Maps Unity SystemLanguage names to the codes in languages; init accepts only these names.
    /// </summary>
    public LocalizationManager()
    {
        unityLanguages.Add("English", "en");
        unityLanguages.Add("German", "de");
        unityLanguages.Add("French", "fr");
        unityLanguages.Add("Spanish", "es");
        unityLanguages.Add("Portuguese", "pt");
        unityLanguages.Add("Italian", "it");
    }

    public static LocalizationManager i
    {
        get
        {
            if (instance == null)
            {
                instance = new LocalizationManager();
            }
            return instance;
        }
    }

    public string GetText(string ID)
    {
        try
        {
            // A missing language or id is logged and returns an empty string.
            return localizedContent[_currentLanguage][ID];
        }
        catch (KeyNotFoundException e)
        {
            Debug.Log(e.Message);
            return string.Empty;
        }
    }

    public void initStrings()
    {
        XmlSerializer serializer = new XmlSerializer(typeof(XMLLocalizedStringContainer));

        TextAsset textFile = Resources.Load("localized_texts/text") as TextAsset;

        Stream stream = new MemoryStream(textFile.bytes, false);
        XMLLocalizedStringContainer container = serializer.Deserialize(stream) as XMLLocalizedStringContainer;
        stream.Close();

        for (int i = 0; i < languages.Length; i++)
        {

            Dictionary<string, string> dict = new Dictionary<string, string>();
            string pStr = languages[i];
            // Each node's value for a language is read by reflection from the node field named
            // after the code, so the "de" table takes every node's de field; a repeated id makes
            // Add throw.
            for (int j = 0; j < container.xmlLocalizedStringNodes.Count; j++)
            {
                Type myType = container.xmlLocalizedStringNodes[j].GetType();
                System.Reflection.FieldInfo myFieldInfo = myType.GetField(pStr);
                string val = (string)myFieldInfo.GetValue(container.xmlLocalizedStringNodes[j]);
                dict.Add(container.xmlLocalizedStringNodes[j].id, val);
            }
            localizedContent.Add(pStr, dict);
        }
    }

    /// <summary>
    /// Asks the Android default locale for its language name in US English, such as "German", and
    /// parses it into SystemLanguage. If the Java calls fail, for example off Android,
    /// Application.systemLanguage is returned. A name with no matching enum member gives Unknown.
    /// </summary>
    public static SystemLanguage GetApplicationSystemLanguage()
    {
        string lang = "English";
        try
        {
            AndroidJavaClass cls_Locale = new AndroidJavaClass("java/util/Locale");
            AndroidJavaObject objLocale = cls_Locale.CallStatic<AndroidJavaObject>("getDefault");
            AndroidJavaObject objLocale_US = cls_Locale.GetStatic<AndroidJavaObject>("US");
            lang = objLocale.Call<string>("getDisplayLanguage", objLocale_US);
        }
        catch
        {
            return Application.systemLanguage;
        }

        SystemLanguage res;
        try
        {
            res = (SystemLanguage)Enum.Parse(typeof(SystemLanguage), lang);
        }
        catch
        {
            res = SystemLanguage.Unknown;
        }
        return res;
    }

    public void init(string currentLanguage)
    {
        // A fresh table on each call lets init run again without Add throwing for an existing
        // language.
        localizedContent = new Dictionary<string, Dictionary<string, string>>();
        initStrings();
        string lang = string.Empty;
        
        // Unlisted names fall back to English: "German" selects "de", while "Japanese" selects
        // "en".
        if (unityLanguages.TryGetValue(currentLanguage, out lang))
        {
            _currentLanguage = lang;
        }else
        {
            _currentLanguage = "en";
        }
    }

}
