/*
 * Titled section that lists strongholds in a table of pooled UIFastStronghold rows. The rows are
 * cloned from a hidden template child. SetGroupValue reuses the rows already made, adds rows only
 * when the list is longer than the pool, and hides any extras before laying the table out again.
 */
using UnityEngine;
using System.Collections.Generic;

public class StrongholdListGroup : UIGroup
{
    private UILabelEx title;
    private UITable table;
    private GameObject viewPrefab;
    private List<UIFastStronghold> strongholdList = new List<UIFastStronghold>();

    public override void InitGroup(GameObject _parent)
    {
        base.InitGroup(_parent);
        title = _parent.GetChildControl<UILabelEx>("Lbl_Title");
        table = _parent.GetChildControl<UITable>("Table");
        // Alphabetic sorting orders the table's children by GameObject name, so the row order on
        // screen follows the clone names rather than the list index.
        table.sorting = UITable.Sorting.Alphabetic;

        viewPrefab = _parent.GetChildControl<Transform>("Lbl_StrongHold").gameObject;
        viewPrefab.SetActive(false);
        strongholdList.Clear();
    }

    public void SetGroupValue(List<StrongHoldInfo> _list, string _title)
    {
        title.text = _title;
        for (int i = 0; i < _list.Count; i++)
        {
            if (i >= strongholdList.Count)
            {
                UIFastStronghold group = new UIFastStronghold();
                group.InitGroup(NGUITools.AddChild(table.gameObject, viewPrefab));
                strongholdList.Add(group);
            }
            strongholdList[i].SetGroupValue(_list[i]);
        }

        // Rows past the list's end are deactivated, not destroyed, so a longer list later can
        // reuse them.
        for (int i = _list.Count; i < strongholdList.Count; i++)
        {
            strongholdList[i].parent.SetActive(false);
        }
        table.Reposition();
    }
}
