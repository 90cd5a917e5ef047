/*
 * Shows a bonus score number with a plus sign beside it, and follows a "bonus_score" animation
 * clip.
 */
using UnityEngine;

public class BonusScore : MonoBehaviour
{
	[SerializeField] private PackedSprite	_effect;
	[SerializeField] private SpriteText		_score;
	[SerializeField] private PackedSprite	_plus;
	[SerializeField] public Animation		_anim;

	public void OnDestroy ()
	{
		_effect = null;
		_score = null;
		_plus = null;
		_anim = null;
	}

	public void SetScore (int score)
	{
		Logger.Log("Score = "+score+", plus = "+_plus.width);

		_score.Color = Color.white;
		_score.Text = score.ToString ();
		_score.UpdateMesh ();
		// The plus sign is placed half the rendered width plus 10 to the left. For a rendered
		// width of 60 it lands at x = -40, y = -30.
		_plus.transform.localPosition = new Vector3 (-(_score.GetWidth (score.ToString ()) / 2f + 10f), -30f, 0f);
	}

	public void LateUpdate ()
	{
		// While the clip plays, the color field is written back through the Color property each
		// frame, after animation has run.
		if (_anim.IsPlaying ("bonus_score")) {
			_score.Color = _score.color;
		}
	}
}
