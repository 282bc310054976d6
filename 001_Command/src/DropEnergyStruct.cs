
 public struct DropEnergyStruct//配种属性读取用的结构体(掉能)
{
	/// <summary>
	/// Threshold on remaining HP at which the drop happens.
	/// </summary>
	public float GiveEnergyHpPer;//多少血量及以下掉落
	public EnergyType EnergyType;//掉落类型
    public int EnergyRecoveryNum;//掉落能量
	public int EnergyNum;//掉落个数
}
