/*
 * Shows a coin sprite with a settable alpha and plays its escape animation.
 */
using UnityEngine;

public class Coin : MonoBehaviour
{
    [SerializeField]
    private PackedSprite _sprite;
    [SerializeField]
    private Animation _anim;

    private float _alpha;

    public PackedSprite sprite
    {
        get { return _sprite; }
    }

    public float alpha
    {
        get
        {
            return _alpha;
        }
        set
        {
            _alpha = value;
            _sprite.color.a = alpha;
        }
    }

    void Start()
    {
    }

    void Update()
    {
    }

    void OnDestroy()
    {
        _sprite = null;
        _anim = null;
    }

    /// <summary>
    /// Restarts EggEscape from the beginning and returns its length to wait on, or 0 without an
    /// Animation.
    /// </summary>
    public float AnimCoin()
    {
        if (_anim == null)
        {
            return 0f;
        }

        _anim.Stop();
        _anim.Play("EggEscape");

        return _anim["EggEscape"].length;
    }
}
