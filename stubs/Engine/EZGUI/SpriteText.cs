// Stand-in for SpriteManager2's SpriteText: a text in a bitmap font, with its colour and clipping.
using UnityEngine;

public class SpriteText : MonoBehaviour
{
	public string text = "";
	public Color color = Color.white;
	// The height of a character in world units; a character is half as wide.
	public float characterSize = 1f;

	public string Text { get { return text; } set { text = value ?? ""; } }

	public Color Color { get { return color; } set { color = value; } }

	public bool Clipped { get; set; }

	public Rect3D ClippingRect { get; set; }

	public float GetWidth(string str) { return (str ?? "").Length * characterSize * 0.5f; }

	// Nothing is drawn, so there is no mesh to rebuild.
	public void UpdateMesh() { }

	public virtual void Start() { }
}
