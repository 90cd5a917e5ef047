/*
 * A label that counts its number from a start value to a target over a set time, formatting each
 * frame with format ("N0" by default). An optional prefix can go in front. When the label is
 * inactive in the hierarchy, it shows the final value at once.
 */
using UnityEngine;
using System.Collections;

public class Counter : UILabel
{
    /// <summary>
    /// Set while an animation runs; a second _Animate started meanwhile exits at once.
    /// </summary>
    bool _latch = false;

    float _start = 0;
    float _dest = 0;
    public string format = "N0";
    float _duration;

    string append = string.Empty;

    public bool usingBuzz = true;

    public void Count(int start, int dest, float duration)
    {
        if (gameObject.activeInHierarchy)
        {
            text = start.ToString();
            this._start = start;
            this._dest = dest;
            this._duration = duration;
            // The coroutine runs on another object, so it keeps going even if this label's own
            // coroutines are stopped.
            LPCommon.instance.StartCoroutine(_Animate());
        }
        else
        {
           text = dest.ToString(format);
        }           
    }

    public void Count(int start, int dest, float duration, float delay)
    {
        if (gameObject.activeInHierarchy)
        {
            text = start.ToString();
            this._start = start;
            this._dest = dest;
            this._duration = duration;
            // Same as the plain overload, but the animation starts after the delay via
            // ShowCountEff.
            Invoke("ShowCountEff", delay);
        }
        else
        {
            text = dest.ToString(format);
        }
    }

    /// <summary>
    /// The prefix is stored and stays in use for later counts until another call with a prefix
    /// replaces it.
    /// </summary>
    public void Count(int start, int dest, float duration, string appendText)
    {
        append = appendText;

        if (gameObject.activeInHierarchy)
        {
            text = append + start.ToString();
            this._start = start;
            this._dest = dest;
            this._duration = duration;
            Scoreboard.instance.StartCoroutine(_Animate());
        }
        else
        {
            text = append + dest.ToString(format);
        }
    }

    void ShowCountEff()
    {
        LPCommon.instance.StartCoroutine(_Animate());
    }

    IEnumerator _Animate()
    {
        if (_latch == true) yield break;

        _latch = true;

        var begin = Time.time;
        // Fields are read each frame, so a Count call during a run changes the target of the
        // running animation while its start time stays fixed. Example: counting 0 to 100 over 2
        // seconds shows 25 at 0.5 seconds and ends with exactly 100.
        while (Time.time - begin < _duration)
        {
            var elapsed = Time.time - begin;
            var current = Mathf.Lerp(_start, _dest, elapsed / _duration);

            text = append + current.ToString(format);
            yield return null;
        }
        text = append + _dest.ToString(format);

        _latch = false;
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        StopCoroutine("_Animate");
    }

}
