/*
 * Styles one league entry in a horizontal list by comparing the player's last level with the
 * entry's level band. The entry takes one of three looks: passed, not yet reached (text dimmed to
 * half alpha), or current (glow on). It then writes the league number and the band label. The
 * arrows on each side are hidden at the ends of the list.
 */
using UnityEngine;

/// <summary>
/// Holds a level band and its league number. The label shows the band as "LV.min~max".
/// </summary>
public class LeagueInfo
{
    public int _minLevel;
    public int _maxLevel;
    public uint _league;
}

public class HorizontalLeagueListItem : LPUIListItem
{
    public UISprite _spriteBG;
    public UISprite _spriteStar;
    public UISprite _spriteRibbon;
    public UISprite _spriteText;
    public UILabel _labelRanking;
    public UILabel _labelBand;

    public GameObject _light;
    public GameObject _left;
    public GameObject _right;

    void OnDestroy()
    {
        _spriteBG = null;
        _spriteStar = null;
        _spriteRibbon = null;
        _labelRanking = null;
        _spriteText = null;
        _labelBand = null;
        _light = null;

        _left = null;
        _right = null;
    }

	public void SetLeagueInfo(LeagueInfo info, bool isFirst, bool isLast)
    {
        // Example with a band of 10–19: a last level of 25 gives the passed look, 5 gives the
        // not-reached look, and 15 gives the current look. The last entry never takes the passed
        // look, so a level past its max falls through to the current look.
        if(LPCommon.instance.lastLevel > info._maxLevel && !isLast)
        {
            _light.SetActive(false);
            _spriteBG.spriteName = "img_rangkingboard_active";
            _spriteStar.spriteName = "img_LVrangking_numbg01";
            _spriteRibbon.spriteName = "img_LVrangking_ribbon01";
            _labelRanking.color = new Color(0.48f, 0.21f, 0f);
            _labelRanking.effectColor = new Color(0.90f, 0.62f, 0.26f);
            _labelBand.color = new Color(0.38f, 0.12f, 0.31f);

            _spriteText.alpha = 1.0f;
        }
        else if(LPCommon.instance.lastLevel < info._minLevel)
        {
            _light.SetActive(false);
            _spriteBG.spriteName = "img_rangkingboard_inactive";
            _spriteStar.spriteName = "img_LVrangking_numbg03";
            _spriteRibbon.spriteName = "img_LVrangking_ribbon03";
            _labelRanking.color = new Color(0.27f, 0.27f, 0.27f);
            _labelRanking.effectColor = new Color(0.86f, 0.86f, 0.86f);
            _labelBand.color = new Color(0.17f, 0.17f, 0.17f);

            _spriteText.alpha = 0.5f;
        }
        else
        {
            _light.SetActive(true);
            _spriteBG.spriteName = "img_rangkingboard_active";
            _spriteStar.spriteName = "img_LVrangking_numbg02";
            _spriteRibbon.spriteName = "img_LVrangking_ribbon02";
            _labelRanking.color = new Color(0.83f, 0.47f, 0f);
            _labelRanking.effectColor = new Color(1f, 0.90f, 0.70f);
            _labelBand.color = new Color(0.38f, 0.12f, 0.31f);

            _spriteText.alpha = 1.0f;
        }

        _labelRanking.text = info._league.ToString();
        // The band text is rebuilt on every call, so a reused list item never shows a stale range.
        _labelBand.text = string.Format("LV.{0}~{1}", info._minLevel, info._maxLevel);

        // isFirst is checked first, so an entry that is both first and last shows only the right
        // arrow.
        if (isFirst)
        {
            _left.SetActive(false);
            _right.SetActive(true);
        }
        else if (isLast)
        {
            _left.SetActive(true);
            _right.SetActive(false);
        }
        else
        {
            _left.SetActive(true);
            _right.SetActive(true);
        }
    }
}
