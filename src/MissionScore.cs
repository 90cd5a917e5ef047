using UnityEngine;

public class MissionScore : MonoBehaviour
{
	[SerializeField]
	private SpriteText		_score;
	[SerializeField]
	private SpriteText		_destScore;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// "n0" adds group separators and drops decimals, e.g. 1500 and 20000 show as "1,500" and "/
	/// 20,000".
	/// </summary>
	public void SetMissionScore (int score, int destScore)
	{
		_score.Text = string.Format("{0}", score.ToString("n0"));
		_destScore.Text = "/ " + string.Format("{0}", destScore.ToString("n0"));
	}
}
