/*
 * Runs the guild scene. Awake publishes the stage in guildControl, sets up the camera rig and
 * gives every collider child a GuildBuilding, collected in buildingList. OnPreRun registers three
 * guild server handlers that send the player back to the city, and OnDestroy removes them. Every
 * LateUpdate, ListenInput does one of two things: it turns a two-finger pinch over the guild war
 * window into a zoom message, or it turns one-pointer drags into tweened yaw of the rig, with
 * coasting and spring-back. ClickBuilding turns the rig toward a building, and when that tween
 * ends, EnterBuilding opens the feature chosen by the building's name through the static Enter
 * methods.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using CrystalNetClient;
using c2g;

public class GuildStage : Stage
{

    /// <summary>
    /// Static handle to the most recently awakened GuildStage, assigned at the start of Awake.
    /// </summary>
    public static GuildStage guildControl;
    /// <summary>
    /// Optional hook invoked at the start of each OnPreRun, before the guild handlers are
    /// registered.
    /// </summary>
    public static System.Action OnStartGuild;
    /// <summary>
    /// Soft yaw bounds in degrees: ListenInput lets the target yaw pass them but springs it back
    /// each frame, while drag input is hard-clamped to 40 to 320.
    /// </summary>
    public int minEuler = 90;
    public int maxEuler = 280;
    /// <summary>
    /// Spring stiffness for NGUIMath.SpringLerp, used both to decay drag speed after release and to
    /// pull the yaw back inside the soft bounds.
    /// </summary>
    public int strength = 15; //强度
    /// <summary>
    /// Degrees of yaw per pixel of horizontal drag; a 50 pixel move in one frame turns the target
    /// by 50 * 0.1 = 5 degrees.
    /// </summary>
    public float percent = 0.1f;

    private Transform guildCamera;
    private Transform rotateControl;
    private TweenEuler tweenControl;
    private Vector3 targetEulerAngle = Vector3.zero;
    /// <summary>
    /// Tween length for drag rotation; realDuration is reset to this on each press and set to 0.1
    /// when a building is clicked.
    /// </summary>
    public float duration = 0.25f;
    private float realDuration = 0.1f;


    /// <summary>
    /// Last pointer position, reset to zero on release; delta is the horizontal pixel movement
    /// since the previous frame and keeps decaying after release to give inertia.
    /// </summary>
    private Vector3 touchPos = Vector3.zero;
    private float delta = 0.0f;

    GuildBuilding previous;
    GuildBuilding current;

    /// <summary>
    /// Static, so it outlives each GuildStage; Awake clears it before refilling, so only the latest
    /// instance's buildings remain.
    /// </summary>
    public static List<GuildBuilding> buildingList = new List<GuildBuilding>();

    //三叉戟模式下缩放参数
    private Vector2 oldTouchPosOne = Vector2.zero;
    /// <summary>
    /// Previous frame's pinch points; both zero means no baseline yet, and they are zeroed whenever
    /// fewer than two touches are down.
    /// </summary>
    private Vector2 oldTouchPosTwo = Vector2.zero;
    public float minScale = 0.5f;
    public float maxScale = 1;
    private float currentScale = 1;
    public float scaleSpeed = 0.1f;

    protected override void Awake()
    {
        guildControl = this;
        GuildCameraControl();
        // Includes inactive children, so every collider under the stage gets a GuildBuilding added
        // unless it already has one.
        Collider[] collieders = GetComponentsInChildren<Collider>(true);
        buildingList.Clear();
        for (int i = 0; i < collieders.Length; i++)
        {
            buildingList.Add(collieders[i].gameObject.AddMissingComponent<GuildBuilding>());
        }
        base.Awake();
    }


    protected override IEnumerator OnPreRun()
    {
        if (OnStartGuild != null)
        {
            OnStartGuild();
        }

        // Each registration here is paired with an UnregisterHandler in OnDestroy using the same
        // group, op and callback.
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(
            (int)EGuild._Guild,
            (ushort)EGuild.DelMember,
            OnDelMember,
            false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(
            (int)EGuild._Guild,
            (ushort)EGuild.LeaveGuild,
            OnLeaveGuild,
            false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(
            (int)EGuild._Guild,
            (ushort)EGuild.DissoveGuild,
            OnDissoveGuild,
            false);

        return base.OnPreRun();
    }

    protected void LateUpdate()
    {
        ListenInput();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(
            (int)EGuild._Guild,
            (ushort)EGuild.DelMember,
            OnDelMember);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(
            (int)EGuild._Guild,
            (ushort)EGuild.LeaveGuild,
            OnLeaveGuild);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(
            (int)EGuild._Guild,
            (ushort)EGuild.DissoveGuild,
            OnDissoveGuild);
    }

    void OnDelMember(NetworkPacket _msg)
    {
        S_DelMember.data pakcetData = _msg.GetPacketData<S_DelMember.data>();
        // Only reacts when the removed member is the local player; the ReturnCity message carries
        // a callback that opens the main window.
        if (pakcetData.cid == PluginSingleton<PlayerInforMgr>.Instance.playerInfo.id)
        {
            Send.SendMsg(SendType.ReturnCity, new object[] { new System.Action(DefaultOpen.OpenMainWindow) });
        }
    }

    void OnLeaveGuild(NetworkPacket _msg)
    {
        S_LeaveGuild.data pakcetData = _msg.GetPacketData<S_LeaveGuild.data>();
        // Leave and dissolve replies act only when the server reports success.
        if (pakcetData.success)
        {
            Send.SendMsg(SendType.ReturnCity, new object[] { new System.Action(DefaultOpen.OpenMainWindow) });
        }
    }

    void OnDissoveGuild(NetworkPacket _msg)
    {
        S_DissoveGuild.data pakcetData = _msg.GetPacketData<S_DissoveGuild.data>();
        if (pakcetData.success)
        {
            Send.SendMsg(SendType.ReturnCity, new object[] { new System.Action(DefaultOpen.OpenMainWindow) });
        }
    }

    public static void EnterGuildStage()
    {
        // When a guild treasure activity is pending, the activity panel is requested before the
        // guild windows open.
        if (PluginSingleton<ActivityMgr>.Instance.CheckHasActivityTODO(eActivityType.GuildTreasure))
        {
            PluginSingleton<ActivityMgr>.Instance.Send_OpenActivityPanel(2008);
        }

        WindowManager.Instance.OpenAndRecordAllOpen<GuildStageWindow>
        (
            BaseWindowWrapper<GuildStageWindow>.instance,
            BaseWindowWrapper<PlayerResourceBarWindow>.instance
        );
        PluginSingleton<GuildDonateMgr>.Instance.Send_QueryBuldingInfo();
        PluginSingleton<GuildDonateMgr>.Instance.Send_QueryDonateTimes();
    }

    public static void EnterGuilddungeon()
    {
        DefaultOpen.OpenGuildDungeonWindow();
    }

    public static void EnterPVESchool()
    {
        DefaultOpen.OpenGuildDonateWindow(GuildBuildingType.Pve);
    }

    public static void EnterGuildWar()
    {
        PluginSingleton<GuildWarMgr>.Instance.Send_QueryGuildWarInfo();
        // The true argument registers each callback as one-shot, so it runs on the next matching
        // reply and is then removed; match info goes through OpenGuildWar's checks, while the
        // stronghold list and war info open the guild war window directly.
        EventDelegate.Add(PluginSingleton<GuildWarMgr>.Instance.GetMatchInfoCall, OpenGuildWar, true);
        EventDelegate.Add(PluginSingleton<GuildWarMgr>.Instance.StrongHoldListCall, DefaultOpen.OpenGuildWarWindow, true);
        EventDelegate.Add(PluginSingleton<GuildWarMgr>.Instance.GuildWarInfoCall, DefaultOpen.OpenGuildWarWindow, true);
    }

    public static void OpenGuildWar()
    {
        // Time in the guild is server now minus join time; with an 86400 second requirement and a
        // join 3600 seconds ago, the warning shows the remaining 82800 seconds and no window
        // opens.
        System.TimeSpan guildDuration = PluginSingleton<VersionMgr>.Instance.serverNow - PluginSingleton<GuildMgr>.Instance.memberInfo.joinTime;
        if (guildDuration.TotalSeconds < PluginSingleton<GeneralDefine>.Instance.JoinTimeForGuildWar)
        {
            GameMessage.ShowMessage("WaringJoinGuildWar", TimeUtil.SecondsToTime_Twe(PluginSingleton<GeneralDefine>.Instance.JoinTimeForGuildWar - guildDuration.TotalSeconds));
            return;
        }
        // States not listed in any case fall through the switch and open nothing.
        switch (PluginSingleton<GuildFinalMgr>.Instance.matchInfo.matchState)
        {
            case GuildFinalState.Matching://匹配队伍中
            case GuildFinalState.SelectTroop://选择阵容
            case GuildFinalState.MatchCompleted://匹配完成的
            case GuildFinalState.TodayMatchCompleted://今天匹配系列赛完成的
            case GuildFinalState.WaitingFight://等待下一场开始
                DefaultOpen.OpenGuildWarFinalWindow();
                break;
            case GuildFinalState.NotEnoughGuild://人数不够
                GameMessage.ShowMessage("GuildNumNotEnough");
                break;
            case GuildFinalState.Entering://报名战
            case GuildFinalState.Sign://已报名
            case GuildFinalState.Sporadic://散兵
            case GuildFinalState.WaitingMatch://等待匹配
            case GuildFinalState.WaitingFine://处罚期
            case GuildFinalState.WaitingSelectTroop://等待比赛开始
                DefaultOpen.OpenGuildWarFinalInitialWindow();
                break;
        }
    }

    public static void EnterGiftHouse()
    {
        DefaultOpen.OpenGuildDonateWindow(GuildBuildingType.Present);
    }

    public static void EnterGuildCity()
    {
        WindowManager.Instance.OpenAndRecordAllOpen<GuildInfoWindow>(
            BaseWindowWrapper<GuildInfoWindow>.instance,
            BaseWindowWrapper<PlayerResourceBarWindow>.instance
        );
    }

    public static void EnterGuildShop()
    {
        BaseWindowWrapper<ShopStaticWindow>.instance.OpenWindow(StoreType.StoreGuild);
    }
    public static void EnterPVPSchool()
    {
        DefaultOpen.OpenGuildDonateWindow(GuildBuildingType.Pvp);
    }

    public void GuildCameraControl()
    {
        // The scene must hold an active object named GuildCamera; its transform is the yaw rig and
        // its child camera is the view.
        GameObject go = GameObject.Find("GuildCamera");
        rotateControl = go.transform;
        // Starts at 180 degrees of yaw, inside the 90 to 280 soft bounds, and syncs
        // targetEulerAngle so the first drag starts from there.
        rotateControl.rotation = Quaternion.Euler(new Vector3(0f, 180f, 0f));
        targetEulerAngle = rotateControl.rotation.eulerAngles;
        guildCamera = go.GetComponentInChildrenFast<Camera>().transform;
        guildCamera.gameObject.AddMissingComponent<UICamera>();
        guildCamera.localEulerAngles = new Vector3(12.0f, 0f, 0f);
    }


    public void ListenInput()
    {
        if (Singleton<StageMgr>.Instance.isLoading)
        {
            return;
        }
        if (Input.touchCount > 1)
        {
            // Pinch zoom only applies while the last NGUI hit lies under a window object named
            // GuildWarWindow; multi-touch always returns before the rotation code.
            BaseWindowInfo hitWindow = UICamera.lastHit.collider == null ? null : UICamera.lastHit.transform.FindInParents<BaseWindowInfo>();
            if (hitWindow == null || hitWindow.name != "GuildWarWindow")
                return;
            if (Input.GetTouch(0).phase == TouchPhase.Moved)
            {
                if (Input.GetTouch(1).phase == TouchPhase.Moved)
                {
                    //最开始有两个点的时候就要赋值初始点，不然如果计算时一方没动就没有反馈  
                    Vector2 touchPosOne = Input.GetTouch(0).position;
                    Vector2 touchPosTwo = Input.GetTouch(1).position;
                    float currentTouchDistance = Vector2.Distance(touchPosOne, touchPosTwo);
                    float oldTouchDistance = Vector2.Distance(oldTouchPosOne, oldTouchPosTwo);

                    // The first frame with both fingers moving only records a baseline, since
                    // there is no earlier distance to compare.
                    if (oldTouchDistance == 0)
                    {
                        oldTouchPosOne = touchPosOne;
                        oldTouchPosTwo = touchPosTwo;
                        return;
                    }
                    // Scale changes by the distance change times the configured speed; fingers
                    // moving from 200 to 220 pixels apart with a speed of 0.005 grow the scale by
                    // 0.1 before clamping.
                    currentScale += (currentTouchDistance - oldTouchDistance) * PluginSingleton<GeneralDefine>.Instance.GuildWarScaleSpeed;
                    currentScale = Mathf.Min(currentScale, maxScale);
                    currentScale = Mathf.Max(currentScale, minScale);
                    oldTouchPosOne = touchPosOne;
                    oldTouchPosTwo = touchPosTwo;
                    WinMsg.SendMsg(WinMsgType.GuildWarScale, currentScale);
                }
            }
            return;
        }
        else
        {
            // Resetting the baseline here makes the next pinch start fresh instead of jumping from
            // an old distance.
            oldTouchPosOne = Vector2.zero;
            oldTouchPosTwo = Vector2.zero;
        }

        if (!BaseWindowWrapper<GuildStageWindow>.instance.hasOpen)
        {
            return;
        }

        // A pointer over an NGUI-layer widget is left to the UI and does not turn the camera.
        if (UICamera.lastHit.collider != null && UICamera.lastHit.collider.gameObject.layer == Layer.NGUILayer)
        {
            return;
        }
        //手指点下
        if (Input.GetMouseButtonDown(0))
        {
            //进入选择第一页面，选中的建筑置为空
            SelectBuilding(null);
            //记录手指位置
            touchPos = Input.mousePosition;
            //TweenEuler时不能记录transform.rotation.eulerAngles;
            targetEulerAngle = rotateControl.rotation.eulerAngles;
            realDuration = duration;
            //清除点击建筑物的事件
            if (tweenControl != null)
            {
                // Clearing onFinished drops a pending EnterBuilding from an earlier click, so
                // pressing again cancels entering that building.
                tweenControl.onFinished.Clear();
            }
        }
        //移动手指
        else if (Input.GetMouseButton(0))
        {
            delta = Input.mousePosition.x - touchPos.x;
            touchPos = Input.mousePosition;
        }
        else
        {
            touchPos = Vector3.zero;
            // After release, delta springs toward zero, so rotation coasts to a stop; touchPos is
            // zero here, which passes the off-screen check below.
            delta = NGUIMath.SpringLerp(delta, 0, strength, Time.deltaTime);
        }

        //鼠标移动到屏幕之外恢复速度
        if (touchPos.x > Screen.width || touchPos.x < 0 || touchPos.y > Screen.height || touchPos.y < 0)
        {
            return;
        }
        //计算旋转角度
        if (Mathf.Abs(delta) > 10)
        {
            // A drag to the right lowers the yaw; deltas of 10 pixels or less are ignored, which
            // also ends the coasting once it slows below that.
            targetEulerAngle.y -= delta * percent;
            targetEulerAngle.y = Mathf.Clamp(targetEulerAngle.y, 40, 320);
        }
        Quaternion tran = Quaternion.Euler(targetEulerAngle);
        // Passing the angles through a quaternion normalizes them to Unity's 0 to 360 range before
        // the bound checks.
        targetEulerAngle = tran.eulerAngles;
        //当前旋转角度不能小于minEuler，大于maxEuler
        if (targetEulerAngle.y < minEuler)
        {
            targetEulerAngle.y = NGUIMath.SpringLerp(targetEulerAngle.y, minEuler, strength, Time.deltaTime);
        }
        else if (targetEulerAngle.y > maxEuler)
        {
            targetEulerAngle.y = NGUIMath.SpringLerp(targetEulerAngle.y, maxEuler, strength, Time.deltaTime);
        }
        if (rotateControl.rotation != tran)
        {
            tweenControl = TweenEuler.Begin(rotateControl.gameObject, realDuration, targetEulerAngle);
        }
    }

    public void ClickBuilding(GuildBuilding _building)
    {
        //进入选择第二级页面，选中的建筑置为_buding
        SelectBuilding(_building);
        //运镜动画
        Vector3 target = _building.transform.position;
        // Only the yaw of the look rotation from the rig to the building is used, so the camera
        // swings horizontally to face it.
        Quaternion tranRotate = Quaternion.LookRotation(target - rotateControl.position, target + rotateControl.up);
        targetEulerAngle.y = tranRotate.eulerAngles.y;
        realDuration = 0.1f;
        tweenControl = TweenEuler.Begin(rotateControl.gameObject, realDuration, targetEulerAngle);
        // EnterBuilding runs once when this short tween ends, unless a new press clears onFinished
        // first.
        EventDelegate.Add(tweenControl.onFinished, EnterBuilding, true);
    }

    public void CameraTween(bool _forward)
    {
    }

    private void SelectBuilding(GuildBuilding _building)
    {
        previous = current;
        if (previous != null)
        {
            previous.Outline(false);
        }
        current = _building;
        if (current != null)
        {
            current.Outline(true);
        }
    }

    private void EnterBuilding()
    {
        // The building is chosen by its game object name, BD_00 to BD_06; any other name enters
        // nothing.
        switch (current.name)
        {
            case "BD_00":
                CameraTween(true);
                EnterGuilddungeon();
                break;
            case "BD_01":
                CameraTween(true);
                EnterPVESchool();
                break;
            case "BD_02":
                CameraTween(false);
                EnterGuildWar();
                break;
            case "BD_03":
                CameraTween(true);
                EnterGiftHouse();
                break;
            case "BD_04":
                CameraTween(true);
                EnterGuildCity();
                break;
            case "BD_05":
                CameraTween(false);
                EnterGuildShop();
                break;
            case "BD_06":
                CameraTween(true);
                EnterPVPSchool();
                break;
        }
    }
}
