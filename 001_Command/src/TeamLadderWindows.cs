/*
 * Provides the ladder-arena team screens. LadderTeamGroup shows one team slot with its power and
 * lets the player swap two teams by tapping the order button on one slot and then another. A swap
 * exchanges the entries in LadderArenaMgr.ladderTeamList and saves the list to the server.
 * TeamArenaSearchWindow counts down, then shows either a not-found tip or the rival window
 * depending on ArenaCombatMgr.fightID. TeamArenaRivalWindow shows the opponent and starts the
 * fight after 10 seconds unless the player acts first. Both windows add their countdown to
 * WindowManager.onUpdate before opening and remove it before closing.
 */
using UnityEngine;

public class LadderTeamGroup : UITeamViewGroup
{
    //槽位排序属性
    public static LadderTeamGroup sortingSelect = null;

    //需要绑定的脚本
    public UIButton     sorting;
    public UISprite     viewIndex;
    public UILabelEx    teamPower;
    public TweenRotation rotateSort;
    public Transform    select;

    //视图模式
    public static ViewMode viewMode;

    //初始函数
    public override void InitGroup(GameObject _parent)
    {
        base.InitGroup(_parent);
        sorting = parent.GetChildControl<UIButton>("Btn_Order");
        rotateSort = _parent.GetChildControl<TweenRotation>("Btn_Order");
        teamPower = _parent.GetChildControl<UILabelEx>("Lbl_Power");
        viewIndex = parent.GetChildControl<UISprite>("Spt_Num");
        select = _parent.GetChildControl<Transform>("Spt_Selected");
    }

    //刷新方法
    public override void SetGroupValue(CardTeamData _teamData)
    {
        base.SetGroupValue(_teamData);
        if (_teamData == null) return;
        EventDelegate.Add(sorting.onClick, SortPointTeam);

        if (teamPower != null)
            teamPower.text = _teamData.GetTeamPower().ToString();
    }

    //转化视图模式
    public void ChangeViewMode(ViewMode _viewMode)
    {
        viewMode = _viewMode;
        // Changing mode cancels any pending swap and stops the order-button rotation.
        sortingSelect = null;
        rotateSort.enabled = false;
        rotateSort.Play(false);
        // The order button is shown only in Set mode and the number sprite only in View mode.
        sorting.gameObject.SetActive(_viewMode == ViewMode.ViewMode_Set);
        viewIndex.gameObject.SetActive(_viewMode == ViewMode.ViewMode_View);
        if(select != null)
        {
            select.gameObject.SetActive(false);
        }
    }

    //排序强化队伍位置到指定位置
    private void SortPointTeam()
    {
        // A second tap on another slot performs the swap. Tapping the already selected slot again
        // does nothing and keeps it selected.
        if(sortingSelect != null)
        {
            if (sortingSelect != this)
            {
                //交换两个项目的位置
                int indexA = System.Array.IndexOf(PluginSingleton<LadderArenaMgr>.Instance.ladderTeamList, sortingSelect.teamData);
                int indexB = System.Array.IndexOf(PluginSingleton<LadderArenaMgr>.Instance.ladderTeamList, teamData);
                
                CardTeamData temp = PluginSingleton<LadderArenaMgr>.Instance.ladderTeamList[indexA];
                PluginSingleton<LadderArenaMgr>.Instance.ladderTeamList[indexA] = PluginSingleton<LadderArenaMgr>.Instance.ladderTeamList[indexB];
                PluginSingleton<LadderArenaMgr>.Instance.ladderTeamList[indexB] = temp;
                
                //发送协议给服务器
                PluginSingleton<LadderArenaMgr>.Instance.Send_SaveLadderTeamList();

                if (sortingSelect.select != null)
                    sortingSelect.select.gameObject.SetActive(false);
                // Clears the selection so that the next tap starts a new swap.
                sortingSelect = null;
            }
        }
        else
        {
            // The first tap marks this slot and asks TeamArenaWindow to play its rotate effect.
            sortingSelect = this;
            BaseWindowWrapper<TeamArenaWindow>.instance.RotateSort();
            if(select != null)
            {
                select.gameObject.SetActive(true);
            }
        }
    }
}

//搜索对手窗口
public class TeamArenaSearchWindow : BaseWindowWrapper<TeamArenaSearchWindow>
{
    private UIButton cancelFight;
    private GameObject effect;
    
    //倒计时
    private float cutdownTime;

