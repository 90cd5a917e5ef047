/*
 * Displays a wing sprite with a "+N" move count and fades both through alpha. It also plays an
 * escape clip and reports its length so the caller can time what follows.
 */
using UnityEngine;

public class Wing : MonoBehaviour
{
    [SerializeField]
    PackedSprite _sprite;
    public PackedSprite sprite { get { return _sprite; } }
    [SerializeField]
    Animation _anim;
    [SerializeField]
    SpriteText _moveCount;

    float _alpha = 0;
    public float alpha { 
        get{ return _alpha;}
        set{ 
            _alpha = value;
            _sprite.color.a = _alpha;
            _moveCount.color.a = _alpha;
        }
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }


    void OnDestroy()
    {
        _sprite = null;
        _anim = null;
        _moveCount = null;
    }

    public void SetCount(int count)
    {
        // Color.white also resets the text alpha to 1.
        _moveCount.Color = Color.white;
        _moveCount.text = "+" + count.ToString();
        _moveCount.UpdateMesh();
    }

    public float AnimWing()
    {
        if (_anim == null)
            return 0;

        _anim.Stop();
        _anim.Play("EggEscape");

        return _anim["EggEscape"].length;
    }

    public void LateUpdate()
    {
        // Pushes the color field back through the Color property each frame, so alpha written
        // straight to the field takes effect.
        _moveCount.Color = _moveCount.color;
    }
}
