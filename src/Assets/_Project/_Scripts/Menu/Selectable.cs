/*
 * Abstract base for pressable menu objects. Start caches the transform, the collider and every
 * Selectable beneath it, then records a rest position and a pressed position ClickedDepth further
 * along world z.
 */
using UnityEngine;

public abstract class Selectable : MonoBehaviour
{
	protected Transform 		Transform = null;
	protected Collider 			Collider = null;
	protected float				ClickedDepth = 0.1f;
	protected Vector3 			LocalUpPos;
	protected Vector3 			LocalDownPos;
	
	protected Selectable 		Parent = null;
	protected Selectable[] 		Children = null;
	
	public virtual void Start()
	{
		Transform = transform;
		Children = GetComponentsInChildren<Selectable>();
		Collider = collider;
		
		// Despite the Local names, these hold world positions.
		LocalUpPos = Transform.position;
		LocalDownPos = new Vector3(LocalUpPos.x, LocalUpPos.y, LocalUpPos.z + ClickedDepth);
	}
	
    public abstract void OnSelected();
	public abstract void OnDown();
	public abstract void OnCancel();
    public abstract void OnDrag(Vector3 pos);
}
