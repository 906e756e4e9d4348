/*
 * Marker component: StartupDestroyer destroys the game objects that carry an enabled one.
 */
using UnityEngine;

public class DestroyOnStart : MonoBehaviour
{
}
