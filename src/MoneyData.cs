/*
 * Keeps the player's balance in PlayerPrefs and raises OnMoneyChanged with the new value on every
 * write. DeltaMoney adds to the balance through the same setter.
 */
using Sirenix.OdinInspector;
using UnityEngine;

[CreateAssetMenu(fileName = "Money", menuName = "Game/Money")]
public class MoneyData : SerializedScriptableObject, IMoney
{
    [HideInInspector]
    public event System.Action<int> OnMoneyChanged;

    [ShowInInspector]
	public int Money
	{
		// Reads 0 when no balance has been saved.
		get { return PlayerPrefs.GetInt(moneyPrefs, 0); }
		set
		{
			PlayerPrefs.SetInt(moneyPrefs, value);
			OnMoneyChanged?.Invoke(value);
		}
	}

	private string moneyPrefs = "playerMoney";
	public void DeltaMoney(int delta)
	{
		Money += delta;
	}
}
