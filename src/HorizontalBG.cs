/*
 * A background variant of the sprite decoration that overrides the editor key handlers with its
 * own limits. Depth is kept within 1..3 instead of the base layer range, and rotation moves in
 * 90-degree steps instead of 15. Each depth change writes a status line to
 * NewStageLevelTool.instance.history, so those two handlers need the tool instance to exist. Scale
 * steps by 0.1 within 0.1..5, and C cycles the sprite's flip state.
 */
using UnityEngine;

public class HorizontalBG : HorizontalDeco
{
        public override void OnButtonUpArrow()
        {
                // Increments first, then clamps and reports; depth 3 becomes 4, is set back to 3
                // and the "maximum" message is shown.
                sprite.depth++;
                if (sprite.depth > 3)
                {
                        sprite.depth = 3;
                        NewStageLevelTool.instance.history = "Depth has already reached the maximum value.";
                        Logger.LogError("Sprite Layer = " + sprite.depth + " Max Value!!!");
                }
                else
                {
                        NewStageLevelTool.instance.history = "Depth is increased to " + sprite.depth.ToString();
                        Logger.Log("Sprite Layer = " + sprite.depth);
                }
        }

        public override void OnButtonDownArrow()
        {
                // Same pattern with a floor of 1; depth 1 becomes 0, is set back to 1 and the
                // "minimum" message is shown.
                sprite.depth--;
                if (sprite.depth < 1)
                {
                        sprite.depth = 1;
                        NewStageLevelTool.instance.history = "Depth has already reached the minimum value.";
                        Logger.LogError("Sprite Layer = " + sprite.depth + " Min Value!!!");
                }
                else
                {
                        NewStageLevelTool.instance.history = "Depth is decreased to " + sprite.depth.ToString();
                        Logger.Log("Sprite Layer = " + sprite.depth);
                }
        }

        public override void OnButtonLeftArrow()
        {
                // Rotation is kept as a z-only angle in [0, 360); for example 270 + 90 = 360 wraps
                // to 0.
                float angle = rotate.z;
                angle += 90.0f;
                if (angle >= 360.0f)
                        angle -= 360.0f;
                rotate = new Vector3(0.0f, 0.0f, angle);
        }

        public override void OnButtonRightArrow()
        {
                float angle = rotate.z;
                // For example 0 - 90 = -90 wraps to 270.
                angle -= 90.0f;
                if (angle < 0.0f)
                        angle += 360.0f;
                rotate = new Vector3(0.0f, 0.0f, angle);
        }

        public override void OnButtonComma()
        {
                // Only x is checked, and the clamp sets all three axes alike; an x of 0.15 becomes
                // 0.05 and the scale turns into (0.1, 0.1, 0.1).
                Vector3 sc = scale - Vector3.one * 0.1f;
                if (sc.x < 0.1)
                        sc = Vector3.one * 0.1f;
                scale = sc;
        }

        public override void OnButtonPerid()
        {
                // Same check against an upper limit of 5 on x; past it every axis becomes 5.
                Vector3 sc = scale + Vector3.one * 0.1f;
                if (sc.x > 5.0f)
                        sc = Vector3.one * 5.0f;
                scale = sc;
        }

        public override void OnButtonC()
        {
                // Sprite의 Flip 상태를 순환하며 변경한다.
                switch (sprite.flip)
                {
                        // The cycle order is Nothing, Horizontally, Vertically, Both and back to
                        // Nothing, so four presses return to the starting state.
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

                        // Flip values not listed here are left unchanged.
                        default:
                                break;
                }
                Logger.Log("sprite.flip = " + sprite.flip);                
        }
}
