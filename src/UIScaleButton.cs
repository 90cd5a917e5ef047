/*
 * Adds press feedback to an EZ GUI button: entering state 2 starts a downward punch, an optional
 * scale punch and a tint fade, and any other state stops them and puts position, scale and colour
 * back. Position and colour are captured when state 2 is entered, so the other branch can restore
 * them.
 */
using UnityEngine;

[AddComponentMenu("EZ GUI/UIScaleButton")]		
public class UIScaleButton : EZUIButton {

    /// <summary>
    /// Offset on local y for the press punch; the negative value moves the button down by 3 units.
    /// </summary>
    private const float translateDelta = -3f;
    
    private Vector3                 _originalPos;

    [SerializeField]
    private bool _translateOnActive = true;

    [SerializeField]
    private bool _scaleOnActive = false;

    [SerializeField]
    private bool _tintOnActive = true;

    [SerializeField]
    private Color _tintColor = new Color(0.5f, 0.5f, 0.5f, 1f);
    private Color _origColor = new Color(1f, 1f, 1f, 1f);

    private EZAnimation _scaleAnimation;
    private EZAnimation _transitColor;
    private EZAnimation _translateAnimation;

    protected override void Awake()
    {
        base.Awake();
        // Initial rest position, used if another state arrives before any press.
        _originalPos = transform.localPosition;        
    }

    public override void Start()
    {
        base.Start();
    }
    
	public override void SetState(int index)
    {
		base.SetState(index);

		if (index == 2)
        {
            if (_translateOnActive)
            {
                if (_translateAnimation != null)
                    _translateAnimation.Stop();
                
                // Re-reads the rest position on each press, so moves made between presses are
                // kept; the punch runs from here to 3 units lower over 0.3 s.
                Vector3 originalPos = _originalPos = transform.localPosition;
                Vector3 newPos = new Vector3(originalPos.x, originalPos.y + translateDelta, originalPos.z);
                _translateAnimation = AnimatePosition.Do(gameObject, EZAnimation.ANIM_MODE.To, originalPos, newPos, EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.Punch), 0.3f, 0f);
            }

            if (_scaleOnActive)
            {
                if (_scaleAnimation != null)
                    _scaleAnimation.Stop();
                
                // Animates from scale 1 to 1.15 in x and y over 0.15 s; because release sets
                // Vector3.one, any other base scale is overwritten.
                Vector3 scale = new Vector3(1.15f, 1.15f, 1f);
                _scaleAnimation = AnimateScale.Do(gameObject, EZAnimation.ANIM_MODE.To, Vector3.one, scale, EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.Punch), 0.15f, 0f);
            }

            if (_tintOnActive)
            {
                // The pre-press colour is captured only when no tint animation is referenced.
                // Release clears that reference, so each fresh press captures the colour again,
                // while a second press before release keeps the colour from before the first.
                if (_transitColor != null)
                    _transitColor.Stop();
                else
                    _origColor = color;
                
                _transitColor = FadeSprite.Do(this, EZAnimation.ANIM_MODE.To, _tintColor, EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.Linear), 0.15f, 0f, (anim) =>
                {
                    // The colour before the press is kept in _origColor, so a release restores it.
                });
            }
        }
        else
        {
            if (_translateOnActive)
            {
                if (_translateAnimation != null)
                {
                    _translateAnimation.Stop();
                    _translateAnimation = null;
                }

                // Snaps back to the captured position without animating.
                transform.localPosition = _originalPos;
            }


            if (_scaleOnActive)
            {
                if (_scaleAnimation != null)
                {
                    _scaleAnimation.Stop();
                    _scaleAnimation = null;
                }

                transform.localScale = Vector3.one;
            }

            if (_tintOnActive)
            {
                if (_transitColor != null)
                {
                    _transitColor.Stop();
                    _transitColor = null;
                }
                
                // Restores the captured colour after the fade is stopped.
                SetColor(_origColor);
            }
        }
    }
}
