/*
 * Drives wrapped scroll lists of ranking rows. Each list class copies and sorts its data, tells
 * the UIWrapItem how many items exist, and fills item objects only when the grid asks for them.
 * Init must run first, because it stores the grid and hooks UpdateScrollView as the grid's
 * updateItem callback. RefreshListView then resets the grid, and the grid calls back with each
 * recycled item object and the data index it now shows. Every list except WrapHonorRankList keeps
 * a pool of row proxies, one per index, that only grows; WrapHonorRankList builds a new proxy on
 * every callback.
 */
using System;
using System.Collections.Generic;
using c2g;
using UnityEngine;

/// <summary>
/// UI相关模块
/// 
/// </summary>
public class WrapHonorRankList 
{
    //panel根节点
    public UIPanel listPanel;
    public UIWrapItem wrapGrid;

    //列表数据
    private List<ArenaOpponentInfo> rankDatas = new List<ArenaOpponentInfo>();


    /// <summary>
    /// A null panel leaves wrapGrid unset and the callback unhooked, so RefreshListView needs a
    /// successful Init first.
    /// </summary>
    public void Init(UIPanel _panel, UIWrapItem _wrapGrid)
    {
        if (_panel == null)
        {
            Debug.LogError("列表panel不存在或查找层级错误");
            return;
        }
        listPanel = _panel;
        wrapGrid = _wrapGrid;
        wrapGrid.updateItem = UpdateScrollView;
    }

    public void RefreshListView(List<ArenaOpponentInfo> _rankDatas)
    {
        // Copying leaves the caller's list unsorted, and later adds or removes on it do not change
        // the rows shown.
        rankDatas = new List<ArenaOpponentInfo>(_rankDatas);

        rankDatas.Sort(ArenaOpponentInfo.Sort);

        // This count bounds the indices the grid will request in UpdateScrollView.
        wrapGrid.allItemCount = rankDatas.Count;

        wrapGrid.ResetPosition();
    }

    void UpdateScrollView(GameObject _item, int _oldIndex, int _curIndex)
    {
        // Indices at or past the data count are ignored, and that item object keeps whatever it
        // showed before.
        if (_curIndex >= rankDatas.Count) return;

        // A fresh proxy per callback binds to whichever recycled object arrives, so no row state
        // is kept between calls.
        HonorArenaRankProxy _rankGroup = new HonorArenaRankProxy();
        ArenaOpponentInfo _rankInfo = rankDatas[_curIndex];
        _rankGroup.InitGroup(_item);
        _rankGroup.SetData(_rankInfo);      
    }

}

public class GuildRankList
{
    //panel根节点
    public UIPanel listPanel;

    public UIWrapItem wrapGrid;

    //列表数据
    private List<Guild> rankDatas = new List<Guild>();
    private List<GuildRankGroup> rankListView = new List<GuildRankGroup>();

    public string languageKey;

    public void Init(UIPanel _panel, UIWrapItem _wrapGrid)
    {
        if (_panel == null)
        {
            Debug.LogError("列表panel不存在或查找层级错误");
            return;
        }
        listPanel = _panel;
        wrapGrid = _wrapGrid;
        wrapGrid.updateItem = UpdateScrollView;
    }

    public void RefreshListView(List<Guild> _rankDatas)
    {
        rankDatas = new List<Guild>(_rankDatas);

        rankDatas.Sort(Guild.Sort);

        wrapGrid.allItemCount = rankDatas.Count;

        // Grows the proxy pool so every row index has a GuildRankGroup. For example, 3 rows after
        // an earlier 5 leave the pool at 5, and a later 8 adds 3 more; the pool never shrinks.
        for (int i = 0; i < _rankDatas.Count; i++)
        {
            if (i >= rankListView.Count)
            {
                var _rankGroup = new GuildRankGroup();
                rankListView.Add(_rankGroup);
            }
        }

        wrapGrid.ResetPosition();
    }

    void UpdateScrollView(GameObject _item, int _oldIndex, int _curIndex)
    {
        if (_curIndex >= rankDatas.Count) return;

        // Each data index keeps its own group object, which is re-bound to whichever item object
        // currently shows that index.
        var _rankGroup = rankListView[_curIndex];
        Guild _rankInfo = rankDatas[_curIndex];

        _rankGroup.InitGroup(_item);
        _rankGroup.SetGroupValue(_rankInfo);

        // The score line is the localized text for languageKey, a colon and the guild's score; for
        // example, text "Power" and score 1200 give "Power: 1200".
        _rankGroup.SetScore(GameMessage.GetLang(languageKey) + ": " + _rankInfo.score);
    }

}

/// <summary>
/// Generic version where T is the row proxy type; the new() constraint lets RefreshListView create
/// pooled rows.
/// </summary>
public class PlayerRankList<T> where T : BasePlayerRankGroup, new()
{
    //panel根节点
    public UIPanel listPanel;

    public UIWrapItem wrapGrid;

    //列表数据
    private List<ArenaOpponentInfo> rankDatas = new List<ArenaOpponentInfo>();
    private List<T> rankListView = new List<T>();

    public string languageKey;
    /// <summary>
    /// When set, the search level's name is also passed to ExtraFunction, in addition to the score
    /// text.
    /// </summary>
    public bool isSearchLevel = false;

