/*
 * Shows a three-step weather gauge: setting charge to 1, 2 or 3 fires lightning, rain or the
 * sun-shine sequence, and values below 3 pick the cloud sprite frame. The sun-shine coroutine
 * holds Jewel.readyCount raised while it runs. StopSunShine stops it and releases that hold, which
 * PlaySunShine and Init both rely on. Init returns every effect to its idle state.
 */
using UnityEngine;
using System.Collections;

public class Weather : MonoBehaviour
{
    const int MaxState = 3;
    [SerializeField]
    GameObject _anchor;
    [SerializeField]
    PackedSprite _sprite;
    [SerializeField]
    PackedSprite _lightning;
    [SerializeField]
    PackedSprite _rain;
    [SerializeField]
    GameObject _sun;
    [SerializeField]
    Animation _sunShine;

    int _charge;
    bool _holdsReady;
    int _curFrame = -1;
    public int curFrame
    {
        get { return _curFrame; }
        set
        {
            // Skips SetFrame when the frame is unchanged.
            if (_curFrame == value)
                return;

            _curFrame = value;
            _sprite.SetFrame(0, _curFrame);
        }
    }

    public int charge
    {
        get { return _charge; }
        set
        {
            _charge = value;

            // Effects react to the raw value on every assignment, even if the charge already had
            // it, and before clamping.
            if (_charge == 1)
                PlayLightning();
            else if (_charge == 2)
                PlayRain();
            else if (_charge == 3)
                PlaySunShine();

            _charge = Mathf.Clamp(_charge, 0, MaxState);

            // At full charge the frame is left as it was, since the sun-shine sequence hides the
            // sprite instead.
            if (_charge < MaxState)
            {
                curFrame = _charge;
            }
        }
    }

    void PlaySunShine()
    {
        // Stopping first means a restart cannot leave an earlier increment of Jewel.readyCount
        // unreleased.
        StopSunShine();
        StartCoroutine("_PlaySunShine");
    }
    void StopSunShine()
    {
        StopCoroutine("_PlaySunShine");
        if (_holdsReady)
        {
            _holdsReady = false;
            --Jewel.readyCount;
        }
    }
    IEnumerator _PlaySunShine()
    {
        Speaker.instance.Play(SoundTags.IG_FX_CLOUD);
        // Holds Jewel.readyCount up for about 0.8 seconds; StopSunShine releases it if this
        // coroutine is stopped early.
        ++Jewel.readyCount;
        _holdsReady = true;
        _sunShine.gameObject.SetActive(true);
        _sunShine.Play();
        yield return new WaitForSeconds(0.4f);
        _sun.SetActive(true);
        yield return new WaitForSeconds(0.1f);
        _sprite.gameObject.SetActive(false);
        yield return new WaitForSeconds(0.3f);
        --Jewel.readyCount;
        _holdsReady = false;
    }

    void PlayRain()
    {
        Speaker.instance.Play(SoundTags.IG_FX_RAIN);
        _rain.gameObject.SetActive(true);
        _rain.PlayAnim(0);
        _rain.SetAnimCompleteDelegate(delegate(SpriteBase anim)
        {
            // Clears the callback before hiding so it runs once per play.
            _rain.SetAnimCompleteDelegate(null);
            _rain.gameObject.SetActive(false);
        });
    }

    void PlayLightning()
    {
        Speaker.instance.Play(SoundTags.IG_FX_LIGHTNING);
        _lightning.gameObject.SetActive(true);
        _lightning.PlayAnim(0);
        _lightning.SetAnimCompleteDelegate(delegate (SpriteBase anim)
        {
            _lightning.SetAnimCompleteDelegate(null);
            _lightning.gameObject.SetActive(false);
        });
    }

    public void Init()
    {
        // Setting charge to 0 plays no effect but resets the sprite to frame 0.
        charge = 0;
        StopSunShine();
        _sprite.gameObject.SetActive(true);
        _sunShine.gameObject.SetActive(false);
        _rain.StopAnim();
        // Clearing the callbacks keeps a stopped animation from hiding its object later.
        _rain.SetAnimCompleteDelegate(null);
        _rain.gameObject.SetActive(false);
        _lightning.StopAnim();
        _lightning.SetAnimCompleteDelegate(null);
        _lightning.gameObject.SetActive(false);
        _sun.SetActive(false);
    }

    public bool isFullCharged { get { return (_charge == MaxState); } }

    public void OnDestroy()
    {
        _anchor = null;
        _sprite = null;
        _lightning = null;
        _rain = null;
        _sunShine = null;
        _sun = null;
    }

    public void UpdateSize(float value, float radian, bool isRising)
    {
        if (!_sprite)
            return;

        // Only value affects the scale: 1 gives 1.0, 0 gives 0.95, -1 gives 0.9.
        float scale = 0.05f * value + 0.95f;
        _anchor.transform.localScale = scale * Vector3.one;
    }

}
