/*
 * Lets the player pick one of the buffs offered for a star level, in either the endless tower or
 * the level tower, as chosen by entrance. OpenWindow stores the star, id and entrance. OnOpen
 * fills the offered cards from the matching ref table and fills the chosen-buff slots from the
 * matching manager's progressInfo.buffIds. Clicking a card sends the selection request. When the
 * server reply arrives, the background and model are hidden, the picked card tweens into the next
 * free slot, and the other cards are hidden.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ClimbTowerBuffWindow : BaseWindowWrapper<ClimbTowerBuffWindow>
{
    private UISprite sptBg;
    
    private int star;       //星级
    private int endlessId;  //endlessId or activityTowerId
    private TowerEntranceType entrance = TowerEntranceType.Endless;
    /// <summary>
    /// Three offered cards and four chosen slots; the slot after the filled ones is where the
    /// picked card lands.
    /// </summary>
    WaitSelectProxy[] waitProxyList = new WaitSelectProxy[3];
    SelectProxy[] selectProxyList = new SelectProxy[4];
    /// <summary>
    /// Number of chosen slots filled, capped at 3, so selectProxyList[curBuffNum] stays within the
    /// four slots.
    /// </summary>
    private int curBuffNum;


    protected override void OnInitUIControlLogic()
    {
        sptBg = uiPrefab.GetChildControl<UISprite>("Spt_Bg");
        for (int i = 0, max = waitProxyList.Length; i < max; i++)
        {
            waitProxyList[i] = new WaitSelectProxy(uiPrefab.GetChildControl<Transform>("Btn_Buff" + (i + 1)).gameObject);
        }
        for (int i = 0, max = selectProxyList.Length; i < max; i++)
        {
            selectProxyList[i] = new SelectProxy(uiPrefab.GetChildControl<Transform>("Spt_selectBuff" + (i + 1)).gameObject);
        }
    }

    protected override void OnOpen()
    {
        base.OnOpen();

        // Reply handlers live from OnOpen to OnClose, so replies are handled only while the window
        // is open.
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(ProtoIndexs.FIGHTREWARD_INFOS, ProtoIndexs.S_SELECTFIGHTREWARD, OnSelectFightReward, false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(ProtoIndexs.LEVELTOWERREWARD_INFOS, ProtoIndexs.S_SELECTLEVELTOWERREWARD, OnSelectLevelTowerReward, false);
        
        // Every card and slot is hidden first, so any entry not filled below stays hidden.
        for (int i = 0, max = waitProxyList.Length; i < max; i++)
        {
            waitProxyList[i].Clear();
        }
        for (int i = 0, max = selectProxyList.Length; i < max; i++)
        {
            selectProxyList[i].Clear();
        }

        if (entrance == TowerEntranceType.Endless)
        {
            RefEndlessLevel refEndless = RefEndlessLevel.GetRef(endlessId);
            // With no ref row, the method returns before the background and model are shown again.
            if (null == refEndless)
                return;
         

            List<RefEndlessStarSkill> starlist = refEndless.GetBuffList(star);
            for (int i = 0, max = starlist.Count; i < max; i++)
            {
                waitProxyList[i].SetData(endlessId, starlist[i], entrance);
            }
            // For example, with 2 buffIds, slots 1 and 2 show them, and slot 3 is the target for
            // the next pick.
            curBuffNum = Mathf.Min(PluginSingleton<EndlessLevelMgr>.Instance.progressInfo.buffIds.Count,3);
            for (int i = 0; i < curBuffNum; i++)
            {
                int buffIds = PluginSingleton<EndlessLevelMgr>.Instance.progressInfo.buffIds[i];
                selectProxyList[i].SetData(buffIds);
            }
        }
        else
        {
            // The level tower path mirrors the endless one, reading RefLevelTower and
            // ActivityTowerMgr instead.
            RefLevelTower refLevelTower = RefLevelTower.GetRef(endlessId);
            if (null == refLevelTower)
                return; 

            List<RefEndlessStarSkill> starlist = refLevelTower.GetBuffList(star);
            for (int i = 0, max = starlist.Count; i < max; i++)
            {
                waitProxyList[i].SetData(endlessId, starlist[i], entrance);
            }
            curBuffNum = Mathf.Min(Singleton<ActivityTowerMgr>.Instance.progressInfo.buffIds.Count, 3);
            for (int i = 0; i < curBuffNum; i++)
            {
                int buffIds = Singleton<ActivityTowerMgr>.Instance.progressInfo.buffIds[i];
                selectProxyList[i].SetData(buffIds);
            }
        }

        // Shows again what an earlier selection reply hid.
        sptBg.gameObject.SetActive(true);
        GetModel().SetActive(true);
    }
    
    protected override void OnClose()
    {
        base.OnClose();
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(ProtoIndexs.FIGHTREWARD_INFOS, ProtoIndexs.S_SELECTFIGHTREWARD, OnSelectFightReward);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(ProtoIndexs.LEVELTOWERREWARD_INFOS, ProtoIndexs.S_SELECTLEVELTOWERREWARD, OnSelectLevelTowerReward);

    }

    void OnSelectFightReward(CrystalNetClient.NetworkPacket _msg)
    {
        c2g.S_SelectFightReward.data packetData = _msg.GetPacketData<c2g.S_SelectFightReward.data>();
        int buffId = packetData.buffId;
        
        // 播放动手
        sptBg.gameObject.SetActive(false);
        GetModel().SetActive(false);
        // 播放动画
        for (int i = 0; i < waitProxyList.Length; i++)
        {
            // Cards are matched on the skill ID; cards with no skill or a different ID are hidden.
            if (waitProxyList[i].refStarSkill != null && waitProxyList[i].refStarSkill.ID == buffId)
            {
                waitProxyList[i].MoveTo(selectProxyList[curBuffNum].GetPosition());
            }
            else
            {
               
                waitProxyList[i].Clear();
            }
        }
    }

    /// <summary>
    /// Same steps as OnSelectFightReward, for the level tower reply packet.
    /// </summary>
    void OnSelectLevelTowerReward(CrystalNetClient.NetworkPacket _msg)
    {
        c2g.S_SelectLevelTowerReward.data packetData = _msg.GetPacketData<c2g.S_SelectLevelTowerReward.data>();
        int buffId = packetData.buffId;
        // 播放动手
        sptBg.gameObject.SetActive(false);
        GetModel().SetActive(false);
        // 播放动画
        for (int i = 0; i < waitProxyList.Length; i++)
        {
                
            if (waitProxyList[i].refStarSkill != null && waitProxyList[i].refStarSkill.ID == buffId)
            {
                waitProxyList[i].MoveTo(selectProxyList[curBuffNum].GetPosition());
            }
            else
            {
               
                waitProxyList[i].Clear();
            }
        }
    }

    public void OpenWindow(int _star, int _endlessId, TowerEntranceType _entrance)
    {
        star = _star;
        endlessId = _endlessId;
        entrance = _entrance;
        DoOpen();
    }
}
/// <summary>
/// Wraps one offered buff card: its icons and text, its click trigger, and the position and scale
/// tweens used when it is picked.
/// </summary>
public class WaitSelectProxy
{
    public RefEndlessStarSkill refStarSkill;
    private GameObject go;
    private int levelId;
    private UIEventTrigger btnSelect;
    private UISprite sptBg;
    private UISprite sptIcon;
    private UILabelEx lblDesc;

    private TweenPosition tweenPosition;
    private TweenScale tweenScale;
    private TowerEntranceType entrance;

    public WaitSelectProxy(GameObject _go)
    {
        go = _go;
        // The click trigger is added if the object lacks one. Both tweens must already be on the
        // object, since they are used without null checks.
        btnSelect = NGUITools.AddMissingComponent<UIEventTrigger>(go);
        tweenPosition = go.GetComponent<TweenPosition>();
        tweenScale = go.GetComponent<TweenScale>();
        sptBg = go.GetChildControl<UISprite>("Spt_Bg");
        sptIcon = go.GetChildControl<UISprite>("Spt_Icon");
        lblDesc = go.GetChildControl<UILabelEx>("Lbl_Content");

        tweenPosition.enabled = false;
        tweenScale.enabled = false;
    }

    public void SetData(int _levelId, RefEndlessStarSkill _refStarSkill, TowerEntranceType _entrance)
    {
        //重置
        tweenPosition.ResetToBeginning();
        tweenScale.ResetToBeginning();
        // After rewinding, the tweens are stopped, so the card sits at its start until MoveTo
        // plays them.
        tweenPosition.enabled = false;
        tweenScale.enabled = false;
        entrance = _entrance;

        // Set replaces the click list, so repeated SetData calls do not stack handlers. Clear and
        // MoveTo remove the handler again.
        EventDelegate.Set(btnSelect.onClick, OnSelectClick);

        levelId = _levelId;
        refStarSkill = _refStarSkill;
        // A null skill hides the card.
        if (null == refStarSkill)
        {
            Clear();
            return;
        }
        go.gameObject.SetActive(true);
        RefIcon.SetSprite(sptBg, refStarSkill.GetBgIconId());
        RefIcon.SetSprite(sptIcon, refStarSkill.GetIconId());
        lblDesc.text = refStarSkill.GetDesc();
        lblDesc.enabled = true;
    }

    void OnSelectClick()
    {
        // The request goes to the endless or the level-tower call, chosen by the entrance stored
        // in SetData, with levelId and the skill ID.
        if (entrance == TowerEntranceType.Endless)
        {
            Singleton<CombatMgr>.Instance.Send_SelectFightReward(levelId, refStarSkill.ID);
        }
        else
        {
            Singleton<CombatMgr>.Instance.Send_SelectLevelTowerReward(levelId, refStarSkill.ID);
        }
       
    }

    public void Clear()
    {
        EventDelegate.Remove(btnSelect.onClick, OnSelectClick);
        go.gameObject.SetActive(false);
    }

    public void MoveTo(Vector3 toPos)
    {
        EventDelegate.Remove(btnSelect.onClick, OnSelectClick); //点击完毕后，动画播放完前不允许点击
        tweenPosition.to = toPos;
        // The card moves to the slot's local position and scales; the description is hidden during
        // the move.
        tweenPosition.PlayForward();
        tweenScale.PlayForward();
        lblDesc.enabled = false;

        ArenaResultWindow.instance.isEscape = true;//挑战失败进入战斗界面播动效时屏蔽掉B键功能
    }
}

/// <summary>
/// One chosen-buff slot. Its background sprite sits on the slot object itself.
/// </summary>
public class SelectProxy
{
    private GameObject go;
    private UISprite sptBg;
    private UISprite sptIcon;

    public SelectProxy(GameObject _go)
    {
        go = _go;
        sptBg = go.GetComponent<UISprite>();
        sptIcon = go.GetChildControl<UISprite>("Spt_Icon");
    }

    public void SetData(int selectId)
    {
        // The id is looked up in RefEndlessStarSkill for both tower types; an unknown id hides the
        // slot.
        RefEndlessStarSkill refStarSkill = RefEndlessStarSkill.GetRef(selectId);
        if (null == refStarSkill)
        {
            Clear();
            return;
        }

        go.gameObject.SetActive(true);
        RefIcon.SetSprite(sptBg, refStarSkill.GetBgIconId());
        RefIcon.SetSprite(sptIcon, refStarSkill.GetIconId());
    }

    public void Clear()
    {
        go.gameObject.SetActive(false);
    }

    public Vector3 GetPosition()
    {
        // This local position is used as the tween target for a picked card.
        return go.transform.localPosition;
    }
}
