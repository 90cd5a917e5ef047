/*
 * Publishes the most recently awakened instance as a static singleton exposing the anchor and UI
 * root. Destroying any instance clears it.
 */
using UnityEngine;

public class Tutorial_Root : MonoBehaviour {
	[SerializeField]
	private Transform		_anchor;
	[SerializeField]
	private UIRoot			_root;

	public static Tutorial_Root instance{
		get; private set;
	}

	public Transform anchor{
		get { return _anchor; }
	}

	public UIRoot root{
		get { return _root; }
	}
		
	void Awake(){
		instance = this;
	}

	void OnDestroy(){
		instance = null;
		_anchor = null;
		_root = null;
	}
}
