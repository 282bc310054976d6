/*
 * Shows three mine types, each with a normal and an elite button that opens the difficulty window
 * for that type. The groups are built once on init and then given their types. A looping effect
 * plays while the window is open, and the go-defend message closes the window.
 */
using UnityEngine;
using System.Collections.Generic;

public class TDSelectWindow : BaseWindowWrapper<TDSelectWindow>
{

    GameObject effectPlace;

    List<MineTypeGroup> typeGroupList = new List<MineTypeGroup>();

    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();

        typeGroupList.Clear();

        UIButtonEx closeBtn = uiPrefab.GetChildControl<UIButtonEx>("Btn_Close");
        EventDelegate.Set(closeBtn.onClick, Close);

        for (int i = 0; i < 3; i++)
        {
            // Children are "01" to "03", unlike the difficulty window's "00" to "02".
            string groupPath = string.Format("0{0}", i+1);
            MineTypeGroup mtGroup = new MineTypeGroup();
            mtGroup.InitGroup(uiPrefab.GetChildControl<Transform>(groupPath).gameObject);
            typeGroupList.Add(mtGroup);
        }

        // The type is set after InitGroup; the click handlers read the field only at click time,
        // so this order works.
        typeGroupList[0].type = MineType.Crystal;
        typeGroupList[1].type = MineType.MineType_Gold;
        typeGroupList[2].type = MineType.Coal;

        effectPlace = uiPrefab.GetChildControl<Transform>("EffectPlace").gameObject;
    }

    protected override void OnPreOpen()
    {
        base.OnPreOpen();
        WinMsg.RegisterMsg(WinMsgType.TDMineGoDefend, OnTDMineGoDefend);
        // The effect starts on pre-open and stops on pre-close, so it runs only while the window
        // is shown.
        UINormalEffect.BeginEffect(this, "UI_Kuangdong", effectPlace, 0f, 0f,true);
    }

    protected override void OnPreClose()
    {
        base.OnPreClose();
        WinMsg.UnregisterMsg(WinMsgType.TDMineGoDefend, OnTDMineGoDefend);
        UINormalEffect.StopEffect(effectPlace);
    }

    protected override void OnOpen()
    {
        base.OnOpen();
        this.RefreshWindow();
    }

    protected override void OnClose()
    {
        base.OnClose();
    }

    private void RefreshWindow()
    {
        
    }

    //Message=====================================================================

    private void OnTDMineGoDefend(object[] objs)
    {
        // Closes together with the difficulty window when the player accepts going to defend.
        Close();
    }

    public class MineTypeGroup : UIGroup
    {
        public MineType type;

        public UIButtonEx btnNormal;
        public UIButtonEx btnElite;

        public override void InitGroup(GameObject _parent)
        {
            base.InitGroup(_parent);

            btnNormal = _parent.GetChildControl<UIButtonEx>("Container/Btn_Common");
            btnElite = _parent.GetChildControl<UIButtonEx>("Container/Btn_Elite");

            EventDelegate.Set(btnNormal.onClick, OnBtnNormalClick);
            EventDelegate.Set(btnElite.onClick, OnBtnEliteClick);
        }

        void OnBtnNormalClick()
        {
           
            // Opens the difficulty window for this group's type; false picks normal here, and the
            // elite handler passes true.
            BaseWindowWrapper<TDSelectDiffcultWindow>.instance.OpenWindow(type,false);
        }

        void OnBtnEliteClick()
        {
       
            BaseWindowWrapper<TDSelectDiffcultWindow>.instance.OpenWindow(type,true);

        }

    }



}
