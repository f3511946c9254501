/*
 * Speeds up firing by dividing the ShootAbility cooldown by firerateMultiplier while the powerup
 * is active, and multiplying it back when it ends.
 */
using UnityEngine;

public class FireratePowerup : Powerup {
    // this references the shooting script
    private ShootAbility shootAbility;

    [SerializeField] private float firerateMultiplier = 2f;

    protected override void ApplyEffect() {
        shootAbility = player.getCharacter().GetComponent<ShootAbility>();
        // For example, a cooldown of 0.5 with the default multiplier of 2 becomes 0.25.
        shootAbility.cooldown = shootAbility.cooldown / firerateMultiplier;
    }

    protected override void UnapplyEffect() {
        if( shootAbility != null ) {
            shootAbility.cooldown = shootAbility.cooldown * firerateMultiplier;
        }
    }

	void Start () {
        type = PowerupType.FIRERATE;
	}
}
