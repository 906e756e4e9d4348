/*
 * Puts a quest's localized description into a Text field.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIQuestDescriptionHandler : MonoBehaviour
{
    [SerializeField] private Text descriptionPlace;

    public void SetDescription(QuestInfo info)
    {
        descriptionPlace.text = info.description.Value;
    }
}
