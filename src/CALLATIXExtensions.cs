using System.Collections.Generic;
using UnityEngine;

public static class CALLATIXExtensions
{

    /// <summary>
    /// Returns every type T scripts, attached to
    /// every instantiated game object in scene.
    /// </summary>
    public static List<T> GetAllObjectsInScene<T>() where T : MonoBehaviour
    {
        List<T> objectsInScene = new List<T>();

        foreach (T go in Resources.FindObjectsOfTypeAll<T>())
        {
            // Skips editor-only and internal objects and prefab assets, leaving scene instances,
            // including inactive ones.
            if (go.hideFlags == HideFlags.NotEditable || go.hideFlags == HideFlags.HideAndDontSave || !go.gameObject.scene.IsValid())
                continue;

            objectsInScene.Add(go);
        }

        return objectsInScene;
    }

    /// <summary>
    /// True when the first child renderer's bounds centre is in front of the camera, on screen and
    /// not blocked by another collider.
    /// </summary>
    public static bool IsInView(Camera origin, GameObject toCheck)
    {
        Vector3 pointOnScreen = origin.WorldToScreenPoint(toCheck.GetComponentInChildren<Renderer>().bounds.center);

        //Is in front
        if (pointOnScreen.z < 0)
        {
            // A negative screen-space z means the point is behind the camera.
            return false;
        }

        //Is in FOV
        if ((pointOnScreen.x < 0) || (pointOnScreen.x > Screen.width) ||
                (pointOnScreen.y < 0) || (pointOnScreen.y > Screen.height))
        {
            return false;
        }

        RaycastHit hit;

        // Casts from the camera to the bounds centre; hitting nothing also counts as visible.
        if (Physics.Linecast(origin.transform.position, toCheck.GetComponentInChildren<Renderer>().bounds.center, out hit))
        {
            // Compared by name, so any object sharing the target's name counts as the target, and so
            // does a collider on one of the target's children.
            if (hit.transform.name != toCheck.name && !hit.transform.IsChildOf(toCheck.transform))
            {
                return false;
            }
        }

        return true;
    }
}
