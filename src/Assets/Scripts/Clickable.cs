/*
 * Base for objects found by raycast from the input manager. Start caches the transform, the
 * collider, child clickables and any clickable on the direct parent, so drag events a subclass
 * doesn't handle bubble up the parent chain.
 */
using UnityEngine;

public abstract class Clickable : MonoBehaviour {

	protected Transform ClickableTransform;
	protected Collider ClickableCollider;
	protected Clickable Parent;
	protected Clickable[] Children;

	public virtual void Start() {
		ClickableTransform = transform;
		Children = GetComponentsInChildren<Clickable>();

		Transform trans = transform.parent;
		if (trans) {
			Parent = trans.gameObject.GetComponent<Clickable>();
		}
		ClickableCollider = collider;
	}

	public abstract void OnDown();
	public abstract void OnCancel();

	/// <summary>
	/// The visual step always runs before the action.
	/// </summary>
	public  virtual void OnSelected() {
		DoSelectedVisual();
		DoSelectedAction();
	}
	public abstract void DoSelectedVisual();
	public abstract void DoSelectedAction();
	
	public virtual bool OnMove(Vector3 velocity) {
		if (Parent) {
			return Parent.OnMove(velocity);
		}
		return false;
	}
	public virtual void OnMoveEnded(Vector3 velocity) {
		if (Parent) {
			Parent.OnMoveEnded(velocity);
		}
	}
	
}
