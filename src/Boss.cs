/*
 * Drives a boss whose progress is kept by the scoreboard under its category index. Hits are
 * reported there while no shield is counted, and the clear state and ratio are read back from it.
 * It also controls a delayed weak-point popup and hides the exposed effect while durability
 * remains.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 보스몬스터.
/// Inspector 에서 보스 카테고리를 설정해 준다.
/// </summary>
public class Boss : MultiBaseObject
{
    [SerializeField]
    private BossCategory _category;
    [SerializeField]
    private Animation _animTakeDamage;
    [SerializeField]
    private Animation _animWeakPoint;

    public virtual BossCategory category
    {
        get
        {
            return _category;
        }
        set
        {
            _category = value;
        }
    }

    public override void Init(Stage s, BaseHold b, bool isBisym = false)
    {
        base.Init(s, b, isBisym);
        _animWeakPoint.gameObject.SetActive(false);
    }

    // 지정한 시간 이후에 delegate실행
    public IEnumerator _delay(float time, Action next)
    {
        yield return new WaitForSeconds(time);
        if (next != null) next();
    }

    public override void OnDestroy()
    {
        _animTakeDamage = null;
        _animWeakPoint = null;
        base.OnDestroy();
    }

    public override void SetExposedEffectAlpha(float a, float radian, bool isRising)
    {
        // While durability is above zero, the exposed effect is fully transparent whatever alpha
        // is passed.
        if (durability > 0)
        {
            a = 0f;
        }

        base.SetExposedEffectAlpha(a, radian, isRising);
    }
    
    public override void TakeDamage()
    {
        Logger.Log("TakeDamage = " + _maxDamage + ", " + _accumulatedDamage);
        // Without _damaged, the method returns before base.TakeDamage as well.
        if (!_damaged)
        {
            return;
        }

        // While any shield is counted the boss gets no score damage, though base.TakeDamage still
        // runs.
        if (Shild.shildCount == 0)
        {
            int bossType = (int)_category;
            // Accumulated damage wins when it is positive; otherwise the single-hit maximum is
            // used. For example, 0 accumulated and a maximum of 3 reports 3.
            int damage = _accumulatedDamage > 0 ? _accumulatedDamage : _maxDamage;
            Scoreboard.instance.Achieve(bossType, damage);
            UpdateProgressBar();
            AnimTakeDamage(true);
        }

        base.TakeDamage();
    }

    public virtual void AnimTakeDamage(bool isWeakPoint)
    {
        if (_animTakeDamage != null)
        {
            _animTakeDamage.Play();
        }
    }

    public override float GetAchivedRatio()
    {
        return Scoreboard.instance.GetAchivedRatio((int)_category);
    }


    public void ShowWeakPoint(bool isShown = true)
    {
        if (isShown)
        {
            // A popup that is already visible is left as it is; otherwise it appears after 0.5
            // seconds.
            if (_animWeakPoint.gameObject.activeSelf)
            {
                return;
            }

            StartCoroutine(_showWeakPoint());
        }
        else
        {
            _animWeakPoint.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Empty hook called just before the weak-point popup appears, for subclasses to override.
    /// </summary>
    public virtual void PlayShowWeakPoint()
    {

    }

    private IEnumerator _showWeakPoint()
    {
        yield return new WaitForSeconds(0.5f);

        PlayShowWeakPoint();
        _animWeakPoint.gameObject.SetActive(true);
        _animWeakPoint.Play("appear_popup");
    }

    public override bool CheckClear()
    {
        if (Scoreboard.instance.IsAchieved())
        {
            return true;
        }

        return false;
    }
}
