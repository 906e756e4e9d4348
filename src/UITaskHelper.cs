using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One quest task row: the target's picture and its progress.
/// </summary>
public class UITaskHelper : MonoBehaviour
{
    [SerializeField] public Image image;
    [SerializeField] private Text countPlace;

    [HideInInspector]
    public TargetInfo target;

    public void SetCount(int current, int count)
    {
        countPlace.text = current + "/" + count;
    }
}
