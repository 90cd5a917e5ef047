/*
 * Thief kinds are numbered 0 to 5, and None is -1.
 */
using UnityEngine;

public enum ThiefCategory
{
	None	= -1,
	ThiefA,
	ThiefB,
	ThiefC,
	ThiefD,
	ThiefE,
	ThiefF,
}
