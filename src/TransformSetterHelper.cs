/*
 * Marker component that TransformSetter looks for to find the point to snap onto.
 */
using UnityEngine;

public class TransformSetterHelper : MonoBehaviour
{
}
