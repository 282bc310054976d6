/*
 * Plays a tutorial group as a queue of RefTeach commands. Init loads the group and subscribes to
 * game messages, and Clear resets the queue and unsubscribes. ExecuteCommand pops the head and
 * broadcasts TeachCommandStart; it ends the command straight away when its EndType is DONOT.
 * Otherwise a listener ends it, such as a boss cast, a dialog click, a helper stopping or the
 * camera arriving. EndCurCommand broadcasts TeachCommandEnd and starts the next command according
 * to its TriggerType: at once, after a delay, or when a battle starts or a mob dies.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 引导管理器
/// </summary>
public class TeachMgr : Singleton<TeachMgr>
{
    /// <summary>
    /// Command currently running; null between commands, and every end-type listener ignores events
    /// while it is null.
    /// </summary>
    public RefTeach curCommand;
    public bool isStart = false;
    public string selectName = GameMessage.GetLang("Cupid");
    public int selectCard = 5001;
    private List<RefTeach> teachList = new List<RefTeach>();

    public void Init(int _teachGroup)
    {
        // isStart stays true until ExecuteCommand finds the queue empty.
        isStart = true;
        teachList = RefTeach.GetTeachList(_teachGroup);
        Send.RegisterMsg(SendType.CastStart, OnCastStart);
        Send.RegisterMsg(SendType.BattleStateChange, OnBattleStateChange);
        Send.RegisterMsg(SendType.TeachClick, OnTeachClick);
        Send.RegisterMsg(SendType.CameraMoveEnd, OnCameraMoveEnd);
        Send.RegisterMsg(SendType.NotifyDie, OnNotifyDie);
        Req.RegisterMsg(ReqType.TEACH_COM_STOP, OnNotifyStop);
        WinMsg.RegisterMsg(WinMsgType.LogoutCallBack, OnLogoutCallBack);
    }

    public void Clear()
    {
        curCommand = null;
        teachList.Clear();
        Send.UnregisterMsg(SendType.CastStart, OnCastStart);
        Send.UnregisterMsg(SendType.BattleStateChange, OnBattleStateChange);
        Send.UnregisterMsg(SendType.TeachClick, OnTeachClick);
        Send.UnregisterMsg(SendType.CameraMoveEnd, OnCameraMoveEnd);
        Send.UnregisterMsg(SendType.NotifyDie, OnNotifyDie);
        Req.UnregisterMsg(ReqType.TEACH_COM_STOP, OnNotifyStop);
        WinMsg.UnregisterMsg(WinMsgType.LogoutCallBack, OnLogoutCallBack);
    }
    
    public void ExecuteCommand()
    {
        // An empty queue finishes the tutorial: the flag drops and the tutorial window is
        // unloaded.
        if (teachList.Count == 0)
        {
            isStart = false;
            BaseWindowWrapper<TeachWindow>.instance.UnloadResource(false);
            return;
        }
        RefTeach command = teachList[0];
        // Removes the head; the command is taken off before broadcasting, so listeners see only
        // the commands still waiting.
        teachList.Remove(command);
        curCommand = command;
        Send.SendMsg(SendType.TeachCommandStart, curCommand);
        if (curCommand.TeachCommand == TeachCommand.DIALOG)
        {
            BaseWindowWrapper<TeachWindow>.instance.StartTeach(command);
        }
        // The UI locker stays up only for dialog, point-to-click, auto-attack toggle and
        // target-selection steps.
        if (curCommand.TeachCommand != TeachCommand.DIALOG && curCommand.TeachCommand != TeachCommand.PointToClick && curCommand.TeachCommand != TeachCommand.PAUSE_AUTOATTACK && curCommand.TeachCommand != TeachCommand.RESUME_AUTOATTACK && curCommand.TeachCommand != TeachCommand.SELECT_TARGET)
        {
            Send.SendMsg(SendType.UILOCKER_HIDE);
        }
        if (curCommand.EndType == EndType.DONOT)
        {
            EndCurCommand();
        }
    }

    public void EndCurCommand()
    {
        // When nothing is queued, only the locker is hidden: no TeachCommandEnd is sent and
        // curCommand keeps its value.
        if (teachList.Count == 0)
        {
            Send.SendMsg(SendType.UILOCKER_HIDE);
            return;
        }
        Send.SendMsg(SendType.TeachCommandEnd, curCommand);
        curCommand = null;
        RefTeach command = teachList[0];
        // The next command's trigger is checked without removing it; ExecuteCommand removes it
        // later. IN_BATTLE and DEAD triggers wait for OnBattleStateChange or OnNotifyDie.
        if (command.TriggerType == TriggerType.IMMEDIATE)
        {
            ExecuteCommand();
            return;
        }
        if (command.TriggerType == TriggerType.TIME)
        {
            // TriggerParam is in milliseconds; for example 1500 gives a 1.5 second wait.
            float time = command.TriggerParam / 1000f;
            Launch.Coroutine(WaitTime(time));
        }
        Send.SendMsg(SendType.UILOCKER_HIDE);
    }

    private IEnumerator WaitTime(float time)
    {
        yield return new WaitForSeconds(time);
        ExecuteCommand();
    }

    #region 消息监听

    /// <summary>
    /// 战斗状态改变时处理
    /// </summary>
    /// <param name="_objs"></param>
    private void OnBattleStateChange(object[] _objs)
    {
        bool inBattle = (bool)_objs[0];
        if (!inBattle)
            return;
        if (teachList.Count == 0)
            return;
        RefTeach command = teachList[0];
        if (command.TriggerType == TriggerType.IN_BATTLE)
        {
            ExecuteCommand();
        }
    }

    /// <summary>
    /// 怪死掉的时候
    /// </summary>
    /// <param name="_objs"></param>
    private void OnNotifyDie(object[] _objs)
    {
        if (teachList.Count == 0)
            return;
        BaseFightObj obj = (BaseFightObj)_objs[0];
        RefTeach command = teachList[0];
        if (command.TriggerType != TriggerType.DEAD)
            return;
        // Fires only for mob deaths; player deaths are ignored.
        if (obj is MobFightObj)
        {
            ExecuteCommand();
        }
    }

    /// <summary>
    /// 执行技能时
    /// </summary>
    /// <param name="_objs"></param>
    private void OnCastStart(object[] _objs)
    {
        int sid = (int)_objs[0];
        if (curCommand == null)
            return;
        if (curCommand.EndType != EndType.CAST)
            return;
        // Ends the step only when the boss itself casts. The cast assumes the current dungeon is a
        // TeachDungeon.
        if (((TeachDungeon)Singleton<DungeonMgr>.Instance.CurDungeon).bossFightObj.sid != sid)
            return;
        EndCurCommand();
        foreach (BaseFightObj obj in Singleton<ObjectControlMgr>.Instance.allObjList.Values)
        {
            Send.SendMsg(SendType.OBJ_UNUSUAL_STATE_CHANGE, obj.sid, 0f);
        }
    }

    /// <summary>
    /// 点击对话框时调用
    /// </summary>
    /// <param name="_objs"></param>
    private void OnTeachClick(object[] _objs)
    {
        int sid = (int)_objs[0];
        if (curCommand == null)
            return;
        // The click payload is compared with the command's ID, so clicks on any other dialog are
        // ignored.
        if (curCommand.ID == sid)
        {
            EndCurCommand();
        }
    }

    /// <summary>
    /// 当处理请求的时候
    /// </summary>
    /// <param name="_objs"></param>
    private void OnNotifyStop(object[] _objs)
    {
        int sid = (int)_objs[0];
        if (curCommand == null)
            return;
        // Ends a SPWAN_PLAYER step with REQ end type when the first helper, any player other than
        // the leader, reports that it has stopped.
        if (curCommand.TeachCommand != TeachCommand.SPWAN_PLAYER || curCommand.EndType != EndType.REQ)
            return;
        BaseFightObj findObj = Singleton<ObjectControlMgr>.Instance.GetObject(sid);
        if (findObj is PlayerFightObj)
        {
            if (findObj.sid != ((TeachDungeon)Singleton<DungeonMgr>.Instance.CurDungeon).playerFightObj.sid)
            {
                EndCurCommand();
            }
        }
    }

    private void OnLogoutCallBack(object[] _objs)
    {
        // Logging out from inside the tutorial dungeon drops the queue and listeners and hides the
        // locker.
        if (Singleton<DungeonMgr>.Instance.CurDungeon != null && Singleton<DungeonMgr>.Instance.CurDungeon.dungeonType == DungeonType.TEACH_DUNGEON)
        {
            Singleton<TeachMgr>.Instance.Clear();
            Send.SendMsg(SendType.UILOCKER_HIDE);
        }
    }

    /// <summary>
    /// 当镜头移动停止时
    /// </summary>
    /// <param name="_objs"></param>
    private void OnCameraMoveEnd(object[] _objs)
    {
        if (curCommand == null)
            return;
        if (curCommand.TeachCommand != TeachCommand.CAMERA_TO)
            return;
        EndCurCommand();
    }

    #endregion
}
