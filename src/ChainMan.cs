/*
 * Runs a turn-driven piece on one board cell. At each end of turn its counter drops, and on
 * reaching zero it asks its cell to multiply chains and restores the counter 0.3 seconds later.
 * Durability, kept between 0 and 7, picks a progress frame. Drops in durability or in remaining
 * turns start a shake or count animation. Init resets durability to 6 and the turn counter to 1,
 * and hooks into the stage; OnDestroy unhooks the same callbacks.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 체인맨.
/// 턴이 끝날 때마다 남은 턴을 줄이고, 0이 되면 체인을 곱한 뒤 턴을 초기화한다.
/// durability는 0~7 사이의 값을 가진다.
/// </summary>
public class ChainMan : MonoBehaviour
{
    [SerializeField]
    private Stage _stage;
    [SerializeField]
    private BaseHold _basehold;
    [SerializeField]
    private GameObject _anchor;
    [SerializeField]
    private PackedSprite _sprite;
    [SerializeField]
    private PackedSprite _progress;
    [SerializeField]
    private SpriteText _text;
    [SerializeField]
    private Animation _anim;

    private int _durability;
    private int _initTurn;
    private int _remainTurn;

    private int _curFrame = -1;

    public int curFrame
    {
        get
        {
            return _curFrame;
        }
        set
        {
            // This compares before clamping. Because _curFrame starts at -1, a first durability of
            // 0 returns here and leaves the frame unchanged.
            if (_curFrame == value - 1)
                return;
            // The frame is durability minus one, capped at 5: durability 6 gives 5, and 7 also
            // gives 5.
            _curFrame = Mathf.Clamp(value - 1, (int)FrameIndex.Init, 5);
            _progress.SetFrame((int)FrameIndex.Init, _curFrame);
        }
    }

    public int durability
    {
        get
        {
            return _durability;
        }
        set
        {
            // The shake plays only for a drop that still leaves durability above zero, compared
            // before clamping.
            if (value > 0 && _durability > value && !_anim.isPlaying)
                StartCoroutine("_animChainman", true);

            _durability = value;
            _durability = Mathf.Clamp(_durability, 0, 7);

            curFrame = _durability;
        }
    }

    public int initTurn
    {
        get
        {
            return _initTurn;
        }
        set
        {
            _initTurn = value;
            remainTurn = _initTurn;
        }
    }

    public int remainTurn
    {
        get
        {
            return _remainTurn;
        }
        set
        {
            if (_remainTurn > value && !_anim.isPlaying)
                StartCoroutine("_animChainman",false);
                
            _remainTurn = value;
            _text.Text = _remainTurn.ToString();
        }
    }

    public void Init(Stage stage, BaseHold basehold)
    {
        // The animation coroutine is started by name, which lets this name-based stop cancel it.
        StopCoroutine("_animChainman");
        _stage = stage;
        _basehold = basehold;
        _sprite.SetFrame((int)FrameIndex.Init, 1);
        _anim.Stop();
        durability = 6;
        initTurn = 1;
        if (_stage != null)
        {
            _stage.AddChainmanStartAction(ChainmanStartTurn);
            _stage.AddChainmanEndAction(ChainmanEndTurn);
        }
    }

    public void OnDestroy()
    {
        if (_stage != null)
        {
            // Unhooks the same method callbacks that Init registered.
            _stage.RemoveChainmanStartAction(ChainmanStartTurn);
            _stage.RemoveChainmanEndAction(ChainmanEndTurn);
        }
        _stage = null;
        _basehold = null;
        _anchor = null;
        _sprite = null;
        _progress = null;
        _text = null;
        _anim = null;
    }

    private IEnumerator _animChainman(bool damaged)
    {
        if(damaged) // HP감소 애니메이션
        {
            Speaker.instance.Play(SoundTags.IG_FX_CHAINMAN_HP);
            _sprite.SetFrame((int)FrameIndex.Init, 0); // 흔들리는 체인맨
            _anim.Play("chainmanOscilation");
            yield return new WaitForSeconds(_anim["chainmanOscilation"].length);
            _sprite.SetFrame((int)FrameIndex.Init, 1);
        }
        else // 팝핑턴 애니메이션
        {
            _sprite.SetFrame((int)FrameIndex.Init, 1);
            _anim.Play("chainmanCount");
        }

        yield return null;
    }

    public void ChainmanStartTurn()
    {
    }

    public void ChainmanEndTurn()
    {
        remainTurn--;
        // With initTurn 1, each end of turn takes the counter from 1 to 0 and multiplies once.
        if (remainTurn <= 0 && _basehold != null)
        {
            _basehold.MultiplyChain();
            // 체인 곱하고, 턴 초기화 (0.3초 후 실행)
            StartCoroutine(_delay(0.3f, ()=>{
               remainTurn = _initTurn;
            }));


        }
    }

    private IEnumerator _delay(float time, System.Action next)
    {
        yield return new WaitForSeconds(time);
        if (next != null)
            next.Invoke();
    }
}
