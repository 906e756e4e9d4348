using UnityEngine;
using Sirenix.OdinInspector;

/// <summary>
/// Enables or disables a component on a target object, matching the runtime type of the assigned
/// component rather than the declared field type.
/// </summary>
public class ComponentStateSetter : SerializedMonoBehaviour
{
    [SerializeField] private Behaviour componentType;

    private void Start()
    {

    }


    private void Update()
    {

    }

    public void EnableComponent(GameObject obj)
    {
        // Searches the object and its children and takes the first match of that exact type.
        Component obj2 = obj.GetComponentInChildren(componentType.GetType());
        (obj2 as Behaviour).enabled = true;
    }

    public void DisableComponent(GameObject obj)
    {
        Component obj2 = obj.GetComponentInChildren(componentType.GetType());
        (obj2 as Behaviour).enabled = false;
    }
}
