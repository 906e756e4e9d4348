/*
 * Drives a CharacterController from input deltas. Move, Strafe and Rotate store velocities, and
 * Update applies them every frame together with gravity or, while dragged, a pull toward a target
 * point. As a conveyor movable, MoveToPointWithSpeed switches to drag mode until DisableControl
 * clears it.
 */
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.Events;
[RequireComponent(typeof(CharacterController))]
public class MovementController : MonoBehaviour, ConveyorController.IMovable
{
    [SerializeField]
    private MovementSettings setting;

    [SerializeField]
    private OnMoveMagnitude onMoveMagnitude;

    private CharacterController _controller;
    private Vector3 _movementVectorV;
    private Vector3 _movementVectorH;
    private float _rotationDelta;

    private bool _isDragged;
    private float _dragSpeed;
    private Vector3 _targetDragPoint;

    public GameObject Mono => gameObject;

    [System.Serializable]
    private class OnMoveMagnitude : UnityEvent<float> { }
    
    private void Awake()
    {
        _controller = GetComponent<CharacterController>();
    }

    private void Update()
    {
        // Reports the speed of the combined input velocity each frame, without gravity or drag.
        onMoveMagnitude.Invoke((_movementVectorH + _movementVectorV).magnitude);

        // While dragged, gravity is dropped and a unit vector toward the target is scaled by speed
        // over resistance: speed 4 with resistance 2 moves 2 units per second.
        _controller.Move((_movementVectorV + _movementVectorH) * Time.deltaTime + (_isDragged ? Vector3.zero : Physics.gravity * Time.deltaTime) + 
        (_isDragged ? (Vector3.Normalize(_targetDragPoint - transform.position) * _dragSpeed * Time.deltaTime/setting.dragForceResistence) : Vector3.zero));

        // The delta is multiplied by frame time, so it acts as a turn rate per second.
        transform.Rotate(transform.up, _rotationDelta * Time.deltaTime, Space.Self);
    }

    public void Move(float delta)
    {
        // transform.forward is captured at call time, so turning afterwards does not redirect this
        // velocity until Move is called again.
        _movementVectorV = transform.forward * setting.moveSpeed * delta;
    }

    public void Rotate(float delta)
    {
        _rotationDelta = delta * setting.rotationSpeed;
    }

    public void Strafe(float delta)
    {
        _movementVectorH = transform.right * setting.moveSpeed * delta;
    }

    public void MoveToPointWithSpeed(Vector3 point, float speed)
    {
        _isDragged = true;
        _dragSpeed = speed;
        _targetDragPoint = point;
    }

    public void DisableControl()
    {
        _isDragged = false;
    }
}
