/*
 * Holds the damage ranking rows. Each DamageRankGroup wraps one cloned row: Init binds its labels
 * and rank sprite, and SetData fills them. damageList keeps the rows in display order for
 * OnRefreshDamageRank to fill by index.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class WorldBossWindow : BaseWindowWrapper<WorldBossWindow>
{
    /// <summary> 响应伤害排行数据 </summary>
    private List<DamageRankGroup> damageList = new List<DamageRankGroup>();

    public class DamageRankGroup
    {
        private UILabelEx lbl_Rank;
        private UISprite  spt_Rank;
        private UILabelEx lbl_Name;
        private UILabelEx lbl_Damage;

        public GameObject gameObject;

        public void Init(GameObject _parent)
        {
            gameObject = _parent;
            lbl_Rank   = _parent.GetChildControl<UILabelEx>("Lbl_Rank");
            lbl_Name   = _parent.GetChildControl<UILabelEx>("Lbl_Name");
            lbl_Damage = _parent.GetChildControl<UILabelEx>("Lbl_DPS");
            spt_Rank   = lbl_Rank.gameObject.GetChildControl<UISprite>("Spt_Rank");
        }

        /// <summary>
        /// Ranks 1–3 get the sprite ArenaMgr.ArenaRankIcon[rank] with empty text; other ranks get
        /// "ArenaRankBg" plus the digit string from ValueToString.
        /// </summary>
        public void SetData(int _rank, string _name, int _damage)
        {
            lbl_Rank.text   = _rank <= 3 ? string.Empty : ValueToString(_rank);
            lbl_Name.text   = _name;
            lbl_Damage.text = _damage.ToString();
            
            RefIcon.SetSprite(spt_Rank, _rank <= 3 ? ArenaMgr.ArenaRankIcon[_rank] : "ArenaRankBg");
        }

        /// <summary>
        /// 数字转字符串
        /// </summary>
        public string ValueToString(int _value)
        {
            string returnValue = string.Empty;
            string backgraud = "ArenaRank";
            string vlaues = _value.ToString();
            // Appends "ArenaRank" plus each digit in turn, so 15 gives "ArenaRank1ArenaRank5".
            for (int i = 0, imax = vlaues.Length; i != imax; ++i)
            {
                string tmpName = backgraud + vlaues[i].ToString();
                returnValue = returnValue + tmpName;
            }
            return returnValue;
        }

    }
}
