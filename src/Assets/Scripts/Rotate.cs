using UnityEngine;

public class Rotate : MonoBehaviour {

	public float rotationSpeed = 1;

	// Update is called once per frame
	void Update () {
		// The factor of 60 makes rotationSpeed degrees per frame at 60 fps, so 1 gives 60 degrees
		// per second.
		transform.Rotate (new Vector3 (0, 0, rotationSpeed * Time.deltaTime * 60));
	}
}
