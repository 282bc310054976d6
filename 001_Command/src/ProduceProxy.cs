/*
 * Drives one row of the source list. It wraps a cloned row object, looks up the production record
 * by ID, and shows the record's description, background texture, an open or not-open tip, and a
 * button that opens the matching screen. SetData is the entry point. It calls RefreshTip to choose
 * the tip from unlock state, then sets the texts and background, then switches on the dungeon type
 * to set the click handler. Rows are reused with new data, so each call resets the state label and
 * replaces the button's handler.
 */
using UnityEngine;


public class ProduceProxy
{
    public GameObject go;
    public UILabelEx lblDesc, lblTipOpen, lblTipNoOpen, lblState;
    public UIButtonEx btnClick;
    public UITexture textureBg;
    /// <summary>
    /// The LevelNomal click handler reads this field when the button is clicked, so it always uses
    /// the item most recently given to this row.
    /// </summary>
    RefUniformItem viewItem;

    public ProduceProxy(GameObject _go)
    {
        go = _go;
        // The button sits on the row root itself; the labels and texture are found by child path.
        btnClick = go.GetComponent<UIButtonEx>();
        lblDesc = go.GetChildControl<UILabelEx>("Lbl_Content");
        lblTipOpen = go.GetChildControl<UILabelEx>("Lbl_Tip");
        lblTipNoOpen = go.GetChildControl<UILabelEx>("Lbl_Tip2");
        lblState = go.GetChildControl<UILabelEx>("Lbl_State");
        textureBg = go.GetChildControl<UITexture>("Texture_Bg");
    }

