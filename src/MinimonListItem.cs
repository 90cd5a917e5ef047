/*
 * Drives one entry in a minimon list. SetInfo resets the entry through Init, then fills the
 * texture, name, stars and count from a MinimonInfo. For owned minimons with a product time, it
 * also shows a progress bar. Update ticks a clock and calls updateProductTime about once per
 * second, which fills the bar from the time elapsed since the last product and, once that time has
 * passed, switches to a ready look with a touch hint, a light and a pulsing product icon.
 * OnButtonClicked sends taps to the list popup, the friend popup or a plain callback, checked in
 * that order.
 */
using System.Collections;
using UnityEngine;

public class MinimonListItem : LPUIListItem
{
    [SerializeField]
    UITexture _minimon;
    [SerializeField]
    Animation _animMinimon;

    [SerializeField]
    UIProgressBar _progress;
    [SerializeField]
    UITexture _spriteProduct;
    [SerializeField]
    UISprite _spriteProgress;

    [SerializeField]
    Animation _animProductEffect;
    [SerializeField]
    UITexture _spriteProductEffect;
    [SerializeField]
    UILabel _labelProductEffect;

    [SerializeField]
    GameObject _equiped;
    [SerializeField]
    GameObject _evolution;
    [SerializeField]
    GameObject _max;
    [SerializeField]
    UILabel _labelCount;
    [SerializeField]
    UILabel _labelName;
    [SerializeField]
    GameObject _touch;
    [SerializeField]
    GameObject _light;
    [SerializeField]
    GameObject _countBG;
    [SerializeField]
    UISprite _stars;
    [SerializeField]
    SineScaler _scaleProduct;
    [SerializeField]
    MinimonListPopup _popup;
    [SerializeField]
    FriendMinimonListPopup _friendPopup;
    [SerializeField]
    GameObject _chanceup;

    /// <summary>
    /// Receives the minimon id. It is used only when neither popup is set, and it is stored by
    /// SetInfoNonMinimonPopup.
    /// </summary>
    System.Action<int> _onClick;

    int _id;
    public int id { get { return _id; } }

    /// <summary>
    /// _productTime is the production duration and _lastProductTime the moment of the last product,
    /// both in the units of LPCommon.instance.curTime. A _productTime of 0 keeps Update and the
    /// progress bar idle.
    /// </summary>
    double _productTime, _lastProductTime;
    /// <summary>
    /// _clock collects frame time so the product state is refreshed only once per _period seconds
    /// instead of every frame.
    /// </summary>
    float _clock,_period=1f;

    /// <summary>
    /// A _productIndex of 2 is treated as hearts throughout: heart bar sprite, the five-heart cap
    /// on collecting, and no amount label in the effect.
    /// </summary>
    int _productIndex;
    /// <summary>
    /// _isAlreadyNotified makes the "hearts full" message appear once; later taps on a full-heart
    /// producer open details instead.
    /// </summary>
    bool _isEquiped, _isGet, _isAlreadyNotified;

    private void OnDestroy()
    {
        _minimon = null;
        _animMinimon = null;
        _progress = null;
        _spriteProduct = null;
        _spriteProgress = null;
        _equiped = null;
        _evolution = null;
        _max = null;
        _labelCount = null;
        _labelName = null;
        _touch = null;
        _light = null;
        _scaleProduct = null;
        _countBG = null;
        _stars = null;
        _animProductEffect = null;
        _spriteProductEffect = null;
        _labelProductEffect = null;
        _popup = null;
        _friendPopup = null;
        _chanceup = null;
    }

    /// <summary>
    /// Returns the entry to its unowned look: badges and effects hidden, timers zeroed and both
    /// popups cleared. SetInfo calls it first, so a reused list item carries nothing over from its
    /// previous minimon.
    /// </summary>
    public void Init()
    {
        _stars.gameObject.SetActive(false);
        _equiped.SetActive(false);
        _evolution.SetActive(false);
        _max.SetActive(false);
        _progress.gameObject.SetActive(false);
        _labelName.gameObject.SetActive(true);
        _touch.SetActive(false);
        _light.SetActive(false);
        _countBG.SetActive(false);
        _chanceup.SetActive(false);
        _animProductEffect.gameObject.SetActive(false);
        _scaleProduct.Stop();
        // The translucent black tint shows unowned minimons as dark shadows; SetInfo switches to
        // white only when info.bGet is set.
        _minimon.color = new Color(0, 0, 0f,0.27f);
        _productTime = 0;
        _lastProductTime = 0;
        _clock = 0;
        _animMinimon.Stop();
        _isEquiped = false;
        _isGet = false;
        _isAlreadyNotified = false;
        _popup = null;
        _friendPopup = null;
    }

