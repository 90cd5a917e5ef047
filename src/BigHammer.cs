/*
 * Runs a large hammer piece that fills a five-step gauge from hits and counts as cleared once the
 * gauge is full. Init resets the gauge and visuals. TakeDamage adds the hit's damage, plays the
 * matching gauge-step effect and lights the hammer through AnimClear at the top. CheckClear and
 * GetAchivedRatio read the same gauge.
 */
using UnityEngine;

/// <summary>
/// 게이지를 5까지 채우면 클리어되는 대형 망치
/// </summary>
public class BigHammer : MultiBaseObject
{
    public const float MAX_GAUGE = 5f;

    [SerializeField]
    private GameObject _hammer;
    [SerializeField]
    private PackedSprite _lightenHammer;
    [SerializeField]
    private PackedSprite[] _gaugeEffects;

    private int _curgauge;

    public override bool isBisymmetry
    {
        get
        {
            return base.isBisymmetry;
        }
        set
        {
            Logger.Log("isBisymmetry = " + value);
            // Only a real change flips the children, so setting the same value twice does not undo
            // the mirror.
            if (base.isBisymmetry != value)
            {
                base.isBisymmetry = value;
                // 모든 자식의 포지션 Z 반전
                ReversePosition(transform);
            }
        }
    }

    /// <summary>
    /// Negates the local z of every descendant, depth first, mirroring the depth of the whole
    /// hierarchy.
    /// </summary>
    private void ReversePosition(Transform tr)
    {
        for (int i = 0, size = tr.childCount; i < size; i++)
        {
            Transform tr2 = tr.GetChild(i);
            Vector3 pos = tr2.localPosition;
            pos.z = -pos.z;
            tr2.localPosition = pos;

            ReversePosition(tr2);
        }
    }

    public override void Init(Stage s, BaseHold b, bool isBisym = false)
    {
        base.Init(s, b, isBisym);

        _hammer.SetActive(true);
        _lightenHammer.gameObject.SetActive(false);

        for (int i = 0, size = _gaugeEffects.Length; i < size; i++)
        {
            _gaugeEffects[i].gameObject.SetActive(false);
        }

        _curgauge = 0;
        UpdateProgressBar();
    }

    public override void OnDestroy()
    {
        _hammer = null;
        _lightenHammer = null;
        _gaugeEffects = null;
        base.OnDestroy();
    }

    public override float GetAchivedRatio()
    {
        // Integer gauge divided by the float maximum: a gauge of 2 gives 0.4.
        return Mathf.Clamp01(_curgauge / MAX_GAUGE);
    }

    public override void TakeDamage()
    {
        if (_damaged && _curgauge < MAX_GAUGE)
        {
            Speaker.instance.Play(SoundTags.IG_FX_BIGHAMMER1);
            int damage = _maxDamage;
            // The gauge is capped at 5. At 3 with _maxDamage 4 it becomes 5, not 7, and the clear
            // branch below fires.
            _curgauge = Mathf.Min(_curgauge + damage, (int)MAX_GAUGE);

            UpdateProgressBar();
            ShowGaugeEffect(_curgauge);

            if (_curgauge == MAX_GAUGE)
            {
                AnimClear();
            }
        }

        // Runs in every case, even when nothing was added to the gauge.
        base.TakeDamage();
    }

    private void ShowGaugeEffect(int index)
    {
        // The index is the new gauge value, counted from 1. Outside the array nothing is shown,
        // and an effect that is still animating is not restarted.
        if (index < 1 || index > _gaugeEffects.Length)
        {
            return;
        }
        index--;

        PackedSprite ps = _gaugeEffects[index];

        if (ps.IsAnimating())
        {
            return;
        }

        ps.gameObject.SetActive(true);
        ps.PlayAnim(0);
        // The shared ready counter stays raised while this effect plays. It is lowered by the
        // one-shot completion callback, which also hides the sprite.
        Jewel.readyCount ++;
        ps.SetAnimCompleteDelegate((anim) => {
            Jewel.readyCount --;
            if (ps)
            {
                ps.SetAnimCompleteDelegate(null);
            }
            ps.gameObject.SetActive(false);
        });
    }

    public override void AnimClear()
    {
        // The active check makes the clear sound play only once.
        if (!_lightenHammer.gameObject.activeSelf)
        {
            Speaker.instance.Play(SoundTags.IG_FX_BIGHAMMER2);
            _lightenHammer.gameObject.SetActive(true);
        }
    }

    public override bool CheckClear()
    {
        if (_curgauge >= MAX_GAUGE)
        {
            return true;
        }

        return false;
    }

    public override void TakeMultiDamage(int damage)
    {
        TakeSingleDamage(damage);
    }
}