    public void Init(UIPanel _panel, UIWrapItem _wrapGrid)
    {
        if (_panel == null)
        {
            Debug.LogError("列表panel不存在或查找层级错误");
            return;
        }
        listPanel = _panel;
        wrapGrid = _wrapGrid;
        wrapGrid.updateItem = UpdateScrollView;
    }

    public void RefreshListView(List<ArenaOpponentInfo> _rankDatas)
    {
        rankDatas = new List<ArenaOpponentInfo>(_rankDatas);

        rankDatas.Sort(ArenaOpponentInfo.Sort);

        wrapGrid.allItemCount = rankDatas.Count;

        for (int i = 0; i < _rankDatas.Count; i++)
        {
            if (i >= rankListView.Count)
            {
                var _rankGroup = new T();
                rankListView.Add(_rankGroup);
            }
        }

        wrapGrid.ResetPosition();
    }

    void UpdateScrollView(GameObject _item, int _oldIndex, int _curIndex)
    {
        if (_curIndex >= rankDatas.Count) return;

        var _rankGroup = rankListView[_curIndex];
        ArenaOpponentInfo _rankInfo = rankDatas[_curIndex];

        _rankGroup.InitGroup(_item);
        _rankGroup.SetGroupValue(_rankInfo);

        //评分
        if (!string.IsNullOrEmpty(languageKey))
        {
            // With no languageKey, no extra text reaches the row; with one, the score text is
            // passed to ExtraFunction.
            _rankGroup.ExtraFunction(GameMessage.GetLang(languageKey) + ": " + _rankInfo.score);
            if (isSearchLevel)
            {
                // The score is cast to int to look up its search level, and ExtraFunction is
                // called a second time with that level's name.
                _rankGroup.ExtraFunction(GameMessage.GetLang(languageKey) + ": " + RefSearchLevel.GetSearchLevel((int)_rankInfo.score).GetName());
            }
        }
    }
}


public class GuildWarRankList
{
    //panel根节点
    public UIPanel listPanel;
    public UIWrapItem wrapGrid;

    //列表数据
    private List<GuildWarRankInfo> rankDatas = new List<GuildWarRankInfo>();
    private List<GuilWarRankGroup> rankListView = new List<GuilWarRankGroup>();

    public void Init(UIPanel _panel, UIWrapItem _wrapGrid)
    {
        if (_panel == null)
        {
            Debug.LogError("列表panel不存在或查找层级错误");
            return;
        }
        listPanel = _panel;
        wrapGrid = _wrapGrid;
        wrapGrid.updateItem = UpdateScrollView;
    }

    public void RefreshListView(List<GuildWarRankInfo> _rankDatas)
    {
        rankDatas = new List<GuildWarRankInfo>(_rankDatas);

        rankDatas.Sort(Guild.Sort);

        wrapGrid.allItemCount = rankDatas.Count;

        for (int i = 0; i < _rankDatas.Count; i++)
        {
            if (i >= rankListView.Count)
            {
                var _rankGroup = new GuilWarRankGroup();
                rankListView.Add(_rankGroup);
            }
        }

        wrapGrid.ResetPosition();
    }

    void UpdateScrollView(GameObject _item, int _oldIndex, int _curIndex)
    {
        if (_curIndex >= rankDatas.Count) return;

        // Uses the same pooled group per index as GuildRankList; the group fills itself from the
        // whole info object.
        var _rankGroup = rankListView[_curIndex];
        GuildWarRankInfo _rankInfo = rankDatas[_curIndex];

        _rankGroup.InitGroup(_item);
        _rankGroup.SetGroupValue(_rankInfo);
    }
}

public class ArenaRankList
{
    //panel根节点
    public UIPanel listPanel;
    public UIWrapItem wrapGrid;

    //列表数据
    private List<ArenaOpponentInfo> rankDatas = new List<ArenaOpponentInfo>();
    private List<ArenaRankGroup> rankListView = new List<ArenaRankGroup>();

    public void Init(UIPanel _panel, UIWrapItem _wrapGrid)
    {
        if (_panel == null)
        {
            Debug.LogError("列表panel不存在或查找层级错误");
            return;
        }
        listPanel = _panel;
        wrapGrid = _wrapGrid;
        wrapGrid.updateItem = UpdateScrollView;
    }

    public void RefreshListView(List<ArenaOpponentInfo> _rankDatas)
    {
        rankDatas = new List<ArenaOpponentInfo>(_rankDatas);

        rankDatas.Sort(ArenaOpponentInfo.Sort);

        wrapGrid.allItemCount = rankDatas.Count;

        for (int i = 0; i < _rankDatas.Count; i++)
        {
            if (i >= rankListView.Count)
            {
                var _rankGroup = new ArenaRankGroup();
                rankListView.Add(_rankGroup);
            }
        }

        wrapGrid.ResetPosition();
    }

    void UpdateScrollView(GameObject _item, int _oldIndex, int _curIndex)
    {
        if (_curIndex >= rankDatas.Count) return;

        // Uses the same pooled group per index as the other lists, re-bound to the item object the
        // grid passed in.
        var _rankGroup = rankListView[_curIndex];
        ArenaOpponentInfo _rankInfo = rankDatas[_curIndex];

        _rankGroup.InitGroup(_item);
        _rankGroup.SetGroupValue(_rankInfo);
    }
}
