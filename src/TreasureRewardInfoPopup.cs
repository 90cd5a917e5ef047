/*
 * Shows one island's reward table from its game-data entry. It fills the localized title, the
 * total coins, box totals for six grades and box counts for ranks one through seven. The close
 * button is wired in Awake.
 */
using UnityEngine;

public class TreasureRewardInfoPopup : LPCommonPopup {

	[SerializeField]
	private UILabel _labelTitle = null;

	[SerializeField]
	private UILabel _labelTotalCoin = null;
	[SerializeField]
	private UILabel[] _labelTotalBox = null;
	[SerializeField]
	private UILabel _labelFirst = null;
	[SerializeField]
	private UILabel _labelSecond = null;
	[SerializeField]
	private UILabel _labelThird = null;
	[SerializeField]
	private UILabel _labelFourth = null;
	[SerializeField]
	private UILabel _labelFifth = null;
	[SerializeField]
	private UILabel _labelSixth = null;
	[SerializeField]
	private UILabel _labelSeventh = null;
	[SerializeField]
	private UIButton _btnClose = null;

    public void OnDestroy()
    {
        base.OnDestroy();

		_labelTitle = null;
		_labelTotalCoin = null;
		_labelTotalBox = null;
		_labelFirst = null;
		_labelSecond = null;
		_labelThird = null;
		_labelFourth = null;
		_labelFifth = null;
		_labelSixth = null;
		_labelSeventh = null;
		_btnClose = null;
    }

	public override void Awake()
	{
		base.Awake ();
		// Set replaces any delegates already on the button, so this close handler is the only one.
		EventDelegate.Set (_btnClose.onClick, OnClosePopupButtonClicked);
	}

	public void SetInfo(int islandType)
	{
		_labelTitle.text = string.Format(Localization.Get("lb_treasure_infotoptitle"),Localization.Get(string.Format("lb_island_{0:000}",islandType)));
		LPGameData.IslandInfo info = LPGameData.instance.GetIslandInfoByType (islandType);
		// With no island info, only the title is filled.
		if (info != null) {
			_labelTotalCoin.text = info._totalCoin.ToString ("n0");
			// Slots 0 to 5 run from platinum to wood here, whereas TreasureRankPopup starts at
			// gold in slot 1.
			_labelTotalBox [0].text = info.platinumCount.ToString ();
			_labelTotalBox [1].text = info.goldCount.ToString ();
			_labelTotalBox [2].text = info.silverCount.ToString ();
			_labelTotalBox [3].text = info.bronzeCount.ToString ();
			_labelTotalBox [4].text = info.stoneCount.ToString ();
			_labelTotalBox [5].text = info.woodCount.ToString ();
			_labelFirst.text = info.firstRankBoxCount.ToString ();
			_labelSecond.text = info.secondRankBoxCount.ToString ();
			_labelThird.text = info.thirdRankBoxCount.ToString ();
			_labelFourth.text = info.fourthRankBoxCount.ToString ();
			_labelFifth.text = info.fifthRankBoxCount.ToString ();
			_labelSixth.text = info.sixthRankBoxCount.ToString ();
			_labelSeventh.text = info.seventhRankBoxCount.ToString ();
		}
	}
}
