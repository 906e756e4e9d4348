/*
 * In Awake, deactivates every game object whose DisableOnStart FindObjectsOfType returns; that
 * covers only active objects.
 */
using UnityEngine;

public class StartupDisabler : MonoBehaviour
{
    private void Awake()
    {
        DisableOnStart[] objs = FindObjectsOfType<DisableOnStart>();

        foreach (var item in objs)
        {
            item.gameObject.SetActive(false);
        }
    }
}
