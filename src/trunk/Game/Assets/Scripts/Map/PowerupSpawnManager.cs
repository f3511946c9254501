/*
 * Keeps the map stocked with powerups. Initialize sets the cap, cooldown and allowed types, and
 * OnMapCreated can fill up to the cap at once. Update spawns one more each time the cooldown runs
 * out while the count is below the cap. The count rises on each spawn and falls only through
 * OnPowerupTaken.
 */
using System.Collections.Generic;
using UnityEngine;
using WowUtility;

public class PowerupSpawnManager : ManagerBase<PowerupSpawnManager>
{
    private int maxConcurrentPowerups = 0;
    private int currentPowerups = 0;
    private bool startWithMaxPowerups = false;
    private float spawnCooldown = 0.0f;
    private float nextSpawn = 0.0f;
    private List<PowerupSpawner> spawnPositions = new List<PowerupSpawner>();
    private List<Powerup> allowedPowerupTypes = new List<Powerup>();

    public override void OnMapCreated()
    {
        if (startWithMaxPowerups == false)
            return;

        for (int i = 0; i < maxConcurrentPowerups; i++)
        {
            SpawnPowerup();
        }
    }

    private void Update()
    {
        // With the default cap of 0, nothing spawns until Initialize raises it.
        if (currentPowerups >= maxConcurrentPowerups)
            return;
        
        nextSpawn -= Time.deltaTime;
        if (nextSpawn > 0.0f)
            return;

        // The timer resets even when no spawner is free or no types are set, so the next attempt
        // waits a full cooldown.
        SpawnPowerup();
        ResetSpawnTimer();
    }

    public void Initialize(int maxConcurrentPowerups, float spawnCooldown, bool startWithMaxPowerups, List<Powerup> powerUpTypes)
    {
        allowedPowerupTypes = powerUpTypes;
        this.maxConcurrentPowerups = maxConcurrentPowerups;
        this.spawnCooldown = spawnCooldown;
        this.startWithMaxPowerups = startWithMaxPowerups;
        ResetSpawnTimer();
    }

    public void OnPowerupTaken() 
    {
        --currentPowerups;
        Debug.Log("Powerup taken.");
    }

    private bool SpawnPowerup() 
    {
        if (allowedPowerupTypes.Count == 0)
            return false;

        // One type is picked per call; Shuffle reorders the spawners, and the first unoccupied one
        // gets the powerup.
        int randomPowerupIndex = Random.Range(0, allowedPowerupTypes.Count);
        spawnPositions.Shuffle();
        foreach (PowerupSpawner spawnPos in spawnPositions)
        {
            if (spawnPos.IsOccupied())
                continue;

            spawnPos.Spawn(allowedPowerupTypes[randomPowerupIndex]);
            Debug.Log("Powerup spawned.");
            ++currentPowerups;
            return true;
        }
        Debug.Log("Failed to spawn powerup, no free spawner.");
        return false;
    }

    public void ResetSpawnTimer()
    {
        nextSpawn = spawnCooldown;
    }

    public void AddSpawnMarker(PowerupSpawner spawnPos)
    {
        spawnPositions.Add(spawnPos);
    }
}
