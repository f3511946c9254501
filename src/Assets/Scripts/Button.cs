using UnityEngine;

public class Button : Trigger {

	private Transform movingPart;
	public bool pressed = false;

	// Use this for initialization
	void Start () {
		movingPart = this.gameObject.transform.GetChild (0);

	}
	
	void Update ()
	{
		base.Update();
		// for testing
		if(movingPart.transform.localPosition.x < 2.2) {
			// Fires once per press: the latch stays set until the part moves back out past 2.2.
			if(!pressed) {
				pressed = true;
				ButtonPress();
			}

		} else {
			pressed = false;
		}

	}
	
	/// <summary>
	/// its a cube, it cannot do move anything
	/// </summary>
	private void ButtonPress ()
	{
		TriggerTriggerables ();
	}
}
