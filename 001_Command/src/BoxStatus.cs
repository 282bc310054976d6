/// <summary>
/// 宝箱状态
/// </summary>
public enum boxStatus
{
	/// <summary>
	/// 未开启状态
	/// </summary>
	OPEN = 0,
	/// <summary>
	/// 开启中状态
	/// </summary>
	CLOSE,
	/// <summary>
	/// 已开启状态
	/// </summary>
	OPENED
}
