/*
 * Slows a character by adding intensity to PlayerCharacter.movementDisability on Apply and
 * subtracting it on Remove.
 */
using UnityEngine;

public class PlayerMovementModifier : PlayerModifier
{
    // intensity between 0 and 1 (1 meaning no movement at all)
    public float intensity = 0.5f;
    
    public override void Apply()
    {
        PlayerCharacter playerCharacter = GetComponent<PlayerCharacter>();

        // Adding lets several modifiers stack, and PlayerCharacter.Move clamps the total.
        playerCharacter.movementDisability += intensity; 
    }

    public override void Remove()
    {
        PlayerCharacter playerCharacter = GetComponent<PlayerCharacter>();

        playerCharacter.movementDisability -= intensity;
    }
}
