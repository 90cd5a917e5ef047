/*
 * Shows one invite reward: its goal number, either a minimon texture or an item sprite with its
 * amount, and a check mark once the achieved count reaches the goal. SetReward chooses the display
 * from the reward's entry in the game data's reward table. For item rewards it also starts a
 * coroutine that waits one frame and then positions the sprite and the amount label. UpdateChecked
 * compares against the goal stored by the last SetReward.
 */
using UnityEngine;
using System.Collections;


public class InviteRewardItem : MonoBehaviour
{
	[SerializeField]
	private UISprite _spriteReward;
	[SerializeField]
	private UITexture _textureReward;
	[SerializeField]
	private UILabel _labelRewardCount;
	[SerializeField]
	private UILabel _labelGoal;
	[SerializeField]
	private GameObject _goCheck;
	[SerializeField]
	private GameObject _goMinimon;

	/// <summary>
	/// Goal from the last SetReward; it stays zero before then, so UpdateChecked shows the check
	/// for any count of zero or more.
	/// </summary>
	private int _goalCnt = 0;

	public void OnDestroy()
	{
		_spriteReward = null;
		_textureReward = null;
		_labelRewardCount = null;
		_labelGoal = null;
		_goCheck = null;
		_goMinimon = null;
	}

	public void UpdateChecked(int curAchiveCnt)
	{
		_goCheck.SetActive(curAchiveCnt >= _goalCnt);
	}

	public void SetReward(uint rewardType, int rewardAmount, int goalCnt, bool isChecked)
	{
		// Stops a layout pass still waiting from an earlier call, so it cannot run after the
		// content changes.
		StopCoroutine("_calculatePosition");
		
		_labelGoal.text = goalCnt.ToString();
		_goalCnt = goalCnt;

		// For reward types missing from the table, only the goal label changes; every other widget
		// keeps its previous state.
		if (LPGameData.instance._dicRewardInfo.ContainsKey((int)rewardType))
		{
			Logger.Log("rewardType = " + rewardType);
			LPGameData.RewardInfo info = LPGameData.instance._dicRewardInfo[(int)rewardType];
			// Minimon rewards use a texture named from the item type padded to three digits; for
			// example, item type 7 gives "m_007_Lobby". No amount is shown, and the check is
			// hidden whatever isChecked says.
			if(info.strType == "Minimon")
			{
				_textureReward.gameObject.SetActive(true);
				_spriteReward.gameObject.SetActive(false);
				
				_spriteReward.transform.localScale = new Vector2(1, 1);
				_textureReward.mainTexture = LPGameData.instance.GetMinimonTexture(string.Format("m_{0:000}_Lobby", info.itemType));
				_textureReward.MakePixelPerfect();
				
				_labelRewardCount.text = string.Empty;
				_goMinimon.SetActive(true);
				_goCheck.SetActive(false);
			}else
			{
				_textureReward.gameObject.SetActive(false);
				_spriteReward.gameObject.SetActive(true);

				_spriteReward.transform.localScale = new Vector2(0.9f, 0.9f);
				// Types not listed here keep whatever sprite name was set before.
				switch ((CommonRewardType)rewardType)
				{
				case CommonRewardType.CRT_ADDMOVE_THREE:
					_spriteReward.spriteName = "lobby_item_move3_clearreward";
					_spriteReward.MakePixelPerfect();
					break;
				case CommonRewardType.CRT_ADDMOVE_FIVE:
					_spriteReward.spriteName = "lobby_item_move5_clearreward";
					_spriteReward.MakePixelPerfect();
					break;
				case CommonRewardType.CRT_MIX_BALL:
					_spriteReward.spriteName = "lobby_item_mixball_clearreward";
					_spriteReward.MakePixelPerfect();		
					break;
				case CommonRewardType.CRT_HAMMER:
					_spriteReward.spriteName = "lobby_item_hammer_clearreward";
					_spriteReward.MakePixelPerfect();
					break;
				case CommonRewardType.CRT_MAGICSTICK:
					_spriteReward.spriteName = "lobby_item_magicstick_clearreward";
					_spriteReward.MakePixelPerfect();
					break;
				case CommonRewardType.CRT_RAINBOW_BALL:
					_spriteReward.spriteName = "lobby_item_rainbow_clearreward";
					_spriteReward.MakePixelPerfect();
					break;
				case CommonRewardType.CRT_REFRESH:
					_spriteReward.spriteName = "lobby_item_refresh_clearreward";
					_spriteReward.MakePixelPerfect();
					break;
				case CommonRewardType.CRT_RUBY:
					_spriteReward.spriteName = "lobby_item_ruby_clearreward";
					_spriteReward.MakePixelPerfect();	
					break;
				case CommonRewardType.CRT_HEART:
					_spriteReward.spriteName = "lobby_item_heart_clearreward";
					_spriteReward.MakePixelPerfect();
					break;
				case CommonRewardType.CRT_TIMEBASE_FREEHEART_1HOUR:
					_spriteReward.spriteName = "lobby_item_heart1hour_clearreward";
					_spriteReward.MakePixelPerfect();
					break;
				case CommonRewardType.CRT_FRIEND_COIN:
					_spriteReward.spriteName = "lobby_item_coin_clearreward";
					_spriteReward.MakePixelPerfect();
					break;
				case CommonRewardType.CRT_MAGIC_HAND:
					_spriteReward.spriteName = "lobby_item_magicglove_clearreward";
					_spriteReward.MakePixelPerfect();
					break;
				case CommonRewardType.CRT_BOMB_TRIGGER:
					_spriteReward.spriteName = "lobby_item_bombswitch_clearreward";
					_spriteReward.MakePixelPerfect();
					break;
				case CommonRewardType.CRT_MOVE_BUFF_FREE_1HOUR:
					_spriteReward.spriteName = "BuffMove1h_S";
					_spriteReward.MakePixelPerfect();
					break;
				}

				_labelRewardCount.text = rewardAmount.ToString();
				_goMinimon.SetActive(false);
				_goCheck.SetActive(isChecked);
				// Started by name so that the StopCoroutine call at the top of SetReward can
				// cancel it.
				StartCoroutine("_calculatePosition");
			}

		}		
	}
	/// <summary>
	/// After one frame, the label is resized to its text. The sprite is then fixed below center,
	/// and the label moves right by half the combined width; for example, sprite 60 plus label 40
	/// puts the label at x = 50.
	/// </summary>
	IEnumerator _calculatePosition()
	{
		yield return null;
		_labelRewardCount.AssumeNaturalSize();
		float totalsize = _spriteReward.width + _labelRewardCount.width;
		_spriteReward.transform.localPosition = new Vector3(0, -33, 0);
		_labelRewardCount.transform.localPosition = new Vector3(totalsize / 2, 0, 0);
	}
}
