using UnityEngine;

public class MissionChoco : MonoBehaviour {
	[SerializeField]
	private SpriteText			_count;
	[SerializeField]
	private PackedSprite		_spriteCheck;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public void SetMissionChoco(int count){
		// Zero or a negative count shows the check mark and blanks the number.
		if (count <= 0) {
						_spriteCheck.Hide (false);
						_count.Text = "";
				} else {
						_spriteCheck.Hide (true);
						_count.Text = count.ToString ();
				}
	}
}
