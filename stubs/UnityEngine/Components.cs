// Stands in for the Unity engine: the built-in components the scripts use (Animator, Animation, AudioSource,
// Camera, colliders and Physics.Raycast, renderers) and the lightmap settings. Time-based state follows
// game time (Time.time).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Keeps the triggers it is sent; the current state restarts on each trigger and its
	/// normalizedTime grows by 1 per second of game time (every layer alike).</summary>
	public class Animator : Behaviour
	{
		[SerializeField] int m_LayerCount = 2;
		double m_StateStart = Time.s_Time;

		/// <summary>Settable here (2 by default) so the host can model a one-layer controller.</summary>
		public int layerCount { get { return m_LayerCount; } set { m_LayerCount = value; } }

		public void SetTrigger(string name)
		{
			m_StateStart = Time.s_Time;
		}
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo((float)(Time.s_Time - m_StateStart)); }
		public AnimationInfo[] GetCurrentAnimationClipState(int layerIndex) { return new AnimationInfo[0]; }
	}

	public struct AnimatorStateInfo
	{
		readonly float m_NormalizedTime;
		internal AnimatorStateInfo(float normalizedTime) { m_NormalizedTime = normalizedTime; }
		public float normalizedTime { get { return m_NormalizedTime; } }
		public float length { get { return 1f; } }
	}

	public struct AnimationInfo
	{
		public AnimationClip clip { get { return null; } }
		public float weight { get { return 0f; } }
	}

	public class AnimationClip : Object
	{
		/// <summary>Seconds; settable here so the host can give clips a length (1 by default).</summary>
		public float length { get; set; } = 1f;
	}

	/// <summary>Plays its one clip once: isPlaying while less than clip.length of game time has passed.</summary>
	public class Animation : Behaviour
	{
		[SerializeField] AnimationClip m_Clip;
		bool m_Playing;
		double m_PlayStart;

		public AnimationClip clip { get { return m_Clip; } set { m_Clip = value; } }
		public bool isPlaying { get { return m_Playing && m_Clip != null && Time.s_Time - m_PlayStart < m_Clip.length; } }

		public bool Play()
		{
			if (m_Clip == null) return false;
			m_Playing = true;
			m_PlayStart = Time.s_Time;
			return true;
		}
		/// <summary>Plays the clip when the name is the clip's; otherwise logs, as Unity does, and returns false.</summary>
		public bool Play(string animation)
		{
			if (m_Clip != null && m_Clip.name == animation) return Play();
			Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
			return false;
		}
		public void Rewind() { m_PlayStart = Time.s_Time; }
		public void Stop() { m_Playing = false; }
	}

	public class AudioClip : Object
	{
		/// <summary>Seconds; settable here so the host can give clips a length.</summary>
		public float length { get; set; }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			AudioClip c = new AudioClip();
			c.name = name;
			c.length = frequency > 0 ? (float)lengthSamples / frequency : 0f;
			return c;
		}
	}

	/// <summary>Its time advances with game time while playing; it stops (time back to 0) at the clip's end.
	/// Play resumes a paused source and restarts a playing one.</summary>
	public class AudioSource : Behaviour
	{
		[SerializeField] AudioClip m_Clip;
		[SerializeField] float m_Volume = 1f;
		bool m_Playing;
		float m_Pos;
		double m_StartGameTime;

		public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
		public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }
		public bool isPlaying { get { Refresh(); return m_Playing; } }
		public float time
		{
			get { Refresh(); return m_Playing ? (float)(m_Pos + (Time.s_Time - m_StartGameTime)) : m_Pos; }
			set
			{
				float len = m_Clip != null ? m_Clip.length : 0f;
				m_Pos = Mathf.Clamp(value, 0f, len);
				m_StartGameTime = Time.s_Time;
			}
		}

		void Refresh()
		{
			if (!m_Playing) return;
			float len = m_Clip != null ? m_Clip.length : 0f;
			double pos = m_Pos + (Time.s_Time - m_StartGameTime);
			if (pos < len) return;
			m_Playing = false;
			m_Pos = 0f;
		}

		public void Play()
		{
			if (m_Clip == null) return;
			Refresh();
			if (m_Playing) m_Pos = 0f;
			m_Playing = true;
			m_StartGameTime = Time.s_Time;
		}
		public void Pause()
		{
			if (!m_Playing) return;
			m_Pos = time;
			m_Playing = false;
		}
		public void Stop()
		{
			m_Playing = false;
			m_Pos = 0f;
		}
	}

	/// <summary>Screen pixels map to world x,y unchanged: ScreenPointToRay gives a ray along +z at that x,y.</summary>
	public class Camera : Behaviour
	{
		/// <summary>The first active, enabled camera tagged "MainCamera", else the first active, enabled camera.</summary>
		public static Camera main
		{
			get
			{
				Camera first = null;
				foreach (GameObject go in Engine.s_Objects)
				{
					if (!go.activeInHierarchy) continue;
					Camera cam = go.GetComponent<Camera>();
					if (cam == null || !cam.enabled) continue;
					if (go.tag == "MainCamera") return cam;
					if (first == null) first = cam;
				}
				return first;
			}
		}

		public Ray ScreenPointToRay(Vector3 position) { return new Ray(new Vector3(position.x, position.y, transform.position.z), Vector3.forward); }
	}

	public class Collider : Component
	{
		[SerializeField] bool m_Enabled = true;
		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Vector3 point { get; internal set; }
		public float distance { get; internal set; }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	/// <summary>Rays are taken as lines along z: a ray hits the active, enabled BoxColliders (on a layer in the
	/// mask) whose world x,y extent holds the ray's x,y; the nearest along the ray's z direction is returned.</summary>
	public static class Physics
	{
		public const int DefaultRaycastLayers = ~4;

		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray.origin, ray.direction, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) { return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) { return Raycast(origin, direction, out hitInfo, maxDistance, DefaultRaycastLayers); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			bool found = false;
			float bestZ = 0f;
			float sign = direction.z < 0f ? -1f : 1f;
			foreach (GameObject go in Engine.s_Objects)
			{
				if (((1 << go.layer) & layerMask) == 0 || !go.activeInHierarchy) continue;
				foreach (Component c in go.m_Components)
				{
					BoxCollider box = c as BoxCollider;
					if (box == null || !box.enabled || box.m_Destroyed) continue;
					Vector3 s = go.transform.lossyScale;
					Vector3 centre = go.transform.position + Vector3.Scale(s, box.center);
					Vector3 half = Vector3.Scale(s, box.size) * 0.5f;
					half = new Vector3(Math.Abs(half.x), Math.Abs(half.y), Math.Abs(half.z));
					if (origin.x < centre.x - half.x || origin.x > centre.x + half.x || origin.y < centre.y - half.y || origin.y > centre.y + half.y) continue;
					float faceZ = centre.z - sign * half.z;
					if (found && faceZ * sign >= bestZ * sign) continue;
					found = true;
					bestZ = faceZ;
					hitInfo.collider = box;
					hitInfo.point = new Vector3(origin.x, origin.y, faceZ);
					hitInfo.distance = Math.Abs(faceZ - origin.z);
				}
			}
			return found;
		}
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Material(Material source) { if (source != null) color = source.color; }
		internal Material() { }
	}

	public class Renderer : Component
	{
		[SerializeField] bool m_Enabled = true;
		[SerializeField] Material m_Material;
		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		public Material material { get { return m_Material ?? (m_Material = new Material()); } set { m_Material = value; } }
	}

	public class MeshRenderer : Renderer { }

	public class LightProbes : Object { }

	public class LightmapData
	{
		public Texture2D lightmapNear;
		public Texture2D lightmapFar;
	}

	public static class LightmapSettings
	{
		public static LightmapData[] lightmaps = new LightmapData[0];
		public static LightProbes lightProbes;
	}
}
