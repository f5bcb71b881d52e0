/*
 * Cuts a unit cube model placed away from the origin with three axis planes through its centre.
 * After one engine frame, it expects eight clone pieces, each with half-size bounds and a closed
 * surface, whose bounds together span the whole cube.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CutterTests : EngineTest
{
	[Fact]
	public void CubeCutByThreeMiddlePlanesGivesEightClosedPieces()
	{
		var cube = Object.Instantiate(Resources.Load("Model/Skull/Skull")) as GameObject;
		cube.transform.position = new Vector3(2, 1, -3);
		cube.AddComponent<TargetUvMapper>();
		var blade = cube.AddComponent<SeveringBlade>();
		Vector3 c = cube.transform.position;
		blade.Sever(new[] { new Plane(Vector3.right, c), new Plane(Vector3.up, c), new Plane(Vector3.forward, c) });
		EngineHost.Frame();

		var pieces = Object.FindObjectsOfType<SeveringBlade>().Where(b => b.name.IndexOf("(Clone)") >= 1).ToList();
		Assert.Equal(8, pieces.Count);
		Bounds all = new Bounds(pieces[0].GetComponent<MeshFilter>().sharedMesh.bounds.center, Vector3.zero);
		foreach (var piece in pieces)
		{
			Mesh mesh = piece.GetComponent<MeshFilter>().sharedMesh;
			Assert.Equal(new Vector3(0.5f, 0.5f, 0.5f), mesh.bounds.size);
			all.Encapsulate(mesh.bounds);
			// Closed: every edge is shared by two triangles running opposite ways.
			Vector3[] v = mesh.vertices;
			int[] t = mesh.triangles;
			// Each triangle corner yields the edge to the next corner of the same triangle, and
			// the third corner wraps to the first (i = 5 pairs with t[3]). Edges are matched by
			// position with Vector3's approximate ==, so split vertices at one point still match.
			var edges = Enumerable.Range(0, t.Length).Select(i => (a: v[t[i]], b: v[t[i % 3 == 2 ? i - 2 : i + 1]])).ToList();
			Assert.All(edges, e => Assert.Contains(edges, o => o.a == e.b && o.b == e.a));
		}
		Assert.Equal(Vector3.one, all.size);
	}
}
