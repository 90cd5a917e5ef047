/*
 * Draws a chain joint whose look comes from a direction bit mask. Each of six edge pieces is shown
 * when its bit is set, and the centre chain sprite gets a frame and rotation picked from the exact
 * combination of bits.
 */
using UnityEngine;

/// <summary>
/// 격리된 3X3 안쪽으로의 진입 통로를 나타내는 객체
/// </summary>
public class BigChain : MonoBehaviour
{
    [SerializeField]
    private GameObject _top;
    [SerializeField]
    private GameObject _bottom;
    [SerializeField]
    private GameObject _leftTop;
    [SerializeField]
    private GameObject _rightTop;
    [SerializeField]
    private GameObject _leftBottom;
    [SerializeField]
    private GameObject _rightBottom;
    [SerializeField]
    private PackedSprite _chain;

    /// <summary>
    /// Bit mask built from Direction values. The setter below reads single bits and also matches
    /// whole sums of bits.
    /// </summary>
    private int _direction;

    public int direction
    {
        get { return _direction; }
        set
        {
            _direction = value;
            if (_chain != null)
            {
                // The switch matches the whole mask, not single bits. Up, Down or both give frame
                // 0 unrotated, and the listed diagonal singles and pairs give frame 0 turned 90
                // degrees about z. Anything else, including an empty mask, LeftUp with LeftDown,
                // or Up mixed with a diagonal, gives frame 1 unrotated.
                switch (_direction)
                {
                    case (int)Direction.Up:
                    case (int)Direction.Down:
                    case (int)Direction.Up + (int)Direction.Down:
                        {
                            _chain.SetFrame((int)FrameIndex.Init, 0);
                            _chain.transform.localEulerAngles = Vector3.zero;
                        }
                        break;
                    case (int)Direction.LeftUp:
                    case (int)Direction.RightUp:
                    case (int)Direction.LeftUp + (int)Direction.RightUp:
                    case (int)Direction.LeftDown:
                    case (int)Direction.RightUp + (int)Direction.LeftDown:
                    case (int)Direction.RightDown:
                    case (int)Direction.LeftUp + (int)Direction.RightDown:
                    case (int)Direction.LeftDown + (int)Direction.RightDown:
                        {
                            _chain.SetFrame((int)FrameIndex.Init, 0);
                            _chain.transform.localEulerAngles = new Vector3(0f, 0f, 90f);
                        }
                        break;
                    default:
                        {
                            _chain.SetFrame((int)FrameIndex.Init, 1);
                            _chain.transform.localEulerAngles = Vector3.zero;
                        }
                        break;
                }
            }
            // Edge pieces are toggled per bit even when no chain sprite is assigned.
            _top.SetActive((_direction & (int)Direction.Up) != 0);
            _bottom.SetActive((_direction & (int)Direction.Down) != 0);
            _leftTop.SetActive((_direction & (int)Direction.LeftUp) != 0);
            _rightTop.SetActive((_direction & (int)Direction.RightUp) != 0);
            _leftBottom.SetActive((_direction & (int)Direction.LeftDown) != 0);
            _rightBottom.SetActive((_direction & (int)Direction.RightDown) != 0);
        }
    }

    /// <summary>
    /// Virtual so subclasses can add their own cleanup. This one only drops references.
    /// </summary>
    public virtual void OnDestroy()
    {
        _top = null;
        _bottom = null;
        _leftTop = null;
        _rightTop = null;
        _leftBottom = null;
        _rightBottom = null;
        _chain = null;
    }
}
