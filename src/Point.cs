/*
 * Holds one Vector3 position in a reference-type object.
 */
using UnityEngine;

// 点クラス
public class Point
{
	public Vector3 position;

	public Point(Vector3 position)
	{
		this.position = position;
	}
}
