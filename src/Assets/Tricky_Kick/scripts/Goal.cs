using UnityEngine;

/// <summary>
/// A level goal: achieved once when the ball enters its trigger
/// </summary>
public class Goal : MonoBehaviour {

	public interface Observer {
		void GoalAchieved(Goal goal, Vector3 pos);
		void GoalFailed(Goal goal);
		void GoalHit(Goal goal);
	}

	public int Points = 100;
	public bool Primary = true;

	protected Observer GoalObserver;
	private bool achieved;

	public void SetObserver(Observer observer) {
		GoalObserver = observer;
	}

	protected virtual void OnTriggerEnter(Collider other) {
		if("Ball".Equals(other.gameObject.tag)) {
			Achieve();
		}
	}

	void OnCollisionEnter(Collision collision) {
		if("Ball".Equals(collision.gameObject.tag) && GoalObserver != null) {
			GoalObserver.GoalHit(this);
		}
	}

	// Tell the observer, only once, that the goal was achieved
	protected void Achieve() {
		if(!achieved && GoalObserver != null) {
			achieved = true;
			GoalObserver.GoalAchieved(this, transform.position);
		}
	}

	public void MissionFailed() {
		if(GoalObserver != null) {
			GoalObserver.GoalFailed(this);
		}
	}

	// The goal's own collider is a convex mesh
	public bool HasConvexColliderToDisable() {
		MeshCollider mesh = collider as MeshCollider;
		return mesh != null && mesh.convex;
	}

	// A child holds an inner collider besides the goal's own
	public bool HasInnerColliderToDisable() {
		return GetComponentsInChildren<Collider>().Length > 1;
	}
}
