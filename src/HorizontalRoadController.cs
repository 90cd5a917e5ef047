/*
 * Keeps an ordered list of HorizontalRoad segments that make up one path, taken from and returned
 * to the flyweight pool of NewLobbyControl.instance. The value property spreads one progress value
 * over all segments. GetPosition turns the same value into a point, where the ignition object is
 * placed. Editing extends the path from its last segment, cuts it from an index to the end, or
 * drags it with the right mouse button. UpdateMove then moves the drag offset into the children.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HorizontalRoadController : MonoBehaviour
{
	private Camera _camera;
	[SerializeField]
	private GameObject _ignition;
	private GameObject _arrow;
	private float _value;
	/// <summary>
	/// Each road's index equals its position in this list, because roads are added with the count
	/// as their index and removed only from the tail.
	/// </summary>
	private List<HorizontalRoad> _lstRoad = new List<HorizontalRoad>();
	private string _prefix = string.Empty;
	public string prefix
	{
		get { return _prefix; }
		set { _prefix = value; }
	}
	public List<HorizontalRoad> GetRoads()
	{
		return _lstRoad;
	}
	public void Start()
	{
		_camera = NGUITools.FindInParents<Camera>(gameObject);
	}
	public void OnDestroy()
	{
		_camera = null;
		_arrow = null;
		_lstRoad.Clear();
	}
	public float value
	{
		// Example with 3 roads and value 0.5: val is 1.5, so the roads get 1, 0.5 and 0. The
		// ignition shows only when the value is strictly between 0 and 1.
		set
		{
			_value = value;
			float val = value * _lstRoad.Count;
			for (int i = 0; i < _lstRoad.Count; i++)
			{
				_lstRoad[i].value = Mathf.Min(1.0f, val);
				val = Mathf.Max(val - 1.0f, 0.0f);
			}
			if (_ignition != null)
			{
				if (_value > 0.0f && _value < 1.0f)
				{
					if (!_ignition.activeSelf)
						_ignition.SetActive(true);
					_ignition.transform.localPosition = GetPosition(_value);
				}
				else
				{
					if (_ignition.activeSelf)
						_ignition.SetActive(false);
				}
			}
		}
		get { return _value; }
	}
	public int GetRoadCount()
	{
		return _lstRoad.Count;
	}
	public RoadData GetData(int index)
	{
		if (index < 0 || index >= _lstRoad.Count) return null;
		return _lstRoad[index].GetData();
	}
	
	public void RemoveAll()
	{
		RemoveArrow();
		if (NewLobbyControl.instance && NewLobbyControl.instance.flyweights)
		{
			foreach (HorizontalRoad road in _lstRoad)
			{
				if (road)
				{
					NewLobbyControl.instance.flyweights.Release(road.gameObject);
				}
			}
		}	
		_lstRoad.Clear();
	}

	public void Remove(int index)
	{
		if (index < 0 || index >= _lstRoad.Count) return;
		// Releases the road at index and every later one, working from the end so the indices
		// still to be visited stay valid.
		for (int i = _lstRoad.Count - 1; i >= index; i--)
		{
			if (NewLobbyControl.instance)
				NewLobbyControl.instance.flyweights.Release(_lstRoad[i].gameObject);
			_lstRoad.RemoveAt(i);
		}
	}
	
	public HorizontalRoad GetLast()
	{
		if (_lstRoad.Count == 0) return null;
		return _lstRoad[_lstRoad.Count - 1];
	}
	public void AddRoad(RoadData data, NewLobbyControl.indexer indexer = NewLobbyControl.indexer.HorizontalRoad)
	{
		if (_lstRoad == null)
		{
			Logger.Log("_lstRoad = null;");
			return;
		}
		if (data == null)
		{
			Logger.Log("data = null;");
			return;
		}
		// Every AddRoad call acquires from the pool first. It returns early, logging the reason,
		// if the acquired object or its HorizontalRoad component is missing.
		GameObject go = (GameObject)NewLobbyControl.instance.flyweights.Acquire((int)indexer);
		if (go == null)
		{
			Logger.Log("HorizontalRoad is null.");
			return;
		}
		HorizontalRoad road = go.GetComponent<HorizontalRoad>();
		if (road == null)
		{
            Logger.Log("road = null;");
			return;
		}
		road.Init(_lstRoad.Count, data, this);
		_lstRoad.Add(road);
	}
	/// <summary>
	/// Adds at most one arrow. It uses the last road's y and z, with x fixed at 260.
	/// </summary>
	public void AddArrow()
	{
		if (_lstRoad == null) return;
		if (_lstRoad.Count == 0) return;
		if (_arrow != null) return;
		HorizontalRoad last = _lstRoad[_lstRoad.Count - 1];
		if (last == null) return;
		GameObject go = (GameObject)NewLobbyControl.instance.flyweights.Acquire((int)NewLobbyControl.indexer.HorizontalArrow);
		if (go != null)
		{
			go.transform.parent = transform;
			go.transform.localScale = Vector3.one;
			Vector3 pos = last.transform.localPosition;
			pos.x = 260f;
			go.transform.localPosition = pos;
			_arrow = go;
			UISprite sprite = go.GetComponentInChildren<UISprite>();
			if (sprite != null)
			{
				sprite.ParentHasChanged();
			}
		}
	}
	public void RemoveArrow()
	{
		if (_arrow == null) return;
		if (NewLobbyControl.instance && NewLobbyControl.instance.flyweights)
		{
			NewLobbyControl.instance.flyweights.Release(_arrow);
		}
		_arrow = null;
	}
	/// <summary>
	/// Extends the path only while the stage tool exists. Nothing can follow a WEST_IN segment, and
	/// WEST_IN itself may only follow a segment whose direction bits are EAST_OUT. Every other
	/// direction goes through GetNextCategory, and the new segment copies the last segment's
	/// prefix.
	/// </summary>
	public void AddRoad(RoadCategory direction)
	{
		if (NewStageLevelTool.instance == null) return;
		HorizontalRoad last = GetLast();
		if (last == null) return;
		if (last.category == RoadCategory.WEST_IN) return;
		RoadCategory nextCategory = RoadCategory.NONE;
		if (direction == RoadCategory.WEST_IN)
		{
			if ((last.category & RoadCategory.DIRECTION) != RoadCategory.EAST_OUT) return;
			nextCategory = direction;
		}
		else
		{
			nextCategory = last.GetNextCategory(direction);
			if (nextCategory == RoadCategory.NONE) return;
		}

		RoadData data = new RoadData();
		data.prefix = last.prefix;
		data.category = (int)nextCategory;
		data.pos = last.GetNextPosition(nextCategory);
		
		AddRoad(data, NewLobbyControl.indexer.HorizontalRoad);
	}
	/// <summary>
	/// Example with 4 roads: val 0.6 gives 2.4, so road 2 at 0.4. val 1 gives 4, which is clamped
	/// to road 3 at 1.
	/// </summary>
	public Vector3 GetPosition(float val)
	{
		if (_lstRoad.Count == 0) return Vector3.zero;
		val = Mathf.Clamp01(val);
		float value = val * _lstRoad.Count;
		int index = (int)value;
		index = Mathf.Clamp(index, 0, _lstRoad.Count - 1);
		float remain = value - index;
		return _lstRoad[index].GetPosition(remain);
	}

	public virtual void OnButtonUpArrow(int index)
	{
	}
	public virtual void OnButtonDownArrow(int index)
	{
	}
	public virtual void OnButtonLeftArrow(int index)
	{
	}
	public virtual void OnButtonRightArrow(int index)
	{
	}
	/// <summary>
	/// The W, S, A, D and C keys ignore index and always extend the path from its last segment.
	/// </summary>
	public virtual void OnButtonW(int index)
	{
		AddRoad(RoadCategory.NORTH_OUT);
	}
	public virtual void OnButtonS(int index)
	{
		AddRoad(RoadCategory.SOUTH_OUT);
	}
	public virtual void OnButtonA(int index)
	{
		AddRoad(RoadCategory.WEST_OUT);
	}
	public virtual void OnButtonD(int index)
	{
		AddRoad(RoadCategory.EAST_OUT);
	}
	public virtual void OnButtonC(int index)
	{
		AddRoad(RoadCategory.WEST_IN);
	}
	public virtual void OnButtonComma(int index)
	{
	}
	public virtual void OnButtonPerid(int index)
	{
	}
	public virtual void OnButtonBackSpace(int index)
	{
	}
	public void OnButtonDelete(int index)
	{
		Remove(index);
	}
	public void OnMouseMove()
	{
		StartCoroutine(_OnMouseMove());
	}
	/// <summary>
	/// Needs _camera from Start. It keeps the offset between the grab point and the object, so the
	/// object does not jump to the cursor. It follows the mouse while the right button is held,
	/// then moves the offset into the children and saves.
	/// </summary>
	private IEnumerator _OnMouseMove()
	{
		Vector3 scrSpace = _camera.WorldToScreenPoint(this.transform.position);
		Vector3 offset = transform.position - _camera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, scrSpace.z));
		while (Input.GetMouseButton(1))
		{
			Vector3 curScreenSpace = new Vector3(Input.mousePosition.x, Input.mousePosition.y, scrSpace.z);
			Vector3 curPosition = _camera.ScreenToWorldPoint(curScreenSpace) + offset;
			transform.position = curPosition;
			yield return null;
		}
		UpdateMove();
		if (HorizontalStageController.instance != null)
		{
			HorizontalStageController.instance.SaveStage();
		}
		yield return null;
	}
	/// <summary>
	/// Puts the controller back at zero and adds its old local offset to each road and each
	/// HorizontalButton child. Each road's dot is then recomputed, because the EAST_OUT and WEST_IN
	/// dots depend on local x.
	/// </summary>
	public void UpdateMove()
	{
		if (_lstRoad.Count == 0) return;
		Vector3 offset = transform.localPosition;
		transform.localPosition = Vector3.zero;
		for (int i = 0; i < _lstRoad.Count; i++)
		{
			_lstRoad[i].transform.localPosition = _lstRoad[i].transform.localPosition + offset;
            _lstRoad[i].AttuneToWindow();
		}

		HorizontalButton[] arButtons = GetComponentsInChildren<HorizontalButton>();
		if (arButtons != null)
		{
			for (int i = 0; i < arButtons.Length; i++)
			{
				arButtons[i].transform.localPosition = arButtons[i].transform.localPosition + offset;
			}
		}
	}
}
