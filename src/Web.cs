/*
 * A boss whose look tracks its health: the progress-bar update picks one of three sprite frames,
 * and hits play a web animation plus a break effect on weak points. Clearing reveals three lights
 * in turn while the lock shakes. The captive inside plays its idle animation at random intervals
 * from Init onward.
 */
using UnityEngine;
using System.Collections;

public class Web : Boss
{
    [SerializeField]
    PackedSprite _prisoner;
    [SerializeField]
    Animation _animPrisoner;
    [SerializeField]
    Animation _animWeb;
    [SerializeField]
    Animation _animBreak;

    [SerializeField]
    GameObject _lightA;
    [SerializeField]
    GameObject _lightB;
    [SerializeField]
    GameObject _lightC;

    [SerializeField]
    GameObject _lock;
    public override void Init(Stage s, BaseHold b, bool isBisym = false)
    {
        base.Init(s, b, isBisym);

        _animBreak.gameObject.SetActive(false);
        _lightA.gameObject.SetActive(false);
        _lightB.gameObject.SetActive(false);
        _lightC.gameObject.SetActive(false);
        AnimPrizoner();
    }

    public void AnimPrizoner()
    {
        // Each run schedules the next, so the prisoner animates every 5 to 10 seconds for as long
        // as coroutines keep running on this object.
        StartCoroutine(_delay(Random.Range(5f, 10f), () =>
        {
            _animPrisoner.Play();
            AnimPrizoner();
        }));
    }

    public IEnumerator _delay(float time, System.Action next)
    {
        yield return new WaitForSeconds(time);
        if (next != null)
            next();
    }

    public override void OnDestroy()
    {
        _prisoner = null;
        _animBreak = null;
        _animPrisoner = null;
        _animWeb = null;
        _lightA = null;
        _lightB = null;
        _lightC = null;
        _lock = null;
        base.OnDestroy();
    }

    public override float UpdateProgressBar()
    {
        float hp = base.UpdateProgressBar();

        // hp is read as a 0 to 1 fraction: above 0.7 gives frame 0, above 0.3 frame 1, else frame
        // 2; e.g. 0.5 gives frame 1.
        if (hp > .7F)
            image.SetFrame(0, 0);
        else if (hp > .3F)
            image.SetFrame(0, 1);
        else
            image.SetFrame(0, 2);

        return hp;
    }

    public void AnimTakeDamage(bool isWeakPoint)
    {
        _animWeb.Play();

        if (isWeakPoint)
        {
            StartCoroutine(_breakEffect());
        }
    }

    IEnumerator _breakEffect()
    {
        _animBreak.gameObject.SetActive(true);
        _animBreak.Play("Oni_Break");
        // Hides the break effect once its clip has had time to finish.
        yield return new WaitForSeconds(_animBreak["Oni_Break"].length);
        _animBreak.gameObject.SetActive(false);
    }

    public override void AnimClear()
    {
        ShowWeakPoint(false);
        StartCoroutine(_animClear());
        Shake.Do(_lock, new Vector3(10F, 0F, 0F), 30F, 2F);
    }
    /// <summary>
    /// Lights come on at 0.5, 1.0 and 1.5 seconds after AnimClear, while the lock shake runs
    /// alongside.
    /// </summary>
    IEnumerator _animClear()
    {
        yield return new WaitForSeconds(0.5f);
        _lightA.SetActive(true);

        yield return new WaitForSeconds(0.5f);
        _lightB.SetActive(true);

        yield return new WaitForSeconds(0.5f);
        _lightC.SetActive(true);
    }
}
