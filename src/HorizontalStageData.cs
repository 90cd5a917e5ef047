/*
 * Holds the layout and progress data of one lobby chapter. Plain data classes describe levels, the
 * bonus, the gate, roads and decorations, and HorizontalStageData collects them in lists.
 * SetUserStageLobbyInfo copies the server's per-level play info into the levels and the bonus and
 * decides the lock state. SetStageOpenPriceInfo copies the unlock prices. LevelData separately
 * decides whether its level is a target of the ingredient or weekly mission. RemoveAll empties the
 * chapter and unloads its intro texture.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using XDR;

/// <summary>
/// The position, scale and rotation that every lobby element shares.
/// </summary>
public class LobbyData
{
    public Vector3 pos;
    public Vector3 scale;
    public Vector3 rotate;

    public LobbyData()
    { }
}

public class ButtonData : LobbyData
{
    public string spriteName;
    public int depth;
    public float value;

    public ButtonData()
    { }
}

public class LevelData : ButtonData
{
    public int level = 10;
    public int medal;
    public MissionType type = MissionType.None;
    public bool isDestMission;    
    public bool isRouletteMission;

    public LevelData()
    {
    }

    /// <summary>
    /// A null info leaves level and medal unchanged.
    /// </summary>
    public void SetInfo(LEVEL_PLAYINFO info)
    {
        if (info == null)
            return;

        level = info.nLevel;
        medal = info.nMedals;
    }

    public void SetInfo(int nLevel, int nMedal)
    {
        level = nLevel;
        medal = nMedal;
    }

    /// <summary>
    /// The flag is true only when the list holds this level number.
    /// </summary>
    public void SetIngredientMission(List<uint> lstLevel)
    {
        isDestMission = false;
        if (lstLevel.Contains((uint)level))
        {
            isDestMission = true;
        }
    }

    /// <summary>
    /// The flag is reset first, so a level already in clearedLevels returns false and is never
    /// marked.
    /// </summary>
    public void SetWeeklyMission(XDRMissionInstance mission)
    {
        isDestMission = false;
        if (mission.clearedLevels.Contains((uint)level))
            return;

        switch ((XDRMissionType)mission.missionType)
        {
            case XDRMissionType.CODITIONAL_LEVEL_CLEAR:
                // Only levels at or above missionLevelRangeBegin qualify, and an unmatched
                // condition leaves the flag false. For "dayletter", day 23 gives 23 % 10 = 3, so
                // level 135 matches and level 12 does not.
                if (level >= mission.missionLevelRangeBegin)
                {
                    if (mission.targetLevelCondition == "ice")
                        isDestMission = type == MissionType.JellyClear;
                    else if (mission.targetLevelCondition == "dayletter")
                        isDestMission = level.ToString().Contains((LPCommon.instance.curTimeStamp.Day % 10).ToString());
                    else if(mission.targetLevelCondition == "key")
                        isDestMission = type == MissionType.CakeMove;
                }
                // Mission types with no case leave the flag false.
                break;
            case XDRMissionType.SPECIFIC_LEVEL_CLEAR:
                isDestMission = mission.targetLevels.Contains((uint)level);
                break;
        }

    }
}

public class BonusData : ButtonData
{
    public int level = 1;
    public int medal;    

    public UISprite.Flip flip;
    public HorizontalBonus.RoadDirection direction;

    public BonusData()
    {    
    }

    /// <summary>
    /// This works like LevelData.SetInfo: a null info keeps the defaults.
    /// </summary>
    public void SetInfo(LEVEL_PLAYINFO info)
    {
        if (info == null)
            return;

        level = info.nLevel;
        medal = info.nMedals;
    }
}

public class GateData : ButtonData
{
    public int stage = 1;

    public GateData()
    { }
}

public class RoadData
{
    public Vector3 pos;
    public Vector3 angle;
    public string prefix;
    public int category;    
    public float width;

    public RoadData()
    {    
    }
}

public class DecoData : LobbyData
{
    public string spriteName;
    public int depth;
    public UISprite.Flip flip;

    public DecoData()
    { }
}

public class AniData : DecoData
{
    public string aniState = string.Empty;
    public float speed = 1;
    public UIWidget.Pivot pivot = UIWidget.Pivot.Center;

    public AniData()
    { }
}

public class SpriteData : DecoData
{
    public int fps = 30;

    public SpriteData()
    { }
}

public class BalloonData : DecoData
{
    public int width = 125;
    public int height = 98;
    public string text = "None";
    public int size = 22;

    public BalloonData()
    { }
}

public class HorizontalStageData
{
    public string chapter = "00";
    public string title = "New Chapter";
    public string intro = string.Empty;
    /// <summary>
    /// Compared with lastUnlockChapterId in SetUserStageLobbyInfo to decide isLocked.
    /// </summary>
    public int index = -1;
    public int startLevel;
    public int endLevel;
    public int rubyCost;
    public int coinCost;
    public Color32 titleColor = new Color32(63, 27, 3, 255);
    public Color32 titleShadow = new Color32(224, 167, 105, 255);

    public GateData gate;
    public BonusData bonus;

    public List<LevelData> lstLevel = new List<LevelData>();
    public List<RoadData> lstRoad = new List<RoadData>();
    public List<DecoData> lstDeco = new List<DecoData>();
    public List<DecoData> lstBG = new List<DecoData>();
    public List<AniData> lstAni = new List<AniData>();
    public List<SpriteData> lstSprite = new List<SpriteData>();
    public List<BalloonData> lstBalloon = new List<BalloonData>();
    public List<DecoData> lstIntroDeco = new List<DecoData>();
    public List<AniData> lstIntroAni = new List<AniData>();
    public List<SpriteData> lstIntroSprite = new List<SpriteData>();
    public List<BalloonData> lstIntroBalloon = new List<BalloonData>();
    public bool isLocked = true;

    private Texture2D _introTexture;
    public Texture2D introTexture
    {
        get { return _introTexture; }
        // The setter keeps intro equal to the texture's name, or to an empty string when the value
        // is null.
        set 
        {
            _introTexture = value;
            if (_introTexture != null)
            {
                intro = _introTexture.name;
            }
            else
            {
                intro = string.Empty;
            }
        } 
    }

    public int levelCount
    {
        get { return lstLevel.Count; }
    }

    public void RemoveAll()
    {
        gate = null;
        bonus = null;

        if (_introTexture != null)
        {
            // When no LPDownload instance exists, the reference is dropped without an unload call.
            if (LPDownload.instance != null)
            {
                LPDownload.instance.Unload(LPDownload.eResourceType.CHAPTER, _introTexture.name);
            }
                       
            _introTexture = null;
        }

        lstLevel.Clear();
        lstRoad.Clear();
        lstDeco.Clear();
        lstBG.Clear();
        lstBalloon.Clear();
        lstAni.Clear();
        lstSprite.Clear();
        lstIntroDeco.Clear();
        lstIntroAni.Clear();
        lstIntroSprite.Clear();
        lstIntroBalloon.Clear();
    }

    /// <summary>
    /// The result is false for an empty list and true only when every level has a medal count of at
    /// least 3. For example, medals {3, 3, 2} stop at the third level and return false.
    /// </summary>
    public bool isAllGoldGrade
    {
        get
        {
            if (lstLevel == null || lstLevel.Count == 0)
            {
                return false;
            }
            
            bool isAllGold = true;

            foreach (LevelData data in lstLevel)
            {
                if (data.medal < 3)
                {
                    isAllGold = false;
                    break;
                }
            }

            return isAllGold;
        }
    }

    public int GetLevelCount()
    {
        return lstLevel.Count;
    }

    public void SetUserStageLobbyInfo(RES_V210_LobbyInfo msg)
    {
        if (msg == null)
            return;
        if (msg.levelPlayInfo == null)
        {
            Logger.Log.Invoke("levelPlayInfo is null");
            return;
        }

        // For example, with lastUnlockChapterId 3, chapters at index 0 to 2 unlock and index 3 and
        // higher stay locked.
        if (index >= msg.lastUnlockChapterId)
            isLocked = true;
        else
            isLocked = false;

        // Levels absent from levelPlayInfo keep their current level and medal values.
        LEVEL_PLAYINFO info = null;
        foreach (LevelData data in lstLevel)
        {
            int level = data.level;
            if (msg.levelPlayInfo.ContainsKey((ushort)level))
            {
                info = msg.levelPlayInfo[(ushort)level];
                data.SetInfo(info);
            }
        }

        // The bonus level is looked up in the same play-info map as the regular levels.
        if(bonus != null)
        {
            info = null;
            int level = bonus.level;
            if (msg.levelPlayInfo.ContainsKey((ushort)level))
            {
                info = msg.levelPlayInfo[(ushort)level];
                bonus.SetInfo(info);
            }
        }
    }

    /// <summary>
    /// Each entry sets the cost for its money type, and other money types are ignored. If a type
    /// appears more than once, the last entry wins. A type missing from the list keeps its previous
    /// cost.
    /// </summary>
    public void SetStageOpenPriceInfo(STAGE_OPEN_PRICEINFO_LIST list)
    {
        if (list == null)
            return;

        for (int i = 0; i < list.stageOpenPrice.Count; i++)
        {
            switch ((MoneyType)list.stageOpenPrice[i].nMoneyType)
            {
                case MoneyType.MT_RUBY: rubyCost = list.stageOpenPrice[i].nPrice; break;
                case MoneyType.MT_FRIENDSCOIN: coinCost = list.stageOpenPrice[i].nPrice; break;
            }
        }
    }
}
