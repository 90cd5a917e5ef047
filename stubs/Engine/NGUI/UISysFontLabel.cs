// Stand-in for the UISysFont add-on's label: a widget that shows text in a system font.
using UnityEngine;

public class UISysFontLabel : UIWidget
{
	public string text = "";
	public int fontSize = 20;

	public string Text { get { return text; } set { text = value; } }

	public int textWidth { get { return (int)NGUIText.Measure(text, fontSize, 0, 0).x; } }

	public int textHeight { get { return (int)NGUIText.Measure(text, fontSize, 0, 0).y; } }

	// Nothing is drawn, and the size is measured when asked.
	public void TextUpdate() { }
}
