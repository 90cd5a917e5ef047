/*
 * Sizes this widget to the target widget's size plus a margin, never below a minimum, every frame
 * and also in the editor.
 */
using UnityEngine;

[ExecuteInEditMode]
public class NGUISpriteResizer : MonoBehaviour
{
	[SerializeField]
	private Vector2 _minSize;

	[SerializeField]
	private Vector2 _margin;

	[SerializeField]
	private UIWidget _targetWidget;

	private UIWidget _thisWidget;

	void Awake()
	{
		_thisWidget = GetComponent<UIWidget>();
	}

	// Update is called once per frame
	void Update ()
	{
		if( null == _targetWidget || null == _thisWidget )
		{
			return;
		}
		// Target 120, margin 20 and minimum 200 give 200; the float is truncated to int.
		_thisWidget.width = (int)Mathf.Max(_targetWidget.width+_margin.x,_minSize.x);
		_thisWidget.height = (int)Mathf.Max(_targetWidget.height+_margin.y,_minSize.y);
	}
}
