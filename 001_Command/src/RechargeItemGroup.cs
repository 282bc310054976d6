/*
 * Drives one row of the crystal recharge shop. InitGroup binds the row's labels, sprites and buy
 * button. SetGroupValue copies a RechargeInfo into the row and seeds its countdown, and
 * OnUpdateData picks the price text and description by recharge type. While fixedTime is positive,
 * the shop window calls OnCountDown once per second. The row decrements its own copy of the
 * remaining seconds and rewrites the limit label on each tick. At zero it removes itself from the
 * window's countDownList and redraws as expired.
 */
using UnityEngine;
using System.Collections.Generic;
using c2g;
public class RechargeItemGroup : UIGroup
{
    public UIButton btnBuy;
    private UILabelEx lblPrice;
    private UILabelEx lblTile;
    private UILabelEx lblDesc;
    private UILabelEx lblLimitDesc;
    private UISprite sptIcon;
    private UISprite sptRecommend;
    private UILabelEx lblName;
    /// <summary>
    /// Remaining seconds for this row, copied from the info's fiexed value and decremented locally.
    /// The window only ticks rows whose value is above zero.
    /// </summary>
    public long fixedTime;
    /// <summary>
    /// limitBuy and days are cached prefixes for the countdown label. They are assigned only when
    /// their conditions hold, so otherwise they keep what an earlier SetGroupValue on this reused
    /// row left; a null value concatenates as empty.
    /// </summary>
    private string limitBuy;
    private RechargeInfo rechargeInfo;
    private string days;

    public override void InitGroup(GameObject _parent)
    {
        base.InitGroup(_parent);
        btnBuy = _parent.GetChildControl<UIButton>("Btn_Buy");
        lblPrice = _parent.GetChildControl<UILabelEx>("Btn_Buy/Lbl_Content");
        lblTile = _parent.GetChildControl<UILabelEx>("Lbl_Title");
        lblDesc = _parent.GetChildControl<UILabelEx>("Lbl_Content");
        lblLimitDesc = _parent.GetChildControl<UILabelEx>("Lbl_TipDiscount");
        sptIcon = _parent.GetChildControl<UISprite>("Spt_Icon");
        sptRecommend = _parent.GetChildControl<UISprite>("Spt_Recommond");
        lblName = _parent.GetChildControl<UILabelEx>("Spt_Recommond/Lbl_Name");
    }
    public void Show(bool _show)
    {
        parent.gameObject.SetActive(_show);
    }
    public void SetGroupValue(RechargeInfo _rechargeInfo)
    {
        rechargeInfo = _rechargeInfo;
        fixedTime = _rechargeInfo.fiexed;
        // Rows are reused across refreshes, so every label that an earlier OnUpdateData switched
        // off is switched back on first.
        sptRecommend.gameObject.SetActive(true);
        lblDesc.gameObject.SetActive(true);
        lblLimitDesc.gameObject.SetActive(true);
        lblTile.text = string.Format(GameMessage.GetLang(_rechargeInfo.title), _rechargeInfo.amount);
        RefIcon.SetSprite(sptIcon, _rechargeInfo.rechargeIcon);

        if (_rechargeInfo.quota > 0 || _rechargeInfo.monthCardType == MonthCardType.MonthCard)
        {
            lblLimitDesc.text = string.Format(GameMessage.GetLang(_rechargeInfo.limitDescription), _rechargeInfo.quota);
            limitBuy = lblLimitDesc.text + "\n";
        }
        // Whole days in the initial remaining time; for example, 200000 seconds gives 2. This
        // prefix is not recalculated while counting down.
        int day = (int)(fixedTime / (24 * 3600));
        if (day > 0)
        {
            days = string.Format(GameMessage.GetLang("RechargeDays"), day);
        }
      
        OnUpdateData(_rechargeInfo);
    }

