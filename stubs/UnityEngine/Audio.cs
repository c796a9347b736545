// Stand-in for the Unity engine: audio clips, sources (playing state over the clip's length) and the listener; nothing is heard.
namespace UnityEngine {
	public enum AudioRolloffMode { Logarithmic, Linear, Custom }

	public class AudioClip : Object {
		public float length { get; }
		public AudioClip(string name, float length) {
			this.name = name;
			this.length = length;
		}
	}

	public class AudioSource : Behaviour {
		float played;
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1;
		public bool loop { get; set; }
		public bool playOnAwake { get; set; } = true;
		public AudioRolloffMode rolloffMode { get; set; }
		public float dopplerLevel { get; set; } = 1;
		public bool isPlaying { get; private set; }
		// sounds started (Play and PlayOneShot), for checks
		public int playCount { get; private set; }

		public void Play() {
			if (clip == null || !enabled || !gameObject.active) return;
			isPlaying = true;
			played = 0;
			playCount++;
		}
		public void Stop() => isPlaying = false;
		// a source of its own at the point, gone when the clip has played
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) {
			var go = new GameObject("One shot audio");
			go.transform.position = position;
			AudioSource source = go.AddComponent<AudioSource>();
			source.clip = clip;
			source.volume = volume;
			source.Play();
			Destroy(go, clip != null ? clip.length : 0);
		}
		public void PlayOneShot(AudioClip clip) => PlayOneShot(clip, 1);
		public void PlayOneShot(AudioClip clip, float volumeScale) { if (clip != null) playCount++; }
		internal override void Awake() { if (playOnAwake) Play(); }
		internal void Advance(float dt) {
			if (!isPlaying || (clip != null && (played += dt) < clip.length)) return;
			if (loop && clip != null && clip.length > 0) played %= clip.length;
			else isPlaying = false;
		}
	}

	public class AudioListener : Behaviour {
		public static float volume { get; set; } = 1;
	}
}
