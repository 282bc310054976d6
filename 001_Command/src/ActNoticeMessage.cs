/*
 * Parses notice markup into a list of image entries and downloads a picture by URL, handing the
 * texture to the callback only when the download succeeded and produced a texture.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ActNoticeMessage
{
	public List<ActImgNotice> imgAnnList = new List<ActImgNotice>();

	public ActNoticeMessage()
	{
	}

	public void Init(string _strFromServer)
	{
		if (string.IsNullOrEmpty(_strFromServer))
			return;

		if (_strFromServer.Contains("[img]"))
		{
			string[] imgTemp = _strFromServer.Split(new string[]{"[img]", "[/img]"}, StringSplitOptions.RemoveEmptyEntries);
			for (int i = 0; i < imgTemp.Length; i++)
			{
				// Example: "[img][url]a.png[/url][skip]3[/skip][festivalID]7[/festivalID][/img]"
				// gives the pieces "a.png", "3" and "7", so url becomes "a.png" and loginPrizeId
				// is parsed as 7 from the third piece.
				string[] url = imgTemp[i].Split(new string[]{"[url]", "[/url]", "[skip]", "[/skip]", "[festivalID]","[/festivalID]"}, StringSplitOptions.RemoveEmptyEntries);
				ActImgNotice ign = new ActImgNotice();
				imgAnnList.Add(ign);
				if (url.Length >0)
				{
					ign.url = url[0];
				}
				if (url.Length > 2)
				{
					try
					{
						// A non-numeric third piece is logged, and loginPrizeId keeps its default.
						ign.loginPrizeId = int.Parse(url[2]);
					}
					catch (Exception e)
					{
						Debug.LogError(e.ToString());
					}
				}
			}
		}
	}

	public IEnumerator Co_LoadImg(string _shortUrl, Action<Texture> _onComplete)
	{
		WWW www = new WWW(_shortUrl);
		yield return www;
		if (www.error != null)
		{
			Debug.LogError("WWW download had an error:" + www.error);
			yield break;
		}
		if (www.texture != null)
			_onComplete(www.texture);
	}
}
