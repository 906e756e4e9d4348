/*
 * Marker component: StartupDisabler deactivates every game object it finds carrying one.
 */
using UnityEngine;

public class DisableOnStart : MonoBehaviour
{
}