    /// <summary>
    /// For lists without a MinimonListPopup, the popup is null, so OnButtonClicked falls through to
    /// the stored callback.
    /// </summary>
    public void SetInfoNonMinimonPopup(LPGameData.MinimonInfo info, System.Action<int> onClick)
    {
        _onClick = onClick;
        SetInfo(info, null);
    }

    public void SetInfo(LPGameData.MinimonInfo info, MinimonListPopup popup)
    {
        Init();
        _id = info.id;
        _max.SetActive(info.bMax);
        _productIndex = info.productIndex;
        _popup = popup;
        _isAlreadyNotified = info.bAlreadyNotified;
        LPGameData.instance.SetMinimonGrade(this._id, _stars, LPGameData.GradeSize.Medium);
        _minimon.mainTexture = LPGameData.instance.GetMinimonTexture(info.prefabName + "_Normal");
        _minimon.MakePixelPerfect();
        // MakePixelPerfect sizes the widget to the texture, and the scale is reset so no earlier
        // scaling distorts that size.
        _minimon.transform.localScale = Vector3.one;
        _labelName.text = Localization.Get(info.name);
        _isGet = info.bGet;
        _isEquiped = info.bEquip;

        if (_isGet)
        {
            _minimon.color = new Color(1, 1, 1);
            _productTime = info.productTime;
            _lastProductTime = info.lastProductTime;
            _countBG.SetActive(true);
            _labelCount.text = info.stackCount.ToString();
            _animMinimon.Play();
            // The equipped badge wins over the evolution badge, so at most one of them shows.
            if (_isEquiped)
            {
                _equiped.SetActive(true);
            }
            else if (info.bCanEvolve)
            {
                _evolution.SetActive(true);
            }
        }

        // Only the owned branch copies info.productTime, so unowned minimons never get a bar.
        // Calling updateProductTime here shows the right state at once rather than after the first
        // one-second tick.
        if (_productTime > 0)
        {
            SetProgress(_productIndex);
            updateProductTime();
        }

        if (LPGameData.instance.isMinimonChanceup(_id))
        {
            if (!_chanceup.activeSelf)
                _chanceup.SetActive(true);
            else
            {
            }
        }
        else
        {
            if(_chanceup.activeSelf)
                _chanceup.SetActive(false);
        }
    }

    /// <summary>
    /// The bar sprite follows the index argument while the icon follows the _productIndex field;
    /// SetInfo passes the same value for both.
    /// </summary>
    public void SetProgress(int index)
    {
        _progress.gameObject.SetActive(true);

        LPGameData.instance.SetRewardTexture(_productIndex, _spriteProduct, false);

        if (index == 2)
            _spriteProgress.spriteName = "Minimon_ListBar_Heart";
        else
            _spriteProgress.spriteName = "Minimon_ListBar_Coin";

        _spriteProduct.transform.localScale = new Vector3(0.5f, 0.5f, 1);

    }

    public void updateProductTime()
	{
		// Example: last product at 100 and product time 60. At curTime 130, term is 30 and the bar
		// is half full. At 160, term is no longer below 60, so the ready state starts. The name
		// label is hidden then to make room for the touch hint.
		double term = LPCommon.instance.curTime - _lastProductTime;

		if (term < _productTime)
		{
            _labelName.gameObject.SetActive(true);
            float value = (float)term / (float)_productTime;
			_progress.value = Mathf.Clamp01 (value);

            // The activeSelf and isPlaying checks keep the once-per-second refresh from restarting
            // the pulse or re-toggling objects.
            if (_touch.activeSelf)
                _touch.SetActive(false);

            if (_light.activeSelf)
                _light.SetActive(false);

            if (_scaleProduct.isPlaying)
                _scaleProduct.Stop();
        }
        else
        {
            _labelName.gameObject.SetActive(false);
            _progress.value = 1f;

            if (!_touch.activeSelf)
                _touch.SetActive(true);

            if (!_light.activeSelf)
                _light.SetActive(true);

            if (!_scaleProduct.isPlaying)
                _scaleProduct.Play();
        }
	}

