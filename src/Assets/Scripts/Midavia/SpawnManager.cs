/*
 * Keeps the spawn markers registered during map creation and one spawned player object per
 * controller number. SpawnCat instantiates the player prefab at a random empty marker, and
 * DespawnCat destroys the object and forgets it. OnMapCreated only reports when no marker has been
 * registered by then.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using WowUtility;

public class SpawnManager : ManagerBase<SpawnManager>
{
	public GameObject catGroup;
	public PlayerController playerPrefab;
	private List<SpawnMarkerBehavior> spawnPositions = new List<SpawnMarkerBehavior>();
	/// <summary>
	/// Maps each controller number to its spawned object, with at most one entry per controller.
	/// </summary>
	private Dictionary<int, GameObject> activeCats = new Dictionary<int, GameObject>();

	public override void OnMapCreated()
	{
		if (spawnPositions.Count == 0)
		{
			Debug.LogError("No SpawnPositions defined for current Map");
		}
	}

	private void Update()
	{
		
	}

	public void AddSpawnMarker(SpawnMarkerBehavior spawnPos)
	{
		spawnPositions.Add(spawnPos);
	}

	public void DespawnCat(int controlNumber)
	{
		if (!activeCats.ContainsKey(controlNumber))
		{
			Debug.LogError("Request cat despawn for controller (" + controlNumber + ") which is not marked as spawned");
			return;
		}
		var catToDelete = activeCats[controlNumber];
		// The stored object may already be destroyed, so the null check guards Destroy, and the
		// entry is removed in either case.
		if (catToDelete != null)
		{
			Destroy(catToDelete);
		}
		activeCats.Remove(controlNumber);
	}

	public GameObject SpawnCat(int controlNumber)
	{
		// A repeated request returns the existing object instead of spawning a second one.
		if (activeCats.ContainsKey(controlNumber))
		{
			Debug.LogError("Request cat spawn for controller which already is spawned");
			return activeCats[controlNumber];
		}
		Transform spawnPos = GetFreeSpawnTransform();
		PlayerController spawnedPlayer = Instantiate(playerPrefab, spawnPos.position, Quaternion.Euler(0,0,0));
		if (catGroup != null)
		{
			spawnedPlayer.transform.parent = catGroup.transform;
		}
		spawnedPlayer.ctrlNum = controlNumber;
		spawnedPlayer.name = "Cat" + controlNumber;
		activeCats.Add(controlNumber, spawnedPlayer.gameObject);
		return activeCats[controlNumber];
	}

	protected Transform GetFreeSpawnTransform()
	{
		if (spawnPositions.Count == 0)
		{
			throw new Exception("no SpawnPositions defined.");
		}

		// Shuffling in place makes the choice random; when no marker is empty, the first entry of
		// the shuffled list is returned, so that fallback is random too.
		spawnPositions.Shuffle();
		foreach (var spawnPosition in spawnPositions)
		{
			if (spawnPosition.IsEmpty())
			{
				return spawnPosition.transform;
			}
		}
		Debug.LogError("No spawn position is empty, maybe there exist too less? Returning any.");
		return spawnPositions[0].transform;
	}
}
