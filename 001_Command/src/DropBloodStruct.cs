
public struct DropBloodStruct//配种属性读取用的结构体(掉血)
{
	/// <summary>
	/// Threshold on remaining HP at which the drop happens.
	/// </summary>
	public float GiveBloodHpPer;//多少血量及以下掉落
	public BloodType BloodType;//掉落类型
	public int BloodHealNum;//掉落血量
	public int BloodNum;//掉落个数
}
