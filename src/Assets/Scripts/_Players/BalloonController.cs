using UnityEngine;

public class BalloonController : MonoBehaviour {
	
	public GameObject BlownBalloonPrefab;
	
	public GameObject BalloonParticles;
	
	private AudioSource MyAudio;

	// Use this for initialization
	void Start () {
		//turn off gravity
		rigidbody.useGravity = false;
		//call this method every random(0.5,1.5) seconds to apply force
		InvokeRepeating("applyRandomForce", 0.5f, Random.Range(0.5f,1.5f));
		MyAudio = audio;
	}
	
	/// <summary>
	/// The repeat interval is picked once at Start, between 0.5 and 1.5 seconds. Each push has a
	/// random direction with a magnitude of up to 2 to 3.5.
	/// </summary>
	private void applyRandomForce()
	{
		//apply random
		rigidbody.AddForce(Random.insideUnitSphere*(Random.Range(2.0f,3.5f)));
	}
	
	private void OnCollisionEnter(Collision collision)
	{
		if ("Ball".Equals(collision.gameObject.tag))
		{
			//play the collision sound effect where the balloon was, as the balloon goes away now
			if (AudioManager.Instance && AudioManager.Instance.IsSoundEnabled() && MyAudio && !MyAudio.isPlaying){
				// Played at a point so the sound outlives this object, which is destroyed below.
				AudioSource.PlayClipAtPoint(MyAudio.clip, transform.position, MyAudio.volume);
			}
			
			if (BlownBalloonPrefab){
				Instantiate(BlownBalloonPrefab, transform.position, transform.rotation);
			}
			
			if (BalloonParticles){
				GameObject particleObject = (GameObject) Instantiate(BalloonParticles, transform.position, transform.rotation);
				// Explosion centered on the particles' own position, force 100, radius 50.
				particleObject.rigidbody.AddExplosionForce(100.0f, particleObject.transform.position, 50f);
			}
			
			// The balloon is removed only after its replacements are spawned.
			Destroy(this.gameObject);
		}
	}
}
