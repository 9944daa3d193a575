// Stand-in for UnityEngine's animation components: clips by name with length, wrap mode and events; nothing is drawn.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum AnimationCullingType { AlwaysAnimate = 0, BasedOnRenderers = 1, BasedOnClipBounds = 2, BasedOnUserBounds = 3 }

	// A method called by name on the animated object when the clip's time passes `time`.
	public sealed class AnimationEvent
	{
		public float time;
		public string functionName = "";
	}

	public sealed class AnimationClip : Object
	{
		readonly List<AnimationEvent> eventList = new List<AnimationEvent>();

		public float length;
		public WrapMode wrapMode;

		public AnimationClip() { }

		public void AddEvent(AnimationEvent evt) { eventList.Add(evt); }
		internal List<AnimationEvent> EventList { get { return eventList; } }
	}

	public sealed class AnimationState
	{
		internal Animation owner;

		public string name;
		public AnimationClip clip;
		public bool enabled;
		public float time;
		public float speed = 1f;
		public int layer;
		public WrapMode wrapMode;

		internal AnimationState(Animation owner, AnimationClip clip, string name)
		{
			this.owner = owner;
			this.clip = clip;
			this.name = name;
			wrapMode = clip.wrapMode;
		}

		public float length { get { return clip.length; } }
		public void AddMixingTransform(Transform mix) { AddMixingTransform(mix, true); }
		// All of a model moves as one here: a mixing transform changes nothing.
		public void AddMixingTransform(Transform mix, bool recursive) { }

		internal WrapMode Mode { get { return wrapMode != WrapMode.Default ? wrapMode : owner.wrapMode; } }

		internal AnimationState CopyFor(Animation target)
		{
			AnimationState copy = (AnimationState)MemberwiseClone();
			copy.owner = target;
			return copy;
		}

		internal void Start()
		{
			enabled = true;
		}

		internal void Stop()
		{
			enabled = false;
			time = 0f;
		}

		// Advances time; returns the events passed, in order. Once/Default stop and rewind at the end.
		// Times are compared with a small tolerance so that 50 frames of 0.02 s reach the end of a 1 s clip.
		internal List<AnimationEvent> Advance(float deltaTime)
		{
			const float eps = 1e-4f;
			var passed = new List<AnimationEvent>();
			float from = time, to = time + deltaTime * speed;
			WrapMode mode = Mode;
			float len = length;
			bool ends = mode != WrapMode.Loop && mode != WrapMode.PingPong && mode != WrapMode.ClampForever;
			if (to <= from && !(ends && len <= 0f))
			{
				time = to;
				if (ends && to < from && to <= 0f)
					Stop();
				return passed;
			}
			// Events in (lo, hi]; a state starting at 0 also gets those at 0.
			float lo = from == 0f ? -eps : from + eps, hi = to + eps;
			var hits = new List<KeyValuePair<float, AnimationEvent>>();
			foreach (AnimationEvent e in clip.EventList)
			{
				if (len <= 0f || !(mode == WrapMode.Loop || mode == WrapMode.PingPong))
				{
					float at = Mathf.Clamp(e.time, 0f, Mathf.Max(len, 0f));
					if (at > lo && at <= hi)
						hits.Add(new KeyValuePair<float, AnimationEvent>(at, e));
					continue;
				}
				for (int k = Mathf.Max(0, (int)Mathf.Floor(from / len) - 1); k * len <= hi; k++)
				{
					float at = k * len + (mode == WrapMode.PingPong && k % 2 == 1 ? len - e.time : e.time);
					if (at > lo && at <= hi)
						hits.Add(new KeyValuePair<float, AnimationEvent>(at, e));
				}
			}
			passed.AddRange(hits.OrderBy(h => h.Key).Select(h => h.Value));
			if (ends && to + eps >= len)
				Stop();
			else
				time = to;
			return passed;
		}
	}

	public class Animation : Behaviour, IEnumerable
	{
		List<AnimationState> states = new List<AnimationState>();
		AnimationClip defaultClip;
		bool autoPlayDone;

		public bool playAutomatically = true;
		public WrapMode wrapMode;
		public AnimationCullingType cullingType;

		public AnimationClip clip
		{
			get { return defaultClip; }
			set
			{
				defaultClip = value;
				if (value != null && this[value.name] == null)
					AddClip(value, value.name);
			}
		}

		public AnimationState this[string name] { get { return states.FirstOrDefault(s => s.name == name); } }
		public IEnumerator GetEnumerator() { return states.ToList().GetEnumerator(); }
		public AnimationClip GetClip(string name) { AnimationState s = this[name]; return s == null ? null : s.clip; }

		public void AddClip(AnimationClip clip, string newName)
		{
			AnimationState old = this[newName];
			if (old != null)
				states.Remove(old);
			states.Add(new AnimationState(this, clip, newName));
		}

		public bool isPlaying { get { return states.Any(s => s.enabled); } }
		public bool IsPlaying(string name) { AnimationState s = this[name]; return s != null && s.enabled; }

		public bool Play()
		{
			autoPlayDone = true;
			return defaultClip != null && Play(defaultClip.name);
		}
		// Unity does not rewind a state that is already playing; the other states of its layer stop.
		public bool Play(string name)
		{
			autoPlayDone = true;
			AnimationState state = Find(name);
			if (state == null)
				return false;
			foreach (AnimationState s in states)
				if (s != state && s.enabled && s.layer == state.layer)
					s.Stop();
			state.Start();
			return true;
		}

		// A cross-fade here is a play that takes effect at once.
		public void CrossFade(string name) { Play(name); }
		public void CrossFade(string name, float fadeLength) { Play(name); }

		public void Blend(string name)
		{
			AnimationState state = Find(name);
			if (state != null)
				state.Start();
		}

		public void Stop()
		{
			autoPlayDone = true;
			foreach (AnimationState s in states)
				s.Stop();
		}

		AnimationState Find(string name)
		{
			AnimationState state = this[name];
			if (state == null)
				Debug.LogWarning("The animation state " + name + " could not be played because it couldn't be found!\nPlease attach an animation clip with the name '" + name + "' or call this function only for existing animations.");
			return state;
		}

		internal override Component CloneFor(GameObject target)
		{
			Animation copy = (Animation)base.CloneFor(target);
			copy.states = states.Select(s => s.CopyFor(copy)).ToList();
			copy.autoPlayDone = false;
			return copy;
		}

		// Unity plays the default clip on start; the engine ticks a component only once its object is awake.
		internal override void Tick(float deltaTime)
		{
			if (!autoPlayDone)
			{
				autoPlayDone = true;
				if (playAutomatically && defaultClip != null)
					Play();
			}
			foreach (AnimationState s in states.ToArray())
			{
				if (!s.enabled || destroyed)
					continue;
				foreach (AnimationEvent e in s.Advance(deltaTime))
					if (!destroyed && !owner.destroyed)
						Engine.Send(owner, e.functionName, null, false);
			}
		}
	}
}
