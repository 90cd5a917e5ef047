using UnityEngine;

/// <summary>
/// 진화시킬 미니몬
/// 진화시킬 미니몬 뿐만 아니라 진화에 필요한 재료로 쓰이는 미니몬도 이 클래스를 사용한다.
/// </summary>
public class EvolutionMinimon : MonoBehaviour
{
	[SerializeField]
	EvolutionListPopup _evolutionPopup;

	[SerializeField]
	GameObject _goAnchor;
	[SerializeField]
	UISprite _imageStars;
	[SerializeField]
	UITexture _imageMinimon;
	[SerializeField]
	UILabel _labelCount; //보유 개수
	[SerializeField]
	GameObject _goEquipped; //진화시 재료로 사용됨 표시
	[SerializeField]
	GameObject _goEvolution; //진화 가능함 표시
	private int _id;

	public int id
	{
		get
		{
			return _id;
		}
	}
	private void OnDestroy()
	{
		_evolutionPopup = null;
		_goAnchor = null;
		_imageStars = null;
		_imageMinimon = null;
		_labelCount = null;
		_goEquipped = null;
		_goEvolution = null;
	}
	/// <summary>
	/// 미니몬 정보 설정
	/// </summary>
	public void SetMinimon(int index, EvolutionListPopup evolutionPopup, bool selected = false)
	{
		_evolutionPopup = evolutionPopup;
		_id = index;

		LPGameData.MinimonInfo info = LPGameData.instance.GetMinimon(id);
		// When GetMinimon finds nothing, for example for an empty slot with id 0, the whole anchor
		// is hidden.
		if (info != null)
		{
			_goAnchor.SetActive(true);

			//이미지 설정
			_imageMinimon.mainTexture = LPGameData.instance.GetMinimonTexture(info.prefabName + "_Normal");
			_imageMinimon.MakePixelPerfect();
			_imageMinimon.transform.localScale = Vector2.one * 0.77f;
			// Minimons not owned are drawn as a dark silhouette at 0.27 alpha.
			if (info.bGet)
			{
				_imageMinimon.color = new Color(1f, 1f, 1f, 1f);
			}
			else
			{
				_imageMinimon.color = new Color(0f, 0f, 0f, 0.27f);
			}

			//별 표시 설정
			LPGameData.instance.SetMinimonGrade(id, _imageStars, LPGameData.GradeSize.Small);

			//보유 개수 설정
			if (_labelCount)
			{
				_labelCount.text = info.stackCount.ToString();
			}

			//재료로 사용되었다는 표시 설정
			//진화가 가능하다는 표시 설정
			if (selected)
			{
				if (_goEquipped)
				{
					_goEquipped.SetActive(true);
				}

				if (_goEvolution)
				{
					_goEvolution.SetActive(false);
				}
			}
			else if (info.bCanEvolve)
			{
				if (_goEquipped)
				{
					_goEquipped.SetActive(false);
				}

				if (_goEvolution)
				{
					_goEvolution.SetActive(true);
				}
			}
			else
			{
				if (_goEquipped)
				{
					_goEquipped.SetActive(false);
				}

				if (_goEvolution)
				{
					_goEvolution.SetActive(false);
				}
			}
		}
		else
		{
			_goAnchor.SetActive(false);
		}
	}

	/// <summary>
	/// 선택된 미니몬의 선택을 취소하면 호출되는 함수
	/// </summary>
	public void OnButtonCancel()
	{
		// The slot index comes from the first letter of the object name: "A…" is 0 and "C…" is 2.
		// Slot objects must be named in order with consecutive letters.
		int index = (gameObject.name.ToCharArray(0, 1)[0] - 'A');
		if (_evolutionPopup)
		{
			_evolutionPopup.OnButtonCancelClicked(index);
		}
	}
}
