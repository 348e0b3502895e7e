// Stand-in for the Unity engine: AudioSource keeps its state (clip, volume, playing) and plays no sound.
// A clip plays for its length in real time, then stops unless it loops.
namespace UnityEngine
{
	public sealed class AudioSource : Behaviour
	{
		[SerializeField]
		private AudioClip m_clip;
		[SerializeField]
		private float m_volume = 1.0f;
		[SerializeField]
		private bool m_loop;
		[SerializeField]
		private bool m_playOnAwake = true;

		private bool m_isPlaying;
		private bool m_paused;
		private float m_time;
		private int m_playFrame;

		public AudioClip clip
		{
			get { return m_clip; }
			set { m_clip = value; }
		}

		public float volume
		{
			get { return m_volume; }
			set { m_volume = Mathf.Clamp01(value); }
		}

		public bool isPlaying
		{
			get { return m_isPlaying; }
		}

		public void Play()
		{
			if (m_clip == null)
			{
				return;
			}
			// Play restarts the clip, or resumes it after Pause.
			if (!m_paused)
			{
				m_time = 0.0f;
			}
			m_paused = false;
			m_playFrame = Time.frameCount;
			m_isPlaying = true;
		}

		public void Pause()
		{
			if (m_isPlaying)
			{
				m_paused = true;
			}
			m_isPlaying = false;
		}

		public void Stop()
		{
			m_isPlaying = false;
			m_paused = false;
			m_time = 0.0f;
		}

		internal override void OnEngineAwake()
		{
			if (m_playOnAwake)
			{
				Play();
			}
		}

		// Called once a frame by the engine.
		internal void Advance(float realDelta)
		{
			if (!m_isPlaying || m_playFrame == Time.frameCount)
			{
				return;
			}
			if (m_clip == null)
			{
				Stop();
				return;
			}
			m_time += realDelta;
			if (m_time >= m_clip.m_length)
			{
				if (m_loop && m_clip.m_length > 0.0f)
				{
					m_time %= m_clip.m_length;
				}
				else
				{
					Stop();
				}
			}
		}
	}
}
