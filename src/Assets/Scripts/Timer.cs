/*
 * Trigger that fires its triggerables whenever a countdown of cooldown seconds runs out,
 * restarting the countdown when loopTrigger is set and otherwise stopping.
 */
using UnityEngine;

public class Timer : Trigger
{
	public bool loopTrigger = true;
	public float cooldown = 3;
	/// <summary>
	/// A value of -1 means stopped. Start only replaces -1, so a SetCurrentCooldown call made
	/// before Start keeps its value, and passing -1 halts the timer.
	/// </summary>
	private float currentCoolDown = -1;

	// Use this for initialization
	void Start ()
	{
		base.Start();
		if (currentCoolDown == -1) {
			currentCoolDown = cooldown;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		base.Update();
		if (currentCoolDown == -1) {
			return;
		}
		currentCoolDown -= Time.deltaTime;
		if (currentCoolDown <= 0) {
			if(loopTrigger) {
				currentCoolDown = cooldown;
			} else {
				currentCoolDown = -1;
			}
			TriggerTriggerables();
		}
	}

	public void SetCurrentCooldown(float overrideCooldown)
	{
		currentCoolDown = overrideCooldown;
	}
}
