/*
 * Darkens an 800 by 1136 unit screen, centred on the origin, everywhere except one rectangular
 * opening. SetArea puts the center sprite on the opening and a light sprite 25 units larger on
 * each axis around it. Four textures fill the space from the opening to each screen edge: left and
 * right are as tall as the opening, and top and bottom span the full width. A width or height of
 * zero or less shows only the plain background object instead.
 */
using UnityEngine;

public class HighlightArea : MonoBehaviour
{
	private const int SCRREN_WIDTH = 800;
	private const int SCREEN_HEIGHT = 1136;

	[SerializeField]
	private UISprite _center;

	[SerializeField]
	private UISprite _light;

	[SerializeField]
	private UITexture _left;

	[SerializeField]
	private UITexture _right;

	[SerializeField]
	private UITexture _top;

	[SerializeField]
	private UITexture _bottom;

	[SerializeField]
	private GameObject _bg;

	private void OnDestroy()
	{
		_center = null;
		_light = null;
		_left = null;
		_right = null;
		_top = null;
		_bottom = null;
		_bg = null;
	}

	/// <summary>
	/// x and y are the centre of the opening. Edges use integer halves, so a width of 201 puts the
	/// edges at x-100 and x+100.
	/// </summary>
	public void SetArea(int x, int y, int width, int height)
	{
		Logger.Log("x  : " + x + ", y : " + y + ", width : " + width + ", height : " + height);
		if (width <= 0 || height <= 0) {
			_bg.SetActive(true);
			_center.gameObject.SetActive(false);
			_light.gameObject.SetActive(false);
			_left.gameObject.SetActive(false);
			_right.gameObject.SetActive(false);
			_top.gameObject.SetActive(false);
			_bottom.gameObject.SetActive(false);
			return;
		} else {
			_bg.SetActive(false);
			_center.gameObject.SetActive(true);
			_light.gameObject.SetActive(true);
			_left.gameObject.SetActive(true);
			_right.gameObject.SetActive(true);
			_top.gameObject.SetActive(true);
			_bottom.gameObject.SetActive(true);
		}

		// The bounds are half the screen constants, which keeps the centre on screen before the
		// edges are worked out.
		x = Mathf.Clamp(x, -400, 400);
		y = Mathf.Clamp(y, -568, 568);
		width = Mathf.Clamp(width, 0, SCRREN_WIDTH);
		height = Mathf.Clamp(height, 0, SCREEN_HEIGHT);

		_center.transform.localPosition = new Vector2(x, y);
		_center.width = width;
		_center.height = height;

		_light.transform.localPosition = new Vector2(x, y);
		_light.width = width + 25;
		_light.height = height + 25;

		// A side strip is hidden once the opening reaches that screen edge, because its width
		// would be zero or less. For example, x=-300 and width=200 put the left edge at -400, so
		// only the right strip stays, 400-(-200)=600 wide.
		if (width == SCRREN_WIDTH) {
			_left.gameObject.SetActive(false);
			_right.gameObject.SetActive(false);
		} else if ((x - width / 2) <= -400) {
			_left.gameObject.SetActive(false);
			_right.gameObject.SetActive(true);
		} else if ((x + width / 2) >= 400) {
			_left.gameObject.SetActive(true);
			_right.gameObject.SetActive(false);
		} else {
			_left.gameObject.SetActive(true);
			_right.gameObject.SetActive(true);
		}

		if (height == SCREEN_HEIGHT) {
			_top.gameObject.SetActive(false);
			_bottom.gameObject.SetActive(false);
		} else if ((y - height / 2) <= -568) {
			_top.gameObject.SetActive(true);
			_bottom.gameObject.SetActive(false);
		} else if ((y + height / 2) >= 568) {
			_top.gameObject.SetActive(false);
			_bottom.gameObject.SetActive(true);
		} else {
			_top.gameObject.SetActive(true);
			_bottom.gameObject.SetActive(true);
		}

		// Each side strip is anchored at the opening's edge and sized out to the screen edge. For
		// example, x=100 and width=200 give a left strip at 0 that is 400 wide and a right strip
		// at 200 that is 200 wide.
		if (_left.gameObject.activeSelf) {
			_left.transform.localPosition = new Vector2(x - width / 2, y);
			_left.width = 400 + (x - width / 2);
			_left.height = height;
		}

		if (_right.gameObject.activeSelf) {
			_right.transform.localPosition = new Vector2(x + width / 2, y);
			_right.width = 400 - (x + width / 2);
			_right.height = height;
		}

		// Top and bottom work the same way on y. For example, y=0 and height=200 give a top strip
		// at 100 and a bottom strip at -100, each 568-100=468 tall.
		if (_top.gameObject.activeSelf) {
			_top.transform.localPosition = new Vector2(0, y + height / 2);
			_top.width = SCRREN_WIDTH;
			_top.height = 568 - (y + height / 2);
		}

		if (_bottom.gameObject.activeSelf) {
			_bottom.transform.localPosition = new Vector2(0, y - height / 2);
			_bottom.width = SCRREN_WIDTH;
			_bottom.height = 568 + (y - height / 2);
		}
	}
}
