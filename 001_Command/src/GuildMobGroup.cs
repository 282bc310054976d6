/*
 * Shows one mob in a guild level list: level, HP bar, a dead marker and an optional boss icon. The
 * row is hidden when no mob is given.
 */
using UnityEngine;

public class GuildMobGroup : UIMobGroup
{
	public UILabelEx mobLevel;
	public UIProgressBar HPProgress;
    public GameObject death;
    public Transform bossSign;

	public override void InitGroup(GameObject _parent)
	{
		base.InitGroup(_parent);

		mobLevel = _parent.GetChildControl<UILabelEx>("Lbl_Lv");
		HPProgress = _parent.GetChildControl<UIProgressBar>("UIPrg_Hp");
        death = _parent.GetChildControl<Transform>("Lbl_Dead").gameObject;
        bossSign = _parent.GetChildControl<Transform>("Spt_Icon");
	}
	
	public void SetGroupValue(GuildLevelMobInfo _mobInfo, bool _isBoss)
	{
        parent.SetActive(_mobInfo != null);

		if (_mobInfo == null)
		{
			ClearGroup();
			return;
		}

		// Passes the mob card data to the base UIMobGroup; sid then comes from the refresh data's
		// ID.
		SetGroupValue(_mobInfo.mobData, _isBoss);
		sid = _mobInfo != null ? _mobInfo.refreshData.ID : 0;

		mobLevel.text = _mobInfo.mobData.CardLevel.ToString();
		// Example: 250 of 1000 HP gives 0.25. The dead marker shows once HP reaches zero or less.
		HPProgress.value = (float)_mobInfo.curHp / _mobInfo.maxHp;
		death.SetActive(_mobInfo.curHp <= 0);
        // The boss icon is optional in the prefab, so it is only touched when it was found.
        if (bossSign != null)
        {
            bossSign.gameObject.SetActive(_isBoss);
        }
    }
}
