/*
 * On any collision, turns off the other object's collider and makes its rigidbody kinematic, so
 * physics stops moving it.
 */
using UnityEngine;

public class GroundParts : MonoBehaviour
{
	private void OnCollisionEnter(Collision collision)
	{
		Collider col = collision.gameObject.GetComponent<Collider>();
		if (col != null)
		{
			col.enabled = false;
		}
		Rigidbody rigid = collision.gameObject.GetComponent<Rigidbody>();
		if (rigid != null)
		{
			rigid.isKinematic = true;
		}
	}
}
