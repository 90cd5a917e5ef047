/*
 * Lays out up to four BlockItem icons as children, one per mission objective, and answers
 * goal-position lookups by asking each icon in turn.
 */
using UnityEngine;
using System.Collections.Generic;

public class MissionBlock : MonoBehaviour {
	public GameObject	_blockItem;

	private List<BlockItem>		_block = new List<BlockItem>();

	void Start () {
	}

	void Update () {
	}

	public void OnDestroy(){
		RemoveMissionBlock ();
		_blockItem = null;
		_block = null;
	}

	public void RemoveMissionBlock(){
		if (_block != null && _block.Count > 0) {
						foreach (BlockItem item in _block){
								if( item != null )
										Destroy (item.gameObject);
						}
						_block.Clear ();
				}
	}

	/// <summary>
	/// Old items are destroyed first, and objectives past the fourth are ignored. One item sits at
	/// (5, 13) and two share the row y = 13. With three, the third is centered below a full top
	/// row. Four fill the 2x2 grid.
	/// </summary>
	public void SetMissionBlock(MissionType type, List<Mission.Objective> list){
		RemoveMissionBlock ();
		if (list == null || list.Count == 0)
						return;
		for (int i = 0; i < 4; i++){
			if (list.Count > i){
				GameObject go = NGUITools.AddChild(gameObject, _blockItem);
				switch (i){
				case 0:
					if (list.Count == 1)
						go.transform.localPosition	= new Vector3(5, 13, 0);
					else if (list.Count == 2)
						go.transform.localPosition	= new Vector3(-35, 13, 0);
					else
						go.transform.localPosition	= new Vector3(-35, 47, 0);
					break;
				case 1:
					if (list.Count == 2)
						go.transform.localPosition = new Vector3(44, 13, 0);
					else
						go.transform.localPosition = new Vector3(44, 47, 0);
					break;
				case 2:
					if (list.Count == 3)
						go.transform.localPosition = new Vector3(5, -22, 0);
					else
						go.transform.localPosition = new Vector3(-35, -22, 0);
					break;
				case 3:
					go.transform.localPosition = new Vector3(44, -22, 0);
					break;
				}

				BlockItem blockItem = go.GetComponent<BlockItem>();
				blockItem.SetBlockItem(type, list[i].category);
				blockItem.SetCount(list[i].count);
				_block.Add(blockItem);
			}
		}
	}

	/// <summary>
	/// Returns the first non-zero position, or Vector3.zero if no item matches.
	/// </summary>
	public Vector3 GetGoalPosition(MissionType type, int index){
		Vector3 vec = Vector3.zero;
		foreach (BlockItem item in _block){
			vec = item.GetGoalPosition(type, index);

			if (vec != Vector3.zero)
				break;
		}

		return vec;
	}
}
