/*
 * Lists hire rewards earned from friends' mercenaries and offers one button to collect them all.
 * SetData opens the window and reuses the existing row proxies in order before cloning new rows
 * from a template. Rows left over are destroyed, and every row is keyed by its reward id.
 */
using System.Collections.Generic;
using UnityEngine;

public class MainRewardWindow : BaseWindowWrapper<MainRewardWindow>
{
    private UIButton btnGetAll;

    private UITable table;

    private GameObject prefab;

    /// <summary>
    /// Live rows keyed by reward id; rebuilt on every SetData call.
    /// </summary>
    private Dictionary<int, HireRewardProxy> friendInfoProxyList = new Dictionary<int, HireRewardProxy>();

    protected override void OnOpen()
    {
        base.OnOpen();
    }

    protected override void OnClose()
    {
        base.OnClose();
    }

    protected override void OnInitUIControlLogic()
    {
        btnGetAll = uiPrefab.GetChildControl<UIButton>("Btn_AllReceive");
        prefab = uiPrefab.GetChildControl<Transform>("Panel/Container_Sweep").gameObject;
        table = uiPrefab.GetChildControl<UITable>("Panel/Table");
        EventDelegate.Set(btnGetAll.onClick, OnGetAll);
    }

    /// <summary>
    /// Existing proxies are reused in enumeration order. With 3 rows and 5 rewards, 3 are reused
    /// and 2 cloned; with 5 rows and 2 rewards, 2 are reused and 3 destroyed. A duplicate reward id
    /// makes Dictionary.Add throw.
    /// </summary>
    public void SetData(List<HireRewardInfo> rewardList)
    {
        DoOpen();
        List<HireRewardProxy> list = new List<HireRewardProxy>(friendInfoProxyList.Values);
        friendInfoProxyList.Clear();
        int num = 0;
        int count = list.Count;
        foreach (HireRewardInfo reward in rewardList)
        {
            if (count > num)
            {
                HireRewardProxy hireRewardProxy = list[num];
                hireRewardProxy.SetData(reward);
                friendInfoProxyList.Add(reward.id, hireRewardProxy);
            }
            else
            {
                AddHireRewardInfo(reward);
            }
            num++;
        }
        for (int i = num; i < count; i++)
        {
            HireRewardProxy hireRewardProxy2 = list[i];
            UnityEngineExtends.Destroy(hireRewardProxy2.go);
        }
        table.repositionNow = true;
    }

    /// <summary>
    /// Clones the template under the table and registers the new row under the reward id.
    /// </summary>
    public void AddHireRewardInfo(HireRewardInfo info)
    {
        GameObject gameObject = NGUITools.AddChild(table.gameObject, prefab);
        HireRewardProxy hireRewardProxy = new HireRewardProxy(gameObject);
        hireRewardProxy.SetData(info);
        friendInfoProxyList.Add(info.id, hireRewardProxy);
    }

    /// <summary>
    /// Sends the commission-info request through FriendMercenaryMgr and closes the window without
    /// waiting for the reply.
    /// </summary>
    private void OnGetAll()
    {
        PluginSingleton<FriendMercenaryMgr>.Instance.SendGetCommissionInfo();
        DoClose();
    }
}
/// <summary>
/// Wraps one reward row and its gold and description labels.
/// </summary>
public class HireRewardProxy
{
    public GameObject go;

    private UILabelEx lblGold;

    private UILabelEx lblDesc;

    public HireRewardProxy(GameObject _go)
    {
        go = _go;
        lblGold = go.GetChildControl<UILabelEx>("Lbl_Gold");
        lblDesc = go.GetChildControl<UILabelEx>("Lbl_Title");
    }

    /// <summary>
    /// Reactivates the row and puts the friend's name into the localized "HireReward" template's
    /// {0} slot.
    /// </summary>
    public void SetData(HireRewardInfo info)
    {
		go.SetActive(true);
        lblDesc.text = string.Format(GameMessage.GetLang("HireReward"), info.friendName);
        lblGold.text = info.rewardNum.ToString();
    }
}
