/*
 * Plain data records for log entries, each a set of public fields named as they stand, with no
 * behaviour of their own. Most carry L_LOGTYPE, L_TAG and L_ULV; UserInfoLog and MinimonInfoLog
 * lack L_LOGTYPE. A few fields such as L_SCR or L_PCASH are ints, L_CHAR is a list of objects, and
 * the rest are strings.
 */
using UnityEngine;

public class MoneyLog
{
	public string L_LOGTYPE;
	public string L_TAG;
	public string L_ULV;
	public string L_MRSN;
	public string L_MRSN_DTL;
	public string L_EVT;
	public string L_PMONEY_C; // previous
	public string L_FMONEY_C; // later
	public string L_PMONEY_A;
	public string L_FMONEY_A;
}

public class SocialLog
{
	public string L_LOGTYPE;
	public string L_TAG;
	public string L_ULV;
	public string L_FRN_MID;
	public string L_FRN_GID;
}

public class PlayLog
{
	public string L_LOGTYPE;
	public string L_TAG;
	public string L_ULV;
	public string L_ULV_S;
	public int L_SCR;
	public int L_PTM;
	public string L_STG;
	public string L_PWIN;
	public string L_STR1;
}

public class ItemLog
{
	public string L_LOGTYPE;
	public string L_TAG;
	public string L_ULV;
	public string L_ITEM;
	public int L_ITEM_C;
	public string L_EVT;
}

public class ConnectLog
{
	public string L_LOGTYPE;
	public string L_TAG;
	public string L_ULV;
	public int L_PCASH;
	public int L_FPNT;
	public int L_APNT;
}

public class UserInfoLog
{
	public string L_MID;
	public string L_ULV;
	public int L_PCASH;
	public int L_FPNT;
	public int L_APNT;
	public int L_FRN;
	/// <summary>
	/// Holds untyped entries, so elements of any type can be added.
	/// </summary>
	public System.Collections.Generic.List<object> L_CHAR;
}

public class MinimonInfoLog
{
	public string L_TAG; // ITEM(104:미니몬속성변경)/CS_CHAR_PROMOTE(105:미니몬승급)
	public string L_MID;
	public string L_ULV;
	public string L_STR1;
}
