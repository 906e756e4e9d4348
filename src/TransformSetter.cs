/*
 * Snaps objects together. SetTransformByAnother moves this object onto another transform, and
 * SetTransformByHelper does the same onto a TransformSetterHelper found in a given hierarchy.
 * SetObject moves another object onto this one. With parenting on, the moved object is also
 * parented so it follows, and ResetObject unparents it while keeping its world pose.
 */
using Sirenix.OdinInspector;
using UnityEngine;

public class TransformSetter : MonoBehaviour
{

    [SerializeField, HideReferenceObjectPicker, InlineProperty]
    private DebugFlow debug;

    [SerializeField]
    private bool parenting = true;
    public void SetTransformByAnother(Transform another)
    {
        transform.position = another.position;
        transform.rotation = another.rotation;
        if (parenting)
        {
            // Assigning parent keeps the world pose just copied, so the object stays in place.
            transform.parent = another;
        }
    }

    public void SetTransformByHelper(Transform searchObj)
    {
        debug.print("Transform setter. Trying to search helper in " + searchObj.name);
       
        // Uses the first helper found on searchObj or its children.
        SetTransformByAnother(searchObj.GetComponentInChildren<TransformSetterHelper>().transform);
    }

    public void SetObject(Component obj)
    {
        obj.transform.position = transform.position;
        obj.transform.rotation = transform.rotation;
        if (parenting)
        {
            obj.transform.parent = transform;
        }
    }

    public void ResetObject(Component obj)
    {
        // Passing true keeps the world pose when the object is detached.
        obj.transform.SetParent(null, true);
    }
}
