using UnityEngine;

/// <summary>
/// A row of the gem tips naming an arena where the gem's effect applies.
/// </summary>
public class GemArenaGroup : UIGroup
{
    public UILabelEx arenaName;

    public override void InitGroup(GameObject _parent)
    {
        base.InitGroup(_parent);
        arenaName = _parent.GetChildControl<UILabelEx>("Lbl_Name");
    }

    public void SetGroup(string _name)
    {
        if (arenaName != null)
        {
            arenaName.text = _name;
        }
    }
}
