// no: a wall, empty: open, semi: a dead end, connectedN: joined to the sides with the same N
public enum ConnectivityState
{
	no,
	empty,
	semi,
	connected1,
	connected2,
	connected3,
	connected4
}
