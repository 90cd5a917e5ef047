/*
 * Chain joint that can also play a break animation.
 */
using UnityEngine;

public class BreakBigChain : BigChain
{
    [SerializeField]
    private Animation _anim;
    
    public override void OnDestroy()
    {
        base.OnDestroy();
        _anim = null;
    }

    /// <summary>
    /// Returns the clip length for callers to wait on, or 0 when there is no Animation.
    /// </summary>
    public float Play()
    {
        if (_anim != null)
        {
            _anim.Play("bigchain");
            return _anim["bigchain"].length;
        }

        return 0f;
    }
}
