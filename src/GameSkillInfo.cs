/// <summary>One skill of the skill tool's list, with the id it is listed and saved under.</summary>
public class GameSkillInfo
{
    public long skillId;

    LPGameData.SkillInfo _skill;

    public GameSkillInfo()
    {
        _skill = new LPGameData.SkillInfo();
    }

    public GameSkillInfo(LPGameData.SkillInfo skill)
    {
        _skill = skill;
        skillId = skill.id;
    }

    public LPGameData.SkillInfo GetSkill()
    {
        return _skill;
    }

    public void RemoveSkill()
    {
        _skill = null;
    }
}
