using System;
using UnityEngine;
using Xunit;

public class MapRuleTests : GameTest
{
	static Connectivity Side(ConnectivityState state) => new Connectivity { connectivity = state };

	/// <summary>
	/// The setup runs right after the arena scene's own loader, so its field changes are in place
	/// when the arena starts.
	/// </summary>
	static RandomMapTileDesc[,] ArenaWith(Action<RandomMapManager> setup)
	{
		var arena = Engine.Scenes[3];
		Engine.Scenes[3] = () =>
		{
			arena();
			setup(GameObject.Find("RandomMapManager").GetComponent<RandomMapManager>());
		};
		StartArena();
		return Field<RandomMapTileDesc[,]>(RandomMapManager.Get(), "map");
	}

	[Fact]
	public void ConnectedSidesJoinWhileWallsAndDeadEndsLeadNowhereAlsoWhenRotated()
	{
		var tile = new GameObject("Tile").AddComponent<TileDefinition>();
		tile.TopI = tile.TopII = Side(ConnectivityState.connected1);
		tile.RightI = tile.RightII = Side(ConnectivityState.semi);
		tile.BottomI = tile.BottomII = Side(ConnectivityState.connected2);
		tile.LeftI = tile.LeftII = Side(ConnectivityState.no);
		var desc = new RandomMapTileDesc(tile);
		// Either half of a connected side returns both halves of that side.
		Assert.Equal(new[] { ConnectionDirections.TopI, ConnectionDirections.TopII }, desc.GetConnected(ConnectionDirections.TopII));
		// A side marked "no" leads nowhere.
		Assert.Empty(desc.GetConnected(ConnectionDirections.LeftI));
		// A "semi" side also leads nowhere.
		Assert.Empty(desc.GetConnected(ConnectionDirections.RightI));
		Assert.Equal(new[] { ConnectionDirections.BottomI, ConnectionDirections.BottomII }, desc.GetConnected(ConnectionDirections.BottomI));
		// Any GetConnected call marks the tile visited, even one that returns nothing.
		Assert.False(desc.WasVisited());
		desc.GetConnected(ConnectionDirections.RightII);
		Assert.True(desc.WasVisited());

		var turned = new RandomMapTileDesc(tile);
		// A quarter turn moves the connected top onto the left; the semi right and the "no" left
		// land on top and bottom.
		turned.SetRotation(90);
		Assert.Equal(new[] { ConnectionDirections.LeftI, ConnectionDirections.LeftII }, turned.GetConnected(ConnectionDirections.LeftI));
		Assert.Empty(turned.GetConnected(ConnectionDirections.BottomI));
		Assert.Empty(turned.GetConnected(ConnectionDirections.TopI));
	}

	[Fact]
	public void MirroredArenaHasTheSameTileTurnedHalfwayOppositeEachTile()
	{
		var map = ArenaWith(m => Engine.SetField(m, "mirror", true));
		for (int x = 0; x < 3; x++)
			for (int y = 0; y < 2; y++)
			{
				// The 3x2 grid mirrors through its centre: (x, y) pairs with (2 - x, 1 - y).
				Assert.Same(map[x, y].GetTileDefinition(), map[2 - x, 1 - y].GetTileDefinition());
				Assert.Equal(ConnectionDirectionHelper.NormalizeAngle(map[x, y].GetRotation() + 180), map[2 - x, 1 - y].GetRotation());
			}
	}

	[Fact]
	public void TilesWithSpawnsAreTakenUntilTheMinimumOfSpawnPositions()
	{
		// Twelve spawn positions are more than the six tiles can offer without every one being a
		// spawn tile.
		var map = ArenaWith(m => Engine.SetField(m, "minSpawnPositions", 12));
		foreach (var tile in map)
			Assert.Same(GameScenes.prefabs.spawnTile, tile.GetTileDefinition());
	}

	[Fact]
	public void PositionsThatNoTileFitsGetTheEmptyTile()
	{
		// The spawn tile is made semi on every side, so it fits no position and the only candidate
		// is gone.
		var deadEnd = GameScenes.prefabs.spawnTile;
		foreach (ConnectionDirections direction in Enum.GetValues(typeof(ConnectionDirections)))
			Engine.SetField(deadEnd, ConnectionDirectionHelper.ToString(direction), Side(ConnectivityState.semi));
		var map = ArenaWith(m =>
		{
			Engine.SetField(m, "minSpawnPositions", 0);
			Engine.SetField(m, "tileCollection", new System.Collections.Generic.List<TileDefinition> { deadEnd });
		});
		foreach (var tile in map)
			Assert.Same(GameScenes.prefabs.emptyTile, tile.GetTileDefinition());
	}
}
