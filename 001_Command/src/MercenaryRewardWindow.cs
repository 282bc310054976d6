/*
 * Shows the two income figures for a returned mercenary card, which MercenaryRewardView fills in
 * before opening the window. The OK button leaves through OnReturn.
 */
using UnityEngine;
public class MercenaryRewardWindow : BaseWindowWrapper<MercenaryRewardWindow>
{
    UILabelEx mercenaryReward;
    UILabelEx garrisonReward;
    UIButton close;

    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();

        mercenaryReward = uiPrefab.GetChildControl<UILabelEx>("Lbl_Mercenary");
        garrisonReward = uiPrefab.GetChildControl<UILabelEx>("Lbl_Send");
        close = uiPrefab.GetChildControl<UIButton>("Btn_OK");
        EventDelegate.Add(close.onClick, OnReturn);
    }

    /// <summary>
    /// Labels are written before Open(), so callers only pass the hire income and the garrison
    /// income.
    /// </summary>
    public void MercenaryRewardView(int _mercenary, int _garrison)
    {
        mercenaryReward.text = _mercenary.ToString();
        garrisonReward.text = _garrison.ToString();
        Open();
    }
}
