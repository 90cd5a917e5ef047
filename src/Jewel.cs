/*
 * Represents one game piece on a six-neighbour grid owned by a shared stage, tracking its cell,
 * colour category, a single equipment kind and its movement flags. Equip and Remove methods change
 * that state and then call UpdateFrame, which hides every overlay sprite and shows only the ones
 * the current equipment needs. Bombs and chameleons subscribe callbacks to the stage's turn
 * sequences, which RemoveBomb, RemoveChameleon or Remove take off again. Breaking goes through
 * Bang, then NormalBang or HyperBang to record score and start animations, and later NormalBreak
 * pays out equipment rewards and either unloads the jewel to the pool or keeps it alive for
 * multi-bang skills. A static readyCount is raised while animations or coroutines run and lowered
 * when they finish, so every increment needs a matching decrement.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Jewel is a game object that is operated on Stage.
/// </summary>
public class Jewel : StageObject
{

    /// <summary>
    /// Downward acceleration used by UpdateSpeed, in position units per second squared; with the
    /// -1600 cap there, a piece starting at rest reaches the cap after about 0.87 seconds of ticks.
    /// </summary>
    private const float GRAVITY = 1844.28f;


    public Animation _animation;

    /// <summary>
    /// Grid column and row of the cell; Remove sets both to -1 and Exchange swaps them with the
    /// partner jewel.
    /// </summary>
    [SerializeField]
    private int _x, _y;
    /// <summary>
    /// Cell this jewel sits in; Load, Convey and Exchange keep this reference and the cell's jewel
    /// reference pointing at each other.
    /// </summary>
    [SerializeField]
    private BaseHold _basehold;
    /// <summary>
    /// Category held before the last change; the chameleon end-turn swap reads it to flip back, and
    /// the category setter fills it with a random different value when there is no usable previous
    /// one.
    /// </summary>
    [SerializeField]
    public Category _prevCategory = Category.None;
    [SerializeField]
    public Category _category = Category.None;
    /// <summary>
    /// Only one equipment kind is held at a time; UpdateFrame, Bang and most predicates branch on
    /// this single value.
    /// </summary>
    [SerializeField]
    private Equipment _equipment = Equipment.None;

    [SerializeField]
    private PackedSprite _sprite;
    [SerializeField]
    private PackedSprite _warning;
    [SerializeField]
    private PackedSprite _ignition;
    [SerializeField]
    private SpriteText _bombCount;
    [SerializeField]
    private PackedSprite _turnBG;
    [SerializeField]
    private SpriteText _turnCount;
    [SerializeField]
    private PackedSprite _coinBG;

    [SerializeField]
    private PackedSprite _bombTurnBG;
    [SerializeField]
    private SpriteText _bombTurnCount;

    [SerializeField]
    private HyperCategory _hyperCategory;

    /// <summary>
    /// Cupcake counts shared by every jewel, raised by EquipCupCake and lowered on collection;
    /// EquipRandom compares them with mission targets to decide which kinds may still spawn.
    /// </summary>
    static private int _cupCakeCountA = 0;
    static private int  _cupCakeCountB = 0;
    static private int  _cupCakeCountC = 0;

    /// <summary>
    /// Turns left before the bomb explodes; the bombTimer setter keeps it at zero or above.
    /// </summary>
    private int _bombTimer = 0;
    /// <summary>
    /// Set when a bomb comes out of a mystery jewel so that BombEndTurn skips its first end-of-turn
    /// check.
    /// </summary>
    private bool _misteryBomb = false;

    /// <summary>
    /// Last rising state reported by the sine callback, kept so the warning sound starts only on a
    /// change from not rising to rising.
    /// </summary>
    private bool _isAlphaRising;

    // turn jewel parameter
    private int _jewelTurn = 0;
    
    // bomb turn jewel parameter
    private int _jewelBombTurn = 0;

    // jewel coin parameter
    private int _jewelCoin = 0;
    
    // chameleon
    public bool ignoreEndTurn = false;
    
    [SerializeField]
    private Movement _movement;
    [SerializeField]
    private LPDirection _moveDirection = LPDirection.None;
    /// <summary>
    /// Time.time when swapping last ended, or zero while a swap is in progress.
    /// </summary>
    private float _landingTime = 0.0f;

    private float _started;
    [SerializeField]
    private float _speed;

    private AnimateScale _animScale;
    
    /// <summary>
    /// When set, HyperBang consumes it and plays no break sound.
    /// </summary>
    private bool _hyperCombiSound = false;
    /// <summary>
    /// When set, UpdateFrame consumes it and suppresses the hyper creation sound once.
    /// </summary>
    private bool _rainbowMakeHyper = false;
    private bool _hyperXCombiEffEnable = false;
    /// <summary>
    /// Guards NormalBang and HyperBang so a jewel is recorded and animated only once until
    /// NormalBreak clears it.
    /// </summary>
    public bool isAlreadyBang = false;
    private bool _isHyperFragment = false;
    public bool breakIHyper = false;
    
    /// <summary>
    /// Pending additional-line and X-line skill counts held on the jewel (for example copied by
    /// CopyJewelState) and consumed by CheckMinimonSkill.
    /// </summary>
    private int _hyperMultiLine = 0;
    private int _hyperXLine = 0;
    /// <summary>
    /// Multi-bang state: while started and with bangs remaining, UpdateHyperMultiBang keeps this
    /// jewel in the stage's multi-bang list and NormalBreak keeps it alive.
    /// </summary>
    private bool _startHyperMultiBang = false;
    private int _remainHyperMultiBang = 0;
    
    /// <summary>
    /// Shared busy counter behind the readyCount property.
    /// </summary>
    private static int _readyCount = 0;
    
    private static EZAnimation.CompletionDelegate css = null;
    private static EZAnimation.CompletionDelegate cst = null;

    private void Start()
    {
    }

    /// <summary>
    /// Runs the base cleanup first, then drops references to the animation, scale animation, cell
    /// and overlay sprites so they are not reachable through this object.
    /// </summary>
    private void OnDestroy()
    {
        base.OnDestroy();

        _animScale = null;
        _animation = null;
        _basehold = null;
        _sprite = null;
        _warning = null;
        _ignition = null;
        _bombCount = null;
        _turnBG = null;
        _turnCount = null;
        _coinBG = null;

        _bombTurnBG = null;
        _bombTurnCount = null;
    }

    #region Accessibility

    public int x { get { return _x; } }
    public int y { get { return _y; } }

    public BaseHold basehold { get { return _basehold; } }

    public PackedSprite sprite { get { return _sprite; } }
    public PackedSprite warning { get { return _warning; } }
    public PackedSprite ignition { get { return _ignition; } }
    public SpriteText bombCount { get { return _bombCount; } }
    public PackedSprite turnBG { get { return _turnBG; } }
    public SpriteText turnCount { get { return _turnCount; } }
    public PackedSprite coinBG { get { return _coinBG; } }

    public PackedSprite bombTurnBG { get { return _bombTurnBG; } }
    public SpriteText bombTurnCount { get { return _bombTurnCount; } }

    public Category category
    {
        get { return _category; }
        // Every assignment records a previous category and then redraws the frame through
        // UpdateFrame.
        set 
        {
            // save previous jewel category
            if (_category < 0 || _category == value || (int)_category >= StageObject._stage.controls.maxCategory)
            {
                // prevCategory changes by Random.
                // if prev jewel is random, then category shows random => it is certainly impurity about randomness
                int _prev = UnityEngine.Random.Range(0, StageObject._stage.controls.maxCategory - 1);
                // Range(0, maxCategory - 1) yields 0 to maxCategory-2, and draws at or above the
                // new value shift up one so the new value is skipped: with maxCategory 6 and value
                // 2, a draw of 3 becomes 4 and a draw of 1 stays 1, so the result is any of 0, 1,
                // 3, 4, 5.
                if (value != Category.None && _prev >= (int)value)
                {
                    _prevCategory = (Category)(_prev + 1);
                }
                else 
                {
                    _prevCategory = (Category)_prev;
                }
            }
            else
            {
                // A valid category that differs from the new one becomes the previous category
                // directly.
                _prevCategory = _category;
            }
            _category = value;
            
            UpdateFrame(); 
        }
    }
    public Equipment equipment
    {
        get { return _equipment; }
        set { _equipment = value; }
    }

    public HyperCategory hyperCategory
    {
        get { return _hyperCategory; }
    }

    static public int cupCakeCountA
    {
        get { return _cupCakeCountA; }
        set 
        {
            _cupCakeCountA = value;

            // Clamped at zero, so an extra decrement, for example from EnterCupCake, cannot push
            // the shared count negative; the B and C setters below do the same.
            _cupCakeCountA = Mathf.Max(_cupCakeCountA, 0);
        }
    }

    static public int cupCakeCountB
    {
        get { return _cupCakeCountB; }
        set 
        {
            _cupCakeCountB = value;

            _cupCakeCountB = Mathf.Max(_cupCakeCountB, 0);
        }
    }

    static public int cupCakeCountC
    {
        get { return _cupCakeCountC; }
        set 
        {
            _cupCakeCountC = value;

            _cupCakeCountC = Mathf.Max(_cupCakeCountC, 0);
        }
    }
    
    /// <summary>
    /// True while the shared counts show at least one cupcake of any kind on the board.
    /// </summary>
    static public bool IsCupCakeExist
    {
        get { return ((cupCakeCountA + cupCakeCountB + cupCakeCountC) > 0) ? true : false; }
    }

    public bool isPriorityLow 
    {
        // A jewel not attached to a cell is never low priority.
        get { return (basehold != null) ? basehold.isPriorityLow : false; }
    }

    public bool hasSkill(
        MinimonSkill.SkillType skill)
    {
        // Maps each skill type to the counter that shows the skill is pending: the four
        // additional-line types check hyperMultiLine, the four X-line types check hyperXLine and
        // the four multi-bang types check remainHyperMultiBang; any other type returns false.
        bool exist = false;
        switch (skill)
        {
            case MinimonSkill.SkillType.CHANCE_ADDITIONAL_LINE:
            case MinimonSkill.SkillType.DELETE_BLOCK_ADDITIONAL_LINE:
            case MinimonSkill.SkillType.EVERY_TURN_ADDITIONAL_LINE:
            case MinimonSkill.SkillType.EVERY_MEDAL_ADDITIONAL_LINE:
                exist = (_hyperMultiLine > 0) ? true : false;
                break;
            case MinimonSkill.SkillType.CHANCE_X_LINE:
            case MinimonSkill.SkillType.DELETE_BLOCK_X_LINE:
            case MinimonSkill.SkillType.EVERY_TURN_X_LINE:
            case MinimonSkill.SkillType.EVERY_MEDAL_X_LINE:
                exist = (_hyperXLine > 0) ? true : false;
                break;
            case MinimonSkill.SkillType.CHANCE_MULTI_BANG:
            case MinimonSkill.SkillType.DELETE_BLOCK_MULTI_BANG:
            case MinimonSkill.SkillType.EVERY_TURN_MULTI_BANG:
            case MinimonSkill.SkillType.EVERY_MEDAL_MULTI_BANG:
                exist = (remainHyperMultiBang > 0) ? true : false;
                break;
        }
        return exist;
    }
    #endregion


    public void Hide(bool hide)
    {
        // Returns at once when the sprite is already in the requested state, so repeated calls
        // change nothing.
        if (sprite.IsHidden() == hide) {
            return;
        }
        
        sprite.Hide (hide);
        // The skill idle effect, when attached, follows the jewel's visibility.
        if (ContainObject(Fly.Indexer.SkillEffectIdle)) {
            GameObject idle = GetObject(Fly.Indexer.SkillEffectIdle);
            idle.SetActive(!hide);
        }

        switch (equipment)
        {
            case Equipment.Turn:
                turnCount.gameObject.SetActive(!hide);
                turnBG.gameObject.SetActive(!hide);
                break;
            case Equipment.Coin:
                coinBG.gameObject.SetActive(!hide);
                break;
            case Equipment.BombTurn:
                bombTurnBG.gameObject.SetActive(!hide);
                bombTurnCount.gameObject.SetActive(!hide);
                break;
            case Equipment.Bomb:
                bombCount.gameObject.SetActive(!hide);
                // A bomb's warning is turned on only when fewer than three turns remain, but
                // always turned off when hiding; the ignition animation restarts from its first
                // clip when shown.
                if (!hide)
                {
                    if (_bombTimer < 3)
                    {
                        ShowWaring(true);
                    }
                }
                else
                {
                    ShowWaring(false);
                }
                ignition.gameObject.SetActive(!hide);
                if (!hide)
                {
                    ignition.PlayAnim(0);
                }
                break;
        }
    }

    public void Clip(Rect3D rect)
    {
        // Applies one clipping rectangle to the sprite and to the overlays of the current
        // equipment only; overlays of other equipment kinds keep their previous clipping.
        sprite.ClippingRect = rect;
        switch (equipment)
        {
            case Equipment.Bomb:
                bombCount.ClippingRect = rect;
                warning.ClippingRect = rect;
                ignition.ClippingRect = rect;
                break;
            case Equipment.Turn:
                turnCount.ClippingRect = rect;
                turnBG.ClippingRect = rect;
                break;
            case Equipment.Coin:
                coinBG.ClippingRect = rect;
                break;
            case Equipment.BombTurn:
                bombTurnCount.ClippingRect = rect;
                bombTurnBG.ClippingRect = rect;
                break;
        }
    }

    public void Unclip()
    {
        // Each reference is checked because Unload calls this during teardown, when overlays may
        // already have been released.
        if (sprite != null)
        {
            sprite.Clipped = false;
        }
        switch (equipment)
        {
            case Equipment.Bomb:
                if (bombCount != null)
                {
                    bombCount.Clipped = false;
                }
                if (warning != null)
                {
                    warning.Clipped = false;
                }
                if (ignition != null)
                {
                    ignition.Clipped = false;
                }
                break;
            case Equipment.Turn:
                if (turnCount != null)
                {
                    turnCount.Clipped = false;
                }
                if (turnBG != null)
                {
                    turnBG.Clipped = false;
                }
                break;
            case Equipment.Coin:
                if (coinBG != null)
                {
                    coinBG.Clipped = false;
                }
                break;
            case Equipment.BombTurn:
                if (bombTurnCount != null)
                {
                    bombTurnCount.Clipped = false;
                }
                if (bombTurnBG != null)
                {
                    bombTurnBG.Clipped = false;
                }
                break;
        }
    }

    private void UpdateFrame()
    {
        // Returns early with a warning if any required overlay is missing, leaving the display as
        // it was.
        if (_sprite == null || bombCount == null || ignition == null || 
            turnBG == null || turnCount == null ||
            bombTurnBG == null || bombTurnCount == null)
        {
            Logger.LogWarning("Sprite is null.");
            return;
        }

        // 'Random' category is always front of jewel category.
        int offset = (int)_category;
        if (_category == Category.Random)
            --offset;

        // MAX stands for no sound; only the hyper branches choose a real tag.
        SoundTags soundTag = SoundTags.MAX;
        // Every badge and the warning are switched off first and only the current equipment's
        // overlays are switched back on below, so stale turn, coin or bomb badges cannot survive
        // an equipment change.
        turnCount.gameObject.SetActive(false);
        turnBG.gameObject.SetActive(false);
        coinBG.gameObject.SetActive(false);

        bombTurnCount.gameObject.SetActive(false);
        bombTurnBG.gameObject.SetActive(false);
        bombCount.gameObject.SetActive(false);
        ignition.gameObject.SetActive(false);
        ShowWaring(false);

        switch (equipment)
        {
            case Equipment.Hyper:
                switch( _hyperCategory )
                {
                    case HyperCategory.I:
                        _sprite.PlayAnim("Special");
                        // Rainbow jewels lose their colour here; IsMatchable still accepts them
                        // through the hyper kind I.
                        _category = Category.None;
                        soundTag = SoundTags.IG_FX_HYPER_GEN_RAINBOW;
                        break;
                    case HyperCategory.L:
                        _sprite.SetFrame( "Triangle", offset );
                        soundTag = SoundTags.IG_FX_HYPER_GEN_FLOWER;
                        break;
                    case HyperCategory.T:
                        _sprite.SetFrame( "Flower", offset );
                        soundTag = SoundTags.IG_FX_HYPER_GEN_FLOWER;
                        break;
                    case HyperCategory.X:
                        _sprite.SetFrame( "Star", offset );
                        soundTag = SoundTags.IG_FX_HYPER_GEN_FLOWER;
                        break;
                    case HyperCategory.FourAsc:
                        // The stripe strip holds three frames per colour: with offset 2, FourVrt
                        // uses frame 6, FourDsc frame 7 and FourAsc frame 8.
                        _sprite.SetFrame( "Stripes", ( offset * 3 ) + 2 );
                        soundTag = SoundTags.IG_FX_HYPER_GEN_SPRITE;
                        break;
                    case HyperCategory.FourDsc:
                        _sprite.SetFrame( "Stripes", ( offset * 3 ) + 1 );
                        soundTag = SoundTags.IG_FX_HYPER_GEN_SPRITE;
                        break;
                    case HyperCategory.FourVrt:
                        _sprite.SetFrame( "Stripes", ( offset * 3 ) + 0 );
                        soundTag = SoundTags.IG_FX_HYPER_GEN_SPRITE;
                        break;
                }
                // 무무기가 인풋한 레인보우 조각에 의해 생성된 하이퍼젬일 경우, 생성음 출력 제한.
                if (_rainbowMakeHyper) {
                    soundTag = SoundTags.MAX;
                    _rainbowMakeHyper = false;
                }
                break;
            case Equipment.Turn:
                // Plain colour frames exist for categories 0 to 6; anything else, such as None,
                // falls back to frame 0 of column 0.
                if ((int)category >= 0 && (int)category < 7)
                {
                    _sprite.SetFrame( (int)category, 0 );
                }
                else
                {
                    _sprite.SetFrame( 0, 0 );
                }
                turnCount.gameObject.SetActive(true);
                turnBG.gameObject.SetActive(true);
                break;
            case Equipment.Coin:
                if ((int)category >= 0 && (int)category < 7)
                {
                    _sprite.SetFrame( (int)category, 0 );
                }
                else
                {
                    _sprite.SetFrame( 0, 0 );
                }
                coinBG.gameObject.SetActive(true);
                break;
            case Equipment.Bomb:
                _sprite.SetFrame( "Bomb", offset );
                bombCount.gameObject.SetActive(true);
                ignition.gameObject.SetActive(true);
                // The warning shows only when fewer than three turns remain, the same threshold as
                // the bombTimer setter and BombEndTurn.
                ShowWaring(_bombTimer < 3);
                break;
            case Equipment.BombTurn:
                if ((int)category >= 0 && (int)category < 7)
                {
                    _sprite.SetFrame( (int)category, 0 );
                }
                else
                {
                    _sprite.SetFrame( 0, 0 );
                }
                bombTurnCount.gameObject.SetActive(true);
                bombTurnBG.gameObject.SetActive(true);

                break;
            case Equipment.Mistery:
                _sprite.SetFrame( "Mistery", offset );
                break;
            case Equipment.Baram:
                _sprite.SetFrame( "Baram", 0 );
                break;
            case Equipment.CupCake1:
                // Cupcake kinds use fixed frames 0, 1 and 2 whatever the category, since
                // EquipCupCake clears the category.
                _sprite.SetFrame( "CupCake", 0 );
                break;
            case Equipment.CupCake2:
                _sprite.SetFrame( "CupCake", 1 );
                break;
            case Equipment.CupCake3:
                _sprite.SetFrame( "CupCake", 2 );
                break;
            case Equipment.Chameleon:
                _sprite.SetFrame( "Chameleon", offset );
                break;
            case Equipment.None:
                if ((int)category >= 0 && (int)category < 7)
                {
                    _sprite.SetFrame( (int)category, 0 );
                }
                else
                {
                    _sprite.SetFrame( 0, 0 );
                }
                break;
            default:
                // An unlisted equipment value is logged and the sprite frame is left unchanged
                // while all overlays stay hidden.
                Logger.LogError("Jewel.Equipment is wrong.");
                break; 
        }

        // play some sound , if it's needed
        if (soundTag != SoundTags.MAX && Speaker.instance)
            Speaker.instance.Play(soundTag);
    }
    
    // use when making rainbow
    // don't touch any
    public bool SetRainbowFrame() {
        // Shows the rainbow frame (column 2) for colour categories 0 to 6 and hides every badge
        // and the warning; for any other category it changes nothing and returns false.
        if((int) category <= 6 && (int) category >= 0) {
            sprite.SetFrame( (int) category, 2);
            turnCount.gameObject.SetActive(false);
            turnBG.gameObject.SetActive(false);
            bombCount.gameObject.SetActive(false);
            ignition.gameObject.SetActive(false);
            bombTurnCount.gameObject.SetActive(false);
            bombTurnBG.gameObject.SetActive(false);
            ShowWaring(false);
            return true;
        }
        return false;
    }


    public int bombTimer
    {
        get { return _bombTimer; }
        set 
        {
            _bombTimer = value;
            // The stored value is clamped at zero and the warning follows the clamped value; for
            // example assigning 2 shows "2" on the badge and turns the warning on.
            _bombTimer = Mathf.Max(_bombTimer,0);
            bombCount.Text = value.ToString();
            ShowWaring(_bombTimer < 3);
        }
    }

    public void EquipBomb(int bombTime)
    {
        // The stage callbacks are added only on the switch to Bomb, so re-equipping an existing
        // bomb just resets its timer and never doubles the per-turn decrement.
        if (Equipment.Bomb != _equipment)
        {
            _equipment = Equipment.Bomb;
            ignition.gameObject.SetActive(true);
            bombCount.gameObject.SetActive(true);

            // Subscribe BombOnTurn to the sequence.
            StageObject._stage.AddBombStartAction(BombOnTurn);
            // Subscribe BombEndTurn to the sequence to check bomb timer at the end of the turn.
            StageObject._stage.AddBombEndAction(BombEndTurn);
        }
        // Bombs are never hyper, so any hyper state is cleared before redrawing; the timer is
        // assigned after the redraw so the badge and warning reflect the new value.
        _hyperCategory = HyperCategory.Normal;
        UpdateFrame();

        // Set timer
        bombTimer = bombTime;
    }

    public void RemoveBomb()
    {
        // Does nothing unless the jewel holds a bomb, so callers such as EquipHyper can call it
        // unconditionally.
        if (hasBomb)
        {
            // Detach BombOnTurn from the sequence.
            StageObject._stage.RemoveBombStartAction(BombOnTurn);
            // Detach BombEndTurn from the sequence.
            StageObject._stage.RemoveBombEndAction(BombEndTurn);

            _equipment = Equipment.None;
            _hyperCategory = HyperCategory.Normal;

            // The timer is written directly, bypassing the setter, because the bomb badge is
            // hidden by the redraw that follows.
            _bombTimer = 0;

            UpdateFrame();
        }
    }

    public bool hasBomb
    {
        get { return _equipment == Equipment.Bomb; }
    }

    private void BombOnTurn()
    {
        // Runs at the start of each turn for subscribed bombs; a hidden bomb keeps its count.
        if (equipment != Equipment.Bomb || sprite.IsHidden())
            return;

        bombTimer--;
    }

    /// <summary>
    /// Sine generator wave callback. 
    /// </summary>
    /// <param name="a">sine wave value</param>
    public void SetWarningAlpha(float a, float radian, bool isRising)
    {
        // Called by SineGenerator while the warning is shown; the wave value is remapped from
        // -1..1 to a 0..1 alpha, so -1 gives 0, 0 gives 0.5 and 1 gives 1.
        a = 0.5f * a + 0.5f;
        Color c = warning.Color;
        c.a = a;
        warning.Color = c;
        if (isRising && !_isAlphaRising) {
            // The stage-wide flag is cleared by whichever jewel sees a rising edge first, so other
            // warned bombs on the same edge do not start their own sound.
            if (StageObject._stage._warnSound) {
                StageObject._stage._warnSound = false;
                StartCoroutine(_bombWarningSound());                
            }
        }
        _isAlphaRising = isRising;
    }

    IEnumerator _bombWarningSound()
    {
        // Plays the warning sound three times, half a second apart, about 1.5 seconds in all.
        for (int i = 0 ; i < 3 ; ++i)
        {
            Speaker.instance.Play(SoundTags.IG_FX_BOMB_WARNING);
            yield return new WaitForSeconds(0.5f);
        }

        yield return null;
    }

    
    /// <summary>
    /// Prepares and activates warning of BombCrackOn 
    /// </summary>
    /// <param name="isShown"></param>
    public void ShowWaring(bool isShown)
    {
        if (isShown)
        {
            // opacity
            if (!warning.gameObject.activeSelf)
            {
                warning.gameObject.SetActive(true);
                SineGenerator.instance.AddNormal(SetWarningAlpha);
            }
        }
        else 
        {
            if (warning.gameObject.activeSelf)
            {
                warning.gameObject.SetActive(false);
                SineGenerator.instance.RemoveNormal(SetWarningAlpha);
            }
        }
    }
    
    public void ShowSkillIdleEffect() {
        // Parents the skill idle effect to this jewel 30 units in front of it and starts its first
        // animation; nothing happens when no effect object is returned.
        PackedSprite idle = GetObject<PackedSprite>(Fly.Indexer.SkillEffectIdle);
        if (idle != null) {
            idle.transform.parent = transform;
            idle.transform.localPosition = new Vector3(0, 0, -30);
            idle.PlayAnim(0);
        }
    }
    
    public void ShowSkillNextBangEffect() {
        // The multi-break sound plays even when no effect object is returned; the jewel's
        // next-bang animation plays only together with the effect.
        Speaker.instance.Play(SoundTags.IG_FX_BLOCKSKILL_MULTIBREAK);
        PackedSprite idle = GetObject<PackedSprite>(Fly.Indexer.SkillEffectMultiBreak);
        if (idle != null) {
            idle.transform.parent = transform;
            idle.transform.localPosition = new Vector3(0, 0, -30);
            idle.PlayAnim(0);
            _animation.Play("jewel_next_bang");
        }
    }   

    public void BombExplosion(Action next = null)
    {
        // Show effect
        var bombExplosion = GetObject<PackedSprite>(Fly.Indexer.Explosion);
        // When no explosion object is returned, next is never invoked.
        if (bombExplosion)
        {
            bombExplosion.transform.parent = transform;
            bombExplosion.transform.localPosition = new Vector3(0f, 0f, -75f);
            bombExplosion.PlayAnim(0);
            // Set anim completed delegate to hide bombexplosion otherwise you'll suffer from the memory leak.
            bombExplosion.SetAnimCompleteDelegate( anim => 
            {
                // The delegate is detached and the effect returned before next runs, so next
                // already sees the explosion removed.
                bombExplosion.SetAnimCompleteDelegate(null);
                RemoveObject(Fly.Indexer.Explosion);
                bombExplosion = null;

                if (next != null)
                    next();
            });
        }
    }

    private void BombEndTurn()
    {
        // Runs at the end of each turn for subscribed bombs and does nothing once the stage is
        // cleared.
        if (StageObject._stage.cleared)
            return;

        if (_misteryBomb)
        {
            // The flag is consumed here, so only the first end turn after a mystery jewel becomes
            // a bomb is skipped.
            _misteryBomb = false;
            return;
        }

        if (_bombTimer == 0 && !sprite.IsHidden())
        {
            // add explosion if not exist
            if (!ContainObject(Fly.Indexer.Explosion))
            {
                // bomb exploded!
                StageObject._stage.controls.isBombed = true;
            
                // Play explosion SE
                Speaker.instance.Play(SoundTags.IG_FX_BOMB_EXPLOSION);
                // play bomb explosion
                BombExplosion(null);
            }
            return;
        }

        // The warning is re-evaluated every turn so a bomb that became hidden or whose timer rose
        // loses it.
        if (_bombTimer < 3 && !sprite.IsHidden())
        {
            ShowWaring(true);
        }
        else
        {
            ShowWaring(false);
        }
    }

    public void EquipMistery()
    {
        // Mystery jewels carry no hyper state; RemoveMistery turns the jewel back into a plain one
        // of the same category.
        _equipment = Equipment.Mistery;
        _hyperCategory = HyperCategory.Normal;
        UpdateFrame();
    }

    public void RemoveMistery()
    {
        _equipment = Equipment.None;
        _hyperCategory = HyperCategory.Normal;
        UpdateFrame();
    }

    public int jewelTurn
    {
        get { return _jewelTurn; }
        set 
        { 
            _jewelTurn = value; 
            // Badge text gets a leading plus sign, so 3 shows as "+3".
            turnCount.Text = "+" + value.ToString(); 
        }
    }

    public void EquipTurn(int turn)
    {
        _equipment = Equipment.Turn;
        // The turn value is set before UpdateFrame, which then switches the turn badge on.
        jewelTurn = turn;
        UpdateFrame();
    }

    public void RemoveTurn()
    {
        // Ignored unless the jewel holds Turn, so it cannot strip another equipment kind.
        if (_equipment != Equipment.Turn)
            return; 
        _equipment = Equipment.None;
        jewelTurn = 0;
        UpdateFrame();
    }

    public void AddRandomCount()
    {
    }

    /// <summary>
    /// Equip Turn Jewel use random
    /// </summary>
    /// <returns></returns>
    public bool EquipTurnRandomly()
    {
        // Equips only when the stage reports a turn jewel may appear, always with the stage's
        // maximum turn value; the return value tells the caller whether it happened.
        bool ready = StageObject._stage.controls.IsTurnJewelReady;
        if (ready)
        {
            EquipTurn(StageObject._stage.controls.turnJewelMax);
            return true;
        }
        return false;
    }

    public int jewelBombTurn
    {
        get { return _jewelBombTurn; }
        set 
        { 
            _jewelBombTurn = value; 
            // Badge text gets a leading plus sign, as with jewelTurn.
            bombTurnCount.Text = "+" + value.ToString(); 
        }
    }

    public void EquipBombTurn(int turn)
    {
        _equipment = Equipment.BombTurn;
        jewelBombTurn = turn;
        UpdateFrame();
    }

    public void RemoveBombTurn()
    {
        // Ignored unless the jewel holds BombTurn.
        if (_equipment != Equipment.BombTurn)
            return; 
        _equipment = Equipment.None;
        jewelBombTurn = 0;
        UpdateFrame();
    }

    public bool EquipBombTurnRandomly()
    {
        // Same pattern as EquipTurnRandomly, using the stage's bomb-turn readiness and maximum.
        bool ready = StageObject._stage.controls.IsBombTurnJewelReady;
        if (ready)
        {
            EquipBombTurn(StageObject._stage.controls.bombTurnJewelMax);
            return true;
        }
        return false;
    }

    public int jewelCoin
    {
        get { return _jewelCoin; }
        set 
        {
            // Coin jewels show only the coin background, so the value has no badge text to update.
            _jewelCoin = value;
        }
    }

    public void EquipCoin(int coin)
    {
        _equipment = Equipment.Coin;
        jewelCoin = coin;
        UpdateFrame();
    }

    public void RemoveCoin()
    {
        // Ignored unless the jewel holds Coin.
        if (_equipment != Equipment.Coin)
            return; 
        _equipment = Equipment.None;
        jewelCoin = 0;
        UpdateFrame();
    }

    /// <summary>
    /// Equip Coin Jewel use random
    /// </summary>
    /// <returns></returns>
    public bool EquipCoinRandomly()
    {
        // Same pattern as EquipTurnRandomly, using the stage's coin readiness and maximum.
        bool ready = StageObject._stage.controls.IsCoinJewelReady;
        if (ready)
        {
            EquipCoin(StageObject._stage.controls.coinJewelMax);
            return true;
        }
        return false;
    }

    public void ShowAddBombTurn()
    {
        PackedSprite plusBombTurn = GetObject<PackedSprite>(Fly.Indexer.PlusBombTurn);
        if (plusBombTurn)
        {
            // The effect is placed at a fixed world offset of (12, -20, -50) from the jewel and
            // returned to the pool when its animation ends.
            Vector3 position = transform.position + new Vector3(12, -20, -50);
            plusBombTurn.transform.position = position;
            plusBombTurn.PlayAnim(0);
            plusBombTurn.SetAnimCompleteDelegate( anim => {
                plusBombTurn.SetAnimCompleteDelegate(null);
                RemoveObject(Fly.Indexer.PlusBombTurn);
                plusBombTurn = null;
            });
        }
    }

    #region Hyper

    public void EquipHyper(HyperCategory c, bool isInitializing = false)
    {
        // Any bomb is removed first so no bomb callbacks stay subscribed; when isInitializing is
        // true (restoring saved state) the chain lock and history updates are skipped.
        RemoveBomb();

        if (!isInitializing)
        {
            StageObject._stage.RemoveChainLock(category);
        }
       
        // This check reads the hyper kind held before this call, so a rainbow jewel being replaced
        // credits its category to a block-clear mission.
        if (_hyperCategory == HyperCategory.I 
            && Scoreboard.instance.missionType == MissionType.BlockClear) {
            Scoreboard.instance.Achieve((int)category, 0);
        }
            
        // A colourless jewel gets a random category so hyper frames have a colour to index by.
        if (_category == Category.None) {
            _category = StageControl.instance.GetRandomCategory();
        }

        // Set category depending on hyper category.
        RandomizeHyperCategory(ref c);

        // Save the history if missions are assigned.
        if (!isInitializing)
        {
            // History records what is being replaced: the old hyper kind if it changes, the old
            // equipment if it was not hyper, and the category when the result is a rainbow.
            if (_hyperCategory != c) {
                StageObject._stage._history.AddHistory(_hyperCategory); 
            }
            if (_equipment != Equipment.Hyper) {
                StageObject._stage._history.AddHistory(_equipment);
            }
            if (_category != Category.None && c == HyperCategory.I) {
                StageObject._stage._history.AddHistory(_category);
            }
        }

        // now just 'change' jewel to hyper. :)
        _hyperCategory = c;
        _equipment = Equipment.Hyper;
        
        // init skill attributes 
        hyperMultiLine = 0;
        hyperXLine = 0;
        remainHyperMultiBang = 0;
        startHyperMultiBang = false;

        // Attached effect objects such as skill idle are removed before the redraw.
        RemoveAllObject();
        UpdateFrame();
    }
    
    public void Hyperize(Sequence sequence)
    {
        // Converts the jewel that completed a hyper-forming match into the sequence's hyper kind,
        // then flies gravity lights to it from the sequence's other jewels.
        Logger.Log( "Hyperize with sequence : " + sequence.category );

        // sequence에 완성된 하이퍼 젬으로 교체.
        switch ( equipment )
        {
            // Existing equipment is cashed in or removed first: turn and coin values are credited
            // to the stage, bombs and chameleons are unsubscribed, mystery is cleared.
            case Equipment.Turn:
                StageObject._stage.controls.turn += jewelTurn;
                basehold.AnimWing(jewelTurn);
                RemoveTurn();
                break;

            case Equipment.Coin:
                StageObject._stage.controls.coin += jewelCoin;
                basehold.AnimCoin();
                RemoveCoin();
                break;

            case Equipment.BombTurn:
                StageObject._stage.ActivateAddingBombCount(_jewelBombTurn);
                break;

            case Equipment.Mistery:
                RemoveMistery();
                break;

            case Equipment.Bomb:
                RemoveBomb();
                break;
            
            case Equipment.Chameleon:
                RemoveChameleon();
                break;
        }

        // Storing the sequence kind first makes it the previous hyper kind that EquipHyper
        // compares against.
        _hyperCategory = sequence.category;

        basehold.CollectImpacted(false);
        // The cell is handled once: a pared cell is queued, otherwise jelly or a thief wall is
        // removed.
        if (basehold.IsPared)
        {
            StageObject._stage.pared.Add(basehold);
        }
        else if (basehold.ContainObject(Fly.Indexer.Jelly))
        {
            basehold.RemoveJelly(false);
        }
        else if (basehold.ContainObject(Fly.Indexer.ThiefWall))
        {
            basehold.RemoveThiefWall(false);
        }
        
        // _equipment is already Hyper when EquipHyper runs, so EquipHyper records no equipment
        // history entry for this conversion.
        _equipment = Equipment.Hyper;
        StageObject._stage._history.AddHyperMatchingCount();
        EquipHyper (_hyperCategory, false);
        
        StartGravityLight ( sequence );
    }

    public void RemoveHyper()
    {
        // A hyper with no real colour (None or Random) has no plain frame to fall back to, so it
        // is unloaded instead of reverting.
        if (_category == Category.None || _category == Category.Random) {
            Unload();
            return;
        }

        _equipment = Equipment.None;
        _hyperCategory = HyperCategory.Normal;

        UpdateFrame();
    }
    #endregion

    public void EquipCupCake(Equipment cupcake)
    {
        // Each placement raises that kind's shared count; the category is cleared because cupcakes
        // do not match by colour and use fixed frames.
        switch (cupcake) 
        {
            case Equipment.CupCake1:
                _cupCakeCountA++;
                break;
            case Equipment.CupCake2:
                _cupCakeCountB++;
                break;
            case Equipment.CupCake3:
                _cupCakeCountC++;
                break;
        }

        _category = Category.None;
        _equipment = cupcake;
        _hyperCategory = HyperCategory.Normal;
        UpdateFrame();
    }

    public void RemoveCupCake()
    {
        // Clears category and equipment without touching the shared cupcake counts.
        _category = Category.None;
        _equipment = Equipment.None;
        _hyperCategory = HyperCategory.Normal;
        UpdateFrame();
    }

    public void EnterCupCake(BaseHold cupCakeHole)
    {
        // For the cake-move mission the equipment value itself is passed as the achievement index.
        if (Scoreboard.instance.missionType == MissionType.CakeMove) {
            // cupcake - mission type 8, 9, 10.
            Scoreboard.instance.Achieve((int)_equipment, 0);
        }
        
        // The count is lowered through the clamped setter, then the jewel plays the collect sound
        // and is unloaded.
        switch (equipment) 
        {
            case Equipment.CupCake1:
                cupCakeCountA--;
                break;
            case Equipment.CupCake2:
                cupCakeCountB--;
                break;
            case Equipment.CupCake3:
                cupCakeCountC--;
                break;
        }

        Speaker.instance.Play(SoundTags.IG_FX_CUPCAKE_COLLECT);

        Unload();
    }

    public void EquipBaram()
    {
        // Baram pieces have no category and no hyper state.
        _category = Category.None;
        _equipment = Equipment.Baram;
        _hyperCategory = HyperCategory.Normal;
        UpdateFrame();
    }

    public void RemoveBaram()
    {
        // Removing a baram breaks it as a normal jewel rather than just clearing its equipment.
        NormalBreak();
    }
    
    #region Chameleon
    public void EquipChameleon() {
        // ChameleonEndTurn is subscribed only on the switch to Chameleon, so repeated calls do not
        // add it twice; the frame is redrawn either way.
        if (_equipment != Equipment.Chameleon) {
            _equipment = Equipment.Chameleon;
            _hyperCategory = HyperCategory.Normal;
            
            StageObject._stage.AddEndAction(ChameleonEndTurn);
        }
        
        UpdateFrame();
    }
    
    public void RemoveChameleon() {
        // Unsubscribes only when currently a chameleon, then clears equipment without redrawing;
        // Hyperize relies on the EquipHyper call that follows to redraw.
        if (_equipment == Equipment.Chameleon) {
            StageObject._stage.RemoveEndAction(ChameleonEndTurn);
        }
        
        _equipment = Equipment.None;
        _hyperCategory = HyperCategory.Normal;
    }
    
    public void ChameleonEndTurn() {
        // The flag is consumed here; EquipRandom sets it on spawn so a fresh chameleon does not
        // change colour on its first turn end.
        if (ignoreEndTurn) {
            ignoreEndTurn = false;
            return;
        }

        if (equipment != Equipment.Chameleon 
            ||  sprite.IsHidden()) {
            return;
        }
        
        StartCoroutine(_chameleonEndTurn());
    }
    
    IEnumerator _chameleonEndTurn() {
        // readyCount is held for the whole change, including the 0.2 second delay and the effect's
        // duration; when no effect object is returned the category stays unchanged.
        readyCount++;
        yield return new WaitForSeconds(0.2f);
        // show jewel color change effect
        changeChamelColor chamel = GetObject<changeChamelColor>(Fly.Indexer.ChangeChamelColor);
        if (chamel) {
            Speaker.instance.Play(SoundTags.IG_FX_CHAMELEON);
            // The effect is given the colour held before the change.
            chamel.SetCategory(_category);
            
            Vector3 position = transform.position;
            position.z -= 17f;
            chamel.transform.position = position;

          // With canChangeToAllCategories the new colour is uniform over every category except the
          // current one: with maxCategory 5 and current 2 the candidates are 0, 1, 3 and 4.
          // Otherwise current and previous are swapped, so the chameleon alternates between two
          // colours.
          if(StageObject._stage.controls.canChangeToAllCategories) {
            List<Category> cats = new List<Category>();
            for( int i = 0 ; i < StageObject._stage.controls.maxCategory ; ++ i )
            {
              if ((int)category == i) continue;
              cats.Add((Category)i);
            }
            int idx = UnityEngine.Random.Range(0, cats.Count);
            
            _prevCategory = _category;
            _category = cats[ idx ];
            cats.Clear();
            } else {
            Category tempCategory = _prevCategory;
            _prevCategory = _category;
            _category = tempCategory;
          }
            UpdateFrame();
            
            
            // wait while chamel color is changeing
            float animTime = chamel.Play();
            // Waits the effect's reported duration and a further 0.1 second before the effect is
            // removed and readyCount released.
            yield return new WaitForSeconds(animTime);
            RemoveObject(Fly.Indexer.ChangeChamelColor);
            yield return new WaitForSeconds(0.1f);
        }
        readyCount--;
    }
    #endregion
    #region Random

    public void EquipRandom(bool isJustStarted = false)
    {
        // Nothing is equipped at the very start of a stage.
        if (!isJustStarted)
        {
            bool hasCoin = StageObject._stage.controls.hasCoinJewelChance;
            bool hasGold = StageObject._stage.controls.hasTurnJewelChance;
            bool hasMool = StageObject._stage.controls.hasBombTurnJewelChance;

            if (hasCoin || hasGold || hasMool)
            {
                List<Equipment> candidates = new List<Equipment>();

                // Turn jewels are excluded during party time; the remaining enabled kinds are
                // picked with equal chance, and the chosen Equip...Randomly call may still decline
                // when the stage says that kind is not ready.
                if (!StageObject._stage.isPartyTime && hasGold)
                {
                    candidates.Add(Equipment.Turn);
                }
                
                if (hasMool)
                {
                    candidates.Add(Equipment.BombTurn);
                }

                if (hasCoin)
                {
                    candidates.Add(Equipment.Coin);
                }

                // The list can be empty when only turn jewels are enabled during party time.
                if (candidates.Count > 0) 
                {
                    int rnd = UnityEngine.Random.Range(0, candidates.Count);
                    switch (candidates[rnd])
                    {
                        case Equipment.Turn:
                            EquipTurnRandomly();
                            break;
                        case Equipment.BombTurn:
                            EquipBombTurnRandomly();
                            break;
                        case Equipment.Coin:
                            EquipCoinRandomly();
                            break;
                    }
                }
            }
        }
    }
    #endregion

    public void Remove()
    {
        // Scripts
        StageObject._stage.RemoveBombStartAction(BombOnTurn);
        StageObject._stage.RemoveBombEndAction(BombEndTurn);
        StageObject._stage.RemoveEndAction(ChameleonEndTurn);

        // Semantics
        _category = Category.None;
        _prevCategory = Category.None;
        _equipment = Equipment.None;
        _hyperCategory = HyperCategory.Normal;
        _movement = Movement.None;
        _moveDirection = LPDirection.None;

        isAlreadyBang = false;
        ignoreEndTurn = false;

        hyperMultiLine = 0;
        hyperXLine = 0;
        startHyperMultiBang = false;
        remainHyperMultiBang = 0;

        // var
        _bombTimer = 0;
        // ETC
        jewelBombTurn = 0;
        // The redraw runs after the state reset, so all badges are hidden and a plain frame shown
        // before the jewel goes back to the pool.
        UpdateFrame();
        
        _x = _y = -1;
        
        // The cell is detached only if it still points to this jewel, because after Exchange or
        // reuse another jewel may already occupy it.
        if (_basehold && _basehold.jewel == this)
        {
            _basehold.jewel = null;
        }
        _basehold = null;

        // Assigning null through the property stops any running scale animation and resets the
        // sprite scale.
        animScale = null;

        StageObject.flyweights.Release(this);
    }

    public void Unload()
    {
        // Full teardown when a jewel leaves the board: clipping cleared, sprite shown and reset to
        // its default local position (z -15), scale and rotation, then pooled by Remove, effects
        // removed and the object deactivated.
        Unclip();
        sprite.Hide(false);
        sprite.transform.localPosition = new Vector3(0, 0, -15f);
        sprite.transform.localScale = Vector3.one;
        sprite.transform.localEulerAngles = Vector3.zero;
        Remove();
        _misteryBomb = false;
        RemoveAllObject();
        breakIHyper = false;
        
        gameObject.SetActive(false);
    }

    #region Movement
    public Movement movement { get { return _movement; } set { _movement = value; } }
    public LPDirection moveDirection { get { return _moveDirection; } set { _moveDirection = value; } }
    public float landingTime { get { return _landingTime; } }
    public bool swapping
    {
        get
        {
            // Swapping is one bit of the Movement flags, so it can combine with other movement
            // bits; ending a swap stamps landingTime with the current time.
            return (_movement & Movement.Swapping) == Movement.Swapping;
        }
        set
        {
            if (value)
            {
                _movement |= Movement.Swapping;
                _landingTime = 0;
            }
            else
            {
                _movement &= ~Movement.Swapping;
                _landingTime = Time.time;
            }
        }
    }

    public void Falling()
    {
        // Falling and Sliding assign Movement.Falling outright, clearing any other flag such as
        // Swapping; Falling always heads south while Sliding takes the given direction.
        _movement = Movement.Falling;
        _moveDirection = LPDirection.South;
    }

    public void Sliding(LPDirection direction)
    {
        _movement = Movement.Falling;
        _moveDirection = direction;
    }

    public void HoleIn()
    {
        _movement = Movement.HoleIn;
        _moveDirection = LPDirection.South;
    }

    public void HoleOut()
    {
        _movement = Movement.HoleOut;
        _moveDirection = LPDirection.South;
    }
    #endregion

    public bool available
    {
        get
        {
            // True only when no movement flag is set and the cell is on the map; IsMovable and
            // IsMatchable use the same zero-movement test.
            return (_movement == 0 && basehold.isMap);
        }
    }

    public bool IsHyper
    {
        get { return hyperCategory != HyperCategory.Normal; }
    }

    public bool IsCupCake
    {
        get { return _equipment == Equipment.CupCake1  || 
                    _equipment == Equipment.CupCake2 ||
                    _equipment == Equipment.CupCake3; }
    }

    public bool IsMistery
    {
        get { return _equipment == Equipment.Mistery; }
    }

    public bool IsNotEffected
    {
        get { return IsCupCake || _equipment == Equipment.Baram; }
    }

    /// <summary>
    /// Does this jewel movable?
    /// </summary>
    public bool IsMovable
    {
        get { return _movement == 0 && basehold.isSwapable; }
    }

    public bool isMoving
    {
        get { return _movement != Movement.None; }
    }

    public bool IsMatchable
    {
        // Rainbow hyper jewels count as matchable even though their category is None.
        get { return _movement == 0 && (category != Category.None || _hyperCategory == HyperCategory.I) && basehold.isMatchable; }
    }

    public bool IsPickable
    {
        get { return _movement == Movement.None; }
    }

    public bool isRefreshable
    {
        // Plain, chameleon and mystery jewels may be refreshed; every other equipment kind may
        // not.
        get { return equipment == Equipment.None || equipment == Equipment.Chameleon || equipment == Equipment.Mistery; }
    }

    public bool isChangeable
    {
        get
        {
            // Cupcakes and barams cannot be changed; every other kind can.
            return equipment != Equipment.CupCake1 && equipment != Equipment.CupCake2 && equipment != Equipment.CupCake3
                    && equipment != Equipment.Baram;
        }
    }
    public void Load(int x, int y)
    {
        // Only upper bounds are checked; when they fail the error is logged and the jewel keeps
        // its old cell. The cell the jewel came from is not cleared here.
        if (StageObject._stage.baseholds.Length > x && StageObject._stage.baseholds[x].Length > y)
        {
            _x = x;
            _y = y;
            _basehold = StageObject._stage.baseholds[_x][_y];
            _basehold.jewel = this;
            transform.parent = _basehold._platform;
        }
        else
        {
            Logger.LogError("unable to allocate the jewel. x = " + x + ", y = " + y);
        }
    }
    
    public void Convey(int x, int y)
    {
        // Same placement as Load, used when a jewel moves to a new cell; the old cell's jewel
        // reference is left for the caller to update.
        if (StageObject._stage.baseholds.Length > x && StageObject._stage.baseholds[x].Length > y) {
            _x = x;
            _y = y;
            _basehold = StageObject._stage.baseholds[_x][_y];
            _basehold.jewel = this;
            transform.parent = _basehold._platform;
        } else {
            Logger.LogError("unable to allocate the jewel. x = " + x + ", y = " + y);
        }
    }

    public void OnFocusIn()
    {
    }

    public void OnFocusOut()
    {
    }

    public bool IsNeighbor(Jewel j)
    {
        return GetNeighborDir(j) != LPDirection.None;
    }

    public LPDirection GetNeighborDir(Jewel j)
    {
        // Tries direction values 0 to 5 in order and returns the first whose neighbour is j, or
        // None when j is not adjacent.
        for (int i = 0; i <= 5; ++i)
        {
            Jewel d = GetDirection((LPDirection)i);
            if (d == j)
            {
                return (LPDirection)i;
            }
        }
        return LPDirection.None;
    }

    /// <summary>
    /// Gets the direction.
    /// </summary>
    /// <returns>The direction.</returns>
    /// <param name="dir">Dir.</param>
    public Jewel GetDirection(LPDirection dir)
    {
        int x = this.x;
        int y = this.y;
        // Stage.Coordinate shifts the local copies one step in dir; the stage indexer then returns
        // whatever jewel is there, possibly null.
        Stage.Coordinate(dir, ref x, ref y);
        return StageObject._stage[x, y];
    }

    /// <summary>
    /// Clone neighboring jewels
    /// </summary>
    /// <returns>The neighbors.</returns>
    public Jewel[] CollectNeighbors()
    {
        // Indexed by direction value, with null where there is no jewel.
        Jewel[] ret = new Jewel[6];
        
        for (int i = 0; i < ret.Length; ++i)
        {
            ret[i] = GetDirection((LPDirection)i);
        }

        return ret;
    }
  
    private static void Swap<T>(ref T lhs, ref T rhs)
    {
        T temp = lhs;
        lhs = rhs;
        rhs = temp;
    }

    public void Exchange(Jewel j)
    {
        // Does nothing if either jewel is not on a cell.
        if (_basehold == null || j._basehold == null)
            return;

        Swap<int>(ref _x, ref j._x);
        Swap<int>(ref _y, ref j._y);
        
        // Each old cell is pointed at its new jewel before the basehold references are swapped,
        // since these two assignments rely on the old cells; each jewel is then reparented to its
        // new platform.
        _basehold.jewel = j;
        j._basehold.jewel = this;

        Swap(ref _basehold, ref j._basehold);

        transform.parent = _basehold._platform;
        j.transform.parent = j._basehold._platform;
    }

    #region Physics
    public float elapsed { get { return Time.time - _started; } }
    public float speed { get { return _speed; } set { _speed = value; } }

    public void Stop()
    {
        _speed = 0.0f;
    }

    public float UpdateSpeed(float tick)
    {
        // Integrates gravity over tick seconds and caps the falling speed at -1600: from rest, a
        // tick of 0.1 gives about -184.4, and after about nine such ticks the cap holds.
        _speed += tick * -GRAVITY;

        if (_speed < -1600.0f)
        {
            _speed = -1600.0f;
        }
        return _speed;
    }

    public Vector3 GetDelta(float distance)
    {
        Vector3 oldPos = transform.localPosition;
        Vector3 newPos = oldPos;
        // South moves along y by distance; any direction other than South, SouthWest or SouthEast
        // returns the current position unchanged.
        switch (_moveDirection)
        {
            case LPDirection.South:
                newPos.y += distance;
                break;
            case LPDirection.SouthWest:
            case LPDirection.SouthEast:
                // Diagonal slides move along the line from the parent platform's origin to the
                // jewel, scaled by Stage.SLIDE_CORRECT, with z flattened to 0; a negative distance
                // moves the jewel toward the platform origin.
                Vector2 organicVec = oldPos - Vector3.zero;
                Vector2 normal = organicVec.normalized;
                Vector2 correctedDelta = normal * distance * Stage.SLIDE_CORRECT;
                newPos.y += correctedDelta.y;
                newPos.x += correctedDelta.x;
                newPos.z = 0.0f;
                break;
        }

        return newPos;
    }
    #endregion

    public void Arrived()
    {
        // Clears all movement flags and plays the landing bounce only if no other animation is
        // playing.
        movement = Movement.None;
        if (!_animation.isPlaying)
        {
            _animation.Play("jewel_bounce 1");
        }
    }

    #region Hybrid Methods

    /// <summary>
    /// Equip data method (hybrid method)
    /// </summary>
    /// <param name="entrance"></param>
    public void EquipRandom(BaseHold entrance)
    {

        // During a manual tutorial the category is fixed by the column first; equipment is still
        // chosen below.
        if (TutorialControl.instance && TutorialControl.instance.makeJewelManual)
        {
          Category c = TutorialControl.instance.GetManualCategory(x);
          category = c;
        }

        StageControl controller = StageControl.instance;
        if (controller == null)
        {
            return;
        }

        var state = entrance.baseState;
        // Only the first matching rule applies, in priority order: bomb entrance, baram entrance,
        // mystery entrance, chameleon entrance, and finally cupcakes when ready.
        if ((state & BaseHoldState.BombEntrance) == BaseHoldState.BombEntrance
            && controller.IsBombReady)
        {
            // Random.Range with ints excludes the upper bound, so the timer runs from minBombTimer
            // to maxBombTimer - 1.
            EquipBomb(UnityEngine.Random.Range(controller.minBombTimer,
                                               controller.maxBombTimer));
        }
        else if((state & BaseHoldState.BaramEntrance) == BaseHoldState.BaramEntrance
            && controller.IsBaramReady)
        {
            EquipBaram();
        }
        else if((state & BaseHoldState.MisteryEntrance) == BaseHoldState.MisteryEntrance
            && controller.IsMisteryReady)
        {
            EquipMistery();
        }
        else if((state & BaseHoldState.ChameleonEntrance) == BaseHoldState.ChameleonEntrance
            && controller.IsChameleonReady)
        {
            EquipChameleon();
            // Set after equipping so the chameleon's first end turn is skipped.
            ignoreEndTurn = true;
        }
        else if(controller.IsCupCakeReady)
        {
          // A cupcake kind may spawn only while its shared count is below the mission target from
          // mission info 8, 9 and 10; the branches below pick uniformly among the allowed kinds,
          // and nothing spawns when none is allowed.
          bool  isCanJewelA = cupCakeCountA < Scoreboard.instance.GetMissionInfo(8),
                isCanJewelB = cupCakeCountB < Scoreboard.instance.GetMissionInfo(9),
                isCanJewelC = cupCakeCountC < Scoreboard.instance.GetMissionInfo(10);

            if (isCanJewelA &&  isCanJewelB && isCanJewelC)
            {
                Equipment[] equipments = new Equipment[] { Equipment.CupCake1, Equipment.CupCake2, Equipment.CupCake3 };
                EquipCupCake(equipments[UnityEngine.Random.Range(0, equipments.Length)]);
            }
            else if (!isCanJewelA && isCanJewelB &&  isCanJewelC)
            {
                Equipment[] equipments = new Equipment[] { Equipment.CupCake2, Equipment.CupCake3};
                EquipCupCake(equipments[UnityEngine.Random.Range(0, equipments.Length)]);
            }
            else if (isCanJewelA && !isCanJewelB &&  isCanJewelC)
            {
                Equipment[] equipments = new Equipment[] { Equipment.CupCake1, Equipment.CupCake3};
                EquipCupCake(equipments[UnityEngine.Random.Range(0, equipments.Length)]);
            }
            else if (isCanJewelA &&  isCanJewelB && !isCanJewelC)
            {
                Equipment[] equipments = new Equipment[] { Equipment.CupCake1, Equipment.CupCake2 };
                EquipCupCake(equipments[UnityEngine.Random.Range(0, equipments.Length)]);
            }
            else if (!isCanJewelA && !isCanJewelB &&  isCanJewelC)
            {
                EquipCupCake(Equipment.CupCake3);
            }
            else if (!isCanJewelA &&  isCanJewelB && !isCanJewelC)
            {
                EquipCupCake(Equipment.CupCake2);
            }
            else if (isCanJewelA && !isCanJewelB && !isCanJewelC)
            {
                EquipCupCake(Equipment.CupCake1);
            }
        }
    }

    #endregion

    #region Bang

    /// <summary>
    /// Start bang event if the category of jewel is matched.
    /// </summary>
    /// <param name="trigger">Trigger category.</param>
    /// <returns>If it is already bang, it returns true.</returns>
    public bool Bang(Category trigger)
    {
        // Always returns true; jewels above the grid or sitting in an entrance cell are left
        // unbroken.
        if (_y < 0 || _basehold.isEntrance)
        {
            return true;
        }
        
        switch (_equipment)
        {
            case Equipment.None:
            case Equipment.Turn:
            case Equipment.Coin:
            case Equipment.Bomb:
            case Equipment.BombTurn:
            case Equipment.Chameleon:
            case Equipment.Mistery:
            case Equipment.Baram:
                NormalBang(); 
                break;
            case Equipment.Hyper:
                HyperBang(trigger);
                // The hyper kind is OR-ed into breakHyperTurn, treating hyper kinds as bit flags
                // gathered over the turn.
                StageObject._stage.breakHyperTurn |= _hyperCategory;
                break;
            default:
                Logger.LogError("what bang??");
                break;
        }
        return true;
    }

    /// <summary>
    /// Randomize skill of hyper jewel.
    /// Currently it's applied to final hyper jewels.
    /// </summary>
    /// <param name="c">HyperCategory.</param>
    private void RandomizeHyperCategory(ref HyperCategory c)
    {
        // Generic kinds resolve to concrete ones and concrete kinds pass through unchanged: Four
        // picks one of three stripe directions, FourDia one of the two diagonals, Five one of L, T
        // and X, AllRandom any of seven.
        if (c == HyperCategory.Four)
        {
            HyperCategory[] pool = new HyperCategory[] 
            {
                HyperCategory.FourAsc,
                HyperCategory.FourDsc,
                HyperCategory.FourVrt    
            };
            c = pool[UnityEngine.Random.Range(0, pool.Length)];
        }
        else if (c == HyperCategory.FourDia)
        {
            HyperCategory[] pool = new HyperCategory[] 
            {
                HyperCategory.FourAsc,
                HyperCategory.FourDsc   
            };
            c = pool[UnityEngine.Random.Range(0, pool.Length)]; 
        }
        else if (c == HyperCategory.Five)
        {
            HyperCategory[] pool = new HyperCategory[] 
            {
                HyperCategory.L,
                HyperCategory.T,
                HyperCategory.X    
            };
            c = pool[UnityEngine.Random.Range(0, pool.Length)];
        }
        else if (c == HyperCategory.AllRandom)
        {
            HyperCategory[] pool = new HyperCategory[] 
            {
                HyperCategory.FourAsc,
                HyperCategory.FourDsc,      
                HyperCategory.FourVrt,
                HyperCategory.I,
                HyperCategory.L,
                HyperCategory.T,
                HyperCategory.X
            };
            c = pool[UnityEngine.Random.Range(0, pool.Length)];
        }
        else if (c == HyperCategory.MagicWand)
        {
            // Range(1, 101) yields 1 to 100, so this is a 10 percent chance of a rainbow unless
            // the jewel already is one. Otherwise each pool lists every other non-rainbow kind, so
            // a stripe, L, T or X always changes kind, while a rainbow or normal jewel draws from
            // all six.
            if (UnityEngine.Random.Range(1, 101) <= 10 && _hyperCategory != HyperCategory.I)
            {
                c = HyperCategory.I;
            }
            else
            {
                HyperCategory[] pool = null;
                switch (_hyperCategory)
                {
                    case HyperCategory.FourAsc:
                        pool = new HyperCategory[]
                        {
                            HyperCategory.FourDsc,
                            HyperCategory.FourVrt,      
                            HyperCategory.L,
                            HyperCategory.T,
                            HyperCategory.X
                        };
                        break;
                    case HyperCategory.FourDsc:
                        pool = new HyperCategory[]
                        {
                            HyperCategory.FourAsc,
                            HyperCategory.FourVrt,      
                            HyperCategory.L,
                            HyperCategory.T,
                            HyperCategory.X
                        };
                        break;
                    case HyperCategory.FourVrt:
                        pool = new HyperCategory[]
                        {
                            HyperCategory.FourAsc,
                            HyperCategory.FourDsc,      
                            HyperCategory.L,
                            HyperCategory.T,
                            HyperCategory.X
                        };
                        break;
                    case HyperCategory.L:
                        pool = new HyperCategory[]
                        {
                            HyperCategory.FourAsc,
                            HyperCategory.FourDsc,      
                            HyperCategory.FourVrt,
                            HyperCategory.T,
                            HyperCategory.X
                        };
                        break;
                    case HyperCategory.T:
                        pool = new HyperCategory[]
                        {
                            HyperCategory.FourAsc,
                            HyperCategory.FourDsc,      
                            HyperCategory.FourVrt,
                            HyperCategory.L,
                            HyperCategory.X
                        };
                        break;
                    case HyperCategory.X:
                        pool = new HyperCategory[]
                        {
                            HyperCategory.FourAsc,
                            HyperCategory.FourDsc,      
                            HyperCategory.FourVrt,
                            HyperCategory.L,
                            HyperCategory.T
                        };
                        break;
                    default:
                        pool = new HyperCategory[]
                        {
                            HyperCategory.FourAsc,
                            HyperCategory.FourDsc,      
                            HyperCategory.FourVrt,
                            HyperCategory.L,
                            HyperCategory.T,
                            HyperCategory.X
                        };
                        break;
                }
                c = pool[UnityEngine.Random.Range(0, pool.Length)];
            }
        }
    }

    /// <summary>
    /// Displays the gravity light which is fired from the other jewels.
    /// </summary>
    /// <param name="sequence">Sequence instance.</param>
    private void StartGravityLight(Sequence sequence)
    {
        // An empty or missing sequence shows nothing.
        if (sequence == null || sequence.Count == 0)
        {
            return;
        }

        LinkedList<Jewel>.Enumerator iter = sequence.GetEnumerator();
        List<GravityLight> lights = new List<GravityLight>();
        Jewel j;
        GravityLight light;

        while (iter.MoveNext())
        {
            // The target jewel emits no light toward itself.
            if (iter.Current == this)
            {
                continue;
            }
            
            j = iter.Current;
            // Pool slot 3 supplies light sprites; each is parented beside this jewel, framed by
            // the source jewel's category and started 50 units in front of the source.
            GameObject light_go = (GameObject)StageObject.flyweights.Acquire(3);
            if (light_go)
            {
                PackedSprite lightSprite = light_go.GetComponent<PackedSprite>();
                if (lightSprite)
                {
                    lightSprite.transform.parent = transform.parent;
                    lightSprite.SetFrame(0, (int)j.category);
                    // GravityLight is a struct, so this reused local is copied into the list on
                    // each Add.
                    light.sprite = lightSprite;
                    light.transform = lightSprite.transform;
                    Vector3 begin = j.transform.position;
                    begin.z -= 50;
                    Vector3 p = begin;
                    light.transform.position = p;
                    light.begin = p;
                    lights.Add(light);
                }
            }
        }

        // The animation runs on the pool's coroutine host rather than on this jewel.
        StageObject.flyweights.StartCoroutine(_AnimateGravityLight(lights, sequence.category, 0.3f));
    }

    /// <summary>
    /// Play gravity light animation.
    /// </summary>
    /// <param name="lights">Target lights to move.</param>
    /// <param name="c">HyperCategory.</param>
    /// <param name="duration">Destination duration.</param>
    IEnumerator _AnimateGravityLight(List<GravityLight> lights, HyperCategory c, float duration)
    {
        // Waits one frame, then moves every light linearly from its start to this jewel's current
        // position: at 0.15 seconds of a 0.3 second duration each light is halfway.
        yield return null;

        float started = Time.time;
        float elapsed = 0.0f;

        while((elapsed = Time.time - started) < duration)
        {
            foreach (GravityLight light in lights)
            {
                light.transform.position = Vector3.Lerp(light.begin, transform.position, elapsed / duration);
            }
            yield return null;
        }

        // Lights go back to the pool once time is up, without a final frame placed exactly on the
        // target.
        foreach (GravityLight light in lights)
        {
            StageObject.flyweights.Release(light.sprite.gameObject);
        }
    }
    #endregion

    #region Copy Attributes of Jewel

    public void CopyJewelState(Jewel original)
    {
        // Copies category, speed, local position, equipment and skill state from original through
        // the normal setters and Equip methods, so this jewel gets its own overlays and stage
        // subscriptions; the category setter also updates this jewel's previous category.
        category = original.category;
        _speed = original._speed;
        
        transform.localPosition = original.transform.localPosition;

        switch (original._equipment)
        {
            case Equipment.Turn:
                EquipTurn(original.jewelTurn);
                break;
            case Equipment.Coin:
                EquipCoin(original.jewelCoin);
                break;
            case Equipment.Bomb:
                EquipBomb(original.bombTimer);
                break;
            case Equipment.BombTurn:
                EquipBombTurn(original.jewelBombTurn);
                break;
            case Equipment.Hyper:
                EquipHyper(original._hyperCategory);
                break;
            case Equipment.CupCake1:
                // The count is lowered before EquipCupCake raises it again, so copying leaves the
                // shared cupcake totals unchanged.
                cupCakeCountA--;
                EquipCupCake(Equipment.CupCake1);
                break; 
            case Equipment.CupCake2:
                cupCakeCountB--;
                EquipCupCake(Equipment.CupCake2);
                break; 
            case Equipment.CupCake3:
                cupCakeCountC--;
                EquipCupCake(Equipment.CupCake3);
                break; 
            case Equipment.Baram:
                EquipBaram();
                break;
            case Equipment.Mistery:
                EquipMistery();
                break;
            case Equipment.Chameleon:
                EquipChameleon();
                break;
        }

        // Copied through the properties, so the multi-bang setters also register this jewel in the
        // stage list when needed.
        hyperMultiLine = original.hyperMultiLine;
        hyperXLine = original.hyperXLine;
        startHyperMultiBang = original.startHyperMultiBang;
        remainHyperMultiBang = original.remainHyperMultiBang;

        // Restores the matching visual: the idle effect for a pending additional line or for a
        // multi-bang not yet started, the next-bang effect for one in progress; a pending X-line
        // count shows nothing.
        if (hyperMultiLine > 0)
        {
            ShowSkillIdleEffect();
        }
        else if (remainHyperMultiBang > 0)
        {
            if (startHyperMultiBang)
            {
                ShowSkillNextBangEffect();
            }
            else
            {
                ShowSkillIdleEffect();
            }
        }
    }
    #endregion
    
    public bool IsMatched()
    {
        // True when at least three equal-coloured matchable jewels line up along any of the three
        // axes through this jewel.
        if ( CountEquals(LPDirection.North, LPDirection.South) >= 3 || 
             CountEquals(LPDirection.NorthEast, LPDirection.SouthWest) >= 3 || 
             CountEquals(LPDirection.NorthWest, LPDirection.SouthEast) >= 3 )
        {
            return true;
        }
        return false;
    }

    private int CountEquals(params LPDirection[] dirs)
    {
        // Starts at 1 for this jewel and walks each direction while the next jewel is matchable
        // and shares this category: two matches north and one south give 4. This jewel's own
        // matchability is not checked.
        int ret = 1;
        foreach (LPDirection dir in dirs)
        {
            Jewel next = GetDirection(dir);
            while (next && next.IsMatchable && category == next.category)
            {
                ret++;
                next = next.GetDirection(dir);
            }
        }
        return ret;
    }

    public static LPDirection GetOpponent(LPDirection dir)
    {
        // Returns the opposite of each of the six directions; anything else is logged and None
        // returned.
        switch(dir)
        {
            case LPDirection.North: return LPDirection.South;
            case LPDirection.NorthWest: return LPDirection.SouthEast;
            case LPDirection.NorthEast: return LPDirection.SouthWest;
            case LPDirection.SouthWest: return LPDirection.NorthEast;
            case LPDirection.SouthEast: return LPDirection.NorthWest;
            case LPDirection.South: return LPDirection.North;
        }
        Logger.LogError("invalid LPDirection");
        return LPDirection.None;
    }
    
    public Dictionary<string, object> Write()
    {
        // Category and equipment are stored by enum name, plus one extra key holding the value for
        // bomb, turn, bomb-turn, coin or hyper equipment; other kinds need no extra data.
        Dictionary<string, object> dict = new Dictionary<string, object>();
        dict["category"] = Enum.GetName(typeof(Category), _category);
        dict["equipment"] = Enum.GetName(typeof(Equipment), _equipment);

        if (_equipment == Equipment.Bomb)
        {
            dict["bomb"] = _bombTimer;
        }
        else if (_equipment == Equipment.Turn)
        {
            dict["turn"] = _jewelTurn;
        }
        else if (_equipment == Equipment.BombTurn)
        {
            dict["bombTurn"] = _jewelBombTurn;
        }
        else if (_equipment == Equipment.Coin)
        {
            dict["coin"] = _jewelCoin;
        }
        else if (_equipment == Equipment.Hyper)
        {
            dict["hyperCategory"] = Enum.GetName(typeof(HyperCategory), _hyperCategory);
        }

        return dict;
    }

    public void Read(Dictionary<string, object> dict)
    {
        // Restores what Write produced through the normal setters and Equip methods; a key is read
        // only for the equipment kind that writes it.
        category = (Category)EnumHelper.Parse(typeof(Category), (string)(dict["category"]));

        Equipment eq = (Equipment)EnumHelper.Parse(typeof(Equipment), (string)(dict["equipment"]));
        switch (eq)
        {
            case Equipment.Bomb:
                EquipBomb(Convert.ToInt32(dict["bomb"]));
                break;
            case Equipment.Turn:
                EquipTurn(Convert.ToInt32(dict["turn"]));
                break;
            case Equipment.BombTurn:
                EquipBombTurn(Convert.ToInt32(dict["bombTurn"]));
                break;
            case Equipment.Coin:
                EquipCoin(Convert.ToInt32(dict["coin"]));
                break;
            case Equipment.Hyper:
                HyperCategory hyper = (HyperCategory)EnumHelper.Parse(typeof(HyperCategory), (string)(dict["hyperCategory"]));
                
                // isInitializing skips the chain lock and history updates, and the stage's
                // equip-hyper count is raised instead.
                EquipHyper(hyper, true); 
                StageObject._stage._history.AddEquipHyperCount();
                break;
            case Equipment.CupCake1:
                // Restored cupcakes raise the shared counts as if newly placed.
                EquipCupCake(Equipment.CupCake1);
                break;
            case Equipment.CupCake2:
                EquipCupCake(Equipment.CupCake2);
                break;
            case Equipment.CupCake3:
                EquipCupCake(Equipment.CupCake3);
                break;
            case Equipment.Baram:
                EquipBaram();
                break;
            case Equipment.Mistery:
                EquipMistery();
                break;
            case Equipment.Chameleon:
                EquipChameleon();
                break;
        }
    }

    /// <summary>
    /// Animate Scale of jewel sprite.
    /// </summary>
    public AnimateScale animScale
    {
        get { return _animScale; }
        set 
        {
            // Replacing the scale animation stops one still running and resets the sprite to unit
            // scale, so a new animation starts from scale one and assigning null just resets it.
            if (_animScale != null)
            {
                if (_animScale.running)
                {
                    _animScale.Stop();
                }
                _animScale = null;
            }

            _sprite.transform.localScale = Vector3.one;
            _animScale = value;
        }
    }

    public bool hyperCombiSound
    {
        get { return _hyperCombiSound; }
        set { _hyperCombiSound = value; }
    }

    public bool rainbowMakeHyper
    {
        get { return _rainbowMakeHyper; }
        set { _rainbowMakeHyper = value; }
    }

    public bool hyperXCombiEffEnable
    {
        get { return _hyperXCombiEffEnable; }
        set { _hyperXCombiEffEnable = value; }
    }
    
    public bool isHyperFragment
    {
        get { return _isHyperFragment; }
        set { _isHyperFragment = value; }
    }

    public int hyperMultiLine
    {
        get { return _hyperMultiLine; }
        set { _hyperMultiLine = value; }
    }
    
    public int hyperXLine
    {
        get { return _hyperXLine; }
        set { _hyperXLine = value; }
    }

    public bool startHyperMultiBang
    {
        get { return _startHyperMultiBang; }
        set 
        { 
            _startHyperMultiBang = value;
            // Each assignment resyncs the stage's multi-bang list.
            UpdateHyperMultiBang();
        }
    }

    public int remainHyperMultiBang
    {
        get { return _remainHyperMultiBang; }
        set 
        { 
            // Negative values clamp to zero before the list is resynced.
            _remainHyperMultiBang = Mathf.Max(value, 0);
            UpdateHyperMultiBang();
        }
    }

    /// <summary>
    /// Update the state of HyperJewel list of Stage.
    /// </summary>
    private void UpdateHyperMultiBang()
    {
        // The jewel is in the stage list exactly when it has bangs left and multi-bang has
        // started, never twice; nothing happens when the stage or list is missing.
        if (StageObject._stage != null && StageObject._stage._lstMultiBang != null)
        {
            if (_remainHyperMultiBang > 0 && _startHyperMultiBang)
            {
                if (!StageObject._stage._lstMultiBang.Contains(this))
                {
                    StageObject._stage._lstMultiBang.Add(this);
                }
            }
            else 
            {
                if (StageObject._stage._lstMultiBang.Contains(this))
                {
                    StageObject._stage._lstMultiBang.Remove(this);
                }
            }
        }
    }

    /// <summary>
    /// Ready Count - It affects any business in jewel. If it is not 0, then it returns true.
    /// </summary>
    public static int readyCount
    {
        get { return _readyCount; }
        set { _readyCount = value; }
    }

    public void Record()
    {
        Scoreboard sb = Scoreboard.instance;
        if (!sb)
        {
            Logger.LogError("ScoreBoard is null.");
            return;
        }
        // Removes the category's chain lock, credits the active mission and logs the jewel into
        // history before scoring.
        StageObject._stage.RemoveChainLock(category);
        switch (sb.missionType)
        {
            case MissionType.BlockClear:
                sb.Achieve((int)(category), 0);
                break;
            case MissionType.HyperClear:
                sb.Achieve((int)(hyperCategory), 0);
                break;
        }
        StageObject._stage._history.AddHistory(this);

        // Score is 500 for a hyper jewel, otherwise 60 for a hyper fragment, plus 500 for a bomb:
        // a bomb that is also a fragment scores 560, and a plain jewel records 0.
        int reward = 0;
        if (equipment == Equipment.Hyper)
        {
            reward += 500;
        }
        else if (_isHyperFragment)
        {
            reward += 60;
        }

        if (equipment == Equipment.Bomb) 
        {
            reward += 500;
        }

        Scoreboard.instance.Record(reward);
    }

    public void CoverOff()
    {
        // Removes both kinds of cover effect that NormalBang can attach.
        RemoveObject(Fly.Indexer.NormalBangCover);
        RemoveObject(Fly.Indexer.BurstPartyTimeCover);
    }

    public void NormalBang()
    {
        // First stage of breaking: records score once, shows a cover or spins a baram, queues the
        // jewel (and a jelly or thief-wall cell) for breaking and shrinks the sprite over 0.2
        // seconds.
        if (isAlreadyBang)
        {
           return;
        }
        
        Record();
        isAlreadyBang = true;
        
        if (equipment == Equipment.Baram)
        {
          // A baram holds readyCount for its own 45 degree spin in addition to the shrink below;
          // each increment is undone by its animation's completion callback.
          _readyCount ++;

            Speaker.instance.Play(SoundTags.IG_FX_PIN_WHEEL_BREAK);
            AnimateRotationEuler.Do( _sprite.gameObject,
                               EZAnimation.ANIM_MODE.By,
                               Vector3.zero,
                               new Vector3(0f, 0f, 45f),
                               EZAnimation.GetInterpolator( EZAnimation.EASING_TYPE.Linear ),
                               0.2f,
                               0f,
                               null,
                               anim => {_readyCount--;}
            );
        }
        else
        {
            // Party-time cells get their own cover, and the cell's flag is cleared after this
            // break.
            if ( basehold.burstPartyTime )
            {
                PackedSprite cover = GetObject<PackedSprite>( Fly.Indexer.BurstPartyTimeCover );
                if ( cover )
                {
                    cover.gameObject.SetActive( true );
                    cover.transform.parent = transform;
                    cover.transform.localScale = Vector3.one;
                    Vector3 position = Vector3.zero;
                    position.z -= 20;
                    cover.transform.localPosition = position;
                }
            }
            else
            {
                PackedSprite cover = GetObject<PackedSprite>( Fly.Indexer.NormalBangCover );
                if ( cover )
                {
                    cover.gameObject.SetActive( true );
                    cover.transform.parent = transform;
                    cover.transform.localScale = Vector3.one;
                    Vector3 position = Vector3.zero;
                    position.z -= 20;
                    cover.transform.localPosition = position;
                }
            }
        }

        basehold.burstPartyTime = false;
        
        _readyCount++;

        // A running landing bounce is stopped so it does not fight the shrink animation.
        if (_animation.IsPlaying("jewel_bounce 1"))
            _animation.Stop();
 
        if (basehold.ContainObject(Fly.Indexer.Jelly) || basehold.ContainObject(Fly.Indexer.ThiefWall))
        {
            StageObject._stage.breakBaseHolds.Add(basehold);
        }
        StageObject._stage.breakJewels.Add(this);
        
        //anim end
        if ((_sprite != null) && (_sprite.gameObject != null))
        {
                animScale = AnimateScale.Do( _sprite.gameObject,
                                       EZAnimation.ANIM_MODE.By,
                                       Vector3.one,
                                       new Vector3(0.75f, 0.75f, 1.0f),
                                       EZAnimation.GetInterpolator( EZAnimation.EASING_TYPE.Linear ),
                                       0.2f,
                                       0f,
                                       null,
                                       anim => { _readyCount--; }
                );
        }
        else
        {
            _readyCount--;
        }
    }

    public void NormalBreak()
    {
        // Second stage of breaking, after NormalBang; clears isAlreadyBang and then pays out turn,
        // bomb-turn or coin rewards.
        if (hyperXCombiEffEnable)
        {
            _basehold.ShowHyperCombiParticle4();
            hyperXCombiEffEnable = false;
        }
        
        isAlreadyBang = false;

        // Add point!

        if (equipment == Equipment.Turn)
        {
            StageObject._stage.controls.turn += _jewelTurn;
            basehold.AnimWing(_jewelTurn);
        }
        else if (equipment == Equipment.BombTurn)
        {
            StageObject._stage.ActivateAddingBombCount(_jewelBombTurn);
        }
        else if (equipment == Equipment.Coin)
        {
            StageObject._stage.controls.coin += _jewelCoin;
            basehold.AnimCoin();
        }
        else if (_equipment == Equipment.Mistery)
        {
            // Mystery jewels return early: the jewel stays in place and its cell is queued as
            // pared.
            StageObject._stage.pared.Add(_basehold);
            return;
        }
        else if (_equipment == Equipment.Hyper)
        {
            StageObject._stage._history.AddHyperBreakingCount();
        }
        

        // A jewel with bangs left survives with its scale, frame and cover reset:
        // ActivateHyperMultiBang(2) stores 3, so breaks go 3 to 2 and 2 to 1 with the jewel kept,
        // and the third break reaches 0 and unloads it.
        if (remainHyperMultiBang > 0)
        {
            startHyperMultiBang = true;
            remainHyperMultiBang--;
        }

        if (remainHyperMultiBang == 0)
        {
            Unload();
        }
        else
        {
            // Reset Jewel's state
            _sprite.gameObject.transform.localScale = Vector3.one;
            UpdateFrame();
            CoverOff();

            // Play Normal Skill Effect
            ShowSkillNextBangEffect();
        }

        if (this == null)
        {
            Logger.LogError("jewel is null [ " + _x + ", " + _y);
        }
        
        // The burst effect is added after Unload as well, at the jewel's position.
        AddBurstNormal();
    }

    public void AddBurstNormal()
    {
        // Plays the normal burst 50 units in front of the jewel at a random rotation and returns
        // it to the pool when the animation ends.
        PackedSprite burstNormal = GetObject<PackedSprite>(Fly.Indexer.BurstNormalS);
        if (burstNormal)
        {
            Vector3 pos = transform.position;
            pos.z -= 50;
            burstNormal.transform.position = pos;
            burstNormal.transform.localEulerAngles = new Vector3(0f, 0f, UnityEngine.Random.Range(0, 360));
            burstNormal.PlayAnim(0);
            burstNormal.SetAnimCompleteDelegate(anim => {
                if (burstNormal) 
                {
                    burstNormal.SetAnimCompleteDelegate(null);
                }
                RemoveObject(Fly.Indexer.BurstNormalS);
                burstNormal = null;
            });
        }
    }

    public void AddBurstHyper()
    {
        // Plays the hyper burst 50 units in front of the jewel and returns it to the pool when the
        // animation ends.
        PackedSprite burstHyper = GetObject<PackedSprite>(Fly.Indexer.BurstHyper);
        if (burstHyper)
        {
            Vector3 pos = transform.position;
            pos.z -= 50;
            burstHyper.transform.position = pos;
            burstHyper.PlayAnim(0);
            burstHyper.SetAnimCompleteDelegate(anim => {
                if (burstHyper) 
                {
                    burstHyper.SetAnimCompleteDelegate(null);
                }
                RemoveObject(Fly.Indexer.BurstHyper);
                burstHyper = null;
            });
        }
    }

    public void AddBustRainbow()
    {
        // Plays the rainbow burst 200 units in front of the jewel and returns it to the pool when
        // the animation ends.
        PackedSprite burstRainbow = GetObject<PackedSprite>(Fly.Indexer.BurstRainbow);
        if (burstRainbow)
        {
            Vector3 pos = transform.position; 
            pos.z -= 200;
            burstRainbow.transform.position = pos;
            burstRainbow.PlayAnim(0);
            burstRainbow.SetAnimCompleteDelegate(anim => 
            {
                if (burstRainbow) 
                {
                    burstRainbow.SetAnimCompleteDelegate(null);
                }
                RemoveObject(Fly.Indexer.BurstRainbow);
                burstRainbow = null;
            });
        }
    }

    public void AddSuperBustRainbow()
    {
        // Started by name so StopCoroutine by name can cancel a previous run first, restarting the
        // effect instead of overlapping it.
        StopCoroutine("_AddSuperBustRainbow");
        StartCoroutine( "_AddSuperBustRainbow" );
    }

    IEnumerator _AddSuperBustRainbow()
    {
        Animation burstSuperRainbow = GetObject<Animation>(Fly.Indexer.BurstSuperRainbow);
        if (burstSuperRainbow)
        {
            Vector3 pos = transform.position; 
            pos.z -= 200;
            burstSuperRainbow.transform.position = pos;
            burstSuperRainbow.Play();
            // Waits for the length of the effect's alpha_10_once clip before returning the effect
            // to the pool.
            yield return new WaitForSeconds( burstSuperRainbow["alpha_10_once"].length );
            RemoveObject(Fly.Indexer.BurstSuperRainbow);
            burstSuperRainbow = null;
        }
        yield return null;
    }

    public void CheckMinimonSkill( 
        HyperCategory hyper,
        Action<MinimonSkill.SkillType, int> next )
    {
        // Forwards to StageControl, which calls next with a skill type and count.
        StageControl.instance.CheckMinimonSkill( hyper, next );
    }

    /// <summary>
    /// Hyper trail
    /// </summary>
    private void ShowHyperLine( BaseHold begin, LPDirection dir )
    {
        // Only the three north-pointing directions have trail effects, each covering its whole
        // axis; any other direction shows nothing.
        switch( dir )
        {
            case LPDirection.North:
                begin.ShowHyperTrailEffect( Fly.Indexer.VrtTrail, 0.3f );
                break;
            case LPDirection.NorthEast:
                begin.ShowHyperTrailEffect( Fly.Indexer.AscTrail, 0.3f );
                break;
            case LPDirection.NorthWest:
                begin.ShowHyperTrailEffect( Fly.Indexer.DscTrail, 0.3f );
                break;
        }
    }

    /// <summary>
    /// Activate minimon skill for scrolls.
    /// </summary>
    public void CheckMinimonSkill( LPDirection[] dirs)
    {
        // 복사됐을때의 스킬발동
        if (hyperMultiLine > 0)
        {
            // Stored counts take priority and are zeroed after use so they fire once; only when
            // none is stored does the stage decide which skill applies.
            ActivateHyperMultiLine(basehold, dirs, category, hyperMultiLine);
            hyperMultiLine = 0;
        }
        else if (hyperXLine > 0)
        {
            ActivateHyperXLine(basehold, dirs, category, hyperXLine);
            hyperXLine = 0;
        }        
        // first normal bang
        else
        {
            // Multi-bang and both line skills are activated from the stage's callback; other skill
            // types are ignored.
            StageControl.instance.CheckMinimonSkill( hyperCategory, (type,cnt) => 
            { 
                switch (type)
                {
                    case MinimonSkill.SkillType.DELETE_BLOCK_MULTI_BANG:
                        ActivateHyperMultiBang( cnt );
                        break;
                    case MinimonSkill.SkillType.CHANCE_ADDITIONAL_LINE:
                    case MinimonSkill.SkillType.DELETE_BLOCK_ADDITIONAL_LINE:
                        ActivateHyperMultiLine(basehold, dirs, category, cnt);
                        break;
                    case MinimonSkill.SkillType.CHANCE_X_LINE:
                    case MinimonSkill.SkillType.DELETE_BLOCK_X_LINE:
                        ActivateHyperXLine(basehold, dirs, category, cnt);
                        break;
                }
            } );
        }
    }

    /// <summary>
    /// Activate MinimonSkill MultiLine
    /// </summary>
    private void ActivateHyperMultiLine(
        BaseHold begin, LPDirection[] dirs, Category trigger, int count )
    {
        if ( count <= 0 ) 
        {
            return;
        }

        // Extra stripes run parallel to the axis of dirs[0], starting from a neighbour cell on
        // each side of begin, with a fallback cell when the preferred one is missing; any other
        // dirs[0] than North, NorthEast or NorthWest finds no side and fires nothing.
        BaseHold left = null, right = null;
        switch (dirs[0])
        {
            case LPDirection.North:
                right = begin.GetDirection(LPDirection.NorthEast) ?? begin.GetDirection(LPDirection.SouthEast);
                left  = begin.GetDirection(LPDirection.NorthWest) ?? begin.GetDirection(LPDirection.SouthWest);
                break;
            case LPDirection.NorthEast:
                right = begin.GetDirection(LPDirection.North) ?? begin.GetDirection(LPDirection.NorthWest);
                left  = begin.GetDirection(LPDirection.South) ?? begin.GetDirection(LPDirection.SouthEast);
                break;
            case LPDirection.NorthWest:
                right = begin.GetDirection(LPDirection.North) ?? begin.GetDirection(LPDirection.NorthEast);
                left  = begin.GetDirection(LPDirection.South) ?? begin.GetDirection(LPDirection.SouthWest);
                break;
        }

        // One extra line picks a side at random and falls back to the other side; two or more fire
        // both sides.
        if ( count == 1 )
        {
            if ( UnityEngine.Random.Range(0,2) == 0 )
            {
                if (right)
                {
                    BreakFour(right, trigger, dirs);
                }
                else if ( left )
                {
                    BreakFour(left, trigger, dirs);                
                }
            }
            else
            {
                if (left)
                {
                    BreakFour( left, trigger, dirs );
                }
                else if ( right )
                {
                    BreakFour(right, trigger, dirs);
                }
            }
        }
        else if ( count >= 2 )
        {
            if (right)
            {
                BreakFour(right, trigger, dirs);
            }

            if ( left )
            {
                BreakFour(left, trigger, dirs);
            }
        }
    }

    /// <summary>
    /// Activate minimon skill for X lines
    /// </summary>
    private void ActivateHyperXLine( 
        BaseHold begin, LPDirection[] dirs, Category trigger, int count )
    {
        if ( count <= 0 ) 
        {
            return;
        }

        // Fires stripes through begin along the axes other than that of dirs[0]: count 1 picks one
        // of the two at random, count 2 or more fires both, crossing the original stripe.
        if (count == 1)
        {
            if (UnityEngine.Random.Range(0,2) == 0)
            {
                switch (dirs[0])
                {
                    case LPDirection.North:
                        BreakFour(begin, trigger, new LPDirection[] { LPDirection.NorthEast, LPDirection.SouthWest });
                        break;                     
                    case LPDirection.NorthEast:
                        BreakFour(begin, trigger, new LPDirection[] { LPDirection.North, LPDirection.South });
                        break;
                    case LPDirection.NorthWest:
                        BreakFour(begin, trigger, new LPDirection[] { LPDirection.North, LPDirection.South });
                    break;
                }
            }
            else
            {
                switch (dirs[0])
                {
                    case LPDirection.North:
                        BreakFour(begin, trigger, new LPDirection[] { LPDirection.NorthWest, LPDirection.SouthEast });
                        break;                     
                    case LPDirection.NorthEast:
                        BreakFour(begin, trigger, new LPDirection[] { LPDirection.NorthWest, LPDirection.SouthEast });
                        break;
                    case LPDirection.NorthWest:
                        BreakFour(begin, trigger, new LPDirection[] { LPDirection.NorthEast, LPDirection.SouthWest });
                        break;
                }
            }
        }
        else if (count >= 2)
        {
            switch (dirs[0])
            {
                case LPDirection.North:
                    BreakFour(begin, trigger, new LPDirection[] { LPDirection.NorthEast, LPDirection.SouthWest });
                    BreakFour(begin, trigger, new LPDirection[] { LPDirection.NorthWest, LPDirection.SouthEast });
                    break;                     
                case LPDirection.NorthEast:
                    BreakFour(begin, trigger, new LPDirection[] { LPDirection.North, LPDirection.South });
                    BreakFour(begin, trigger, new LPDirection[] { LPDirection.NorthWest, LPDirection.SouthEast });
                    break;
                case LPDirection.NorthWest:
                    BreakFour(begin, trigger, new LPDirection[] { LPDirection.North, LPDirection.South });
                    BreakFour(begin, trigger, new LPDirection[] { LPDirection.NorthEast, LPDirection.SouthWest });
                    break;
            }
        }
    }

    /// <summary>
    /// Activate HyperMutliBang to setup next attacking.
    /// </summary>
    private void ActivateHyperMultiBang( int count )
    {
        // Only the first activation counts; remain is set one above the skill count because
        // NormalBreak decrements on the break that started it.
        if (!startHyperMultiBang)
        {
            startHyperMultiBang = true;
            remainHyperMultiBang = count + 1;
        }
    }

    private void BreakFour(Category trigger)
    {
        // Breaks the two opposite rays of this jewel's stripe, skipping barams, shows the trail
        // and runs the breaking on the stage's coroutine host, then checks minimon skills; the
        // overload below omits the skill check, so lines made by skills do not trigger further
        // skills.
        LPDirection[] dirs = Sequence.GetDirections(hyperCategory);

        BaseHold begin = basehold;
        List<BaseHold> lstBaseHold1 = new List<BaseHold>();
        List<BaseHold> lstBaseHold2 = new List<BaseHold>();

        lstBaseHold1.AddRange(begin.CollectExceptBaram(dirs[0]));
        lstBaseHold2.AddRange(begin.CollectExceptBaram(dirs[1]));

        ShowHyperLine(begin, dirs[0]);
        StageObject._stage.StartCoroutine(_DelayFourEff
                (lstBaseHold1, lstBaseHold2));

        // activate minimon skill.
        CheckMinimonSkill( dirs );
    }

    private void BreakFour(
        BaseHold begin, Category trigger, LPDirection[] dirs )
    {
        List<BaseHold> lstBaseHold1 = new List<BaseHold>();
        List<BaseHold> lstBaseHold2 = new List<BaseHold>();

        lstBaseHold1.AddRange(begin.CollectExceptBaram(dirs[0]));
        lstBaseHold2.AddRange(begin.CollectExceptBaram(dirs[1]));

        ShowHyperLine(begin, dirs[0]);
        StageObject._stage.StartCoroutine(_DelayFourEff
               (lstBaseHold1, lstBaseHold2));
    }

    private IEnumerator _DelayFourEff(List<BaseHold> lstBaseHold)
    {
        // Breaks cells one after another, 0.01 seconds apart, while holding readyCount; missing
        // cells are skipped but still take a delay step.
        readyCount ++;
        
        yield return null;
        
        foreach( BaseHold bh in lstBaseHold)
        {
            if (bh)
            {
                // Hyper jewels in range are queued in breakHypers with this jewel's category as
                // trigger and highlighted rather than banged here, so they chain through the
                // stage.
                if (bh.jewel && bh.jewel.IsHyper)
                {
                    StageObject._stage.breakHypers.Add(bh);
                    bh._savedTrigger = category;
                    bh.highlighted = true;
                }
                else
                {
                    bh.Bang(category, true, true);
                }
            }
            yield return new WaitForSeconds(0.01f);
        }

        readyCount --;
    }
    
    private IEnumerator _DelayFourEff(List<BaseHold> lstBaseHold1, List<BaseHold> lstBaseHold2)
    {
        // Walks both rays index by index so they grow outward together, 0.02 seconds per step,
        // while holding hyperBangCount and readyCount: with 3 and 5 cells there are 5 steps, the
        // last two touching only the second ray.
        StageObject._stage.hyperBangCount++;
        readyCount ++;
        
        yield return null;
        
        int lst1Count = lstBaseHold1.Count;
        int lst2Count = lstBaseHold2.Count;
        
        int maxCount = (lst1Count > lst2Count) ? lst1Count : lst2Count;
        for ( int i = 0 ; i < maxCount ; ++ i )
        {
            if ( i < lst1Count )
            {
                if (lstBaseHold1[i].jewel && lstBaseHold1[i].jewel.IsHyper)
                {
                    StageObject._stage.breakHypers.Add(lstBaseHold1[i]);
                    lstBaseHold1[i]._savedTrigger = category;
                    lstBaseHold1[i].highlighted = true;
                }
                else
                {
                    lstBaseHold1[i].Bang(category, true, true);
                }
            }
            
            if ( i < lst2Count )
            {
                if (lstBaseHold2[i].jewel && lstBaseHold2[i].jewel.IsHyper)
                {
                    StageObject._stage.breakHypers.Add(lstBaseHold2[i]);
                    lstBaseHold2[i]._savedTrigger = category;
                    lstBaseHold2[i].highlighted = true;
                }
                else
                {
                    lstBaseHold2[i].Bang(category, true, true);
                }
            }
            
            yield return new WaitForSeconds(0.02f);
        }

        StageObject._stage.hyperBangCount--;
        readyCount --;
    }

    private void BreakL(Category trigger)
    {
        List<BaseHold> lstBaseHold = new List<BaseHold>();

        // Breaks the six neighbours plus three cells two steps away (SouthEast then NorthEast,
        // South then SouthWest, North then NorthWest), each extra one added only if it is on the
        // map; only the multi-bang skill is checked afterwards.
        BaseHold[] neighbors = basehold.CollectNeighbors();
        lstBaseHold.AddRange( neighbors );
        BaseHold clone = basehold.GetDirection( LPDirection.SouthEast );
        clone = clone ? clone.GetDirection( LPDirection.NorthEast ) : null;
        if (clone && clone.isMap)
        {
            lstBaseHold.Add(clone);
        }
        clone = basehold.GetDirection(LPDirection.South);
        clone = clone ? clone.GetDirection(LPDirection.SouthWest) : null;
        if (clone && clone.isMap)
        {
            lstBaseHold.Add(clone);
        }
        clone = basehold.GetDirection(LPDirection.North);
        clone = clone ? clone.GetDirection(LPDirection.NorthWest) : null;
        if (clone && clone.isMap)
        {
            lstBaseHold.Add(clone);
        }

        basehold.ShowHyperTrailEffect( Fly.Indexer.TriangleTrail, 0.4f );
        StageObject._stage.StartCoroutine(_DelayFourEff(lstBaseHold));

        StageControl.instance.CheckMinimonSkill( hyperCategory, ( type, cnt ) =>
        {
            switch ( type )
            {
                case MinimonSkill.SkillType.DELETE_BLOCK_MULTI_BANG:
                    ActivateHyperMultiBang( cnt );
                    break;
            }
        });
    }

    private void BreakT(Category trigger)
    {
        List<BaseHold> lstBaseHold = new List<BaseHold>();

        // Breaks the six neighbours plus six cells two steps away, each extra one added only if it
        // is on the map; only the multi-bang skill is checked afterwards.
        BaseHold[] neighbors = basehold.CollectNeighbors();
        lstBaseHold.AddRange(neighbors);
        BaseHold clone = basehold.GetDirection(LPDirection.North);
		clone = clone ? clone.GetDirection(LPDirection.NorthEast) : null;
        if (clone && clone.isMap)
        {
            lstBaseHold.Add(clone);
        }
        clone = basehold.GetDirection(LPDirection.North);
        clone = clone ? clone.GetDirection(LPDirection.NorthWest) : null;
        if (clone && clone.isMap)
        {
            lstBaseHold.Add(clone);
        }
        clone = basehold.GetDirection(LPDirection.South);
        clone = clone ? clone.GetDirection(LPDirection.SouthEast) : null;
        if (clone && clone.isMap)
        {
            lstBaseHold.Add(clone);
        }
        clone = basehold.GetDirection(LPDirection.South);
        clone = clone ? clone.GetDirection(LPDirection.SouthWest) : null;
        if (clone && clone.isMap)
        {
            lstBaseHold.Add(clone);
        }
        clone = basehold.GetDirection(LPDirection.SouthEast);
		clone = clone ? clone.GetDirection(LPDirection.NorthEast) : null;
        if (clone && clone.isMap)
        {
            lstBaseHold.Add(clone);
        }
        clone = basehold.GetDirection(LPDirection.SouthWest);
        clone = clone ? clone.GetDirection(LPDirection.NorthWest) : null;
        if (clone && clone.isMap)
        {
            lstBaseHold.Add(clone);
        }


        basehold.ShowHyperTrailEffect( Fly.Indexer.FlowerTrail, 0.4f );
        StageObject._stage.StartCoroutine(_DelayFourEff(lstBaseHold));

        StageControl.instance.CheckMinimonSkill( hyperCategory, ( type, cnt ) =>
        { 
            switch ( type )
            {
                case MinimonSkill.SkillType.DELETE_BLOCK_MULTI_BANG:
                    ActivateHyperMultiBang( cnt );
                    break;
            }
        });
    }

    private void BreakX(Category trigger)
    {
        List<BaseHold> lstBaseHold = new List<BaseHold>();

        // Collects up to two cells along each of the six directions, twelve at most: a ray stops
        // at a missing cell, while cells off the map are skipped and the ray continues past them.
        BaseHold clone = null;
        for (int i = 0; i <= 5; ++i)
        {
            clone = basehold;
            for (int j = 0; j < 2; ++j)
            {
                clone = clone.GetDirection((LPDirection)i);
                if (clone == null)
                {
                    break;
                }
                else if (clone.isMap)
                {                    
                    lstBaseHold.Add(clone);
                }
            }
        }

        basehold.ShowHyperTrailEffect( Fly.Indexer.StarTrail, 0.4f );
        StageObject._stage.StartCoroutine(_DelayFourEff(lstBaseHold));
        
        StageControl.instance.CheckMinimonSkill( hyperCategory, ( type, cnt ) =>
        { 
            switch ( type )
            {
                case MinimonSkill.SkillType.DELETE_BLOCK_MULTI_BANG:
                    ActivateHyperMultiBang( cnt );
                    break;
            }
        });
    }

    private void BreakI()
    {
        // A rainbow breaks nothing directly; a combination with no partner is placed at the front
        // of the stage's queue.
        StageObject._stage.AddFirst(new Stage.HyperCombination(this, null, Category.None));
    }

    public void HyperBang(Category trigger)
    {
        // Non-hyper jewels break normally.
        if (!IsHyper)
        {
            NormalBang();
            return;
        }

        // This check must come before NormalBang, which sets isAlreadyBang.
        if (isAlreadyBang)
        {
            Logger.Log("HyperJewel is already banged.");
            return;
        }

        NormalBang();

        AddBurstHyper();

        SoundTags st = SoundTags.MAX;
        // Each kind runs its break pattern and picks a sound; a rainbow picks none.
        switch (hyperCategory)
        {
            case HyperCategory.FourAsc:
            case HyperCategory.FourDsc:
            case HyperCategory.FourVrt:
                BreakFour(trigger);
                st = SoundTags.IG_FX_HYPER_BREAK_SPRITE;
                break;
            case HyperCategory.I:
                BreakI();
                break;
            case HyperCategory.L:
                BreakL(trigger);
                st = SoundTags.IG_FX_HYPER_BREAK_TRIANGLE;
                break;
            case HyperCategory.T:
                BreakT(trigger);
                st = SoundTags.IG_FX_HYPER_BREAK_FLOWER;
                break;
            case HyperCategory.X:
                BreakX(trigger);
                st = SoundTags.IG_FX_HYPER_BREAK_SNOWFLOWER;
                break;
        }

        // hyperCombiSound suppresses the break sound once and is consumed.
        if (hyperCombiSound)
        {
            hyperCombiSound = false;
            st = SoundTags.MAX;
        }

        if (st != SoundTags.MAX)
        {
            Speaker.instance.Play(st);
        }
    }

    #region Mistery Jewel speciality 
    /// <summary>
    /// Outcomes of breaking a mystery jewel; the values before Max index the columns of _misteryMap
    /// in this order.
    /// </summary>
    public enum FotuneCookie
    {
        None = -1,

        FourAsc = 0, 
        FourDsc,
        FourVrt,
        Triangle,
        Flower,
        Star,

        Rainbow,
        Bomb,
        Honey,

        StoneA,
        StoneB,
        
        Baram,
        StoneC,
        
        Max,
    }

    /// <summary>
    /// Weight table for mystery outcomes with one row per mystery grade and one column per outcome;
    /// MisteryBang draws a ticket from 0 to 999 against a row.
    /// </summary>
    private int[,] _misteryMap = new int[,] { { 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 0, 0, 0 },
                                              { 100, 100, 100, 80, 80, 80, 60, 150, 100, 150, 0, 0, 0 },
                                              { 100, 100, 100, 90, 90, 90, 60, 90, 90, 90, 100, 0, 0 },
                                              { 90, 90, 90, 80, 80, 80, 60, 100, 100, 100, 130, 0, 0 },
                                              { 90, 90, 90, 90, 90, 90, 60, 80, 80, 80, 80, 80, 0 },
                                              { 80, 80, 80, 70, 70, 70, 60, 100, 100, 90, 100, 100, 0 },
                                              { 80, 80, 80, 80, 80, 80, 50, 80, 80, 70, 80, 80, 8 },
                                              { 80, 80, 80, 60, 60, 60, 50, 80, 80, 80, 90, 100, 100 },
                                            };
    #endregion Mistery Jewel speciality 

    public void MisteryBang()
    {
        // Covers are removed and the category is clamped to 0..6 so the cell break receives a real
        // colour.
        CoverOff();
        basehold.burstPartyTime = false;

        _category = (Category)Mathf.Clamp( (int)_category, 0, 6 );

        // The mystery cell is broken and the jewel reverts to a plain one before the outcome is
        // applied.
        basehold.BreakMistery(_category);
        RemoveMistery();
        Speaker.instance.Play(SoundTags.IG_FX_FOTURN_BREAK);

        int outCome = 0;
        // choose a fortune cookie
        int ticket = UnityEngine.Random.Range(0, 1000);
        // Weighted pick: each weight is subtracted from the ticket until the ticket falls below
        // the current weight. With made-up weights 100 and 100, a ticket of 150 fails the first,
        // drops to 50 and selects index 1; a ticket that never falls below a weight keeps the last
        // index. The row used is misteryGrade - 1.
        for (int i = 0; i < (int)FotuneCookie.Max; ticket -= _misteryMap[StageObject._stage.controls.misteryGrade - 1, i++])
        {
            outCome = i;
            if (ticket <  _misteryMap[StageObject._stage.controls.misteryGrade - 1, i])
            {
                break;
            }
        }

        // The cell is kept in a local for the outcomes that equip the cell rather than the jewel.
        BaseHold baseHold = _basehold;

        switch ((FotuneCookie)outCome)
        {
            case FotuneCookie.FourAsc:
                EquipHyper(HyperCategory.FourAsc);
                break;
            case FotuneCookie.FourDsc:
                EquipHyper(HyperCategory.FourDsc);
                break;
            case FotuneCookie.FourVrt:
                EquipHyper(HyperCategory.FourVrt);
                break;
            case FotuneCookie.Triangle:
                EquipHyper(HyperCategory.L);
                break;
            case FotuneCookie.Flower:
                EquipHyper(HyperCategory.T);
                break;
            case FotuneCookie.Star:
                EquipHyper(HyperCategory.X);
                break;
            case FotuneCookie.Rainbow:
                EquipHyper(HyperCategory.I);
                break;
            case FotuneCookie.Honey:
                baseHold.EquipHoney();
                baseHold.momentAgoMakeHoney = true;
                break;
            case FotuneCookie.Baram:
                EquipBaram();
                break;
            case FotuneCookie.StoneA:
                Stone s = baseHold.EquipStone();
                if (s)
                    s.durability = 1;
                break;
            case FotuneCookie.StoneB:
                Stone s2 = baseHold.EquipStone();
                // Random.Range with ints excludes the upper bound, so durability is 1 or 2 here
                // and 1 to 3 below.
                if (s2)
                    s2.durability = UnityEngine.Random.Range(1, 3);
                break;
            case FotuneCookie.StoneC:
                Stone s3 = baseHold.EquipStone();
                if (s3)
                    s3.durability = UnityEngine.Random.Range(1, 4);
                break;
            case FotuneCookie.Bomb:
                EquipBomb(UnityEngine.Random.Range(StageObject._stage.controls.minBombTimer, StageObject._stage.controls.maxBombTimer));
                // Marks the bomb so BombEndTurn skips its first check.
                _misteryBomb = true;
                break;
        }
        
        // Outcomes 0 to 6 are the six hyper kinds and the rainbow, counted as equipped hypers.
        if (outCome > -1 && outCome <= 6 )
        {
            StageObject._stage._history.AddEquipHyperCount();
        }
    }

    public void ShowHyperCombiBlockAni()
    {
        // The jewel is hidden while the combination clip plays (clip 7 for a rainbow, otherwise
        // its category) 15 units in front, and shown again when the clip completes; without an
        // animation object it stays hidden.
        gameObject.SetActive( false );
        PackedSprite animSprite = GetObject<PackedSprite>(Fly.Indexer.HyperXCombination);
        if (animSprite)
        {
            if (hyperCategory == HyperCategory.I)
            {
                animSprite.PlayAnim(7);
            }
            else
            {
                animSprite.PlayAnim((int)category);
            }
            Vector3 position = transform.position; 
            position.z -= 15;
            animSprite.transform.position = position;
            animSprite.SetAnimCompleteDelegate( subject => 
            { 
                gameObject.SetActive( true );
                if (animSprite) 
                {
                    animSprite.SetAnimCompleteDelegate(null);
                }
                RemoveObject(Fly.Indexer.HyperXCombination);
                animSprite = null; 
            } );
        }
    }

    #region Objective in Scripting

    /// <summary>
    /// Grid coordinate usable wherever a Jewel or BaseHold is expected, through the implicit
    /// conversions below.
    /// </summary>
    public struct Offset
    {
        public int x;
        public int y;

        public Offset GetDirection(LPDirection dir)
        {
            // Returns a new offset one step in dir; this one is not changed.
            int x = this.x;
            int y = this.y;

            Stage.Coordinate(dir, ref x, ref y);

            Offset ret;
            ret.x = x;
            ret.y = y;

            return ret;
        }

        public bool isValid
        {
            get
            {
                // Bounds test against the stage's jagged cell array.
                return x >= 0 && 
                    x < StageObject._stage.baseholds.Length && 
                    y >= 0 && 
                    y < StageObject._stage.baseholds[x].Length;
            }
        }

        public bool isEmpty
        {
            get { return StageObject._stage[x, y] == null; }
        }
        
        public Jewel[] CollectNeighbors()
        {
            // Neighbouring jewels indexed by direction value, each obtained through the implicit
            // Jewel conversion.
            Jewel[] ret = new Jewel[6];

            for (int i = 0; i < 6; ++i)
            {
                ret[i] = GetDirection((LPDirection)i);
            }

            return ret;
        }

        public static implicit operator Jewel(Offset offset)
        {           
            return StageObject._stage[offset.x, offset.y];
        }

        public static implicit operator BaseHold(Offset offset)
        {
            return StageObject._stage.GetBaseHold(offset.x, offset.y);
        }
    };

    public static implicit operator Jewel.Offset(Jewel j)
    {
        Jewel.Offset ret;

        // A null jewel maps to (-1, -1), which isValid rejects.
        if (j)
        {
            ret.x = j.x;
            ret.y = j.y;
        }
        else
        {
            ret.x = ret.y = -1;
        }

        return ret;
    }
     #endregion
     
     /// <summary>
    /// var for gravity light
     /// </summary>
    private struct GravityLight
    {
        public PackedSprite sprite;
        public Transform transform;
        /// <summary>
        /// Start position for the lerp; the sprite is kept so the light can be released to the
        /// pool.
        /// </summary>
        public Vector3 begin;
    }
}
