// Stand-in for UnityEngine's audio: sources keep their clip, volume and play state and run through clips in time; nothing is heard.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		public float length;

		public AudioClip() { }
		/// <summary>
		/// Unity's AudioClip has no public constructor that takes a name and a length, and its
		/// length is read-only. In this stub both are set directly.
		/// </summary>
		public AudioClip(string name, float length)
		{
			this.name = name;
			this.length = length;
		}
	}

	public sealed class AudioListener : Behaviour
	{
		public static float volume = 1f;
	}

	public sealed class AudioSource : Behaviour
	{
		List<float> oneShots = new List<float>();
		bool playing, paused, autoPlayDone;
		float position;

		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		public bool playOnAwake = true;

		public bool isPlaying { get { return playing || oneShots.Count > 0; } }

		// Play restarts the clip, or resumes it after Pause.
		public void Play()
		{
			autoPlayDone = true;
			if (clip == null)
				return;
			if (!enabled || owner == null || !owner.activeSelf)
			{
				Debug.LogWarning("Can not play a disabled audio source");
				return;
			}
			if (!paused)
				position = 0f;
			paused = false;
			playing = true;
		}
		public void Stop()
		{
			autoPlayDone = true;
			playing = paused = false;
			position = 0f;
			oneShots.Clear();
		}
		public void Pause()
		{
			if (!playing)
				return;
			playing = false;
			paused = true;
		}
		public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }
		/// <summary>
		/// This stub ignores volumeScale, where Unity scales the one-shot's volume by it. It keeps
		/// only the clip's length, which Tick counts down and isPlaying reads.
		/// </summary>
		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			if (clip != null)
				oneShots.Add(clip.length);
		}

		internal override Component CloneFor(GameObject target)
		{
			AudioSource copy = (AudioSource)base.CloneFor(target);
			copy.oneShots = new List<float>();
			copy.playing = copy.paused = copy.autoPlayDone = false;
			copy.position = 0f;
			return copy;
		}

		// Sound runs in real time, whatever Time.timeScale is.
		internal override void Tick(float deltaTime)
		{
			if (!autoPlayDone)
			{
				autoPlayDone = true;
				if (playOnAwake)
					Play();
			}
			float step = Engine.FrameTime;
			for (int i = oneShots.Count - 1; i >= 0; i--)
			{
				oneShots[i] -= step;
				if (oneShots[i] <= 0f)
					oneShots.RemoveAt(i);
			}
			if (!playing)
				return;
			if (clip == null)
			{
				playing = false;
				return;
			}
			position += step;
			if (position + 1e-4f < clip.length)
				return;
			if (loop && clip.length > 0f)
				position = Mathf.Max(0f, position - clip.length) % clip.length;
			else
			{
				playing = false;
				position = 0f;
			}
		}
	}
}
