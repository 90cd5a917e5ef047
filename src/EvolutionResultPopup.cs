using UnityEngine;
using System.Collections;

public class EvolutionResultPopup : LPCommonPopup
{
	[SerializeField]
	GameObject _goPrev; //진화 재료(여러 미니몬) 화면
	[SerializeField]
	GameObject _goNext; //진화한 결과 물(미니몬) 화면
	[SerializeField]
	UISprite _stars; //진화한 미니몬의 별 표시(등급)
	[SerializeField]
	Animation _animPrevMinimon; //진화 재료 애니메이션
	[SerializeField]
	Animation _animNextMinimon; //진화한 결과 애니메이션
	[SerializeField]
	UITexture _minimon; //진화 재료 미니몬 이미지 (Prev)
	[SerializeField]
	UITexture _newMinimon; //진화한 결과 미니몬 이미지 (Next)
	[SerializeField]
	GameObject _goNewMinimon; //진화한 결과를 보여주기 위한 뭔가 컨테이너 오브젝트
	[SerializeField]
	UILabel _labelName; //진화한 미니몬의 이름
	[SerializeField]
	UILabel _labelBonuse; //진화한 미니몬의 보너스
	[SerializeField]
	UILabel _labelSkill; //진화한 미니몬의 스킬(기본스킬만)
	[SerializeField]
	UILabel _labelSkillDesc; //진화한 미니몬의 스킬 설명
	[SerializeField]
	UILabel _labelGachaResult; //o/x New! New를 출력하기 위함
	[SerializeField]
	UIButton _btnClose;

	private int _prevID; //진화 재료 미니몬 ID
	private int _nextID; //진화한 결과인 미니몬 ID

	public void Start()
	{
		EventDelegate.Set(_btnClose.onClick, OnClosePopupButtonClicked);
	}

	private void OnDestroy()
	{
		_goPrev = null;
		_goNext = null;
		_stars = null;
		_animPrevMinimon = null;
		_animNextMinimon = null;
		_minimon = null;
		_newMinimon = null;
		_goNewMinimon = null;
		_labelName = null;
		_labelBonuse = null;
		_labelSkill = null;
		_labelSkillDesc = null;
		_labelGachaResult = null;
		_btnClose = null;
		base.OnDestroy();
	}

	public void Init()
	{
		_stars.spriteName = "Minimon_GradeStar";
		_stars.MakePixelPerfect();
		_minimon.mainTexture = null;
		_newMinimon.mainTexture = null;
		_goNewMinimon.SetActive(false);
		_labelName.text = string.Empty;
		_labelBonuse.text = string.Empty;
		_labelSkillDesc.text = string.Empty;
		_labelGachaResult.text = string.Empty;
	}

	/// <summary>
	/// 결과 팝업 정보 설정
	/// </summary>
	public void SetInfo(int minimonID, RES_V300_MinimonEvolution msg)
	{
		// Init clears the previous result before the new ids are stored.
		Init();

		_prevID = minimonID;
		_nextID = (int)msg.resultMinimonId;
	}

	/// <summary>
	/// 진화 연출 보여주기
	/// 외부하고 통신을 하지 않고 팝업에서 애니메이션이 재생된다.
	/// </summary>
	public void ShowEvolution()
	{
		// The coroutine is started by name so that this StopCoroutine can end a run still in
		// progress before a replay.
		StopCoroutine("_showEvolution");
		StartCoroutine("_showEvolution");
	}

	/// <summary>
	/// 진화 재료에 쓰인 미니몬 설정
	/// </summary>
	private void SetPrevMinimon(int index)
	{
		LPGameData.MinimonInfo info = LPGameData.instance.GetMinimon(index);
		_minimon.mainTexture = LPGameData.instance.GetMinimonTexture(info.prefabName + "_Big");
		_minimon.MakePixelPerfect();
	}

	/// <summary>
	/// 진화 결과의 미니몬 설정
	/// </summary>
	/// <returns>진화한 결과인 미니몬이 신규인지 여부 반환(재진화, 진화 재료로 쓰이는 경우)</returns>
	private bool SetNextMinimon(int index)
	{
		// Returns true only when the result is known and stackCount is 1 or less, meaning this is
		// the only copy. A stackCount of 2 returns false.
		bool bResult = true;

		LPGameData.MinimonInfo info = LPGameData.instance.GetMinimon(index);
		if (info == null)
		{
			Logger.Log.Invoke("Can't find minimon : " + index);
			bResult = false;
		}

		if (bResult)
		{
			// A grade outside 1–5 keeps the star sprite set by Init.
			switch (info.grade)
			{
				case 1:
					_stars.spriteName = "Minimon_GradeStar";
					_stars.MakePixelPerfect();
					break;
				case 2:
					_stars.spriteName = "Minimon_GradeStar_2";
					_stars.MakePixelPerfect();
					break;
				case 3:
					_stars.spriteName = "Minimon_GradeStar_3";
					_stars.MakePixelPerfect();
					break;
				case 4:
					_stars.spriteName = "Minimon_GradeStar_4";
					_stars.MakePixelPerfect();
					break;
				case 5:
					_stars.spriteName = "Minimon_GradeStar_5";
					_stars.MakePixelPerfect();
					break;
				default:
					break;
			}

			_labelName.text = Localization.Get(info.name);
			_newMinimon.mainTexture = LPGameData.instance.GetMinimonTexture(info.prefabName + "_Big");
			_newMinimon.MakePixelPerfect();

			string bonusDesc = info.GetBonusDesc();
			string skillDesc = info.GetFirstSkillDesc(LPGameData.MinimonDescType.Gacha);

			_labelBonuse.text = string.Format("[FEFE80]{0}:[FFFFFF]{1}", Localization.Get("lobby_minimon_score"), bonusDesc);
			_labelSkill.text = string.Format("[FEFE80]{0}:", Localization.Get("lobby_minimon_skill"));
			_labelSkillDesc.text = skillDesc;
		}
		else
		{
			_stars.spriteName = "Minimon_GradeStar";
			_stars.MakePixelPerfect();
			_labelName.text = Localization.Get("lb_minimon_undefined");
			_minimon.mainTexture = LPGameData.instance.GetMinimonTexture("m_000_Big");
			_minimon.MakePixelPerfect();

			_labelBonuse.text = string.Format("[FEFE80]{0}:[FFFFFF]{1}", Localization.Get("lobby_minimon_score"), Localization.Get("lb_minimon_undefined"));
			_labelSkill.text = string.Format("[FEFE80]{0}:", Localization.Get("lobby_minimon_skill"));
			_labelSkillDesc.text = Localization.Get("lb_minimon_undefined");
			_labelGachaResult.text = Localization.Get("lobby_minimon_result_update");
		}

		bool isNew = info != null ? info.stackCount - 1 <= 0 : false;
		return isNew;
	}

