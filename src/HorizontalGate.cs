/*
 * Drives a gate button on the horizontal lobby map that shows a locked or unlocked sprite for its
 * stage. Init lights the gate's glow when the stage is locked and holds the player's last level. A
 * click plays a press animation and then opens the stage's chapter popup, with lobby input blocked
 * until the popup's callback runs. UpdateSpriteTexture fills the two sprite names that OpenGate
 * later reuses, so it must run before OpenGate.
 */
using UnityEngine;
using System.Collections;

public class HorizontalGate : HorizontalButton
{
    [SerializeField]
    private GameObject _light;

    private string _lockedName;
    private string _unlockedName;

    /// <summary>
    /// A gate with no stage reports itself as locked, so a bare gate shows the locked sprite.
    /// </summary>
    public bool isLocked
    {
        get
        {
            return _stage == null ? true : _stage.isLocked;
        }
    }

    public override void OnDestroy()
    {
        base.OnDestroy();

        _light = null;
    }

    public override int depth
    {
        get
        {
            return base.depth;
        }
        // Puts the glow sprite one depth step below the gate, so it draws beneath the gate art.
        set
        {
            base.depth = value;

            UISprite sprite = _light.GetComponent<UISprite>();
            if (sprite != null)
            {
                sprite.depth = value - 1;
            }
        }
    }

    public override void Init(LobbyData data, Transform anchor, HorizontalStage control = null)
    {
        base.Init(data, anchor, control);

        // The glow is shown only outside the stage editor tool, on a locked stage whose index
        // matches the stage that holds the player's last level.
        if(NewStageLevelTool.instance == null && _stage != null && _stage.isLocked &&
            _stage.Index == _stage._controller.GetStageIndex(LPCommon.instance.lastLevel))
        {
            SetPhoto(0, true);
            _light.SetActive(true);
        }
        else
        {
            SetPhoto(0, false);
            _light.SetActive(false);
        }
    }

    public override void UpdateSpriteTexture()
    {
        // Sprite names come from a suffix on the base name. For example, "gate" gives "gatea" for
        // locked and "gateb" for unlocked. The editor tool always shows the locked form.
        _lockedName = spriteName + "a";
        _unlockedName = spriteName + "b";

        if (isLocked || NewStageLevelTool.instance != null)
        {
            SetSpriteTexture(_lockedName);
        }
        else
        {
            SetSpriteTexture(_unlockedName);
        }
    }

    public void OpenGate()
    {
        Speaker.instance.Play(SoundTags.IG_FX_OPEN_GATE);
        // Uses the name cached by UpdateSpriteTexture, and hides the glow once the gate is open.
        SetSpriteTexture(_unlockedName);
        _light.SetActive(false);
    }

    public override void ShowOpenEffect()
    {
        // 잠금해제 효과
        _light.SetActive(true);
        StartCoroutine("_showOpenEffect");
    }

    /// <summary>
    /// Waits one frame, then borrows a pooled effect object and puts it under the gate at zero
    /// offset and unit scale. It calls ParentHasChanged so the sprite picks up its new parent, then
    /// replays the animation until it stops. Afterwards the object goes back to the pool.
    /// </summary>
    IEnumerator _showOpenEffect()
    {
        yield return null;

        Speaker.instance.Play(SoundTags.IG_FX_MEDAL);

        if (NewLobbyControl.instance && NewLobbyControl.instance.flyweights)
        {
            GameObject go = (GameObject)NewLobbyControl.instance.flyweights.Acquire(10);
            if (go != null)
            {
                go.transform.parent = this.transform;
                go.transform.localPosition = Vector3.zero;
                go.transform.localScale = Vector3.one;
                UISprite sp = go.GetComponent<UISprite>();
                sp.ParentHasChanged();

                UISpriteAnimation sa = go.GetComponent<UISpriteAnimation>();
                sa.Reset();

                while (sa.isPlaying)
                {
                    yield return null;
                }
                sa.StopAnimation();
            }
            else
            {
                Logger.Log("HorizontalMedalEffect is null !!!!!!!!!!!!!!!!!!!!");
            }

            if (NewLobbyControl.instance.flyweights)
            {
                NewLobbyControl.instance.flyweights.Release(go);
            }
        }
    }

    public override LobbyData MakeNewData()
    {
        return new GateData();
    }

    public override LobbyData GetData()
    {
        return (GateData)base.GetData();
    }

    public void OnButtonClickedGate()
    {
        // Setting blockInput before the coroutine starts stops a second click from opening the
        // chapter twice.
        if (NewStageLevelTool.instance == null && !NewLobbyControl.instance.blockInput)
        {
            NewLobbyControl.instance.blockInput = true;
            StartCoroutine(OnOpenChapter());
        }
    }

    IEnumerator OnOpenChapter()
    {
        Speaker.instance.Play(SoundTags.IG_FX_LEVEL_CLICK);

        Animation ani = GetComponent<Animation>();
        if (ani)
        {
            ani.Play();
            // The popup opens only after the "button_press" clip has finished. Its callback is
            // what clears blockInput again.
            yield return new WaitForSeconds(ani["button_press"].length);
        }

        _stage.ShowChapterPopup(()=>NewLobbyControl.instance.blockInput = false);
    }

    /// <summary>
    /// Gates ignore drag and delete, so these overrides do nothing on purpose.
    /// </summary>
    public override void OnMouseMove()
    {
        return;
    }

    public override void OnButtonDelete()
    {
        return;
    }
}
