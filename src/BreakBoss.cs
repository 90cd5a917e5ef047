/*
 * Plays a boss-break effect. Start hides the three light objects, and Play shakes the image while
 * a coroutine reveals the lights one at a time.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BreakBoss : MonoBehaviour
{
	public GameObject _image;
	public GameObject _lightA;
	public GameObject _lightB;
	public GameObject _lightC;

	void OnDestroy ()
	{
		_image = null;
		_lightA = null;
		_lightB = null;
		_lightC = null;
	}

	public void Start ()
	{
		_lightA.SetActive(false);
		_lightB.SetActive(false);
		_lightC.SetActive(false);
	}

	public void Play ()
	{
		StartCoroutine(_animation());
		Shake.Do(_image, new Vector3(10, 0, 0), 30, 2f, 0f, null, null);
	}

	/// <summary>
	/// The lights turn on at 0.5, 1.0 and 1.5 seconds after Play.
	/// </summary>
	IEnumerator _animation ()
	{
		yield return new WaitForSeconds(.5f);
		_lightA.SetActive(true);

		yield return new WaitForSeconds(.5f);
		_lightB.SetActive(true);

		yield return new WaitForSeconds(.5f);
		_lightC.SetActive(true);
	}
}
