/*
 * Shows a guardian's chip panel. OnInitUI binds five skill slots, eight team-bonus rows, the chip
 * count label and two buttons. RefreshValue then fills them from a GuardianInfo and stores its
 * guardian in rg. The compound button sends rg's ID to GuardianMgr's synthesis request, and the go
 * button opens CardManualAccessWindow with rg, so both need RefreshValue to have run first. Each
 * nested MonsterSkillGroup shows one passive skill and requests a tooltip with its description
 * while pressed.
 */
using core;
using ProtoBuf;
using UnityEngine;
public class GuardianChipProxy : SubWindow
{
    public RefGuardian rg;
    private UILabelEx  lblnum;
    private UIButton btnCompound;
    private UIButton btnGo;
    private MonsterSkillGroup[] skillList = new MonsterSkillGroup[5];
    private UILabelEx[] lblBounsName = new UILabelEx[8];
    private UILabelEx[] lblBounsValue = new UILabelEx[8];
    private UILabelEx[] lblUnlockLv = new UILabelEx[8];

    public override void OnInitUI(GameObject _parent, BaseWindow _window)
    {
        base.OnInitUI(_parent, _window);
        // Slot i is found under Spt_Skill/Prefab_Skill{i+1}, so the five slots map to
        // Prefab_Skill1 through Prefab_Skill5.
        for (int i = 0; i < skillList.Length; i++)
        {
            skillList[i] = new MonsterSkillGroup();
            string groupPath = string.Format("Spt_Skill/Prefab_Skill{0}", i + 1);
            skillList[i].InitGroup(_parent.GetChildControl<Transform>(groupPath).gameObject);
        }
        // Rows are numbered 1 to 8 in the hierarchy and stored at index i-1, which fills all eight
        // entries of the three label arrays.
        for (int i = 1; i < 9; i++)
        {
            lblBounsName[i - 1] = _parent.GetChildControl<UILabelEx>("Battle/" + i);
            lblBounsValue[i - 1] = _parent.GetChildControl<UILabelEx>("Battle/" + i + "/Lbl_Current");
            lblUnlockLv[i - 1] = _parent.GetChildControl<UILabelEx>("Battle/" + i + "/Spt_Lock/Lbl_Lv");
        }

        lblnum = _parent.GetChildControl<UILabelEx>("Lbl_Num");
        btnCompound = _parent.GetChildControl<UIButton>("Btn_Compound");
        btnGo = _parent.GetChildControl<UIButton>("Btn_Go");

        EventDelegate.Set(btnCompound.onClick, OnCompound);
        EventDelegate.Set(btnGo.onClick, OnGo);
    }

    public void RefreshValue(GuardianInfo info)
    {
        rg=info.guardian;
        for (int i = 0; i < skillList.Length; i++)
        {
            // PassiveSkillIDList needs at least five entries. Slot i gets its unlock level from
            // RefGuardianLevel for grade i+1.
            skillList[i].SetGroupValue(rg.PassiveSkillIDList[i], RefGuardianLevel.GetSkillUnlockLevel(i+1));
        }

        int num = PluginSingleton<GuardianMgr>.Instance.GetGuardianChip(info.guardian.ID).count;
        lblnum.text = num + "/" + rg.Fragment;
        // Compounding is possible only once the held chips reach rg.Fragment; for example, 30 held
        // of 50 shows 30/50 and a disabled button.
        btnCompound.isEnabled = num >= rg.Fragment;

        // TeamValueType drives the loop, so TeamBaseValue and TeamBuffUnlockGrade must be at least
        // as long, and it may have at most eight entries; rows past its count keep their earlier
        // text.
        for (int i = 0; i < rg.TeamValueType.Count;i++ )
        {
            lblBounsName[i].text = GeneralDefine.GetPropName(rg.TeamValueType[i]);
            lblBounsValue[i].text = rg.TeamBaseValue[i].ToString();
            lblUnlockLv[i].text = GameMessage.GetLang("guardianGradeUnLockLv", rg.TeamBuffUnlockGrade[i]);
        }
    }

    private void OnCompound()
    {
        PluginSingleton<GuardianMgr>.Instance.Send_C11a4_SynthesisPet(rg.ID);
    }

    private void OnGo()
    {
        BaseWindowWrapper<CardManualAccessWindow>.instance.OpenTheWindow(rg);
    }

    public class MonsterSkillGroup : UIGroup
    {
        public UILabelEx skillName;
        public UISprite skillIcon;
        public GameObject lockGo;
        public UILabelEx unlockLevel;

        public override void InitGroup(GameObject _parent)
        {
            base.InitGroup(_parent);
            groupButton = NGUITools.AddMissingComponent<UIEventTrigger>(parent);
            skillName = _parent.GetChildControl<UILabelEx>("Lbl_Name");
            skillIcon = _parent.GetChildControl<UISprite>("Spt_Item");
            lockGo = _parent.GetChildControl<Transform>("Spt_Lock").gameObject;
            unlockLevel = _parent.GetChildControl<UILabelEx>("Spt_Lock/Lbl_Name");
        }

        public void SetGroupValue(int _skillId, int _unlockLevel)
        {
            // sid is stored before the checks, so an id of zero or below, or an unknown skill,
            // leaves the previous name, icon and handlers in place while PressSkill looks up the
            // new id.
            sid = _skillId;
            if (_skillId <= 0)
            {
                return;
            }
            RefSkillInfo skillInfo = RefSkillInfo.GetRefSkillInfo(_skillId);
            if (skillInfo == null)
            {
                return;
            }
            skillName.text = skillInfo.GetSkillName();
            RefIcon.SetSprite(skillIcon, skillInfo.IconId);
            unlockLevel.text = RefGuardianLevel.GetGuardianLevel(_unlockLevel).GetName() + GameMessage.GetLang("$UnLockTip");

            // Press and release handlers are bound only after a skill has been found;
            // EventDelegate.Set replaces any earlier binding instead of adding another.
            EventDelegate.Set(groupButton.onPress, PressSkill);
            EventDelegate.Set(groupButton.onRelease, ReleaseSkill);

        }

        private void PressSkill()
        {
            RefSkillInfo skillInfo = RefSkillInfo.GetRefSkillInfo((int)sid);
            if (skillInfo == null)
            {
                return;
            }
            Singleton<FontToolTips>.Instance.ShowTips(parent, skillInfo.GetSkillIntroduce(1), UIWidget.Pivot.TopLeft);
        }

        private void ReleaseSkill()
        {
            // Releasing calls ShowTips with a null target and null text, the counterpart of the
            // request made on press.
            Singleton<FontToolTips>.Instance.ShowTips(null, null, UIWidget.Pivot.Bottom);
        }
    }
}
