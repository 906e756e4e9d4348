/*
 * Skin asset with a price, a tint color and an optional texture. Whether the skin is owned is
 * saved in PlayerPrefs under a key made from a shared prefix plus the asset name.
 */
using Sirenix.OdinInspector;
using UnityEngine;

[CreateAssetMenu(fileName = "Skin", menuName = "Game/Player/Skin")]
public class SkinInfo : SerializedScriptableObject
{
    /// <summary>
    /// Static, so editing it through StaticSkinsPrefsBase changes the keys of every skin at once.
    /// </summary>
    public static string skinsPrefsBase = "skin";
    [ShowInInspector, PropertyOrder(0)]
    private string StaticSkinsPrefsBase
    {
        get => skinsPrefsBase;
        set => skinsPrefsBase = value;
    }

    [ShowInInspector, PropertyOrder(3)]
    public bool IsOpened
    {
        // Prefix "skin" and asset "Red" give the key "skinRed". The value is stored as 1 or 0, and
        // a missing key reads as not opened. Renaming the asset changes its key.
        get => PlayerPrefs.GetInt(skinsPrefsBase + this.name, 0) == 1;
        set => PlayerPrefs.SetInt(skinsPrefsBase + this.name, value? 1 : 0);
    }


    [PropertyOrder(2)]
    public int cost;

    [PropertyOrder(5)]
    [ShowIf("useTexture", true)]
    public Texture texture;

    [PropertyOrder(4)]
    public bool useTexture = true;

    [Space(10)]
    [PropertyOrder(1)]
    public Color skinColor = Color.white;
}
