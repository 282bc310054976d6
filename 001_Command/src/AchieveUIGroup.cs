/*
 * Drives one achievement row in a scrolling list. InitGroup binds the row's child widgets by path
 * and hides the optional buttons and labels. SetData then fills them from an AchievementInfo each
 * time the row is refreshed, with the row's state deciding what shows: claimed rows are hidden,
 * completed rows get a claim button that sends the prize request through AchivementMgr, and
 * ongoing rows show progress. With the Facebook switch on, ongoing rows also get a go button for
 * the three social achievements. SetData also renames the row object so an alphabetically sorting
 * table orders it, and DispearGroup slides the row out before hiding it.
 */
using UnityEngine;
using System.Collections.Generic;
using CrystalNetClient;


public class AchieveUIGroup : UIGroup  
{
    /// <summary>
    /// 任务名称
    /// </summary>
    UILabelEx lbl_Name;

    /// <summary>
    /// 任务图标
    /// </summary>
    UISprite spt_Icon;

    /// <summary>
    /// 任务内容
    /// </summary>
    UILabelEx lbl_Content;

    /// <summary>
    /// 任务状态（当前进度 / 任务进度 ）已完成  可领取
    /// </summary>
    UILabelEx lbl_Now;

    /// <summary>
    /// 前往按钮
    /// </summary>
    UIButtonEx btn_Go;

    /// <summary>
    /// 领取按钮
    /// </summary>
    public UIButtonEx btn_Get;

    /// <summary>
    /// 终生成就胜率
    /// </summary>
    UILabelEx lbl_WinRage;

    /// <summary>
    /// 挑战次数
    /// </summary>
    UILabelEx lbl_ChallengeNum;

    /// <summary>
    /// Prize id whose rewards were last laid out in rewardContainer. SetData compares against it so
    /// the reward widgets are rebuilt only when the prize changes.
    /// </summary>
    private int curPrizeID = 0;

    /// <summary>
    /// 成就奖励容器
    /// </summary>
    UITable rewardContainer;

    /// <summary>
    /// 成就奖励缓存
    /// </summary>
    Dictionary<int, ItemGroup> rewards = new Dictionary<int, ItemGroup>();

    ShareRewardWindow shareRewardWindow = new ShareRewardWindow();

    /// <summary>
    /// Set from refData.ID on every SetData, so it names the achievement this row last showed.
    /// </summary>
    public int achieveId;

    private static EventDelegate.Callback air;
    private IThirdPlatform thridPlatform;

    public TaskUIGroup taskUIGroup;

    public AchieveUIGroup()
        : base()
    {
    }
    /// <summary>
    /// Must run before SetData, which uses every control looked up here without null checks. It
    /// ends by activating the row.
    /// </summary>
    public override void InitGroup(GameObject _parent)
    {
        base.InitGroup(_parent);

        lbl_Name = _parent.GetChildControl<UILabelEx>("Lbl_Name");
        spt_Icon = _parent.GetChildControl<UISprite>("Spt_Icon");
        lbl_Content = _parent.GetChildControl<UILabelEx>("Lbl_Content");
        lbl_Now = _parent.GetChildControl<UILabelEx>("Lbl_Now");
        btn_Go = _parent.GetChildControl<UIButtonEx>("Btn_Go");
        btn_Get = _parent.GetChildControl<UIButtonEx>("Btn_Get");
        // Both buttons start hidden, and SetData decides which one is shown.
        btn_Go.gameObject.SetActive(false);
        btn_Get.gameObject.SetActive(false);
        btn_Go.gameObject.SetActive(false);

        lbl_WinRage = _parent.GetChildControl<UILabelEx>("Lbl_Win");
        lbl_ChallengeNum = _parent.GetChildControl<UILabelEx>("Lbl_WinNum");
        NGUITools.SetActive(lbl_WinRage.gameObject, false);
        NGUITools.SetActive(lbl_ChallengeNum.gameObject, false);

        rewardContainer = _parent.GetChildControl<UITable>("Reward");

        // With the Facebook switch on, the like and bind flags in PlayerInforMgr are reset to
        // false each time a row is initialised. OnGoto sets them back to true.
        if (PluginSingleton<VersionMgr>.Instance.enFaceBook)
        {
            PluginSingleton<PlayerInforMgr>.Instance.SetFaceBookLike(false);
            PluginSingleton<PlayerInforMgr>.Instance.SetFaceBookBind(false);
        }

        parent.SetActive(true);
    }

