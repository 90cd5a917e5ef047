/*
 * Runs a one-shot reward roulette. SetInfo lays out five possible rewards, finds the slot holding
 * the gathered reward and starts a chain of steps: a start animation, a looping spin until the
 * player presses the button, a rotation onto the winning slot, an end animation and the result
 * display. isTouched is the only link between the button handler and the waiting coroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RoulettePopup : LPCommonPopup
{
	[SerializeField] private UILabel _labelDesc;
	[SerializeField] private GameObject _roulette;
	[SerializeField] private Animation _animRoulette;
	[SerializeField] private GameObject _resultEffect;
	[SerializeField] private UITexture _imageResult;
	[SerializeField] private UILabel _labelResult;
	[SerializeField] private UISprite _imageResultStar;
	[SerializeField] private UITexture[] _imageRewards;
	[SerializeField] private UILabel[] _labelRewards;
	[SerializeField] private UISprite[] _imageStars;
	[SerializeField] private UILabel _labelButton;
	[SerializeField] private GameObject _goButton;

	/// <summary>
	/// Index of the winning slot, 0 to 4. It keeps its previous value when no possible reward
	/// matches the gathered type.
	/// </summary>
	private int result = 0;
	private int rewardType;
	private int rewardAmount;
	/// <summary>
	/// Stays false while the wheel loops. The first button press sets it, which ends the loop in
	/// _turnRoulette and makes the next press close the popup.
	/// </summary>
	private bool isTouched = false;

	void OnDestroy ()
	{
		_labelDesc = null;
		_roulette = null;
		_animRoulette = null;
		_resultEffect = null;
		_imageResult = null;
		_labelResult = null;
		_imageResultStar = null;
		_imageRewards = null;
		_labelRewards = null;
		_imageStars = null;
		_labelButton = null;
		_goButton = null;
		base.OnDestroy();
	}

	public void SetInfo (RES_V300_IngredientGatherNotify msg)
	{
		_resultEffect.SetActive(false);
		_animRoulette.transform.localEulerAngles = Vector3.zero;

		rewardType = msg.gathered.type;
		rewardAmount = msg.gathered.amount;

		// When several slots share the gathered type, the last one wins, because the loop keeps
		// overwriting result.
		for (int i=0; i<5; i++)
		{
			if (msg.possibleRewards.Count > i)
			{
				var rewardInfo = msg.possibleRewards[i];
				if (rewardInfo != null && msg.gathered.type == rewardInfo.type)
				{
					result = i;
				}
				if( rewardInfo != null )
				{
					LPGameData.instance.SetRewardTexture( rewardInfo.type, _imageRewards[i], false );
					LPGameData.instance.SetRewardGrade( rewardInfo.type, _imageStars[i], LPGameData.GradeSize.Medium );
					_labelRewards[i].gameObject.SetActive( true );
					_labelRewards[i].text = rewardInfo.amount.ToString();
				}
				else
				{
					_imageRewards[i].gameObject.SetActive( false );
					_imageStars[i].gameObject.SetActive( false );
					_labelRewards[i].gameObject.SetActive( false );
				}
			}
			else
			{
				_imageRewards[i].gameObject.SetActive( false );
				_imageStars[i].gameObject.SetActive( false );
				_labelRewards[i].gameObject.SetActive( false );
			}
		}

		_labelButton.text = Localization.Get( "lb_roulette_stop" );
		_labelDesc.text = Localization.Get( "lb_roulette_text_2" );

		isTouched = false;
		TurnRoulette( result );
	}

	public void OnButtonRouletteSound()
	{
		Speaker.instance.Play (SoundTags.LB_FX_COMMON_OK);
	}

	/// <summary>
	/// The button is hidden right after the first press and shown again by ShowResult, so the
	/// closing press can only come after the result is displayed.
	/// </summary>
	public void OnButtonRoulette()
	{
		if( isTouched == true )
		{
			OnClosePopupButtonClicked();
		}
		else
		{
			isTouched = true;
			_goButton.SetActive( false );
			_labelButton.text = Localization.Get( "lobby_ok" );
		}
	}

	void TurnRoulette (int result)
	{
		// Cancels any chain still running from an earlier call, so two chains never wait on
		// isTouched at once.
		StopAllCoroutines ();

		_resultEffect.SetActive (false);
		_animRoulette.transform.localEulerAngles = Vector3.zero;

		// The parameter only reaches ShowResult. The spin angle in Touched reads the field
		// instead, which SetInfo sets to the same value.
		StartCoroutine (_startRoulette (delegate {
			StartCoroutine (_turnRoulette (delegate {
				Touched (delegate {
					StartCoroutine (_endRoulette (delegate {
						ShowResult (result);
					}));
				});
			}));
		}));
	}

	void ShowResult (int result)
	{
		Speaker.instance.Play (SoundTags.IG_FX_ROULETTE_RESULT);

		_resultEffect.SetActive (true);
		// The result view copies the winning slot's texture and amount text, and copies its star
		// only if that slot's star object is active.
		_imageResult.mainTexture = _imageRewards [result].mainTexture;
		_imageResult.MakePixelPerfect ();
		_labelResult.text = _labelRewards [result].text;

		if (_imageStars [result].gameObject.activeSelf) {
			_imageResultStar.gameObject.SetActive (true);
			_imageResultStar.spriteName = _imageStars [result].spriteName;
			_imageResultStar.MakePixelPerfect();
		} else {
			_imageResultStar.gameObject.SetActive (false);
		}

		_goButton.SetActive (true);
		_labelButton.text = Localization.Get ("lobby_ok");

		LPGameData.RewardInfo rewardInfo = LPGameData.instance.GetRewardInfo( (uint)rewardType );
		if( LPGameData.instance.IsTreasureBoxItem(rewardInfo.itemType) ==true )
		{
			_labelDesc.text = Localization.Get( string.Format( Localization.Get ("lb_roulette_treasurebox_text"),
			                                                  LPGameData.instance.GetRewardName( (uint)rewardType ), rewardAmount.ToString() ) );
		}
		else
		{
			_labelDesc.text = Localization.Get( string.Format( Localization.Get ("lb_roulette_reward"),
			                                                  LPGameData.instance.GetRewardName( (uint)rewardType ), rewardAmount.ToString() ) );
		}
	}

	IEnumerator _startRoulette(System.Action next = null)
	{
		yield return new WaitForSeconds (1.0f);
		_animRoulette.Play ("roulette_start");
		yield return new WaitForSeconds (_animRoulette["roulette_start"].length);
		if (next != null) {
			next ();
		}
	}

	IEnumerator _turnRoulette (System.Action next = null)
	{
		_animRoulette ["roulette_ing"].wrapMode = WrapMode.Loop;
		_animRoulette.Play ("roulette_ing");

		// The looping wrap mode keeps the spin running until the press. Switching back to the
		// default mode lets the current cycle finish, and the IsPlaying wait starts the next step
		// only after it ends.
		while (isTouched == false) {
			yield return null;
		}
		_animRoulette ["roulette_ing"].wrapMode = WrapMode.Default;

		while (_animRoulette.IsPlaying ("roulette_ing")) {
			yield return null;
		}
		if (next != null) {
			next ();
		}
	}

	IEnumerator _endRoulette (System.Action next = null)
	{
		_animRoulette.Play ("roulette_end");
		yield return new WaitForSeconds (_animRoulette["roulette_end"].length);

		if (next != null) {
			next ();
		}
	}

	void Touched (System.Action next = null)
	{
		// Integer Random.Range excludes its upper bound, so turn is always 4 and the spin lasts
		// 0.5 * 4 = 2 seconds.
		int turn = UnityEngine.Random.Range(4, 5);
		Logger.Log("turn : " + turn);

		Vector3 start = new Vector3 (0f, 0f, 0f);
		// Each of the five slots spans 72 degrees, and the extra 36 aims at the slot's centre
		// after the full turns. For result 2 the z angle is -(144 + 1440 + 36) = -1620.
		Vector3 end = new Vector3 (0f, 0f, -(result * 72 + (360 * turn) + 36));
		Logger.Log("end : " + end);

		float duration = 0.5f * turn;

		Speaker.instance.PlayLoop(SoundTags.IG_FX_ROULETTE_SPIN);
		AnimateRotationEuler.Do (_roulette, EZAnimation.ANIM_MODE.By, start, end, EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.SinusoidalOut), duration, 0f, null, delegate(EZAnimation anim) {
			// The looping spin sound stops once the rotation completes, before the chain moves on
			// to the end animation.
			if(Speaker.instance.isPlaying(SoundTags.IG_FX_ROULETTE_SPIN) == true)
			{
				Speaker.instance.StopLoop(SoundTags.IG_FX_ROULETTE_SPIN);
			}

			if (next != null)
			{
				next ();
			}
		});
	}
}
