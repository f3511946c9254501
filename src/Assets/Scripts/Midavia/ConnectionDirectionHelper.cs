/*
 * Maps the eight ConnectionDirections values, two per tile side, to resource path names, rotation
 * angles, opposite directions, grid steps and the matching Connectivity of a TileDefinition. The
 * angles are Top 0, Left 90, Bottom 180 and Right 270, and GetDirectionFromAngle inverts
 * GetAngleFromDirection after wrapping the angle with NormalizeAngle. An unknown value logs an
 * error and falls back to a default instead of throwing.
 */
using UnityEngine;

public class ConnectionDirectionHelper
{
	/// <summary>
	/// Builds a resource path by prefixing the name from ToString, e.g. RightII gives
	/// "Borders/RightII"; an unknown value gives just "Borders/".
	/// </summary>
	public static string GetBorderPath(ConnectionDirections direction)
	{
		const string prefix = "Borders/";
		return prefix + ToString(direction);
	}

	public static string ToString(ConnectionDirections direction)
	{
		switch (direction)
		{
			case ConnectionDirections.TopI:
				return "TopI";
			case ConnectionDirections.TopII:
				return "TopII";
			case ConnectionDirections.RightI:
				return "RightI";
			case ConnectionDirections.RightII:
				return "RightII";
			case ConnectionDirections.BottomI:
				return "BottomI";
			case ConnectionDirections.BottomII:
				return "BottomII";
			case ConnectionDirections.LeftI:
				return "LeftI";
			case ConnectionDirections.LeftII:
				return "LeftII";
		}

		return string.Empty;
	}

	/// <summary>
	/// Both halves of a side share one angle; an unknown value logs an error and yields 0.
	/// </summary>
	public static int GetAngleFromDirection(ConnectionDirections direction)
	{
		switch (direction)
		{
			case ConnectionDirections.TopI:
			case ConnectionDirections.TopII:
				return 0;
			case ConnectionDirections.RightI:
			case ConnectionDirections.RightII:
				return 270;
			case ConnectionDirections.BottomI:
			case ConnectionDirections.BottomII:
				return 180;
			case ConnectionDirections.LeftI:
			case ConnectionDirections.LeftII:
				return 90;
		}
		Debug.LogError("odd direction ...");
		return 0;
	}

	public static ConnectionDirections GetDirectionFromAngle(int angle, bool getI)
	{
		angle = NormalizeAngle(angle);
		if(angle == (GetAngleFromDirection(ConnectionDirections.TopI)))
		{
			return (getI) ? ConnectionDirections.TopI : ConnectionDirections.TopII;
		}
		if (angle == (GetAngleFromDirection(ConnectionDirections.LeftI)))
		{
			return (getI) ? ConnectionDirections.LeftI : ConnectionDirections.LeftII;
		}
		if (angle == (GetAngleFromDirection(ConnectionDirections.BottomI)))
		{
			return (getI) ? ConnectionDirections.BottomI : ConnectionDirections.BottomII;
		}
		if (angle == (GetAngleFromDirection(ConnectionDirections.RightI)))
		{
			return (getI) ? ConnectionDirections.RightI : ConnectionDirections.RightII;
		}

		Debug.LogError("odd angle ...");
		return ConnectionDirections.TopI;
	}

	public static ConnectionDirections GetOppositeDirection(ConnectionDirections direction)
	{
		switch (direction)
		{
			case ConnectionDirections.TopI:
				return ConnectionDirections.BottomII;
			case ConnectionDirections.TopII:
				return ConnectionDirections.BottomI;
			case ConnectionDirections.RightI:
				return ConnectionDirections.LeftII;
			case ConnectionDirections.RightII:
				return ConnectionDirections.LeftI;
			case ConnectionDirections.BottomI:
				return ConnectionDirections.TopII;
			case ConnectionDirections.BottomII:
				return ConnectionDirections.TopI;
			case ConnectionDirections.LeftI:
				return ConnectionDirections.RightII;
			case ConnectionDirections.LeftII:
				return ConnectionDirections.RightI;
		}
		Debug.LogError("odd direction ...");
		return ConnectionDirections.TopI;
	}

	/// <summary>
	/// Moves the position one grid cell toward the given side, with y growing upward, e.g. (2,0)
	/// with LeftII becomes (1,0); an unknown value logs an error and leaves the position unchanged.
	/// </summary>
	public static void OffsetPosition(ref Vector2 position, ConnectionDirections direction)
	{
		switch (direction)
		{
			case ConnectionDirections.TopI:
			case ConnectionDirections.TopII:
				position.y = position.y + 1;
				return;
			case ConnectionDirections.RightI:
			case ConnectionDirections.RightII:
				position.x = position.x + 1;
				return;
			case ConnectionDirections.BottomI:
			case ConnectionDirections.BottomII:
				position.y = position.y - 1;
				return;
			case ConnectionDirections.LeftI:
			case ConnectionDirections.LeftII:
				position.x = position.x - 1;
				return;
		}

		Debug.LogError("odd direction ...");
	}

	/// <summary>
	/// Wraps by repeatedly adding or subtracting 360, e.g. 450 gives 90 and -90 gives 270, so the
	/// result lies in 0..359.
	/// </summary>
	public static int NormalizeAngle(int angle)
	{
		while (angle >= 360)
		{
			angle -= 360;
		}
		while (angle < 0)
		{
			angle += 360;
		}
		return angle;
	}

	/// <summary>
	/// Returns the TileDefinition field matching the direction, or null after an error log for an
	/// unknown value.
	/// </summary>
	public static Connectivity GetConnectivityData(ConnectionDirections direction, TileDefinition definition)
	{
		switch (direction)
		{
			case ConnectionDirections.TopI:
				return definition.TopI;
			case ConnectionDirections.TopII:
				return definition.TopII;
			case ConnectionDirections.RightI:
				return definition.RightI;
			case ConnectionDirections.RightII:
				return definition.RightII;
			case ConnectionDirections.BottomI:
				return definition.BottomI;
			case ConnectionDirections.BottomII:
				return definition.BottomII;
			case ConnectionDirections.LeftI:
				return definition.LeftI;
			case ConnectionDirections.LeftII:
				return definition.LeftII;
		}

		Debug.LogError("odd direction ...");
		return null;
	}
}
