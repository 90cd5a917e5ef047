/*
 * Shows a boss's HP as text and stores its category. Its goal position is always the sprite's,
 * whatever arguments are passed.
 */
using UnityEngine;

public class MissionBoss : MonoBehaviour {
	[SerializeField]
	private SpriteText				_bossHP;
	[SerializeField]
	private PackedSprite			_sprite;


	private BossCategory	_category;
	public BossCategory category{
		get{return _category;}
		set{_category = value;}
	}
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	private	void OnDestroy(){
		_bossHP = null;
		_sprite = null;
	}

	public void SetMissionBoss(BossCategory bossCategory, int cur, int total){
		category = bossCategory;
		// For example, cur 3 and total 10 show "3 / 10".
		_bossHP.Text = string.Format("{0} / {1}", cur, total);
	}

	public Vector3 GetGoalPosition(MissionType type, int index){
		return _sprite.transform.position;
	}
}
