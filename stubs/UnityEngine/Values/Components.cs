// Stand-in for the Unity engine: plain data-holding components (mesh filter/renderer, camera, canvas,
// animator, audio source, rigidbody, colliders, projector). No renderer, audio or physics solver.
using System;
using System.Linq;

namespace UnityEngine
{
	public class MeshFilter : Component
	{
		public Mesh sharedMesh { get; set; }
		// Like Unity: reading .mesh gives this filter its own copy of a shared mesh.
		public Mesh mesh
		{
			get
			{
				if (sharedMesh != null && sharedMesh.owner != this) { sharedMesh = sharedMesh.Clone(); sharedMesh.owner = this; }
				return sharedMesh;
			}
			set => sharedMesh = value;
		}
	}

	public class Renderer : Component
	{
		private Material[] m_Materials = new Material[0];

		public bool enabled { get; set; } = true;
		public Material[] sharedMaterials { get => (Material[])m_Materials.Clone(); set => m_Materials = (Material[])(value ?? new Material[0]).Clone(); }
		public Material sharedMaterial
		{
			get => m_Materials.Length > 0 ? m_Materials[0] : null;
			set { if (m_Materials.Length == 0) m_Materials = new Material[1]; m_Materials[0] = value; }
		}
		// Like Unity: reading .material(s) gives this renderer its own copies of shared materials.
		public Material[] materials { get { OwnMaterials(); return sharedMaterials; } set => sharedMaterials = value; }
		public Material material { get { OwnMaterials(); return sharedMaterial; } set => sharedMaterial = value; }
		private void OwnMaterials()
		{
			for (int i = 0; i < m_Materials.Length; i++)
				if (m_Materials[i] != null && m_Materials[i].owner != this)
					m_Materials[i] = new Material(m_Materials[i]) { name = m_Materials[i].name + " (Instance)", owner = this };
		}
	}

	public class MeshRenderer : Renderer { }

	public class Camera : Behaviour
	{
		public float fieldOfView { get; set; } = 60f;
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public int pixelWidth => Screen.width;
		public int pixelHeight => Screen.height;
		public float aspect => (float)pixelWidth / pixelHeight;

		public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault(c => c.isActiveAndEnabled && c.tag == "MainCamera");

		public Vector3 ScreenToViewportPoint(Vector3 p) => new Vector3(p.x / pixelWidth, p.y / pixelHeight, p.z);
		public Vector3 ViewportToScreenPoint(Vector3 v) => new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z);
		public Vector3 ScreenToWorldPoint(Vector3 p) => ViewportToWorldPoint(ScreenToViewportPoint(p));
		public Vector3 WorldToScreenPoint(Vector3 w) => ViewportToScreenPoint(WorldToViewportPoint(w));

		// Half height of the view at distance z in front of the camera.
		private float HalfHeight(float z) => orthographic ? orthographicSize : (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2f) * z;

