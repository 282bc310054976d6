/*
 * Shows a damage ranking of up to five rows, each a name label and a progress bar found by child
 * path. The rows are resolved once at setup. While the window is open, it listens for network
 * message 5/42. Both each received message and closing hide every row.
 */
using UnityEngine;

public class BosslevelHarmRankWindow : BaseWindowWrapper<BosslevelHarmRankWindow>
{
    public class HarmRank
    {
        public GameObject parent;
        public UILabelEx name;
        public UIProgressBarEx damage;
    }


    public const int MaxNum = 5;
    HarmRank[] harmRankArray = new HarmRank[MaxNum];

    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();

        for (int i = 0; i < harmRankArray.Length; ++i)
        {
            // Index 0 gives "Rank_1/", which prefixes that row's child paths, such as
            // "Rank_1/Lbl_Name".
            string path = string.Format("Rank_{0}/", i + 1);
            HarmRank item = new HarmRank();
            item.parent = uiPrefab.GetChildControl<Transform>(path).gameObject;
            item.name = uiPrefab.GetChildControl<UILabelEx>(path + "Lbl_Name");
            item.damage = uiPrefab.GetChildControl<UIProgressBarEx>(path + "UIPrg_Damage");

            harmRankArray[i] = item;
        }
    }

    protected override void OnOpen()
    {
        base.OnOpen();

        ProtolHandler.Instance.RegisterHandler(5, 42, RefreshWindow, false);
    }

    protected override void OnClose()
    {
        base.OnClose();

        // Pairs with the registration in OnOpen so a closed window stops receiving these packets.
        ProtolHandler.Instance.UnregisterHandler(5, 42, RefreshWindow);

        OnResetEvent();
    }

    protected override void OnResetEvent()
    {
        base.OnResetEvent();

        for (int i = 0; i < harmRankArray.Length; ++i)
        {
            // Expects setup to have filled every slot, since an empty slot has no parent to hide.
            harmRankArray[i].parent.SetActive(false);
        }
    }
 
    protected void RefreshWindow(CrystalNetClient.NetworkPacket _packet)
    {
        OnResetEvent();
    }

}