    //倒计时
    public void OnCountDown()
    {
        if (rechargeInfo.rechargeType != ERechargeActivities.oneCents)
        {
            // Hours are the minutes past whole days, divided by 60; minutes and seconds follow.
            // For example, fixedTime 90061 gives hours (1501 - 1440) / 60 = 1, minutes 1501 % 60 =
            // 1 and seconds 1. That shows as 1:1:1 after the days text, without zero padding.
            lblLimitDesc.text = limitBuy + days + ((fixedTime / 60 - (fixedTime / (60 * 60 * 24)) * 24 * 60) / 60) +
                ":" + (fixedTime / 60) % 60 + ":" + fixedTime % 60;
        }
        fixedTime--;
        // The row can remove itself here because the window walks countDownList backwards. The
        // redraw then takes the expired branch of OnUpdateData.
        if (fixedTime <= 0)
        {
            BaseWindowWrapper<ShopBuyCrystalWindow>.instance.countDownList.Remove(this);
            OnUpdateData(rechargeInfo);
        }
    }
    private void OnUpdateData(RechargeInfo _rechargeInfo)
    {
        string price = GameMessage.GetLang("RechargeMoney", _rechargeInfo.price);
        if (PluginSingleton<VersionMgr>.Instance.amountAdjustment)
        {
            price = GameMessage.GetLang("RechargeMoney", _rechargeInfo.price / 100.0f);
        }
        if (_rechargeInfo.rechargeType == ERechargeActivities.buyAny)
        {
            price = GameMessage.GetLang("RechargeMinPrice", Singleton<ClientVersionMgr>.Instance.GetRechargeBuyAnyMin());
        }
        else if (_rechargeInfo.rechargeType == ERechargeActivities.discount)
        {
            // A discount row falls back to the full price once the quota is used up, or once a
            // timed event (eventRemainTime not -1) has no fiexed time left.
            if (_rechargeInfo.buyedCount >= _rechargeInfo.quota ||
                (_rechargeInfo.eventRemainTime != -1 && _rechargeInfo.fiexed <= 0))
            {
                price = GameMessage.GetLang("RechargeMoney", _rechargeInfo.price);
                if (PluginSingleton<VersionMgr>.Instance.amountAdjustment)
                {
                    price = GameMessage.GetLang("RechargeMoney", _rechargeInfo.price / 100.0f);
                }
            }
            else
            {
                // The discounted price is price scaled by account as a percentage. For example,
                // price 600 and account 80 give 600 * 80 / 100 = 480 in integer maths, or 6.0 *
                // 0.8 = 4.8 with amountAdjustment.
                price = GameMessage.GetLang("RechargeMoney", _rechargeInfo.price * _rechargeInfo.account / 100);
                if (PluginSingleton<VersionMgr>.Instance.amountAdjustment)
                {
                    price = GameMessage.GetLang("RechargeMoney", _rechargeInfo.price / 100.0f * _rechargeInfo.account / 100.0f);
                }
            }
        }

        lblPrice.text = price;
        if (_rechargeInfo.rechargeType != ERechargeActivities.buyAny &&
            _rechargeInfo.rechargeType != ERechargeActivities.ouput)
        {
            // Every type except buy-any and ouput counts as sold out or expired when the quota is
            // reached or a timed countdown has run out. The row then shows the manager's
            // activiteName and hides both descriptions. It also zeroes fixedTime, so the window
            // never starts ticking it.
            if ((_rechargeInfo.eventRemainTime != -1 && fixedTime <= 0) ||
                _rechargeInfo.buyedCount >= _rechargeInfo.quota)
            {
                lblName.text = Singleton<ShopBuyCrystalMgr>.Instance.activiteName;
                lblDesc.gameObject.SetActive(false);
                lblLimitDesc.gameObject.SetActive(false);
                fixedTime = 0;
                return;
            }
        }
        lblName.text = GameMessage.GetLang(_rechargeInfo.activiteName);
        switch (_rechargeInfo.rechargeType)
        {
            case ERechargeActivities.TopUp:
                lblDesc.gameObject.SetActive(false);
                lblLimitDesc.gameObject.SetActive(false);
                break;
            case ERechargeActivities.ouput:
                // A month card shows the purchase description until it is bought, then the
                // remaining days. Once remainDays reaches zero, the purchase description and the
                // limit text return.
                if (_rechargeInfo.monthCardType == MonthCardType.MonthCard)
                {
                    if (_rechargeInfo.buyedCount <= 0)
                    {
                        lblDesc.text = string.Format(GameMessage.GetLang(_rechargeInfo.activitieContent),
                            _rechargeInfo.monthCardRemainDay, _rechargeInfo.dailyCrystals);
                        lblLimitDesc.gameObject.SetActive(true);
                    }
                    else if (_rechargeInfo.buyedCount > 0)
                    {
                        if (_rechargeInfo.remainDays > 0)
                        {
                            lblDesc.text = string.Format(GameMessage.GetLang("RechargeMonthCardRemainDayBuyed"), _rechargeInfo.remainDays);
                            lblLimitDesc.gameObject.SetActive(false);
                        }
                        else if (_rechargeInfo.remainDays <= 0)
                        {
                            lblDesc.text = string.Format(GameMessage.GetLang(_rechargeInfo.activitieContent),
                                _rechargeInfo.monthCardRemainDay, _rechargeInfo.dailyCrystals);
                            lblLimitDesc.gameObject.SetActive(true);
                        }
                    }
                }
                else if (_rechargeInfo.monthCardType == MonthCardType.MonthAndWeekCard)
                {
                    lblDesc.text = string.Format(GameMessage.GetLang(_rechargeInfo.activitieContent),
                        _rechargeInfo.dailyCrystals);
                    lblLimitDesc.gameObject.SetActive(false);
                }
                break;
            case ERechargeActivities.returnCrystal:
                lblDesc.text = string.Format(GameMessage.GetLang(_rechargeInfo.activitieContent), _rechargeInfo.eventAddition);
                break;
            case ERechargeActivities.once:
                lblDesc.text = string.Format(GameMessage.GetLang(_rechargeInfo.activitieContent), _rechargeInfo.doubleCount);
                break;
            case ERechargeActivities.discount:
                // This uses integer division, so an account of 80 shows 8 and 85 also shows 8.
                lblDesc.text = string.Format(GameMessage.GetLang(_rechargeInfo.activitieContent), _rechargeInfo.account / 10);
                break;
            case ERechargeActivities.oneCents:
                lblDesc.text = string.Empty;
                break;
            case ERechargeActivities.buyAny:
                lblDesc.gameObject.SetActive(false);
                lblLimitDesc.gameObject.SetActive(false);
                break;
        }
    }
}
