/*
 * Holds the pooled hit pop-up slots. Each HitBossGroup binds one cloned Player node and exposes
 * the tween waypoints, effect anchors and damage tip that OnRefreshHitPlayerInfo and EffectDamage
 * position and animate. SetData loads one damage entry into it.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class WorldBossWindow : BaseWindowWrapper<WorldBossWindow>
{
    /// <summary> 英雄列表 </summary>
    private List<HitBossGroup> hitBossList = new List<HitBossGroup>();

    public class HitBossGroup
    {
        private UISprite   spt_Player;
        private UILabel    lbl_Name;
        public UISprite spt_KillTip;
        public bool isKiller;
        public UILabelEx lbl_NormalTip;

        public Transform   poz_Effect;
        public Transform poz_Damage;

        public GameObject gamePlayer;
        public Transform  pozOne;
        public Transform  pozTwo;
        public Transform  pozThree;

        /// <summary>
        /// The child paths must exist under the clone; the damage tip starts hidden until
        /// EffectDamage shows it.
        /// </summary>
        public void Init(GameObject _parent)
        {
            gamePlayer = _parent;

            spt_Player = _parent.GetChildControl<UISprite>("Player1/Player/Spt_Player");
            lbl_Name   = _parent.GetChildControl<UILabel>("Player1/Player/Lbl_Name");

            lbl_NormalTip = _parent.GetChildControl<UILabelEx>("Lbl_NormalTip");
            spt_KillTip = _parent.GetChildControl<UISprite>("Lbl_NormalTip/Spt_KillTip");
            lbl_NormalTip.gameObject.SetActive(false);
            poz_Effect = _parent.GetChildControl<Transform>("Player1/Player/Poz_Effect");
            poz_Damage = _parent.GetChildControl<Transform>("Player1/Player/Poz_Effect1");

            pozOne = _parent.GetChildControl<Transform>("Poz_1");
            pozTwo = _parent.GetChildControl<Transform>("Poz_2");
            pozThree = _parent.GetChildControl<Transform>("Poz_3");
        }

        /// <summary>
        /// The icon is a card refId resolved through its model to a sprite. Each damage digit gets
        /// the prefix "crit_" after a leading minus, so 305 gives "-crit_3crit_0crit_5". isKiller
        /// is kept for EffectDamage.
        /// </summary>
        public void SetData(int _icon, string _name, int _damage,bool _isKiller)
        {
            lbl_Name.text = _name;
            isKiller = _isKiller;
            RefIcon.SetSprite(spt_Player,RefModel.GetModel(RefCard.GetCardData(_icon).ModelID).GetIconID());
            string damage = string.Empty;
            for (int i = 0; i != _damage.ToString().Length; ++i)
            {
                string value = "crit_" + _damage.ToString()[i];
                damage = damage + value;
            }
            lbl_NormalTip.text = "-" + damage;
        }
    }
}
