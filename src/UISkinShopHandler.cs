/*
 * Shop panel for one skin at a time. SelectSkin remembers the skin, shows its cost, and reports
 * through events whether it is owned and whether the balance covers it. BuyCurrentSkin takes the
 * cost from the balance, marks the skin opened and reports the new owned state.
 */
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UISkinShopHandler : SerializedMonoBehaviour
{
    [System.Serializable]
    private class OnSkinOpenState : UnityEvent<bool> { }
    [System.Serializable]
    private class OnSkinBuyAviabilityState : UnityEvent<bool> { }

    [SerializeField]
    private OnSkinOpenState onSkinOpenState;
    [SerializeField]
    private OnSkinBuyAviabilityState onSkinBuyAviabilityState;

    [SerializeField]
    private Text skinCostPlace;

    [SerializeField]
    private IMoney cash;

    private SkinInfo currentSkin;

    public void SelectSkin(SkinInfo info)
    {
        currentSkin = info;
        skinCostPlace.text = info.cost.ToString();
        onSkinOpenState.Invoke(info.IsOpened);
        // Equal amounts count as affordable: a cost of 100 with a balance of 100 gives true.
        onSkinBuyAviabilityState.Invoke(info.cost <= cash.Money);
    }

    public void BuyCurrentSkin()
    {
        // Writes go through the IMoney setter; for MoneyData that saves the balance and raises
        // OnMoneyChanged.
        cash.Money -= currentSkin.cost;
        currentSkin.IsOpened = true;
        onSkinOpenState.Invoke(currentSkin.IsOpened);
    }
}
