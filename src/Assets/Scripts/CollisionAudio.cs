/*
 * Plays one of four optional clips when something hits or enters this object, chosen by what it
 * touched: a Ball-tagged object, a Ground-tagged object, an object with this object's name, or
 * anything else. Awake gives each assigned clip its own AudioSource. Contacts, whether direct or
 * relayed by CollisionAudioChild through ExecuteTrigger and ExecuteCollision, play a clip only
 * while AudioManager reports sound as enabled.
 */
using System;
using UnityEngine;

public class CollisionAudio : MonoBehaviour
{
	/// <summary>
	/// When a ...Once flag is set, the matching StopPlay flag latches after the first play, and
	/// that clip never sounds again for this object.
	/// </summary>
	public bool FloorOnce;
	public AudioClip FallOnFloorClip;
	private AudioSource FallOnFloorAudio;
	public float FloorVolume = 1.0f;
	private bool StopPlayFloor;
	
	public bool BallOnce;
	public AudioClip HitByBallClip;
	private AudioSource HitByBallAudio;
	public float BallVolume = 1.0f;
	private bool StopPlayBall;
	
	public bool SameOnce;
	public AudioClip HitBySameClip;
	private AudioSource HitBySameAudio;
	public float SameVolume = 1.0f;
	private bool StopPlaySame;
	
	public bool OtherOnce;
	public AudioClip HitByOtherClip;
	private AudioSource HitByOtherAudio;
	public float OtherVolume = 1.0f;
	private bool StopPlayOther;
	
	/// <summary>
	/// Captured once in Awake; the same-name test compares against this value, not the object's
	/// current name.
	/// </summary>
	private String ThisGameObjectName;

	
	// Use this for initialization
	void Start ()
	{
	
	}
	
	void Awake ()
	{
		this.ThisGameObjectName = this.transform.name;
		
		if (this.FallOnFloorClip) 
			this.FallOnFloorAudio = this.AddClip(this.FallOnFloorClip, FloorVolume);
		
		if (this.HitByBallClip) 
			this.HitByBallAudio = this.AddClip(this.HitByBallClip, BallVolume);
		
		if (this.HitBySameClip) 
			this.HitBySameAudio = this.AddClip(this.HitBySameClip, SameVolume);
		
		if (this.HitByOtherClip) {
			this.HitByOtherAudio = this.AddClip(this.HitByOtherClip, OtherVolume);
			this.HitByOtherAudio.volume = OtherVolume;
		}
	}
	
	private AudioSource AddClip(AudioClip clip, float setVolume)
	{	
		AudioSource audioComponent = this.gameObject.AddComponent<AudioSource>();
		audioComponent.clip = clip;
		audioComponent.playOnAwake = false;
		audioComponent.volume = setVolume;
		// Every source this component creates uses linear rolloff, no looping and a low Doppler
		// level.
		audioComponent.rolloffMode = AudioRolloffMode.Linear;
		audioComponent.loop = false;
		audioComponent.dopplerLevel = 0.2f;
		return audioComponent;
	}
	
	void OnTriggerEnter(Collider other)
	{
		ExecuteTrigger(other);
    }
    
    void OnCollisionEnter(Collision collision)
    {
        ExecuteCollision(collision);
    }
    
    public void ExecuteTrigger(Collider other)
    {  
		if (AudioManager.Instance && AudioManager.Instance.IsSoundEnabled())
			this.PlayCollisionAudio(other.gameObject);
    }
    
    public void ExecuteCollision(Collision collision)
    {
		if (AudioManager.Instance && AudioManager.Instance.IsSoundEnabled())
			this.PlayCollisionAudio(collision.gameObject);
    }
    
    /// <summary>
    /// Checks the categories in a fixed order and plays at most one clip. A branch whose clip is
    /// missing, already playing or latched falls through to the next test, so a ball hit while the
    /// ball clip is still playing can sound the other clip instead.
    /// </summary>
    private void PlayCollisionAudio(GameObject objectCollided)
    {
		if ("Ball".Equals(objectCollided.tag) && this.HitByBallAudio && !this.HitByBallAudio.isPlaying && !this.StopPlayBall) {
			this.HitByBallAudio.Play();
			this.StopPlayBall = BallOnce;
		}
		else if ("Ground".Equals(objectCollided.tag) && this.FallOnFloorAudio && !this.FallOnFloorAudio.isPlaying && !this.StopPlayFloor) {
			this.FallOnFloorAudio.Play();
			this.StopPlayFloor = FloorOnce;
		}
		else if (this.ThisGameObjectName.Equals(objectCollided.name) && this.HitBySameAudio && !this.HitBySameAudio.isPlaying && !this.StopPlaySame) {
			this.HitBySameAudio.Play();
			this.StopPlaySame = SameOnce;
		}
		else if (this.HitByOtherAudio && !this.HitByOtherAudio.isPlaying && !this.StopPlayOther) {
			this.HitByOtherAudio.Play();
			this.StopPlayOther = OtherOnce;
		}
    }
}
