using Sirenix.OdinInspector;
using Sirenix.Serialization;
using UnityEngine;
using TMPro;

[RequireComponent(typeof(TextMeshProUGUI))]
public class LocalizedTextMeshPro : SerializedMonoBehaviour
{
    [OdinSerialize]
    private LocalizedString text;

    TextMeshProUGUI _component;

    private void Awake()
    {
        _component = GetComponent<TextMeshProUGUI>();
        // Set in Awake so the text is right before the first frame.
        _component.text = text.Value;
    }

    private void OnEnable()
    {
        // Subscribed only while enabled, and unsubscribed in OnDisable so a destroyed object is
        // not called. The text is re-read for a change missed while disabled.
        LocalizationSettings.Instance.languageChanged += UpdateText;
        UpdateText(LocalizationSettings.Instance.CurrentLanguage);
    }

    private void OnDisable()
    {
        LocalizationSettings.Instance.languageChanged -= UpdateText;
    }

    private void UpdateText(Language lang)
    {
        // Re-reads the text for the settings' current language. The lang argument is not used.
        _component.text = text.Value;
    }
}
