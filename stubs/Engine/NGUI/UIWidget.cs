// Stand-in for NGUI's widgets: UIWidget and the label, sprite and texture that keep what the code sets on them.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	public Color color = Color.white;
	public int depth;
	public Pivot pivot = Pivot.Center;
	int _width = 100, _height = 100;

	public float alpha
	{
		get { return color.a; }
		set { color.a = value; }
	}

	public int width { get { return _width; } set { _width = Mathf.Max(value, 2); } }

	public int height { get { return _height; } set { _height = Mathf.Max(value, 2); } }

	public Vector2 localSize { get { return new Vector2(width, height); } }

	// The widget's corners (left, bottom, right, top) in its own space, placed by the pivot.
	public Vector4 drawingDimensions
	{
		get
		{
			int p = (int)pivot;
			float left = -(p % 3) * 0.5f * width;
			float bottom = -(2 - p / 3) * 0.5f * height;
			return new Vector4(left, bottom, left + width, bottom + height);
		}
	}

	public void SetDimensions(int w, int h)
	{
		width = w;
		height = h;
	}

	// Sizes the widget to its content; a plain widget has none.
	public virtual void MakePixelPerfect() { }

	// Nothing is drawn, so there is nothing to rebuild.
	public void MarkAsChanged() { }

	public void ParentHasChanged() { }

	protected virtual void OnDisable() { }
}

public static class NGUIText
{
	public enum Alignment { Automatic, Left, Center, Right, Justified }

	// The size that a text takes: each character half the font size wide, each line one font size high.
	internal static Vector2 Measure(string text, int fontSize, int spacingX, int spacingY)
	{
		string[] lines = (text ?? "").Split('\n');
		int longest = 0;
		foreach (string line in lines) longest = Mathf.Max(longest, line.Length);
		return new Vector2(longest * (fontSize / 2 + spacingX), lines.Length * (fontSize + spacingY));
	}
}

public class UILabel : UIWidget
{
	public string text = "";
	public int fontSize = 20;
	public Color effectColor = Color.black;
	public NGUIText.Alignment alignment = NGUIText.Alignment.Automatic;
	public int spacingX;
	public int spacingY;

	public void AssumeNaturalSize()
	{
		Vector2 size = NGUIText.Measure(text, fontSize, spacingX, spacingY);
		SetDimensions((int)size.x, (int)size.y);
	}

	public override void MakePixelPerfect() { AssumeNaturalSize(); }
}

// One sprite of an atlas: its name and size in pixels.
public class UISpriteData
{
	public string name = "";
	public int width;
	public int height;
}

public class UIAtlas : MonoBehaviour
{
	public List<UISpriteData> spriteList = new List<UISpriteData>();

	public UISpriteData GetSprite(string name)
	{
		foreach (UISpriteData sprite in spriteList)
			if (sprite.name == name) return sprite;
		return null;
	}
}

public class UISprite : UIWidget
{
	public enum Flip { Nothing, Horizontally, Vertically, Both }

	public enum FillDirection { Horizontal, Vertical, Radial90, Radial180, Radial360, Radial90LT, Radial90RT, Radial90RB, Radial90LB }

	public UIAtlas atlas;
	public string spriteName = "";
	public Flip flip = Flip.Nothing;
	public FillDirection fillDirection = FillDirection.Radial360;
	public bool invert;
	float _fillAmount = 1f;

	public float fillAmount { get { return _fillAmount; } set { _fillAmount = Mathf.Clamp01(value); } }

	// The art is missing: a sprite that no atlas holds is a blank one of the widget's size.
	public UISpriteData GetAtlasSprite()
	{
		UISpriteData sprite = atlas == null ? null : atlas.GetSprite(spriteName);
		return sprite ?? new UISpriteData { name = spriteName, width = width, height = height };
	}

	public override void MakePixelPerfect()
	{
		UISpriteData sprite = GetAtlasSprite();
		if (sprite != null) SetDimensions(sprite.width, sprite.height);
	}
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
	public Material material = new Material();

	public override void MakePixelPerfect()
	{
		if (mainTexture != null) SetDimensions(mainTexture.width, mainTexture.height);
	}
}
