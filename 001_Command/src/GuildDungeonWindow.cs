/*
 * Shows the guild dungeon list as one row per dungeon, with a label of how many challenges are
 * left today. Rows are cloned from a hidden template the first time a dungeon ID is seen and are
 * updated in place after that. The window listens for two server messages only while it is open. A
 * query reply redraws every row from GuildDungeonMgr, and an update message redraws only the row
 * it names. Each row's Go button is enabled when the dungeon is unlocked, and clicking it opens
 * the level window for that dungeon.
 */
using CrystalNetClient;
using System.Collections.Generic;
using UnityEngine;
using core;
using c2g;

public class GuildDungeonWindow : BaseWindowWrapper<GuildDungeonWindow>
{
    UIButton buttonClose;

    UIPanel listPanel;
    UIScrollView listScroll;
    UITable listTable;
    GameObject prefab;
    UILabelEx challengeTimes;

    /// <summary>
    /// Rows built so far, keyed by dungeon ID. A row is created once from the template and then
    /// only refreshed, so a repeated ID never adds a second row.
    /// </summary>
    Dictionary<int, DungeonGroup> dungeonList = new Dictionary<int, DungeonGroup>();

    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();

        this.buttonClose = uiPrefab.GetChildControl<UIButton>("Btn_Close");
        EventDelegate.Add(buttonClose.onClick, new EventDelegate.Callback(OnReturn));

        dungeonList.Clear();
        listPanel = uiPrefab.GetChildControl<UIPanel>("UISv_Level/Panel");
        listScroll = uiPrefab.GetChildControl<UIScrollView>("UISv_Level/Panel");
        listTable = uiPrefab.GetChildControl<UITable>("UISv_Level/Panel/UIGrid");
        prefab = uiPrefab.GetChildControl<Transform>("UISv_Level/Prefab_Temp").gameObject;
        challengeTimes = uiPrefab.GetChildControl<UILabelEx>("Lbl_Time");