    /// <summary>
    /// 领取成就
    /// </summary>
    /// <param name="achieveID"></param>
    void OnGetPrize(int achieveID)
    {
        // Looks up the live record instead of trusting the caller. A row whose achievement is
        // gone, or whose prizeSid is 0, logs an error and sends nothing.
        AchievementInfo achieveInfo = null;
        if (!Singleton<AchivementMgr>.Instance.achieves.TryGetValue(achieveID, out achieveInfo))
        {
            Debug.LogError("OnGetPrize not exist achieveID: " + achieveID);
            return;
        }
        if (achieveInfo.prizeSid == 0)
        {
            Debug.LogError("OnGetPrize not prizeSid = 0, achieveID: " + achieveID);
            return;
        }
        // Sends the prizeSid, not the achievement id. The pick-up reply is handled by
        // AchieveWindow.OnS024c_PickUpAchievePrize while that window is open.
        Singleton<AchivementMgr>.Instance.C024c_PickUpAchievePrize(achieveInfo.prizeSid);
    }

    /// <summary>
    /// Rewrites every widget from data, so calling it again on the same row after a state change is
    /// how the row refreshes.
    /// </summary>
    public void SetData(AchievementInfo data)
    {
        achieveId = data.refData.ID;

        lbl_Name.text = data.title;
        lbl_Content.text = data.description;
        lbl_Now.text = data.processInfo;

        RefIcon.SetSprite(spt_Icon, data.refData.Icon);

        // The progress label starts hidden, and only the ONGOING branch shows it again.
        lbl_Now.gameObject.SetActive(false);

        if (PluginSingleton<VersionMgr>.Instance.enFaceBook)
        {
            btn_Go.gameObject.SetActive(false);
        }

        // The claim button is visible only for COMPLETE. The GOT and ONGOING branches below leave
        // it hidden.
        btn_Get.gameObject.SetActive(data.indexState == TaskStateType.COMPLETE);

        NGUITools.SetActive(lbl_WinRage.gameObject, false);
        NGUITools.SetActive(lbl_ChallengeNum.gameObject, false);
        // Sort prefix written at the start of the row name. Completed rows get 0, so under
        // alphabetical ordering they come ahead of ongoing and claimed rows, which keep 1.
        int prefix = 1;
        switch (data.indexState)
        {
            case TaskStateType.GOT:
                // Claimed rows are hidden outright, but the name and rewards below are still
                // updated.
                SetActive(false);
                break;
            case TaskStateType.COMPLETE:
                // EventDelegate.Set replaces any earlier handler, so a reused row never fires a
                // claim for an achievement it showed before.
                EventDelegate.Set(btn_Get.onClick, () => { OnGetPrize(data.refData.ID); });
                prefix = 0;
                break;
            case TaskStateType.ONGOING:
                lbl_Now.gameObject.SetActive(true);
                prefix = 1;
                // The lifetime win-rate achievement shows a rate label and a challenge count
                // instead of the generic progress text, reusing processInfo as the rate text.
                if (data.refData != null && data.refData.AchieveName == Achievement.TOTAL_WINNING_RATE)
                {
                    lbl_Now.gameObject.SetActive(false);
                    NGUITools.SetActive(lbl_WinRage.gameObject, true);
                    NGUITools.SetActive(lbl_ChallengeNum.gameObject, true);
                    lbl_WinRage.text = data.processInfo;
                    lbl_ChallengeNum.text = data.challengeTimes;
                }

                // Only the like-page, bind and invite achievements show the go button. Any other
                // name leaves it hidden from the reset at the top of SetData.
                if (PluginSingleton<VersionMgr>.Instance.enFaceBook)
                {
                    switch (data.refData.AchieveName)
                    {
                        case Achievement.LIKE_FB_PAGE_EN:
                            btn_Go.gameObject.SetActive(true);
                            break;
                        case Achievement.BIND_FB_EN:
                            btn_Go.gameObject.SetActive(true);
                            break;
                        case Achievement.INVIAT_FRIEND_EN:
                            btn_Go.gameObject.SetActive(true);
                            break;
                    }
                }
                // The go handler is bound for every ongoing row, even when the button stays
                // hidden. OnGoto does nothing for other achievement names.
                EventDelegate.Set(btn_Go.onClick, () => { OnGoto(data); });

                break;
        }

        // 通过自身增加的前缀，修改该组件的名称，使NGUI排序生效
        parent.name = string.Format("{0}_{1:D10}", prefix, data.refData.SortID);

        // 只有当该成就的奖励发生变化时，才重复排布奖励界面
        if (curPrizeID != data.prizeId)
        {
            curPrizeID = data.prizeId;
            // Rebuilds the reward widgets inside rewardContainer, reusing the cached rewards
            // dictionary passed by ref.
            TaskRewardUtilty.SetTaskRewardData(rewardContainer, curPrizeID, ref rewards, false);
        }

        // Runs last, so the display-condition check can hide a row whatever its state.
        if (!data.CheckShowCondition())
        {
            SetActive(false);
        }
    }

