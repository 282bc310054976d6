using UnityEngine;

/// <summary>
/// The championship's waiting screen before a match: while it is open the manager counts the
/// player in (CountdownWindow shows the last seconds), and when the count of his fighting group
/// reaches zero his fight begins (C1507). Its button closes it.
/// </summary>
public class ChampionshipReadyWindow : BaseWindowWrapper<ChampionshipReadyWindow>
{
    UIButton btnClose;

    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();
        btnClose = uiPrefab.GetChildControl<UIButton>("Btn_Close");
        EventDelegate.Set(btnClose.onClick, DoClose);
    }

    public void OpenWindow()
    {
        Open();
    }

    protected override void OnPreOpen()
    {
        base.OnPreOpen();
        Launch.TimerInSecond += CountIn;
    }

    protected override void OnPreClose()
    {
        base.OnPreClose();
        Launch.TimerInSecond -= CountIn;
    }

    void CountIn()
    {
        Championship.GroupInfo group = ChampionshipMgr.Instance.GetCurrentGroupInfo();
        if (group != null && group.status == JBSGroupStatus.JBSGroupStatus_FIGHTING && group.winID.cid == 0 && ChampionshipMgr.Instance.endRemain == 0)
        {
            ChampionshipMgr.Instance.Send_C1507_JinBiaoSaiBeginFight();
            DoClose();
        }
    }
}
