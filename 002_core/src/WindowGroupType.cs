/// <summary>
/// 所有的面板类型都放在这个文件
/// </summary>

public enum WindowGroupType
{
	/// <summary>
	/// The first four groups carry explicit values 0 to 3, so Model follows as 4.
	/// </summary>
	Top = 0,
	Center = 1,
	Bottom = 2,
	Modal = 3,
	Model,
	Staged,
	WindowGroupType_Normal,
	WindowGroupType_Popup,
}
