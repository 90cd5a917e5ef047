/*
 * Scrolls a notice label leftward like a ticker. SetNotice, run from Start, places the transform
 * at label width + 20. Update then moves it left by _speed units per second, jumping back to the
 * start once the label's x reaches -width - 20. For example, a width of 300 scrolls from 320 to
 * -320.
 */
using UnityEngine;

public class SlideNotice : MonoBehaviour
{

	public UILabel _noticeLabel;
	public Transform _noticeTrs;
	
	private float _startPos;
	private float _endPos;
	
	private bool _sliding;
	
	private float _speed = 20f;
	
	
	private void Start()
	{
		SetNotice();
	}

	void OnDestroy()
	{
		_noticeLabel = null;
		_noticeTrs = null;
	}
	
	
	public void SetNotice()
	{
		_noticeLabel.text = _noticeLabel.text;
		
		_startPos = _noticeLabel.width + 20;
		_endPos = -_noticeLabel.width - 20;
		
		Vector3 pos = _noticeTrs.localPosition;
		pos.x = _startPos;
		_noticeTrs.localPosition = pos;

		_sliding = true;
	}
	
	
	private void Update()
	{
		if(_sliding)
		{
			// The test reads the label's own transform while the move is applied to _noticeTrs.
			if(_endPos < _noticeLabel.transform.localPosition.x)
			{
				Vector3 pos = _noticeTrs.localPosition;
				pos.x -= Time.deltaTime * _speed;
				_noticeTrs.localPosition = pos;
			}
			else
			{
				Vector3 pos = _noticeTrs.localPosition;
				pos.x = _startPos;
				_noticeTrs.localPosition = pos;
			}
		}
	}
}
