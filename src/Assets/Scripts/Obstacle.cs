/*
 * Toggleable block: each trigger flips obstacleEnabled, and Update mirrors that flag onto the
 * object's SpriteRenderer and BoxCollider2D every frame, so the change shows on the next frame.
 */
using UnityEngine;

public class Obstacle : ITriggerable {
	private SpriteRenderer ObstacleRenderer;
	private BoxCollider2D ObstacleCollider;
	public bool obstacleEnabled = true;

	public override bool OnTrigger(Trigger triggeringObject) {
		obstacleEnabled = !obstacleEnabled;
		return true;
	}

	// Use this for initialization
	void Start () {
		// Both components must sit on this object itself.
		ObstacleRenderer = GetComponent<SpriteRenderer> ();
		ObstacleCollider = GetComponent<BoxCollider2D> ();
	}

	// Update is called once per frame
	void Update () {
		if (obstacleEnabled) {
			ObstacleCollider.enabled = true;
			ObstacleRenderer.enabled = true;		
		} else {
			ObstacleCollider.enabled = false;
			ObstacleRenderer.enabled = false;
		}
	}
}
