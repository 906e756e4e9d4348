/*
 * Shop row for one bonus that shows its cost and owned count. A click subtracts the cost from
 * cash, adds one to the count and refreshes the display.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Sirenix.OdinInspector;

public class UIBonusShopHandler : SerializedMonoBehaviour
{
    [SerializeField]
    private BonusInfo bonusInfo;
    [SerializeField]
    private Text countHandler;
    [SerializeField]
    private Text costHandler;
    [SerializeField]
    private Button buyButton;

    [SerializeField]
    private IMoney cash;
	
	private void Start()
	{
		UpdateHandlers();
		buyButton.onClick.AddListener(BuyBonus);
		// Listeners run in the order they were added, so labels and button state refresh after the
		// purchase; the button stays interactable only while cash covers the cost.
		buyButton.onClick.AddListener(UpdateHandlers);
	}
	
	private void BuyBonus()
	{
		cash.Money -= bonusInfo.cost;
		bonusInfo.Count ++;
	}
	
	private void UpdateHandlers()
	{
		costHandler.text = bonusInfo.cost.ToString();
		countHandler.text = "x" + bonusInfo.Count;
		
		buyButton.interactable = cash.Money >= bonusInfo.cost;	
	}
}
