
public struct AttackResultInfo
{
	/// <summary>
	/// Amount of the change; the text gives both increase and decrease.
	/// </summary>
	public int resultValue;         //值 增加值，减少值
    public AttackResult result;     //暴击,吸收,反射,无
    public ElementResult elementResult;    //弱点,高效,普通
	public int attackerSid;			//攻击者
	public int beAttackSid;		    //被攻击者
}
