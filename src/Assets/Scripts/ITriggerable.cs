/*
 * Base class for components that a Trigger can fire; Trigger passes the call to the subclass's
 * OnTrigger and returns its result.
 */
using UnityEngine;

public abstract class ITriggerable : MonoBehaviour {

	public bool Trigger(Trigger triggeringObject) {
		return OnTrigger(triggeringObject);
	}

	public abstract bool OnTrigger(Trigger triggeringObject);
}
