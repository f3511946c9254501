/*
 * Marks a place where powerups appear. The marker registers itself with PowerupSpawnManager on
 * Awake. It stays occupied from Spawn until the spawned powerup reports that it was picked up.
 */
using UnityEngine;

public class PowerupSpawner : MonoBehaviour {
    private Powerup myPowerup;

    void Awake() {
        PowerupSpawnManager.Get().AddSpawnMarker(this);
    }
    
    public void Spawn(Powerup powerup) {
        Powerup go = Instantiate(powerup, transform.position, Quaternion.identity);
        go.Init(this);
        myPowerup = go;
    }

    public bool IsOccupied() {
        return myPowerup != null;
    }

    /// <summary>
    /// Frees this spawner for the next spawn and tells the manager that a powerup was taken.
    /// </summary>
    public void OnPowerupActivated(Powerup powerup) {
        myPowerup = null;
        PowerupSpawnManager.Get().OnPowerupTaken();
    }
}
