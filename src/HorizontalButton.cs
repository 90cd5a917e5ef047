/*
 * Draws one lobby button on a road path. The single sprite name is copied into every UIButton
 * state, and the depth and road position value are kept and moved in and out of ButtonData by Init
 * and GetData. OnButtonA and OnButtonD nudge the value by 0.002 inside 0 to 0.99 and move the
 * transform to the stage road's position, so _stage must be set through Init first. ActivateButton
 * shows or hides the button object and restarts its animation, and does nothing while the level
 * tool instance exists. SetPhoto and RemoveAll pass through to an optional photo box.
 */
using UnityEngine;

public class HorizontalButton : HorizontalObject {
    // Const Values.
    private const float MIN_VALUE = 0f;
    /// <summary>
    /// Highest value OnButtonD allows, so the nudge never reaches the road's end value of 1.
    /// </summary>
    private const float MAX_VALUE = 0.99f;

    // Serialize Fields.
    [SerializeField]
    private Animation _anim;
    [HideInInspector]
    public HorizontalStage _stage;
    [SerializeField]
    private UISprite _sprite;
    [SerializeField]
    private UIButton _btn;
    public BoxCollider _colliderButton;
    public HorizontalPhotoBox _photoBox;

    // Cached Values.
    private string _spriteName;
    /// <summary>
    /// Position along the road, passed to roadControl.GetPosition to place the button.
    /// </summary>
    private float _value;

    // Properties.
    public UISprite sprite { get { return _sprite; } }
    public UIButton btn { get { return _btn; } }

    public string spriteName { 
        get { return _spriteName; } 
        // Assigning a name reapplies it at once to the sprite and all button states.
        set { _spriteName = value; UpdateSpriteTexture(); } 
    }

    /// <summary>
    /// Reads and writes the sprite's own depth with no cached copy, so GetData saves the live
    /// value.
    /// </summary>
    public virtual int depth {
        get { return _sprite.depth; }
        set { _sprite.depth = value; }
    }

    public virtual Vector3 GetLocalButtonPosition() {
        return transform.localPosition;
    }

    public virtual Vector3 GetGlobalButtonPosition() {
        return transform.position;
    }

    public virtual void ShowButton() {
        // Checking activeSelf first avoids calling SetActive with the state the object already
        // has.
        if (!btn.gameObject.activeSelf) {
            btn.gameObject.SetActive(true);
        }
    }

    public virtual void HideButton() {
        if (btn.gameObject.activeSelf) {
            btn.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// While the level tool instance exists, the call returns before any show, hide or animation.
    /// </summary>
    public void ActivateButton(bool active) {
        if (NewStageLevelTool.instance) {
            return;
        }

        if (active) {
            ShowButton();

            // Stop before Play makes the clip start over even when it is already playing.
            if (_anim != null) {
                _anim.Stop();
            }
            if (_anim != null) {
                _anim.Play();
            }
        } else {
            HideButton();
        }
    }

    public virtual void InitButtonAnim() {
        if (_anim != null) {
            _anim.Stop();
        }
        // The scale is reset after stopping so the button is not left at the scale the stopped
        // clip had reached.
        btn.transform.localScale = Vector3.one;
    }

    public virtual void UpdateSpriteTexture() {
        SetSpriteTexture(_spriteName);
    }

    /// <summary>
    /// The same name goes to all four states, so pressed, hover and disabled look like normal;
    /// MakePixelPerfect then resizes the sprite to the new image.
    /// </summary>
    public void SetSpriteTexture(string name) {
        _sprite.spriteName = name;
        _btn.normalSprite = name;
        _btn.pressedSprite = name;
        _btn.hoverSprite = name;
        _btn.disabledSprite = name;

        _sprite.MakePixelPerfect();
    }

    public bool IsEnabled {
        get {
            return _btn.isEnabled;
        }
    }

    /// <summary>
    /// The UIButton and the collider are switched together; IsEnabled reads only the UIButton.
    /// </summary>
    public virtual void SetEnable(bool enable) {
        _btn.isEnabled = enable;
        _colliderButton.enabled = enable;
    }


    public float value {
        get {
            return _value;
        } 
        set {
            _value = value;
        }
    }



    /// <summary>
    /// RemoveAll runs before _photoBox is cleared because it uses the photo box.
    /// </summary>
    public override void OnDestroy() {
        base.OnDestroy();

        RemoveAll();
        _stage = null;
        _sprite = null;
        _btn = null;
        _anim = null;
        _photoBox = null;
        _colliderButton = null;
    }

    public virtual void Start() {
        base.Start();

        // With the level tool present, drag forwarding to the scroll view is turned off on the
        // child.
        if (NewStageLevelTool.instance != null) {
            UIDragScrollView scroll = GetComponentInChildren<UIDragScrollView>();

            if (scroll != null) {
                scroll.enabled = false;
            }
        }
    }

    public override void Init(LobbyData data, Transform anchor, HorizontalStage stage = null) {
        // The base gets no stage; this class keeps the stage itself, and only when data is given.
        base.Init (data, anchor, null);

        RemoveAll();

        if (data != null) {
            _stage = stage;
            // The cast requires data to be a ButtonData, or it throws.
            ButtonData buttonData = (ButtonData)data;

            spriteName = buttonData.spriteName;
            depth = buttonData.depth;
            value = buttonData.value;
            // Runs after sprite, depth and value are set so child widgets refresh with the final
            // values.
            ParentHasChanged();
        }
    }

    public void ParentHasChanged() {
        UIWidget[] widgets = GetComponentsInChildren<UIWidget>();
        foreach (UIWidget widget in widgets) {
            widget.ParentHasChanged();
        }
    }

    public override LobbyData MakeNewData() {
        return new ButtonData();
    }

    public override LobbyData GetData() {
        // The cast expects base.GetData to return a ButtonData, which MakeNewData supplies here.
        ButtonData data = (ButtonData)base.GetData();
        data.spriteName = spriteName;
        data.depth = depth;
        data.value = value;
        return data;
    }

    public virtual void ShowOpenEffect() {
    }

    /// <summary>
    /// Example: a value of 0.989 becomes 0.991, which is over 0.99, so it is clamped to 0.99 before
    /// the transform moves.
    /// </summary>
    public override void OnButtonD() {
        float tmpValue = value;
        tmpValue += 0.002f;
        if (tmpValue > MAX_VALUE) {
            tmpValue = MAX_VALUE;
        }
        value = tmpValue;

        transform.localPosition = _stage.roadControl.GetPosition(value);
    }

    /// <summary>
    /// Example: a value of 0.001 becomes -0.001, which is below 0, so it is clamped to 0.
    /// </summary>
    public override void OnButtonA() {
        float tmpValue = value;
        tmpValue -= 0.002f;
        if (tmpValue < MIN_VALUE) {
            tmpValue = MIN_VALUE;
        }
        value = tmpValue;

        transform.localPosition = _stage.roadControl.GetPosition(value);
    }

    public virtual void RemoveAll() {
        if (_photoBox != null) {
            _photoBox.RemoveAll();
        }
    }
    public virtual void SetPhoto(int level, bool isMyPos = false) {
        Logger.Log.Invoke("SetPhoto level : " + level + ", isMyPos = " + isMyPos);

        if (_photoBox == null) {
            Logger.Log.Invoke("Photo Box is null : " + GetType());
            return;
        }

        // A local x above 130 makes the photo box use its left-side layout.
        bool isLeftSide = transform.localPosition.x > 130;

        _photoBox.SetPhoto(level, isMyPos, isLeftSide);
    }

    public virtual void Update() {
    }

}
