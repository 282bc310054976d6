/*
 * Shows one damage row per attacker from DungeonMgr's damage list, each scaled against the largest
 * resultValue. Each time the window opens, rows from the previous opening are reused in order. New
 * rows are cloned for extra entries, and surplus rows are destroyed. attackerDamageList is rebuilt
 * keyed by attackerSid. While open, the shared return click closes the window.
 */
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// 副本详细伤害统计窗口
/// </summary>
public class ElementDamageWindow : BaseWindowWrapper<ElementDamageWindow>
{
    UIButton buttonClose;
    UIPanel panel;

    UITable tabDamage;
    GameObject prefab;


    /// <summary>
    /// Rows keyed by attackerSid; Dictionary.Add throws ArgumentException if two entries share an
    /// attackerSid.
    /// </summary>
    Dictionary<int, RankGroupProxy> attackerDamageList = new Dictionary<int, RankGroupProxy>();

    protected override void OnInitUIControlLogic( )
    {
        base.OnInitUIControlLogic( );

        tabDamage = uiPrefab.GetChildControl<UITable>( "UISv_Dps/Panel/UIGrid" );
        panel = uiPrefab.GetChildControl<UIPanel>( "UISv_Dps/Panel" );
        prefab = uiPrefab.GetChildControl<Transform>( "Prefab_Damage" ).gameObject;
        subUIPanels.Add(panel);
    }

    protected override void OnPreOpen()
    {
        base.OnPreOpen( );

        EventDelegate.Add( Launch.OnClickReturn, DoClose );
        //初始化最大值
        int maxValue = 0;
        foreach (var item in Singleton<DungeonMgr>.Instance.attackerDamageList.Values)
        {
            if (item.resultValue > maxValue)
            {
                maxValue = item.resultValue;
            }
        }

        // The old rows are copied out before Clear. They are reused in the dictionary's
        // enumeration order.
        List<RankGroupProxy> rankGroupProxyList = new List<RankGroupProxy>(attackerDamageList.Values);
        attackerDamageList.Clear();
        
        int newIndex = 0;
        int imageCount = rankGroupProxyList.Count;
        foreach (var item in Singleton<DungeonMgr>.Instance.attackerDamageList.Values)
        {
            // With 3 old rows and 5 entries, entries 0-2 reuse rows and 3-4 get new ones. With 5
            // old rows and 3 entries, rows 3-4 are destroyed by the loop below.
            if(imageCount > newIndex)
            {
                RankGroupProxy rankGroup = rankGroupProxyList[newIndex];
                rankGroup.SetData(maxValue, item);
                attackerDamageList.Add(item.attackerSid, rankGroup);
            }
            else
            {
                AddAttackerInfo( maxValue, item );
            }
            newIndex++;
        }

        for(int i=newIndex; i<imageCount; i++)
        {
            RankGroupProxy rankGroup = rankGroupProxyList[i];
            UnityEngineExtends.Destroy(rankGroup.go);
        }

        // Lays the table out again after rows were added, reused or destroyed.
        tabDamage.repositionNow = true;
    }

    protected override void OnPreClose( )
    {
        base.OnPreClose( );

        EventDelegate.Remove( Launch.OnClickReturn, DoClose );
    }

    public void AddAttackerInfo(int _maxValue, DamageInfo _damageInfo)
    {
        // The clone is activated explicitly, so it is shown whatever the template's active state
        // is.
        GameObject go = NGUITools.AddChild(tabDamage.gameObject, prefab);

        RankGroupProxy rankGroup = new RankGroupProxy( go );
        rankGroup.go.SetActive(true);
        rankGroup.SetData( _maxValue, _damageInfo );

        attackerDamageList.Add(_damageInfo.attackerSid, rankGroup);
    }

    protected override void OnOpen( )
    {
        base.OnOpen( );
    }
}
