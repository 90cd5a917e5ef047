/*
 * A MonoBehaviour whose single public method, ShowIntroAction, has an empty body.
 */
using UnityEngine;


public class LobbyIntro : MonoBehaviour 
{
	public void ShowIntroAction ()
	{
	}
}
