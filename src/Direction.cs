/// <summary>
/// Sides of a chain piece that link to a neighbour, as flags (BaseHold.UpdateBaseHoldInfo sets them by these values).
/// </summary>
[System.Flags]
public enum Direction
{
	Up = 1,
	Down = 2,
	LeftUp = 4,
	RightUp = 8,
	LeftDown = 16,
	RightDown = 32,
}
