using Sirenix.OdinInspector;
using UnityEngine;

[CreateAssetMenu(fileName = "Bonus", menuName = "Game/Bonus")]
public class BonusInfo : SerializedScriptableObject
{
    public static string bonusPrefsBase = "bonus";

    [ShowInInspector]
    public int Count
    {
        // The save key is the prefix plus the asset name, as with SkinInfo.IsOpened.
        get => PlayerPrefs.GetInt(bonusPrefsBase + this.name, 0);
        set => PlayerPrefs.SetInt(bonusPrefsBase + this.name, value);
    }

    public int cost;
}
