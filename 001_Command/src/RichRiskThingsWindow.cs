/*
 * Runs a six-slot spinning draw for the buff most recently added to RichRiskMgr, then shows that
 * buff in a reward tip. ViewEventReward picks a slot whose idList entry matches the newest buff.
 * BeginRotate stores that slot and starts the DrawRun coroutine, which lights one slot per tick.
 * TickAndCheck sets the delay between ticks and decides when to stop, and DrawResult then fills
 * the tip. The fields drawStep, stopPosition and easeSpeed carry state between these calls.
 * EventGroup separately binds one buff to a UI group whose press opens a tooltip.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class RichRiskThingsWindow : BaseWindowWrapper<RichRiskThingsWindow>
{    
    public TweenScale eventTip;
    public UILabelEx eventName;
    public UILabelEx eventDesc;
    public UISprite eventIcon;
    public UISprite eventQuality;
    /// <summary>
    /// Filled from Reward1 to Reward6 at init, so the array length must stay equal to the 6 used as
    /// the modulus in DrawRun and TickAndCheck.
    /// </summary>
    public UISprite[] rewardLight = new UISprite[6];
    /// <summary>
    /// The index is a wheel slot and the value is the buff id that slot shows; ids repeat, so one
    /// buff can occupy several slots.
    /// </summary>
    public int[] idList = new int[] { 2001, 1002, 2001, 1001, 2002, 1001 };

    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();        
        this.eventTip = this.uiPrefab.GetChildControl<TweenScale>("Reward");
        // Disabled and reset so the tip stays hidden until DrawResult plays it forward.
        this.eventTip.enabled = false;
        this.eventTip.ResetToBeginning();
        this.eventName = this.uiPrefab.GetChildControl<UILabelEx>("Reward/Lbl_Title");
        this.eventDesc = this.uiPrefab.GetChildControl<UILabelEx>("Reward/Prefab_Reward/Lbl_Desc");
        this.eventIcon = this.uiPrefab.GetChildControl<UISprite>("Reward/Prefab_Reward/Spt_Item");
        this.eventQuality = this.uiPrefab.GetChildControl<UISprite>("Reward/Prefab_Reward/Spt_Quality");

        for (int i = 0; i < rewardLight.Length; i++)
        {
            rewardLight[i] = this.uiPrefab.GetChildControl<UISprite>(string.Format("Texture_Bg/Reward{0}/Spt_Light", i + 1));
            // Every light starts invisible; DrawRun fades in one at a time.
            rewardLight[i].alpha = 0f;
        }
    }

    /// <summary>
    /// 观看事件奖励
    /// </summary>
    public void ViewEventReward()
    {
        eventTip.ResetToBeginning();
        eventTip.enabled = false;
        DoOpen();
        
        // The last entry in the manager's buff list is the one revealed; an empty list throws
        // here.
        int AddBuffId = PluginSingleton<RichRiskMgr>.Instance.buff[
            PluginSingleton<RichRiskMgr>.Instance.buff.Count - 1];

        List<int> tmpBuff = new List<int>();
        for (int i = 0; i < this.idList.Length; i++)
        {
            if (this.idList[i] == AddBuffId)
            {
                tmpBuff.Add(i);
            }
        }

        // Chooses randomly among the matching slots; for example, id 1001 matches slots 3 and 5.
        // An id absent from idList leaves tmpBuff empty and this throws.
        int drawResult = tmpBuff[UnityEngine.Random.Range(0, tmpBuff.Count)];
        BeginRotate(drawResult);
    }

    /// <summary>
    /// drawStep is not reset by BeginRotate; after a draw it holds the previous stop slot, so the
    /// next spin starts from there.
    /// </summary>
    int drawStep = 1;
    int stopPosition = 1;
    float easeSpeed = 10f;
    private void BeginRotate(int _stopPos)
    {
        this.stopPosition = _stopPos;
        this.easeSpeed = PluginSingleton<GeneralDefine>.Instance.BeginRotateSpeed;
        this.uiWindow.StartCoroutine(DrawRun());
    }

    IEnumerator DrawRun()
    {
        //屏蔽抽奖记录界面
        UIEffectControl.Instance.ShadeNGUI(true);
        do
        {
            // Each tick waits 0.05 seconds times easeSpeed, so a larger easeSpeed means a slower
            // spin.
            yield return new WaitForSeconds(0.05f * this.easeSpeed);
            // The lit slot advances one per tick, wrapping after slot 5.
            int index = this.drawStep % 6;
            for (int i = 0; i < rewardLight.Length; i++)
            {
                if (index != i)
                {
                    TweenAlpha.Begin(rewardLight[i].gameObject, 0.1f, 0f);
                }                
            }
            TweenAlpha.Begin(rewardLight[index].gameObject, 0.1f, 1f);            

        } while (!TickAndCheck());
        yield return new WaitForSeconds(0.05f * this.easeSpeed);                   

        DrawResult(this.drawStep);
        //取消屏蔽抽奖记录界面
        UIEffectControl.Instance.ShadeNGUI(false);
    }

    /// <summary>
    /// 游戏逻辑
    /// </summary>
    private bool TickAndCheck()
    {
        // Stops after RotateCount full turns plus stopPosition; with RotateCount 3 and
        // stopPosition 4 it stops at step 22, which is slot 4. Setting drawStep back to
        // stopPosition lets DrawResult index idList directly.
        if (this.drawStep >= PluginSingleton<GeneralDefine>.Instance.RotateCount * 6 + this.stopPosition)
        {
            this.drawStep = this.stopPosition;
            return true;
        }
        else if (this.drawStep >= PluginSingleton<GeneralDefine>.Instance.SlowCount * 6f + this.stopPosition)
        {
            // Past SlowCount turns, the delay grows each tick up to SlowestRotateSpeed, so the
            // wheel slows before it stops.
            this.easeSpeed += PluginSingleton<GeneralDefine>.Instance.SpeedUpSpeed;
            if (this.easeSpeed >= PluginSingleton<GeneralDefine>.Instance.SlowestRotateSpeed)
            {
                this.easeSpeed = PluginSingleton<GeneralDefine>.Instance.SlowestRotateSpeed;
            }
        }
        else
        {
            // Before that, the delay shrinks each tick down to FastestRotateSpeed, so the wheel
            // speeds up.
            this.easeSpeed -= PluginSingleton<GeneralDefine>.Instance.SlowDownSpeed;
            if (this.easeSpeed <= PluginSingleton<GeneralDefine>.Instance.FastestRotateSpeed)
            {
                this.easeSpeed = PluginSingleton<GeneralDefine>.Instance.FastestRotateSpeed;
            }
        }

        this.drawStep++;
        return false;
    }

    void DrawResult(int num)
    {
        // num is already a slot index from 0 to 5, because of the reset in TickAndCheck.
        int buffId = idList[num];

        RefRichRiskBuff buff = RefRichRiskBuff.GetNodeBuff(buffId);
        eventTip.PlayForward();
        this.eventName.text = GameMessage.GetLang(buff.BuffName);
        this.eventDesc.text = GameMessage.GetLang(buff.BuffDesc);
        RefIcon.SetSprite(this.eventIcon, buff.IconId);
        RefIcon.SetSprite(this.eventQuality, PluginSingleton<GeneralDefine>.Instance.GetQualityIcon(buff.Quality));        
    }
    
}

/// <summary>
/// 临时展示buff文字效果
/// </summary>
public class EventGroup : UIGroup
{
    public UISprite eventIcon;
    public UILabelEx eventDesc;
    public UISprite eventQuality;
    private RefRichRiskBuff buff;

    public override void InitGroup(GameObject _parent)
    {
        base.InitGroup(_parent);
        // A press shows the buff tooltip, and a drag start or release hides it again.
        this.groupButton = NGUITools.AddMissingComponent<UIEventTrigger>(parent);
        EventDelegate.Set(this.groupButton.onPress, OpenItemTip);
        EventDelegate.Set(this.groupButton.onDragStart, Singleton<ItemToolTips>.Instance.HideToolTips);
        EventDelegate.Set(this.groupButton.onRelease, Singleton<ItemToolTips>.Instance.HideToolTips);
        this.eventIcon = parent.GetChildControl<UISprite>("Spt_Item");
        this.eventDesc = parent.GetChildControl<UILabelEx>("Lbl_Content");
        this.eventQuality = parent.GetChildControl<UISprite>("Spt_Quality");
    }
    
    public void SetGroupValue(RefRichRiskBuff _buff)
    {
        // A null buff leaves sid at 0 and hides the whole group.
        this.sid = _buff != null ? _buff.BuffId : 0;
        this.buff = _buff;
        parent.SetActive(_buff != null);
        if (_buff == null) return;
        RefIcon.SetSprite(eventIcon, _buff.IconId);
        RefIcon.SetSprite(eventQuality, PluginSingleton<GeneralDefine>.Instance.GetQualityIcon(_buff.Quality)); 
        eventDesc.text = GameMessage.GetLang(_buff.BuffDesc);
        
    }

    protected virtual void OpenItemTip()
    {
        // Shows this group's buff icon, name and description in the shared tooltip, anchored at
        // its bottom-right pivot.
        Singleton<ItemToolTips>.Instance.ShowItemTips(this.parent, UIWidget.Pivot.BottomRight,
            this.buff.IconId, GameMessage.GetLang(this.buff.BuffName), string.Empty, GameMessage.GetLang(this.buff.BuffDesc));
        Singleton<ItemToolTips>.Instance.SetQuality(this.buff.Quality);
    }
}
