/*
 * Describes a map tile prefab and places rotated copies of it. TileDefinition holds a tile's spawn
 * points, the connectivity of two slots on each side and its neighbours, and on creation registers
 * its spawn markers with SpawnManager. RandomMapTileDesc wraps one definition with a rotation in
 * steps of 90 degrees, the sides that get a border, and visited flags for a traversal over tiles.
 * Callers pass world-space directions, which it turns into the tile's own by subtracting the
 * rotation, and it turns results back by adding the rotation. Create then builds the rotated
 * instance with its borders and perspective objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TileDefinition : MonoBehaviour {

	[SerializeField] public List<GameObject> spawnPositions;
	public List<GameObject> freeTriggerables;

	[Header("Connectivity | providesBorder")]
	public Connectivity TopI;
	public Connectivity TopII;
	public Connectivity BottomI;
	public Connectivity BottomII;
	public Connectivity RightI;
	public Connectivity RightII;
	public Connectivity LeftI;
	public Connectivity LeftII;

	[Header("Neighbors")]
	public TileDefinition NeighborTop;
	public TileDefinition NeighborRight;
	public TileDefinition NeighborBottom;
	public TileDefinition NeighborLeft;

	public void OnCreated() {
		foreach (var spawn in spawnPositions) {
			// A spawn entry is either the marker itself or a PrefabWrapper whose prefabInstance
			// carries it.
			var spawnMarker = spawn.GetComponent<SpawnMarkerBehavior>();
			if (spawnMarker == null) {
				var wrapper = spawn.GetComponent<PrefabWrapper>();
				spawnMarker = wrapper.prefabInstance.GetComponent<SpawnMarkerBehavior>();
			}
			ManagerBase<SpawnManager>.Get().AddSpawnMarker(spawnMarker);
		}
	}
}


class RandomMapTileDesc {
	/// <summary>
	/// Keyed by the tile's local directions, not world ones.
	/// </summary>
	private Dictionary<ConnectionDirections, bool> visited = new Dictionary<ConnectionDirections, bool>();
	private bool allVisited = false;
	private TileDefinition definition;
	private int rotation = 0;
	private HashSet<ConnectionDirections> border = new HashSet<ConnectionDirections>();
	private bool hasNeighbor = false;
	/// <summary>
	/// Drawn from Unity's random state when the object is constructed; SetRandomSeed replaces it.
	/// </summary>
	private int randSeed = UnityEngine.Random.Range (int.MinValue, int.MaxValue);

	public RandomMapTileDesc(TileDefinition tileDefinition) {
		definition = tileDefinition;
		ResetVisitedState ();
	}
	
	// helper
	public void ResetVisitedState() {
		// Closed slots start as visited, so they can never keep allVisited false.
		foreach (ConnectionDirections dir in Enum.GetValues(typeof(ConnectionDirections))) {
			if(ConnectionDirectionHelper.GetConnectivityData(dir, definition).connectivity == ConnectivityState.no) {
				visited[dir] = true;
			}else{
				visited[dir] = false;
			}
		}
		allVisited = false;
	}

	public void SetRotation(int rot) {
		// Negative multiples are accepted too, since -90 % 90 is 0; other values such as 45 are
		// logged and the previous rotation is kept.
		if (rot % 90 != 0) {
			Debug.LogError ("tried to rotate an RandomMapTile by not 90 degrees");
			return;
		}
		rotation = rot;
	}

	public int GetRotation() {
		return rotation;
	}

	public void SetHasNeighbor(bool value) {
		hasNeighbor = value;
	}

	public bool HasNeighbor() {
		return hasNeighbor;
	}

	public void SetRandomSeed(int seed) {
		randSeed = seed;
	}

	public int GetRandomSeed() {
		return randSeed;
	}

	void CheckAllVisited() {
		allVisited = false;
		foreach (ConnectionDirections dir in Enum.GetValues(typeof(ConnectionDirections))) {
			if (!visited[dir]) {
				return;
			}
		}
		allVisited = true;
	}

	/// <summary>
	/// Entering a tile through a world-space slot marks that slot visited. A closed or semi slot
	/// leads nowhere, so the result is empty. Otherwise every local slot with the same connectivity
	/// value, the entry slot included, is marked visited and returned in world space; for instance,
	/// if TopI and LeftII share a value, entering at TopI yields both.
	/// </summary>
	public List<ConnectionDirections> GetConnected(ConnectionDirections wsConnection) {

		ConnectionDirections dir = ConvertIncomingDirection (wsConnection);
		ConnectivityState connectivity = ConnectionDirectionHelper.GetConnectivityData(dir, definition).connectivity;
		visited [dir] = true;
		List<ConnectionDirections> res = new List<ConnectionDirections> ();

		if (connectivity == ConnectivityState.no || connectivity == ConnectivityState.semi) {
			CheckAllVisited ();
			return res;
		}

		foreach (ConnectionDirections direction in Enum.GetValues(typeof(ConnectionDirections))) {
			ConnectivityState connect = ConnectionDirectionHelper.GetConnectivityData(direction, definition).connectivity;
			if (connect == connectivity) {
				visited [direction] = true;
				res.Add (ConvertOutgoingDirection(direction));
			}
		}
		CheckAllVisited ();
		return res;
	}

	public bool WasVisited(ConnectionDirections wsConnection) {
		ConnectionDirections dir = ConvertIncomingDirection (wsConnection);
		return visited [dir];
	}

	public bool WasVisited() {
		return allVisited;
	}

	/// <summary>
	/// Stored in local space so Create can compare it directly with the prefab's own border
	/// children.
	/// </summary>
	public void SetBorder(params ConnectionDirections[] directionsWS) {
		foreach (var dir in directionsWS) {
			ConnectionDirections convertedDir = ConvertIncomingDirection(dir);
			border.Add(convertedDir);
		}
	}

	public TileDefinition Create(MonoBehaviour parent, Vector2 pos) {
		TileDefinition created = MonoBehaviour.Instantiate (definition, new Vector3(pos.x, pos.y), Quaternion.Euler (0, 0, rotation));
		created.name = definition.name + " (" + pos.x + "|" + pos.y + ")";
		//need to set parent before not overwriting prefab values!
		created.transform.parent = parent.transform;

		// Every border is switched off first, and only those in the border set are switched back
		// on; each direction must have a child at its border path that carries DisableChildren.
		foreach (ConnectionDirections direction in Enum.GetValues(typeof(ConnectionDirections))) {
			string path = ConnectionDirectionHelper.GetBorderPath (direction);
			Transform borderTransform = created.transform.Find (path);
			var disabler = borderTransform.gameObject.GetComponent<DisableChildren>();
			disabler.Deactivate();
		}
		foreach (ConnectionDirections direction in Enum.GetValues(typeof(ConnectionDirections))) {
			string path = ConnectionDirectionHelper.GetBorderPath (direction);
			Transform borderTransform = created.transform.Find (path);
			var disabler = borderTransform.gameObject.GetComponent<DisableChildren>();
			if (border.Contains (direction)) {
				disabler.Activate();
			} 
		}

		// go through each perspective cat and check if it needs to be replaced
		var cats = created.GetComponentsInChildren(typeof(PerspectivObject));
		foreach (Component comp in cats) {

			PerspectivObject cat = comp.GetComponent<PerspectivObject>();
			Component replacement = null;

			// A rotation of 0, or any value not listed such as 360, has no replacement.
			switch(rotation) {
			case -90:
			case 270:
				replacement = cat.ReplaceRotation270;
				break;
			case 90:
			case -270:
				replacement = cat.ReplaceRotation90;
				break;
			case 180:
			case -180:
				replacement = cat.ReplaceRotation180;
				break;
			}

			if (replacement != null) {
				var replacedCat = UnityEngine.Object.Instantiate(replacement, cat.transform.position, cat.transform.rotation, cat.transform.parent);
				replacedCat.name = replacedCat.name + "  !replace";
				// Setting the local rotation to -rotation cancels the tile's rotation, so both
				// replaced and kept perspective objects stay upright in world space.
				replacedCat.transform.localRotation = Quaternion.Euler(0, 0, -rotation);
				UnityEngine.Object.Destroy(cat.gameObject);
			} else {
				cat.transform.localRotation = Quaternion.Euler(0, 0, -rotation);
			}
		}

		// fire created event
		created.OnCreated();

		return created;
	}

	/// <summary>
	/// Returns the first open slot in enum order, converted to world space; a tile with none logs
	/// an error and falls back to TopI.
	/// </summary>
	public ConnectionDirections GetAnyFreeDirection() {
		foreach (ConnectionDirections dir in Enum.GetValues(typeof(ConnectionDirections))) {
			var connectivity = ConnectionDirectionHelper.GetConnectivityData(dir, definition);
			if(connectivity.connectivity != ConnectivityState.no && connectivity.connectivity != ConnectivityState.semi) {
				return ConvertOutgoingDirection(dir);
			}
		}
		Debug.LogError ("no free direction available for tile");
		return ConnectionDirections.TopI;
	}
	
	public TileDefinition GetTileDefinition() {
		return definition;
	}

	/// <summary>
	/// Example: with rotation 90, a world direction at angle a maps to the local direction at a -
	/// 90. The parity of the direction's enum value is passed along with the angle.
	/// </summary>
	public ConnectionDirections ConvertIncomingDirection(ConnectionDirections direction) {
		int angle = ConnectionDirectionHelper.GetAngleFromDirection (direction);
		angle -= this.rotation;
		//increments of 45 in translation are either a II translation or I, we also need to know how we clicked for rotation 90 => use inverter
		return ConnectionDirectionHelper.GetDirectionFromAngle(angle, ((int)direction % 2) == 0);
	}
	public ConnectionDirections ConvertOutgoingDirection(ConnectionDirections direction) {
		int angle = ConnectionDirectionHelper.GetAngleFromDirection (direction);
		angle += this.rotation;
		//increments of 45 in translation are either a II translation or I, we also need to know how we clicked for rotation 90 => use inverter
		return ConnectionDirectionHelper.GetDirectionFromAngle(angle, ((int)direction % 2) == 0);
	}
}
