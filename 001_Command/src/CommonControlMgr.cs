/*
 * Caches UI prefabs that are loaded through LocalAssetMgr by asset name. Each property loads its
 * prefab on first read and keeps the reference, so later reads skip the load. A reference that
 * becomes null, which includes a destroyed Unity object since it compares equal to null, is loaded
 * again on the next read. CardPoolManager reads PrefabCard each time it creates a card.
 */
using UnityEngine;

public class CommonControlMgr : Singleton<CommonControlMgr>
{
    private GameObject prefabTaskReward;
    public GameObject PrefabTaskReward
    {
        get
        {
            // Load_UIAsset returns the object directly, so the first read of any property here
            // performs the whole load before it returns.
            if (prefabTaskReward == null)
                prefabTaskReward = PluginSingleton<LocalAssetMgr>.Instance.Load_UIAsset<GameObject>("TaskReward.prefab");
            return prefabTaskReward;
        }
    }
    private GameObject prefabItem;
    public GameObject PrefabItem
    {
        get
        {
            if (prefabItem == null)
                prefabItem = PluginSingleton<LocalAssetMgr>.Instance.Load_UIAsset<GameObject>("Reward.prefab");
            return prefabItem;
        }
    }
    private GameObject prefabCurrency;
    public GameObject PrefabCurrency
    {
        get
        {
            if (prefabCurrency == null)
                prefabCurrency = PluginSingleton<LocalAssetMgr>.Instance.Load_UIAsset<GameObject>("Currency.prefab");
            return prefabCurrency;
        }
    }

    private GameObject prefabCard;
    /// <summary>
    /// CardPoolManager.RequireCard uses this as the template for every pooled card.
    /// </summary>
    public GameObject PrefabCard
    {
        get
        {
            if (prefabCard == null)
                prefabCard = PluginSingleton<LocalAssetMgr>.Instance.Load_UIAsset<GameObject>("OwnCard.prefab");
            return prefabCard;
        }
    }

    private GameObject guildWarCard;
    /// <summary>
    /// Loads a different asset from PrefabCard, and the two are cached independently.
    /// </summary>
    public GameObject GuildWarCard
    {
        get
        {
            if (guildWarCard == null)
                guildWarCard = PluginSingleton<LocalAssetMgr>.Instance.Load_UIAsset<GameObject>("OwnCard2.prefab");
            return guildWarCard;
        }
    }
    private GameObject viewCard;
    public GameObject ViewCard
    {
        get
        {
            if (viewCard == null)
                viewCard = PluginSingleton<LocalAssetMgr>.Instance.Load_UIAsset<GameObject>("CardView.prefab");
            return viewCard;
        }
    }

    private GameObject viewCardchip;
    public GameObject ViewCardchip
    {
        get
        {
            if (viewCardchip == null)
                viewCardchip = PluginSingleton<LocalAssetMgr>.Instance.Load_UIAsset<GameObject>("CardFragmentView.prefab");
            return viewCardchip;
        }
    }

    private GameObject taskGroup;
    public GameObject TaskGroup
    {
        get
        {
            if (taskGroup == null)
                taskGroup = PluginSingleton<LocalAssetMgr>.Instance.Load_UIAsset<GameObject>("Mission.prefab");
            return taskGroup;
        }

    }

    private GameObject achieveGroup;
    public GameObject AchieveGroup
    {
        get
        {
            if (achieveGroup == null)
                achieveGroup = PluginSingleton<LocalAssetMgr>.Instance.Load_UIAsset<GameObject>("Achieve.prefab");
            return achieveGroup;
        }

    }
}
