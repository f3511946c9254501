/*
 * Generates a random grid of tiles from weighted TileDefinitions, optionally point-mirrored
 * through the grid center, then spawns tile objects, timers, powerups and background. OnMapCreate
 * visits cells in shuffled order and tries tile and rotation candidates. SetTileAndNeighbors
 * places a tile with its attached neighbor tiles and their mirrored copies through SetTileMirrored
 * and SetTile, recording every touched cell so that ClearTile can undo a rejected attempt.
 * ValidateMap then walks connections from cell (0,0) and accepts the attempt only if every cell is
 * reached. map, mapOccupied and availableSpawnPositions are shared state that these steps keep
 * consistent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using WowUtility;

public class RandomMapManager : ManagerBase<RandomMapManager>
{
	[Header("Map size")]
	[SerializeField]
	[Tooltip("if no offset is defined the tiles will be distributed equally around the center (0,0) point")]
	private Vector2 tileOffset = new Vector2(0f, 0f);
	[SerializeField]
	private int minSpawnPositions = 3;
	[SerializeField]
	[Range(0f, 100f)]
	private int mapTileSizeX = 3;
	[SerializeField]
	[Range(0f, 100f)]
	private int mapTileSizeY = 2;
	[Header("Powerup definitions")]
	[SerializeField]
	private GameObject arenaBorderPrefab;
	[SerializeField]
	private GameObject backgroundPrefab;
	[SerializeField]
	private GameObject backgroundFillPrefab;
	[Header("Powerup definitions")]
	[SerializeField]
	private List<Powerup> allowedPowerups = new List<Powerup>();
	[SerializeField]
	private int maxConcurrentPowerups = 2;
	[SerializeField]
	private float spawnCooldown = 12;
	[Header("Timer definitions")]
	[SerializeField]
	[Range(0, 10)]
	private int timerAmount = 3;
	[SerializeField]
	private int timerInterval = 4;
	/// <summary>
	/// Filled by PrepareTimers; CreateTiles adds triggerables to its entries, so it must be filled
	/// first.
	/// </summary>
	private List<Timer> timersList = new List<Timer>();
	[Header("Tile definition")]
	[SerializeField]
	private TileDefinition emptyTile;
	[SerializeField]
	private List<TileDefinition> tileCollection;
	[SerializeField]
	private bool mirror;
	[SerializeField]
	[Tooltip("if true all triggerables are triggered once in the beginning and are therefore inverted")]
	private bool inverseTriggerables = false;
	/// <summary>
	/// Sum of spawnPositions over placed tiles: SetTile adds to it and ClearTile subtracts, so
	/// undone attempts do not inflate it.
	/// </summary>
	private int availableSpawnPositions = 0;
	/// <summary>
	/// Tile chosen for each cell, indexed [x, y]; mapOccupied marks cells holding a real placement
	/// rather than the emptyTile filler written by ClearTile.
	/// </summary>
	private RandomMapTileDesc[,] map;
	private bool[,] mapOccupied;

	public override void OnMapCreate()
	{
		// The arrays are reallocated on every call, so a repeated map creation starts from an
		// empty grid.
		map = new RandomMapTileDesc[mapTileSizeX, mapTileSizeY];
		mapOccupied = new bool[mapTileSizeX, mapTileSizeY];
		if (tileCollection.Count == 0)
		{
			throw new Exception("No Tiles defined in the Random Map Manager");
		}
		List<Vector2> tilePositions = new List<Vector2>();
		// Every cell is first filled with an unoccupied emptyTile, so ValidateMap and CreateTiles
		// never meet a null entry.
		for (int y = 0; y < mapTileSizeY; y++)
		{
			for (int x = 0; x < mapTileSizeX; x++)
			{
				Vector2 tilePosition = new Vector2(x, y);
				ClearTile(tilePosition);
				tilePositions.Add(tilePosition);
			}
		}
		tilePositions.Shuffle();
		List<int> angles = new List<int>(new int[] {0, 90, 180, 270});
		List<float> weights = new List<float>();
		// idList holds indices into tileCollection, weights holds the CalculateWeight score for
		// each tileCollection index, and hasSpawnsSet holds the indices of tiles with at least one
		// spawn position.
		List<int> idList = new List<int>(Enumerable.Range(0, tileCollection.Count));
		HashSet<int> hasSpawnsSet = new HashSet<int>();
		for (int i = 0; i < tileCollection.Count; i++)
		{
			TileDefinition tileDef = tileCollection[i];
			weights.Add(CalculateWeight(tileDef));
			if (tileDef.spawnPositions.Count > 0)
			{
				hasSpawnsSet.Add(i);
			}
		}
		foreach (Vector2 tilePos in tilePositions)
		{
			int tilePosX = (int)tilePos.x;
			int tilePosY = (int)tilePos.y;
			// Cells already filled by an earlier tile's neighbor group or mirror copy are skipped.
			if (mapOccupied[tilePosX, tilePosY])
			{
				continue;
			}
			idList.WeightedShuffle(weights);
			bool positionSet = false;
			for (int weightOffset = 0; weightOffset < idList.Count && !positionSet; weightOffset++)
			{
				// Until minSpawnPositions is reached, only tiles that bring spawn positions are
				// tried.
				if (availableSpawnPositions < minSpawnPositions && !hasSpawnsSet.Contains(idList[weightOffset]))
				{
					continue;
				}
				int tileId = idList[weightOffset];
				angles.Shuffle();
				// Rotations are tried in random order, with a fresh RandomMapTileDesc per try so
				// that a failed attempt's state does not carry over.
				foreach (int angle in angles)
				{
					List<Vector2> changedList = new List<Vector2>();
					RandomMapTileDesc randomMapTileDesc = new RandomMapTileDesc(tileCollection[tileId]);
					randomMapTileDesc.SetRotation(angle);
					bool success = SetTileAndNeighbors(new Vector2(tilePosX, tilePosY), randomMapTileDesc, ref changedList);

					// The placement must fit and the whole grid must stay connected; otherwise
					// every cell touched by this try is reset to the filler, which also subtracts
					// its spawn positions.
					if (success && ValidateMap())
					{
						// The weight at index weightOffset drops by 15 with a floor of 1, e.g. 62
						// becomes 47 and 10 becomes 1.
						weights[weightOffset] = Math.Max(weights[weightOffset] - 15, 1);
						positionSet = true;
						break;
					}
					foreach (Vector2 toClear in changedList)
					{
						ClearTile(toClear);
					}
				}
			}
			if (positionSet)
			{
				continue;
			}
			// When no tile and rotation fit, the emptyTile is placed; its result is not checked.
			List<Vector2> changedList2 = new List<Vector2>();
			Debug.LogWarning("no valid tile fit in position (" + tilePosX + "|" + tilePosY + ")");
			// default tile for now
			SetTileAndNeighbors(new Vector2(tilePosX, tilePosY), new RandomMapTileDesc(emptyTile), ref changedList2);
		}
		// PrepareTimers must run before CreateTiles, which adds triggerables to timersList
		// entries.
		PrepareTimers();
		PreparePowerups();
		CreateTiles();
		CreateBackground();
		Debug.LogWarning("available spawn positions: " + availableSpawnPositions);
	}

	public override void OnMapCreated()
	{
	}

	/// <summary>
	/// Returns a rectangle of the map's world size centered on tileOffset, e.g. 3 by 2 tiles of
	/// size 10 with no offset give origin (-15,-10) and size (30,20).
	/// </summary>
	public Rect GetMapSize()
	{
		float tileSize = GetTileSize();
		float sizeX = mapTileSizeX * tileSize;
		float sizeY = mapTileSizeY * tileSize;
		Vector2 size = new Vector2(sizeX, sizeY);
		Vector2 offset = new Vector2(0, 0);
		offset += tileOffset;
		offset -= size / 2;
		return new Rect(offset, size);
	}

	/// <summary>
	/// Scores a tile as 50, plus 10 per attached neighbor tile, plus for each ConnectionDirections
	/// value 2 without a border, 7 for empty and 5 for semi connectivity, plus 5 for each distinct
	/// other state beyond the first; e.g. a tile without neighbors whose sides all have borders and
	/// share one state scores exactly 50.
	/// </summary>
	private float CalculateWeight(TileDefinition tile)
	{
		float weight = 50;
		float edgeIncreaser = 10;
		weight += (tile.NeighborTop == null) ? 0 : edgeIncreaser;
		weight += (tile.NeighborRight == null) ? 0 : edgeIncreaser;
		weight += (tile.NeighborBottom == null) ? 0 : edgeIncreaser;
		weight += (tile.NeighborLeft == null) ? 0 : edgeIncreaser;
		float noBorder = 2;
		float emptyConnect = 7;
		float semiConnect = 5;
		HashSet<ConnectivityState> states = new HashSet<ConnectivityState>();
		foreach (ConnectionDirections direction in Enum.GetValues(typeof(ConnectionDirections)))
		{
			Connectivity connectivity = ConnectionDirectionHelper.GetConnectivityData(direction, tile);
			weight += (connectivity.hasBorder) ? 0 : noBorder;
			weight += (connectivity.connectivity != ConnectivityState.empty) ? 0 : emptyConnect;
			weight += (connectivity.connectivity != ConnectivityState.semi) ? 0 : semiConnect;
			if (connectivity.connectivity != ConnectivityState.empty && connectivity.connectivity != ConnectivityState.semi)
			{
				states.Add(connectivity.connectivity);
			}
		}

		float sameConnect = 5;
		// Zero or one distinct state adds nothing because of the Max with 0.
		weight += Math.Max((states.Count - 1) * sameConnect, 0);
		return weight;
	}

	/// <summary>
	/// Instantiates each cell's tile row by row, centering the grid on tileOffset, and distributes
	/// the tiles' free triggerables over the timers.
	/// </summary>
	private void CreateTiles()
	{
		int timerId = UnityEngine.Random.Range(0, timerAmount - 1);
		float tileSize = GetTileSize();
		Vector2 offset = new Vector2(0, 0);
		// The first tile center lies half of (columns minus one) tiles from the center, e.g. 3
		// columns of size 10 put centers at -10, 0 and 10, plus tileOffset.x.
		offset.x -= ((mapTileSizeX - 1) / 2f) * tileSize - tileOffset.x;
		offset.y -= ((mapTileSizeY - 1) / 2f) * tileSize - tileOffset.y;
		Vector2 currentPosition = new Vector2(offset.x, offset.y);
		for (int y = 0; y < mapTileSizeY; y++)
		{
			currentPosition.x = offset.x;
			for (int x = 0; x < mapTileSizeX; x++)
			{
				TileDefinition tileObj = map[x, y].Create(this, currentPosition);
				currentPosition.x += tileSize;
				if (timerAmount == 0)
				{
					continue;
				}
				// Each triggerable joins two consecutive timers, timerId and the next one wrapping
				// around, and timerId advances by one per triggerable, so with 3 timers starting
				// at 0 the pairs run (0,1), (1,2), (2,0).
				foreach (GameObject triggerable in tileObj.freeTriggerables)
				{
					bool invert = inverseTriggerables;
					// A triggerable whose first timer is the last one has its inversion flipped;
					// an inverted one is triggered once now with a null argument.
					if (timerId == timerAmount - 1)
					{
						invert = !invert;
					}
					if (invert)
					{
						ITriggerable trigger = triggerable.GetComponent<ITriggerable>();
						if (trigger != null)
						{
							trigger.Trigger(null);
						}
					}
					timersList[timerId].triggerables.Add(triggerable);
					timerId = (timerId + 1) % timerAmount;
					timersList[timerId].triggerables.Add(triggerable);
				}
			}

			currentPosition.y += tileSize;
		}
	}

	/// <summary>
	/// Tile size is the width of emptyTile's BoxCollider2D, used for both axes.
	/// </summary>
	private float GetTileSize()
	{
		BoxCollider2D col = emptyTile.GetComponent<BoxCollider2D>();
		return col.size.x;
	}

	/// <summary>
	/// Each optional prefab is instantiated under this object at the origin: the background is
	/// scaled to the map's world size, the filler sits at z -4 and fills GetMapSize, and the border
	/// sprite is sized to the map, one unit larger when emptyTile is named EmptyTileSquares.
	/// </summary>
	private void CreateBackground()
	{
		var tileSize = GetTileSize();
		var sizeX = mapTileSizeX * tileSize;
		var sizeY = mapTileSizeY * tileSize;
		
		if (backgroundPrefab != null)
		{
			var backgroundGO = Instantiate(backgroundPrefab, new Vector3(0,0), Quaternion.Euler(0,0,0), transform);
			backgroundGO.transform.localScale = new Vector2(sizeX, sizeY);
			backgroundGO.name = "Background";
		}

		if (backgroundFillPrefab != null)
		{
			var backgroundFillGO = Instantiate(backgroundFillPrefab, new Vector3(0,0, -4), Quaternion.Euler(0,0,0), transform);
			backgroundFillGO.name = "BackgroundFiller";
			AreaFiller fillArea = backgroundFillGO.GetComponent<AreaFiller>();
			fillArea.SetFillRect(GetMapSize());
			fillArea.Fill();
		}

		if (arenaBorderPrefab != null)
		{
			var borderGO = Instantiate(arenaBorderPrefab, new Vector3(0,0, 0), Quaternion.Euler(0,0,0), transform);
			borderGO.name = "ArenaBorder";
			var spriteRend = borderGO.GetComponent<SpriteRenderer>();
			if (emptyTile.name == "EmptyTileSquares")
			{
				spriteRend.size = new Vector2(sizeX+1, sizeY+1);
			}
			else
			{
				spriteRend.size = new Vector2(sizeX, sizeY);
			}
		}
	}

	/// <summary>
	/// Recursively places the tile's attached neighbor tiles first, each one cell away along the
	/// side rotated by ConvertOutgoingDirection and sharing this tile's rotation, then places the
	/// tile itself through SetTileMirrored. The first failure returns false at once, and cells
	/// placed so far stay in changedList for the caller to clear.
	/// </summary>
	private bool SetTileAndNeighbors(Vector2 position, RandomMapTileDesc tile, ref List<Vector2> changedList)
	{
		bool hasNeighbor = tile.HasNeighbor();
		TileDefinition tileDef = tile.GetTileDefinition();

		if (tileDef.NeighborTop != null)
		{
			ConnectionDirections direction = tile.ConvertOutgoingDirection(ConnectionDirections.TopI);
			Vector2 offsetPosition = position;
			ConnectionDirectionHelper.OffsetPosition(ref offsetPosition, direction);
			var newTile = new RandomMapTileDesc(tileDef.NeighborTop);
			newTile.SetRotation(tile.GetRotation());
			newTile.SetHasNeighbor(true);
			bool success = SetTileAndNeighbors(offsetPosition, newTile, ref changedList);
			if (!success)
			{
				return false;
			}
			hasNeighbor = true;
		}

		if (tileDef.NeighborRight != null)
		{
			ConnectionDirections direction = tile.ConvertOutgoingDirection(ConnectionDirections.RightI);
			Vector2 offsetPosition = position;
			ConnectionDirectionHelper.OffsetPosition(ref offsetPosition, direction);
			var newTile = new RandomMapTileDesc(tileDef.NeighborRight);
			newTile.SetRotation(tile.GetRotation());
			newTile.SetHasNeighbor(true);
			bool success = SetTileAndNeighbors(offsetPosition, newTile, ref changedList);
			if (!success)
			{
				return false;
			}
			hasNeighbor = true;
		}

		if (tileDef.NeighborBottom != null)
		{
			ConnectionDirections direction = tile.ConvertOutgoingDirection(ConnectionDirections.BottomI);
			Vector2 offsetPosition = position;
			ConnectionDirectionHelper.OffsetPosition(ref offsetPosition, direction);
			var newTile = new RandomMapTileDesc(tileDef.NeighborBottom);
			newTile.SetRotation(tile.GetRotation());
			newTile.SetHasNeighbor(true);
			bool success = SetTileAndNeighbors(offsetPosition, newTile, ref changedList);
			if (!success)
			{
				return false;
			}
			hasNeighbor = true;
		}

		if (tileDef.NeighborLeft != null)
		{
			ConnectionDirections direction = tile.ConvertOutgoingDirection(ConnectionDirections.LeftI);
			Vector2 offsetPosition = position;
			ConnectionDirectionHelper.OffsetPosition(ref offsetPosition, direction);
			var newTile = new RandomMapTileDesc(tileDef.NeighborLeft);
			newTile.SetRotation(tile.GetRotation());
			newTile.SetHasNeighbor(true);
			bool success = SetTileAndNeighbors(offsetPosition, newTile, ref changedList);
			if (!success)
			{
				return false;
			}
			hasNeighbor = true;
		}
		// hasNeighbor marks tiles that belong to a group; SetTileMirrored refuses such a tile on a
		// cell that is its own mirror.
		tile.SetHasNeighbor(hasNeighbor);

		bool success2 = SetTileMirrored(position, tile, ref changedList);
		if(!success2)
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// With mirror on, the cell is reflected through the grid center, e.g. in a 3 by 2 grid (0,1)
	/// maps to (2,0), and a copy rotated by 180 with the same random seed and group flag is placed
	/// there first. A cell that is its own mirror, which happens only at the center of an odd by
	/// odd grid, takes only ungrouped tiles. Each cell that is set is added to changedList.
	/// </summary>
	private bool SetTileMirrored(Vector2 position, RandomMapTileDesc tile, ref List<Vector2> changedList)
	{
		if (mirror)
		{
			Vector2 mirroredPosition = new Vector2(mapTileSizeX - 1, mapTileSizeY - 1);
			mirroredPosition = mirroredPosition - position;
			if (mirroredPosition != position)
			{
				var newTile = new RandomMapTileDesc(tile.GetTileDefinition());
				newTile.SetRotation(ConnectionDirectionHelper.NormalizeAngle(tile.GetRotation() + 180));
				newTile.SetRandomSeed(tile.GetRandomSeed());
				newTile.SetHasNeighbor(tile.HasNeighbor());
				bool success = SetTile(mirroredPosition, newTile);
				if(!success)
				{
					return false;
				}
				changedList.Add(mirroredPosition);
			}
			else if(tile.HasNeighbor())
			{
				return false;
			}
		}
		bool success2 = SetTile(position, tile);
		if(!success2)
		{
			return false;
		}
		changedList.Add(position);
		return true;
	}

	/// <summary>
	/// Rejects positions outside the grid and, unless checkOccupation is false, occupied cells;
	/// otherwise stores the tile, marks the cell occupied, adds its spawn positions when
	/// countSpawns is set, and marks sides on the grid edge as borders, e.g. cell (2,0) of a 3 by 2
	/// grid gets Right and Bottom borders.
	/// </summary>
	private bool SetTile(Vector2 position, RandomMapTileDesc tile, bool checkOccupation = true, bool countSpawns = true)
	{
		if (!IsWithinGrid(position))
		{
			return false;
		}
		int x = (int)position.x;
		int y = (int)position.y;
		if (checkOccupation && mapOccupied[x, y])
		{
			return false;
		}
		map[x, y] = tile;
		mapOccupied[x, y] = true;

		if (countSpawns)
		{
			availableSpawnPositions += tile.GetTileDefinition().spawnPositions.Count;
		}

		if (x == 0)
		{
			tile.SetBorder(new ConnectionDirections[] {ConnectionDirections.LeftI, ConnectionDirections.LeftII});
		}
		if (x == mapTileSizeX - 1)
		{
			tile.SetBorder(new ConnectionDirections[] {ConnectionDirections.RightI, ConnectionDirections.RightII});
		}
		if (y == 0)
		{
			tile.SetBorder(new ConnectionDirections[] {ConnectionDirections.BottomI, ConnectionDirections.BottomII});
		}
		if (y == mapTileSizeY - 1)
		{
			tile.SetBorder(new ConnectionDirections[] {ConnectionDirections.TopI, ConnectionDirections.TopII});
		}

		return true;
	}

	/// <summary>
	/// Subtracts the spawn positions of whatever tile was there, writes an emptyTile filler without
	/// the occupation check or spawn counting, then frees the cell, because SetTile has just marked
	/// it occupied.
	/// </summary>
	private void ClearTile(Vector2 position)
	{
		RandomMapTileDesc tile = map[(int) position.x, (int) position.y];
		if (tile != null)
		{
			availableSpawnPositions -= tile.GetTileDefinition().spawnPositions.Count;
		}
		SetTile(position, new RandomMapTileDesc(emptyTile), false, false);
		mapOccupied[(int) position.x, (int) position.y] = false;
	}

	/// <summary>
	/// Breadth-first search over (x, y, direction) states, stored as a Vector3 with the direction's
	/// integer value in z, starting at a free direction of cell (0,0). From each state,
	/// GetConnected gives the directions linked inside that tile; each one leads to the neighbor
	/// cell, entered through GetOppositeDirection, and steps off the grid are dropped.
	/// </summary>
	private bool ValidateMap()
	{
		Queue<Vector3> positionQueue = new Queue<Vector3>();
		HashSet<Vector3> visited = new HashSet<Vector3>();
		ConnectionDirections direction = map[0, 0].GetAnyFreeDirection();
		Vector3 to = new Vector3(0, 0, (int) direction);
		positionQueue.Enqueue(to);
		while (positionQueue.Count > 0)
		{
			Vector3 to2 = positionQueue.Dequeue();
			if (visited.Contains(to2))
			{
				continue;
			}
			visited.Add(to2);
			RandomMapTileDesc tileDesc = map[(int) to2.x, (int) to2.y];

			ConnectionDirections direction2 = (ConnectionDirections) to2.z;
			List<ConnectionDirections> connectedDirections = tileDesc.GetConnected(direction2);

			foreach (ConnectionDirections connectedDirection in connectedDirections)
			{
				visited.Add(new Vector3(to2.x, to2.y, (int) connectedDirection));
				ConnectionDirections oppositeDirection = ConnectionDirectionHelper.GetOppositeDirection(connectedDirection);
				Vector2 offsetPosition = new Vector2(to2.x, to2.y);
				ConnectionDirectionHelper.OffsetPosition(ref offsetPosition, connectedDirection);
				if (!IsWithinGrid(offsetPosition))
				{
					continue;
				}
				Vector3 newVec = offsetPosition;
				newVec.z = (int) oppositeDirection;
				if (visited.Contains(newVec))
				{
					continue;
				}
				positionQueue.Enqueue(newVec);
			}
		}
		// The map passes only if every cell reports WasVisited; every cell's flag is reset either
		// way, so the next check starts clean.
		bool allInVisitedState = true;
		for (int x = 0; x < mapTileSizeY; x++)
		{
			for (int y = 0; y < mapTileSizeX; y++)
			{
				if (!map[y, x].WasVisited())
				{
					allInVisitedState = false;
				}
				map[y, x].ResetVisitedState();
			}
		}
		return allInVisitedState;
	}

	private bool IsWithinGrid(Vector2 position)
	{
		if((int)position.x < 0 || (int)position.x >= mapTileSizeX)
		{
			return false;
		}
		if((int)position.y < 0 || (int)position.y >= mapTileSizeY)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Creates timerAmount timers that share a period of timerAmount times timerInterval and have
	/// staggered starting cooldowns, e.g. 3 timers at interval 4 get period 12 and start at 2, 6
	/// and 10.
	/// </summary>
	private void PrepareTimers()
	{
		for(int i = 0; i < timerAmount; i++)
		{
			Timer timer = new GameObject().AddComponent<Timer>();
			timer.cooldown = timerAmount * timerInterval;
			timer.SetCurrentCooldown((i + 0.5f) * timerInterval);
			timer.name = "Timer " + i;
			timer.transform.parent = transform;
			timersList.Add(timer);
		}
	}

	/// <summary>
	/// Hands the powerup settings to PowerupSpawnManager, which must already be registered.
	/// </summary>
	private void PreparePowerups()
	{
		PowerupSpawnManager.Get().Initialize(maxConcurrentPowerups, spawnCooldown, true, allowedPowerups);
	}
}
