// Stand-in for NGUI's UILocalize: the key of the text that a label shows.
using UnityEngine;

public class UILocalize : MonoBehaviour
{
	public string key = "";
}
