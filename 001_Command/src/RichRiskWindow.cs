/*
 * Runs a board-game map screen: the player rolls a normal dice or picks a number with a lucky
 * dice, chooses among the target nodes, and an avatar walks the path before the landed node's
 * outcome is shown. Initialization binds controls and builds a grid of cell transforms. Opening
 * registers network handlers and asks for move info, and closing removes them again. Server
 * replies drive the flow: a dice result plays a 3D dice and then calls CheckTargetNode, and a
 * selection reply builds the reward list and then calls BeginMoveAvatar. The iTween callbacks
 * OnMoving and OnMoveEnd then lead to RefreshCurrentNode(true) and ViewReward. Game state is read
 * from the RichRiskMgr singleton and shown through pooled NodeGroup views placed by y and x in
 * nodeTransMap.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


/// <summary>
/// NodeGroup reads nodeTransMap and selectList through RichRiskWindow.instance, so those fields
/// must be filled on that same instance before any node is bound or clicked.
/// </summary>
public class RichRiskWindow : BaseWindowWrapper<RichRiskWindow> {
    GameObject          effectGo;

    /// <summary>
    /// 规则
    /// </summary>
    UIButton            btnRule;
    /// <summary>
    /// 领取积分奖励
    /// </summary>
    UIButton btnDaily;
    /// <summary>
    /// 当前积分
    /// </summary>
    UILabelEx           score;
    /// <summary>
    /// Shown only while CanFetchRewardCount() returns more than zero.
    /// </summary>
    UILabelEx           dailyTag;
    /// <summary>
    /// Floating "+N" label played when the score rises. Its tween-finish callback writes the new
    /// total, so the score label updates only after the effect ends.
    /// </summary>
    UILabelEx scoreAddEffect;
    /// <summary>
    /// 积分排行榜 
    /// </summary>
    UIButton btnRank;
    /// <summary>
    /// 当前排名
    /// </summary>
    UILabelEx lblRank;
    /// <summary>
    /// 进入关卡
    /// </summary>
    UIButton btnBarrier;
    /// <summary>
    /// 购买
    /// </summary>
    UIButton btnShop;

    /// <summary>
    /// 使用幸运骰子
    /// </summary>
    UIButton luckyDice;
    /// <summary>
    /// 剩余幸运骰子数
    /// </summary>
    UILabelEx luckyNumber;
    /// <summary>
    /// Sub-panel holding the six fixed-number buttons. It is added to subUIPanels so it is handled
    /// with the window's own panels.
    /// </summary>
    UIPanel numberPanel;
    /// <summary>
    /// Slides the number buttons. It is rewound at init and played in reverse when lucky dice run
    /// out, with luckyDice hidden once that reverse play finishes.
    /// </summary>
    TweenPosition numberTween;
    /// <summary>
    /// Button index i moves i+1 steps, so Btn_Num1 through Btn_Num6 send lucky-dice values 1
    /// through 6.
    /// </summary>
    UIButton[] btnNumber = new UIButton[6];

    /// <summary>
    /// 使用骰子
    /// </summary>
    UIButton normalDice;
    /// <summary>
    /// 剩余次数
    /// </summary>
    UILabelEx freeTimes;
    /// <summary>
    /// 骰子价格
    /// </summary>
    UILabelEx dicePrice;

    /// <summary>
    /// Chapter description line, hidden when the chapter has no description text.
    /// </summary>
    UILabelEx sectionTip;
    /// <summary>
    /// Template row cloned into eventTipTable, one row per active buff. eventTipList only grows;
    /// surplus rows are hidden, not destroyed.
    /// </summary>
    GameObject eventTipPrefab;
    UITable eventTipTable;
    List<EventGroup> eventTipList = new List<EventGroup>();

    /// <summary>
    /// Moved by iTween along the walk path and placed directly on snaps. Positions are in mapRoot's
    /// local space.
    /// </summary>
    Transform avatarTrans;
    /// <summary>
    /// Render target for the player's model preview, which is created lazily in RefreshCurrentNode
    /// and destroyed in OnClose.
    /// </summary>
    UITexture avatar;
    ModelPreview preview;

    Transform mapRoot;
    /// <summary>
    /// Background that is shifted by a node's offset to bring the current node into view.
    /// </summary>
    Transform scorllTrans;
    UIPanel mapPanel;

    /// <summary>
    /// Per-type templates, hidden at init and cloned under grid cells by RefreshNodeList.
    /// </summary>
    GameObject startPrefab;
    GameObject endPrefab;
    GameObject luckyPrefab;
    GameObject eventPrefab;
    GameObject barrierPrefab;
    GameObject rewardPrefab;
    GameObject shopPrefab;
    GameObject transferPrefab;

    /// <summary>
    /// Indexed as [y][x], filled for y from 0 to RichRiskMaxHeight-1 and x from 0 to
    /// RichRiskMaxWidth-1. Any node coordinate outside that range throws KeyNotFoundException
    /// wherever it is looked up.
    /// </summary>
    Dictionary<int, Dictionary<int, Transform>> nodeTransMap = new Dictionary<int, Dictionary<int, Transform>>();

    /// <summary>
    /// The start and end nodes have one view each, created at init. The other node types use the
    /// pooled lists below, which grow on demand and are reused across maps.
    /// </summary>
    NodeGroup startNode = new NodeGroup();
    NodeGroup endNode = new NodeGroup();
    List<NodeGroup> luckyNodeList = new List<NodeGroup>();
    List<NodeGroup> eventNodeList = new List<NodeGroup>();
    List<NodeGroup> barrierNodeList = new List<NodeGroup>();
    List<NodeGroup> rewardNodeList = new List<NodeGroup>();
    List<NodeGroup> shopNodeList = new List<NodeGroup>();
    List<NodeGroup> transferNodeList = new List<NodeGroup>();
    /// <summary>
    /// Filled from startNode's own instance as the template, since there is no separate empty-node
    /// prefab.
    /// </summary>
    List<NodeGroup> emptyNodeList = new List<NodeGroup>();

    /// <summary>
    /// Rebuilt on every RefreshMapView, start and end first. GetNodeGroup searches it by reference,
    /// so node lookups only work for nodes of the map last drawn.
    /// </summary>
    List<NodeGroup> allNodeList = new List<NodeGroup>();

    /// <summary>
    /// 当前可选的节点
    /// </summary>
    List<RichRiskNode> selectList = new List<RichRiskNode>();
    /// <summary>
    /// Filled by the select-node reply before the walk starts and read by ViewReward when the walk
    /// ends. It is only replaced, never cleared, so it holds the last selection's prize.
    /// </summary>
    List<RewardStruct> rewardList = new List<RewardStruct>();
    /// <summary>
    /// World-space anchors the 3D dice tweens from and to.
    /// </summary>
    Transform dicePosEnd;
    Transform dicePosStart;
    /// <summary>
    /// Null means there is no baseline yet. It is reset in OnPreOpen so the first refresh after
    /// opening writes the score directly instead of playing a "+N" effect.
    /// </summary>
    int? scoreOld = null;
    /// <summary>
    /// Avatar local position from the previous OnMoving call. The difference to the current
    /// position gives the facing direction.
    /// </summary>
    Vector3 avatarPos = Vector3.zero;
    /// <summary>
    /// Runs once per window instance. It binds controls by child path, wires button handlers,
    /// builds the cell grid and hides the templates. It must finish before any refresh, because
    /// every refresh indexes nodeTransMap and the pools.
    /// </summary>
    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();
        effectGo = uiPrefab.GetChildControl<Transform>("Spt_Bg").gameObject;
        btnRule = uiPrefab.GetChildControl<UIButton>("Btn_Rule");
        EventDelegate.Add(btnRule.onClick, () =>
        {
            BaseWindowWrapper<RuleWindow>.instance.OpenWindow(RuleType.RichRisk);
        });
        btnDaily = uiPrefab.GetChildControl<UIButton>("Btn_Reward");
        score = uiPrefab.GetChildControl<UILabelEx>("Btn_Reward/Lbl_Info");
        dailyTag= uiPrefab.GetChildControl<UILabelEx>("Btn_Reward/Lbl_Tag");
        scoreAddEffect = uiPrefab.GetChildControl<UILabelEx>("Btn_Reward/Prefab_Add");
        // When the "+N" tween ends, RefrechScoreText writes the new total and updates scoreOld.
        // The label is then hidden and rewound so the next BeginTween plays from the start.
        scoreAddEffect.gameObject.TweenFinishAction(true, () =>
        {
            RefrechScoreText();
            scoreAddEffect.gameObject.SetActive(false);
            scoreAddEffect.gameObject.ResetTween(true);
        });
        EventDelegate.Add(btnDaily.onClick, () =>
        {
            BaseWindowWrapper<RichRiskRewardWindow>.Open();
        });
        btnRank = uiPrefab.GetChildControl<UIButton>("Btn_Rank");
        lblRank= uiPrefab.GetChildControl<UILabelEx>("Btn_Rank/Lbl_Rank");
        EventDelegate.Add(btnRank.onClick, () =>
        {
            BaseWindowWrapper<RichRiskRankWindow>.Open();
        });
        btnBarrier = uiPrefab.GetChildControl<UIButton>("Btn/Btn_Boss");
        EventDelegate.Add(btnBarrier.onClick, () =>
        {
            OnClickBarrier();
        });
        btnShop= uiPrefab.GetChildControl<UIButton>("Btn/Btn_Mall");
        EventDelegate.Add(btnShop.onClick, () =>
        {
            // Opens the shop for the manager's current node; the button is only visible while
            // standing on a shop with no moves pending.
            BaseWindowWrapper<RichRiskShopWindow>.instance.OpenShop(PluginSingleton<RichRiskMgr>.Instance.currentNode);
        });
        ///////////////////////////骰子
        luckyDice = uiPrefab.GetChildControl<UIButton>("Btn_ControlGo");
        luckyNumber = uiPrefab.GetChildControl<UILabelEx>("Btn_ControlGo/Lbl_Num");
        numberPanel = uiPrefab.GetChildControl<UIPanel>("Btn_ControlGo/Numbers");
        numberTween = uiPrefab.GetChildControl<TweenPosition>("Btn_ControlGo/Numbers/Numbers");
        // Rewound so the strip starts in its forward pose, which the later PlayReverse animates
        // out of.
        numberTween.ResetToBeginning();
        for (int i = 0; i < btnNumber.Length; i++)
        {
            btnNumber[i] = uiPrefab.GetChildControl<UIButton>("Btn_ControlGo/Numbers/Numbers/Btn_Num" + (i + 1));
            // Copied per iteration because a C# for-loop variable is shared by all closures;
            // capturing i directly would make every button send 6.
            int moveCount = i + 1;
            EventDelegate.Add(btnNumber[i].onClick, () =>
            {
                UseDice(true, moveCount);
            });
        }

        normalDice= uiPrefab.GetChildControl<UIButton>("Btn_Go");
        freeTimes = uiPrefab.GetChildControl<UILabelEx>("Btn_Go/Lbl_Free");
        dicePrice = uiPrefab.GetChildControl<UILabelEx>("Btn_Go/Lbl_Cost");
        EventDelegate.Add(normalDice.onClick, () =>
        {
            // The normal dice always sends 0, because the step count is only chosen for lucky
            // dice.
            UseDice(false, 0);
        });
        sectionTip = uiPrefab.GetChildControl<UILabelEx>("Lbl_ScoreBuff");
        eventTipPrefab = uiPrefab.GetChildControl<Transform>("MutiTip/Prefab_Reward").gameObject;
        eventTipPrefab.SetActive(false);
        eventTipTable = uiPrefab.GetChildControl<UITable>("MutiTip");
        eventTipList.Clear();
        mapRoot= uiPrefab.GetChildControl<Transform>("Container_Map");
        scorllTrans = uiPrefab.GetChildControl<Transform>("PanelBg/Texture_BG");
        avatarTrans = uiPrefab.GetChildControl<Transform>("Container_Map/Avater");
        avatar = uiPrefab.GetChildControl<UITexture>("Container_Map/Avater/Avater");
        mapPanel = uiPrefab.GetChildControl<UIPanel>("Container_Map/Map");
        // Child paths follow Line{j}/Row{i}, so j is the node's y and i its x. For example, node
        // (x 2, y 1) is "Container_Map/Map/Line1/Row2".
        for (int j = 0; j < GeneralDefine.Instance.RichRiskMaxHeight; j++)
        {
            nodeTransMap[j] = new Dictionary<int, Transform>();
            for (int i = 0; i < GeneralDefine.Instance.RichRiskMaxWidth; i++)
            {
                string path = string.Format("Container_Map/Map/Line{0}/Row{1}", j, i);
                nodeTransMap[j][i] = uiPrefab.GetChildControl<Transform>(path);
            }
        }
        dicePosEnd = uiPrefab.GetChildControl<Transform>("DicePosEnd");
        dicePosStart = uiPrefab.GetChildControl<Transform>("DicePosStart");

        // Pools are emptied here only. RefreshNodeList refills them on demand and afterwards
        // reuses what they hold.
        luckyNodeList.Clear();
        eventNodeList.Clear();
        barrierNodeList.Clear();
        rewardNodeList.Clear();
        shopNodeList.Clear();
        transferNodeList.Clear();
        emptyNodeList.Clear();

        startPrefab = uiPrefab.GetChildControl<Transform>("Container_Type/Prefab_Start").gameObject;
        endPrefab = uiPrefab.GetChildControl<Transform>("Container_Type/Prefab_EndReward").gameObject;
        luckyPrefab = uiPrefab.GetChildControl<Transform>("Container_Type/Prefab_LuckDice").gameObject;
        eventPrefab = uiPrefab.GetChildControl<Transform>("Container_Type/Prefab_Things").gameObject;
        barrierPrefab = uiPrefab.GetChildControl<Transform>("Container_Type/Prefab_BadMan").gameObject;
        rewardPrefab = uiPrefab.GetChildControl<Transform>("Container_Type/Prefab_Reward").gameObject;
        shopPrefab = uiPrefab.GetChildControl<Transform>("Container_Type/Prefab_Shop").gameObject;
        transferPrefab= uiPrefab.GetChildControl<Transform>("Container_Type/Prefab_Transfer").gameObject;

        startPrefab.SetActive(false);
        endPrefab.SetActive(false);
        luckyPrefab.SetActive(false);
        eventPrefab.SetActive(false);
        barrierPrefab.SetActive(false);
        rewardPrefab.SetActive(false);
        shopPrefab.SetActive(false);
        transferPrefab.SetActive(false);

        // Cloned under the window root for now; SetGroupValue reparents each group under its
        // node's cell whenever data is bound.
        startNode.InitGroup(NGUITools.AddChild(uiPrefab,startPrefab));
        endNode.InitGroup(NGUITools.AddChild(uiPrefab, endPrefab));

        // Registers the map, number-strip and main panels together as this window's sub-panels.
        subUIPanels.Add(mapPanel);
        subUIPanels.Add(numberPanel);
        subUIPanels.Add(uiPanel);
    }
    /// <summary>
    /// Handlers are registered before Send_GetMoveInfo so its reply is handled by
    /// S1743_GetMoveInfo. Every registration here has a matching removal in OnPreClose.
    /// </summary>
    protected override void OnPreOpen()
    {
        base.OnPreOpen();
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(23, 64, S1740_GetRichRiskMap);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(23, 65, S1741_RichRiskDiceResult);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(23, 66, S1742_RichRiskSelectNode);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(23, 70, S1746_OnNodeChanged);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(23, 74, S174a_RichRiskActivityRank);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(23, 67, S1743_GetMoveInfo);
        WinMsg.RegisterMsg(WinMsgType.UpdateActivityCount, this.OnUpdateActivityCount);

        BaseWindowWrapper<PlayerResourceBarWindow>.instance.SwitchWindow(ToggleWindow.RichRiskBar);
        EventDelegate.Add(Launch.OnClickReturn, OnReturn);
        scoreOld = null;
        PluginSingleton<RichRiskMgr>.Instance.Send_GetMoveInfo();
        // The rank list is requested only while the rank activity icon is not in the DisAppear
        // state, matching the rank button's visibility.
        if (PluginSingleton<ActivityMgr>.Instance.GetIconShowType(ActivityType.RichRiskRank) != core.ProtoEnum.IconShowType.DisAppear)
        {
            PluginSingleton<ActivityMgr>.Instance.Send_C174a_RichRiskRankList();
        }
    }
    /// <summary>
    /// The order matters. RefreshMapView rebuilds allNodeList, which RefreshCurrentNode and
    /// CheckTargetNode need for GetNodeGroup. RefreshCurrentNode(false) snaps to the node without
    /// the tween that would trigger ViewReward.
    /// </summary>
    protected override void OnOpen()
    {
        base.OnOpen();
        UIWidgetEffect.BeginEffect(this, "UI_RichRisk_Map", uiPrefab, true).ForceBringToFront(10);
        RefreshRichRiskInfo();
        RefreshMapView();
        RefreshCurrentNode(false);
        // If moves are still pending from an earlier session, this restores the choice of target
        // nodes or sends the only choice automatically.
        CheckTargetNode();
        OnUpdateActivityCount(null);
        WinMsg.SendMsg(WinMsgType.HandleMaskInfo, new object[] { UnlockType.RichRisk.ToString() });
    }
    protected override void OnPreClose()
    {
        base.OnPreClose();
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(23, 64, S1740_GetRichRiskMap);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(23, 65, S1741_RichRiskDiceResult);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(23, 66, S1742_RichRiskSelectNode);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(23, 70, S1746_OnNodeChanged);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(23, 74, S174a_RichRiskActivityRank);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(23, 67, S1743_GetMoveInfo);
        WinMsg.UnregisterMsg(WinMsgType.UpdateActivityCount, this.OnUpdateActivityCount);

        EventDelegate.Remove(Launch.OnClickReturn, OnReturn);
    }
    /// <summary>
    /// Hands the pending moveNumber back to the manager. It then destroys every bandit node's model
    /// and the player model. Setting preview to null makes the next RefreshCurrentNode create a new
    /// one.
    /// </summary>
    protected override void OnClose()
    {
        base.OnClose();
        PluginSingleton<RichRiskMgr>.Instance.RefreshCurrentNode(PluginSingleton<RichRiskMgr>.Instance.moveNumber);
        for (int i = 0; i < barrierNodeList.Count; i++)
        {
            barrierNodeList[i].ClearNodeAvatar();
        }
        ModelPreviewManager.Instance.DestroyModelPreview(preview, avatar.gameObject, avatar);
        preview = null;
    }
    public override void OnReturn()
    {
        base.OnReturn();
    }
    /// <summary>
    /// Redraws the dice costs, lucky-dice count, score, buff rows and reward badge from the
    /// manager. Any server reply or closed sub-window that can change these calls it again.
    /// </summary>
    void RefreshRichRiskInfo() {
        // The free-count label and the price label are mutually exclusive: the free count shows
        // while normal dice remain, and the price shows once they reach zero.
        freeTimes.gameObject.SetActive(PluginSingleton<RichRiskMgr>.Instance.dice > 0);
        dicePrice.gameObject.SetActive(PluginSingleton<RichRiskMgr>.Instance.dice <= 0);
        if (PluginSingleton<RichRiskMgr>.Instance.dice > 0)
        {
            freeTimes.text = string.Format("{0}({1})", GameMessage.GetLang("Free"), PluginSingleton<RichRiskMgr>.Instance.dice);
        }
        else
        {
            // The price row is chosen by today's purchase count; for example, after two purchases
            // the price is read from the row for 2. It turns red when the player's crystals fall
            // below it.
            int buyCount = PluginSingleton<DailyRefreshValueMgr>.Instance.GetDailyRefreshValue(DailyRefresh_ValueType.RichRiskBuyDiceTime_128);
            int diceCost = RefCrystalPrice.GetRefCrystalPrice(buyCount).BuyRichRiskDicePrice;
            dicePrice.color = PluginSingleton<PlayerInforMgr>.Instance.playerInfo.crystal >= diceCost ? Color.white : Color.red;
            dicePrice.text = diceCost.ToString();
        }
        if (PluginSingleton<RichRiskMgr>.Instance.luckyDice <= 0)
        {
            // The button is animated out only if it is still visible. The one-shot onFinished
            // delegate (third argument true) hides it once the reverse slide ends, so repeated
            // refreshes don't replay it.
            if (NGUITools.GetActive(luckyDice.gameObject))
            {
                EventDelegate.Add(numberTween.onFinished, () =>
                {
                    luckyDice.gameObject.SetActive(false);
                },true);
                numberTween.PlayReverse();
            }
        }
        else
        {
            luckyDice.gameObject.SetActive(true);
        }
        luckyNumber.text = PluginSingleton<RichRiskMgr>.Instance.luckyDice.ToString();
        // A score increase shows the difference; for example, scoreOld 120 and score 150 display
        // "+30". The NGUI colour tag is red when any buff from the last move is a Dice buff and
        // green otherwise.
        if(scoreOld!=null&& PluginSingleton<RichRiskMgr>.Instance.score > scoreOld)
        {
            string color = PluginSingleton<RichRiskMgr>.Instance.buffLastMove.Exists(id => {
                    return RefRichRiskBuff.GetNodeBuff(id).BuffType == RichRiskBuffType.Dice;
            }) ? "ff0000" : "00ff00";
            scoreAddEffect.text = string.Format("[{0}]+{1}[-]", color, PluginSingleton<RichRiskMgr>.Instance.score - (int)scoreOld);
            scoreAddEffect.gameObject.SetActive(true);
            scoreAddEffect.gameObject.BeginTween(true, true);
        }
        else
        {
            // On the first refresh, or when the score did not rise, the total is written
            // immediately without the "+N" effect.
            RefrechScoreText();
        }

        // One tip row per active buff, creating rows only when the pool is short. For example,
        // three buffs with two pooled rows create one new row.
        for (int i = 0; i < PluginSingleton<RichRiskMgr>.Instance.buff.Count; i++)
        {
            if (i >= eventTipList.Count)
            {
                EventGroup group = new EventGroup();
                group.InitGroup(NGUITools.AddChild(eventTipTable.gameObject,eventTipPrefab));
                eventTipList.Add(group);
            }
            eventTipList[i].SetGroupValue(RefRichRiskBuff.GetNodeBuff(PluginSingleton<RichRiskMgr>.Instance.buff[i]));
        }
        // Rows beyond the current buff count are hidden so old buffs stop showing.
        for (int i = PluginSingleton<RichRiskMgr>.Instance.buff.Count; i < eventTipList.Count; i++)
        {
            eventTipList[i].parent.SetActive(false);
        }
        // Reposition runs after all activation changes so the table lays out only the visible
        // rows.
        eventTipTable.Reposition();
        dailyTag.gameObject.SetActive(PluginSingleton<RichRiskMgr>.Instance.CanFetchRewardCount()>0);
    }
    /// <summary>
    /// Replays the score label's tween, writes the localized score and records it as the new
    /// baseline for the next "+N" comparison.
    /// </summary>
    void RefrechScoreText()
    {
        score.gameObject.ResetTween(true);
        score.gameObject.BeginTween(true, true);
        score.text = GameMessage.GetLang("RichRiskScore", PluginSingleton<RichRiskMgr>.Instance.score);
        scoreOld = PluginSingleton<RichRiskMgr>.Instance.score;
    }
    /// <summary>
    /// Rebinds every node view to the manager's current map, sets the chapter title and
    /// description, and then restacks cell depths. It always starts by clearing allNodeList, so
    /// views bound earlier stop matching in GetNodeGroup.
    /// </summary>
    void RefreshMapView() {
        allNodeList.Clear();
        RefRichRiskChapter chapter = RefRichRiskChapter.GetRichRiskChapter(PluginSingleton<RichRiskMgr>.Instance.mapIndex);
        BaseWindowWrapper<PlayerResourceBarWindow>.instance.SetSceneTitle(GameMessage.GetLang(chapter.ChapterTitle));
        sectionTip.gameObject.SetActive(!string.IsNullOrEmpty(chapter.ChapterDesc));
        sectionTip.text = GameMessage.GetLang(chapter.ChapterDesc);

        startNode.SetGroupValue(PluginSingleton<RichRiskMgr>.Instance.mapInfo.start);
        allNodeList.Add(startNode);
        endNode.SetGroupValue(PluginSingleton<RichRiskMgr>.Instance.mapInfo.end);
        allNodeList.Add(endNode);
        RefreshNodeList(luckyNodeList, PluginSingleton<RichRiskMgr>.Instance.mapInfo.luckyNodeList, luckyPrefab);
        RefreshNodeList(eventNodeList, PluginSingleton<RichRiskMgr>.Instance.mapInfo.eventNodeList, eventPrefab);
        RefreshNodeList(barrierNodeList, PluginSingleton<RichRiskMgr>.Instance.mapInfo.barrierNodeList, barrierPrefab);
        RefreshNodeList(rewardNodeList, PluginSingleton<RichRiskMgr>.Instance.mapInfo.rewardNodeList, rewardPrefab);
        RefreshNodeList(shopNodeList, PluginSingleton<RichRiskMgr>.Instance.mapInfo.shopNodeList, shopPrefab);
        RefreshNodeList(transferNodeList, PluginSingleton<RichRiskMgr>.Instance.mapInfo.transferNodeList, transferPrefab);
        // Empty nodes are cloned from the start node's instance, so they share its layout.
        RefreshNodeList(emptyNodeList, PluginSingleton<RichRiskMgr>.Instance.mapInfo.emptyNodeList, startNode.parent);
        // The depth offset passed grows by 6 per cell, walking rows in order and, within a row,
        // from the highest x down. With width 3, row 0 cells x=2, 1, 0 get 12, 18, 24 and row 1
        // starts at 30, so later rows and lower x draw on top.
        int initDepth = 6;
        for (int j = 0; j < GeneralDefine.Instance.RichRiskMaxHeight; j++)
        {
            for(int i = GeneralDefine.Instance.RichRiskMaxWidth-1; i>=0; i--)
            {
                initDepth += 6;
                NGUITools.AdjustDepth(nodeTransMap[j][i].gameObject, initDepth);
            }
        }        
    }

    /// <summary>
    /// Matches by reference to node objects from the current map data. It returns null when no view
    /// holds that node, and callers dereference the result directly, so the node must belong to the
    /// map last drawn.
    /// </summary>
    NodeGroup GetNodeGroup(RichRiskNode _nodeData) {
        for (int i = 0; i < allNodeList.Count; i++)
        {
            if (allNodeList[i].nodeData == _nodeData)
            {
                return allNodeList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Binds data node i to pooled view i, creating views only when the pool is short. Surplus
    /// views get null, which hides them. Every bound view is appended to allNodeList.
    /// </summary>
    void RefreshNodeList(List<NodeGroup> _nodeGroupList,List<RichRiskNode> _nodeDataList,GameObject _prefab) {
        for (int i = 0; i < _nodeDataList.Count; i++)
        {
            RichRiskNode nodeData = _nodeDataList[i];
            if (i >= _nodeGroupList.Count)
            {
                NodeGroup nodeGroup = new NodeGroup();
                // New views start under their node's cell. Reused views are moved to the right
                // cell by SetGroupValue, since the same pool slot can hold a different coordinate
                // on another map.
                nodeGroup.InitGroup(NGUITools.AddChild(nodeTransMap[nodeData.y][nodeData.x].gameObject, _prefab));
                _nodeGroupList.Add(nodeGroup);
            }
            _nodeGroupList[i].SetGroupValue(nodeData);
            allNodeList.Add(_nodeGroupList[i]);
        }

        for (int i = _nodeDataList.Count; i < _nodeGroupList.Count; i++)
        {
            _nodeGroupList[i].SetGroupValue(null);
        }
    }

    /// <summary>
    /// Places the player on the manager's current node, either after a walk (smooth) or by an
    /// instant teleport-style snap. It also sets whether the shop and fight buttons show. It
    /// returns early when the manager has no current node yet.
    /// </summary>
    void RefreshCurrentNode(bool _smooth) {
        RichRiskNode nodeData= PluginSingleton<RichRiskMgr>.Instance.currentNode;
        if (nodeData == null)
        {
            return;
        }
        // The first call creates the player's model from their icon card; later calls resume the
        // idle animation that BeginMoveAvatar switched off for the walk.
        if (preview == null)
        {
            RefCard cardData = RefCard.GetCardData(PluginSingleton<PlayerInforMgr>.Instance.playerInfo.iconId);
            preview = ModelPreviewManager.Instance.CreateModelPreview(cardData, avatar);
        }
        else
        {
            preview.PlayAnim("Idle_1");
            preview.EnableAutoRndIdle(true, 3, 8);
        }
        Transform targetNodeTrans = nodeTransMap[nodeData.y][nodeData.x];
        // Target cell position in window-local space. The background is shifted by the negative of
        // this offset; for example, a cell at (200, -50) moves the background by (-200, 50).
        Vector3 thisPos = uiPrefab.transform.InverseTransformPoint(targetNodeTrans.position);
        NodeGroup nodeGroup = GetNodeGroup(nodeData);
        // The flat build sprite is hidden only for nodes that have a second building sprite
        // (buildGo), which stays visible.
        if (nodeGroup.buildGo != null)
        {
            nodeGroup.build.gameObject.SetActive(false);
        }
        // After a walk the avatar is already on the cell, so only the background scrolls, over 0.5
        // seconds. The one-shot finish delegate then runs ViewReward exactly once.
        if (_smooth)
        {
            avatarTrans.gameObject.SetActive(true);
            TweenPosition tweenPosition = TweenPosition.Begin(scorllTrans.gameObject, 0.5f, scorllTrans.localPosition-thisPos);
            EventDelegate.Add(tweenPosition.onFinished, ViewReward,true);
        }
        else
        {
            // The snap path hides the avatar, plays the transfer effect on the cell and shows the
            // avatar again when the effect finishes. It also marks a living bandit with its
            // effect.
            UINormalEffect normalEffect = null;
            
            if(nodeData.eventType== core.ProtoEnum.RichRiskNodeType.Bandit && nodeData.avatar.isAlive)
            {
                UIWidgetEffect.BeginEffect(this, "UI_RichRisk_BadMan", nodeTransMap[nodeData.y][nodeData.x].gameObject, true).ForceBringToFront(10);
            }
            avatarTrans.gameObject.SetActive(false);
            normalEffect = UINormalEffect.BeginEffect(this, "UI_RichRisk_Transfer", targetNodeTrans.gameObject, 1f, 0.5f);
            EventDelegate.Add(normalEffect.OnFinished, () =>
            {
                avatarTrans.gameObject.SetActive(true);
            });
            avatarTrans.localPosition = mapRoot.transform.InverseTransformPoint(targetNodeTrans.position);
            scorllTrans.localPosition = scorllTrans.localPosition - thisPos;
        }
        // The shop and fight buttons need no moves pending; the fight button additionally needs a
        // living bandit on this node.
        btnShop.gameObject.SetActive(PluginSingleton<RichRiskMgr>.Instance.moveNumber <= 0 && nodeData.eventType == core.ProtoEnum.RichRiskNodeType.Shop);
        btnBarrier.gameObject.SetActive(PluginSingleton<RichRiskMgr>.Instance.moveNumber <= 0 && nodeData.eventType == core.ProtoEnum.RichRiskNodeType.Bandit && nodeData.avatar.isAlive);
        
    }

    /// <summary>
    /// Asks the manager which nodes can be chosen. It does nothing for none, sends the choice
    /// straight away for exactly one, and for several highlights each node, shows its look button
    /// and a hint. The shade is always lifted first so the player can interact.
    /// </summary>
    void CheckTargetNode() {
        selectList = PluginSingleton<RichRiskMgr>.Instance.GetTargetNodeList();
        UIEffectControl.Instance.ShadeNGUI(false);
        if (selectList.Count <= 0)
        {
            return;
        }
        if (selectList.Count == 1)
        {
            PluginSingleton<RichRiskMgr>.Instance.Send_SelectNode(selectList[0].x, selectList[0].y);
            return;
        }
        else if (selectList.Count > 1) {
            for (int i = 0; i < selectList.Count; i++)
            {
                RichRiskNode nodeData = selectList[i];
                UIWidgetEffect.BeginEffect(this, "UI_RichRisk_Select", nodeTransMap[nodeData.y][nodeData.x].gameObject, true);
            }
        }
        for (int i = 0; i < selectList.Count; i++)
        {
            GetNodeGroup(selectList[i]).look.gameObject.SetActive(true);
        }
        GameMessage.ShowMessage("RichRisk_SelectPointTip");
    }

    /// <summary>
    /// Clears the selection highlights and then walks the avatar along the manager's path list with
    /// iTween. An empty path is logged and aborts the walk, leaving the shade off.
    /// </summary>
    void BeginMoveAvatar() {
        for (int i = 0; i < selectList.Count; i++)
        {
            RichRiskNode nodeData = selectList[i];
            GetNodeGroup(nodeData).look.gameObject.SetActive(false);
            UIWidgetEffect.StopEffect(nodeTransMap[nodeData.y][nodeData.x].gameObject);
        }
        selectList.Clear();
        List<RichRiskNode> moveNodeList = PluginSingleton<RichRiskMgr>.Instance.GetPathNodeList();
        if (moveNodeList.Count <= 0)
        {
            Debug.LogError("走了0个节点");
            return;
        }
        // The UI is shaded for the whole walk and lifted again in ViewReward or CheckTargetNode.
        UIEffectControl.Instance.ShadeNGUI(true);
        List<Transform> posTrans = new List<Transform>();
        RichRiskNode currentNode = PluginSingleton<RichRiskMgr>.Instance.currentNode;
        // The departing node's second building sprite replays its tween as the avatar leaves, and
        // the bandit effect on the departing cell is stopped.
        NodeGroup currentNodeGroup = GetNodeGroup(currentNode);
        if (currentNodeGroup.buildGo != null)
        {
            currentNodeGroup.buildGo.gameObject.ResetTween(true);
            currentNodeGroup.buildGo.gameObject.BeginTween(true, true);
        }
        if (currentNode.eventType == core.ProtoEnum.RichRiskNodeType.Bandit)
        {
            UIWidgetEffect.StopEffect(nodeTransMap[currentNode.y][currentNode.x].gameObject);
        }
        // Waypoints begin at the current cell, followed by each path node. For example, current
        // (1,0) with path (2,0), (3,0) gives three waypoints.
        posTrans.Add(nodeTransMap[currentNode.y][currentNode.x]);
        for (int i = 0; i < moveNodeList.Count; i++)
        {
            RichRiskNode nodeData = moveNodeList[i];
            posTrans.Add(nodeTransMap[nodeData.y][nodeData.x]);
        }
        // Seeds the heading sample so the first OnMoving compares against the start position
        // rather than a stale one.
        avatarPos = avatarTrans.localPosition;
        // iTween invokes OnMoveEnd and OnMoving by name, so renaming either method silently breaks
        // the end of the walk or the facing updates.
        Hashtable args = iTween.Hash(
            "path", posTrans.ToArray(),
            "speed", 0.65f,
            "oncomplete", "OnMoveEnd",
            "oncompletetarget", this,
            "onupdate", "OnMoving",
            "onupdatetarget", this
            );
        iTween.MoveTo(avatarTrans.gameObject, args);
        // Random idles are switched off so they don't interrupt the run animation;
        // RefreshCurrentNode switches them back on.
        preview.EnableAutoRndIdle(false, 3, 8);
    }
    /// <summary>
    /// Called on each iTween update: plays the run clip and turns the model toward the direction
    /// moved since the last update. FromToRotation from up to the screen delta gives a z angle,
    /// used as negative yaw; moving right gives z 270 and yaw -270, the same facing as 90.
    /// </summary>
    void OnMoving() {
        preview.PlayAnim("Run_1");
        Vector3 oldPos = avatarPos;
        Vector3 newPos = avatarPos = avatarTrans.localPosition;
        Quaternion
        q = Quaternion.FromToRotation(Vector3.up, newPos - oldPos);
        preview.SetModelRotationAngle(new Vector3(0, -q.eulerAngles.z, 0));
    }
    /// <summary>
    /// If the walk ended on its destination, the move is finished at once. Otherwise the
    /// destination differs from the selected node, so the avatar is hidden, moved to the
    /// destination, and a transfer effect plays at each end before finishing there.
    /// </summary>
    void OnMoveEnd() {

        if (PluginSingleton<RichRiskMgr>.Instance.selectNode == PluginSingleton<RichRiskMgr>.Instance.destNode)
        {
            // Passes 0 to the manager once the walk is done, whereas OnClose passes the pending
            // moveNumber.
            PluginSingleton<RichRiskMgr>.Instance.RefreshCurrentNode(0);
            RefreshCurrentNode(true);
        }
        else
        {
            RichRiskNode selectNode = PluginSingleton<RichRiskMgr>.Instance.selectNode;
            RichRiskNode destNode = PluginSingleton<RichRiskMgr>.Instance.destNode;
            Transform thisTrans = nodeTransMap[selectNode.y][selectNode.x];
            Transform destTrans = nodeTransMap[destNode.y][destNode.x];
            Vector3 destPos = mapRoot.transform.InverseTransformPoint(destTrans.position);
            UINormalEffect normalEffect = UINormalEffect.BeginEffect(this, "UI_RichRisk_Transfer", thisTrans.gameObject, 0, 1f);
            avatarTrans.gameObject.SetActive(false);
            avatarTrans.localPosition = destPos;
            EventDelegate.Add(normalEffect.OnFinished, () =>
            {
                UINormalEffect.BeginEffect(this, "UI_RichRisk_Transfer", destTrans.gameObject, 0, 1f);
                PluginSingleton<RichRiskMgr>.Instance.RefreshCurrentNode(0);
                RefreshCurrentNode(true);
            });
        }
    }

    /// <summary>
    /// Runs after the avatar settles: lifts the shade and shows the outcome for the landed node's
    /// type. Start, Empty, Reset and Teleport show nothing here.
    /// </summary>
    void ViewReward() {
        UIEffectControl.Instance.ShadeNGUI(false);
        RichRiskNode currentNode= PluginSingleton<RichRiskMgr>.Instance.currentNode;
        switch (currentNode.eventType)
        {
            case core.ProtoEnum.RichRiskNodeType.Reset:
                break;
            case core.ProtoEnum.RichRiskNodeType.Empty:
                break;
            case core.ProtoEnum.RichRiskNodeType.Start:
                break;
            case core.ProtoEnum.RichRiskNodeType.End:
                // End opens the chests when there is a prize and then calls CheckEndPoint; with no
                // prize it calls CheckEndPoint directly.
                if (rewardList.Count > 0)
                {
                    BaseWindowWrapper<OpenChestsWindow>.instance.GetChests(rewardList, CheckEndPoint);
                }
                else
                {
                    CheckEndPoint();
                }
                break;
            case core.ProtoEnum.RichRiskNodeType.Event:
                BaseWindowWrapper<RichRiskThingsWindow>.instance.ViewEventReward();
                // The one-shot close callback refreshes the info after the event window closes, so
                // score and buff changes appear then.
                EventDelegate.Add(BaseWindowWrapper<RichRiskThingsWindow>.instance.OnCloseCallBack, RefreshRichRiskInfo,true);
                break;
            case core.ProtoEnum.RichRiskNodeType.Bandit:
                // A living bandit plays its effect for two seconds and then opens the fight team
                // window; a dead one only refreshes.
                if (currentNode.avatar.isAlive)
                {
                    UINormalEffect normalEffect= UINormalEffect.BeginEffect(this, "UI_RichRisk_BadMan", nodeTransMap[currentNode.y][currentNode.x].gameObject, 0, 2f,true);
                    normalEffect.ForceBringToFront(10);
                    EventDelegate.Add(normalEffect.OnFinished, () =>
                    {
                        OnClickBarrier();
                    });
                }
                RefreshRichRiskInfo();
                break;
            case core.ProtoEnum.RichRiskNodeType.Lucky:
            case core.ProtoEnum.RichRiskNodeType.Reward:
                // Lucky and Reward nodes open the reward window only when the selection reply
                // carried a prize, refreshing info when it closes.
                if (rewardList.Count > 0)
                {
                    BaseWindowWrapper<GetRewardWindow>.Open();
                    BaseWindowWrapper<GetRewardWindow>.instance.SetData(rewardList);
                    EventDelegate.Add(BaseWindowWrapper<GetRewardWindow>.instance.OnCloseCallBack, RefreshRichRiskInfo, true);
                }
                break;
            case core.ProtoEnum.RichRiskNodeType.Shop:
                BaseWindowWrapper<RichRiskShopWindow>.instance.OpenShop(currentNode);
                RefreshRichRiskInfo();
                break;
            case core.ProtoEnum.RichRiskNodeType.Teleport:
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// If mapIndex is below mapCount, a next-level effect plays under shade and, when it finishes,
    /// the shade lifts and the next map is requested. S1740_GetRichRiskMap then redraws. On the
    /// last map it only shows the end message.
    /// </summary>
    void CheckEndPoint() {
        if (PluginSingleton<RichRiskMgr>.Instance.mapIndex < PluginSingleton<RichRiskMgr>.Instance.mapCount)
        {
            UINormalEffect normalEffect = UINormalEffect.BeginEffect(this, "UI_RichRisk_NextLevel", uiPrefab, 0, 1f);
            UIEffectControl.Instance.ShadeNGUI(true);
            EventDelegate.Add(normalEffect.OnFinished, () =>
            {
                UIEffectControl.Instance.ShadeNGUI(false);
            });
            EventDelegate.Add(normalEffect.OnFinished, PluginSingleton<RichRiskMgr>.Instance.Send_GetRichRiskMap);
        }
        else
        {
            GameMessage.ShowMessage("$RichRisk_ArriveEnd");
        }
        RefreshRichRiskInfo();
    }

    /// <summary>
    /// Checks, in order: the run has ended, moves are still pending, and dice or lucky dice are
    /// available or affordable. It then asks for confirmation before leaving an unspent shop or a
    /// living bandit, and finally sends the roll. Only the first applicable confirmation is shown.
    /// </summary>
    void UseDice(bool _lucky, int _number) {
        if (PluginSingleton<RichRiskMgr>.Instance.CheckRichRiskEnded())
        {
            GameMessage.ShowMessage("$RichRisk_ArriveEnd");
            return;
        }
        if (PluginSingleton<RichRiskMgr>.Instance.moveNumber > 0)
        {
            GameMessage.ShowMessage("$RichRisk_NoSelectPoint");
            return;
        }
        if (_lucky)
        {
            if (PluginSingleton<RichRiskMgr>.Instance.luckyDice <= 0)
            {
                GameMessage.ShowMessage("$RichRisk_LuckyDiceNotEnough");
                return;
            }
        }
        else
        {
            if (PluginSingleton<RichRiskMgr>.Instance.dice <= 0)
            {
                int buyCount = PluginSingleton<DailyRefreshValueMgr>.Instance.GetDailyRefreshValue(DailyRefresh_ValueType.RichRiskBuyDiceTime_128);
                int buyLimt = PluginSingleton<PlayerInforMgr>.Instance.GetVipInfo().DailyRichRiskBuyDiceLimit;
                // Buying stops once today's count reaches the VIP limit; for example, limit 5
                // after 5 purchases. Below max VIP, the prompt quotes the next level's limit and
                // offers the recharge window.
                if (buyCount >= buyLimt)
                {
                    if (PluginSingleton<PlayerInforMgr>.Instance.GetVipInfo().IsMaxLv)
                    {
                        GameMessage.ShowMessage("RichRiskBuyDiceMax");
                    }
                    else
                    {
                        RefVIP refVip = RefVIP.GetRefVIPInfo(PluginSingleton<PlayerInforMgr>.Instance.GetVipInfo().VIPLevel + 1);
                        BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(
                            GameMessage.GetLang("RichRisk_DiceTimeUp",refVip.VIPLevel, refVip.DailyRichRiskBuyDiceLimit),
                            GameMessage.GetLang("Cancel"),
                            GameMessage.GetLang("GotoNow"),
                            UnityEngineExtends.DoNothing,
                            DefaultOpen.OpenRechargeWindow
                        );
                    }
                    return;
                }
                // The cost row matches the price shown in RefreshRichRiskInfo. When
                // CheckConsumeCrystal returns false, no roll is sent.
                int diceCost = RefCrystalPrice.GetRefCrystalPrice(buyCount).BuyRichRiskDicePrice;
                if (PluginSingleton<PlayerInforMgr>.Instance.CheckConsumeCrystal(diceCost) == false)
                {
                    return;
                }
            }
        }
        if (PluginSingleton<RichRiskMgr>.Instance.ShopSurplusExchange() > 0)
        {
            BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("$RichRisk_LeaveShopConfirm"), () =>
            {
                PluginSingleton<RichRiskMgr>.Instance.Send_UseDice(_lucky, _number);
            }, UnityEngineExtends.DoNothing);
            return;
        }
        if (PluginSingleton<RichRiskMgr>.Instance.CurrentNodeAlive()) {
            BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("$RichRisk_LeaveHeroConfirm"), () =>
            {
                PluginSingleton<RichRiskMgr>.Instance.Send_UseDice(_lucky, _number);
            }, UnityEngineExtends.DoNothing);
            return;
        }
        PluginSingleton<RichRiskMgr>.Instance.Send_UseDice(_lucky, _number);
    }

    /// <summary>
    /// Opens the fight team window for the bandit on the current node, using cached opponent data.
    /// Without that data it queries the server and re-enters itself once through a one-shot
    /// callback.
    /// </summary>
    void OnClickBarrier() {
        RichRiskNode nodeData = PluginSingleton<RichRiskMgr>.Instance.currentNode;
        if (nodeData.avatar.isAlive==false)
        {
            GameMessage.ShowMessage("$RichRisk_BadManDead");
            return;
        }
        if (PluginSingleton<RichRiskMgr>.Instance.currentNode == null)
        {
            Debug.LogError("当前数据为空");
            return;
        }
        CardTeamData cardInfo = Singleton<OtherPlayerMgr>.Instance.GetCardTeamData(Singleton<LoginMgr>.Instance.selectServer, nodeData.avatar.cid, TeamType.Defence);
        ArenaOpponentInfo playerInfo = Singleton<OtherPlayerMgr>.Instance.GetArenaInfo(Singleton<LoginMgr>.Instance.selectServer, nodeData.avatar.cid);
        if (cardInfo != null && playerInfo != null)
        {
            CardTeamData teamData = PluginSingleton<CardTeamMgr>.Instance.GetTeam(TeamType.Defence);
            // The team window is opened on the Custom2 team, seeded from the player's Defence
            // team's battle, reserve and cheer slots.
            PluginSingleton<CardTeamMgr>.Instance.SetTeam(TeamType.Custom2, teamData.GetBattle(), teamData.GetReserve(), teamData.GetCheer());
            BaseWindowWrapper<CardTeamWindow>.instance.OpenTeamWindow(TeamType.Custom2, cardInfo, playerInfo);
        }
        else
        {
            Singleton<OtherPlayerMgr>.Instance.Send_QueryOtherPlayerInfo(Singleton<LoginMgr>.Instance.selectServer, nodeData.avatar.cid, TeamType.Defence);
            EventDelegate.Add(Singleton<OtherPlayerMgr>.Instance.GetPlayerInfoCall, OnClickBarrier, true);
        }

    }

    /// <summary>
    /// Map reply: on success it redraws the map, snaps to the current node and re-checks targets;
    /// otherwise it shows the result code's text.
    /// </summary>
    void S1740_GetRichRiskMap(CrystalNetClient.NetworkPacket _msg) {
        var msg = _msg.GetPacketData<c2g.S_RichRiskMap.data>();
        if (msg.rslt == core.ProtoEnum.RichRiskResult.Success)
        {
            RefreshMapView();
            RefreshCurrentNode(false);
            CheckTargetNode();
        }
        else
        {
            GameMessage.ShowMessage(msg.rslt.ToString());
        }

    }

    /// <summary>
    /// Dice reply: loads the dice model, plays clip "UI_RichRisk_Dice" plus the rolled number (a 4
    /// plays UI_RichRisk_Dice4) and flies it to the end anchor in 0.8 seconds. After a 2-second
    /// delay it shrinks to zero in 0.2 seconds, then CheckTargetNode runs and the model is
    /// destroyed.
    /// </summary>
    void S1741_RichRiskDiceResult(CrystalNetClient.NetworkPacket _msg) {
        var msg = _msg.GetPacketData<c2g.S_RichRiskDice.data>();
        if (msg.rslt == core.ProtoEnum.RichRiskResult.Success)
        {
            GameObject dice = PluginSingleton<LocalAssetMgr>.Instance.Load_Mob("Race_SZ");
            dice.transform.eulerAngles = new Vector3(60, 180, 0);
            dice.transform.position = dicePosStart.position;
            Collider collider = dice.GetComponentInChildrenFast<Collider>();
            // The collider is disabled, the animation set to AlwaysAnimate so culling never
            // freezes it, and the model moved to the NGUI layer so the UI camera renders it.
            collider.enabled = false;
            Animation animation= dice.GetComponentInChildrenFast<Animation>();
            animation.cullingType = AnimationCullingType.AlwaysAnimate;
            animation.Play("UI_RichRisk_Dice" + msg.number);
            NGUITools.SetLayer(dice, Layer.NGUILayer);
            TweenPosition.Begin(dice, 0.8f, dicePosEnd.position);
            TweenScale tweenScale = TweenScale.Begin(dice, 0.2f, Vector3.zero);
            tweenScale.delay = 2f;
            UIEffectControl.Instance.ShadeNGUI(true);
            // The shop and fight buttons are hidden while the roll resolves; RefreshCurrentNode
            // shows them again when a node allows it.
            btnShop.gameObject.SetActive(false);
            btnBarrier.gameObject.SetActive(false);
            EventDelegate.Add(tweenScale.onFinished, CheckTargetNode);
            EventDelegate.Add(tweenScale.onFinished, () =>
            {
                UnityEngineExtends.Destroy(dice, .1f); 
            });
        }
        else
        {
            GameMessage.ShowMessage(msg.rslt.ToString());
        }

    }

    /// <summary>
    /// Selection reply: stores the prize and tags each reward with the Coin buff multiple when the
    /// destination is a Reward node, then starts the walk.
    /// </summary>
    void S1742_RichRiskSelectNode(CrystalNetClient.NetworkPacket _msg) {
        var msg = _msg.GetPacketData<c2g.S_RichRiskSelectDest.data>();
        if (msg.rslt == core.ProtoEnum.RichRiskResult.Success)
        {
            rewardList = RefReward.GetRewardList(msg.prize);
            int multiple = 1;
            for (int i = 0; i < PluginSingleton<RichRiskMgr>.Instance.buff.Count; i++)
            {
                RefRichRiskBuff buffData= RefRichRiskBuff.GetNodeBuff(PluginSingleton<RichRiskMgr>.Instance.buff[i]);
                if (PluginSingleton<RichRiskMgr>.Instance.destNode.eventType ==core.ProtoEnum.RichRiskNodeType.Reward && buffData.BuffType == RichRiskBuffType.Coin)
                {
                    // The buff value is scaled by 10000 with integer division, so 20000 gives 2
                    // and 15000 gives 1. When several Coin buffs match, the last one wins.
                    multiple = buffData.Value / 10000;
                }
            }
            for (int i = 0; i < rewardList.Count; i++)
            {
                // Each count is divided by the multiple and the multiple stored beside it; for
                // example, count 600 with multiple 2 becomes 300 with multiple 2.
                rewardList[i].count /= multiple;
                rewardList[i].multiple = multiple;
            }
            BeginMoveAvatar();
        }
        else
        {
            GameMessage.ShowMessage(msg.rslt.ToString());
        }

    }

    /// <summary>
    /// Move-info reply: info is redrawn only when no moves are pending, so a walk in progress isn't
    /// disturbed.
    /// </summary>
    void S1743_GetMoveInfo(CrystalNetClient.NetworkPacket _msg) {
        var msg = _msg.GetPacketData<c2g.S_RichRiskPlayerInfo.data>();
        if (msg.rslt == core.ProtoEnum.RichRiskResult.Success)
        {
            if (PluginSingleton<RichRiskMgr>.Instance.moveNumber <= 0)
            {
                RefreshRichRiskInfo();
            }
        }
    }

    /// <summary>
    /// Node-change push: only the map views are rebound; the avatar and the targets are left as
    /// they are.
    /// </summary>
    void S1746_OnNodeChanged(CrystalNetClient.NetworkPacket _msg) {
        RefreshMapView();
    }
    /// <summary>
    /// Rank reply: a rank of 0 shows the "outside the rank limit" text with rankLimit, any other
    /// value shows the rank itself. Nothing changes while the activity info is null.
    /// </summary>
    void S174a_RichRiskActivityRank(CrystalNetClient.NetworkPacket _msg)
    {
        core.RichRisk.ActivityInfo struct_info = PluginSingleton<ActivityMgr>.Instance.richriskActInfo;
        if (struct_info != null)
        {
            lblRank.text = PluginSingleton<ActivityMgr>.Instance.richriskRank == 0 ? GameMessage.GetLang("OutofTenRank", struct_info.rankLimit) : GameMessage.GetLang("SprintLevel_InRank", PluginSingleton<ActivityMgr>.Instance.richriskRank);
        }
    }
    /// <summary>
    /// Also called once from OnOpen with null, since the argument is never read.
    /// </summary>
    void OnUpdateActivityCount(object[] _objs)
    {
        btnRank.gameObject.SetActive(!(PluginSingleton<ActivityMgr>.Instance.GetIconShowType(ActivityType.RichRiskRank) == core.ProtoEnum.IconShowType.DisAppear));
    }
    /// <summary>
    /// Opens this window together with the resource bar and records both as open.
    /// </summary>
    public static void OpenRichRiskWindow()
    {
        WindowManager.Instance.OpenAndRecordAllOpen<RichRiskWindow>(new BaseWindow[] {
               RichRiskWindow.instance, BaseWindowWrapper<PlayerResourceBarWindow>.instance
         });
    }

    /// <summary>
    /// View for one map node, bound to a RichRiskNode by SetGroupValue. The same instance is
    /// rebound across maps, so every binding must reset what the previous node left behind.
    /// </summary>
    class NodeGroup : UIGroup {
        public ModelPreview preview;
        public UITexture avatar;
        public UISprite dead;
        public UISprite build;
        public UISprite icon;
        public UIButton look;
        public UISprite buildGo;
        public RichRiskNode nodeData;
        public override void InitGroup(GameObject _parent)
        {
            base.InitGroup(_parent);
            // The node root gets a UIEventTrigger (added only if missing) so clicking anywhere on
            // the node calls OnClickNode.
            groupButton = NGUITools.AddMissingComponent<UIEventTrigger>(_parent);
            EventDelegate.Add(groupButton.onClick, OnClickNode);
            avatar = _parent.GetChildControl<UITexture>("Avater");
            dead = _parent.GetChildControl<UISprite>("Spt_Dead");
            build = _parent.GetChildControl<UISprite>("Spt_Build");
            icon = _parent.GetChildControl<UISprite>("Spt_Icon");
            look = _parent.GetChildControl<UIButton>("Btn_Look");
            buildGo= _parent.GetChildControl<UISprite>("Spt_BuildGo");
            EventDelegate.Add(look.onClick, ViewNode);
            // Not every node template has a dead marker, so it is hidden only when present. The
            // bandit branch of SetGroupValue uses it without a check.
            if (dead != null)
            {
                dead.gameObject.SetActive(false);
            }
        }
        /// <summary>
        /// Null hides the view and stops its build effect. Otherwise it reparents the view under
        /// its cell, resets depths and the look button, then sets type-specific visuals. The model
        /// preview is cleared first on every call, so a reused view never keeps the previous
        /// bandit's model.
        /// </summary>
        public void SetGroupValue(RichRiskNode _nodeData) {
            nodeData = _nodeData;
            parent.SetActive(_nodeData != null);
            ClearNodeAvatar();
            if (_nodeData == null)
            {
                UIWidgetEffect.StopEffect(build.gameObject);
                return;
            }
            
            parent.transform.parent = RichRiskWindow.instance.nodeTransMap[nodeData.y][nodeData.x];
            parent.transform.localPosition = Vector3.zero;
            look.gameObject.SetActive(false);
            // Widgets, including inactive ones, get depths 5, 6, 7 and so on in hierarchy order
            // before RefreshMapView adds the per-cell offset.
            UIWidget[] widgets = parent.GetComponentsInChildren<UIWidget>(true);
            for (int i = 0, max = widgets.Length; i < max; i++)
            {
                UIWidget widget = widgets[i];
                widget.depth = 5 + i;
            }
            if (buildGo != null)
            {
                buildGo.gameObject.ResetTween(true);
            }
            build.gameObject.SetActive(true);
            switch (_nodeData.eventType)
            {
                case core.ProtoEnum.RichRiskNodeType.Reset:
                    break;
                case core.ProtoEnum.RichRiskNodeType.Empty:
                    break;
                case core.ProtoEnum.RichRiskNodeType.Start:
                    break;
                case core.ProtoEnum.RichRiskNodeType.End:
                    UIWidgetEffect.BeginEffect(RichRiskWindow.instance, "UI_RichRisk_EndReward", build.gameObject, true);
                    break;
                case core.ProtoEnum.RichRiskNodeType.Lucky:
                    break;
                case core.ProtoEnum.RichRiskNodeType.Event:
                    break;
                case core.ProtoEnum.RichRiskNodeType.Bandit:
                    // A bandit without avatar data stops here with the plain build sprite showing.
                    if (_nodeData.avatar == null)
                    {
                        return;
                    }
                    avatar.gameObject.SetActive(_nodeData.avatar.isAlive);
                    dead.gameObject.SetActive(!_nodeData.avatar.isAlive);
                    if (_nodeData.avatar.isAlive)
                    {
                        // Only living bandits get a model, built from the avatar's card; dead ones
                        // show the dead marker instead.
                        preview = ModelPreviewManager.Instance.CreateModelPreview(RefCard.GetCardData(_nodeData.avatar.refid), avatar);
                        if (preview != null)
                        {
                            preview.EnableAutoRndIdle(true, 3, 8);
                        }
                    }
                    else
                    {
                        ClearNodeAvatar();
                    }
                    break;
                case core.ProtoEnum.RichRiskNodeType.Reward:
                case core.ProtoEnum.RichRiskNodeType.Shop:
                    // Reward and Shop nodes take both building and icon sprites from their event
                    // data, and the second building sprite mirrors the first.
                    RefIcon.SetSprite(build, nodeData.nodeEvent.BuildIcon);
                    RefIcon.SetSprite(icon, nodeData.nodeEvent.EventIcon);
                    if (buildGo != null)
                    {
                        RefIcon.SetSprite(buildGo, nodeData.nodeEvent.BuildIcon);
                    }
                    break;
                case core.ProtoEnum.RichRiskNodeType.Teleport:
                    UIWidgetEffect.BeginEffect(RichRiskWindow.instance, "UI_TransferLight", build.gameObject,true);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Destroys this node's bandit model and drops the reference; RichRiskWindow calls it for
        /// every bandit view when it closes.
        /// </summary>
        public void ClearNodeAvatar() {
            ModelPreviewManager.Instance.DestroyModelPreview(preview, avatar.gameObject, avatar);
            preview = null;
        }
        /// <summary>
        /// Clicking a node that is currently selectable sends the selection to the server; any
        /// other node shows its info instead.
        /// </summary>
        void OnClickNode() {
            if (RichRiskWindow.instance.selectList.Contains(nodeData))
            {
                PluginSingleton<RichRiskMgr>.Instance.Send_SelectNode(nodeData.x, nodeData.y);
                return;
            }
            ViewNode();

        }
        /// <summary>
        /// Shows information for the node's type; shop nodes open the shop directly. Also used by
        /// the look button.
        /// </summary>
        public void ViewNode()
        {
            switch (nodeData.eventType)
            {
                case core.ProtoEnum.RichRiskNodeType.Reset:
                    break;
                case core.ProtoEnum.RichRiskNodeType.Empty:
                    GameMessage.ShowSystemNotice("$RichRisk_EmptyPoint", MessageWindowType.SystemNotice);
                    break;
                case core.ProtoEnum.RichRiskNodeType.Start:
                    GameMessage.ShowSystemNotice("$RichRisk_StartPoint", MessageWindowType.SystemNotice);
                    break;
                case core.ProtoEnum.RichRiskNodeType.End:
                    // The end-node reward preview is chosen by the current chapter's RewardId and
                    // the player's team level.
                    RefRichRiskReward rewardData= RefRichRiskReward.GetNodeReward(RefRichRiskChapter.GetRichRiskChapter(PluginSingleton<RichRiskMgr>.Instance.mapIndex).RewardId, PluginSingleton<PlayerInforMgr>.Instance.playerInfo.teamLevel);
                    BaseWindowWrapper<RichRiskTipWindow>.instance.OpenEndTip(rewardData);
                    break;
                case core.ProtoEnum.RichRiskNodeType.Lucky:
                    BaseWindowWrapper<RichRiskTipWindow>.instance.OpenLuckyDiceTip();
                    break;
                case core.ProtoEnum.RichRiskNodeType.Event:
                    BaseWindowWrapper<RichRiskTipWindow>.instance.OpenEventTip(nodeData.nodeEvent);
                    break;
                case core.ProtoEnum.RichRiskNodeType.Bandit:
                    if (nodeData.avatar.isAlive == false)
                    {
                        GameMessage.ShowMessage("$RichRisk_BadManDead");
                        break;
                    }
                    CardTeamData cardInfo = Singleton<OtherPlayerMgr>.Instance.GetCardTeamData(Singleton<LoginMgr>.Instance.selectServer, nodeData.avatar.cid, TeamType.Defence);
                    ArenaInfo playerInfo = Singleton<OtherPlayerMgr>.Instance.GetArenaInfo(Singleton<LoginMgr>.Instance.selectServer, nodeData.avatar.cid);
                    if (cardInfo != null && playerInfo != null)
                    {
                        BaseWindowWrapper<RichRiskTipWindow>.instance.OpenHeroTip(playerInfo, cardInfo,nodeData.avatar.score);
                    }
                    else
                    {
                        // When opponent data isn't cached, it is queried and ViewNode runs again
                        // once through a one-shot callback after the reply arrives.
                        Singleton<OtherPlayerMgr>.Instance.Send_QueryOtherPlayerInfo(Singleton<LoginMgr>.Instance.selectServer, nodeData.avatar.cid, TeamType.Defence);
                        EventDelegate.Add(Singleton<OtherPlayerMgr>.Instance.GetPlayerInfoCall, ViewNode, true);
                    }

                    break;
                case core.ProtoEnum.RichRiskNodeType.Reward:
                    BaseWindowWrapper<RichRiskTipWindow>.instance.OpenRewardTip(nodeData.nodeEvent);
                    break;
                case core.ProtoEnum.RichRiskNodeType.Shop:
                    BaseWindowWrapper<RichRiskShopWindow>.instance.OpenShop(nodeData);
                    break;
                case core.ProtoEnum.RichRiskNodeType.Teleport:
                    BaseWindowWrapper<RichRiskTipWindow>.instance.OpenTeleportTip();
                    break;
                default:
                    break;
            }
        }
    }
}
