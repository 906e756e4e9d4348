/*
 * Conveyor item that moves by physics. MoveToPointWithSpeed turns gravity off and sets a constant
 * force along the direction to the point, and DisableControl turns gravity back on and disables
 * the force. Identity is either the assigned object or, with useVariable, the value of a named
 * field read from that object by reflection. Both move methods do nothing while the component is
 * disabled.
 */
using Sirenix.OdinInspector;
using Sirenix.Serialization;
using UnityEngine;
using UnityEngine.EventSystems;

[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(ConstantForce))]
public class Item : SerializedMonoBehaviour, ConveyorController.IMovable, ConveyorController.IItem
{
    private Rigidbody _rigidbody;
    private ConstantForce _constForce;

	[Title("Identity", null, TitleAlignments.Left, true, true)]
    [InfoBox("Link identity manually or link script of component and use button for use GetComponentInChildren<> in editor", InfoMessageType.Info)]
    [SerializeField]
    private object identityComponent;
    [SerializeField]
    private bool useVariable;
    [ShowIf("useVariable")]
    [SerializeField]
    private string variableName = string.Empty;
    
	public GameObject Mono
    {
        get { return this.gameObject; }
    }
    
    public object Identity
    {
        get
        {
            if (!useVariable)
            {
                return identityComponent;
            }
            
            // The lookup covers public and non-public instance fields; if no field has that name,
            // GetField returns null and the GetValue call throws.
            var flags = System.Reflection.BindingFlags.Instance |
                        System.Reflection.BindingFlags.Public |
                        System.Reflection.BindingFlags.NonPublic;
            return identityComponent.GetType().GetField(variableName, flags).GetValue(identityComponent);
        }
    }

    private void Awake()
    {
        _rigidbody = GetComponent<Rigidbody>();
        _constForce = GetComponent<ConstantForce>();
    }

    private void Start()
    {
    }

    public void MoveToPointWithSpeed(Vector3 point, float speed)
    {
        if (!enabled)
        {
            return;
        }
        
        Debug.DrawLine(transform.position, point, Color.red, 5);
        _rigidbody.useGravity = false;
        _rigidbody.isKinematic = false;
        _constForce.enabled = true;
        // The force is the unit direction times speed, so speed 0 gives a zero force; the
        // direction is fixed at call time and not updated as the item moves.
        _constForce.force = Vector3.Normalize(point - transform.position) * speed;
    }

    public void DisableControl()
    {
        if (!enabled)
        {
            return;
        }
        
        _rigidbody.useGravity = true;
        _rigidbody.isKinematic = false;
        _constForce.enabled = false;
    }
}
