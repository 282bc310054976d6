/*
 * Queues pop-up gift panels sent by the server and shows them one at a time. Each panel packet
 * becomes a GiftBagInfo appended to a list and raises isShowWnd. ShowWnd then opens the window for
 * the next unshown panel through giftBagInfo. A purchase-success packet shows the bought item as a
 * reward and closes the gift window, and Co_LoadImg is a coroutine that downloads a gift image and
 * hands its texture to a callback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using c2g;


public class GiftBagInfo
{
    public int startTime; //开始时间
    public int endTime; //结束时间
    public List<GiftItem> giftList = new List<GiftItem>(); //礼物列表

    public class GiftItem
    {
        public int giftID;//礼物id
        public int surplusTimes;//礼物剩余购买次数
        public string imageURL;//礼物图片

        public GiftItem(int _giftID, int _surplusTime, string _url)
        {
            giftID = _giftID;
            surplusTimes = _surplusTime;
            imageURL = _url;
        }
    }
}

public class KrLimitBagMgr : Singleton<KrLimitBagMgr>
{

    /// <summary>
    /// Set when a panel is queued and not reset anywhere in this class.
    /// </summary>
    public bool isShowWnd;
    /// <summary>
    /// Index of the next panel ShowWnd will consider. It only grows, so each queued panel is shown
    /// at most once.
    /// </summary>
    private int indexWnd;
    private List<GiftBagInfo> giftBagInfoList;

    public GiftBagInfo giftBagInfo;

    #region Init
    public void Init()
    {
        // Init must run before any packet arrives or ShowWnd is called, because both use this
        // list.
        giftBagInfoList = new List<GiftBagInfo>();
        giftBagInfoList.Clear();
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(12, 240, OnGetGiftInfo, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(12, 241, OnBuyCrystalRes, true);
    }
    public void Clear()
    {
        // The handlers are unregistered only while VersionMgr's krPopupGift flag is set.
        if (PluginSingleton<VersionMgr>.Instance.krPopupGift) {
            PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(12, 240, OnGetGiftInfo);
            PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(12, 241, OnBuyCrystalRes);
        }
    }
    #endregion

    #region GiftBag
    void OnGetGiftInfo(CrystalNetClient.NetworkPacket _msg)
    {
        S_KRPopupGiftPanel.data _gift = _msg.GetPacketData<S_KRPopupGiftPanel.data>();
        core.KRPopupGift.data _giftBagInfo = _gift.info;

        // A panel with no gift ids is logged and dropped: nothing is queued and isShowWnd stays as
        // it was.
        if (_giftBagInfo.giftID == null || _giftBagInfo.giftID.Count == 0)
        {
            Debug.LogError("0x0c, 0xf0--->礼包ID列表为空");
            return;
        }
        GiftBagInfo _giftBagInfoTemp = new GiftBagInfo();
        SetGiftBagInfo(_giftBagInfoTemp, _giftBagInfo);
        giftBagInfoList.Add(_giftBagInfoTemp);

        isShowWnd = true;
    }

    void OnBuyCrystalRes(CrystalNetClient.NetworkPacket _msg)
    {
        S_KRPopupGiftBuySuccess.data _res = _msg.GetPacketData<S_KRPopupGiftBuySuccess.data>();
        // Shows the bought gift item with a count of 1 as the reward, then closes the gift window.
        RefUniformItem _refItem = RefUniformItem.GetRef(_res.giftid);
        RewardStruct _rewardStruct = new RewardStruct(_refItem, 1);
        BaseWindowWrapper<GetRewardWindow>.Open();
        BaseWindowWrapper<GetRewardWindow>.instance.SetData(new RewardStruct[] { _rewardStruct });
        BaseWindowWrapper<KrLimitBagWindow>.Close();
    }

    public void SetGiftBagInfo(GiftBagInfo _giftBagInfo, core.KRPopupGift.data _info)
    {
        _giftBagInfo.startTime = _info.beginTime;
        _giftBagInfo.endTime = _info.endTime;
        // Pairs gift ids with purchase counts by index and stops at the shorter list. The
        // remaining count is buyLimit minus times bought; for example, a limit of 3 with 1 bought
        // leaves 2. imageURL is split on ';', and items past the last URL reuse it, so with "a;b"
        // and three gifts the third gets "b".
        int _giftBagCount = Mathf.Min(_info.giftID.Count, _info.buyTimes.Count);
        string[] _urlList = _info.imageURL.Split(';');
        _giftBagInfo.giftList.Clear();
        for (int i = 0; i < _giftBagCount; i++)
        {
            int _itemUrlIndex = Mathf.Min(i, _urlList.Length - 1);
            GiftBagInfo.GiftItem _giftBagTemp = new GiftBagInfo.GiftItem(_info.giftID[i],
                _info.buyLimit - _info.buyTimes[i], _urlList[_itemUrlIndex]);
            _giftBagInfo.giftList.Add(_giftBagTemp);
        }
    }

    /// <summary>
    /// Panels with an empty gift list are skipped by recursing to the next index, and once the
    /// index passes the end the call does nothing. giftBagInfo is set before the window opens, so
    /// the window can read it.
    /// </summary>
    public void ShowWnd()
    {
        if (indexWnd >= giftBagInfoList.Count) { return; }
        giftBagInfo = giftBagInfoList[indexWnd];
        if (giftBagInfo.giftList.Count <= 0)
        {
            indexWnd++;
            ShowWnd();
            return;
        }
        BaseWindowWrapper<KrLimitBagWindow>.Open();
        indexWnd++;
    }

    /// <summary>
    /// On a download error or a null texture, the coroutine ends without invoking _onComplete, so
    /// callers get no completion signal in those cases.
    /// </summary>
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
    }
    #endregion
}
