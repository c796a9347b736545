// Stand-in for the Unity engine: Animation with named states whose clips send their events (nothing moves).
using System.Collections.Generic;

namespace UnityEngine {
	public class AnimationEvent {
		public float time;
		public string functionName;
		public string stringParameter;
	}

	public class AnimationClip : Object {
		internal readonly List<AnimationEvent> events = new List<AnimationEvent>();
		public float length { get; set; }
		public void AddEvent(AnimationEvent evt) => events.Add(evt);
	}

	public class AnimationState {
		internal bool playing, fresh;
		public string name { get; set; }
		public AnimationClip clip { get; internal set; }
		public float weight { get; set; }
		public bool enabled { get; set; }
		public float time { get; set; }
		public float length => clip != null ? clip.length : 0;
	}

	public class Animation : Behaviour {
		List<AnimationState> states = new List<AnimationState>();
		public AnimationClip clip { get; set; }
		public bool playAutomatically { get; set; }
		public AnimationState this[string name] => states.Find(s => s.name == name);
		public bool isPlaying => states.Exists(s => s.playing);

		public void AddClip(AnimationClip clip, string newName) {
			states.RemoveAll(s => s.name == newName);
			states.Add(new AnimationState { name = newName, clip = clip });
			if (this.clip == null) this.clip = clip;
		}
		// plays the enabled states with weight, else the default clip
		public bool Play() {
			// Unity's Play() with no name plays the default clip. Here, enabled states with weight
			// come first, and the default clip plays only when there are none.
			List<AnimationState> on = states.FindAll(s => s.enabled && s.weight > 0);
			if (on.Count == 0) on = states.FindAll(s => ReferenceEquals(s.clip, clip));
			if (on.Count == 0) return false;
			Stop();
			foreach (AnimationState s in on) Begin(s);
			return true;
		}
		public bool Play(string animation) {
			AnimationState s = this[animation];
			if (s == null) return false;
			Stop();
			s.weight = 1;
			Begin(s);
			return true;
		}
		public void Stop() { foreach (AnimationState s in states) s.playing = false; }
		static void Begin(AnimationState s) {
			s.enabled = s.playing = s.fresh = true;
			s.time = 0;
		}
		// events fire once their time is passed; a finished state stops and is disabled
		internal void Advance(float dt) {
			foreach (AnimationState s in states.ToArray()) {
				if (!s.playing) continue;
				float from = s.fresh ? -1 : s.time, to = s.time + dt;
				s.fresh = false;
				s.time = to;
				if (s.clip != null) foreach (AnimationEvent e in s.clip.events.ToArray()) if (e.time > from && e.time <= to && s.playing) gameObject.SendMessage(e.functionName, e.stringParameter);
				if (s.playing && to >= s.length) {
					s.playing = s.enabled = false;
					s.time = 0;
				}
			}
		}
		internal override void Awake() { if (playAutomatically) Play(); }
		internal override void Cloned(Dictionary<object, object> map) {
			states = states.ConvertAll(s => new AnimationState { name = s.name, clip = s.clip, weight = s.weight, enabled = s.enabled });
		}
	}
}