    public void SetData(int produceId, RefUniformItem _viewItem)
    {
        RefProduce produce = RefProduce.GetRef(produceId);
        // An unknown production ID hides the row and returns early, leaving its previous texts,
        // tip and handler as they were.
        if (produce == null)
        {
            go.SetActive(false);
            return;
        }
        viewItem = _viewItem;
        // The tip is set while the row may still be inactive; the row is then activated below.
        RefreshTip(produce);
        go.SetActive(true);
        lblDesc.text = produce.GetDesc();
        // Cleared on every call so an elite marker from an earlier use does not carry over. Only
        // an elite normal level turns it back on.
        lblState.enabled = false;
        ChangeBg(produce.BgIcon);
        switch (produce.DungeonType)
        {
            case DungeonType.LevelNomal:
                // EventDelegate.Set replaces the existing handlers instead of adding to them, so a
                // reused row opens one screen and not the one from its last use as well.
                EventDelegate.Set(btnClick.onClick, delegate()
                {
                    // The level ID is taken from the local produce record captured by the closure,
                    // so each row keeps its own level.
                    DefaultOpen.OpenLevelPrepareWindow(produce.ID,viewItem);
                });
                RefLevel level = RefLevel.GetRefLevel(produce.ID);
                // The state label is shown only when the level record exists and LevelMgr classes
                // it as Elite.
                if(level != null && PluginSingleton<LevelMgr>.Instance.GetLevelType(level) == AdventureType.Elite)
                {
                    lblState.enabled = true;
                }
                break;
            case DungeonType.PvP:
                EventDelegate.Set(btnClick.onClick, DefaultOpen.OpenPvpWindow);
                break;
            case DungeonType.Adventure:
                EventDelegate.Set(btnClick.onClick, DefaultOpen.OpenRichRiskWindow);
                break;
            case DungeonType.TopArena:
                EventDelegate.Set(btnClick.onClick, DefaultOpen.OpenArenaSelectWindow);
                break;
            case DungeonType.DanArena:
                EventDelegate.Set(btnClick.onClick, DefaultOpen.OpenLadderArenaWindow);
                break;
            case DungeonType.LevelBoss:
                EventDelegate.Set(btnClick.onClick, DefaultOpen.OpenBossLevelWindow);
                break;
            case DungeonType.LevelElement:
                EventDelegate.Set(btnClick.onClick, DefaultOpen.OpenTrialWindow);
                break;
            case DungeonType.LevelCross:
                EventDelegate.Set(btnClick.onClick, DefaultOpen.OpenClimbTowerWindow);
                break;
            case DungeonType.LevelType:
                EventDelegate.Set(btnClick.onClick, DefaultOpen.OpenElementLevel);
                break;
            case DungeonType.EliteBoss:
                EventDelegate.Set(btnClick.onClick, DefaultOpen.OpenWorldBossWindow);
                break;
            case DungeonType.Draw:
                EventDelegate.Set(btnClick.onClick, DefaultOpen.OpenDivinationWindow);
                break;
            case DungeonType.DrawCrystal:
                EventDelegate.Set(btnClick.onClick, DefaultOpen.OpenMarketShopWindow);
                break;
            case DungeonType.GuildDraw:
                EventDelegate.Set(btnClick.onClick, DefaultOpen.OpenGuildShopWindow);
                break;
            case DungeonType.DrawPuzzle:
                EventDelegate.Set(btnClick.onClick, () =>
                {
                    BaseWindowWrapper<ShopStaticWindow>.instance.OpenWindow(StoreType.StoreArena);
                });
                break;
            case DungeonType.PuzzleDraw:
                EventDelegate.Set(btnClick.onClick, () =>
                {
                    DefaultOpen.OpenMarketShopWindow(MarketTab.Item);
                });
                break;
            case DungeonType.DrawEquip:
                EventDelegate.Set(btnClick.onClick, () =>
                {
                    DefaultOpen.OpenMarketShopWindow(MarketTab.Equip);
                });
                break;
            case DungeonType.FirstBuySC:
                // When isFirstBuyCrystal is set, the row is hidden and the method returns before
                // any handler is set, so the row keeps whatever handler it had.
                if (Singleton<ShopBuyCrystalMgr>.Instance.isFirstBuyCrystal)
                {
                    go.SetActive(false);
                    return;
                }
                EventDelegate.Set(btnClick.onClick, DefaultOpen.OpenFirstBuyWindow); 
                break;
            case DungeonType.LevelMaze:
                EventDelegate.Set(btnClick.onClick, DefaultOpen.OpenMazeWindow); 
                break;
            case DungeonType.LevelMazeJackpot:
                // Both maze source types open the same maze window.
                EventDelegate.Set(btnClick.onClick, DefaultOpen.OpenMazeWindow); 
                break;
            case DungeonType.WechatActivity:
                EventDelegate.Set(btnClick.onClick, delegate()
                {
                    DefaultOpen.OpenActivityWindowByProduct(ActivityType.WXShare);
                });
                break;
            // An unhandled type logs and clears the handler the row had from its last use.
            default:
                btnClick.onClick.Clear();
                Debug.LogError("未知的枚举类型：" + produce.DungeonType);
                break;
        }
    }

