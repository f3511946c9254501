/*
 * Trap toggled by triggers: each OnTrigger call swaps between spikesOut with the collider enabled
 * and spikesIn with the collider disabled.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
[RequireComponent(typeof(Collider2D))]
public class Spikes : ITriggerable {

	bool spikesEnabled = false;
	public float enabledTime = 2f;
	public Sprite spikesIn;
	public Sprite spikesOut;

	float enabledTimer = 0;

	SpriteRenderer renderer;
	Collider2D collider;

	public Spikes() {
	}

	// Use this for initialization
	void Awake () {
		renderer = GetComponent<SpriteRenderer> ();
		collider = GetComponent<Collider2D> ();
	}

	void Start() {
	}

	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// The first call extends the spikes, since spikesEnabled starts false; until then the sprite
	/// and collider keep whatever the scene set.
	/// </summary>
	public override bool OnTrigger(Trigger triggeringObject) {
		if (!spikesEnabled) {
			renderer.sprite = spikesOut;
			collider.enabled = true;
		} else {
			renderer.sprite = spikesIn;
			collider.enabled = false;
		}
		spikesEnabled = !spikesEnabled;
		return true;
	}
}
