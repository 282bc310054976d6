/*
 * Shows and hides one shared floating panel that previews a player's team next to a given UI
 * widget. ShowTeamTips builds the panel from a prefab on first use and fades it in. It lets the
 * subclass fill the card slots through RefreshTeam and fills the player info labels. It then
 * places the panel beside the parent and clamps it inside the panel view. Calling it with any null
 * argument, as HideToolTips does, fades the panel out and deactivates it once the fade ends.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class BaseTeamTips<T> : Singleton<T> where T : ISingleton, new()
{
    protected Vector3 offset = Vector3.zero;

    protected GameObject tipsObject;

    protected UISprite tipsBg;

    protected TweenAlpha tweenTip;

    /// <summary>
    /// Slot lists are pre-sized with null entries so RefreshTeam can assign by index; InitWidget
    /// replaces them with fresh lists of the same sizes.
    /// </summary>
    protected List<Transform> battlePos = new List<Transform>(new Transform[4]);

    protected List<UIBaseCardGroup> battleTeam = new List<UIBaseCardGroup>(new UIBaseCardGroup[4]);

    protected List<Transform> reservePos = new List<Transform>(new Transform[4]);

    protected List<UIBaseCardGroup> reserveTeam = new List<UIBaseCardGroup>(new UIBaseCardGroup[3]);

    protected UISprite icon;

    protected UILabelEx level;

    protected UILabelEx playerName;

    protected UILabelEx guildName;

    protected UILabelEx dps;

    /// <summary>
    /// Called on each show before the labels are filled; implementations fill or clear the
    /// battleTeam and reserveTeam slots from the team data, creating card groups lazily.
    /// </summary>
    protected abstract void RefreshTeam(CardTeamData _teamData);

    public void ShowTeamTips(GameObject _parent, UIWidget.Pivot _pivot, CardTeamData _teamData, ArenaInfo _playerInfo, bool _showTeamPower = false)
    {
        if (tipsObject == null)
        {
            this.InitWidget();
        }
        // Any null argument means hide: fade alpha to 0 over 0.15 s and deactivate the object when
        // that fade finishes.
        if (_parent == null || _teamData == null || _playerInfo == null)
        {
            this.tweenTip = TweenAlpha.Begin(this.tipsObject, 0.15f, 0f);
            EventDelegate.Add(this.tweenTip.onFinished, new EventDelegate.Callback(this.HideGameObject));
        }
        else
        {
            this.tipsObject.SetActive(true);
            this.tweenTip = TweenAlpha.Begin(this.tipsObject, 0.15f, 1f);
            // TweenAlpha.Begin reuses the tween on the object, so the hide callback left by an
            // earlier hide is removed here; otherwise the fade-in would end by deactivating the
            // panel.
            EventDelegate.Remove(this.tweenTip.onFinished, new EventDelegate.Callback(this.HideGameObject));
            // Forces the fade to start from fully transparent rather than from the current alpha.
            this.tweenTip.from = 0f;
            this.RefreshTeam(_teamData);
            RefIcon.SetSprite(this.icon, _playerInfo.icon);
            this.level.text = _playerInfo.teamLevel.ToString();
            this.playerName.text = _playerInfo.name;
            this.dps.gameObject.SetActive(_showTeamPower);
            if (_showTeamPower)
            {
                // For another player the stored fightPower is shown; for the local player the
                // power is recomputed from the team data.
                int num = (_playerInfo.cid != PluginSingleton<PlayerInforMgr>.Instance.playerInfo.id) ? _playerInfo.fightPower : _teamData.GetTeamPower();
                this.dps.text = GameMessage.GetLang("$TeamTip_Power", new object[]
                {
                    num
                });
            }
            else
            {
                // The guild label is only updated when power is hidden; with power shown it keeps
                // whatever state it had before.
                this.guildName.gameObject.SetActive(!string.IsNullOrEmpty(_playerInfo.guildName));
                this.guildName.text = _playerInfo.guildName;
            }
            Vector2 pivotOffset = NGUIMath.GetPivotOffset(_pivot);
            // The background takes the opposite pivot so it grows away from the parent: for
            // Bottom, offset (0.5, 0), it gets (0.5, 1), which is Top, and hangs downward.
            this.tipsBg.pivot = NGUIMath.GetPivot(Vector2.one - pivotOffset);
            this.tipsBg.Update();
            Bounds a = NGUIMath.CalculateAbsoluteWidgetBounds(_parent.transform);
            UIWidget component = _parent.GetComponent<UIWidget>();
            Vector2 pivotOffset2 = Vector2.zero;
            if (component != null)
            {
                pivotOffset2 = NGUIMath.GetPivotOffset(component.pivot);
            }
            // Moves from the parent's own pivot to the requested edge: with a centred parent and
            // Bottom, y becomes position.y + height × (0 − 0.5), the parent's bottom edge.
            this.offset.x = _parent.transform.position.x + a.size.x * (pivotOffset.x - pivotOffset2.x);
            this.offset.y = _parent.transform.position.y + a.size.y * (pivotOffset.y - pivotOffset2.y);
            this.tipsObject.transform.position = this.offset;
            this.offset = this.tipsObject.transform.localPosition;
            // Clamps in local space so the background stays inside the panel view; with width 400,
            // view width 1280 and pivot x 0.5, x is kept between −440 and 440.
            Vector2 viewSize = UIPanel.Find(this.tipsObject.transform).GetViewSize();
            this.offset.x = Mathf.Clamp(this.offset.x, -viewSize.x / 2f + (float)this.tipsBg.width * (1f - pivotOffset.x), viewSize.x / 2f - (float)this.tipsBg.width * pivotOffset.x);
            this.offset.y = Mathf.Clamp(this.offset.y, -viewSize.y / 2f + (float)this.tipsBg.height * (1f - pivotOffset.y), viewSize.y / 2f - (float)this.tipsBg.height * pivotOffset.y);
            this.tipsObject.transform.localPosition = this.offset;
            this.tipsBg.transform.localPosition = Vector3.zero;
        }
    }

    public void HideToolTips()
    {
        if (this.tipsObject == null)
        {
            this.InitWidget();
        }
        this.ShowTeamTips(null, UIWidget.Pivot.Bottom, null, null, false);
    }

    private void InitWidget()
    {
        GameObject original = PluginSingleton<LocalAssetMgr>.Instance.Load_UIAsset<GameObject>("TeamTips.prefab");
        if (original == null)
        {
            return;
        }
        this.tipsObject = NGUITools.AddChild(WindowManager.Instance.gameObject, original);
        this.tipsBg = this.tipsObject.GetChildControl<UISprite>("Spt_Bg");
        // Fresh null slots drop references to card groups from any earlier panel.
        this.battlePos = new List<Transform>(new Transform[4]);
        this.battleTeam = new List<UIBaseCardGroup>(new UIBaseCardGroup[4]);
        this.reservePos = new List<Transform>(new Transform[4]);
        this.reserveTeam = new List<UIBaseCardGroup>(new UIBaseCardGroup[3]);
        for (int i = 0; i != this.battleTeam.Count; i++)
        {
            string uiPath = string.Format("Spt_Bg/Container_Team/Spt_TeamMember{0}", i + 1);
            this.battlePos[i] = this.tipsObject.GetChildControl<Transform>(uiPath);
        }
        // Only three reserve transforms are looked up, because the loop follows reserveTeam's
        // count rather than reservePos's.
        for (int j = 0; j != this.reserveTeam.Count; j++)
        {
            string uiPath2 = string.Format("Spt_Bg/Container_Friend/Spt_ReserveMember{0}", j + 1);
            this.reservePos[j] = this.tipsObject.GetChildControl<Transform>(uiPath2);
        }
        this.icon = this.tipsObject.GetChildControl<UISprite>("Spt_Bg/Container_PlayerInfo/Spt_Icon");
        this.level = this.tipsObject.GetChildControl<UILabelEx>("Spt_Bg/Container_PlayerInfo/Lbl_Lv");
        this.playerName = this.tipsObject.GetChildControl<UILabelEx>("Spt_Bg/Container_PlayerInfo/Lbl_Name");
        this.guildName = this.tipsObject.GetChildControl<UILabelEx>("Spt_Bg/Container_PlayerInfo/Lbl_GuildName");
        this.dps = this.tipsObject.GetChildControl<UILabelEx>("Spt_Bg/Container_PlayerInfo/Lbl_Dps");
    }

    private void HideGameObject()
    {
        this.tipsObject.SetActive(false);
    }
}
