/*
 * A sprite-based decoration built on HorizontalObject. Init applies the sprite name, depth and
 * flip from DecoData, sizes the sprite to its pixel dimensions, and, in the level tool, adds or
 * resizes a BoxCollider and disables drag scrolling so the object can be clicked and edited.
 * GetData adds the same sprite fields to the base data, so saving and loading are symmetrical. The
 * editor keys change depth within MIN_LAYER..MAX_LAYER and report it through
 * NewStageLevelTool.instance.history, rotate in 15-degree steps, scale in 0.1 steps between 0.1
 * and 5, cycle the flip with C, and reset scale and rotation with Backspace.
 */
using UnityEngine;

public class HorizontalDeco : HorizontalObject
{
        [SerializeField]
        private UISprite _sprite;

        /// <summary>
        /// Subclasses reach the private serialized sprite only through this property.
        /// </summary>
        public UISprite sprite { get { return _sprite; } }
        public string spriteName
        {
                get { return _sprite.spriteName; }
                set { _sprite.spriteName = value; }
        }

        public override void Init(LobbyData data, UnityEngine.Transform anchor, HorizontalStage control = null)
        {
                // The base is called with null rather than the control argument, as the subclasses
                // also do.
                base.Init(data, anchor, null);

                DecoData j = (DecoData)data;

                this.spriteName = j.spriteName;
                _sprite.depth = j.depth;
                _sprite.flip = j.flip;
                // Runs after the sprite name is set, so the size matches the newly assigned
                // sprite.
                _sprite.MakePixelPerfect();
                _sprite.ParentHasChanged();

                // Collider and drag changes are made only while the level tool exists; otherwise
                // the object keeps its prefab setup.
                if (null != NewStageLevelTool.instance)
                {
                        BoxCollider bc = gameObject.GetComponent<BoxCollider>();
                        if (null == bc)
                        {
                                // NGUITools adds a collider sized to the widget when the object
                                // has none.
                                NGUITools.AddWidgetCollider(gameObject);
                        }
                        else
                        {
                                // An existing collider is resized to the sprite's current size, so
                                // clicks land anywhere on the image.
                                bc.size = _sprite.localSize;
                        }

                        // Turned off so the click-and-drag used for editing does not also drag the
                        // scroll view.
                        UIDragScrollView dsrc = this.GetComponent<UIDragScrollView>();
                        if (null != dsrc)
                                dsrc.enabled = false;
                }
        }

        public override LobbyData MakeNewData()
        {
                return new DecoData();
        }

        public override LobbyData GetData()
        {
                DecoData j = (DecoData)base.GetData();
                j.spriteName = sprite.spriteName;
                j.depth = sprite.depth;
                j.flip = this._sprite.flip;
                return j;
        }

        public override void OnDestroy()
        {
                base.OnDestroy();
                _sprite = null;
        }

        public override void OnButtonUpArrow()
        {
                // Increments first, then clamps and reports; depth 19 becomes 20, is set back to
                // MAX_LAYER and the "maximum" message is shown. The history writes need
                // NewStageLevelTool.instance.
                this._sprite.depth++;
                if (this._sprite.depth > MAX_LAYER)
                {
                        _sprite.depth = MAX_LAYER;
                        NewStageLevelTool.instance.history = "Depth has already reached the maximum value.";
                        Logger.LogError("Sprite Layer = " + _sprite.depth + " Max Value!!!");
                }
                else
                {
                        NewStageLevelTool.instance.history = "Depth is increased to " + _sprite.depth.ToString();
                        Logger.Log("Sprite Layer = " + _sprite.depth);
                }
        }

        public override void OnButtonDownArrow()
        {
                // Same pattern with a floor of MIN_LAYER; depth 4 becomes 3 and is set back to 4.
                _sprite.depth--;
                if (_sprite.depth < MIN_LAYER)
                {
                        _sprite.depth = MIN_LAYER;
                        NewStageLevelTool.instance.history = "Depth has already reached the minimum value.";
                        Logger.LogError("Sprite Layer = " + _sprite.depth + " Min Value!!!");
                }
                else
                {
                        NewStageLevelTool.instance.history = "Depth is decreased to " + _sprite.depth.ToString();
                        Logger.Log("Sprite Layer = " + _sprite.depth);
                }
        }

        public override void OnButtonLeftArrow()
        {
                float angle = rotate.z;
                // Fifteen-degree steps, 24 presses per full turn, kept in [0, 360); for example
                // 350 + 15 = 365 wraps to 5.
                angle += 15.0f;
                if (angle >= 360.0f)
                        angle -= 360.0f;
                rotate = new Vector3(0.0f, 0.0f, angle);
        }

        public override void OnButtonRightArrow()
        {
                float angle = rotate.z;
                // For example 0 - 15 = -15 wraps to 345.
                angle -= 15.0f;
                if (angle < 0.0f)
                        angle += 360.0f;
                rotate = new Vector3(0.0f, 0.0f, angle);
        }

        public override void OnButtonComma()
        {
                // Only x is checked, and the clamp sets all three axes to 0.1, so a non-uniform
                // scale becomes uniform at the limit.
                Vector3 sc = scale - Vector3.one * 0.1f;
                if (sc.x < 0.1)
                        sc = Vector3.one * 0.1f;
                scale = sc;
        }

        public override void OnButtonPerid()
        {
                // Same check against an upper limit of 5 on x.
                Vector3 sc = scale + Vector3.one * 0.1f;
                if (sc.x > 5.0f)
                        sc = Vector3.one * 5.0f;
                scale = sc;
        }

        public override void OnButtonBackSpace()
        {
                // Only the scale and rotation children go back to identity; depth, flip and sprite
                // name are kept.
                scale = Vector3.one;
                rotate = Vector3.zero;
        }

        public override void OnButtonC()
        {
                // Sprite의 Flip 상태를 순환하며 변경한다.
                switch (sprite.flip)
                {
                        // The cycle order is Nothing, Horizontally, Vertically, Both and back to
                        // Nothing.
                        case UISprite.Flip.Nothing:
                                sprite.flip = UISprite.Flip.Horizontally;
                                break;

                        case UISprite.Flip.Horizontally:
                                sprite.flip = UISprite.Flip.Vertically;
                                break;

                        case UISprite.Flip.Vertically:
                                sprite.flip = UISprite.Flip.Both;
                                break;

                        case UISprite.Flip.Both:
                                sprite.flip = UISprite.Flip.Nothing;
                                break;

                        default:
                                break;
                }
                Logger.Log("sprite.flip = " + sprite.flip);
        }
}
