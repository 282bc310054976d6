using UnityEngine;

/// <summary>
/// 技能复用接口
/// </summary>
public interface SkillGroupInterface
{
    /// <summary>
    /// 设置技能组ui显示
    /// </summary>
    /// <param name="_skillID">技能ID</param>
    void SetSkillGroupValue(RefSkillInfo _skillID, int _skillLv);
}