	/// <summary>
	/// 미니몬 스킬의 텍스트 이동
	/// </summary>
	private void UpdateSkill()
	{
		// This must run after the texts are set, because AssumeNaturalSize measures the current
		// text. The bonus line sits on top, with the skill label and description side by side
		// below, centred as one block.
		_labelBonuse.AssumeNaturalSize();
		_labelSkill.AssumeNaturalSize();
		_labelSkillDesc.AssumeNaturalSize();

		// Example: bonus 200 wide, skill 60, description 100 gives width 200 and a height of both
		// line heights plus 5. The divisions are integer.
		int skillWidth = _labelSkill.width + _labelSkillDesc.width;
		int width = Mathf.Max(_labelBonuse.width, skillWidth);
		int height = _labelBonuse.height + _labelSkillDesc.height + 5;

		_labelBonuse.transform.localPosition = new Vector2((_labelBonuse.width - width) / 2, (height - _labelBonuse.height) / 2 - 2);
		_labelSkill.transform.localPosition = new Vector2((_labelSkill.width - width) / 2, _labelSkillDesc.height - (height + _labelSkill.height) / 2 - 2);
		_labelSkillDesc.transform.localPosition = new Vector2(_labelSkill.width - width / 2, (_labelSkillDesc.height - height) / 2 - 2);
	}

	/// <summary>
	/// 진화 연출 보여주기 코루틴
	/// </summary>
	private IEnumerator _showEvolution()
	{
		// Input stays off for the whole sequence and is turned back on only at the end.
		LobbyUIControl.instance.SetEnableInput(false);

		//1. 진화에 쓰이는 재료들(미니몬)의 에니메이션을 보여준다.
		_goPrev.SetActive(true);
		_goNext.SetActive(false);
		SetPrevMinimon(_prevID);
		// Waiting one frame lets the material view render before the animation starts.
		yield return null;

		//2. 결과(미니몬) 화면을 보여준다.
		_goNewMinimon.SetActive(false);

		//재료(미니몬) 에니메이션 재생
		if (_animPrevMinimon != null)
		{
			Speaker.instance.Play(SoundTags.IG_FX_EVOLUTION_PROGRESS);
			_animPrevMinimon.Play("evolution_prev");
			yield return new WaitForSeconds(_animPrevMinimon["evolution_prev"].length);
			_animPrevMinimon.Stop();
		}

		//결과(미니몬) 화면 보여주기
		_goNext.SetActive(true);
		_goNewMinimon.SetActive(SetNextMinimon(_nextID));
		yield return null;

		//결과(미니몬) 에니메이션 재생
		if (_animNextMinimon != null)
		{
			_animNextMinimon.Play("evolution_next");
		}
		_labelGachaResult.text = Localization.Get("lobby_minimon_result_desc");
		UpdateSkill();

		//3.결과(미니몬) 화면만 남게되고 재료(미니몬) 화면 숨기기
		yield return new WaitForSeconds(0.1f);
		_goPrev.SetActive(false);

		//결과(미니몬) 화면 숨기기
		Speaker.instance.Play(SoundTags.IG_FX_EVOLUTION_RESULT);
		if (_animNextMinimon != null)
		{
			//차이를 보정하기 위한 코드
			yield return new WaitForSeconds(_animNextMinimon["evolution_next"].length - 0.1f);
			_animNextMinimon.Stop();
		}

		LobbyUIControl.instance.SetEnableInput(true);
	}

	/// <summary>
	/// 컨테이너를 눌렀을 시 연출 mp3파일 출력
	/// </summary>
	public void OnButtonPlaySound()
	{
		Logger.Log.Invoke("OnButtonPlaySound");
		Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
		LobbyUIControl.instance.SetEnableInput(true);
	}

	/// <summary>
	/// 팝업을 닫기 직전에 실행되는 처리
	/// 팝업의 close 버튼 눌렀을 때
	/// </summary>
	public void OnClosePopupButtonClicked()
	{
		//닫혀지지 않도록 하기 위한 처리
		if (NetworkController.isWaitingForResponse)
		{
			return;
		}

		Speaker.instance.Play(SoundTags.LB_FX_COMMON_CLOSE);

		//팝업 창 닫기전에 콜백 함수를 넣어주어 진화 재료창 닫을 수 있도록 함
		SetDelegate(() =>
		{
			//팝업이 열려있는 경우만 처리
			if (LobbyUIControl.instance._popupMgr.isEvolutionListPopupShown)
			{
				LobbyUIControl.instance._popupMgr.evolutionListPopup.OnClosePopupButtonClicked();
			}
		}, false);

		//팝업 닫기
		base.OnClosePopupButtonClicked();
	}
}
