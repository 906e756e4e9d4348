/*
 * Shows a reward as "+N" and keeps the number so MultiplyReward can scale it; every write to Value
 * refreshes the text.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIQuestRewardHandler : MonoBehaviour
{
    [SerializeField] private Text rewardPlace;

    private int storedValue;
    public int Value { 
        get => storedValue;
        set {
            storedValue = value;
            UpdateText(value);
        } 
    }

    private void UpdateText(int reward)
    {
        rewardPlace.text = "+" + reward.ToString();
    }

    public void MultiplyReward(int multiply)
    {
        // 50 multiplied by 2 stores 100 and shows "+100".
        Value *= multiply;
    }
}
