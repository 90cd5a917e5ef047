using UnityEngine;

/// <summary>
/// 갑옷 클래스
/// </summary>
public class Armor : MainBody
{
    /// <summary>
    /// Number of armors that have run Init and are not yet destroyed. isActivated makes each
    /// instance count once, however often Init runs.
    /// </summary>
    public static int armorCount = 0;
    private bool isActivated;
    [SerializeField]
    private SpriteText _textDurability;

    // Armor 내구도
    public override int durability
    {
        get
        {
            return base.durability;
        }
        set
        {
            // Setting the same value does nothing, so the broken-image timer is not started twice
            // for a repeated 0.
            if (durability == value)
            {
                return;
            }

            base.durability = value;
            if (_textDurability != null)
            {
                _textDurability.Text = durability.ToString();
            }

            if (value > 0)
            {
                if (!_anchor.gameObject.activeSelf)
                    _anchor.gameObject.SetActive(true);

                image.SetFrame(0, 0);
            }
            else
            {
                if (_anchor.gameObject.activeSelf)
                    _anchor.gameObject.SetActive(false);

                // The broken frame appears 0.1 seconds later. Invoke looks the method up by name,
                // so this string must match ShowBrokenImage.
                Invoke("ShowBrokenImage", 0.1f);
            }
        }
    }

    private void ShowBrokenImage()
    {
        image.SetFrame(0, 1);
    }

    // EN : When this instance is destroyed, check that all variables is initialized then it's set to null.
    // KR : Armor를 파괴할 때 모든 변수가 초기화 되었는지 check 후 null로 설정해준다.
    public override void OnDestroy()
    {
        _textDurability = null;
        _anchor = null;

        // Decrement only if Init counted this instance, so armorCount never drops for an armor
        // that was never counted.
        if (isActivated)
        {
            isActivated = false;
            armorCount--;
        }

        base.OnDestroy();
    }

    // EN : Initialize BaseObject, then set durabilty to 1.
    // KR : BaseObject 초기화, durablity 값 1로 설정.
    public override void Init(Stage s, BaseHold b, bool isBisym = false)
    {
        base.Init(s, b, isBisym);
        durability = 1;

        if (!isActivated)
        {
            isActivated = true;
            armorCount++;
        }
    }

    public override void SetExposedEffectAlpha(float a, float radian, bool isRising)
    {
        base.SetExposedEffectAlpha(a, radian, isRising);
    }

    /// <summary>
    /// While durability is above 0, a hit only lowers it. The base hit runs only once durability is
    /// already 0. For example, with durability 1 the first hit breaks the armor and the second
    /// reaches base.
    /// </summary>
    public override void SingleBang()
    {
        if (durability > 0)
        {
            durability--;
            return;
        }

        base.SingleBang();
    }

    public override void MultiBang()
    {
        if (durability > 0)
        {
            durability--;
            return;
        }

        base.MultiBang();
    }
}