		// v.z is the distance in front of the camera (along transform.forward).
		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			float h = HalfHeight(v.z);
			var local = new Vector3((2f * v.x - 1f) * h * aspect, (2f * v.y - 1f) * h, v.z);
			return transform.position + transform.rotation * local;
		}
		public Vector3 WorldToViewportPoint(Vector3 w)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (w - transform.position);
			float h = HalfHeight(local.z);
			return new Vector3((local.x / (h * aspect) + 1f) / 2f, (local.y / h + 1f) / 2f, local.z);
		}
		public Ray ScreenPointToRay(Vector3 p)
		{
			Vector3 near = ScreenToWorldPoint(new Vector3(p.x, p.y, nearClipPlane));
			return new Ray(near, orthographic ? transform.rotation * Vector3.forward : near - transform.position);
		}
	}

	public class Canvas : Behaviour
	{
		public Camera worldCamera { get; set; }
	}

	public class CanvasGroup : Behaviour
	{
		public float alpha { get; set; } = 1f;
		public bool interactable { get; set; } = true;
		public bool blocksRaycasts { get; set; } = true;
	}

	public struct AnimatorStateInfo
	{
		public int fullPathHash { get; internal set; }
		public int shortNameHash { get; internal set; }
		public float normalizedTime { get; internal set; }
		public float length { get; internal set; }
		public bool IsName(string name) { int h = Animator.StringToHash(name); return h == fullPathHash || h == shortNameHash; }
	}

	// There are no clips here: a played state lasts StateLength seconds (scaled time, times speed),
	// then the animator is back in its default (unnamed, hash 0) state, as after Rebind.
	public class Animator : Behaviour
	{
		public const float StateLength = 1f;
		private int m_FullHash, m_ShortHash;
		private float m_Start;

		public float speed { get; set; } = 1f;

		public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
			string shortName = stateName.Contains('.') ? stateName.Substring(stateName.LastIndexOf('.') + 1) : stateName;
			SetState(StringToHash(stateName.Contains('.') ? stateName : "Base Layer." + stateName), StringToHash(shortName), normalizedTime);
		}
		public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity) => SetState(stateNameHash, stateNameHash, normalizedTime);
		private void SetState(int full, int shortHash, float normalizedTime)
		{
			m_FullHash = full;
			m_ShortHash = shortHash;
			m_Start = Time.time - (float.IsInfinity(normalizedTime) ? 0f : normalizedTime * StateLength / speed);
		}
		public void Rebind() { m_FullHash = m_ShortHash = 0; }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			float t = (Time.time - m_Start) * speed / StateLength;
			if (m_FullHash == 0 || t >= 1f) return new AnimatorStateInfo { length = StateLength };
			return new AnimatorStateInfo { fullPathHash = m_FullHash, shortNameHash = m_ShortHash, normalizedTime = t, length = StateLength };
		}

		// Unity's hash of a state name: the CRC-32 of its text.
		public static int StringToHash(string name)
		{
			uint crc = 0xFFFFFFFF;
			foreach (byte b in System.Text.Encoding.UTF8.GetBytes(name))
			{
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
			}
			return (int)~crc;
		}
	}

	public class AudioSource : Behaviour
	{
		private bool m_Playing;
		private float m_Start;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public bool mute { get; set; }
		public bool loop { get; set; }

		public void Play() { m_Playing = true; m_Start = Time.unscaledTime; }
		public void Stop() { m_Playing = false; }
		// No sound is made; a clip "plays" for its length. A missing or placeholder clip (length 0) never plays.
		public bool isPlaying => m_Playing && clip != null && clip.length > 0f && isActiveAndEnabled
			&& (loop || Time.unscaledTime - m_Start < clip.length);
	}

	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

	public static class Physics
	{
		public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);
	}

	// Holds the body's state; nothing integrates it (there is no physics solver).
	public class Rigidbody : Component
	{
		public float mass { get; set; } = 1f;
		public bool isKinematic { get; set; }
		public bool useGravity { get; set; } = true;
		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }

		public void AddForce(float x, float y, float z, ForceMode mode = ForceMode.Force) => AddForce(new Vector3(x, y, z), mode);
		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			if (isKinematic) return;
			switch (mode)
			{
				case ForceMode.Force: velocity += force / mass * Time.fixedDeltaTime; break;
				case ForceMode.Acceleration: velocity += force * Time.fixedDeltaTime; break;
				case ForceMode.Impulse: velocity += force / mass; break;
				default: velocity += force; break;
			}
		}
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class MeshCollider : Collider
	{
		public bool convex { get; set; }
		public Mesh sharedMesh { get; set; }
	}

	// What OnCollisionEnter receives: the other object. (Made by a test or host; there is no physics.)
	public class Collision
	{
		public Collision(GameObject other) { gameObject = other; }
		public GameObject gameObject { get; }
		public Transform transform => gameObject.transform;
		public Collider collider => gameObject.GetComponent<Collider>();
		public Rigidbody rigidbody => gameObject.GetComponent<Rigidbody>();
	}

	public class Projector : Behaviour
	{
		public float fieldOfView { get; set; } = 60f;
	}
}
