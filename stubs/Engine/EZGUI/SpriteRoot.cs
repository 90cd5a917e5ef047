// Stand-in for SpriteManager2's sprite bases (SpriteRoot, SpriteBase, Sprite): a sprite's colour, size, visibility and clipping.
using System;
using UnityEngine;

public class SpriteRoot : MonoBehaviour
{
	public Color color = Color.white;
	public float width;
	public float height;
	SpriteMesh _spriteMesh = new SpriteMesh();
	bool _hidden;

	public Color Color { get { return color; } set { SetColor(value); } }

	public SpriteMesh spriteMesh { get { return _spriteMesh; } }

	public bool Clipped { get; set; }

	public Rect3D ClippingRect { get; set; }

	public void SetColor(Color c)
	{
		color = c;
		_spriteMesh.UpdateColors(c);
	}

	public void SetSize(float w, float h)
	{
		width = w;
		height = h;
	}

	public void Hide(bool hide) { _hidden = hide; }

	public bool IsHidden() { return _hidden; }

	public virtual void Start() { }

	public virtual void OnDestroy() { }
}

// The mesh that would draw a sprite: it keeps the colour given to its corners.
[Serializable]
public class SpriteMesh
{
	public Color color = Color.white;

	public void UpdateColors(Color c) { color = c; }
}

// A rectangle in space given by three corners, as used to clip sprites.
public struct Rect3D
{
	Vector3 _topLeft, _topRight, _bottomLeft;

	public void FromPoints(Vector3 topLeft, Vector3 topRight, Vector3 bottomLeft)
	{
		_topLeft = topLeft;
		_topRight = topRight;
		_bottomLeft = bottomLeft;
	}

	public void MultFast(Matrix4x4 matrix)
	{
		_topLeft = matrix.MultiplyPoint3x4(_topLeft);
		_topRight = matrix.MultiplyPoint3x4(_topRight);
		_bottomLeft = matrix.MultiplyPoint3x4(_bottomLeft);
	}
}

public class SpriteBase : SpriteRoot
{
	public delegate void AnimCompleteDelegate(SpriteBase sprite);

	internal AnimCompleteDelegate _animComplete;

	// Called when a played animation ends.
	public void SetAnimCompleteDelegate(AnimCompleteDelegate del) { _animComplete = del; }
}

// A sprite that shows one area of its texture, given in pixels.
public class Sprite : SpriteBase
{
	public Vector2 lowerLeftPixel;
	public Vector2 pixelDimensions;

	public void SetLowerLeftPixel(int x, int y) { lowerLeftPixel = new Vector2(x, y); }

	public void SetPixelDimensions(int w, int h) { pixelDimensions = new Vector2(w, h); }
}
