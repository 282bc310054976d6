/*
 * Displays one fate entry: its name, its explanation tinted by whether the fate is active, and up
 * to four required cards or equipment as portraits. InitGroup caches the Role1 to Role4 objects
 * under Grid with their portrait and background sprites. SetGroupValue fills as many slots as the
 * fate requires and hides the rest, and it hides the whole widget for null data.
 */
using UnityEngine;

public class UIFateGroup : UIGroup
{
    public UILabelEx fateName;              //fatename
    public UILabelEx fateDetail;            //explain
    public UIGrid fateGrid;

    public GameObject[] fateObject = new GameObject[4];
    public UISprite[] needIcon = new UISprite[4];        //needportrait
    public UISprite[] sptBgs = new UISprite[4];
    /// <summary>
    /// Text color for the explanation of an active fate; inactive fates use gray.
    /// </summary>
    Color openedColor = new Color(0.23f, 0.1f, 0.03f);

    public override void InitGroup(GameObject _parent)
    {
        base.InitGroup(_parent);

        fateName = _parent.GetChildControl<UILabelEx>("Lbl_Name");
        fateDetail = _parent.GetChildControl<UILabelEx>("Lbl_Explain");
        fateGrid = _parent.GetChildControl<UIGrid>("Grid");

        for (int i = 0; i < fateObject.Length; i++)
        {
            string objPath = string.Format("Grid/Role{0}", i + 1);
            fateObject[i] = _parent.GetChildControl<Transform>(objPath).gameObject;

            objPath = string.Format("Grid/Role{0}/Spt_Portrait",i+1);
            needIcon[i] = _parent.GetChildControl<UISprite>(objPath);

            objPath = string.Format("Grid/Role{0}/Spt_Bg", i + 1);
            sptBgs[i] = _parent.GetChildControl<UISprite>(objPath);
        }
    }

    public void SetGroupValue(FateData _data)
    {

        parent.SetActive(_data != null);

        if (_data == null)
        {
            ClearGroup();
            return;
        }

        fateName.text = _data.fateName;
        fateDetail.text = _data.fateDetail;
        fateDetail.color = _data.fateOpen ? openedColor : Color.gray;

        // needId and isOpen are read by slot index, so the data must hold at most four ids and an
        // isOpen entry for each id.
        for (int i = 0; i < _data.needId.Count; i++)
        {
            RefIcon.SetSprite(needIcon[i], RefUniformItem.GetItemIconID(_data.fateType == FateType.EQUIP ? PrizeType.Equip : PrizeType.Card, _data.needId[i]));
            needIcon[i].color = _data.isOpen[i] ? Color.white : Color.grey;
            fateObject[i].SetActive(true);
            // Equipment fates frame the slot by equipment quality; card fates use the plain
            // background.
            if (_data.fateType == FateType.EQUIP)
            {
                int reqEquip = _data.needId[i];
                // When this requirement is met but the worn equipment has a different id, the
                // frame follows the worn item's quality. For example, needing id 101 while wearing
                // 205 frames the slot by the quality of 205.
                if (_data.isOpen[i] && _data.wearedEquipId != _data.needId[i])
                {
                    reqEquip = _data.wearedEquipId;
                }
                RefEquipInfo equip = RefEquipInfo.GetRefEquip(reqEquip);
                if (equip != null)
                {
                    RefIcon.SetSprite(sptBgs[i], PluginSingleton<GeneralDefine>.Instance.GetQualityBgIcon((int)equip.Quality));
                }
            }
            else
            {
                RefIcon.SetSprite(sptBgs[i], PluginSingleton<GeneralDefine>.Instance.QualityNormalBg);
            }
        }
        for (int i = _data.needId.Count; i < fateObject.Length; i++)
        {
            fateObject[i].SetActive(false);
        }

        // The grid is told to reposition only when VersionMgr's ruUIChange flag is set.
        if (PluginSingleton<VersionMgr>.Instance.ruUIChange)
        {
            fateGrid.repositionNow = true;
        }
    }


}
