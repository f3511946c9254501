// the I halves have even values: RandomMapTileDesc tells them from the II halves that way
public enum ConnectionDirections
{
	TopI,
	TopII,
	RightI,
	RightII,
	BottomI,
	BottomII,
	LeftI,
	LeftII
}
