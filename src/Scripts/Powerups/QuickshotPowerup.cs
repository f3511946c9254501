/*
 * Makes shots faster by multiplying ShootAbility.shootSpeed by speedMultiplier while active, and
 * dividing it back afterwards.
 */
using UnityEngine;

public class QuickshotPowerup : Powerup {
    // this references the shooting script
    private ShootAbility shootAbility;

    [SerializeField] private float speedMultiplier = 1.5f;

    protected override void ApplyEffect() {
        shootAbility = player.getCharacter().GetComponent<ShootAbility>();
        // For example, a shootSpeed of 10 with the default of 1.5 becomes 15.
        shootAbility.shootSpeed = shootAbility.shootSpeed * speedMultiplier;
    }

    protected override void UnapplyEffect() {
        if( shootAbility != null ) {
            shootAbility.shootSpeed = shootAbility.shootSpeed / speedMultiplier;
        }
    }

	void Start () {
        type = PowerupType.QUICKSHOT;
	}
}
