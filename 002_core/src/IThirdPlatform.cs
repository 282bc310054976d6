/// <summary>
/// Abstraction over the login, payment, statistics and notification calls of each store or login
/// channel. Game code talks to this interface so one build can target any channel listed in
/// ThirdPlatformAccessType.
/// </summary>
public interface IThirdPlatform
{

	#region 接口

	int processSDKVersionUpdate();

	/// <summary>
	/// 处理SDK登录
	/// </summary>
	void processSDKLogin();

	/// <summary>
	/// 处理游戏内进行帐号切换
	/// </summary>
	/// <param name="isSwitchAccount">1:注销账号 2:切换账号</param>
	void processSDKReLogin(int isSwitchAccount);

	/// <summary>
	/// 退出游戏，回到登录界面
	/// </summary>
	void processGameRetureLoginScreen();

	/// <summary>
	/// 进入游戏创建角色，补充上传服务端信息的接口
	/// </summary>
	void processEnterCreationRole();

	/// <summary>
	/// 进入游戏时，提交角色信息的接口
	/// </summary>
	void processEnterGame(string accountMSG);

	/// <summary>
	/// 升级角色时，提交角色信息的接口
	/// </summary>
	void processUserLevelUp(int level);

	/// <summary>
	/// 获取SDK 用户中心选项
	/// </summary>
	int getSDKUserCenterAmount();

	/// <summary>
	/// 获取SDK 用户中心选项Content
	/// </summary>
	string getSDKUserCenterCententForIndex(int index);

	/// <summary>
	/// 处理SDK用户中心
	/// </summary>
	void processSDKUserCenterForIndex(int index);
	
	/// <summary>
	/// 获取SDK 是否开启角色充值分组界面
	/// </summary>
	/// <param name="payMSG">Pay MSG.</param>
	int getIsOpenPlatformScreen(string payMSG);

	/// <summary>
	/// 设置平台充值订单ID
	/// </summary>
	void setPlatformPayOrderID(string orderID);

	/// <summary>
	/// 给SDK平台提交游戏服务器生成的订单号
	/// </summary>
	/// <param name="payMSG">Pay MSG.</param>
	void processPlatformPay(string payMSG);

	/// <summary>
	/// 退出游戏
	/// </summary>
	void processExitGame();

	/// <summary>
	/// 游戏数据统计平台接口
	/// </summary>
	void statisticalInterface(string statisticalMSG);

	string getSDKConfig(string content);

	void pushLocalNotification(string content);

	/// <summary>
	/// UI界面上进行进入游戏按钮
	/// </summary>
	void BtnEnterGame(string accountMSG);

	void sendFaceBookSelectInfo(string info, int type);

	#endregion

	/// <summary>
	/// IPv6适配
	/// </summary>
	string getIPv6(string mHost, string mPort);
}
