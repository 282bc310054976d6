/*
 * Popup listing selectable head icons in three sections: system, hero and awake. Each section is
 * filled from GameSettingMgr.GetHeaderIconList, keyed by the section's enum value. Cells are
 * cloned from a hidden prefab and cached per section by index, so each open re-inits existing
 * cells and only adds missing ones; OnClose just hides them. Clicking a cell sends its card id as
 * the player's new icon and closes the window. The hero and awake sections show a tip instead of
 * icons unless the player owns a matching card.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PlayerChangeHeadPicWindow : BaseWindowWrapper<PlayerChangeHeadPicWindow>
{
    /// <summary>
    /// Values go to GetHeaderIconList as a byte and serve as keys of headIconUIDicts;
    /// RefreshIconTable ignores anything outside 1 to 3.
    /// </summary>
    private enum eIconType : int
    {
        eIT_System = 1,
        eIT_Hero = 2,
        eIT_Awake = 3,
    }

    private class HeadPicIconUI
    {
        private GameObject parentGO;

        private UISprite iconSprite;

        private UIEventTrigger eventTrigger;

        /// <summary>
        /// Read when clicked, so re-running Init on a reused cell changes the id that gets sent.
        /// </summary>
        private int cardId;

        public HeadPicIconUI(GameObject _parentGO)
        {
            parentGO = _parentGO;

            // AddMissingComponent keeps any trigger the prefab already has, and EventDelegate.Set
            // replaces rather than stacks the click handler.
            eventTrigger = NGUITools.AddMissingComponent<UIEventTrigger>(parentGO);
            EventDelegate.Set(eventTrigger.onClick, delegate()
            {
                PluginSingleton<GameSettingMgr>.Instance.SendChangePlayerIcon(cardId);
                BaseWindowWrapper<PlayerChangeHeadPicWindow>.Close();
                
            });

            iconSprite = UnityEngineExtends.GetChildControl<UISprite>(parentGO, "Spt_Icon");
        }

        public void Init(int _cardId)
        {
            cardId = _cardId;
            RefIcon.SetSprite(iconSprite, cardId);

            parentGO.SetActive(true);
        }

        public void SetActive(bool _val)
        {
            parentGO.SetActive(_val);
        }
    }

    private UIButton closeButton;
    private GameObject iconPrefab;

    private UITable topTable;
    private UITable sysIconTable;
    private UITable heroIconTable;
    private UITable awakeIconTable;
    private UILabel heroTipLabel;
    private UILabel awakeTipLabel;

    /// <summary>
    /// Outer key is the icon type; inner key is the cell's position in that section's list.
    /// </summary>
    private Dictionary<int, Dictionary<int, HeadPicIconUI>> headIconUIDicts = new Dictionary<int, Dictionary<int, HeadPicIconUI>>();

    public PlayerChangeHeadPicWindow()
    {
    }

    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();
        closeButton = UnityEngineExtends.GetChildControl<UIButton>(uiPrefab, "Btn_Close");
        EventDelegate.Set(closeButton.onClick, Close);

        iconPrefab = UnityEngineExtends.GetChildControl<Transform>(uiPrefab, "Prefab_HeadPic").gameObject;
        iconPrefab.SetActive(false);

        topTable = UnityEngineExtends.GetChildControl<UITable>(uiPrefab, "UISv_Head/Panel/UIGrid");
        sysIconTable = UnityEngineExtends.GetChildControl<UITable>(uiPrefab, "UISv_Head/Panel/UIGrid/Container_Type1/List");
        heroIconTable = UnityEngineExtends.GetChildControl<UITable>(uiPrefab, "UISv_Head/Panel/UIGrid/Container_Type2/List");
        awakeIconTable = UnityEngineExtends.GetChildControl<UITable>(uiPrefab, "UISv_Head/Panel/UIGrid/Container_Type3/List");
        heroTipLabel = UnityEngineExtends.GetChildControl<UILabel>(uiPrefab, "UISv_Head/Panel/UIGrid/Container_Type2/Lbl_Tip2");
        awakeTipLabel = UnityEngineExtends.GetChildControl<UILabel>(uiPrefab, "UISv_Head/Panel/UIGrid/Container_Type3/Lbl_Tip2");

        subUIPanels.Add(UnityEngineExtends.GetChildControl<UIPanel>(uiPrefab, "UISv_Head/Panel"));

        // Runs both here and in every OnPreOpen so the sections match the current icon data each
        // time the window opens.
        RefreshUI();
    }

    protected override void OnPreOpen()
    {
        base.OnPreOpen();

        // Paired with the Remove in OnPreClose so repeated opens do not stack the return handler.
        EventDelegate.Add(Launch.OnClickReturn, DoClose);
        RefreshUI();
    }

    protected override void OnPreClose()
    {
        base.OnPreClose();

		EventDelegate.Remove(Launch.OnClickReturn, DoClose);
    }

    protected override void OnClose()
    {
        base.OnClose();

        foreach (var v in headIconUIDicts)
        {
            foreach (var tv in v.Value)
            {
                tv.Value.SetActive(false);
            }
        }
    }

    private void RefreshUI()
    {
        RefreshIconTable(eIconType.eIT_System, sysIconTable);
        RefreshIconTable(eIconType.eIT_Hero, heroIconTable);
        RefreshIconTable(eIconType.eIT_Awake, awakeIconTable);

        // Set after the sections resize so the outer table lays them out again.
        topTable.repositionNow = true;
    }

    private void RefreshIconTable(eIconType _eIT, UITable _table)
    {
        if ((_eIT < eIconType.eIT_System) || (_eIT > eIconType.eIT_Awake) || _table == null)
        {
            return;
        }

        Dictionary<int, HeadPicIconUI> iconUIDict = null;
        if (!headIconUIDicts.TryGetValue((int)_eIT, out iconUIDict))
        {
            iconUIDict = new Dictionary<int, HeadPicIconUI>();
            headIconUIDicts.Add((int)_eIT, iconUIDict);
        }

        List<int> picDataList = PluginSingleton<GameSettingMgr>.Instance.GetHeaderIconList((byte)_eIT);

        bool isEmpty = false;

        if (_eIT == eIconType.eIT_Hero)
        {
            // Hero section counts as empty with no icons or no card of quality 7 or more; the
            // awake section needs an awakened card. The system section is never treated as empty.
            isEmpty = (picDataList.Count == 0) || (!IsShowHeroIcon());
            heroTipLabel.gameObject.SetActive(isEmpty);
        }
        if (_eIT == eIconType.eIT_Awake)
        {
            isEmpty = (picDataList.Count == 0) || (!IsShowAwakeIcon());
            awakeTipLabel.gameObject.SetActive(isEmpty);
        }

        for (var i = 0; i < picDataList.Count; i++)
        {
            HeadPicIconUI iconUI = null;
            // New cells are keyed by iconUIDict.Count, which equals i because cells are added in
            // order from 0; names run "1", "2" and so on.
            if (!iconUIDict.TryGetValue(i, out iconUI))
            {
                var newG = NGUITools.AddChild(_table.gameObject, iconPrefab);
                iconUI = new HeadPicIconUI(newG);
                newG.name = (iconUIDict.Count + 1).ToString();
                iconUIDict.Add(iconUIDict.Count, iconUI);
            }

            iconUI.Init(picDataList[i]);
            // In an empty section cells are still created and inited but stay hidden behind the
            // tip label.
            iconUI.SetActive(!isEmpty);
        }

        UISprite uiSprite = _table.GetComponent<UISprite>();
        // Height is 220 per row of 7 icons. Example: 15 icons gives 15/7 = 2 with a remainder, so
        // 3 rows and 660. Zero icons in a non-empty section clamps to one row, 220.
        if (!isEmpty)
        {
            int row = 1;
            if (picDataList.Count % 7 == 0)
            {
                row = picDataList.Count / 7;
            }
            else
            {
                row = (picDataList.Count / 7) + 1;
            }

            if (row < 1)
            {
                row = 1;
            }
            uiSprite.SetDimensions(uiSprite.width, 220 * row);
        }
        else
        {
            uiSprite.SetDimensions(uiSprite.width, 220);
        }

        // Lays the table out now and flags it to lay out again on the next update.
        _table.Reposition();
        _table.repositionNow = true;
    }

    /// <summary>
    /// True at the first non-null owned card with quality 7 or higher.
    /// </summary>
    private bool IsShowHeroIcon()
    {
		foreach (CardInfo _card in PluginSingleton<CardListMgr>.Instance.cardList)
        {
            if (_card == null) continue;

            if (_card.quality >= 7)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// True at the first owned card whose cardData.IsAwaken is set.
    /// </summary>
    private bool IsShowAwakeIcon()
    {
		foreach (CardInfo _card in PluginSingleton<CardListMgr>.Instance.cardList)
        {
            if ((_card != null) && (_card.cardData.IsAwaken))
            {
                return true;
            }
        }

        return false;
    }
}
