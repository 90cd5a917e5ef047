/*
 * Runs a board creature bound to one cell. It keeps a turn count, flashes a targeting highlight on
 * its cell, and in a devour sequence swallows the jewels of its cell and of neighbouring cells.
 * SetInfo must bind the cell before BujangTarget or DevourNeighbor is used, since both coroutines
 * read that cell. During the devour, Jewel.readyCount stays raised until swallowed jewels are
 * unloaded and pared cells are processed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 픽시
/// </summary>
public class Bujang : MonoBehaviour
{
    [SerializeField]
    private BaseHold _basehold;
    [SerializeField]
    private Animation _animShown;
    /// <summary>
    /// Jewels being swallowed are reparented under this transform so the devour clip carries them.
    /// </summary>
    [SerializeField]
    private Animation _animDevour;
    [SerializeField]
    private Animation _animQuiet;
    [SerializeField]
    private Animation _animTarget;
    [SerializeField]
    private Animation[] _animEffects;
    [SerializeField]
    private GameObject _stretch;
    [SerializeField]
    private GameObject _gathering;
    [SerializeField]
    private GameObject _mouse;
    [SerializeField]
    private GameObject _effect;

    // 등장까지의 턴
    private int _leftTurn;

    public int leftTurn
    {
        get
        {
            return _leftTurn;
        }
        set
        {
            // Stored between 0 and 10, so RemoveTurn never takes it below zero.
            _leftTurn = Mathf.Clamp(value, 0, 10);
        }
    }

    public void Start()
    {
    }

    public void SetInfo(BaseHold basehold, int leftTurn)
    {
        // A null cell or a non-positive turn count is logged and leaves all earlier state
        // untouched.
        if (basehold == null)
        {
            Logger.Log("Bujang : BaseHold is null.");
            return;
        }
        if(leftTurn <= 0)
        {
            Logger.Log("Bujang : Please set left turn more than 0.");
            return;
        }

        // Writes the field directly, so a count above 10 is kept until the property next clamps
        // it.
        _leftTurn = leftTurn;
        _basehold = basehold;
        _animShown.gameObject.SetActive(false);
        _animQuiet.gameObject.SetActive(false);
        _animTarget.gameObject.SetActive(false);
        _animDevour.transform.localScale = Vector3.one;
    }

    public void OnDestroy()
    {
        _basehold = null;
        _animShown = null;
        _stretch = null;
        _gathering = null;
        _mouse = null;
        _effect = null;
        _animDevour = null;
        _animQuiet = null;
        _animTarget = null;
        _animEffects = null;
    }

    public void BujangTarget(System.Action next)
    {
        StartCoroutine(_targetting(next));
    }

    public void RemoveTurn()
    {
        leftTurn--;
    }

    public void DevourNeighbor()
    {
        StartCoroutine(_devourNeighbor());
    }

    #region Coroutine
    private IEnumerator _targetting(System.Action next)
    {
        _animShown.gameObject.SetActive(false);
        _animQuiet.gameObject.SetActive(false);
        _animTarget.gameObject.SetActive(true);
        _basehold.highlighted = true;
        Speaker.instance.Play(SoundTags.IG_FX_BUJANG_A);
        _animTarget.Play("target");
        // Waits for the full target clip before removing the highlight and calling next.
        yield return new WaitForSeconds(_animTarget["target"].length);
        _animTarget.gameObject.SetActive(false);
        _basehold.highlighted = false;

        if (next != null)
            next();
    }

    private IEnumerator _devourNeighbor()
    {
        // Raised for the whole swallow and lowered only after jewels are unloaded and pared cells
        // processed. The closing quiet clip runs after it is lowered.
        Jewel.readyCount++;
        _stretch.SetActive(true);
        _gathering.SetActive(false);
        _effect.SetActive(false);
        _mouse.SetActive(false);
        _animShown.gameObject.SetActive(true);
        _animTarget.gameObject.SetActive(false);
        Speaker.instance.Play(SoundTags.IG_FX_BUJANG_B);
        _animShown.Play("appear_bujang");
        yield return new WaitForSeconds(_animShown["appear_bujang"].length);
        _effect.SetActive(true);

        foreach (Animation anim in _animEffects)
        {
            anim.Play();
        }


        _stretch.SetActive(false);
        _gathering.SetActive(true);
        _mouse.SetActive(true);

        yield return new WaitForSeconds(0.2f);

        BaseHold[] neighbors = _basehold.CollectNeighbors();
        List<Jewel> lstJewel = new List<Jewel>();
        List<BaseHold> lstBaseHold = new List<BaseHold>();
        
        // The centre cell and each neighbour follow the same rule. A pared cell is kept for
        // ParePeripheral later; otherwise a jewel that is not a cupcake is detached from its cell.
        if (_basehold != null)
        {
            if (_basehold.IsPared)
            {
                lstBaseHold.Add(_basehold);
            }
            else if (_basehold.jewel && !_basehold.jewel.IsCupCake)
            {
                // Zeroing local z puts the jewel on the devour transform's plane while keeping its
                // x and y.
                _basehold.jewel.transform.parent = _animDevour.transform;
                Vector3 _pos = _basehold.jewel.transform.localPosition;
                _pos.z = 0;
                _basehold.jewel.transform.localPosition = _pos;
                lstJewel.Add(_basehold.jewel);
                _basehold.ClearJewel();
            }
        }

        foreach (BaseHold basehold in neighbors)
        {
            if (basehold != null)
            {
                if (basehold.IsPared)
                {
                    lstBaseHold.Add(basehold);
                }
                else if (basehold.HasJewel() && !basehold.jewel.IsCupCake)
                {
                    basehold.jewel.transform.parent = _animDevour.transform;
                    Vector3 _pos = basehold.jewel.transform.localPosition;
                    _pos.z = 0;
                    basehold.jewel.transform.localPosition = _pos;
                    lstJewel.Add(basehold.jewel);
                    basehold.ClearJewel();
                }
            }
        }

        _animDevour.Play("devour");
        // Jewels stay visible for one second of the devour clip before they are unloaded.
        yield return new WaitForSeconds(1f);

        foreach (Jewel jewel in lstJewel)
        {
            jewel.Unload();
        }
        lstJewel.Clear();

        foreach (BaseHold basehold in lstBaseHold)
        {
            basehold.ParePeripheral();
        }
        lstBaseHold.Clear();

        _effect.SetActive(false);
        _mouse.SetActive(false);

        yield return new WaitForSeconds(0.2f);

        _animShown.gameObject.SetActive(false);
        _animQuiet.gameObject.SetActive(true);

        Jewel.readyCount--;

        _animQuiet.Play("quiet");
        yield return new WaitForSeconds(_animQuiet["quiet"].length);
    }
    #endregion
}
