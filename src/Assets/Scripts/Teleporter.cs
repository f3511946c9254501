using UnityEngine;
using System.Collections.Generic;

public class Teleporter : ITriggerable {

	//Only works if combined with a trigger class
	public Teleporter target;

	public Teleporter () : base() {
	}
	public List<GameObject> containingObjects = new List<GameObject>();
	/**
	 * Checks if a player or Cat walked on the field, and saves them,
	 * to transport them in the teleport Method.
	 */
	void OnTriggerEnter2D(Collider2D col) {
		// Every entering collider is tracked, not only players. An object with several colliders
		// is added once per collider.
		containingObjects.Add (col.gameObject);
	}

	void OnTriggerExit2D(Collider2D col) {
		containingObjects.Remove (col.gameObject);
	}

	/**
	 * Trasports all objects that are on the field to a selected one. Since all Teleport
	 * scripts of the objects are always at the same position in the hierarchy, we use
	 * this function for transportation.
	 */
	public override bool OnTrigger(Trigger triggeringObject){
		if (target != null) {

			// Each tracked object moves by the offset between the pads, keeping its place relative
			// to the pad. Z is unchanged. Without a target, nothing moves and the result is false.
			Vector2 dif = target.transform.position - base.transform.position;

			foreach(GameObject o in containingObjects){
				o.transform.position += new Vector3(dif.x, dif.y);
			}

			return true;
		}
		return false;
	}
}
