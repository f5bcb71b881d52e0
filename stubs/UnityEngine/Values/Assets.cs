// Stand-in for the Unity engine: asset classes (Sprite, Texture, Texture2D, AudioClip, Material, Mesh)
// and Placeholder, the blank asset made for art the project does not hold.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Sprite : Object { }

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D() { }
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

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
		public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
		public void SetTexture(string propertyName, Texture value) => m_Textures[propertyName] = value;
		public Texture GetTexture(string propertyName) => m_Textures.TryGetValue(propertyName, out Texture t) ? t : null;
		[NonSerialized] internal Renderer owner; // the renderer this instance was made for (Renderer.material)
	}

	public class Mesh : Object
	{
		private Vector3[] m_Vertices = new Vector3[0];
		private Vector3[] m_Normals = new Vector3[0];
		private Vector2[][] m_UVs = new Vector2[4][];
		private List<int[]> m_SubMeshes = new List<int[]> { new int[0] };
		[NonSerialized] internal MeshFilter owner; // the filter this instance was made for (MeshFilter.mesh)

		public Mesh() { }

		internal Mesh Clone() => new Mesh
		{
			name = name + " Instance", bounds = bounds, m_Vertices = m_Vertices, m_Normals = m_Normals,
			m_UVs = (Vector2[][])m_UVs.Clone(), m_SubMeshes = new List<int[]>(m_SubMeshes),
		};

		public int vertexCount => m_Vertices.Length;
		public Bounds bounds { get; set; }
		public Vector3[] vertices { get => (Vector3[])m_Vertices.Clone(); set => m_Vertices = (Vector3[])(value ?? new Vector3[0]).Clone(); }
		public Vector3[] normals { get => (Vector3[])m_Normals.Clone(); set => m_Normals = (Vector3[])(value ?? new Vector3[0]).Clone(); }
		public Vector2[] uv { get => GetUV(0); set => m_UVs[0] = (Vector2[])value?.Clone(); }
		public Vector2[] uv2 { get => GetUV(1); set => m_UVs[1] = (Vector2[])value?.Clone(); }
		private Vector2[] GetUV(int channel) => m_UVs[channel] == null ? new Vector2[0] : (Vector2[])m_UVs[channel].Clone();

		public int[] triangles
		{
			get => m_SubMeshes.SelectMany(t => t).ToArray();
			set { m_SubMeshes = new List<int[]> { CheckIndices(value) }; RecalculateBounds(); }
		}

		public int subMeshCount
		{
			get => m_SubMeshes.Count;
			set
			{
				while (m_SubMeshes.Count > value) m_SubMeshes.RemoveAt(m_SubMeshes.Count - 1);
				while (m_SubMeshes.Count < value) m_SubMeshes.Add(new int[0]);
			}
		}

		public int[] GetTriangles(int submesh) => (int[])SubMesh(submesh).Clone();
		public int[] GetIndices(int submesh) => GetTriangles(submesh);
		public void SetTriangles(int[] triangles, int submesh)
		{
			SubMesh(submesh);
			m_SubMeshes[submesh] = CheckIndices(triangles);
			RecalculateBounds();
		}
		public void SetTriangles(List<int> triangles, int submesh) => SetTriangles(triangles.ToArray(), submesh);

		public void SetVertices(List<Vector3> inVertices) => vertices = inVertices.ToArray();
		public void SetNormals(List<Vector3> inNormals) => normals = inNormals.ToArray();
		public void SetUVs(int channel, List<Vector2> uvs) => m_UVs[channel] = uvs.ToArray();
		public void GetVertices(List<Vector3> list) { list.Clear(); list.AddRange(m_Vertices); }
		public void GetNormals(List<Vector3> list) { list.Clear(); list.AddRange(m_Normals); }
		public void GetUVs(int channel, List<Vector2> list) { list.Clear(); if (m_UVs[channel] != null) list.AddRange(m_UVs[channel]); }

		public void Clear()
		{
			m_Vertices = new Vector3[0];
			m_Normals = new Vector3[0];
			m_UVs = new Vector2[4][];
			for (int i = 0; i < m_SubMeshes.Count; i++) m_SubMeshes[i] = new int[0];
			bounds = default(Bounds);
		}

		public void RecalculateBounds()
		{
			if (m_Vertices.Length == 0) { bounds = default(Bounds); return; }
			var b = new Bounds(m_Vertices[0], Vector3.zero);
			foreach (Vector3 v in m_Vertices) b.Encapsulate(v);
			bounds = b;
		}

		// Each vertex gets the normalized sum of the (area-weighted) normals of the triangles using it.
		public void RecalculateNormals()
		{
			var n = new Vector3[m_Vertices.Length];
			foreach (int[] tris in m_SubMeshes)
			{
				for (int i = 0; i + 2 < tris.Length; i += 3)
				{
					Vector3 a = m_Vertices[tris[i]], b = m_Vertices[tris[i + 1]], c = m_Vertices[tris[i + 2]];
					Vector3 f = Vector3.Cross(b - a, c - a);
					n[tris[i]] += f; n[tris[i + 1]] += f; n[tris[i + 2]] += f;
				}
			}
			for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
			m_Normals = n;
		}

		private int[] SubMesh(int submesh)
		{
			if (submesh < 0 || submesh >= m_SubMeshes.Count) throw new IndexOutOfRangeException("Failed getting triangles. Submesh index is out of bounds.");
			return m_SubMeshes[submesh];
		}

		private int[] CheckIndices(int[] tris)
		{
			tris = (int[])(tris ?? new int[0]).Clone();
			if (tris.Length % 3 != 0 || tris.Any(i => i < 0 || i >= m_Vertices.Length))
				throw new ArgumentException("Mesh.triangles: indices must come in threes and be less than the vertex count.");
			return tris;
		}
	}

	internal static class Placeholder
	{
		// A blank asset named `name` for art the project does not hold. A model (GameObject, or an untyped
		// load) is a plain object with a MeshFilter holding a unit cube and a MeshRenderer; it has no behaviours.
		internal static Object Create(Type type, string name)
		{
			if (type == null || type == typeof(Object) || type == typeof(GameObject))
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
			var mesh = new Mesh { name = name };
			mesh.SetVertices(verts);
			mesh.SetNormals(normals);
			mesh.SetUVs(0, uvs);
			mesh.SetTriangles(tris, 0);
			return mesh;
		}
	}
}
