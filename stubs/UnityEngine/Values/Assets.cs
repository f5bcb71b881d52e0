// Stand-in for the Unity engine: asset classes (Sprite, Texture, AudioClip, Material, Mesh)
// and Placeholder, the blank asset made for art the project does not hold.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Sprite : Object { }

	public class Texture : Object { }

	public class AudioClip : Object
	{
		// Seconds of sound; a placeholder clip holds none.
		public float length { get; internal set; }
	}

	public class Material : Object
	{
		private Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();

		public Material() { }
		public Material(Material source)
		{
			name = source.name;
			color = source.color;
			m_Textures = new Dictionary<string, Texture>(source.m_Textures);
		}

		public Color color { get; set; } = Color.white;
		public void SetTexture(string propertyName, Texture value) => m_Textures[propertyName] = value;
		[NonSerialized] internal Renderer owner; // the renderer this instance was made for (Renderer.material)
	}

	public class Mesh : Object
	{
		private Vector3[] m_Vertices = new Vector3[0];
		private Vector3[] m_Normals = new Vector3[0];
		private Vector2[] m_UV = new Vector2[0];
		private List<int[]> m_SubMeshes = new List<int[]> { new int[0] };
		[NonSerialized] internal MeshFilter owner; // the filter this instance was made for (MeshFilter.mesh)

		internal Mesh Clone() => new Mesh
		{
			name = name + " Instance", bounds = bounds, m_Vertices = m_Vertices, m_Normals = m_Normals,
			m_UV = m_UV, m_SubMeshes = new List<int[]>(m_SubMeshes),
		};

		public Bounds bounds { get; private set; }
		public Vector3[] vertices { get => (Vector3[])m_Vertices.Clone(); set => m_Vertices = (Vector3[])value.Clone(); }
		public Vector3[] normals { get => (Vector3[])m_Normals.Clone(); set => m_Normals = (Vector3[])value.Clone(); }
		public Vector2[] uv { get => (Vector2[])m_UV.Clone(); set => m_UV = (Vector2[])value.Clone(); }
		public int[] triangles => m_SubMeshes.SelectMany(t => t).ToArray();

		public int subMeshCount
		{
			get => m_SubMeshes.Count;
			set
			{
				while (m_SubMeshes.Count > value) m_SubMeshes.RemoveAt(m_SubMeshes.Count - 1);
				while (m_SubMeshes.Count < value) m_SubMeshes.Add(new int[0]);
			}
		}

		public int[] GetTriangles(int submesh) => (int[])m_SubMeshes[submesh].Clone();
		public void SetTriangles(int[] triangles, int submesh)
		{
			m_SubMeshes[submesh] = (int[])triangles.Clone();
			RecalculateBounds();
		}

		public void RecalculateBounds()
		{
			if (m_Vertices.Length == 0) { bounds = default(Bounds); return; }
			var b = new Bounds(m_Vertices[0], Vector3.zero);
			foreach (Vector3 v in m_Vertices) b.Encapsulate(v);
			bounds = b;
		}
	}

	internal static class Placeholder
	{
		// A blank asset named `name` for art the project does not hold. A model (GameObject, or an untyped
		// load) is a plain object with a MeshFilter holding a unit cube and a MeshRenderer; it has no behaviours.
		internal static Object Create(Type type, string name)
		{
			if (type == typeof(Object) || type == typeof(GameObject))
			{
				var go = new GameObject(name);
				go.AddComponent<MeshFilter>().sharedMesh = Cube(name);
				go.AddComponent<MeshRenderer>().sharedMaterial = new Material { name = name };
				Engine.MarkAsset(go); // a prefab-like asset: kept across scene loads, not a live scene object
				return go;
			}
			if (type == typeof(Mesh)) return Cube(name);
			if (typeof(Component).IsAssignableFrom(type))
			{
				var go = new GameObject(name);
				Engine.MarkAsset(go);
				return go.AddComponent(type);
			}
			var asset = (Object)Activator.CreateInstance(type, true);
			asset.name = name;
			return asset;
		}

		// Unit cube centred on the origin: 4 vertices per face (24), 2 triangles per face (12), outward normals.
		internal static Mesh Cube(string name)
		{
			var verts = new List<Vector3>();
			var normals = new List<Vector3>();
			var uvs = new List<Vector2>();
			var tris = new List<int>();
			Vector3[] faces = { Vector3.right, Vector3.left, Vector3.up, Vector3.down, Vector3.forward, Vector3.back };
			foreach (Vector3 n in faces)
			{
				Vector3 u = Mathf.Abs(n.y) > 0.5f ? Vector3.right : Vector3.up;
				Vector3 v = Vector3.Cross(n, u); // Cross(u, v) == n
				int i = verts.Count;
				verts.Add((n - u - v) * 0.5f); verts.Add((n - u + v) * 0.5f); verts.Add((n + u + v) * 0.5f); verts.Add((n + u - v) * 0.5f);
				uvs.Add(new Vector2(0f, 0f)); uvs.Add(new Vector2(0f, 1f)); uvs.Add(new Vector2(1f, 1f)); uvs.Add(new Vector2(1f, 0f));
				for (int k = 0; k < 4; k++) normals.Add(n);
				tris.AddRange(new[] { i, i + 2, i + 1, i, i + 3, i + 2 });
			}
			var mesh = new Mesh { name = name, vertices = verts.ToArray(), normals = normals.ToArray(), uv = uvs.ToArray() };
			mesh.SetTriangles(tris.ToArray(), 0);
			return mesh;
		}
	}
}
