/*
 * Shows a floating preview of a TD defence team beside a UI widget, built from its own prefab and
 * holding battle slots only. ShowTeamTips loads the panel on first use, fades it in and fills up
 * to four card slots from pooled cards. It then writes the owner's level and name, places the
 * panel on the requested side of the parent and clamps it inside the panel view. A null parent,
 * team wrapper or inner team instead fades the panel out and deactivates it after the fade;
 * HideToolTips uses that path.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TDTeamToolTips : Singleton<TDTeamToolTips>
{
    private Vector3 offset = Vector3.zero;

    private GameObject tipsObject;

    private UISprite tipsBg;

    private TweenAlpha tweenTip;

    private List<Transform> battlePos = new List<Transform>(new Transform[4]);

    private List<UITeamCardGroup> battleTeam = new List<UITeamCardGroup>(new UITeamCardGroup[4]);

    private UILabelEx level;

    private UILabelEx playerName;

    public void ShowTeamTips(GameObject _parent, UIWidget.Pivot _pivot, TDDefenceTeam _tdTeam)
    {
        if ((UnityEngine.Object)tipsObject == (UnityEngine.Object)null)
        {
            InitWidget();
        }
        // Hiding returns early, leaving slots and labels as they were for the next show.
        if ((UnityEngine.Object)_parent == (UnityEngine.Object)null || _tdTeam == null || _tdTeam.team == null)
        {
            tweenTip = TweenAlpha.Begin(tipsObject, 0.15f, 0f);
            EventDelegate.Add(tweenTip.onFinished, HideGameObject);
            return;
        }
        CardTeamData team = _tdTeam.team;
        tipsObject.SetActive(true);
        tweenTip = TweenAlpha.Begin(tipsObject, 0.15f, 1f);
        // The tween component is reused, so any pending hide callback is removed before fading in.
        EventDelegate.Remove(tweenTip.onFinished, HideGameObject);
        tweenTip.from = 0f;
        List<CardInfo> recordBattle = team.recordBattle;
        // recordBattle indices map straight to the four battle slots, so it may hold at most four
        // entries.
        for (int i = 0; i < recordBattle.Count; i++)
        {
            CardInfo cardInfo = recordBattle[i];
            if (cardInfo != null)
            {
                if (battleTeam[i] == null)
                {
                    battleTeam[i] = new UITeamCardGroup();
                    battleTeam[i].InitGroup(Singleton<CardPoolManager>.Instance.RequireCard(battlePos[i].gameObject, true));
                    // Pooled cards have their collider turned off, so the card inside the tip
                    // takes no touch input.
                    battleTeam[i].parent.collider.enabled = false;
                }
                battleTeam[i].SetCardGroupValue(cardInfo);
            }
            else if (battleTeam[i] != null)
            {
                battleTeam[i].SetCardGroupValue((CardInfo)null);
            }
        }
        level.text = _tdTeam.owenerTeamLvl.ToString();
        playerName.text = _tdTeam.ownerName;
        Vector2 pivotOffset = NGUIMath.GetPivotOffset(_pivot);
        // The background gets the pivot opposite the requested side, e.g. Left (0, 0.5) becomes
        // Right (1, 0.5), so it extends away from the parent.
        tipsBg.pivot = NGUIMath.GetPivot(Vector2.one - pivotOffset);
        tipsBg.Update();
        Bounds value = NGUIMath.CalculateAbsoluteWidgetBounds(_parent.transform);
        UIWidget component = _parent.GetComponent<UIWidget>();
        Vector2 pivotOffset2 = Vector2.zero;
        if ((UnityEngine.Object)component != (UnityEngine.Object)null)
        {
            pivotOffset2 = NGUIMath.GetPivotOffset(component.pivot);
        }
        // Offsets from the parent's own pivot to the requested side of its world bounds.
        offset.x = _parent.transform.position.x + value.size.x * (pivotOffset.x - pivotOffset2.x);
        offset.y = _parent.transform.position.y + value.size.y * (pivotOffset.y - pivotOffset2.y);
        tipsObject.transform.position = offset;
        offset = tipsObject.transform.localPosition;
        Vector2 viewSize = UIPanel.Find(tipsObject.transform).GetViewSize();
        // Keeps the background fully inside the view: the lower bound adds the part of the width
        // left of the background's pivot, and the upper bound subtracts the part right of it.
        offset.x = Mathf.Clamp(offset.x, (float)(-viewSize.x) / 2f + (float)tipsBg.width * (1f - pivotOffset.x), viewSize.x / 2f - (float)tipsBg.width * pivotOffset.x);
        offset.y = Mathf.Clamp(offset.y, (float)(-viewSize.y) / 2f + (float)tipsBg.height * (1f - pivotOffset.y), viewSize.y / 2f - (float)tipsBg.height * pivotOffset.y);
        tipsObject.transform.localPosition = offset;
        tipsBg.transform.localPosition = Vector3.zero;
    }

    public void HideToolTips()
    {
        if ((UnityEngine.Object)tipsObject == (UnityEngine.Object)null)
        {
            InitWidget();
        }
        ShowTeamTips(null, UIWidget.Pivot.Bottom, null);
    }

    private void InitWidget()
    {
        GameObject gameObject = PluginSingleton<LocalAssetMgr>.Instance.Load_UIAsset<GameObject>("TeamTips2.prefab");
        if ((UnityEngine.Object)gameObject == (UnityEngine.Object)null)
        {
            return;
        }
        tipsObject = NGUITools.AddChild(WindowManager.Instance.gameObject, gameObject);
        tipsBg = tipsObject.GetChildControl<UISprite>("Spt_Bg");
        // Unlike the shared base tips, the slot lists are not replaced here, so only the
        // transforms are looked up.
        for (int i = 0; i != battleTeam.Count; i++)
        {
            string uiPath = $"Spt_Bg/Container_Team/Spt_TeamMember{i + 1}";
            battlePos[i] = tipsObject.GetChildControl<Transform>(uiPath);
        }
        level = tipsObject.GetChildControl<UILabelEx>("Spt_Bg/Container_PlayerInfo/Lbl_Lv");
        playerName = tipsObject.GetChildControl<UILabelEx>("Spt_Bg/Container_PlayerInfo/Lbl_Name");
    }

    private void HideGameObject()
    {
        tipsObject.SetActive(false);
    }
}
