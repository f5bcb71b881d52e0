// Stand-in for the Unity engine: plain data-holding components (mesh filter/renderer, camera, canvas,
// animator, audio source, rigidbody, colliders, projector). No renderer, audio or physics solver.
using System;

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
		public Material sharedMaterial { get; set; }
		// Like Unity: reading .material gives this renderer its own copy of the shared material.
		public Material material
		{
			get
			{
				if (sharedMaterial != null && sharedMaterial.owner != this) sharedMaterial = new Material(sharedMaterial) { name = sharedMaterial.name + " (Instance)", owner = this };
				return sharedMaterial;
			}
		}
	}

	public class MeshRenderer : Renderer { }

	public class Camera : Behaviour
	{
		public float fieldOfView { get; set; } = 60f;
		public int pixelWidth => Screen.width;
		public int pixelHeight => Screen.height;
		public float aspect => (float)pixelWidth / pixelHeight;

		public Vector3 ScreenToViewportPoint(Vector3 p) => new Vector3(p.x / pixelWidth, p.y / pixelHeight, p.z);
		public Vector3 ViewportToScreenPoint(Vector3 v) => new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z);
		public Vector3 ScreenToWorldPoint(Vector3 p) => ViewportToWorldPoint(ScreenToViewportPoint(p));

		// Half height of the view at distance z in front of the camera.
		private float HalfHeight(float z) => (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2f) * z;

		// v.z is the distance in front of the camera (along transform.forward).
		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			float h = HalfHeight(v.z);
			var local = new Vector3((2f * v.x - 1f) * h * aspect, (2f * v.y - 1f) * h, v.z);
			return transform.position + transform.rotation * local;
		}
	}

	public class Canvas : Behaviour
	{
		public Camera worldCamera { get; set; }
	}

	public class CanvasGroup : Behaviour
	{
		public float alpha { get; set; } = 1f;
	}

	public struct AnimatorStateInfo
	{
		public int fullPathHash { get; internal set; }
	}

	// There are no clips here: a played state lasts StateLength seconds (scaled time), then the
	// animator is back in its default (unnamed, hash 0) state, as after Rebind.
	public class Animator : Behaviour
	{
		public const float StateLength = 1f;
		private int m_FullHash;
		private float m_Start;

		public void Play(string stateName)
		{
			m_FullHash = StringToHash(stateName.Contains('.') ? stateName : "Base Layer." + stateName);
			m_Start = Time.time;
		}
		public void Rebind() { m_FullHash = 0; }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo { fullPathHash = Time.time - m_Start < StateLength ? m_FullHash : 0 };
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
		public bool loop { get; set; }

		public void Play() { m_Playing = true; m_Start = Time.unscaledTime; }
		public void Stop() { m_Playing = false; }
		// No sound is made; a clip "plays" for its length. A missing or placeholder clip (length 0) never plays.
		public bool isPlaying => m_Playing && clip != null && clip.length > 0f && isActiveAndEnabled
			&& (loop || Time.unscaledTime - m_Start < clip.length);
	}

	public enum ForceMode { VelocityChange = 2 }

	public static class Physics
	{
		public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);
	}

	// Holds the body's state; nothing integrates it (there is no physics solver).
	public class Rigidbody : Component
	{
		public bool isKinematic { get; set; }
		public bool useGravity { get; set; } = true;
		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }

		// VelocityChange (the one mode the game uses) adds to the velocity directly.
		public void AddForce(float x, float y, float z, ForceMode mode) { if (!isKinematic) velocity += new Vector3(x, y, z); }
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class MeshCollider : Collider
	{
		public bool convex { get; set; }
	}

	// What OnCollisionEnter receives: the other object. (Made by a test or host; there is no physics.)
	public class Collision
	{
		public Collision(GameObject other) { gameObject = other; }
		public GameObject gameObject { get; }
	}

	public class Projector : Behaviour
	{
		public float fieldOfView { get; set; } = 60f;
	}
}
