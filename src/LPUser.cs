/*
 * Plain data holder for one user's numeric ID and three string fields.
 */
using UnityEngine;

public class LPUser {
	public int _minimonID = 0;
	public string _mid = string.Empty;
	public string _nick = string.Empty;
	public string _photo = string.Empty;
}
