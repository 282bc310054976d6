/*
 * Shows a two-sided damage report for a battle: attacker and defender names, server names, power
 * and win or lose sprites, plus one bar row per card on each side. Three entry points fill the
 * shared fields. OpenResultInfo copies one DamageRecordInfo through SetData. OpenResultInfoList
 * keeps a list of records and pages through it with SelectList and the arrow buttons.
 * OpenRecoredInfo builds the damage lists from a fight review packet. RefreshUI then writes those
 * fields onto the labels and rebuilds the rows, reusing existing row proxies before creating new
 * ones; it runs from SelectList and again from OnPreOpen.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using c2g;
using core;

public class ArenaDamageStatisticsWindow : BaseWindowWrapper<ArenaDamageStatisticsWindow>
{
    /// <summary>
    /// Number of page dots under Container_More; any records past this count share the last dot.
    /// </summary>
    private const int MaxTgeNum = 3;

    // 进攻方界面
    private UIPanel attackPanel;
    private UITable attackerTable;
    private UIPanel defensePanel;
    private UITable defenderTable;
    private GameObject attackerPrefab;
    private GameObject defenderPrefab;
    private UILabelEx lblAttackName;
    private UISprite sptAttackResult;
    private UILabelEx lblDefenseName;
    private UISprite sptDefenseResult;
    private UILabel lblAttackServerName;
    private UILabel lblDefenseServerName;
    private UILabel lblAttackBattleScore;
    private UILabel lblDefenseBattleScore;

    private UIButton btnShare;

    /// <summary>
    /// Per-side damage rows for the record on screen. SetData replaces these lists and
    /// OpenRecoredInfo refills them; RefreshUI reads them.
    /// </summary>
    private List<DamageInfo> attackDamageInfoList = new List<DamageInfo>();
    private List<DamageInfo> defenerDamageInfoList = new List<DamageInfo>();
    /// <summary>
    /// Live row proxies per side, keyed by DamageInfo.attackerSid. Sids within one side must be
    /// distinct, since Dictionary.Add throws on a duplicate key.
    /// </summary>
    private Dictionary<int, RankGroupProxy> attackerDamageList = new Dictionary<int, RankGroupProxy>();
    private Dictionary<int, RankGroupProxy> defendDamageList = new Dictionary<int, RankGroupProxy>();

    private string attackName;
    private string defenseName;
    private string attackServerName;
    private string defenseServerName;
    private int attackBattleScore;
    private int defenseBattleScore;
    private bool isWin;

    private List<DamageRecordInfo> damageRecordInfoList = new List<DamageRecordInfo>(); //连胜战斗详情信息
    private UIButton btnLeft;
    private UIButton btnRight;
    private UIWidget wdtMore;
    private UIGrid gridTge;
    private UIToggle[] tgeList = new UIToggle[MaxTgeNum];
    /// <summary>
    /// Index into damageRecordInfoList of the page on screen; the arrow handlers step it by one.
    /// </summary>
    private int curSelectIndex;

    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();
        attackPanel = uiPrefab.GetChildControl<UIPanel>("Container_Player/UISv_Dps/Panel");
        attackerTable = uiPrefab.GetChildControl<UITable>("Container_Player/UISv_Dps/Panel/UIGrid");
        attackerPrefab = uiPrefab.GetChildControl<Transform>("Container_Player/Prefab_DamagePlayer").gameObject;

        defensePanel = uiPrefab.GetChildControl<UIPanel>("Container_Enemy/UISv_Dps/Panel");
        defenderTable = uiPrefab.GetChildControl<UITable>("Container_Enemy/UISv_Dps/Panel/UIGrid");
        defenderPrefab = uiPrefab.GetChildControl<Transform>("Container_Enemy/Prefab_DamageEnemy").gameObject;

        lblAttackName = uiPrefab.GetChildControl<UILabelEx>("Container_Player/Lbl_Name");
        sptAttackResult = uiPrefab.GetChildControl<UISprite>("Container_Player/Spt_Result");

        lblDefenseName = uiPrefab.GetChildControl<UILabelEx>("Container_Enemy/Lbl_Name");
        sptDefenseResult = uiPrefab.GetChildControl<UISprite>("Container_Enemy/Spt_Result");

        wdtMore = uiPrefab.GetChildControl<UIWidget>("Container_More");
        btnLeft = uiPrefab.GetChildControl<UIButton>("Container_More/Btn_Left");
        btnRight = uiPrefab.GetChildControl<UIButton>("Container_More/Btn_Right");
        gridTge = uiPrefab.GetChildControl<UIGrid>("Container_More/Point");

        lblAttackServerName = uiPrefab.GetChildControl<UILabel>("Container_Player/Lbl_Sever");
        lblDefenseServerName = uiPrefab.GetChildControl<UILabel>("Container_Enemy/Lbl_Sever");

        lblAttackBattleScore = uiPrefab.GetChildControl<UILabel>("Container_Player/Lbl_Power");
        lblDefenseBattleScore = uiPrefab.GetChildControl<UILabel>("Container_Enemy/Lbl_Power");

        btnShare = uiPrefab.GetChildControl<UIButton>("Btn_Share");
 
        EventDelegate.Add(btnLeft.onClick, OnLeftClick);
        EventDelegate.Add(btnRight.onClick, OnRightClick);
        EventDelegate.Set(btnShare.onClick, OnShareClick);

        for (int iIndex = 0; iIndex < MaxTgeNum; iIndex++)
        {
            tgeList[iIndex] = uiPrefab.GetChildControl<UIToggle>(string.Format("Container_More/Point/Tge{0}", iIndex + 1));
            // optionCanBeNone lets SelectList switch every dot off before turning one on, without
            // a toggle being forced to stay selected.
            tgeList[iIndex].optionCanBeNone = true;
        }

        subUIPanels.Add(attackPanel);
        subUIPanels.Add(defensePanel);
    }

    protected override void OnPreOpen()
    {
        base.OnPreOpen();
        // Hooks the global return action so it closes this window; OnPreClose removes the same
        // delegate.
        EventDelegate.Add(Launch.OnClickReturn, DoClose);
        RefreshUI();
    }

    protected override void OnOpen()
    {
        base.OnOpen();
        // Shows one dot per record, up to MaxTgeNum. For example, 2 records show dots 1 and 2, and
        // 5 records show all three. The single-record entry points hide wdtMore, so a list left
        // over from earlier paging is not seen there.
        for (int i = 0; i < MaxTgeNum; ++i)
        {
            tgeList[i].gameObject.SetActive(i < damageRecordInfoList.Count);
        }
        gridTge.repositionNow = true;
    }

    protected override void OnPreClose()
    {
        base.OnPreClose();
        EventDelegate.Remove(Launch.OnClickReturn, DoClose);
    }

    //战斗结算界面打开的
    public void OpenResultInfo(DamageRecordInfo info, bool showServer, bool showShare)
    {        
        SetData(info);
        
        wdtMore.gameObject.SetActive(false);
        lblAttackServerName.gameObject.SetActive(showServer);
        lblDefenseServerName.gameObject.SetActive(showServer);

        // Share is offered only when the caller asks for it, VersionMgr reports support and
        // closeShareWX is not set.
        btnShare.gameObject.SetActive(showShare && PluginSingleton<VersionMgr>.Instance.supportShare && !PluginSingleton<VersionMgr>.Instance.closeShareWX);
        DoOpen();
    }

    //连续胜利战斗结算界面打开
    public void OpenResultInfoList(List<DamageRecordInfo> _damageRecordInfoList, bool showServer)
    {
         wdtMore.gameObject.SetActive(true);
         lblAttackServerName.gameObject.SetActive(showServer);
         lblDefenseServerName.gameObject.SetActive(showServer);
         btnShare.gameObject.SetActive(false);
         damageRecordInfoList = _damageRecordInfoList;

         // On an empty list the window is not opened, but the visibility changes above have
         // already been applied.
         if(damageRecordInfoList.Count == 0)
         {
             Debug.LogError("数组为空");
             return;
         }

         // Shows the first record. SelectList refreshes the UI before DoOpen.
         SelectList(0);
         DoOpen();
    }

    private void SelectList(int index = 0)
    {
        // Out-of-range indexes are ignored, so paging stops at either end.
        if (index < 0 || damageRecordInfoList.Count <= index) //选中的索引超出范围
            return;

        curSelectIndex = index;
        // The left arrow is hidden on the first record and the right arrow on the last; with one
        // record both are hidden.
        btnLeft.gameObject.SetActive(index != 0);
        btnRight.gameObject.SetActive(index != damageRecordInfoList.Count - 1);

        SetData(damageRecordInfoList[index]);
        //刷新点状组件
        for (int i = 0; i < MaxTgeNum; ++i)
            tgeList[i].value = false;
        // Pages past the dot count keep the last dot lit. With 5 records, index 0 lights dot 1,
        // index 1 lights dot 2, and indexes 2 to 4 light dot 3.
        tgeList[Mathf.Min(index, MaxTgeNum - 1)].value = true;

        //刷新界面
        RefreshUI();
    }

    private void OnLeftClick()
    {
        SelectList(curSelectIndex - 1);
    }

    private void OnRightClick()
    {
        SelectList(curSelectIndex + 1);
    }

    private void OnShareClick()
    {
        if(!PluginSingleton<VersionMgr>.Instance.supportShare)
        {
            Debug.LogError("不支持分享");
            return;
        }
        //1.截屏
        string shotName = "pictureshare.png";
        // The capture is not finished within this call, so the request below is sent a frame
        // later, once the file at picPath is written.
        Application.CaptureScreenshot(shotName);

        // The title and the win or lose text come from the language table, chosen by isWin of the
        // record last loaded.
        string title = RefLanguage.GetLang("ShareTitle");
        string description = isWin ? RefLanguage.GetLang("ShareWinContent") : RefLanguage.GetLang("ShareLoseContent");
        string picPath = Application.persistentDataPath + "/" + shotName;
        string urlStirng = "";


        // The fields are joined with the @launchShare@ separator behind a fixed prefix and passed
        // to ThirdPlatformMgr as they are.
        string strContent = string.Format("29_{0}@launchShare@{1}@launchShare@{2}@launchShare@{3}", title, description,
            picPath, urlStirng);
        // The coroutine runs on the share button's MonoBehaviour, so the delayed send is dropped
        // if that object is deactivated before the next frame.
        btnShare.StartCoroutine(SendShareAfterCapture(strContent));

    }

    private System.Collections.IEnumerator SendShareAfterCapture(string strContent)
    {
        // Yielding 0 waits one frame before the request goes to the SDK.
        yield return 0;
        PluginSingleton<ThirdPlatformMgr>.Instance.getSDKConfig(strContent);
    }
    #region 战报展示

    /// <summary>
    /// Copies one record's header fields and builds new damage lists from the values of its two
    /// dictionaries, in their enumeration order. The labels only change when RefreshUI runs.
    /// </summary>
    private void SetData(DamageRecordInfo info)
    {
        this.attackName = info.attackName;
        this.defenseName = info.defenseName;
        this.attackServerName = info.attackServerName;
        this.defenseServerName = info.defenseServerName;
        this.attackBattleScore = info.attackBattleScore;
        this.defenseBattleScore = info.defenseBattleScore;
        this.isWin = info.isWin;

        attackDamageInfoList.Clear();
        defenerDamageInfoList.Clear();
        attackDamageInfoList = new List<DamageInfo>(info.atkDamageList.Values);
        defenerDamageInfoList = new List<DamageInfo>(info.defDamageList.Values);
       
    }

    public void OpenRecoredInfo(FightReviewInfo.data _data, bool showServer)
    {
        wdtMore.gameObject.SetActive(false);
        // A result of 0 is shown as an attacker win.
        isWin = _data.result == 0;

        // Without both sides, a notice is shown and the window stays closed; fields set above keep
        // their new values.
        if(_data.challenger==null ||  _data.defender==null)
        {
            GameMessage.ShowMessage("NotFindFightData");
            return;
        }
        attackName = _data.challenger.name;
        defenseName = _data.defender.name;
        lblAttackServerName.gameObject.SetActive(showServer);
        lblDefenseServerName.gameObject.SetActive(showServer);
        // Server labels show the text LoginMgr returns for each side's serverId.
        attackServerName = Singleton<LoginMgr>.Instance.GetIdAndServerName(_data.challenger.serverId);
        defenseServerName = Singleton<LoginMgr>.Instance.GetIdAndServerName(_data.defender.serverId);

        attackBattleScore = _data.challenger.power;
        defenseBattleScore = _data.defender.power;

        btnShare.gameObject.SetActive(false);
        // 伤害信息
        attackDamageInfoList.Clear();
        defenerDamageInfoList.Clear();

        // 传回来就是排序过的
        int itemCnt = _data.damageInfo.items.Count;
        for (int i = 0; i < itemCnt; i++)
        {
            FightReviewItem.data item = _data.damageInfo.items[i];

            // Null items are skipped but still use up an index, so the sids can have gaps.
            if (item == null)
                continue;

            DamageInfo data = new DamageInfo();
            // attackerSid takes the item index, which keeps the keys unique within each side's row
            // dictionary.
            data.attackerSid = i; 
            data.resultValue = item.damage;
            data.cardId = item.cardId;
            data.cardInfo = new CardInfo();
            // A fresh CardInfo is built from the card id and quality, and then star and level are
            // set on it for the row.
            data.cardInfo.SetRefData(data.cardId, item.quality);
            data.cardInfo.starLevel = item.star;
            data.cardInfo.level = item.level;

            // 0 表示为进攻方
            if (item.camp == 0)
            {
                attackDamageInfoList.Add(data);
            }
            else
            {
                defenerDamageInfoList.Add(data);
            }
        }
        // This path opens without SetData; RefreshUI in OnPreOpen reads the fields filled here.
        DoOpen();
    }
    // 刷新界面
    private void RefreshUI()
    {
        // All four name fields must be non-null here, since ToString is called on each.
        lblAttackName.text = attackName.ToString();
        lblDefenseName.text = defenseName.ToString();

        lblAttackServerName.text = attackServerName.ToString();
        lblDefenseServerName.text = defenseServerName.ToString();

        // A power of 0 leaves the label empty. Otherwise the number follows the localized prefix.
        lblAttackBattleScore.text = (attackBattleScore != 0) ? RefLanguage.GetLang("$Win_ArenaEnd_Power") + attackBattleScore : string.Empty;
        lblDefenseBattleScore.text = (defenseBattleScore != 0)? RefLanguage.GetLang("$Win_ArenaEnd_Power") + defenseBattleScore: string.Empty;

        // isWin is from the attacker's side, so the two sprites are always opposite.
        if (isWin)
        {
            RefIcon.SetSprite(sptAttackResult, "ArenaWin");
            RefIcon.SetSprite(sptDefenseResult, "ArenaLose");
        }
        else
        {
            RefIcon.SetSprite(sptAttackResult, "ArenaLose");
            RefIcon.SetSprite(sptDefenseResult, "ArenaWin");
        }
        #region 伤害统计相关设置

        //刷新最大伤害值
        int maxValue = 0;

        // One maximum over both sides gives all bars a shared scale. For example, attacker damages
        // 100 and 300 and a defender damage of 250 give maxValue 300. If no damage is above 0, it
        // stays 0.
        foreach (DamageInfo info in attackDamageInfoList)
        { 
            if (info.resultValue > maxValue)
                maxValue = info.resultValue;
        }
        foreach (DamageInfo info in defenerDamageInfoList)
        {
            if (info.resultValue > maxValue)
                maxValue = info.resultValue;
        }
        // 进攻方
        List<RankGroupProxy> attackerDamageProxy = new List<RankGroupProxy>(attackerDamageList.Values);
        // Existing proxies are saved to a list, and the dictionary is emptied so it can be
        // refilled under the new sids.
        attackerDamageList.Clear();

        int index = 0;
        int proxyCnt = attackerDamageProxy.Count;
        // Proxies are reused in list order, and new rows are created only past their count. For
        // example, 3 proxies and 5 infos reuse 3 rows and add 2; 3 proxies and 2 infos reuse 2
        // rows.
        foreach (DamageInfo info in attackDamageInfoList)
        {
            if (proxyCnt > index)
            {
                RankGroupProxy rankProxy = attackerDamageProxy[index];
                rankProxy.SetData(maxValue, info);
                attackerDamageList.Add(info.attackerSid, rankProxy);
            }
            else
            {
                AddAttackerInfo(maxValue, info);
            }
            index++;
        }

        // Proxies left unused, such as the third one in the 3-to-2 case, are destroyed.
        for (int i = index; i < proxyCnt; i++)
        {
            RankGroupProxy proxy = attackerDamageProxy[i];
            proxy.go.Destroy();
        }
        attackerTable.repositionNow = true;


        // 防守方
        List<RankGroupProxy> defenderDamageProxy = new List<RankGroupProxy>(defendDamageList.Values);
        // Defender rows go through the same reuse, create and destroy steps as the attacker rows.
        defendDamageList.Clear();

        int index2 = 0;
        int proxyCnt2 = defenderDamageProxy.Count;
        foreach (DamageInfo info in defenerDamageInfoList)
        {
            if (proxyCnt2 > index2)
            {
                RankGroupProxy rankProxy = defenderDamageProxy[index2];
                rankProxy.SetData(maxValue, info);
                defendDamageList.Add(info.attackerSid, rankProxy);
            }
            else
            {
                AddDefenderInfo(maxValue, info);
            }
            index2++;
        }

        for (int i = index2; i < proxyCnt2; i++)
        {
            RankGroupProxy proxy = defenderDamageProxy[i];
            proxy.go.Destroy();
        }
        defenderTable.repositionNow = true;     //重设使得立刻生效
        #endregion
        
        gridTge.repositionNow = true;

    }

    public void AddAttackerInfo(int _maxValue, DamageInfo _damageInfo)
    {
        // The clone is activated explicitly, so it shows even if the template object is inactive.
        GameObject itemObj = NGUITools.AddChild(attackerTable.gameObject, attackerPrefab);
        RankGroupProxy proxy = new RankGroupProxy(itemObj);
        proxy.go.SetActive(true);
        proxy.SetData(_maxValue, _damageInfo);
        attackerDamageList.Add(_damageInfo.attackerSid, proxy);
    }

    public void AddDefenderInfo(int _maxValue, DamageInfo _damageInfo)
    {
        GameObject itemObj = NGUITools.AddChild(defenderTable.gameObject, defenderPrefab);
        RankGroupProxy proxy = new RankGroupProxy(itemObj);
        proxy.go.SetActive(true);
        proxy.SetData(_maxValue, _damageInfo);
        defendDamageList.Add(_damageInfo.attackerSid, proxy);
    }
    #endregion 
}
