/*
 * A HorizontalDeco that plays a looping sprite animation. Its frame rate and sprite name prefix
 * are stored in a SpriteData. W and S change the frame rate by one within 1 to 60, and BackSpace
 * resets it to 10.
 */
using UnityEngine;

public class HorizontalSprite : HorizontalDeco
{
	public const int MAX_FPS = 60;
	public const int MIN_FPS = 1;

	[SerializeField]
	private UISpriteAnimation _ani;
	private int _defaultFPS = 10;

	public UISpriteAnimation ani
	{
		get { return _ani; }
	}
	public override void Init(LobbyData data, Transform anchor, HorizontalStage control = null)
	{
		base.Init(data, anchor, null);
		// The cast requires callers to pass a SpriteData.
		SpriteData spriteData = (SpriteData)data;
		ani.framesPerSecond = spriteData.fps;
		ani.namePrefix = spriteData.spriteName;
		ani.loop = true;
		ani.loopCount = -1;
	}


	public override LobbyData MakeNewData() {
		return new SpriteData();
	}
	public override LobbyData GetData()
	{
		// The cast requires base.GetData to return a SpriteData, such as the one MakeNewData
		// creates.
		SpriteData data = (SpriteData)base.GetData();
		data.fps = ani.framesPerSecond;
		data.spriteName = ani.namePrefix;
		return data;
	}
	public override void OnDestroy()
	{
		base.OnDestroy();
		_ani = null;
	}

	public override void OnButtonW()
	{
		int fps = ani.framesPerSecond;
		fps++;
		if (fps > MAX_FPS) fps = MAX_FPS;
		ani.framesPerSecond = fps;
	}
	public override void OnButtonS()
	{
		int fps = ani.framesPerSecond;
		fps--;
		if (fps < MIN_FPS) fps = MIN_FPS;
		ani.framesPerSecond = fps;
	}
	public override void OnButtonBackSpace()
	{
		base.OnButtonBackSpace();
		ani.framesPerSecond = _defaultFPS;
	}
}
