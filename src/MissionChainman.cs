/*
 * Shows the remaining chain count, plays a one-shot hurt clip when the count is below the total,
 * and reports the image position as the goal for any arguments.
 */
using UnityEngine;
using System.Collections;


public class MissionChainman : MonoBehaviour {
	[SerializeField]
	private Transform				_transImage;

	[SerializeField]
	private SpriteText				_remainChainman;

	[SerializeField]
	private Animation				_chainManAnim;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	private void OnDestroy(){
		_transImage = null;
		_remainChainman = null;
		_chainManAnim = null;
	}
	
	public void SetMissionChainman(int remain, int total){
		_remainChainman.Text = remain.ToString ();

		// 5 of 5 plays nothing, while 4 of 5 plays the clip.
		if (remain < total)
			StartCoroutine (PlayChainManAnim ());
	}
	
	public Vector3 GetGoalPosition(MissionType type, int index){
		return _transImage.position;
	}

	IEnumerator PlayChainManAnim(){
		if (!_chainManAnim.gameObject.activeSelf)
			_chainManAnim.gameObject.SetActive(true);

		_chainManAnim.Play("ChainManHurt");
		
		// Waits for the clip's length, then hides the animation object so it is visible only while
		// playing.
		yield return new WaitForSeconds(_chainManAnim["ChainManHurt"].length);
		
		_chainManAnim.gameObject.SetActive(false);
	}
}
