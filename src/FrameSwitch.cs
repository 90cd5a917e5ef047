/*
 * Drives every listed sprite to the same frame of state 0, clamping the requested key to the
 * smallest frame count Awake found across all their states.
 */
using UnityEngine;

public class FrameSwitch : MonoBehaviour
{
    [SerializeField]
    PackedSprite[] _images;

    int _key = 0;
    public int key
    {
        get { return _key; }
        set
        {
            // Relies on Awake having set _min; e.g. frame counts 4 and 6 give _min 4, so key 7
            // becomes 3.
            _key = Mathf.Clamp(value, 0, (_min - 1));
            foreach (PackedSprite img in _images)
            {
                img.SetFrame(0, _key);
            }
        }
    }

    int _min = 0;
    void Awake()
    {
        if (_images == null || _images.Length == 0)
            return;

        foreach (PackedSprite img in _images)
        {
            foreach (TextureAnim tx in img.States)
            {
                if(_min <= 0)
                {
                    _min = tx.frameGUIDs.Length;
                }
                else
                {
                    _min = Mathf.Min(_min, tx.frameGUIDs.Length); 
                }
            }
        }
    }

    public void OnDestroy()
    {
        _images = null;
    }
}
