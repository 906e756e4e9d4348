/*
 * On Start, destroys the game object of every enabled DestroyOnStart in the loaded scenes,
 * including inactive objects. Disabled markers are skipped.
 */
using UnityEngine;

public class StartupDestroyer : MonoBehaviour
{

    private void Start()
    {
        DestroyOnStart[] destroyables = CALLATIXExtensions.GetAllObjectsInScene<DestroyOnStart>().ToArray();

        foreach (var item in destroyables)
        {
            if (item.enabled)
            {
                Destroy(item.gameObject);
            }
        }
    }
}