    public void RefreshTip(RefProduce refProduce)
    {
        // Starts false, so a missing level record or an unknown type falls through to the not-open
        // tip.
        bool isOpen = false;
        switch (refProduce.DungeonType)
        {
            case DungeonType.LevelNomal:
                RefLevel level = RefLevel.GetRefLevel(refProduce.ID);
                if (level != null)
                {
                    // Normal levels are checked per level through LevelMgr; the other types below
                    // check the unlock state of a whole feature.
                    isOpen = PluginSingleton<LevelMgr>.Instance.IsOpenLevel(level);
                }
                break;
            case DungeonType.PvP:
                isOpen = PluginSingleton<UnlockFunctionMgr>.Instance.IsReadyOrUnlock(UnlockType.Arena);
                break;
            case DungeonType.Adventure:
                isOpen = PluginSingleton<UnlockFunctionMgr>.Instance.IsReadyOrUnlock(UnlockType.Adventure);
                break;
            case DungeonType.TopArena:
                isOpen = PluginSingleton<UnlockFunctionMgr>.Instance.IsReadyOrUnlock(UnlockType.ArenaChallenge);
                break;
            case DungeonType.DanArena:
                isOpen = PluginSingleton<UnlockFunctionMgr>.Instance.IsReadyOrUnlock(UnlockType.ArenaQualifying);
                break;
            case DungeonType.LevelBoss:
                isOpen = PluginSingleton<UnlockFunctionMgr>.Instance.IsReadyOrUnlock(UnlockType.BossDungeon);
                break;
            case DungeonType.LevelElement:
                isOpen = PluginSingleton<UnlockFunctionMgr>.Instance.IsReadyOrUnlock(UnlockType.AshuraDungeon);
                break;
            case DungeonType.LevelCross:
                isOpen = PluginSingleton<UnlockFunctionMgr>.Instance.IsReadyOrUnlock(UnlockType.CrossDungeon);
                break;
            case DungeonType.LevelType:
                isOpen = PluginSingleton<UnlockFunctionMgr>.Instance.IsReadyOrUnlock(UnlockType.ElementDungeon);
                break;
            case DungeonType.EliteBoss:
                isOpen = PluginSingleton<UnlockFunctionMgr>.Instance.IsReadyOrUnlock(UnlockType.ActivityBoss);
                break;
            case DungeonType.Draw:
                isOpen = PluginSingleton<UnlockFunctionMgr>.Instance.IsReadyOrUnlock(UnlockType.Divination);
                break;
            case DungeonType.DrawCrystal:
                isOpen = PluginSingleton<UnlockFunctionMgr>.Instance.IsReadyOrUnlock(UnlockType.Store);
                break;
            case DungeonType.BossVigor:
                isOpen = PluginSingleton<UnlockFunctionMgr>.Instance.IsReadyOrUnlock(UnlockType.BossVigor);
                break;
            case DungeonType.GuildDraw:
                isOpen = PluginSingleton<UnlockFunctionMgr>.Instance.IsReadyOrUnlock(UnlockType.Guild_Shop);
                // Guild shop also requires a nonzero guild sid, so an unlocked shop with sid 0
                // still counts as not open.
                isOpen &= !(PluginSingleton<GuildMgr>.Instance.guildInfo.sid == 0);
                break;
            case DungeonType.DrawPuzzle:
                EventDelegate.Set(btnClick.onClick, () =>
                {
                    BaseWindowWrapper<ShopStaticWindow>.instance.OpenWindow(StoreType.StoreArena);
                });
                break;
            case DungeonType.PuzzleDraw:
                isOpen = PluginSingleton<UnlockFunctionMgr>.Instance.IsReadyOrUnlock(UnlockType.Store);
                break;
            case DungeonType.DrawEquip:
                isOpen = PluginSingleton<UnlockFunctionMgr>.Instance.IsReadyOrUnlock(UnlockType.Store);
                break;
            case DungeonType.FirstBuySC:
                // This source is always treated as open here; SetData hides it instead when
                // isFirstBuyCrystal is set.
                isOpen = true;
                break;
            case DungeonType.LevelMaze:
                isOpen = PluginSingleton<UnlockFunctionMgr>.Instance.IsReadyOrUnlock(UnlockType.Labyrinth);
                break;
            case DungeonType.LevelMazeJackpot:
                isOpen = PluginSingleton<UnlockFunctionMgr>.Instance.IsReadyOrUnlock(UnlockType.Labyrinth);
                break;
            case DungeonType.WechatActivity:
                isOpen = PluginSingleton<UnlockFunctionMgr>.Instance.IsReadyOrUnlock(UnlockType.WechatActivity);
                break;
            default:
                Debug.LogError("未知的枚举类型：" + refProduce.DungeonType);
                break;
        }
        
        // Exactly one of the two tip labels is active after each call.
        lblTipOpen.gameObject.SetActive(isOpen);
        lblTipNoOpen.gameObject.SetActive(!isOpen);
    }
  
    private void ChangeBg(string textureName)
    {
        if (textureBg == null)
        {
            Debug.LogError("找不到texture");
            return;
        }
        // The texture comes from a material asset named after the record's background, so bg_01
        // loads bg_01.mat, and its main texture is copied onto the row.
        Material mat = PluginSingleton<LocalAssetMgr>.Instance.Load_UIAsset<Material>(textureName + ".mat");
        if (mat != null)
        {
            textureBg.mainTexture = mat.mainTexture;
        }
        else
        {
            // On a failed load the row keeps its current texture, which for a reused row is the
            // background from its previous source.
            Debug.LogError("ChangeRole: load " + textureName + ".mat failed!");
            return;
        }
    }
}
