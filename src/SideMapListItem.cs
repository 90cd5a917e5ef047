/*
 * Fills one side-map chapter row with level markers from a shared pool, a progress bar, a medal
 * count, a chapter icon and a roulette badge. SetInfo clears previous contents through RemoveAll
 * and then rebuilds them, so a row can be reused for any chapter. The last chapter is shown as a
 * coming-soon row instead of levels. Clicking a row closes the side map and moves the stage view
 * to that chapter.
 */
using UnityEngine;
using System.Collections.Generic;

public class SideMapListItem : LPUIListItem {

    public UILabel _chapter;
    public UILabel _medalCount;
    public UISprite _chapterIcon;
    public GameObject _medalObj;
    public UISprite _load01;
    public GameObject _levelPointMark;
    public GameObject _comingSoonObj;
    GameObject _comingSoon;
    /// <summary>
    /// Height of the band the level markers are spread over.
    /// </summary>
    private const float CHAPTER_HEIGHT = 220f;
    public GameObject _roulette;
    int chapterIndex = 0;

    /// <summary>
    /// Icon sprite per chapter, indexed by chapterIndex; several chapters share a sprite.
    /// </summary>
    string[] chapterIconName = { 
        "deco_007", "deco_010", "chapterIMG_03", "deco_031", "deco_054", "deco_028", 
        "deco_033", "chapterIMG_08", "deco_032", "deco_034", "deco_101", "deco_102", 
        "deco_100", "chapterIMG_14", "chapterIMG_15", "chapterIMG_16", "deco_144", "chapterIMG_18", 
        "chapterIMG_19", "chapterIMG_20", "chapterIMG_21", "chapterIMG_22", "chapterIMG_23", "chapterIMG_24", 
        "chapterIMG_24", "chapterIMG_26", "chapterIMG_27", "chapterIMG_28", "chapterIMG_29", "chapterIMG_30", 
        "chapterIMG_31", "chapterIMG_32", "chapterIMG_33", "chapterIMG_34", "chapterIMG_35", "chapterIMG_35",
        "chapterIMG_35", "chapterIMG_35", "chapterIMG_39", "chapterIMG_32", "chapterIMG_33", "chapterIMG_42",
        "chapterIMG_43", "chapterIMG_44", "chapterIMG_45", "chapterIMG_46", "chapterIMG_47", "chapterIMG_48",
        "chapterIMG_49", "chapterIMG_50", "chapterIMG_51", "chapterIMG_52", "chapterIMG_53", "chapterIMG_54", 
        "chapterIMG_28", "chapterIMG_24", "chapterIMG_57", "chapterIMG_32", "chapterIMG_53"
    };

    List<SideMapLevelPoint> _lstLevelPoint = new List<SideMapLevelPoint>();

    public void OnDestroy() {
        _chapter = null;
        _medalCount = null;
        _load01 = null;
        _chapterIcon = null;
        _levelPointMark = null;
        _comingSoonObj = null;
        _comingSoon = null;
        _medalObj = null;
        _roulette = null;

        _lstLevelPoint.Clear();
    }

    /// <summary>
    /// Returns each marker to the flyweight pool rather than destroying it. If the pool is
    /// unavailable, the markers are only dropped from the list. The coming-soon instance is
    /// destroyed because SetInfo creates a new one each time.
    /// </summary>
    public void RemoveAll() {
        if (_comingSoon != null) {
            Destroy(_comingSoon);
            _comingSoon = null;
        }

        if ( NewLobbyControl.instance != null && NewLobbyControl.instance.flyweights != null ) {
            foreach ( SideMapLevelPoint point in _lstLevelPoint ) {
                if ( point != null ) NewLobbyControl.instance.flyweights.Release( point.gameObject );
            }
        }
        _lstLevelPoint.Clear();
    }

