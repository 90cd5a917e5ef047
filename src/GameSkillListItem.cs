using UnityEngine;

/// <summary>One row of the skill tool's skill list; its buttons act on the skill at that position.</summary>
public class GameSkillListItem : LPUIListItem
{
    [SerializeField]
    private UILabel _labelSkillId;
    [SerializeField]
    private UILabel _labelDesc;

    [HideInInspector]
    public int index;

    public long skillId
    {
        set { _labelSkillId.text = value.ToString(); }
    }

    public string desc
    {
        set { _labelDesc.text = value; }
    }

    public void OnSelectButtonClicked()
    {
        SkillInfoTool.instance.SelectSkill(index);
    }

    public void OnRemoveButtonClicked()
    {
        SkillInfoTool.instance.RemoveSkill(index);
    }

    public void OnAttachButtonClicked()
    {
        SkillInfoTool.instance.AttachSkill(index);
    }

    public void OnUpdateIdButtonClicked()
    {
        SkillInfoTool.instance.UpdateSkillID(index);
    }
}
