/// <summary>
/// One selectable team member slot. SetData shows the slot and remembers the fight sid. A click
/// sends a ChangeLeader request with that sid and turns the combat window's leader toggle on, and
/// the click handler is attached once, in the constructor.
/// </summary>
public class TeamMemberProxy
{
	private UnityEngine.GameObject go;

	private UIButton btnClick;

	private UISprite sptIcon;

	private int sid;

	public TeamMemberProxy(UnityEngine.GameObject _go)
	{
		go = _go;
		btnClick = go.GetComponent<UIButton>();
		sptIcon = UnityEngine.UnityEngineExtends.GetChildControl<UISprite>(go, "Spt_Icon");
		EventDelegate.Add(btnClick.onClick, new EventDelegate.Callback(OnClick));
	}

	public void SetData(int _cardId, int _sid)
	{
		go.SetActive(true);
		sid = _sid;
		RefIcon.SetSprite(sptIcon, _cardId);
	}

	public void Hide()
	{
		go.SetActive(false);
	}

	private void OnClick()
	{
		Req.SendMsg(ReqType.ChangeLeader, new object[] { sid });
		BaseWindowWrapper<CombatWindow>.instance.selectLeadertoggle.value = true;
	}
}
