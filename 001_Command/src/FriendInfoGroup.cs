/*
 * Wraps one friend row. The toggle on the row's root marks it selected, and SetData copies the
 * friend's name, icon address, id and isPlayer flag into public fields that the share window reads
 * when sending. Co_LoadImg fetches the icon with WWW and calls the callback only when the request
 * has no error and yields a texture.
 */
using UnityEngine;
using System.Collections;

public class FriendInfoGroup : UIGroup
{
    public UIToggle toggle;

    public UITexture tex;
    /// <summary>
    /// Keeps the fetched texture so the row can show it again without another download.
    /// </summary>
    public Texture downLoadTex;
    UILabel lbName;

    public bool isdownload;

    public string id;
    public string userName;
    public string url;
    public bool isPlyer;

    public override void InitGroup(GameObject _parent)
    {
        parent = _parent;
        toggle = _parent.GetComponent<UIToggle>();
        tex = _parent.GetChildControl<UITexture>("Spt_Icon");
        lbName = _parent.GetChildControl<UILabel>("Lbl_Name");
    }

    public void SetData(FaceBookFriendInfo info)
    {
        userName = info.name;
        lbName.text = userName;
        url = info.iconUrl;
        id = info.id;
        isPlyer = info.isPlayer;
    }
    public IEnumerator Co_LoadImg(string _shortUrl, System.Action<Texture> _onComplete)
    {
        WWW www = new WWW(_shortUrl);
        yield return www;
        if (www.error != null)
        {
            Debug.LogError("WWW download had an error:" + www.error);
            yield break;
        }
        if (www.texture != null)
        {
            _onComplete(www.texture);
        }
        www.Dispose();
    }
}