	public void Update()
	{
		if (_productTime > 0)
		{
			_clock += Time.deltaTime;
		
			if (_clock > _period)
			{
				// Subtracting keeps the overshoot, so a clock of 1.02 becomes 0.02 and the ticks
				// do not drift.
				_clock -= _period;
                updateProductTime();
			}
        }
    }

    public void OnButtonClicked()
    {
        // Taps are ignored while a network request is pending.
        if (NetworkController.isWaitingForResponse)
        {
            return;
        }

        if (_popup)
        {
            Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
            if(_isGet)
            {
                // This uses the same ready boundary as updateProductTime. Example: last 100 plus
                // product time 60 makes it collectable at curTime 160 or later; before that, a tap
                // opens details.
                if (_productTime != 0 && LPCommon.instance.curTime >= _lastProductTime + _productTime)
                {
                    if (_productIndex == 2)
                    {
                        // Hearts are collected only below five. When they are full, the first tap
                        // records the notice through the popup and shows a message, and later taps
                        // open details.
                        if (LPCommon.instance.heartCount < 5)
                        {
                            _popup.OnMinimonProduct(_id);
                        }
                        else if(_isAlreadyNotified)
                        {
                            _popup.OnMinimonDetailPopup(_id);
                        }
                        else
                        {
                            _isAlreadyNotified = true;
                            _popup.SetAlreadyNotified(_id);
                            LPCommonDialog.ShowOkay(Localization.Get("lb_hearts_already_full"), null);
                        }
                    }
                    else
                    {
                        _popup.OnMinimonProduct(_id);
                    }
                }
                else
                {
                    _popup.OnMinimonDetailPopup(_id);
                }
            }
            else
            {
                _popup.OnMinimonDetailPopup(_id);
            }
        }
        else if(_friendPopup != null)
        {
            Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
            _friendPopup.OnMinimonDetailPopup(_id);
        }
        else if (_onClick != null)
        {
            Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
            _onClick(_id);
        }
    }

    /// <summary>
    /// Copies the current product icon at half scale and labels the effect "+count", except for
    /// hearts, which get an empty label that the coroutine checks.
    /// </summary>
    public void ShowProductEffect(int count)
    {
        _animProductEffect.gameObject.SetActive(true);

        _spriteProductEffect.mainTexture = _spriteProduct.mainTexture;
        _spriteProductEffect.MakePixelPerfect();
        _spriteProductEffect.transform.localScale = 0.5f * Vector2.one;

        if (_productIndex != 2)
            _labelProductEffect.text = string.Format("+{0}", count);
        else
            _labelProductEffect.text = string.Empty;

        // Stopping by name first lets a second reward replay the effect from the start instead of
        // running two copies.
        StopCoroutine("_showProductEffect");
        StartCoroutine("_showProductEffect");
    }

    IEnumerator _showProductEffect()
    {
        yield return null; //AssumeNaturalSize가 유효해야 계산이 됨.

        if (_labelProductEffect.text != string.Empty)
        {
            _labelProductEffect.AssumeNaturalSize();
            // Shifts the icon left by a quarter of its width and the label right by half of its
            // own, so the pair sits around the centre. Example: icon width 80 gives x of -20, and
            // label width 60 gives x of 30.
            _spriteProductEffect.transform.localPosition = new Vector2(-_spriteProductEffect.width / 4f, 0);
            _labelProductEffect.transform.localPosition = new Vector2(_labelProductEffect.width / 2f, 0);
        }
        else
        {
            _spriteProductEffect.transform.localPosition = new Vector2(0f, 0);
        }

        _animProductEffect.Play("minimon_product_once");
        // The effect object is hidden only after the clip's full length has played.
        yield return new WaitForSeconds(_animProductEffect["minimon_product_once"].length);
        _animProductEffect.gameObject.SetActive(false);
    }
}
