/*
 * Shows one row for each star buff entry in RefCheerStarBuff.cheerStarBuff. OnInitUIControlLogic
 * finds the scroll panel, table and row prefab and registers the panel in subUIPanels. Each OnOpen
 * rebuilds the list through RefreshStarBuffView. That method reuses existing rows, clones the
 * prefab only when more rows are needed, and hides any rows left over.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class StarBuffViewWindow : BaseWindowWrapper<StarBuffViewWindow>
{
    UIPanel rankPanel;
    UITable rankTable;
    GameObject rankPrefab;

    /// <summary>
    /// Row pool that lives across opens; row i shows allBuffData[i] after each refresh.
    /// </summary>
    List<UIStarBuffGroup> starBuffList = new List<UIStarBuffGroup>();

    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();

        rankPanel = uiPrefab.GetChildControl<UIPanel>("UISv_Buff/Panel");
        rankTable = uiPrefab.GetChildControl<UITable>("UISv_Buff/Panel/UIGrid");
        rankPrefab = uiPrefab.GetChildControl<Transform>("UISv_Buff/Prefab_StarBuff").gameObject;

        starBuffList.Clear();

        subUIPanels.Add(rankPanel);
    }

    protected override void OnOpen()
    {
        base.OnOpen();

        RefreshStarBuffView();
    }

    /// <summary>
    /// 刷新星级效果
    /// </summary>
    private void RefreshStarBuffView()
    {
        // Copies the dictionary's values, so row order is the dictionary's enumeration order.
        var allBuffData = new List<RefCheerStarBuff>(RefCheerStarBuff.cheerStarBuff.Values);

        for (int i = 0; i < allBuffData.Count; i++)
        {
            // A new row is created only when the pool is too short; with 5 buffs and 3 pooled
            // rows, rows 3 and 4 are added.
            if (starBuffList.Count <= i)
            {
                GameObject obj = NGUITools.AddChild(rankTable.gameObject, rankPrefab);
                UIStarBuffGroup tGroup = new UIStarBuffGroup();
                tGroup.InitGroup(obj);
                starBuffList.Add(tGroup);
            }

            starBuffList[i].SetGroupValue(allBuffData[i]);
        }

        // Hides surplus rows; with 3 buffs and 5 pooled rows, rows 3 and 4 get null.
        for (int i = allBuffData.Count; i < starBuffList.Count; i++)
        {
            starBuffList[i].SetGroupValue(null);
        }

        // Re-lays out the table after rows were added, shown or hidden.
        rankTable.Reposition();
    }

    public class UIStarBuffGroup : UIGroup
    {
        UILabelEx starNum;
        UILabelEx skillDesc;

        public override void InitGroup(GameObject _parent)
        {
            base.InitGroup(_parent);

            starNum = _parent.GetChildControl<UILabelEx>("Lbl_StarNum");
            skillDesc = _parent.GetChildControl<UILabelEx>("Lbl_Buff");
        }

        public void SetGroupValue(RefCheerStarBuff _data)
        {
            sid = _data != null ? _data.StarAmount : 0;
            parent.SetActive(_data != null);

            if (_data == null)
            {
                ClearGroup();
                return;
            }

            // Pads the name to eight digits (5 becomes "00000005", 12 becomes "00000012"), so
            // names compare in the same order as the star counts.
            parent.name = _data.StarAmount.ToString("D8");

            starNum.text = _data.StarAmount.ToString();

            RefSkillInfo refSkill = RefSkillInfo.GetRefSkillInfo(_data.SkillID);
            // The row is hidden again if the skill ID does not resolve, even though the star label
            // was already filled.
            parent.SetActive(refSkill != null);
            if (refSkill != null)
            {
                skillDesc.text = refSkill.GetSkillDesc(0);
            }
        }
    }
}