        // The template is kept inactive, so clones made from it start inactive too; SetGroupValue
        // activates a clone once it has data.
        prefab.SetActive(false);
        this.subUIPanels.Add(this.listPanel);
    }

    protected override void OnPreOpen()
    {
        base.OnPreOpen();
        // Paired with UnRegisterNetHandler in OnPreClose, so the two handlers run only while the
        // window is open.
        RegisterNetHandler();
    }

    protected override void OnOpen()
    {
        base.OnOpen();
        RefreshDungeonList();
    }

    protected override void OnPreClose()
    {
        base.OnPreClose();
        UnRegisterNetHandler();
    }

    protected override void OnClose()
    {
        base.OnClose();
    }

    public override void OnReturn()
    {
        base.OnReturn();
        GuildStage.guildControl.CameraTween(false);
        // Returns the list to its start position so the next opening does not keep the old scroll
        // offset.
        this.listScroll.ResetPosition();
    }

    void RefreshDungeonList()
    {
        int count = PluginSingleton<DailyRefreshValueMgr>.Instance.GetDailyRefreshValue(DailyRefresh_ValueType.DRVT_GUILD_DUNGEON_VALUE);
        // Example: with 3 allowed fights and 1 used today, less is 2 and is shown in white; with 3
        // used it is 0 and shown in red. The value goes negative if the used count exceeds the
        // limit.
        int less = PluginSingleton<GeneralDefine>.Instance.GuildDungeonFightTimes - count;
        var lessColor = less <= 0 ? "[FF0000]" : "[FFFFFF]";
        challengeTimes.text = GameMessage.GetLang("ChallengeTimes", less.ToString().FormatColorString(lessColor), PluginSingleton<GeneralDefine>.Instance.GuildDungeonFightTimes);

        foreach (var item in PluginSingleton<GuildDungeonMgr>.Instance.dungeonList)
        {
            RefreshDungeonView(item);
        }

        // Lays out at once after a full pass; the repositionNow flag set in RefreshDungeonView
        // covers single-row updates from the update message.
        listTable.Reposition();
    }

    void RefreshDungeonView(GuildDungeonInfo _info)
    {
        // Entries without dungeon data get no row, so the null branch in SetGroupValue is not
        // reached from here.
        if (_info == null || _info.dungeonData == null)
            return;

        DungeonGroup group = null;
        if (!dungeonList.TryGetValue(_info.dungeonData.ID, out group))
        {
            group = new DungeonGroup();

            var child = NGUITools.AddChild(this.listTable.gameObject, prefab);
            group.InitGroup(child);
            dungeonList.Add(_info.dungeonData.ID, group);
        }

        group.SetGroupValue(_info);
        // Asks the table to lay out again on its next update, so a row added by an update message
        // is placed correctly.
        this.listTable.repositionNow = true;
    }

    #region NetHandler

    void RegisterNetHandler()
    {
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(
            (byte)PROTO_TYPES.MSG_GUILD_ACTIVITY,
            (byte)GuildActivityMsgID.MSG_QUERY_GUILD_DUNGEON,
            S10a0_QueryGuildDungeonList);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(
            (byte)PROTO_TYPES.MSG_GUILD_ACTIVITY,
            (byte)GuildActivityMsgID.MSG_UPDATE_GUILD_DUNGEON,
            S10a1_UpdateGuildDungeon);
    }

    void UnRegisterNetHandler()
    {
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(
            (byte)PROTO_TYPES.MSG_GUILD_ACTIVITY,
            (byte)GuildActivityMsgID.MSG_QUERY_GUILD_DUNGEON,
            S10a0_QueryGuildDungeonList);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(
            (byte)PROTO_TYPES.MSG_GUILD_ACTIVITY,
            (byte)GuildActivityMsgID.MSG_UPDATE_GUILD_DUNGEON,
            S10a1_UpdateGuildDungeon);
    }

    private void S10a0_QueryGuildDungeonList(NetworkPacket _msg)
    {
        RefreshDungeonList();
    }

    private void S10a1_UpdateGuildDungeon(NetworkPacket _msg)
    {
        S_UpdateGuildDungeon.data data = _msg.GetPacketData<S_UpdateGuildDungeon.data>();
        // Only the refId is read from the packet; the row is drawn from the manager's stored info
        // for that ID.
        RefreshDungeonView(PluginSingleton<GuildDungeonMgr>.Instance.GetDungeonInfo(data.guildDungeon.refId));
    }

    #endregion

    public class DungeonGroup : UIGroup
    {
        public UISprite icon;
        public UILabelEx lblName;
        public UIProgressBar progress;
        public UILabelEx percent;

        public UILabelEx bossInfo;
        public UISprite rewardIcon;
        public UIButton buttonGo;

        GuildDungeonInfo dungeonInfo;

        public override void InitGroup(GameObject _parent)
        {
            base.InitGroup(_parent);
            groupButton = NGUITools.AddMissingComponent<UIEventTrigger>(_parent);
            icon = _parent.GetChildControl<UISprite>("Spt_Portrait");
            lblName = _parent.GetChildControl<UILabelEx>("Lbl_LevelName");
            progress = _parent.GetChildControl<UIProgressBar>("UIPrg_Progress");
            percent = _parent.GetChildControl<UILabelEx>("Lbl_Percent");
            bossInfo = _parent.GetChildControl<UILabelEx>("Lbl_BossInfo");
            rewardIcon = _parent.GetChildControl<UISprite>("Lbl_BossInfo/Spt_Icon");
            buttonGo = _parent.GetChildControl<UIButton>("Btn_Go");
        }

        public void SetGroupValue(GuildDungeonInfo _data)
        {
            // With no data, sid becomes 0 and the row is hidden and cleared.
            sid = _data != null ? _data.dungeonData.ID : 0;
            parent.SetActive(_data != null);
            if (null == _data)
            {
                ClearGroup();
                return;
            }
            dungeonInfo = _data;

            // Names the row object by zero-padded ID, for example ID 7 becomes "0007".
            parent.name = _data.dungeonData.ID.ToString("D4");
            RefIcon.SetSprite(icon, RefLevel.GetRefLevel(_data.dungeonData.BossLevelID).BossID);
            lblName.text = _data.dungeonData.GetName();

            // Progress is stored in ten-thousandths, for example 2500 gives 0.25 on the bar and
            // "25.00%" in the label.
            var progressItem = _data.progress / 10000f;
            progress.value = progressItem;
            percent.text = string.Format("{0:P2}", progressItem);

            var isUnlock = PluginSingleton<GuildDungeonMgr>.Instance.CheckDungeonUnlock(dungeonInfo, false);
            if (isUnlock)
            {
                // Once progress reaches the boss threshold, the row shows the boss kill reward
                // text. Otherwise it shows the threshold as a fraction, for example a threshold of
                // 5000 is shown as 0.5.
                if (_data.progress >= _data.dungeonData.BossProgress)
                {
                    bossInfo.text = GameMessage.GetLang("KillBossReward");
                }
                else
                {
                    bossInfo.text = GameMessage.GetLang(
                        "OpenGuildDungeonTip",
                        _data.dungeonData.BossProgress / 10000f);
                }
            }
            else
            {
                // When locked and the previous dungeon exists with no boss kills, the message
                // names that dungeon. In every other case the message shows the required player
                // level.
                var preDungeon = PluginSingleton<GuildDungeonMgr>.Instance.GetDungeonInfo(dungeonInfo.dungeonData.PreDungeonID);
                if (preDungeon != null && preDungeon.killBossTimes <= 0)
                {
                    bossInfo.text = GameMessage.GetLang("LockedGuildDungeon", preDungeon.dungeonData.GetName());
                }
                else
                {
                    bossInfo.text = GameMessage.GetLang("LowPlayerLevel", dungeonInfo.dungeonData.NeedLevel);
                }
            }

            EventDelegate.Add(buttonGo.onClick, EnterDungeon);

            // The button is greyed out while the dungeon is locked; EnterDungeon checks again when
            // it is clicked.
            buttonGo.isEnabled = isUnlock;
        }

        public void EnterDungeon()
        {
            // Checks the unlock state again at click time with the second argument true, because
            // the state can change after the row was drawn.
            if (PluginSingleton<GuildDungeonMgr>.Instance.CheckDungeonUnlock(dungeonInfo, true))
            {
                DefaultOpen.OpenGuildDungeonLevelWindow(dungeonInfo.dungeonData.ID);
            }
        }
    }
}
