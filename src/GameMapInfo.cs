using System.Collections.Generic;

/// <summary>One map of the map tool's list: its board data with the index, name and version of its file.</summary>
public class GameMapInfo
{
    public int mapIndex;
    public string nickName = string.Empty;
    public string strMission = string.Empty;
    public int version;
    public bool isChanged = true;

    Dictionary<string, object> _mapData;

    public Dictionary<string, object> GetMapData()
    {
        return _mapData;
    }

    public void SetMapData(Dictionary<string, object> mapData)
    {
        _mapData = mapData;
        isChanged = true;
    }

    public void RemoveMapData()
    {
        _mapData = null;
    }
}
