// Stand-in for the UIDraggablePanel2 add-on to NGUI: a scroll view that makes a list item per entry from a template and fills each through a callback.
using System.Collections.Generic;
using UnityEngine;

public class UIDraggablePanelBase : UIScrollView { }

public class UIDraggablePanel2 : UIDraggablePanelBase
{
	public delegate void ChangeIndexDelegate(LPUIListItem item, int index);

	public GameObject TemplatePrefab;
	// The distance between neighbouring items along the movement.
	public float cellSize = 100f;
	public List<LPUIListItem> mList = new List<LPUIListItem>();
	ChangeIndexDelegate _onChange, _onSave;
	bool _isInitialized;

	public bool isInitialized { get { return _isInitialized; } }

	// Makes count items, each filled by onChange; onSave, if given, is what SaveItem calls.
	public void Init(int count, ChangeIndexDelegate onChange, ChangeIndexDelegate onSave = null)
	{
		RemoveAll();
		_onChange = onChange;
		_onSave = onSave;
		_isInitialized = true;
		UpdateItem(count);
	}

	// Makes or removes items until there are count, then fills each again.
	public void UpdateItem(int count)
	{
		while (mList.Count > count) Drop(mList.Count - 1);
		while (mList.Count < count) mList.Add(Make(mList.Count));
		UpdateItem();
	}

	public void UpdateItem()
	{
		for (int i = 0; i < mList.Count; i++) UpdateItemByIndex(i);
	}

	public void UpdateItemByIndex(int index)
	{
		LPUIListItem item = GetItem(index);
		if (item != null && _onChange != null) _onChange(item, index);
	}

	public LPUIListItem GetItem(int index) { return index >= 0 && index < mList.Count ? mList[index] : null; }

	// The entry at index is gone: the entries after it move up a place, so there is one item
	// fewer and each is filled again.
	public void RemoveAt(int index)
	{
		if (index >= 0 && index < mList.Count) UpdateItem(mList.Count - 1);
	}

	public void RemoveAll()
	{
		while (mList.Count > 0) Drop(mList.Count - 1);
	}

	public void SaveItem()
	{
		if (_onSave == null) return;
		for (int i = 0; i < mList.Count; i++) _onSave(mList[i], i);
	}

	// Puts each item back at its place along the movement.
	public void UpdateCurrentPosition()
	{
		for (int i = 0; i < mList.Count; i++) Place(mList[i], i);
	}

	LPUIListItem Make(int index)
	{
		GameObject go = NGUITools.AddChild(gameObject, TemplatePrefab);
		go.SetActive(true);
		LPUIListItem item = go.GetComponent<LPUIListItem>() ?? go.AddComponent<LPUIListItem>();
		item.SetIndex(index);
		Place(item, index);
		return item;
	}

	void Place(LPUIListItem item, int index)
	{
		item.transform.localPosition = movement == Movement.Horizontal
			? new Vector3(index * cellSize, 0f, 0f)
			: new Vector3(0f, -index * cellSize, 0f);
	}

	void Drop(int index)
	{
		LPUIListItem item = mList[index];
		mList.RemoveAt(index);
		if (item == null) return;
		item.gameObject.SetActive(false);
		Destroy(item.gameObject);
	}
}
