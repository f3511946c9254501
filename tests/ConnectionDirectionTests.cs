using System;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ConnectionDirectionTests
{
	[Fact]
	public void OppositeDirectionsPairTheOtherHalfAcrossTheSide()
	{
		// Every direction must pair with a partner on the other half of the facing side, and
		// pairing twice must return the start.
		foreach (ConnectionDirections direction in Enum.GetValues(typeof(ConnectionDirections)))
		{
			ConnectionDirections opposite = ConnectionDirectionHelper.GetOppositeDirection(direction);
			Assert.Equal(direction, ConnectionDirectionHelper.GetOppositeDirection(opposite));
			// The two halves of a side differ in parity, so a direction and its opposite never
			// share it.
			Assert.NotEqual((int)direction % 2, (int)opposite % 2);
			Assert.Equal(180, ConnectionDirectionHelper.NormalizeAngle(ConnectionDirectionHelper.GetAngleFromDirection(direction) - ConnectionDirectionHelper.GetAngleFromDirection(opposite)));
		}
		// TopI faces BottomII, not BottomI.
		Assert.Equal(ConnectionDirections.BottomII, ConnectionDirectionHelper.GetOppositeDirection(ConnectionDirections.TopI));
	}

	[Fact]
	public void AnglesTurnIntoDirectionsAndBack()
	{
		// Angles outside one turn are wrapped first: -270 lands where 90 does and 720 where 0
		// does.
		Assert.Equal(ConnectionDirections.LeftI, ConnectionDirectionHelper.GetDirectionFromAngle(-270, true));
		Assert.Equal(ConnectionDirections.RightII, ConnectionDirectionHelper.GetDirectionFromAngle(-90, false));
		Assert.Equal(ConnectionDirections.TopI, ConnectionDirectionHelper.GetDirectionFromAngle(720, true));
		foreach (ConnectionDirections direction in Enum.GetValues(typeof(ConnectionDirections)))
		{
			int angle = ConnectionDirectionHelper.GetAngleFromDirection(direction);
			// The flag picks the half; here it is true exactly for the even enum values.
			Assert.Equal(direction, ConnectionDirectionHelper.GetDirectionFromAngle(angle, (int)direction % 2 == 0));
		}
	}
}
