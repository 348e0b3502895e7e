// Stand-in for the Unity engine: legacy Animation. A clip runs for its length in game time and sends its
// events (SendMessage of functionName) when their time is reached; no curve is evaluated.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Animation : Behaviour
	{
		[SerializeField]
		private AnimationClip m_clip;
		[SerializeField]
		private AnimationClip[] m_animations;
		// Unity's default is true; here a clip plays only when asked unless the data sets "playAutomatically".
		[SerializeField]
		private bool m_playAutomatically;

		private readonly List<AnimationState> m_states = new List<AnimationState>();

		public bool isPlaying
		{
			get
			{
				foreach (AnimationState state in m_states)
				{
					if (state.m_enabled)
					{
						return true;
					}
				}
				return false;
			}
		}

		public AnimationState this[string name]
		{
			get
			{
				BuildStates();
				foreach (AnimationState state in m_states)
				{
					if (state.m_name == name)
					{
						return state;
					}
				}
				return null;
			}
		}

		// Plays the default clip; other states stop. A clip that is already playing is not rewound.
		public bool Play()
		{
			if (m_clip == null)
			{
				return false;
			}
			BuildStates();
			AnimationState target = null;
			foreach (AnimationState state in m_states)
			{
				if (state.m_clip == m_clip)
				{
					target = state;
				}
				else
				{
					state.Stop();
				}
			}
			if (target == null)
			{
				return false;
			}
			if (!target.m_enabled)
			{
				target.Start();
			}
			return true;
		}

		public void Stop()
		{
			foreach (AnimationState state in m_states)
			{
				state.Stop();
			}
		}

		internal override void OnEngineAwake()
		{
			BuildStates();
			if (m_playAutomatically)
			{
				Play();
			}
		}

		private void BuildStates()
		{
			AddState(m_clip);
			if (m_animations != null)
			{
				foreach (AnimationClip clip in m_animations)
				{
					AddState(clip);
				}
			}
		}

		private void AddState(AnimationClip clip)
		{
			if ((object)clip == null)
			{
				return;
			}
			foreach (AnimationState state in m_states)
			{
				if (state.m_clip == clip)
				{
					return;
				}
			}
			m_states.Add(new AnimationState(clip));
		}

		// Called once a frame by the engine, after the scripts' Update.
		internal void Advance(float deltaTime)
		{
			foreach (AnimationState state in m_states.ToArray())
			{
				if (state.m_enabled)
				{
					state.Advance(this, deltaTime);
				}
			}
		}
	}

	public sealed class AnimationState
	{
		internal readonly AnimationClip m_clip;
		internal readonly string m_name;
		internal bool m_enabled;
		internal float m_time;
		internal float m_speed = 1.0f;
		private int m_startFrame;
		private bool m_fresh;

		internal AnimationState(AnimationClip clip)
		{
			m_clip = clip;
			m_name = clip.name;
		}

		public float speed
		{
			get { return m_speed; }
			set { m_speed = value; }
		}

		internal void Start()
		{
			m_enabled = true;
			m_time = m_speed < 0.0f ? m_clip.m_length : 0.0f;
			m_startFrame = Time.frameCount;
			m_fresh = true;
		}

		internal void Stop()
		{
			m_enabled = false;
			m_time = 0.0f;
		}

		internal void Advance(Animation owner, float deltaTime)
		{
			float previous = m_time;
			bool fresh = m_fresh;
			m_fresh = false;
			if (!fresh || m_startFrame != Time.frameCount)
			{
				m_time += deltaTime * m_speed;
			}
			float length = m_clip.m_length;
			List<AnimationEvent> due = new List<AnimationEvent>();
			foreach (AnimationEvent evt in m_clip.m_events)
			{
				if (evt == null)
				{
					continue;
				}
				float t = Math.Min(Math.Max(evt.m_time, 0.0f), length);
				bool reached;
				if (m_speed >= 0.0f)
				{
					reached = (fresh ? t >= previous : t > previous) && t <= m_time;
				}
				else
				{
					reached = (fresh ? t <= previous : t < previous) && t >= m_time;
				}
				if (reached)
				{
					due.Add(evt);
				}
			}
			due.Sort((a, b) => m_speed >= 0.0f ? a.m_time.CompareTo(b.m_time) : b.m_time.CompareTo(a.m_time));
			// A state always stops at the clip's end, or at zero when playing backwards, because
			// this stub has no wrap mode. In Unity, a clip set to loop keeps playing.
			bool finished = m_speed >= 0.0f ? m_time >= length : m_time <= 0.0f;
			if (finished)
			{
				Stop();
			}
			foreach (AnimationEvent evt in due)
			{
				if (!owner.IsAlive || (object)owner.m_gameObject == null)
				{
					break;
				}
				Engine.SendAnimationEvent(owner.m_gameObject, evt);
			}
		}
	}

	// A legacy animation clip: a JSON asset { "type": "AnimationClip", "length": 1.0, "events": [ { "time": 1.0, "functionName": "AnimationEnd" } ] }.
	public sealed class AnimationClip : Object
	{
		[SerializeField]
		internal float m_length;
		[SerializeField]
		internal AnimationEvent[] m_events = new AnimationEvent[0];

		/// <summary>
		/// Unity's AnimationClip has a public constructor; here clips come only from asset data.
		/// </summary>
		internal AnimationClip()
		{
		}
	}

	[Serializable]
	internal sealed class AnimationEvent
	{
		[SerializeField]
		internal float m_time;
		[SerializeField]
		internal string m_functionName = string.Empty;
		[SerializeField]
		internal string m_stringParameter = string.Empty;
		[SerializeField]
		internal float m_floatParameter;
		[SerializeField]
		internal int m_intParameter;
	}
}
