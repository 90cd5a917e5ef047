/*
 * A map list row keeps its zero-based position in _index and passes it, with each button press or
 * submitted input, to MapInfoTool.instance, which does the work; the setters only fill the row's
 * widgets.
 */
using UnityEngine;

/// <summary>One row of the map tool's map list; its buttons act on the map at that position.</summary>
public class GameMapListItem : LPUIListItem
{
    [SerializeField]
    private UILabel _labelIndex;
    [SerializeField]
    private UILabel _labelMission;
    [SerializeField]
    private UIInput _inputNickName;
    [SerializeField]
    private UIInput _inputIndex;

    private int _index;

    public int index
    {
        set
        {
            // _index stays zero-based for MapInfoTool; only the label and input show it one-based,
            // e.g. row 0 shows 1.
            _index = value;
            // Shown from one, as the tool's own labels do.
            _labelIndex.text = (value + 1).ToString();
            _inputIndex.value = (value + 1).ToString();
        }
    }

    public string nickName
    {
        set { _inputNickName.value = value; }
    }

    public string mission
    {
        set { _labelMission.text = value; }
    }

    public void OnSelectButtonClicked()
    {
        MapInfoTool.instance.SelectGameMap(_index);
    }

    public void OnRemoveButtonClicked()
    {
        MapInfoTool.instance.RemoveGameMap(_index);
    }

    public void OnUpButtonClicked()
    {
        MapInfoTool.instance.ChangeWithUpperItem(_index);
    }

    public void OnDownButtonClicked()
    {
        MapInfoTool.instance.ChangeWithLowerItem(_index);
    }

    public void OnSubmitNickName()
    {
        MapInfoTool.instance.ChangeNickName(_index, _inputNickName.value);
    }

    public void OnSubmitIndex()
    {
        // The typed number is turned back to zero-based, so typing 3 asks to move this row to
        // position 2; text that is not a number throws FormatException here.
        MapInfoTool.instance.SubmitIndex(_index, System.Convert.ToInt32(_inputIndex.value) - 1);
    }
}
