/*
 * Instantiates the assigned prefab once and keeps that copy across scene loads. Any later holder
 * of this component destroys its own game object instead.
 */
using Sirenix.OdinInspector;
using UnityEngine;

public class PersistentPrefab : MonoBehaviour
{

    [SerializeField, AssetsOnly]
    private GameObject obj;

    /// <summary>
    /// Static, so the check is shared by every instance of this component across scenes.
    /// </summary>
    private static GameObject instance;
    private void Awake()
    {
        if (instance == null)
        {
            instance = Instantiate(obj);
            DontDestroyOnLoad(instance);
        }
        else
        {
            Destroy(this.gameObject);
        }
    }
}
