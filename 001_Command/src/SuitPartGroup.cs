/*
 * Shows one part of an equipment suit as an item cell, tinted black when the part is missing and
 * white otherwise. SetGroupValue fills the cell and records the item id as equipID. SetTagStatus
 * derives state from two flags and sets the tints and markers, while SetStatus tints by an owned
 * count and shows that count. Both methods write the same tints, so whichever runs last decides
 * them.
 */
using UnityEngine;

public class SuitPartGroup : ItemGroup
{
    public UISprite sptEmpty;

    public UISprite sptEquipNull;

    public UISprite sptAdd;

    public UISprite sptQuality;

    public UILabelEx lblNum;

    public int equipID;

    public int cellIndex;

    public SuitPartState state;

    public override void InitGroup(GameObject _parent)
    {
        base.InitGroup(_parent);
        this.sptEmpty = _parent.GetChildControl<UISprite>("Spt_GetDone");
        this.sptEquipNull = _parent.GetChildControl<UISprite>("Spt_Item");
        this.sptAdd = _parent.GetChildControl<UISprite>("Spt_Add");
        // The sprite bound as sptEmpty starts hidden and is shown only in the UnEquiped state.
        this.sptEmpty.gameObject.SetActive(false);
        this.sptQuality = _parent.GetChildControl<UISprite>("Spt_Quality");
        this.lblNum = _parent.GetChildControl<UILabelEx>("Lbl_Num");
    }

    public override void SetGroupValue(RewardStruct _struct, bool isShowX = false)
    {
        base.SetGroupValue(_struct, isShowX);
        // A null struct keeps the previous equipID.
        if (_struct != null)
        {
            this.equipID = _struct.ItemID;
        }
    }

    public void SetTagStatus(bool _hasEq, bool _isEquiped)
    {
        // Having no piece wins over the equipped flag, so (false, true) still gives Empty.
        if (!_hasEq)
        {
            this.state = SuitPartState.Empty;
        }
        else if (!_isEquiped)
        {
            this.state = SuitPartState.UnEquiped;
        }
        else
        {
            this.state = SuitPartState.Equiped;
        }
        this.sptEquipNull.color = ((this.state == SuitPartState.Empty) ? UnityEngine.Color.black : UnityEngine.Color.white);
        this.sptQuality.color = ((this.state == SuitPartState.Empty) ? UnityEngine.Color.black : UnityEngine.Color.white);
        if (this.itemBg != null)
        {
            this.itemBg.color = ((this.state == SuitPartState.Empty) ? UnityEngine.Color.black : UnityEngine.Color.white);
        }
        // A piece that is owned but not worn shows both the add sprite and the Spt_GetDone sprite.
        // Empty and Equiped hide both.
        this.sptAdd.gameObject.SetActive(this.state == SuitPartState.UnEquiped);
        this.sptEmpty.gameObject.SetActive(this.state == SuitPartState.UnEquiped);
    }

    public void SetStatus(int _count)
    {
        // Count 0 hides the number and tints black; count 3 shows "3" and tints white.
        this.lblNum.gameObject.SetActive(_count > 0);
        this.sptEquipNull.color = ((_count == 0) ? UnityEngine.Color.black : UnityEngine.Color.white);
        this.sptQuality.color = ((_count == 0) ? UnityEngine.Color.black : UnityEngine.Color.white);
        this.lblNum.text = _count.ToString();
    }
}
