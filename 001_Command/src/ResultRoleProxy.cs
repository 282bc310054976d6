/*
 * Drives one hero slot on a battle result screen. SetData shows the pre-battle level and bar, and
 * adds up how much bar progress and experience the battle granted across every level crossed.
 * StartExpShow hooks UpdateExp to the window manager's per-frame update, and UpdateExp fills the
 * bar over 1.5 seconds. Each time the bar wraps, it bumps the shown level and flashes the level-up
 * light. StopEvent detaches the update early.
 */
using System.Collections.Generic;
using UnityEngine;
public class ResultRoleProxy {
    private UISprite roleIcon;
    private UILabelEx lblLv;
    private UISprite quality;
    private UIProgressBarEx expBar;
    private UILabelEx lblExp;
    private UILabelEx lblLvUp;
    private float oldProgressPer;
    private float curProgressPer;
    private int showLv;
    private float showTime;
    private GameObject go;
    /// <summary>
    /// Progress gained measured in whole bars, so 1.65 means one full level plus 65 percent.
    /// </summary>
    private float totalPer;
    private float totalExp;
    private TweenAlpha lvUpTween;
    public ResultRoleProxy(GameObject _go)
    {
        this.go = _go;
        roleIcon = go.GetChildControl<UISprite>("Spt_Portrait");
        lblLv = go.GetChildControl<UILabelEx>("Lbl_Lv");
        quality = go.GetChildControl<UISprite>("Spt_Quality");
        expBar = go.GetChildControl<UIProgressBarEx>("UIPrg_Exp");
        lblExp = go.GetChildControl<UILabelEx>("UIPrg_Exp/Lbl_Exp");
        lblLvUp = go.GetChildControl<UILabelEx>("UIPrg_Exp/Lbl_LvUp");
        lvUpTween = go.GetChildControl<TweenAlpha>("UIPrg_Exp/Spt_Light");
    }

    public void SetData(ResultRoleInfo info)
    {
        go.SetActive(true);
        RefIcon.SetSprite(roleIcon, RefModel.GetModel(info.cardInfo.cardData.ModelID).GetIconID());
        RefIcon.SetSprite(quality, info.cardInfo.cardData.IsAwaken ? "FightAwakeIcon" : PluginSingleton<GeneralDefine>.Instance.GetCardQualityIcon(info.cardInfo.quality));
        lblLv.text = info.oldLv.ToString();
        showLv = info.oldLv;
        showTime = 0;
        
        // Each fraction is experience over that level's requirement, then rounded to two decimals
        // by the format and parse round trip, so 0.456 becomes 0.46.
        oldProgressPer = (float)info.oldExp / (float)RefCardExp.GetUpgradeExp(info.oldLv);
        curProgressPer = (float)info.curExp / (float)RefCardExp.GetUpgradeExp(info.curLv);
        oldProgressPer = float.Parse(oldProgressPer.ToString("#0.00"));
        curProgressPer = float.Parse(curProgressPer.ToString("#0.00"));

        totalExp = 0;
        totalPer = 0;
        int num = info.curLv - info.oldLv;
        if (num == 0)
        {
            totalExp = info.curExp - info.oldExp;
            totalPer = curProgressPer - oldProgressPer;
        }
        else
        {
            // Example: old level 3 with 50 of 100 exp (0.5) and new level 5 with 30 of 200 exp
            // (0.15), so num is 2. Step 0 adds 50 exp and 0.5, step 1 adds level 4's full
            // requirement and 1, and step 2 adds 30 and 0.15, giving 1.65 in total.
            for (int i = 0; i <= num; i++)
            {
                if (i == 0)
                {
                    totalExp = totalExp + (RefCardExp.GetUpgradeExp(info.oldLv) - info.oldExp);
                    totalPer = totalPer + (1 - oldProgressPer);
                }
                else if (i == num)
                {
                    totalExp = totalExp + info.curExp;
                    totalPer = totalPer + curProgressPer;
                }
                else
                {
                    totalExp = totalExp + RefCardExp.GetUpgradeExp(info.oldLv + i);
                    totalPer = totalPer + 1;
                }
            }
        }
        // With no current dungeon, the bar starts at the old progress and both labels are hidden.
        if(Singleton<DungeonMgr>.Instance.CurDungeon == null)
        {
            lblExp.text = "EXP+" + totalExp;
            lblExp.enabled = false;
            lblLvUp.enabled = false;
            expBar.value = oldProgressPer;
        }
        else if (totalExp == 0 && Singleton<DungeonMgr>.Instance.CurDungeon.dungeonType == DungeonType.Plot)
        {
            lblLvUp.text = "EXP MAX";
            lblExp.enabled = false;
            lblLvUp.enabled = true;
        }
        else
        {
            lblExp.text = "EXP+" + totalExp;
            lblExp.enabled = false;
            lblLvUp.enabled = false;
            expBar.value = oldProgressPer;
            // The gain label is shown from the start for a crusade with zero gain and for any
            // climbing tower battle.
            if ((totalExp == 0 && Singleton<DungeonMgr>.Instance.CurDungeon.dungeonType == DungeonType.Crusade)
                || Singleton<DungeonMgr>.Instance.CurDungeon.dungeonType == DungeonType.ClimbingTower)
            {
                lblExp.enabled = true;
            }
        }
    }

    public void StartExpShow()
    {
        // Inactive slots and zero gains never animate, so the "EXP MAX" case stays static.
        if(go.activeSelf && totalExp != 0)
            EventDelegate.Add(WindowManager.Instance.onUpdate,UpdateExp);
    }


    public void Hide()
    {
        go.SetActive(false);
    }

    public void StopEvent()
    {
        EventDelegate.Remove(WindowManager.Instance.onUpdate,UpdateExp);
    }

    private void UpdateExp()
    {
        if (showTime < 1.5f)
        {
            // Adding totalPer/1.5 per second for 1.5 seconds covers about totalPer of bar in
            // total, regardless of frame rate.
            float value = (totalPer / 1.5f) * Time.deltaTime + expBar.value;
            // At most one level is counted per frame, and the remainder is kept by the modulo
            // below.
            if (value >= 1)
            {
                showLv++;
                lblLv.text = showLv.ToString();
                lblLvUp.enabled = true;
                lblExp.enabled = false;
                lvUpTween.ResetToBeginning();
                lvUpTween.PlayForward();
            }
            value = value %1;
            expBar.value = value;
            showTime += Time.deltaTime;
        }
        else
        {
            EventDelegate.Remove(WindowManager.Instance.onUpdate,UpdateExp);
            // Once the time runs out, the gain label shows only if no level-up text is showing.
            lblExp.enabled = !lblLvUp.enabled;
        }
    }
}
