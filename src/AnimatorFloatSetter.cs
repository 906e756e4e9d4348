/*
 * Sends a float or int value to one named float parameter on the assigned Animator, so UnityEvents
 * can drive it.
 */
using UnityEngine;

public class AnimatorFloatSetter : MonoBehaviour
{
    [SerializeField] private string floatName;

    [SerializeField] 
    private Animator animator;

    public void Set(float newValue)
    {
        animator.SetFloat(floatName, newValue);
    }

    public void Set(int newValue)
    {
        animator.SetFloat(floatName, newValue);
    }
}
