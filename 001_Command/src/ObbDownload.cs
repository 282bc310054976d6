/*
 * Android screen that waits for a native-side download and shows its progress. Awake asks the
 * current activity for a file path. If the file already exists, it plays the logo movie and loads
 * the Launch scene, and Start then skips building the progress view. Otherwise checkStatus polls
 * the activity every half second, shows speed and percentage, and loads scene 0 once the file
 * appears. After five polls return the default string, it also switches to Launch. OnGUI draws a
 * white screen with a centered logo once the view is closed or the movie has started.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;

public class ObbDownload : MonoBehaviour
{
	private UISliderEx slider;

	private UILabelEx content;

	private UILabelEx labelSpeed;

	private string expPath;

	private string uri;

	private bool _isCloseAll;

	private bool _isStartPlay;

	private string m_currentSpeed = string.Empty;

	private string m_countScale = string.Empty;

	private bool stopStart;

	/// <summary>
	/// Counts polls that returned defaultDownloadConfig; it is never reset in this class.
	/// </summary>
	private int getDefaultDownloadDataCount;

	private string defaultDownloadConfig = "______";

	/// <summary>
	/// Skipped when Awake already found the file. The percentage label is searched for under the
	/// slider.
	/// </summary>
	private void Start()
	{
		if (this._isCloseAll || this.stopStart)
		{
			return;
		}
		this.slider = base.gameObject.GetComponentInChildren<UISliderEx>();
		if (this.slider != null)
		{
			this.slider.value = 0f;
		}
		this.content = this.slider.GetComponentInChildren<UILabelEx>();
		if (this.content != null)
		{
			this.content.text = "0%";
		}
		this.labelSpeed = base.gameObject.transform.Find("Group_ProcessInfo/Lbl_Speed").GetComponent<UILabelEx>();
		this.setLableSpeed("0");
		UnityEngine.Debug.Log("ObbDownload:" + this.uri);
		base.StartCoroutine(this.checkStatus());
	}

	private void setLableSpeed(string speed)
	{
		if (this.labelSpeed != null)
		{
			this.labelSpeed.text = speed + "KB/S";
		}
	}

	/// <summary>
	/// Requires exactly six '_'-separated fields. Field 0 is the speed and field 4 is the progress
	/// text. On failure the previous values stay in place and are displayed again.
	/// </summary>
	private bool ObbParisData(string data)
	{
		if (string.IsNullOrEmpty(data))
		{
			return false;
		}
		int num = 6;
		string[] array = data.Split(new char[]
		{
			'_'
		});
		if (array.Length != num)
		{
			return false;
		}
		this.m_currentSpeed = array[0];
		this.m_countScale = array[4];
		return true;
	}

	/// <summary>
	/// Calls the current Unity activity's Java method getSDKConfig with the type as a string: 0
	/// returns the file path and 1 returns the progress record.
	/// </summary>
	public string getSDKConfig(int configType)
	{
		string result;
		using (AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (AndroidJavaObject androidJavaObject = androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				result = androidJavaObject.Call<string>("getSDKConfig", new object[]
				{
					configType.ToString()
				});
			}
		}
		return result;
	}

	/// <summary>
	/// Loops until _isCloseAll is set. An existing file loads scene index 0 immediately, before the
	/// next wait.
	/// </summary>
	private IEnumerator checkStatus()
	{
		while (!this._isCloseAll)
		{
			if (File.Exists(this.uri))
			{
				Application.LoadLevel(0);
				yield break;
			}
			yield return new WaitForSeconds(0.5f);
			string config = this.getSDKConfig(1);
			UnityEngine.Debug.Log("ObbDownload:getSDKConfig(1)" + config);
			if (config.Equals(this.defaultDownloadConfig))
			{
				this.getDefaultDownloadDataCount++;
				if (this.getDefaultDownloadDataCount >= 5)
				{
					UnityEngine.Debug.Log("ObbDownload:getDefaultDownloadDataCount=" + this.getDefaultDownloadDataCount.ToString());
					this.PlayLogo();
					base.StartCoroutine(this.timerForSwitchLauch());
				}
			}
			bool isSuccessed = this.ObbParisData(config);
			if (!isSuccessed)
			{
				UnityEngine.Debug.Log("ObbDownload:ObbParisData Error!!!!!!!!");
			}
			this.setLableSpeed(this.m_currentSpeed);
			this.content.text = this.m_countScale;
			// The last character of the progress text is stripped before parsing, so "45%" sets
			// the slider to 0.45.
			if (this.m_countScale.Length > 1)
			{
				string processPercent = this.m_countScale.Substring(0, this.m_countScale.Length - 1);
				if (this.slider != null)
				{
					this.slider.value = (float)int.Parse(processPercent) / 100f;
				}
			}
		}
		yield break;
	}

	/// <summary>
	/// Runs before Start. stopStart keeps Start from building the progress view when the file is
	/// already present.
	/// </summary>
	protected void Awake()
	{
		this.uri = this.getSDKConfig(0);
		UnityEngine.Debug.Log("ObbDownload:getSDKConfig(0)" + this.uri);
		if (File.Exists(this.uri))
		{
			this.stopStart = true;
			this.PlayLogo();
			base.StartCoroutine(this.timerForSwitchLauch());
		}
		UnityEngine.Debug.Log("ObbDownload:Awake end !!!!!!!!");
	}

	private void SwitchToLaunch()
	{
		UnityEngine.Debug.Log("ObbDownload:SwitchToLaunch !!!!!!!!");
		Application.LoadLevel("Launch");
	}

	/// <summary>
	/// Clears _isCloseAll, which CloseAllView may have set, and then loads Launch at once; the only
	/// yield comes after the load call.
	/// </summary>
	private IEnumerator timerForSwitchLauch()
	{
		UnityEngine.Debug.Log("ObbDownload:timerForSwitchLauch !!!!!!!!");
		this._isCloseAll = false;
		this.SwitchToLaunch();
		yield return null;
	}

	/// <summary>
	/// Sets _isCloseAll and hides the view only when all three children are found; otherwise
	/// nothing changes.
	/// </summary>
	private void CloseAllView()
	{
		UnityEngine.Debug.Log("ObbDownload:CloseAllView");
		Transform groupInfoTrans = base.gameObject.transform.Find("Group_ProcessInfo");
		Transform bgTrans1 = base.gameObject.transform.Find("Texture_Bg1");
		Transform bgTrans2 = base.gameObject.transform.Find("Texture_Bg2");
		if (groupInfoTrans == null || bgTrans1 == null || bgTrans2 == null)
		{
			return;
		}
		this._isCloseAll = true;
		groupInfoTrans.gameObject.SetActive(false);
		bgTrans1.gameObject.SetActive(false);
		bgTrans2.gameObject.SetActive(false);
	}

	private void PlayLogo()
	{
		this.CloseAllView();
		UnityEngine.Debug.Log("ObbDownload:PlayFullScreenMovie");
		Handheld.PlayFullScreenMovie("InstallAssetBundle/android/logoMovie.mp4", Color.black, FullScreenMovieControlMode.Hidden);
		this._isStartPlay = true;
	}

	/// <summary>
	/// Creates a new 1x1 texture on every call and installs it as the box background of the shared
	/// GUI skin.
	/// </summary>
	private void DrawQuad(Rect position, Color color)
	{
		Texture2D texture2D = new Texture2D(1, 1);
		texture2D.SetPixel(0, 0, color);
		texture2D.Apply();
		GUI.skin.box.normal.background = texture2D;
		GUI.Box(position, GUIContent.none);
	}

	/// <summary>
	/// Runs on every GUI pass once the view is closed or the movie has started. For a 1920x1080
	/// screen and a 400x200 logo, the logo is drawn at (760, 440).
	/// </summary>
	private void OnGUI()
	{
		if (this._isCloseAll || this._isStartPlay)
		{
			UnityEngine.Debug.Log("ObbDownload:_isCloseAll = true");
			string text = "game/ui/logo";
			Texture2D texture2D = Resources.Load<Texture2D>(text);
			if (texture2D != null)
			{
				GUIStyle style = GUI.skin.GetStyle("Label");
				style.alignment = TextAnchor.MiddleCenter;
				int width = texture2D.width;
				int height = texture2D.height;
				this.DrawQuad(new Rect(0f, 0f, (float)Screen.width, (float)Screen.height), Color.white);
				GUI.Label(new Rect((float)((Screen.width - width) / 2), (float)((Screen.height - height) / 2), (float)width, (float)height), texture2D, style);
			}
			else
			{
				UnityEngine.Debug.LogError("ObbDownload No logo:" + text);
			}
		}
	}
}
