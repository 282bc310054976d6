/*
 * Shows a friend's mercenary card in a team-selection slot, with its hire price and the friend's
 * name. It also marks the card against the player's normal team.
 */
using UnityEngine;

public class HireProxy : UIChangeTeamGroup
{
    public FriendMercenaryCard hireInfo;
    private UILabelEx lblSpend;

    public override void InitGroup(GameObject _parent)
    {
        base.InitGroup(_parent);
        groupButton = NGUITools.AddMissingComponent<UIEventTrigger>(_parent);
        lblSpend = _parent.GetChildControl<UILabelEx>("Lbl_Spend");
    }

    /// <summary>
    /// A null card sets sid to 0, hides the slot and clears it. Otherwise the base fills the card
    /// visuals, and then the price and the friend's name overwrite the labels.
    /// </summary>
    public void SetCardGroupValue(FriendMercenaryCard _info)
    {
        sid = _info != null ? _info.cid : 0;
        parent.SetActive(_info != null);
        hireInfo = _info;
        if (_info == null)
        {
            ClearGroup();
        }
        else
        {
            base.SetCardGroupValue(_info);
            lblSpend.text = _info.price.ToString();
            cardName.text = _info.friendName;
        }
    }

    /// <summary>
    /// Clears the trigger first, so only the latest callback fires on click.
    /// </summary>
    public void SetOnClickCall(EventDelegate.Callback _callback)
    {
        groupButton.onClick.Clear();
        EventDelegate.Add(groupButton.onClick, _callback);
    }

    /// <summary>
    /// Does nothing until a card is set. It shows "SelectIcon" when the card's sid is already in
    /// the normal team, greys the portrait when CheckSameMembers matches, and sets the fate toggle
    /// from CheckWillOpenFate.
    /// </summary>
    public void Refresh()
    {
        if (card == null)
        {
            return;
        }
        SetCheckSprite(PluginSingleton<CardTeamMgr>.Instance.normalTeam.IsExistTeamBySid(card.sId) ? "SelectIcon" : string.Empty);
        portraitSprite.color = PluginSingleton<CardTeamMgr>.Instance.normalTeam.CheckSameMembers(card) ? Color.gray : Color.white;
        toggleFate.value = PluginSingleton<CardTeamMgr>.Instance.normalTeam.CheckWillOpenFate(card);
    }
}
