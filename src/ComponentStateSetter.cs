/*
 * Turns a component on or off on a given object, finding it by the runtime type of a Behaviour
 * assigned in the inspector.
 */
using UnityEngine;
using Sirenix.OdinInspector;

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
        // GetType gives the concrete class of the assigned instance, so the search matches that
        // class or a subclass on obj or its children, and the first match found is the one
        // changed.
        Component component = obj.GetComponentInChildren(componentType.GetType());
        (component as Behaviour).enabled = true;
    }

    public void DisableComponent(GameObject obj)
    {
        Component component = obj.GetComponentInChildren(componentType.GetType());
        (component as Behaviour).enabled = false;
    }
}
