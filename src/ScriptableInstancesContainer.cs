/*
 * Keeps serialized references to ScriptableObject assets on a scene object; it does nothing but
 * hold the list.
 */
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;

public class ScriptableInstancesContainer : MonoBehaviour
{
    [InfoBox("Put scriptable obj here if you need static instance of it. Unity dont create them yourself if there is not reference for them")]
    [SerializeField] private List<ScriptableObject> instances;
}
