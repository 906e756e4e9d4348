/*
 * Mirrors the balance from an IMoney source into a set of Text fields. It subscribes to changes
 * only while enabled, and Start fills the fields once with the current value, since the event
 * fires only on later writes.
 */
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;

public class MoneyUIHandler : SerializedMonoBehaviour
{
    [SerializeField]
    private List<Text> moneyFields;
    [SerializeField]
    private IMoney moneyImplementation;

    private float lastValue;

    private void OnEnable()
    {
        moneyImplementation.OnMoneyChanged += SetMoneyFileds;
    }

    private void OnDisable()
    {
        moneyImplementation.OnMoneyChanged -= SetMoneyFileds;
    }

    private void SetMoneyFileds(int money)
    {
        foreach (var item in moneyFields)
        {
            // Null entries are skipped, so one unassigned field does not stop the rest from
            // updating.
            if (item != null)
            {
                item.text = money.ToString();
            }
        }
    }

    void Start()
    {
        SetMoneyFileds(moneyImplementation.Money);
    }
}
