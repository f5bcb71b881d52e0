/*
 * Cuts this object's mesh by each of a series of world-space planes in turn, and replaces the
 * object with one copy per resulting piece. Sever loads the mesh into a Piece, turns each plane
 * into local space with ToLocal, and passes every current piece to Split; Split's pieces then feed
 * the next plane. Split clips each triangle into a front and a back Piece with Clip, which shares
 * cut vertices through Map and gathers the front side's cut edges. Cap chains those edges into
 * loops and ear-clips them into matching faces on both pieces, with UVs from the TargetUvMapper.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// メッシュを平面で切断し、切断片ごとにオブジェクトを作るクラス
/// </summary>
public class SeveringBlade : MonoBehaviour
{
	// Distances below this count as lying on the plane.
	private const float Epsilon = 1e-5f;

	/// <summary>
	/// 切断片のメッシュデータ
	/// </summary>
	private class Piece
	{
		public List<Vector3> vertices = new List<Vector3>();
		public List<Vector3> normals = new List<Vector3>();
		public List<Vector2> uvs = new List<Vector2>();
		/// <summary>
		/// One index list per source submesh, with three indices per triangle; cap faces all go
		/// into submesh 0.
		/// </summary>
		public List<int>[] triangles;
		// Maps a source vertex, or a source edge (lower index, higher index), to this piece's vertex.
		public Dictionary<long, int> map = new Dictionary<long, int>();

		public Piece(int subMeshCount)
		{
			triangles = new List<int>[subMeshCount];
			for (int i = 0; i < subMeshCount; i++)
			{
				triangles[i] = new List<int>();
			}
		}

		public int AddVertex(Vector3 position, Vector3 normal, Vector2 uv)
		{
			vertices.Add(position);
			normals.Add(normal);
			uvs.Add(uv);
			return vertices.Count - 1;
		}

		// Copies source vertex i, or the point at distance 0 on edge i-j when j >= 0, once.
		public int Map(Piece src, float[] dist, int i, int j)
		{
			if (j >= 0 && j < i)
			{
				var k = i; i = j; j = k;
			}
			// With N source vertices, vertex i gets the key i*N+i and edge i-j (i<j after the
			// swap) gets i*N+j, so keys never collide and two triangles sharing an edge share its
			// crossing vertex.
			long key = (long)i * src.vertices.Count + (j < 0 ? i : j);
			int index;
			if (!map.TryGetValue(key, out index))
			{
				if (j < 0)
				{
					index = AddVertex(src.vertices[i], src.normals[i], src.uvs[i]);
				}
				else
				{
					// t puts the point where the distance reaches 0: dist 2 at i and -1 at j give
					// t = 2/3.
					var t = dist[i] / (dist[i] - dist[j]);
					index = AddVertex(Vector3.Lerp(src.vertices[i], src.vertices[j], t), Vector3.Lerp(src.normals[i], src.normals[j], t).normalized, Vector2.Lerp(src.uvs[i], src.uvs[j], t));
				}
				map.Add(key, index);
			}
			return index;
		}

		/// <summary>
		/// 三角形のうち side 側 (1 で表、-1 で裏) の部分を追加する。edges には平面上の辺を集める
		/// </summary>
		public void Clip(Piece src, List<int> tris, int t, float[] dist, int side, int subMesh, Vector3 planeNormal, List<Edge> edges)
		{
			var polygon = new List<int>();
			var onPlane = new List<bool>();
			for (int k = 0; k < 3; k++)
			{
				// Corners are walked in winding order, so the kept polygon keeps the face's
				// orientation. Signed distances (1, 1, -1) keep corners 0 and 1 plus the crossings
				// on edges 1-2 and 2-0, making a quad, while (1, -1, -1) gives a triangle.
				int i0 = tris[t + k], i1 = tris[t + (k + 1) % 3];
				float d0 = dist[i0] * side, d1 = dist[i1] * side;
				if (d0 >= 0)
				{
					polygon.Add(Map(src, dist, i0, -1));
					onPlane.Add(d0 == 0);
				}
				if (d0 * d1 < 0)
				{
					polygon.Add(Map(src, dist, i0, i1));
					onPlane.Add(true);
				}
			}
			// The triangle lies on the other side, or touches the plane only at an edge or a
			// corner.
			if (polygon.Count < 3)
			{
				return;
			}
			if (!onPlane.Contains(false))
			{
				// A face lying on the plane stays with the piece it closes from below.
				var v = src.vertices;
				var faceNormal = Vector3.Cross(v[tris[t + 1]] - v[tris[t]], v[tris[t + 2]] - v[tris[t]]);
				// A zero-area face gives a dot of 0 and is dropped from both pieces.
				if (Vector3.Dot(faceNormal, planeNormal) * side >= 0)
				{
					return;
				}
			}
			else
			{
				for (int k = 0; k < polygon.Count; k++)
				{
					int next = (k + 1) % polygon.Count;
					// Two consecutive on-plane corners form a stretch of the cut outline, ordered
					// as the front face winds; the back side passes null for edges.
					if (edges != null && onPlane[k] && onPlane[next])
					{
						edges.Add(new Edge(new Point(vertices[polygon[k]]), new Point(vertices[polygon[next]])));
					}
				}
			}
			// The clipped polygon is convex, so a fan from corner 0 gives 1 triangle for 3 corners
			// and 2 for 4.
			for (int k = 1; k + 1 < polygon.Count; k++)
			{
				triangles[subMesh].AddRange(new[] { polygon[0], polygon[k], polygon[k + 1] });
			}
		}

		public bool IsEmpty()
		{
			foreach (var list in triangles)
			{
				if (list.Count > 0)
				{
					return false;
				}
			}
			return true;
		}
	}

	/// <summary>
	/// 平面 (ワールド座標) で順に切断し、切断片ごとに複製を作って元のオブジェクトを破棄する
	/// </summary>
	/// <param name="planes">切断する平面</param>
	public void Sever(Plane[] planes)
	{
		var mesh = GetComponent<MeshFilter>().mesh;
		var mapper = GetComponent<TargetUvMapper>();
		var whole = new Piece(mesh.subMeshCount);
		whole.vertices.AddRange(mesh.vertices);
		whole.normals.AddRange(mesh.normals);
		whole.uvs.AddRange(mesh.uv);
		for (int i = whole.normals.Count; i < whole.vertices.Count; i++)
		{
			whole.normals.Add(Vector3.zero);
		}
		for (int i = whole.uvs.Count; i < whole.vertices.Count; i++)
		{
			whole.uvs.Add(Vector2.zero);
		}
		for (int i = 0; i < mesh.subMeshCount; i++)
		{
			whole.triangles[i].AddRange(mesh.GetTriangles(i));
		}

		var pieces = new List<Piece> { whole };
		foreach (var plane in planes)
		{
			var localPlane = ToLocal(plane);
			var nextPieces = new List<Piece>();
			foreach (var piece in pieces)
			{
				// A piece lying wholly on one side comes back as one piece, so the count grows
				// only where a plane cuts.
				Split(piece, localPlane, mapper, nextPieces);
			}
			pieces = nextPieces;
		}

		foreach (var piece in pieces)
		{
			var pieceMesh = new Mesh();
			pieceMesh.name = mesh.name;
			pieceMesh.vertices = piece.vertices.ToArray();
			pieceMesh.normals = piece.normals.ToArray();
			pieceMesh.uv = piece.uvs.ToArray();
			pieceMesh.subMeshCount = piece.triangles.Length;
			for (int i = 0; i < piece.triangles.Length; i++)
			{
				pieceMesh.SetTriangles(piece.triangles[i].ToArray(), i);
			}
			pieceMesh.RecalculateBounds();
			var clone = Instantiate(gameObject);
			clone.GetComponent<MeshFilter>().mesh = pieceMesh;
		}
		Destroy(gameObject);
	}

	/// <summary>
	/// ワールド座標の平面をこのオブジェクトのローカル座標に直す
	/// </summary>
	private Plane ToLocal(Plane plane)
	{
		var point = -plane.normal * plane.distance;
		// Crossing with right degenerates near the x axis, so up is used once |x| reaches 0.9.
		var tangent = Vector3.Cross(plane.normal, Mathf.Abs(plane.normal.x) < 0.9f ? Vector3.right : Vector3.up);
		var bitangent = Vector3.Cross(plane.normal, tangent);
		// Moving three points instead of the normal keeps the plane right under non-uniform scale.
		// tangent × bitangent points along normal, which is the order Plane(a, b, c) takes its
		// normal from.
		return new Plane(transform.InverseTransformPoint(point), transform.InverseTransformPoint(point + tangent), transform.InverseTransformPoint(point + bitangent));
	}

	/// <summary>
	/// 切断片を平面の表と裏に分け、切断面を閉じて result に加える
	/// </summary>
	private static void Split(Piece src, Plane plane, TargetUvMapper mapper, List<Piece> result)
	{
		var dist = new float[src.vertices.Count];
		for (int i = 0; i < dist.Length; i++)
		{
			dist[i] = plane.GetDistanceToPoint(src.vertices[i]);
			// Exact zeros let Clip see corners on the plane, and they keep crossings from landing
			// within Epsilon of an existing vertex.
			if (Mathf.Abs(dist[i]) < Epsilon)
			{
				dist[i] = 0;
			}
		}
		var front = new Piece(src.triangles.Length);
		var back = new Piece(src.triangles.Length);
		var edges = new List<Edge>();
		for (int s = 0; s < src.triangles.Length; s++)
		{
			var tris = src.triangles[s];
			for (int t = 0; t < tris.Count; t += 3)
			{
				front.Clip(src, tris, t, dist, 1, s, plane.normal, edges);
				back.Clip(src, tris, t, dist, -1, s, plane.normal, null);
			}
		}
		if (!front.IsEmpty() && !back.IsEmpty())
		{
			Cap(edges, -plane.normal, front, back, mapper);
		}
		foreach (var piece in new[] { front, back })
		{
			if (!piece.IsEmpty())
			{
				piece.map = null;
				result.Add(piece);
			}
		}
	}

	/// <summary>
	/// 平面上の辺をつないだ輪郭を耳切り法で三角形に分け、表側 (法線 normal) と裏側 (逆向き) の切断面にする
	/// </summary>
	private static void Cap(List<Edge> edges, Vector3 normal, Piece front, Piece back, TargetUvMapper mapper)
	{
		const float Near = Epsilon * Epsilon;
		while (edges.Count > 0)
		{
			// Front faces run along the hole's edge, so each edge's point1 is the next edge's point0.
			var loop = new List<Point> { edges[0].point0 };
			var end = edges[0].point1;
			edges.RemoveAt(0);
			while ((end.position - loop[0].position).sqrMagnitude > Near)
			{
				var next = edges.FindIndex(e => (e.point0.position - end.position).sqrMagnitude <= Near);
				if (next < 0)
				{
					break;
				}
				loop.Add(end);
				end = edges[next].point1;
				edges.RemoveAt(next);
			}
			// A chain that cannot be continued, or one with fewer than three points, makes no cap;
			// its edges are already removed.
			if (loop.Count < 3 || (end.position - loop[0].position).sqrMagnitude > Near)
			{
				continue;
			}

			// Turn the loop counter-clockwise about normal.
			var area = Vector3.zero;
			for (int i = 0; i < loop.Count; i++)
			{
				// For (0,0,0), (1,0,0), (1,1,0), (0,1,0) the sum is (0,0,2), twice the area along
				// +z, so with normal +z the loop stays as it is.
				area += Vector3.Cross(loop[i].position, loop[(i + 1) % loop.Count].position);
			}
			if (Vector3.Dot(area, normal) < 0)
			{
				loop.Reverse();
			}

			int frontBase = front.vertices.Count, backBase = back.vertices.Count;
			foreach (var point in loop)
			{
				var uv = mapper.GetUv(point.position, normal);
				front.AddVertex(point.position, normal, uv);
				back.AddVertex(point.position, -normal, uv);
			}

			// 耳切り法
			var rest = new List<int>();
			for (int i = 0; i < loop.Count; i++)
			{
				rest.Add(i);
			}
			while (rest.Count >= 3)
			{
				int ear = -1, straightAt = -1;
				for (int i = 0; i < rest.Count && ear < 0; i++)
				{
					int a = rest[(i + rest.Count - 1) % rest.Count], b = rest[i], c = rest[(i + 1) % rest.Count];
					var pa = loop[a].position;
					var pb = loop[b].position;
					var pc = loop[c].position;
					// turn is positive at a convex corner. For (0,0,0), (1,0,0), (2,0,0) it is 0
					// against a straight limit of 1e-4, so b counts as straight.
					var turn = Vector3.Dot(Vector3.Cross(pb - pa, pc - pb), normal);
					var straight = (pb - pa).magnitude * (pc - pb).magnitude * 1e-4f;
					if (turn <= straight)
					{
						if (turn >= -straight && straightAt < 0)
						{
							straightAt = i;
						}
						continue;
					}
					// An ear holds no other vertex of the loop.
					ear = i;
					foreach (var other in rest)
					{
						if (other != a && other != b && other != c && Tools.IsPointInsideTriangle(ref loop[other].position, ref pa, ref pb, ref pc, ref normal))
						{
							ear = -1;
							break;
						}
					}
					if (ear >= 0)
					{
						front.triangles[0].AddRange(new[] { frontBase + a, frontBase + b, frontBase + c });
						// Putting c before b makes the back copy face -normal.
						back.triangles[0].AddRange(new[] { backBase + a, backBase + c, backBase + b });
					}
				}
				// Straight vertices stay as long as some ear is left, so the neighbouring faces share them.
				if (ear < 0 && straightAt < 0)
				{
					// With neither an ear nor a straight corner left, the rest of the loop stays
					// uncapped.
					break;
				}
				rest.RemoveAt(ear >= 0 ? ear : straightAt);
			}
		}
	}
}
