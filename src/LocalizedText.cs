/*
 * Shows a LocalizedString in the Text on the same object. It sets the text in Awake and again
 * whenever LocalizationSettings reports a language change while this component is enabled.
 */
using Sirenix.OdinInspector;
using Sirenix.Serialization;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
class LocalizedText : SerializedMonoBehaviour
{
    [OdinSerialize]
    private LocalizedString text;

    Text _component;

    private void Awake()
    {
        _component = GetComponent<Text>();
        _component.text = text.Value;
    }

    private void OnEnable()
    {
        // Subscribed only while enabled; the text is re-read here for a change missed while
        // disabled.
        LocalizationSettings.Instance.languageChanged += UpdateText;
        UpdateText(LocalizationSettings.Instance.CurrentLanguage);
    }

    private void OnDisable()
    {
        LocalizationSettings.Instance.languageChanged -= UpdateText;
    }

    /// <summary>
    /// The argument is ignored; Value reads the current language from LocalizationSettings itself.
    /// </summary>
    private void UpdateText(Language lang)
    {
        _component.text = text.Value;
    }
}
