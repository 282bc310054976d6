/*
 * Quick-view stronghold entry: adds a click trigger, uses the parent's own label as the stronghold
 * name, and binds child Lbl_Name as the guild label.
 */
using UnityEngine;

public class UIFastStronghold : BaseStronghold
{
    protected UILabelEx strongholdName;
    protected UILabelEx guildName;

    public override void InitGroup(GameObject _parent)
    {
        base.InitGroup(_parent);

        this.groupButton = NGUITools.AddMissingComponent<UIEventTrigger>(_parent);

        this.strongholdName = _parent.GetComponent<UILabelEx>();
        this.guildName = _parent.GetChildControl<UILabelEx>("Lbl_Name");
        return;
    }
}
