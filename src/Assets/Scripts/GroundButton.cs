/*
 * Floor plate that fires its triggerables each time a collider with a PlayerCharacter enters it,
 * and shows pressedSprite until such a collider exits.
 */
using UnityEngine;

public class GroundButton : Trigger {

	public Sprite sprite;
	public Sprite pressedSprite;

	// Update is called once per frame
	void Update () {
		base.Update();
	}

	void OnTriggerEnter2D(Collider2D col) {
		if (col.GetComponent<PlayerCharacter> ()) {
			ButtonPress();
			this.GetComponent<SpriteRenderer>().sprite = pressedSprite;
		}
	}

	void OnTriggerExit2D(Collider2D col) {
		if (col.GetComponent<PlayerCharacter>()) {
			this.GetComponent<SpriteRenderer>().sprite = sprite;
		}
	}

	void ButtonPress() {
		TriggerTriggerables();
	}
}
