/*
 * Tests whether a point lies inside a triangle in 3D. The three-vertex overload derives the normal
 * from the winding and delegates to the five-argument overload, which does the side checks.
 */
using UnityEngine;

/// <summary>
/// 関数群クラス
/// </summary>
public static class Tools
{
	/// <summary>
	/// 点が三角形の内部にあるかどうかを取得する
	/// </summary>
	/// <param name="point">判定する点</param>
	/// <param name="triangle0">点0</param>
	/// <param name="triangle1">点1</param>
	/// <param name="triangle2">点2</param>
	/// <returns>trueであれば点は三角形内部にある</returns>
	public static bool IsPointInsideTriangle(ref Vector3 point, ref Vector3 triangle0, ref Vector3 triangle1, ref Vector3 triangle2)
	{
		// The normal follows the vertex order (edge 0→1 crossed with edge 0→2), so swapping two
		// vertices flips it.
		var triangleNormal = Vector3.Cross(triangle1 - triangle0, triangle2 - triangle0);
		return IsPointInsideTriangle(ref point, ref triangle0, ref triangle1, ref triangle2, ref triangleNormal);
	}

	/// <summary>
	/// 点が三角形の内部にあるかどうかを取得する
	/// </summary>
	/// <param name="point">判定する点</param>
	/// <param name="triangle0">点0</param>
	/// <param name="triangle1">点1</param>
	/// <param name="triangle2">点2</param>
	/// <param name="triangleNormal">triangle0,1,2 で構成される面の法線</param>
	/// <returns>trueであれば点は三角形内部にある</returns>
	public static bool IsPointInsideTriangle(ref Vector3 point, ref Vector3 triangle0, ref Vector3 triangle1, ref Vector3 triangle2, ref Vector3 triangleNormal)
	{
		// 引数の値を確認
		var edge0 = triangle1 - triangle0;
		var edge1 = triangle2 - triangle0;
		var checkTriangle = Vector3.Cross(edge0, edge1);
		// A zero cross product means the three points are collinear or coincide. Such a degenerate
		// triangle never contains a point.
		if (checkTriangle == Vector3.zero)
		{
			return false;
		}
		var vec0 = triangle0 - point;
		var vec1 = triangle1 - point;
		var vec2 = triangle2 - point;

		// Each value is the sign of the point relative to one edge along the normal. Moving the
		// point along the normal leaves all three unchanged, so the projection onto the plane is
		// what gets tested. Example: triangle (0,0,0),(1,0,0),(0,1,0) with normal (0,0,1) and
		// point (0.25,0.25,0) gives side0 = 0.25.
		var side0 = Vector3.Dot(Vector3.Cross(vec0, vec1), triangleNormal);
		var side1 = Vector3.Dot(Vector3.Cross(vec1, vec2), triangleNormal);
		var side2 = Vector3.Dot(Vector3.Cross(vec2, vec0), triangleNormal);

		// Zero values pass, so points exactly on an edge or vertex count as inside. A normal
		// opposite to the winding makes inner points negative.
		if (side0 < 0 || side1 < 0 || side2 < 0)
		{
			return false;
		}
		return true;
	}
}
