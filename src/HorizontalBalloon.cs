/*
 * A speech-balloon decoration made of a resizable background sprite and a UILabel whose text comes
 * from a localization key. Init reads width, height, key and font size from BalloonData on top of
 * the base decoration setup, and GetData writes the same fields back. A/D and S/W shrink or grow
 * width and height in fixed steps between minimum and maximum bounds. After the base depth
 * handlers change the sprite depth, the label is pinned to a fixed depth of 500 again.
 */
using UnityEngine;

public class HorizontalBalloon : HorizontalDeco
{
        [SerializeField]
        private UILabel _contents;

        /// <summary>
        /// Setting the key also refreshes the label; when the level tool is present the raw key is
        /// appended in red using NGUI color markup, so editors can see which key is shown.
        /// </summary>
        public string key
        {
                get { return _key; }
                set
                {
                        _key = value;

                        if (null == NewStageLevelTool.instance)
                                _contents.text = Localization.Get(_key);
                        else
                                _contents.text = Localization.Get(_key) + " : [FF0000]" + _key;
                }
        }
        private string _key;

        /// <summary>
        /// Forwards to the label's font size; no separate value is stored.
        /// </summary>
        public int size
        {
                get { return _contents.fontSize; }
                set { _contents.fontSize = value; }
        }

        /// <summary>
        /// Shows or hides the background sprite by toggling its GameObject's active state.
        /// </summary>
        public bool isSpriteShown
        {
                get { return sprite.gameObject.activeSelf; }
                set { sprite.gameObject.SetActive(value); }
        }

        /// <summary>
        /// Width step and bounds; from MIN_WIDTH, 20 presses of D reach exactly MAX_WIDTH (125 + 20
        /// × 23 = 585).
        /// </summary>
        private int WIDTH_UNIT = 23;
        private int MIN_WIDTH = 125;
        private int MAX_WIDTH = 585;

        /// <summary>
        /// Height step and bounds; from MIN_HEIGHT, 20 presses of W reach exactly MAX_HEIGHT (98 +
        /// 20 × 17 = 438).
        /// </summary>
        private int HEIGHT_UNIT = 17;
        private int MIN_HEIGHT = 98;
        private int MAX_HEIGHT = 438;

        public override void OnDestroy()
        {
                base.OnDestroy();

                _contents = null;
        }

        public override void Init(LobbyData data, UnityEngine.Transform anchor, HorizontalStage control = null)
        {
                base.Init(data, anchor, null);

                BalloonData j = (BalloonData)data;

                // Width and height are taken from the data as they are; the min/max bounds apply
                // only to key presses.
                sprite.width = j.width;
                sprite.height = j.height;

                key = j.text;
                size = j.size;
                // Pins the label well above the 4..19 range that the depth keys keep the sprite
                // in, so the text draws over its background.
                _contents.depth = 500;
                // Lets NGUI re-evaluate the label's parent after the base Init moved the object
                // under the anchor.
                _contents.ParentHasChanged();
        }

        public override LobbyData MakeNewData()
        {
                return new BalloonData();
        }

        public override LobbyData GetData()
        {
                BalloonData j = (BalloonData)base.GetData();
                j.width = sprite.width;
                j.height = sprite.height;
                // The key is saved rather than the localized text, so the text is looked up again
                // on load.
                j.text = key;
                j.size = size;
                return j;
        }

        public override void OnButtonD()
        {
                int width = sprite.width;
                // For example 575 + 23 = 598 is clamped to 585.
                width += WIDTH_UNIT;
                if (width > MAX_WIDTH)
                        width = MAX_WIDTH;

                sprite.width = width;
        }

        public override void OnButtonA()
        {
                int width = sprite.width;
                width -= WIDTH_UNIT;
                if (width < MIN_WIDTH)
                        width = MIN_WIDTH;

                sprite.width = width;
        }

        public override void OnButtonS()
        {
                // For example 110 - 17 = 93 is raised to 98.
                int height = sprite.height;
                height -= HEIGHT_UNIT;
                if (height < MIN_HEIGHT)
                        height = MIN_HEIGHT;

                sprite.height = height;
        }

        public override void OnButtonW()
        {
                int height = sprite.height;
                height += HEIGHT_UNIT;
                if (height > MAX_HEIGHT)
                        height = MAX_HEIGHT;

                sprite.height = height;
        }

        public override void OnButtonUpArrow()
        {
                base.OnButtonUpArrow();
                // The base only changes the sprite's depth; the label is pinned back to 500
                // afterwards.
                _contents.depth = 500;
        }

        public override void OnButtonDownArrow()
        {
                base.OnButtonDownArrow();
                _contents.depth = 500;
        }

        public override void OnButtonBackSpace()
        {
                base.OnButtonBackSpace();
                // After the base resets scale and rotation, the balloon also returns to its
                // minimum size.
                sprite.width = MIN_WIDTH;
                sprite.height = MIN_HEIGHT;
        }
}
