/*
 * Bit flags for UI parts. TopFilter masks bits 0–3 and BottomFilter masks bits 4–7, which includes
 * EventUI.
 */
using UnityEngine;

public enum UIState
{
	// default
	None		= 0,

	// Top
	TopUI		= 1 << 0,
	TopDeco		= 1 << 1,
	ShipUI		= 1 << 2,

	// Bottom
	BottomUI	= 1 << 4,

	// Event
	EventUI		= 1 << 5,
	
	TopFilter	= 0x0F,
	BottomFilter= 0xF0,

	TopNBottom	= TopUI | BottomUI,
	TopNEvent	= TopUI | EventUI,
}
