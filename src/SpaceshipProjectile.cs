/*
 * Moves a projectile up world Y at constant speed through its Rigidbody each physics step and
 * destroys it on its first collision.
 */
using UnityEngine;

public class SpaceshipProjectile : MonoBehaviour {
	Rigidbody body;

	public float speed = 15f;

	// Use this for initialization
	void Start () {
		body = GetComponent<Rigidbody> ();
	}

	void FixedUpdate() {
		Vector3 pos = transform.position;
		pos.y += speed * Time.fixedDeltaTime;
		body.MovePosition (pos);
	}

	void OnCollisionEnter(Collision collision) {
        Debug.Log("Collision: " + this.name + " with " + collision.transform.name);
        GameObject.Destroy(gameObject);
	}
}
