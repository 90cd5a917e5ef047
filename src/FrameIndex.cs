/// <summary>
/// Animation indices of the board pieces' sprites, for PackedSprite.SetFrame.
/// </summary>
public enum FrameIndex
{
	Init = 0,
}
