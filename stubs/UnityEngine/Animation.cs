// Stand-in for UnityEngine.Animation (legacy animation) and its clips, states and events, on the simulated clock
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Only Default, Once and Loop exist here, while Unity's WrapMode also has Clamp, PingPong and
	/// ClampForever, and every mode other than Loop plays once and stops.
	/// </summary>
	public enum WrapMode
	{
		Default = 0,
		Once = 1,
		Loop = 2
	}

	public enum PlayMode
	{
		StopSameLayer = 0,
		StopAll = 4
	}

	public enum QueueMode
	{
		CompleteOthers = 0,
		PlayNow = 2
	}

	public class AnimationEvent
	{
		public float time { get; set; }
		public string functionName { get; set; }
		public int intParameter { get; set; }
	}

	public class AnimationClip : Object
	{
		public static float defaultLength = 1f;
		public static Dictionary<string, float> lengths = new Dictionary<string, float>();

		/// <summary>
		/// Settable here, taking lengths[name] or defaultLength when the indexer makes the clip,
		/// whereas Unity's clip length is read-only and comes from the clip's data.
		/// </summary>
		public float length { get; set; } = defaultLength;
		List<AnimationEvent> m_events = new List<AnimationEvent>();

		public AnimationEvent[] events
		{
			get { return m_events.ToArray(); }
			set { m_events = new List<AnimationEvent>(value); }
		}

		public void AddEvent(AnimationEvent evt)
		{
			m_events.Add(evt);
		}
	}

	public class AnimationState
	{
		internal bool playing;
		internal bool waiting;
		internal string queuedOf;
		AnimationClip m_clip;

		public string name { get; set; }
		public float speed { get; set; } = 1f;
		public float time { get; set; }
		public WrapMode wrapMode { get; set; }

		internal AnimationState(AnimationClip clip, string name)
		{
			m_clip = clip;
			this.name = name;
		}

		public AnimationClip clip { get { return m_clip; } }
		public float length { get { return m_clip.length; } }
	}

	public class Animation : Behaviour, IEnumerable
	{
		static Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();

		List<AnimationState> states = new List<AnimationState>();

		public AnimationClip clip { get; set; }
		public bool playAutomatically { get; set; } = true;
		public WrapMode wrapMode { get; set; }

		static Animation()
		{
			Engine.onFrame += OnFrame;
			Engine.onReset += clips.Clear;
		}

		/// <summary>
		/// An unknown name gets a new state with a clip of that name instead of null as in Unity,
		/// so Play on any name succeeds and returns true.
		/// </summary>
		public AnimationState this[string name]
		{
			get
			{
				AnimationState state = states.Find(s => s.name == name);
				if (state == null)
				{
					AnimationClip shared;
					if (!clips.TryGetValue(name, out shared))
					{
						shared = new AnimationClip();
						shared.name = name;
						float length;
						if (AnimationClip.lengths.TryGetValue(name, out length))
							shared.length = length;
					}
					AddClip(shared, name);
					state = states[states.Count - 1];
				}
				return state;
			}
		}

		public bool isPlaying
		{
			get { return states.Exists(s => s.playing); }
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			states.Add(new AnimationState(clip, newName));
			if (!clips.ContainsKey(newName))
				clips[newName] = clip;
			if (this.clip == null)
				this.clip = clip;
		}

		public bool Play()
		{
			if (clip == null)
				return false;
			return Play(clip.name);
		}

		public bool Play(string animation)
		{
			AnimationState state = this[animation];
			StopOthers(state);
			state.playing = true;
			return true;
		}

		public AnimationState PlayQueued(string animation, QueueMode queue, PlayMode mode)
		{
			AnimationState original = this[animation];
			AnimationState state = new AnimationState(original.clip, animation + " - Queued Clone");
			state.speed = original.speed;
			state.wrapMode = original.wrapMode;
			state.queuedOf = animation;
			state.waiting = true;
			states.Add(state);
			if (queue == QueueMode.PlayNow)
				StopOthers(state);
			if (queue == QueueMode.PlayNow || !isPlaying)
			{
				state.waiting = false;
				state.playing = true;
			}
			return state;
		}

		public void Stop()
		{
			foreach (AnimationState state in states.ToArray())
				StopState(state);
		}

		public bool IsPlaying(string name)
		{
			return states.Exists(s => s.playing && (s.name == name || s.queuedOf == name));
		}

		public IEnumerator GetEnumerator()
		{
			if (states.Count == 0 && gameObject.placeholder)
				this[gameObject.name].ToString();
			return new List<AnimationState>(states).GetEnumerator();
		}

		void StopOthers(AnimationState keep)
		{
			foreach (AnimationState state in states.ToArray())
			{
				if (state != keep)
					StopState(state);
			}
		}

		void StopState(AnimationState state)
		{
			state.playing = false;
			state.waiting = false;
			state.time = 0f;
			if (state.queuedOf != null)
				states.Remove(state);
		}

		void OnEnable()
		{
			if (playAutomatically)
				Play();
		}

		static void OnFrame()
		{
			foreach (Component component in Engine.components.ToArray())
			{
				Animation animation = component as Animation;
				if (animation != null && animation.isActiveAndEnabled)
					animation.Step(Time.deltaTime);
			}
		}

		void Step(float deltaTime)
		{
			List<AnimationEvent> fired = new List<AnimationEvent>();
			foreach (AnimationState state in states.ToArray())
			{
				if (state.playing)
					Advance(state, deltaTime, fired);
			}
			if (!isPlaying)
			{
				AnimationState next = states.Find(s => s.waiting);
				if (next != null)
				{
					next.waiting = false;
					next.playing = true;
				}
			}
			foreach (AnimationEvent evt in fired)
				gameObject.SendMessage(evt.functionName, evt.intParameter);
		}

		void Advance(AnimationState state, float deltaTime, List<AnimationEvent> fired)
		{
			float length = state.length;
			float from = state.time;
			float to = from + deltaTime * state.speed;
			WrapMode mode = state.wrapMode == WrapMode.Default ? wrapMode : state.wrapMode;
			if (mode == WrapMode.Loop && length > 0f)
			{
				int loops = (int)Mathf.Floor(from / length);
				float start = from - loops * length;
				float end = to - loops * length;
				if (to >= from)
				{
					while (end >= length)
					{
						Collect(state, start, length, false, fired);
						start = 0f;
						end -= length;
					}
					Collect(state, start, end, false, fired);
				}
				else
				{
					while (end < 0f)
					{
						Collect(state, 0f, start, true, fired);
						start = length;
						end += length;
					}
					Collect(state, end, start, true, fired);
				}
				state.time = to;
			}
			else if (to >= from)
			{
				if (to >= length)
				{
					Collect(state, from, length, false, fired);
					StopState(state);
				}
				else
				{
					Collect(state, from, to, false, fired);
					state.time = to;
				}
			}
			else
			{
				if (to <= 0f)
				{
					Collect(state, 0f, from, true, fired);
					StopState(state);
				}
				else
				{
					Collect(state, to, from, true, fired);
					state.time = to;
				}
			}
		}

		void Collect(AnimationState state, float low, float high, bool backwards, List<AnimationEvent> fired)
		{
			List<AnimationEvent> found = new List<AnimationEvent>();
			foreach (AnimationEvent evt in state.clip.events)
			{
				bool inside;
				if (backwards)
					inside = evt.time <= high && (evt.time > low || (low <= 0f && evt.time >= low));
				else
					inside = evt.time >= low && (evt.time < high || (high >= state.length && evt.time <= high));
				if (inside)
					found.Add(evt);
			}
			found.Sort((a, b) => backwards ? b.time.CompareTo(a.time) : a.time.CompareTo(b.time));
			fired.AddRange(found);
		}
	}
}
