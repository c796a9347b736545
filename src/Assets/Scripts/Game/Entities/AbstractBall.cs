/*
 * Defines an abstract ball that takes an observer for lift, kick, stop and loss events, each kick
 * described by a KickShot.
 */
using UnityEngine;

public abstract class AbstractBall : MonoBehaviour {

	public class KickShot {
		public KickShotType ShotType;
		public float BendVariation;
		public float ChipVariation;
	}
	
	public enum KickShotType {
		Straight,
		Bend,
		Chip
	}

	public interface IBallObserver {
		void BallLifted();
		void BallKicked (KickShot kickShot);
		void BallStopped();
		void BallLost();
	}	

	public abstract void SetObserver(IBallObserver ballObserver);

}