    public void SetActive(bool isActive)
    {
        parent.SetActive(isActive);
    }

    /// <summary>
    /// 消失动画
    /// </summary>
    /// <param name="_callBack"></param>
    public void DispearGroup(EventDelegate.Callback _callBack)
    {
        // Fades to alpha 0 and slides to x = -1450 over 0.35 seconds, keeping the current y.
        TweenAlpha tweenAlpha = TweenAlpha.Begin(parent.gameObject, 0.35f, 0);
        TweenPosition tweenPosition = TweenPosition.Begin(parent.gameObject, 0.35f, new Vector3(-1450, parent.gameObject.transform.localPosition.y));

        // The final true makes this a one-shot handler, so callbacks do not pile up across
        // repeated calls.
        EventDelegate.Add(tweenAlpha.onFinished, () =>
        {
            //复位动画
            tweenAlpha.from = 1;
            tweenPosition.from = new Vector3(0, parent.gameObject.transform.localPosition.y);
            // Rewinding both tweens puts the row back at x 0 with full alpha before it is hidden,
            // so a later SetActive(true) shows it in place.
            tweenAlpha.ResetToBeginning();
            tweenPosition.ResetToBeginning();
            // The parent table, if there is one, lays out again on its next update so the
            // remaining rows close the gap.
            UITable table = parent.gameObject.transform.parent.GetComponent<UITable>();
            if (null != table)
            {
                table.repositionNow = true;
            }
            

            SetActive(false);

            // The caller's callback runs only after the row is already hidden.
            if (_callBack != null)
            {
                _callBack();
            }
            
        }, true);
    }

    /// <summary>
    /// Each case passes a config key to ThirdPlatformMgr.getSDKConfig to start a platform action
    /// and records the step in PlayerInforMgr. Liking the page needs bound account info; without
    /// it, a prompt opens whose confirm starts the same action as the bind case.
    /// </summary>
    private void OnGoto(AchievementInfo data)
    {
        switch (data.refData.AchieveName)
        {
            case Achievement.LIKE_FB_PAGE_EN:    //FB点赞

                if (PluginSingleton<PlayerInforMgr>.Instance.facebookBindInfo != null)
                {
                    PluginSingleton<ThirdPlatformMgr>.Instance.getSDKConfig("15_6");
                    PluginSingleton<PlayerInforMgr>.Instance.SetFaceBookLike(true);
                }
                else
                {
                    BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("BindFacebookNotice"), () => { PluginSingleton<ThirdPlatformMgr>.Instance.getSDKConfig("15_4"); }, BaseWindowWrapper<SystemPromptWindow>.instance.DoClose, false);
                }

                break;
            case Achievement.BIND_FB_EN:    //绑定FB
                PluginSingleton<ThirdPlatformMgr>.Instance.getSDKConfig("15_4");
                PluginSingleton<PlayerInforMgr>.Instance.SetFaceBookBind(true);
                
                break;
            case Achievement.INVIAT_FRIEND_EN:    //FB邀请朋友
                PluginSingleton<ThirdPlatformMgr>.Instance.getSDKConfig("15_5");
                PluginSingleton<PlayerInforMgr>.Instance.SetFaceBookBind(true);
                break;
        }
    }
}