    /// <summary>
    /// If the controller or the stage data is null, the row is left empty after RemoveAll.
    /// </summary>
    public void SetInfo(int chapter) {
        RemoveAll();

        if (HorizontalStageController.instance == null) {
            Logger.LogWarning("HorizontalStageController is null.");
            return;
        }

        chapterIndex = chapter;
        HorizontalStageData data = HorizontalStageController.instance.GetStageData(chapterIndex);
        if ( data == null ) {
            Logger.LogWarning("StageData is null.");
            return;
        }

        // The last stage index is the coming-soon row: icon, medals and roulette are hidden, a
        // copy of the coming-soon prefab is added at a fixed offset, and the bar is empty.
        if ( chapterIndex == (HorizontalStageController.instance.GetStageCount() - 1) ) {
            _chapterIcon.gameObject.SetActive(false);
            _medalObj.SetActive(false);

            GameObject prefab = NGUITools.AddChild(gameObject, _comingSoonObj);
            prefab.name = "ComingSoon";
            prefab.transform.localPosition = new Vector3(-222f, -8f, 0f);
            _comingSoon = prefab;

            _load01.fillAmount = 0f;
            _chapter.text = (chapter + 1).ToString();
            _roulette.SetActive(false);
            return;
        }

        int medalCount = 0;
        int levelCount = 0;
        int actualLevel = data.GetLevelCount();
        // Markers share the 220-unit band evenly. For example, with 20 levels each step is 11, so
        // markers sit at y -107, -96, and so on up to 102.
        float heightPerPoint = CHAPTER_HEIGHT / (float)(data.GetLevelCount());
        // lastLevel capped at lastMapID, the same rule the side map controller uses for scrolling.
        int currentLevel = LPCommon.instance.lastLevel >= LPCommon.instance.stageInfo.lastMapID ? LPCommon.instance.stageInfo.lastMapID : LPCommon.instance.lastLevel;
        bool isExist = false;
        // Creates one pooled marker per level, and the marker at the current level gets the
        // player's own styling. The roulette badge shows if any level of the chapter is in the
        // roulette list.
        foreach (LevelData level in data.lstLevel) {
            if (LPGameData.instance._lstRoulette.Contains((uint)level.level))
            {
                isExist = true;
            }

            GameObject prefab = (GameObject)NewLobbyControl.instance.flyweights.Acquire((int)NewLobbyControl.indexer.SideMapLevelPoint);
            prefab.transform.localScale = Vector3.one;
            prefab.transform.parent = transform;
            prefab.transform.localPosition = Vector3.zero;

            SideMapLevelPoint point = prefab.GetComponent<SideMapLevelPoint>();
            point.SetLevelPoint(chapter, levelCount, -107f + (levelCount * heightPerPoint));
            point.SetPhoto(level.level, levelCount, level.level == currentLevel);
            _lstLevelPoint.Add(point);

            // Only levels whose medal value is 3 count toward the medal label.
            if (level.medal == 3) medalCount++;
            levelCount++;
        }

        _roulette.SetActive(isExist);
        
        // The bar is full once the chapter's end level is reached and empty before its start
        // level. Otherwise it fills the share of levels passed plus half of one eleventh. For
        // example, start 21, 20 levels and current 26 give 5 / 20 + 0.045, about 0.295.
        if ( data.endLevel <= currentLevel ) {
            _load01.fillAmount = 1f;
        }
        else if ( data.startLevel <= currentLevel && data.endLevel > currentLevel ) {
            float fillAmount = (float)(currentLevel - data.startLevel) / (float)actualLevel;
            float offsetFill = (1f / 11f) / 2f;
            _load01.fillAmount = Mathf.Clamp(fillAmount + offsetFill, 0f, 1f);
        }
        else {
            _load01.fillAmount = 0f;
        }

        _medalObj.SetActive(true);
        _medalCount.text = medalCount.ToString() + "/" + actualLevel.ToString();
        _chapter.text = (chapter + 1).ToString();
        SetChapterIcon();
    }

    /// <summary>
    /// Returns an angle from 0 to 360. When AngleDir gives -1, the unsigned angle is flipped, so 90
    /// becomes 270, and a result rounding up to 360 wraps to 0.
    /// </summary>
    public float ContAngle(Vector3 fwd, Vector3 targetDir) {
        float angle = Vector3.Angle(fwd, targetDir);

        if (AngleDir(fwd, targetDir, Vector3.up) == -1) {
            angle = 360f - angle;
            if (angle > 359.9999f) angle -= 360f;
            return angle;
        }
        return angle;
    }

    //Determine the rotation dir(CCW or CW)//반시계방향 또는 시계방향의 회전방향을 결정합니다  
    public int AngleDir(Vector3 fwd, Vector3 targetDir, Vector3 up) {
        Vector3 perp = Vector3.Cross(fwd, targetDir);
        float dir = Vector3.Dot(perp, up);

        if (dir > 0.0) {
            return 1;
        }
        else if (dir < 0.0) {
            return -1;
        }
        else {
            return 0;
        }
    }

    /// <summary>
    /// Closes the side map instantly before moving the stage view to this row's chapter.
    /// </summary>
    public void OnChapterButtonClicked() {
        Logger.Log("cenOnChapterButtonClickedter");
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
        NewLobbyControl.instance._sideMapController.CloseSideMap();
        NewLobbyControl.instance._stageController.GoToPosition(chapterIndex, 10f, null);
    }

    /// <summary>
    /// Some chapter indexes get fixed icon sizes, and all others use the sprite's own pixel size.
    /// </summary>
    void SetChapterIcon() {
        string iconName = chapterIconName[chapterIndex];
        _chapterIcon.spriteName = iconName;
        _chapterIcon.gameObject.SetActive(true);

        switch (chapterIndex) {
            case 0:
                _chapterIcon.SetDimensions(58, 58);
                break;
            case 1:
            case 6:
            case 9:
            case 10:
            case 11:
            case 12:
                _chapterIcon.SetDimensions(70, 63);
                break;
            case 3:
                _chapterIcon.SetDimensions(70, 62);
                break;
            case 4:
                _chapterIcon.SetDimensions(61, 71);
                break;
            case 5:
                _chapterIcon.SetDimensions(72, 66);
                break;
            case 8:
                _chapterIcon.SetDimensions(55, 55);
                break;
            default:
                _chapterIcon.MakePixelPerfect();
                break;
        }
    }
}
