/*
 * Shows the requirements on a locked cheer slot and wires its tap to the matching check. Each
 * requirement in RefCheerCondition with a positive value has its label shown and a click action
 * set, in the order level, VIP, crystal; a value of zero or below hides that label.
 */
using UnityEngine;
public partial class CardTeamWindow
{
    public class UnlockCheerGroup : UIGroup
    {
        UILabelEx needLevel;
        UILabelEx needVip;
        UILabelEx needCrystal;
        public override void InitGroup(GameObject _parent)
        {
            base.InitGroup(_parent);
            // Adds an event trigger to the node if it has none, so the group can receive taps.
            groupButton = NGUITools.AddMissingComponent<UIEventTrigger>(_parent);
            needLevel = _parent.GetChildControl<UILabelEx>("Lbl_OpenLevel");
            needVip = _parent.GetChildControl<UILabelEx>("Lbl_OpenVip");
            needCrystal = _parent.GetChildControl<UILabelEx>("Lbl_OpenCrystal");
        }
        public void SetGroupValue(RefCheerCondition _cheerCondition)
        {
            needLevel.gameObject.SetActive(_cheerCondition.NeedLevel > 0);
            needVip.gameObject.SetActive(_cheerCondition.NeedVip > 0);
            needCrystal.gameObject.SetActive(_cheerCondition.CostCrystal > 0);
            if (_cheerCondition.NeedLevel > 0)
            {
                needLevel.text = GameMessage.GetLang("OpenNeedLevel", _cheerCondition.NeedLevel);
                SetOnClickCall(()=>{ PluginSingleton<PlayerInforMgr>.Instance.ChcekConsumeLevel(_cheerCondition.NeedLevel);},false);
            }
            if (_cheerCondition.NeedVip > 0)
            {
                needVip.text = GameMessage.GetLang("OpenVipLevel", _cheerCondition.NeedVip);
                SetOnClickCall(() => { PluginSingleton<PlayerInforMgr>.Instance.CheckConsumeVipLimit(_cheerCondition.NeedVip); }, false);
            }
            if (_cheerCondition.CostCrystal > 0)
            {
                needCrystal.text = _cheerCondition.CostCrystal.ToString();
                // Crystal unlock asks for confirmation first. Currency is checked only after
                // confirming, and the buy request identifies the slot by CheerNo.
                SetOnClickCall(() => {BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("WaringUnlockCheer", _cheerCondition.CostCrystal), () =>
                        {
                            if (PluginSingleton<PlayerInforMgr>.Instance.CheckCurrency(PrizeType.Crystal, _cheerCondition.CostCrystal))
                            {
                                PluginSingleton<CardTeamMgr>.Instance.Send_BuyCheerNo(_cheerCondition.CheerNo);
                            }
                        }, () => { }); }, false);
            }
        }
    }
}
