/// <summary>
/// Marks each login stamp slot as past, today or future from the server's stamp status, sets the
/// bonus slot, and writes the event period.
/// </summary>
public class LoginStampPopup : LPCommonPopup
{
	public LoginStampSlot[]	_loginStampSlot;
	public LoginStampSlot	_bonusSlot;
	public UILabel			_eventPeriod;

	public override void OnDestroy()
	{
		base.OnDestroy();
		for (int i = 0; i < _loginStampSlot.Length; i++)
			_loginStampSlot[i] = null;
		_bonusSlot		= null;
		_eventPeriod	= null;
	}

	public void InitPopup(RES_LoginStampStatus info)
	{
		bool isStampToday = false;
		// Walks the rewards from last to first. Slots after the last received reward are FUTURE,
		// that reward's slot is TODAY, and every earlier slot is PAST whatever its own flag. For
		// example, received flags [T,T,F,F] give slots 3 and 2 FUTURE, slot 1 TODAY and slot 0
		// PAST. With none received, all slots are FUTURE.
		for (int i = info.stampRewords.Count - 1; i > -1; i--)
		{
			Logger.Log("info.stampRewords i = " + i + " info.stampRewords[i].isReceived = " + info.stampRewords[i].isReceived);
			// Rewards beyond the number of slots are skipped.
			if (i < _loginStampSlot.Length)
			{
				if (isStampToday == false)
				{
					if (info.stampRewords[i].isReceived == false)
					{
						_loginStampSlot[i].SetStampSlot(info.stampRewords[i], STAMP_TYPE.FUTURE);
					}
					else
					{
						isStampToday = true;
						_loginStampSlot[i].SetStampSlot(info.stampRewords[i], STAMP_TYPE.TODAY);
					}
				}
				else
				{
					_loginStampSlot[i].SetStampSlot(info.stampRewords[i], STAMP_TYPE.PAST);
				}
			}

		}

		_bonusSlot.SetStampSlot(info.bonusReward, info.bonusReward.isReceived ? STAMP_TYPE.PAST : STAMP_TYPE.FUTURE);

		// Begin and end are milliseconds added to the 1970 epoch plus nine hours. The start shows
		// month.day, and the end also shows hour:minute.
		System.DateTime baseTime = new System.DateTime(1970, 01, 01, 0, 0, 0, 0).AddHours(9);
		System.DateTime st = baseTime.AddMilliseconds(info.beginDate);
		System.DateTime et = baseTime.AddMilliseconds(info.endDate);
		Logger.Log("info.beginDate = " + info.beginDate + " st = " + st);
		Logger.Log("info.beginDate = " + info.endDate + " et = " + et);
		_eventPeriod.text = st.ToString("MM.dd") + "~" + et.ToString("MM.dd HH:mm");
	}
}
