/*
 * Asset of movement tuning: speeds that scale the input deltas, and a divisor on drag speed, where
 * the default of 2 halves it.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "MovementSettings", menuName = "Game/Movement/MovementSettings")]
public class MovementSettings : ScriptableObject
{
    [SerializeField]
    public float moveSpeed;
    [SerializeField]
    public float rotationSpeed;
    [SerializeField]
    public float dragForceResistence = 2f;
}
