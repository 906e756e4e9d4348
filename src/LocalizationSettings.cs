/*
 * Holds the current language in a serialized field. Setting CurrentLanguage stores the value and
 * raises languageChanged with it, even when it is unchanged. Awake makes the most recently loaded
 * asset the static Instance, which the host's lang action uses.
 */
using Sirenix.OdinInspector;
using UnityEngine;

[CreateAssetMenu(fileName = "LocalizationSettings", menuName = "Game/Localization/LocalizationSettings")]
public class LocalizationSettings : SerializedScriptableObject
{
    /// <summary>
    /// Set when the asset loads; ScriptableInstancesContainer keeps the asset referenced.
    /// </summary>
    public static LocalizationSettings Instance { get; private set; }

    public event System.Action<Language> languageChanged;

    [SerializeField]
    private Language currentLanguage;

    [ShowInInspector]
    public Language CurrentLanguage
    {
        get => currentLanguage;
        set
        {
            currentLanguage = value;
            languageChanged?.Invoke(value);
        }
    }

    private void Awake()
    {
        Instance = this;
    }
}