    //初始化组件
    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();
        cancelFight = uiPrefab.GetChildControl<UIButton>("Btn_Cancel");
        EventDelegate.Add(cancelFight.onClick, OnReturn);
        effect = uiPrefab.GetChildControl<Transform>("Effect").gameObject;
    }

    //窗口开启
    protected override void OnPreOpen()
    {
        base.OnPreOpen();
        // With fightID at 0 or below, the full 5 seconds pass before the not-found tip. Otherwise
        // a random 3 to 5 seconds pass before the rival window.
        if (Singleton<ArenaCombatMgr>.Instance.fightID <= 0)
            cutdownTime = 5;
        else
            cutdownTime = Random.Range(3f, 5f);

        UIWidgetEffect.BeginEffect(this, "UI_magnifier", effect);
        EventDelegate.Add(WindowManager.Instance.onUpdate, CutDown);
    }

    //窗口关闭
    protected override void OnPreClose()
    {
        base.OnPreClose();
        EventDelegate.Remove(WindowManager.Instance.onUpdate, CutDown);
    }

    //倒计时
    private void CutDown()
    {
        // Uses NGUI RealTime, so the countdown is not affected by Time.timeScale.
        cutdownTime -= RealTime.deltaTime;
        if(cutdownTime <= 0)
        {
            // Closing runs OnPreClose, which removes CutDown from onUpdate so it does not fire
            // again.
            DoClose();
            if(Singleton<ArenaCombatMgr>.Instance.fightID <= 0)
            {
                BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("LadderArena_NotSearch"));
            }
            else
            {
                //显示比赛对手
                BaseWindowWrapper<TeamArenaRivalWindow>.Open();
            }
        }
    }
}

//战斗对手窗口
public class TeamArenaRivalWindow : BaseWindowWrapper<TeamArenaRivalWindow>
{
    //对手玩家组件
    private VIPGroup        vipGroup = new VIPGroup();
    private UIPlayerGroup   playerGroup = new UIPlayerGroup();

    //倒计时
    private UILabelEx       time;
    private float           cutdownTime;
    private UIButton        enterFight;
    private UIButton        giveUp;

    //初始数据
    protected override void OnInitCfg()
    {
        base.OnInitCfg();
        recordOpen = false;
        recordClose = false;
    }

    //初始化组件
    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();
        vipGroup.InitGroup(uiPrefab.GetChildControl<Transform>("Spt_Vip").gameObject);
        playerGroup.InitGroup(uiPrefab.GetChildControl<Transform>("Prefab_PlayerGroup").gameObject);
        time = uiPrefab.GetChildControl<UILabelEx>("Lbl_Time");
        enterFight = uiPrefab.GetChildControl<UIButton>("Btn_EnterFight");
        giveUp = uiPrefab.GetChildControl<UIButton>("Btn_GiveUp");
        EventDelegate.Add(enterFight.onClick, EnterFight);
        EventDelegate.Add(giveUp.onClick, GiveUpFight);
    }

    //开启窗口
    protected override void OnPreOpen()
    {
        base.OnPreOpen();
        // ArenaCombatMgr.defenderInfo must already hold the opponent before this window opens.
        vipGroup.SetVipGroup(Singleton<ArenaCombatMgr>.Instance.defenderInfo.vipLevel);
        playerGroup.SetGroupValue(Singleton<ArenaCombatMgr>.Instance.defenderInfo);
        cutdownTime = 10f;
        // Starts the label at "10.00", and CutDown updates it every frame.
        time.text = GameMessage.GetLang("LadderArena_CutDown",string.Format("{0:F2}", cutdownTime));
        EventDelegate.Add(WindowManager.Instance.onUpdate, CutDown);
    }

    //窗口关闭
    protected override void OnPreClose()
    {
        base.OnPreClose();
        EventDelegate.Remove(WindowManager.Instance.onUpdate, CutDown);
    }

    //倒计时
    private void CutDown()
    {
        cutdownTime -= RealTime.deltaTime;
        if(cutdownTime <= 0)
        {
            // When time runs out, the same fight request is sent as from EnterFight.
            Singleton<ArenaCombatMgr>.Instance.Send_BeginLadderArenaFight();
            DoClose();
        }
        else
        {
            time.text = GameMessage.GetLang("LadderArena_CutDown", string.Format("{0:F2}", cutdownTime));
        }
    }

    //进入战斗
    private void EnterFight()
    {
        Singleton<ArenaCombatMgr>.Instance.Send_BeginLadderArenaFight();
        DoClose();
    }

    //放弃战斗
    private void GiveUpFight()
    {
        // Asks for confirmation. Confirming sends the give-up request, and the other choice does
        // nothing. This window is not closed here, so its countdown keeps running.
        BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("GiveUpFight"), Singleton<ArenaCombatMgr>.Instance.SendLadderArenaGiveUp, UnityEngineExtends.DoNothing);
    }
}
