using UnityEngine;

/// <summary>
/// HUD score panel: the score, a star per grade point reached, and the bonus score pop-up.
/// </summary>
public class ScorePack : MonoBehaviour
{
	[SerializeField]
	private SpriteText		_score;
	[SerializeField]
	private PackedSprite[]	_stars;
	[SerializeField]
	private BonusScore		_bonusScore;

	private int[]			_grades = new int[ 3 ];

	public void OnDestroy ()
	{
		_score = null;
		_stars = null;
		_bonusScore = null;
	}

	public void Initialize ()
	{
		_grades = new int[ 3 ];
		_bonusScore.gameObject.SetActive (false);
		SetScore (0);
	}

	public void SetGrade (int gradeA, int gradeB, int gradeC)
	{
		_grades = new int[] { gradeA, gradeB, gradeC };
	}

	/// <summary>
	/// A star shows once the score reaches its grade point; a grade point of 0 is not set yet.
	/// </summary>
	public void SetScore (int score)
	{
		_score.Text = score.ToString ("n0");
		for (int i = 0; i < _stars.Length && i < _grades.Length; ++i) {
			_stars[i].gameObject.SetActive (_grades[i] > 0 && score >= _grades[i]);
		}
	}

	public void SetBonusScore (int bonus)
	{
		_bonusScore.gameObject.SetActive (true);
		_bonusScore.SetScore (bonus);
		_bonusScore._anim.Play ("bonus_score");
	}
}
