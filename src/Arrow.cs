using UnityEngine;

public class Arrow : MonoBehaviour {

	public float speed = 20f;

	/// <summary>
	/// Leaves the bow's arrowPlace and flies forward.
	/// </summary>
	public void Shoot () {
		transform.parent = null;
		GetComponent<Rigidbody> ().velocity = transform.forward * speed;
	}
}
