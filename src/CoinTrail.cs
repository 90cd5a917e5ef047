/*
 * Animates a trail of coin objects toward a world-space point. AnimMove restarts a coroutine that
 * scatters anchor transforms at random offsets, plays a scale clip and moves the animated object
 * by the offset to the target. Until the move's completion callback sets the finished flag, each
 * frame snaps the first five coins to the anchor positions, so the coins follow the anchors while
 * the animated object carries them.
 */
using System.Collections;

using UnityEngine;

public class CoinTrail : MonoBehaviour
{
	[SerializeField]
	private GameObject[] _coins;
	[SerializeField]
	private PackedSprite[] _sprites;
	[SerializeField]
	private Transform[] _transforms;
	[SerializeField]
	private Animation _anim;

	private bool _isFinished = false;
	public bool isFinished	{	get {	return _isFinished;	}	}

	/// <summary>
	/// The getter reads the first sprite's alpha and returns 0 when there are no sprites; the
	/// setter writes the same alpha to every sprite.
	/// </summary>
	public float alpha
    {
        get
        {
            return (_sprites.Length > 0) ? _sprites[0].color.a : 0.0f;
        }

        set
        {
            foreach (var sprite in _sprites)
            {
                sprite.color.a = value;
            }
        }
    }

	public void OnDestroy()
	{
		_coins = null;
		_sprites = null;
		_transforms = null;
		_anim = null;
	}

	private void PlaceCoinRandomly()
	{
		foreach (var t in _transforms)
		{
			// Integer Range yields 0–99, so only 51–99 pick +1. Each axis gets a distance of 30–50
			// units in the chosen direction.
			var sign1 = (UnityEngine.Random.Range(0, 100) > 50) ? 1.0f : -1.0f;
			var sign2 = (UnityEngine.Random.Range(0, 100) > 50) ? 1.0f : -1.0f;
			t.localPosition = new Vector3(sign1 * UnityEngine.Random.Range(30.0f, 50.0f), sign2 * UnityEngine.Random.Range(30.0f, 50.0f));
		}
	}

	public void AnimMove(Vector3 dest)
	{
		// Stopping by name works because the coroutine is started by its string name, so a
		// repeated call restarts the trail instead of running two loops.
		StopCoroutine( "_animMove" );
		StartCoroutine( "_animMove", dest );
	}
	
	private IEnumerator _animMove(Vector3 dest)
	{
		_isFinished = false;

		PlaceCoinRandomly();
		
		// The animated object is reset to its local origin, so each move of the given offset
		// starts from the same place.
		_anim.transform.localPosition = Vector3.zero;
		_anim.Stop();
		_anim.Play("coin_scale");

		// Turns the world destination into an offset from this object, the form the By mode moves
		// by; the z of the offset is then set to this object's own z.
		dest -= transform.position;
		dest.z = transform.position.z;

		AnimatePosition.Do(_anim.gameObject, EZAnimation.ANIM_MODE.By, (Vector3)dest, EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.BackOut),
		_anim["coin_scale"].length - 0.1f, 0.1f, null, (_) => {
                _isFinished = true;
            });

		while (!_isFinished)
		{
			// Exactly five coins are copied each frame, so _coins and _transforms each need at
			// least five entries.
			for (int i = 0; i < 5; i++)
			{
				_coins[i].transform.position = _transforms[i].position;
			}
			
			yield return null;
		}
	}
}
