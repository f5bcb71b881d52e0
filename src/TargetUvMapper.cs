/*
 * Maps a point on a cut face to UV by scaling its local coordinates so the mesh bounds, read once
 * at Awake, span 0 to 1, then dropping the axis nearest the normal.
 */
using UnityEngine;

/// <summary>
/// 切断面のUVを決めるクラス
/// </summary>
public class TargetUvMapper : MonoBehaviour
{
	private Bounds _bounds;

	void Awake()
	{
		_bounds = GetComponent<MeshFilter>().sharedMesh.bounds;
	}

	/// <summary>
	/// 切断面上の点のUVを取得する
	/// </summary>
	/// <param name="position">ローカル座標の点</param>
	/// <param name="normal">切断面の法線</param>
	/// <returns>モデルの範囲を0～1とした、法線に最も近い軸に沿った投影</returns>
	public Vector2 GetUv(Vector3 position, Vector3 normal)
	{
		var p = position - _bounds.min;
		var s = _bounds.size;
		// A zero-size axis maps to 0 instead of dividing by zero.
		var u = new Vector2(s.x > 0 ? p.x / s.x : 0, s.y > 0 ? p.y / s.y : 0);
		var w = s.z > 0 ? p.z / s.z : 0;
		var n = new Vector3(Mathf.Abs(normal.x), Mathf.Abs(normal.y), Mathf.Abs(normal.z));
		if (n.x >= n.y && n.x >= n.z)
		{
			return new Vector2(w, u.y);
		}
		if (n.y >= n.z)
		{
			return new Vector2(u.x, w);
		}
		return u;
	}
}
