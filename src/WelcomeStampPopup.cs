/*
 * Fills the login stamp slots from the newbie stamp rewards, walking from the last reward to the
 * first. Entries after the last rewarded one become FUTURE, that rewarded one becomes TODAY, and
 * every earlier entry becomes PAST whatever its flag says. For flags [T, T, F, F], indices 3 and 2
 * are FUTURE, 1 is TODAY and 0 is PAST.
 */
#region

using UnityEngine;

#endregion

public class WelcomeStampPopup : LPCommonPopup
{
    public LoginStampSlot[] _loginStampSlot;
    
    public override void OnDestroy()
    {
        base.OnDestroy();
        for (int i = 0; i < _loginStampSlot.Length; i++)
        {
            _loginStampSlot[i] = null;
        }
    }

    public void InitPopup(RES_V170_NewbieStamp info)
    {
        var isToday = false;
        // The condition 0 < i + 1 means i ≥ 0, so index 0 is included; rewards beyond the slot
        // count are skipped.
        for (var i = info.rewards.Count - 1; 0 < i + 1; --i)
        {
            if (i < _loginStampSlot.Length)
            {
                Logger.Log.Invoke("info.rewards[i].isRewarded) = " + info.rewards[i].isRewarded);
                if (!isToday)
                {
                    if (!info.rewards[i].isRewarded)
                    {
                        _loginStampSlot[i].SetStampSlot(info.rewards[i], STAMP_TYPE.FUTURE);
                    }
                    else
                    {
                        isToday = true;
                        _loginStampSlot[i].SetStampSlot(info.rewards[i], STAMP_TYPE.TODAY);
                    }
                }
                else
                {
                    _loginStampSlot[i].SetStampSlot(info.rewards[i], STAMP_TYPE.PAST);
                }
            }
        }
    }
}
