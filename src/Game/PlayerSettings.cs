/*
 * Asset holding the player model prefab and the list of skins, with the chosen skin's index saved
 * in PlayerPrefs under a configurable key. Callers step through skins with ShiftCurrentSkin and
 * read the chosen one with GetCurrentSkinInfo.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    [CreateAssetMenu(fileName = "PlayerSettings", menuName = "Game/Player/Settings")]
    public class PlayerSettings : ScriptableObject
    {
        [SerializeField]
        private List<SkinInfo> skins;

        [SerializeField]
        public GameObject playerModelPrefab;

        private int currentSkin;
        private void Awake()
        {
            // The first skin in the list starts opened, saved through its own PlayerPrefs key.
            skins[0].IsOpened = true;    
        }

        [SerializeField]
        private string currentSkinPref = "playerSkinID";
        public int CurrentSkin
        {
            // Returns 0 when nothing has been saved yet.
            get => PlayerPrefs.GetInt(currentSkinPref, 0);
            set
            {
                // Out-of-range values are ignored, so the saved index stays where it was.
                if (value >= 0 && value < skins.Count)
                {
                    PlayerPrefs.SetInt(currentSkinPref, value);
                }

            }
        }

        public void ShiftCurrentSkin(int steps)
        {
            // Only steps is reduced by %, which keeps the sum from going negative: with 4 skins,
            // current 1 and steps -6, -6 % 4 is -2, so (4 + 1 - 2) % 4 = 3.
            CurrentSkin = (skins.Count + CurrentSkin + steps % skins.Count) % skins.Count;
        }

        public SkinInfo GetCurrentSkinInfo()
        {
            return skins[CurrentSkin];
        }
    }
}
