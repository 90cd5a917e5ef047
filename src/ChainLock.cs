/*
 * Chain joint that holds a counter and an optional block colour. The counter drops only for hits
 * of that block category.
 */
using UnityEngine;

/// <summary>
/// 큰 사슬문.
/// 연결된 블록을 부수면 줄어든다.
/// </summary>
public class ChainLock : BigChain
{
    [SerializeField]
    private SpriteText _durability;

    public int durability
    {
        get
        {
            // The counter lives only in the label text, so that text must always parse as an
            // integer.
            return System.Convert.ToInt32(_durability.Text);
        }
        set
        {
            _durability.Text = value.ToString();
        }
    }

    [SerializeField]
    private PackedSprite _block;
    [SerializeField]
    private Category _category = Category.Random;

    public Category category
    {
        get
        {
            return _category;
        }
        set
        {
            _category = value;
            // Random hides the block icon. Any other category shows the icon, using the frame
            // numbered by that category.
            if (_category == Category.Random)
            {
                if (_block.gameObject.activeSelf)
                {
                    _block.gameObject.SetActive(false);
                }
            }
            else
            {
                if (!_block.gameObject.activeSelf)
                {
                    _block.gameObject.SetActive(true);
                }
                _block.SetFrame((int)FrameIndex.Init, (int)_category);
            }
        }
    }

    public void TakeDamage(Category c)
    {
        // A matching hit lowers the counter by one and stops at zero.
        if (category == c)
        {
            if (durability > 0)
                durability--;
            else
                durability = 0;
        }
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        _durability = null;
        _block = null;
    }
}
