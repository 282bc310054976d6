using UnityEngine;

	public enum DownLoadState
	{
		/// <summary>
		/// Values are implicit, so adding members anywhere but the end renumbers the rest.
		/// </summary>
		WaitDownLoad, //等待下载
		DownLoading,
		Finish, //完成
		Fail //失败
	}
