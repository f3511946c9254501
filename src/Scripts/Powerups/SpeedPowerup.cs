/*
 * Raises the cat's maxSpeed and acceleration by their multipliers while the powerup is active, and
 * divides them back when it ends.
 */
using UnityEngine;

public class SpeedPowerup : Powerup {
    // these reference the playercharacter script
    private PlayerCharacter playerChar;

    [SerializeField] private float speedMultiplier = 1.5f;
    [SerializeField] private float accelMultiplier = 1.5f;

	void Start () {
        type = PowerupType.SPEED;
	}

    /// <summary>
    /// playerChar is cached here so that UnapplyEffect changes the same character.
    /// </summary>
    protected override void ApplyEffect() {
        playerChar = player.getCharacter().GetComponent<PlayerCharacter>();
        float speed = playerChar.GetMaxSpeed();
        float accel = playerChar.GetAcceleration();
        player.getCharacter().GetComponent<PlayerCharacter>().SetMaxSpeed(speed * speedMultiplier);
        player.getCharacter().GetComponent<PlayerCharacter>().SetAcceleration(accel * accelMultiplier);
    }

    /// <summary>
    /// Dividing the current values undoes only this powerup's factor, so other changes made in
    /// between are kept. For example, a maxSpeed of 12 becomes 8 with the default of 1.5.
    /// </summary>
    protected override void UnapplyEffect() {
        if( playerChar != null ) {
            float speed = playerChar.GetMaxSpeed();
            float accel = playerChar.GetAcceleration();
            playerChar.SetMaxSpeed(speed / speedMultiplier);
            playerChar.SetAcceleration(accel / accelMultiplier);
        }
    }
}
