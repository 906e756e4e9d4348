/*
 * Maps each Language to its text; Value looks up the current language, so a missing translation
 * throws KeyNotFoundException.
 */
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;

[System.Serializable]
public class LocalizedString
{
    public Dictionary<Language, string> translations;

    public string Value
    {
        get
        {
            return translations[LocalizationSettings.Instance.CurrentLanguage];
        }
    }
}
