/*
 * Runs the client side of a five-by-five gem linking puzzle. It fills columns with pooled gem
 * objects, reads mouse drags into a chain of adjacent gems of one type, sends that chain to the
 * server, and passes server puzzle messages into panelInfo. Init registers the network and
 * window-message handlers and Clear removes them; GameStart builds the pool and then fills the
 * board one row per timer tick. InputListener is called repeatedly from outside and drives
 * selection; on release, a chain of three or more gems is sent through Send_C1761_Puzzle_Link and
 * isPlayingEffect is raised. OnSureDismissSelectedGem pools the chained gems, stores the
 * replacement items in tempPuzzles and refills the board from them. A gem's type is carried by its
 * object name, and its place by its index in cellArrary.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using c2g;
using core.ProtoEnum;
using core.Puzzle;

/// <summary>
/// cellArrary holds one list per column. Within a column, index 0 is the first gem added and each
/// later gem is stacked above the one before it, so a position is written as Vector2(x = column, y
/// = row index). Removing a gem from a column shifts every gem above it down by one index.
/// </summary>
public class ThreeMatchGemMgr : PluginSingleton<ThreeMatchGemMgr>
{
    /// <summary>
    /// 宝石实例化的数目
    /// </summary>
    public static int COLUMN_COUNT = 5;

    /// <summary>
    /// 高度宝石的数目
    /// </summary>
    public static int ROW_COUNT = 5;

    /** 宝石的种类数数 */
    private const int GEMTYPE_COUNT = 4;

    /** 定时器的名称 */
    private const string TIMER_NAME = "AddRowTimer";

    /** 每行掉落的时间 */
    private const float DROP_TIME = 0.2f;

    private const string TIMER_NAME_TIPS = "TIMER_NAME_TIPS";
    
    private const float TIPS_TIME = 2;

    /// <summary>
    /// 宝石的图片大小
    /// </summary>
    private const float GEM_SIZE_LENGTH = 28;

    /** 宝石未选中时的透明值 */
    private const float ALPHA_UNSELECTED = 0.2f;
    
    /** 宝石选中时的透明值 */
    private const float ALPHA_SELECTED = 1.0f;

    private const string effectBox = "UI_ThreeMatch_K";

    /// <summary>
    /// Link effect drawn from one chained gem to the next when the step between them is straight,
    /// within one row or one column.
    /// </summary>
    private const string effectLink = "UI_ThreeMatch_LJ";
    
    /// <summary>
    /// Link effect used instead when the step to the next gem is diagonal, that is when the column
    /// and row differences are equal in size.
    /// </summary>
    private const string effectLink02 = "UI_ThreeMatch_LJ_02";

    /// <summary>
    /// Used to project gem positions to the screen for hit tests and board bounds. When it is left
    /// unassigned, InitObjectPool looks it up under the UIRoot above the first gem prefab.
    /// </summary>
    public Camera uiCamera;

    /// <summary>
    /// Filled only by InitObjectPool, and only when uiCamera has to be looked up.
    /// </summary>
    UIRoot mRoot;
    /// <summary>
    /// 是否不启用数据池
    /// </summary>
    private bool isNotUsePool = false;

    /// <summary>
    /// 列节点的对象
    /// </summary>
    public  GameObject[] objRows;

    /// <summary>
    /// 宝石的预制体对象
    /// </summary>
    public GameObject[] objGems;

    /// <summary>
    /// 对象池
    /// </summary>
    ThreeMatchObjectPool objectPool;

    /// <summary>
    /// 列节点的行数
    /// </summary>
    int rowNum;

    /// <summary>
    /// 纪录宝石列集合
    /// </summary>
    public List<List<GameObject>> cellArrary= new List<List<GameObject>>();

    /// <summary>
    /// 记录当前消除类型
    /// </summary>
    private string curGemType = string.Empty;

    /// <summary>
    /// 记录是否开始消除动作
    /// </summary>
    private bool isInTouch = false;

    /// <summary>
    /// 消除的记录坐标
    /// </summary>
    public  List<Vector2> SelectedStatusArrary = new List<Vector2>();
    
    /// <summary>
    /// 消除的宝石数据
    /// </summary>
    private List<PuzzleItem> selectedItem = new List<PuzzleItem>();

    /// <summary>
    /// 是否打开三消窗口
    /// </summary>
    public bool isOpen;

    /// <summary>
    /// 三消界面的数据
    /// </summary>
    public ThreeMatchPanlInfo panelInfo;

    /// <summary>
    /// 消除掉落后新生成的宝石(根据消除的列数排序)
    /// </summary>
    public List<PuzzleItem> tempPuzzles = new List<PuzzleItem>();

    /// <summary>
    /// 计时器
    /// </summary>
    private long timer;

    /// <summary>
    /// 消除掉落后新生成的宝石正在播放消除动画
    /// </summary>
    public bool isPlayingEffect = false;

    /// <summary>
    /// 宝石对象池是否初始化
    /// </summary>
    public bool isGameObjectPoolInit = false;

    public ThreeMatchGemMgr()
    {
        // Both arrays are sized once, here, from COLUMN_COUNT and GEMTYPE_COUNT. COLUMN_COUNT is a
        // mutable static, so changing it after construction leaves objRows at the old length while
        // the column loops use the new value.
        objRows = new GameObject[COLUMN_COUNT];
        objGems = new GameObject[GEMTYPE_COUNT];
    }

    /// <summary>
    /// 注册消息响应
    /// </summary>
    public void Init()
    {
        // A fresh panelInfo is created before the handlers are registered, so incoming messages
        // always have a target; any earlier panel data is replaced.
        panelInfo = new ThreeMatchPanlInfo();

        // Each call ties one server message code of the puzzle module to a handler in the 事件响应
        // region. Clear removes these same delegates, so each Init should be matched by one Clear.
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler((ushort)ModuleNoType.MODULE_NO_Puzzle,
                               (ushort)PzMsgCodeFromS.S_Puzzle_ReqInfo, S1760_Puzzle_ReqInfo, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler((ushort)ModuleNoType.MODULE_NO_Puzzle,
                               (ushort)PzMsgCodeFromS.S_Puzzle_Link, C1761_Puzzle_Link, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler((ushort)ModuleNoType.MODULE_NO_Puzzle,
                               (ushort)PzMsgCodeFromS.S_Puzzle_CrystalLink, S1762_Puzzle_CrystalLink, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler((ushort)ModuleNoType.MODULE_NO_Puzzle,
                               (ushort)PzMsgCodeFromS.S_Puzzle_GetRankList, S1764_Puzzle_GetRankList, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler((ushort)ModuleNoType.MODULE_NO_Puzzle,
                               (ushort)PzMsgCodeFromS.S_Puzzle_GetPrizeLogList, C1765_Puzzle_GetPrizeLogList, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler((ushort)ModuleNoType.MODULE_NO_Puzzle,
                               (ushort)PzMsgCodeFromS.S_Puzzle_ClearPuzzles, S1767_Puzzle_ClearPuzzles, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler((ushort)ModuleNoType.MODULE_NO_Puzzle,
                               (ushort)PzMsgCodeFromS.S_Puzzle_LinkTimesUpdate, S1768_Puzzle_LinkTimesUpdate, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler((ushort)ModuleNoType.MODULE_NO_Puzzle,
                               (ushort)PzMsgCodeFromS.S_Puzzle_ScoreUpdate, S1769_Puzzle_ScoreUpdate, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler((ushort)ModuleNoType.MODULE_NO_Puzzle,
                               (ushort)PzMsgCodeFromS.S_Puzzle_TreasureBoxUpdate, S176a_Puzzle_TreasureBoxUpdate, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler((ushort)ModuleNoType.MODULE_NO_Puzzle,
                               (ushort)PzMsgCodeFromS.S_Puzzle_LinkPrizeUpdate, S176b_Puzzle_LinkPrizeUpdate, true);

        // A puzzle-unlock window message leads, through OnUnLockPuzzleLint, to a fresh info
        // request to the server.
        WinMsg.RegisterMsg(WinMsgType.UnLockPuzzleLint, OnUnLockPuzzleLint);
    }


    /// <summary>
    /// 游戏退出时清理
    /// </summary>
    public void Clear()
    {
        // Removes exactly the delegates Init registered, message by message, and finally the
        // window-message handler.
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((ushort)ModuleNoType.MODULE_NO_Puzzle,
                                      (ushort)PzMsgCodeFromS.S_Puzzle_ReqInfo, S1760_Puzzle_ReqInfo);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((ushort)ModuleNoType.MODULE_NO_Puzzle,
                                      (ushort)PzMsgCodeFromS.S_Puzzle_Link, C1761_Puzzle_Link);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((ushort)ModuleNoType.MODULE_NO_Puzzle,
                                      (ushort)PzMsgCodeFromS.S_Puzzle_CrystalLink, S1762_Puzzle_CrystalLink);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((ushort)ModuleNoType.MODULE_NO_Puzzle,
                                      (ushort)PzMsgCodeFromS.S_Puzzle_GetRankList, S1764_Puzzle_GetRankList);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((ushort)ModuleNoType.MODULE_NO_Puzzle,
                                      (ushort)PzMsgCodeFromS.S_Puzzle_GetPrizeLogList, C1765_Puzzle_GetPrizeLogList);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((ushort)ModuleNoType.MODULE_NO_Puzzle,
                                      (ushort)PzMsgCodeFromS.S_Puzzle_ClearPuzzles, S1767_Puzzle_ClearPuzzles);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((ushort)ModuleNoType.MODULE_NO_Puzzle,
                                      (ushort)PzMsgCodeFromS.S_Puzzle_LinkTimesUpdate, S1768_Puzzle_LinkTimesUpdate);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((ushort)ModuleNoType.MODULE_NO_Puzzle,
                                      (ushort)PzMsgCodeFromS.S_Puzzle_ScoreUpdate, S1769_Puzzle_ScoreUpdate);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((ushort)ModuleNoType.MODULE_NO_Puzzle,
                                      (ushort)PzMsgCodeFromS.S_Puzzle_TreasureBoxUpdate, S176a_Puzzle_TreasureBoxUpdate);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((ushort)ModuleNoType.MODULE_NO_Puzzle,
                                      (ushort)PzMsgCodeFromS.S_Puzzle_LinkPrizeUpdate, S176b_Puzzle_LinkPrizeUpdate);
        WinMsg.UnregisterMsg(WinMsgType.UnLockPuzzleLint, OnUnLockPuzzleLint);
    }


    /// <summary>
    /// 游戏开始
    /// </summary>
    public void GameStart()
    {      
        // A new pool is made on every GameStart. InitObjectPool then returns any gems still on the
        // board to this new pool before emptying the column lists.
        objectPool = new ThreeMatchObjectPool();
        InitObjectPool();
      

        // Filling starts only after the column lists exist, since AddToFull and AddRow index
        // cellArrary by column.
        AddToFull();
    }

    /// <summary>
    /// 初始化对象池
    /// </summary>
    private void InitObjectPool()
    {
        // The pool builds instances from the same prefabs that AddGem indexes by gem type.
        objectPool.prefabs = objGems;
        if (uiCamera==null)
        {
            // Requires objGems[0] to sit under an NGUI UIRoot, because the camera is searched
            // among that root's children.
            mRoot = NGUITools.FindInParents<UIRoot>(objGems[0].transform);
            uiCamera = mRoot.GetComponentInChildrenFast<Camera>();
        }
        
        objectPool.Init();

        // Reset walks cellArrary before it is cleared, so gems from an earlier round go back to
        // the pool instead of staying parented under the column nodes.
        Reset();

        // Rebuilds exactly one empty list per column; every per-column method indexes cellArrary
        // from 0 to COLUMN_COUNT - 1.
        cellArrary.Clear();
        for (int i = 0; i < COLUMN_COUNT; i++)
        {
            List<GameObject> gemsList = new List<GameObject>();
            cellArrary.Add(gemsList);
        }
    }

    /// <summary>
    /// 将所有柱填满
    /// </summary>
    public void AddToFull()
    {
        // Uses the same test as IsCellArrayFull: the board counts as full only when every column
        // holds exactly ROW_COUNT gems.
        bool isFull = true;
        for (int i = 0; i < cellArrary.Count; i++)
        {
            if (cellArrary[i].Count != ROW_COUNT)
            {
                isFull = false;
                break;
            }
        }

        if (isFull)
        {
            return;
        }
        else
        {
            // rowNum counts the rows added in this fill pass, and AddRowTimer stops once it
            // reaches ROW_COUNT, which is enough to refill even a fully empty column. Example: if
            // one column lost 3 gems, the immediate AddRow and the next two timer ticks fill it;
            // the tick after that finds the board full, stops the timer and runs VerifyCellArray.
            rowNum = 0;
            AddRow();
            // Calls AddRowTimer every DROP_TIME (0.2 s), so successive rows enter 0.2 s apart
            // instead of all at once.
            TimerCallBack.StartTimer(TIMER_NAME, DROP_TIME, true, true, AddRowTimer);
        }
    }

    /// <summary>
    /// 将场景中所有宝石归还对象池
    /// </summary>
    public void Reset()
    {
        // Walks both lists from the end because PoolObject removes each gem from its column list.
        // Going backwards keeps the indices still to be visited valid.
        for (int i = cellArrary.Count - 1; i >= 0; i--)
        {
            for (int j = cellArrary[i].Count - 1; j >= 0; j--)
            {
                PoolObject(i, j, GetObject(i, j));
            }
        }
    }

    /// <summary>
    /// 宝石列表是否已经填满
    /// </summary>
    private bool IsCellArrayFull()
    {
        for (int i = 0; i < cellArrary.Count; i++)
        {
            if (cellArrary[i].Count != ROW_COUNT)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// 添加列定时器方法
    /// </summary>
    private void AddRowTimer()
    {
        // Either limit ends the pass: rowNum caps it at ROW_COUNT additions, and IsCellArrayFull
        // ends it as soon as nothing is missing.
        if (rowNum >= ROW_COUNT || IsCellArrayFull())
        {
            TimerCallBack.StopTimer(TIMER_NAME);

            // Runs only after the last row has gone in, so the ordering check sees the final set
            // of gems.
            VerifyCellArray();
            return;
        }

        AddRow();
    }

    /// <summary>
    /// 添加一行
    /// </summary>
    private void AddRow()
    {
        // Visits every column, including full ones. GetPuzzleItem is still called for a full
        // column, but AddGem ignores any column that already holds ROW_COUNT gems.
        for (int i = 0; i < COLUMN_COUNT; i++)
        {
            PuzzleItem puzzleItem = GetPuzzleItem(i);
            if (puzzleItem != null)
            {
                // The item's color, cast to int, indexes objGems directly, so it must lie between
                // 0 and GEMTYPE_COUNT - 1.
                AddGem(i, (int)puzzleItem.color);
                SoundManager.instance.PlaySoundWithName(@"UI_ThreeMatch_drop");
            }
        }

        rowNum++;
    }

    /// <summary>
    /// 提示三消
    /// </summary>
    void TipsThree()
    {
        // Scans column by column and stops at the first gem with at least three matching
        // neighbours. That gem is put at the front of the list, so the hint starts from it.
        for (int i = 0; i < cellArrary.Count; i++)
        {
            for (int j = 0; j < cellArrary[i].Count; j++)
            {
                List<Vector2> arr = GetNearByEightSameGemPos(i, j);
                if (arr.Count > 2)
                {
                    arr.Insert(0, new Vector2(i, j));
                    CoDelegator.Instance.StartCoroutine(SetTipsThree(arr));
                    return;
                }
            }
        }
    }

    IEnumerator SetTipsThree(List<Vector2> list)
    {
        // The busy state is checked only once, before the first gem is highlighted.
        if (isPlayingEffect || isGemMoving())
        {
            yield break;
        }

        for (int i = 0; i < list.Count; i++)
        {
            // Only the first three positions are highlighted, one after another. Each takes about
            // 1 s: 0.5 s with the marker shown after the scale tween is reversed, then 0.5 s after
            // it plays forward, before the marker is hidden. A full hint therefore lasts about 3
            // s.
            if (i >= 3)
            {
                break;
            }
            GameObject obj = GetObject((int)list[i].x, (int)list[i].y);
            // A position past the end of its column makes GetObject return null, and that step is
            // skipped.
            if (obj==null)
            {
                continue;
            }
           
            TweenScale spt = obj.GetChildControl<TweenScale>("Spt_Icon");
            GameObject objSpt = obj.GetChildControl<Transform>("Spt_Icon/Spt_Select").gameObject;

            spt.PlayReverse();
            objSpt.SetActive(true);
            
            yield return new WaitForSeconds(0.5f);
            
            if (spt != null)
            {
                spt.PlayForward();
            }
            yield return new WaitForSeconds(0.5f);
            
            if (objSpt != null)
            {
                objSpt.SetActive(false);
            }
            
        }
    }

    /// <summary>
    /// 获取相邻八个方向相同的宝石
    /// </summary>
    private List<Vector2> GetNearByEightSameGemPos(int _column, int _row)
    {
        List<Vector2> arr = new List<Vector2>();

        // Only a source gem in a full column is examined; for any other column the returned list
        // is empty.
        if (cellArrary[_column].Count != ROW_COUNT)
        {
            return arr;
        }
        
        //北
        if (GetNearByEightSameGemPosCheck(_column + 1, _row, _column, _row))
        {
            // Matching neighbours are appended in a fixed order, so the list holds at most eight
            // positions.
            arr.Add(new Vector2(_column + 1, _row));
        }
        //东北
        if (GetNearByEightSameGemPosCheck(_column + 1, _row + 1, _column, _row))
        {
            arr.Add(new Vector2(_column + 1, _row + 1));
        }
        //东
        if (GetNearByEightSameGemPosCheck(_column, _row + 1, _column, _row))
        {
            arr.Add(new Vector2(_column, _row + 1));
        }
        //东南
        if (GetNearByEightSameGemPosCheck(_column - 1, _row + 1, _column, _row))
        {
            arr.Add(new Vector2(_column - 1, _row + 1));
        }
        //南
        if (GetNearByEightSameGemPosCheck(_column - 1, _row, _column, _row))
        {
            arr.Add(new Vector2(_column - 1, _row));
        }
        //西南
        if (GetNearByEightSameGemPosCheck(_column - 1, _row - 1, _column, _row))
        {
            arr.Add(new Vector2(_column - 1, _row - 1));
        }
        //西
        if (GetNearByEightSameGemPosCheck(_column, _row - 1, _column, _row))
        {
            arr.Add(new Vector2(_column, _row - 1));
        }
        //西北
        if (GetNearByEightSameGemPosCheck(_column + 1, _row - 1, _column, _row))
        {
            arr.Add(new Vector2(_column + 1, _row - 1));
        }

        return arr;
    }

    /// <summary>
    /// 是否两个类型相同
    /// </summary>
    private bool GetNearByEightSameGemPosCheck(int _column, int _row, int _columnSrc, int _rowSrc)
    {
        // A neighbour can count only if it lies on the grid and its column is full.
        if (_column < 0 || _row < 0 || _column >= COLUMN_COUNT ||_row >= ROW_COUNT || cellArrary[_column].Count != ROW_COUNT)
        {
            return false;
        }


        // Names are compared only when the source row exists in its column; otherwise the check
        // passes without a comparison. Example: the neighbour at (2,3) of source (1,3) matches
        // only if both objects carry the same prefab name, such as two Prefab_Type2 gems.
        if (_rowSrc < cellArrary[_columnSrc].Count)
        {
            GameObject objSrc = GetObject(_column, _row);
            GameObject obj = GetObject(_columnSrc, _rowSrc);
            if (objSrc == null || obj == null)
            {
                return false;
            }

            if (GetObject(_column, _row).name != GetObject(_columnSrc, _rowSrc).name)
            {
                return false;
            }

        }        

        return true;
    }

    /// <summary>
    /// 添加宝石
    /// </summary>
    /// <param name="_columnNum"></param>
    /// <param name="_gemType"></param>
    private void AddGem(int _columnNum, int _gemType)
    {
        // A full column takes no more gems, so extra calls during a fill pass have no effect.
        if (cellArrary[_columnNum].Count >= ROW_COUNT)
        {
            return;
        }

        GameObject gem = objectPool.GetObject(objGems[_gemType]);
        Transform parent = objRows[_columnNum].transform;
        Transform gemTransform = gem.transform;
        gemTransform.parent = parent.transform;
        // The transform is reset after reparenting under the column node. The gem starts at the
        // column origin unless the step below moves it.
        gemTransform.localPosition = Vector3.zero;
        gemTransform.localRotation = Quaternion.identity;
        gemTransform.localScale = Vector3.one;

        PhysicalBox physicalBox = gem.GetComponent<PhysicalBox>();
        if (cellArrary[_columnNum].Count != 0)
        {
            Vector3 cellPosition = cellArrary[_columnNum][cellArrary[_columnNum].Count - 1].transform.localPosition;

            // The new gem goes directly on top of the column's last gem when that gem sits less
            // than one box size below the origin; otherwise it stays at the origin. Example: with
            // a box size of 60, a top gem at y = -20 gives 20 < 60, so the new gem goes to y = 40.
            // A top gem at y = -150 gives 150 ≥ 60, so the new gem keeps y = 0.
            if (cellPosition.y*-1 < physicalBox.GetSize())
            {
                Vector3 gemPostiton = new Vector3(cellPosition.x, cellPosition.y + physicalBox.GetSize(), cellPosition.z);
                gemTransform.localPosition = gemPostiton;
            }
        }

        gem.SetActive(true);
        // Appended last, so the new gem takes the highest index in its column.
        cellArrary[_columnNum].Add(gem);
    }

    /// <summary>
    /// 测试代码
    /// </summary>
    public void Test()
    {     
    }

    /// <summary>
    /// 设置所有宝石的透明度
    /// </summary>
    private void SetAllGemAlpha(float alpha)
    {
        // Besides setting alpha, this hides each gem's marker, reverses its scale tween and stops
        // its link effect, so one call wipes the whole selection display.
        for (int i = 0; i < cellArrary.Count; i++)
        {
            for (int j = 0; j < cellArrary[i].Count; j++)
            {              
                SetGemAlpha(cellArrary[i][j], alpha);
                cellArrary[i][j].GetChildControl<Transform>("Spt_Icon/Spt_Select").gameObject.SetActive(false);
                cellArrary[i][j].GetChildControl<TweenScale>("Spt_Icon").PlayReverse();
                UINormalEffect.StopEffect(cellArrary[i][j].GetChildControl<Transform>("Spt_Icon").gameObject);
            }
        }
    }

    /// <summary>
    /// 设置相同宝石的透明度 
    /// </summary>
    private void SetSameGemAlpha(string _type)
    {
        // Gems named _type are shown at full alpha and all others at ALPHA_UNSELECTED (0.2). Like
        // SetAllGemAlpha, it also clears markers, tweens and link effects.
        for (int i = 0; i < cellArrary.Count; i++)
        {
            for (int j = 0; j < cellArrary[i].Count; j++)
            {
                if (cellArrary[i][j].name == _type)
                {
                    SetGemAlpha(cellArrary[i][j], ALPHA_SELECTED);
                }
                else
                {
                    SetGemAlpha(cellArrary[i][j], ALPHA_UNSELECTED);
                }
                
                cellArrary[i][j].GetChildControl<Transform>("Spt_Icon/Spt_Select").gameObject.SetActive(false);
                cellArrary[i][j].GetChildControl<TweenScale>("Spt_Icon").PlayReverse();
                UINormalEffect.StopEffect(cellArrary[i][j].GetChildControl<Transform>("Spt_Icon").gameObject);
            }
        }
    }

    /// <summary>
    /// 设置宝石的透明度
    /// </summary>
    private void SetGemAlpha(GameObject _gemObj, float alpha)
    {
        // Alpha is stored on the Spt_Icon child's UISprite color, and the RGB channels are set to
        // white every time.
        UISprite uiSprite = _gemObj.GetChildControl<UISprite>("Spt_Icon");
        uiSprite.color = new Color(1, 1, 1, alpha);
    }

    /// <summary>
    /// 是否能够进行触碰操作
    /// </summary>
    private bool isEnableTouch()
    {
        // Touch is allowed only when the last entry of the open-window list is ThreeMatchWindow or
        // CenterTipsWindow. That entry is read directly, so at least one window must be open.
        List<BaseWindow> arr = WindowManager.Instance.OnGetAllOpenWindowList();

        if (arr[arr.Count-1].windowName != "ThreeMatchWindow" && arr[arr.Count - 1].windowName != "CenterTipsWindow")
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// 获取三消中的宝石
    /// </summary>
    public GameObject GetObject(int _column, int _row)
    {
        // An out-of-range column is logged as an error and an out-of-range row as a plain log
        // message; both return null. Callers that use the result directly, such as GetPuzzleItem's
        // board branch, need a position that exists.
        if (_column < 0 || _column >= cellArrary.Count)
        {
            Debug.LogError("GetObject Error1:" + _column.ToString() + "," + _row.ToString());
            return null;
        }

        if (_row < 0 || _row >= cellArrary[_column].Count)
        {
            Debug.Log("GetObject Error2:" + _column.ToString() + "," + _row.ToString());
            return null;
        }

        return cellArrary[_column][_row];
    }

    /// <summary>
    /// 获取点击区域的坐标
    /// </summary>
    private Vector2 GetSelectedObjectIndexByPos(float x, float y)
    {
        int column = 0;
        int row = 0;

        // A gem counts as hit when the pointer lies within GEM_SIZE_LENGTH (28) pixels of its
        // screen centre on both axes, a 56-pixel square. The first match in column-then-row order
        // wins, and (-1, -1) means no gem was hit.
        for (column = 0; column < cellArrary.Count; column++)
        {
            for (row = 0; row < cellArrary[column].Count; row++)
            {
                Vector3 touchPos = uiCamera.WorldToScreenPoint(cellArrary[column][row].transform.position);
                if (touchPos.x - GEM_SIZE_LENGTH < x && touchPos.x + GEM_SIZE_LENGTH > x && touchPos.y - GEM_SIZE_LENGTH < y && touchPos.y + GEM_SIZE_LENGTH > y)
                {
                    return new Vector2(column, row);
                }
            }
        }

        return new Vector2(-1, -1);
    }

    /// <summary>
    /// 重置消除状态
    /// </summary>
    public void ResetMatchStatus()
    {
        // Clears both selection lists together, along with the touch flag and the current type;
        // isPlayingEffect is left unchanged.
        Debug.Log("ResetMatchStatus");
        SelectedStatusArrary.Clear();
        selectedItem.Clear();
        isInTouch = false;
        curGemType = string.Empty;
    }

    /// <summary>
    /// 是否为相邻位置
    /// </summary>
    private bool IsNearBy(int _AColumn, int _ARow, int _BColumn, int _BRow)
    {
        // Eight-neighbourhood test: both coordinates differ by at most one, and the two cells are
        // not the same. Example: (2,3) and (3,4) are near, (2,3) and (4,3) are not, and (2,3) is
        // not near itself.
        bool isValid = false;
        if (_AColumn == _BColumn || _AColumn == _BColumn + 1 || _AColumn == _BColumn - 1)
        {
            if (_ARow == _BRow || _ARow == _BRow + 1 || _ARow == _BRow - 1)
            {
                if (_AColumn != _BColumn || _ARow != _BRow)
                {
                    isValid = true;
                }
            }
        }

        return isValid;
    }

    /// <summary>
    /// 点击到新的区域
    /// </summary>
    private bool AddGemToSelectedStatusArrary(int _column, int _row)
    {
        bool isSelectValid = false;
        bool isValid = false;

        // While the effect flag is raised, the chain cannot change.
        if (isPlayingEffect)
        {
            return false;
        }

        // The first gem of a drag sets curGemType, and every later gem must carry the same object
        // name.
        if (SelectedStatusArrary.Count == 0)
        {
            isSelectValid = true;
            curGemType = GetObject(_column, _row).name;
        }

        if (isSelectValid || GetObject(_column, _row).name == curGemType)
        {
            bool isExist = false;
            // A cell already in the chain is rejected, so a path never visits a gem twice.
            for (int i = 0; i < SelectedStatusArrary.Count; i++)
            {
                if ((int)SelectedStatusArrary[i].x == _column)
                {
                    if ((int)SelectedStatusArrary[i].y == _row)
                    {
                        isExist = true;
                    }
                }
            }

            if (!isExist)
            {
                bool isAdd = false;
                if (SelectedStatusArrary.Count != 0)
                {
                    // A new gem joins only if it touches the last gem of the chain in one of the
                    // eight directions.
                    if (IsNearBy(_column, _row, (int)SelectedStatusArrary[SelectedStatusArrary.Count - 1].x , (int)SelectedStatusArrary[SelectedStatusArrary.Count - 1].y))
                    {
                        isAdd = true;
                    }
                }
                else
                {
                    isAdd = true;
                }

                if (isAdd)
                {
                    SelectedStatusArrary.Add(new Vector2(_column, _row));
                    // The item comes from GetPuzzleItem, which reads the gem on the board only
                    // while tempPuzzles is empty. selectedItem stays in step with
                    // SelectedStatusArrary only when an item is returned.
                    PuzzleItem puzzleItem = GetPuzzleItem(_column, _row);
                    if (puzzleItem!=null)
                    {
                        selectedItem.Add(puzzleItem);
                    }
                    
                    isValid = true;
                }
            }
        }

        //判断退回到前个节点
        if (SelectedStatusArrary.Count >= 2 && !isValid)
        {

            // Backtracking: moving the pointer back onto the second-to-last gem drops the last gem
            // from both lists. Example: with chain A, B, C, returning to B leaves A, B. Staying on
            // the last gem changes nothing and returns false, so no redraw follows.
            if ((int)SelectedStatusArrary[SelectedStatusArrary.Count - 2].x == _column)
            {
                if ((int)SelectedStatusArrary[SelectedStatusArrary.Count - 2].y == _row)
                {
                    SelectedStatusArrary.RemoveAt(SelectedStatusArrary.Count - 1);
                    selectedItem.RemoveAt(selectedItem.Count - 1);
                    isValid = true;
                }
            }
        }
        
        // True means the chain changed and the display has to be redrawn.
        return isValid;
    }

    /// <summary>
    /// 根据要消除的列表显示效果
    /// </summary>
    private void ViewBySelectedStatus()
    {
        // The redraw starts from scratch: SetSameGemAlpha first stops every link effect and
        // marker, so the effects added below do not pile onto earlier ones.
        SetSameGemAlpha(curGemType);

        for (int i = 0; i < SelectedStatusArrary.Count; i++)
        {
            int column = (int)SelectedStatusArrary[i].x;
            int row = (int)SelectedStatusArrary[i].y;

            GameObject obj = GetObject(column, row);
            SetGemAlpha(obj, ALPHA_SELECTED);
            
            if (i + 1 <= SelectedStatusArrary.Count - 1)
            {
                // point is the step from this gem to the next gem in the chain, in grid units.
                Vector2 point = new Vector2(SelectedStatusArrary[i + 1].x, SelectedStatusArrary[i + 1].y) - new Vector2(SelectedStatusArrary[i].x, SelectedStatusArrary[i].y);
                // Vector2.Angle returns an unsigned angle from +x, between 0 and 180 degrees, so
                // the sign is restored below from point.y.
                float angle = Vector2.Angle(point, new Vector2(1, 0));

                UINormalEffect effect;
                if (Mathf.Abs(point.x) == Mathf.Abs(point.y))
                {
                    effect = UINormalEffect.BeginEffect(BaseWindowWrapper<ActivityWindow>.instance, effectLink02, obj.GetChildControl<Transform>("Spt_Icon").gameObject, 0, 0, true);
                }
                else
                {
                    effect = UINormalEffect.BeginEffect(BaseWindowWrapper<ActivityWindow>.instance, effectLink, obj.GetChildControl<Transform>("Spt_Icon").gameObject, 0, 0, true);
                }
                
                // Example: a step of (1, -1) gives 45 and is turned to -45 degrees; (0, 1) gives
                // 90; (-1, 0) gives 180.
                if (point.y < 0)
                {
                    effect.gameObject.transform.rotation = Quaternion.Euler(0, 0, -angle);
                }
                else
                {
                    effect.gameObject.transform.rotation = Quaternion.Euler(0, 0, angle);
                }
            }

            // Every gem in the chain, including the last, gets the marker, the scale tween and its
            // click sound.
            OnPlayerEffect(obj);
        }
    }

    void OnPlayerEffect(GameObject _obj)
    {
        _obj.GetChildControl<Transform>("Spt_Icon/Spt_Select").gameObject.SetActive(true);
        _obj.GetChildControl<TweenScale>("Spt_Icon").PlayForward();
        _obj.GetComponent<UIWidgetSound>().PlaySound();
    }

    /// <summary>
    /// 准备消除选中的宝石
    /// </summary>
    private void PrepareDismissSelectedGem()
    {
        // Only sends the chain to the server. The board changes later, when
        // OnSureDismissSelectedGem is called with the items that drop in.
        Send_C1761_Puzzle_Link(selectedItem);
    }

    /// <summary>
    /// 确认消除选中的宝石
    /// </summary>
    public void OnSureDismissSelectedGem(List<PuzzleItem> _dropPuzzles)
    {
        //提出数据包
        List<PuzzleItem> tmpPuzzleItems = _dropPuzzles;
        // The received items replace tempPuzzles and are used up by AddRow during the refill that
        // follows.
        tempPuzzles = tmpPuzzleItems;

        //记录将要回收的对象
        List<GameObject> objArray = new List<GameObject>();
        //执行销毁
        for (int i = 0; i < SelectedStatusArrary.Count; i++)
        {
            // Every object is collected before any is pooled. Pooling removes a gem from its
            // column list and shifts the rows above it, so looking positions up during removal
            // would reach the wrong gems. Example: removing (0,1) first would turn a selected
            // (0,2) into index 1.
            int column = (int)SelectedStatusArrary[i].x;
            int row = (int)SelectedStatusArrary[i].y;

            objArray.Add(GetObject(column, row));
        }
        for (int i = 0; i < SelectedStatusArrary.Count; i++)
        {
            int column = (int)SelectedStatusArrary[i].x;
            int row = (int)SelectedStatusArrary[i].y;

            // PoolObject removes by reference, so the collected object is removed even if its
            // index has shifted.
            PoolObject(column, row, objArray[i]);
        }
        //填充效果
        ResetMatchStatus();
        // The selection is cleared before refilling, so no old positions point into the changed
        // columns.
        AddToFull();
    }

    /// <summary>
    /// 游戏相关输入回调　
    /// </summary>
    public void InputListener()
    {
        // While another window is on top, nothing runs, not even the hint counter.
        if (!isEnableTouch())
        {
            return;
        }

        // timer counts calls, not seconds. On the 101st call in a row without a press, a hint is
        // tried if nothing is falling or playing; any press resets the count.
        timer += 1;
        if (timer > 100)
        {
            timer = 0;
            if (isGemMoving() || isPlayingEffect)
            {
                return;
            }
            
            TipsThree();
        }

        bool isMouseButton = Input.GetMouseButton(0);

        // While any gem is still falling or an effect is marked as playing, presses and releases
        // are both ignored.
        if (isGemMoving() || isPlayingEffect)
        {
            return;
        }


        if (isMouseButton)
        {
            timer = 0;
            
            // Input is taken only while every column is full, which also ensures the corner
            // lookups below find gems.
            for (int i = 0; i < cellArrary.Count; i++)
            {
                if (cellArrary[i].Count != ROW_COUNT)
                {
                    return;
                }
            }
            // Board bounds come from the screen positions of the four corner gems, widened by
            // GEM_SIZE_LENGTH. Presses outside them do nothing.
            Vector3 leftBottom = uiCamera.WorldToScreenPoint(GetObject(0, 0).transform.position);
            Vector3 leftTop = uiCamera.WorldToScreenPoint(GetObject(0, ROW_COUNT - 1).transform.position);

            Vector3 rightBottom = uiCamera.WorldToScreenPoint(GetObject(COLUMN_COUNT - 1, 0).transform.position);
            Vector3 rightTop = uiCamera.WorldToScreenPoint(GetObject(COLUMN_COUNT - 1, ROW_COUNT - 1).transform.position);

            float xMin = leftBottom.x < leftTop.x ? leftBottom.x : leftTop.x;
            float xMax = rightBottom.x > rightTop.x ? rightBottom.x : rightTop.x;

            float yMin = leftBottom.y < leftTop.y ? leftBottom.y : leftTop.y;
            float yMax = rightBottom.y > leftTop.y ? leftBottom.y : leftTop.y;

            if (Input.mousePosition.x > xMin - GEM_SIZE_LENGTH && Input.mousePosition.y > yMin - GEM_SIZE_LENGTH && Input.mousePosition.x < xMax + GEM_SIZE_LENGTH && Input.mousePosition.y < yMax + GEM_SIZE_LENGTH)
            {
                // With no link attempts left, a press inside the board offers a purchase instead
                // of selecting. A notice is shown at the top VIP level once the bought limit is
                // reached; otherwise OnBuyTimes decides what happens.
                if (panelInfo.times <= 0)
                {
                    RefVIP vipInfo = PluginSingleton<PlayerInforMgr>.Instance.playerInfo.vipLevel;
                    if (PluginSingleton<PlayerInforMgr>.Instance.playerInfo.vipLevel.IsMaxLv && vipInfo.BuyPuzzleLinkTimes <= panelInfo.boughtTimes)
                    {
                        //已达到VIP最大等级，购买次数达到上限
                        GameMessage.ShowSystemNotice(GameMessage.GetLang("threeMatchUnEnoughLinkTime"), MessageWindowType.Notice);
                    }
                    else
                    {
                        OnBuyTimes();
                    }

                    return;
                }

                Vector2 index = GetSelectedObjectIndexByPos(Input.mousePosition.x, Input.mousePosition.y);
                int column = (int)index.x;
                int row = (int)index.y;

                if (column >= 0 && row >= 0)
                {
                    // On the first valid cell of a drag, all gems are dimmed and isInTouch is set,
                    // so later calls during the same press extend the same chain.
                    if (!isInTouch && !isPlayingEffect)
                    {
                        isInTouch = true;
                        Debug.Log("StartSelect");
                        SetAllGemAlpha(ALPHA_UNSELECTED);
                    }

                    // The display is redrawn only when the chain actually changed.
                    if (AddGemToSelectedStatusArrary(column, row))
                    {
                        ViewBySelectedStatus();
                    }
                }
            }
        }
        else
        {
            // Runs once per drag, since both outcomes below clear isInTouch.
            if (isInTouch)
            {
                SetAllGemAlpha(ALPHA_SELECTED);

                // Chains shorter than three are discarded. Longer ones are sent, and
                // isPlayingEffect is raised, which blocks input, hints and selection while it
                // stays set.
                if (SelectedStatusArrary.Count < 3)
                {
                    ResetMatchStatus();
                }
                else
                {
                    isInTouch = false;
                    isPlayingEffect = true;
                    PrepareDismissSelectedGem();
                }
            }
        }
    }

    /// <summary>
    /// 对象回收
    /// </summary>
    private void PoolObject(int _column, int _row, GameObject obj)
    {
        // The highlight and link effect are cleared so that a reused gem leaves the pool plain.
        obj.GetChildControl<Transform>("Spt_Icon/Spt_Select").gameObject.SetActive(false);
        UINormalEffect.StopEffect(obj.GetChildControl<Transform>("Spt_Icon").gameObject);
        // Removal is by reference, and every gem above it in the column moves down one index.
        cellArrary[_column].Remove(obj);

        // With isNotUsePool set, the gem is deactivated and detached instead of going back to the
        // pool.
        if (isNotUsePool)
        {
            obj.SetActive(false);
            obj.transform.parent = null;
        }
        else
        {
            objectPool.PoolObject(obj);
        }
    }

    /// <summary>
    /// 输出所有
    /// </summary>
    private void LogCellArray()
    {
        // Logs every position with its gem name, column by column.
        for (int i = 0; i < cellArrary.Count; i++)
        {
            for (int j = 0; j < cellArrary[i].Count; j++)
            {
                Debug.Log("LogCellArray:" + i.ToString() + "," + j.ToString() + "|" + GetObject(i, j).name);
            }
        }
    }

    /// <summary>
    /// 是否有宝石在移动
    /// </summary>
    private bool isGemMoving()
    {
        // The board counts as moving when any gem's PhysicalBox reports a non-zero speed. Input
        // and hints wait until every gem is still.
        for (int i = 0; i < cellArrary.Count; i++)
        {
            for (int j = 0; j < cellArrary[i].Count; j++)
            {
                PhysicalBox physicalBox = GetObject(i, j).GetComponent<PhysicalBox>();
                if (physicalBox.GetSpeed() != 0)
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// 验证并修复三消列
    /// </summary>
    private void VerifyCellArray()
    {
        for (int i = 0; i < cellArrary.Count; i++)
        {
            // Neighbouring entries in each column are compared by world y, because a lower index
            // must not sit above a higher one.
            for (int j = 0; j < cellArrary[i].Count - 1; j++)
            {
                if (cellArrary[i][j].transform.position.y > cellArrary[i][j + 1].transform.position.y)
                {

                    GameObject obj = cellArrary[i][j];
                    GameObject obj1 = cellArrary[i][j + 1];

                    // On a mismatch the two gems swap type (name and sprite) rather than places,
                    // so list order is kept and the looks follow the positions.
                    int gemType = GetCellType(obj);
                    int gemType1 = GetCellType(obj1);

                    SetCellType(i, j, gemType1);
                    SetCellType(i, j + 1, gemType);

                    Debug.LogWarning(string.Format("VerifyCellArray CellArray Error Be Fixed P1={0},{1}", i, j));
                }
            }
        }
    }

    /// <summary>
    /// 设置宝石类型
    /// </summary>
    private void SetCellType(int _column, int _row, int _gemType)
    {
        // Changes a gem's type in place by copying the prefab's name and its Spt_Icon sprite name;
        // the GameObject itself is kept.
        GameObject obj = GetObject(_column, _row);
        obj.name = objGems[_gemType].name;

        UISprite sprite = objGems[_gemType].GetChildControl<UISprite>("Spt_Icon");
        obj.GetChildControl<UISprite>("Spt_Icon").spriteName =  sprite.spriteName;
    }

    /// <summary>
    /// 根据name获取宝石类型
    /// </summary>
    private int GetCellType(GameObject obj)
    {
        // Reverse lookup by name: returns the index of the prefab whose name equals the object's
        // name, or -1 with an error log when none does.
        for (int i = 0; i < objGems.Length; i++)
        {
            if (objGems[i].name == obj.name)
            {
                return i;
            }
        }

        Debug.LogError("GetCellType Error");

        return -1;
    }

    /// <summary>
    /// 获取宝石的种类
    /// </summary>
    public PuzzleItem GetPuzzleItem(int col , int row = 0)
    {
        // When server items are pending, returns and removes the first item whose x equals col,
        // and row is ignored. Example: pending x values 2, 0, 2 with col 2 return the first item
        // and leave 0, 2. If no pending item has that x, item ends as the last one examined and is
        // returned without being removed. With nothing pending, a new item is built from the board
        // gem at (col, row).
        PuzzleItem item = new PuzzleItem();
        if (tempPuzzles.Count != 0)
        {
            for (int i = 0; i < tempPuzzles.Count; i++)
            {
                item = tempPuzzles[i];
                if (item.x == col)
                {
                    tempPuzzles.Remove(item);
                    return item;
                }
            }
        }
        else
        {
            GameObject obj = GetObject(col,row);
            item.color = GrtObjColor(obj.name);
            item.x = col;
            item.y = row;
        }

        return item;     
    }

    /// <summary>
    /// Gets the object color.
    /// </summary>
    /// <returns>The object color.</returns>
    /// <param name="_name">Name.</param>
    PuzzleColor GrtObjColor(string _name)
    {

        // Maps prefab object names to puzzle colors; any other name falls through to purple, the
        // same as Prefab_Type0.
        switch (_name)
        {
            case "Prefab_Type0":
                return PuzzleColor.PuzzleColor_Purple;
            case "Prefab_Type1":
                return PuzzleColor.WHITE;
            case "Prefab_Type2":
                return PuzzleColor.PuzzleColor_Red;
            case "Prefab_Type3":
                return PuzzleColor.PuzzleColor_Blue;
            default:
                return PuzzleColor.PuzzleColor_Purple;
        }
    }

    /// <summary>
    /// 购买消除次数
    /// </summary>
    public void OnBuyTimes()
    {
        // The purchase limit is the VIP level's BuyPuzzleLinkTimes, compared against the number
        // already bought.
        RefVIP vipInfo = PluginSingleton<PlayerInforMgr>.Instance.playerInfo.vipLevel;
        int maxTimes = vipInfo.BuyPuzzleLinkTimes;
        bool isMax = maxTimes <= panelInfo.boughtTimes;
        if (isMax)
        {
            // At the top VIP level only a notice is shown; below it, a prompt offers to open the
            // recharge window.
            if (vipInfo.IsMaxLv)
            {
                //已达到VIP最大等级，购买次数达到上限
                GameMessage.ShowSystemNotice(GameMessage.GetLang("threeMatchLinkTimesNotEnough"), MessageWindowType.Tips);
            }
            else
            {
                //未达到VIP最大等级
                BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("threeMatchNotEnoughVIP"), GameMessage.GetLang("Cancel") ,GameMessage.GetLang("GotoNow"), UnityEngineExtends.DoNothing, DefaultOpen.OpenRechargeWindow, false);
            }
            return;
        }

        // The purchase window opens only while purchases remain.
        BaseWindowWrapper<ThreeMatchTimeBuyWindow>.Open();
    }

    #region 事件响应

    private void OnUnLockPuzzleLint(params object[] _objs)
    {
        // Each unlock message leads to one info request, whose reply arrives in
        // S1760_Puzzle_ReqInfo.
        Send_C1760_Puzzle_ReqInfo();
    }

    /// <summary>
    /// /获取宝石谜题信息
    /// </summary>
    /// <param name="_msg"></param>
    private void S1760_Puzzle_ReqInfo(CrystalNetClient.NetworkPacket _msg)
    {
        S_Puzzle_ReqInfo.data msg = _msg.GetPacketData<S_Puzzle_ReqInfo.data>();
        // isOpen follows the reply's result, and every info reply clears isGameObjectPoolInit.
        isOpen = ( msg.result == GeneralErrorResult.OK) ? true : false;
        isGameObjectPoolInit = false;
    }

    /// <summary>
    /// 连击消除
    /// </summary>
    /// <param name="_msg"></param>
    private void C1761_Puzzle_Link(CrystalNetClient.NetworkPacket _msg)
    {
        S_Puzzle_Link.data msg = _msg.GetPacketData<S_Puzzle_Link.data>();
        if (msg.result == GeneralErrorResult.OK)
        {
            // On success only the hit count is updated, from the number of dropPuzzles; this
            // handler leaves the board unchanged.
            panelInfo.nowHitTimes = msg.dropPuzzles.Count;
        }
    }

    /// <summary>
    /// 水晶连击
    /// </summary>
    /// <param name="_msg"></param>
    private void S1762_Puzzle_CrystalLink(CrystalNetClient.NetworkPacket _msg)
    {
        S_Puzzle_CrystalLink.data msg = _msg.GetPacketData<S_Puzzle_CrystalLink.data>();
        if (msg.result == GeneralErrorResult.OK)
        {
            // Same as the plain link reply: on success the hit count becomes the number of dropped
            // items.
            panelInfo.nowHitTimes = msg.dropPuzzles.Count;
        }
    }

    /// <summary>
    /// 通知最强传承排行榜信息
    /// </summary>
    /// <param name="_msg"></param>
    private void S1764_Puzzle_GetRankList(CrystalNetClient.NetworkPacket _msg)
    {
        S_Puzzle_GetRankList.data msg = _msg.GetPacketData<S_Puzzle_GetRankList.data>();
        panelInfo.SetRank(msg.ranks);
    }

    /// <summary>
    /// 通知连斩奖励日志列表
    /// </summary>
    /// <param name="_msg"></param>
    private void C1765_Puzzle_GetPrizeLogList(CrystalNetClient.NetworkPacket _msg)
    {
        S_Puzzle_GetPrizeLogList.data msg = _msg.GetPacketData<S_Puzzle_GetPrizeLogList.data>();
        panelInfo.getLinkLogPrize(msg.prizes);
        // The last link count and score from the log reply overwrite the current panel values.
        panelInfo.nowHitTimes = msg.lastLinkNum;
        panelInfo.nowAddScore = msg.lastScore;
    }

    /// <summary>
    /// 消除掉落后新生成的谜题
    /// </summary>
    /// <param name="_msg"></param>
    private void S1767_Puzzle_ClearPuzzles(CrystalNetClient.NetworkPacket _msg)
    {
        S_Puzzle_ClearPuzzles.data msg = _msg.GetPacketData<S_Puzzle_ClearPuzzles.data>();
        // Replaces the pending items rather than adding to them; GetPuzzleItem uses them up column
        // by column.
        tempPuzzles = msg.newPuzzles;
    }

    /// <summary>
    /// 通知剩余连击次数
    /// </summary>
    /// <param name="_msg"></param>
    private void S1768_Puzzle_LinkTimesUpdate(CrystalNetClient.NetworkPacket _msg)
    {
        S_Puzzle_LinkTimesUpdate.data msg = _msg.GetPacketData<S_Puzzle_LinkTimesUpdate.data>();
        // InputListener reads times to decide whether a press selects or offers a purchase, and
        // OnBuyTimes compares boughtTimes with the VIP limit.
        panelInfo.times = msg.times;
        panelInfo.boughtTimes = msg.boughtTimes;
    }

    /// <summary>
    /// 分数变化
    /// </summary>
    /// <param name="_msg"></param>
    private void S1769_Puzzle_ScoreUpdate(CrystalNetClient.NetworkPacket _msg)
    {
        S_Puzzle_ScoreUpdate.data msg = _msg.GetPacketData<S_Puzzle_ScoreUpdate.data>();
        panelInfo.SetScore(msg.blue, msg.red, msg.purple);
    }

    /// <summary>
    /// 宝箱信息变化
    /// </summary>
    /// <param name="_msg"></param>
    private void S176a_Puzzle_TreasureBoxUpdate(CrystalNetClient.NetworkPacket _msg)
    {
        S_Puzzle_TreasureBoxUpdate.data msg = _msg.GetPacketData<S_Puzzle_TreasureBoxUpdate.data>();
        panelInfo.boxList = msg.boxes;
    }

    /// <summary>
    /// 已解锁连击奖励变化
    /// </summary>
    /// <param name="_msg"></param>
    private void S176b_Puzzle_LinkPrizeUpdate(CrystalNetClient.NetworkPacket _msg)
    {
        S_Puzzle_LinkPrizeUpdate.data msg = _msg.GetPacketData<S_Puzzle_LinkPrizeUpdate.data>();
        panelInfo.GetLinkPrzie(msg.prize);
    }

    #endregion

    #region Client - Server
    /// <summary>
    /// 获取宝石谜题信息
    /// </summary>
    public void Send_C1760_Puzzle_ReqInfo()
    {
        // Each Send method builds a packet with its make_ factory and sends it over Launch.session
        // without changing local state.
        Launch.session.Send(make_C1760_Puzzle_ReqInfo.Make());
    }

    /// <summary>
    /// 连击消除
    /// </summary>
    public void Send_C1761_Puzzle_Link(List<PuzzleItem> linkedPuzzles)
    {
        // linkedPuzzles is passed as selectedItem, in the order the gems were dragged.
        Launch.session.Send(make_C1761_Puzzle_Link.Make(linkedPuzzles));
    }

    /// <summary>
    /// 水晶谜陈连击
    /// </summary>
    public void Send_C1762_Puzzle_CrystalLink()
    {
        Launch.session.Send(make_C1762_Puzzle_CrystalLink.Make());
    }

    /// <summary>
    /// 购买连击次数
    /// </summary>
    /// <param name="buyNum"></param>
    public void Send_C1763_Puzzle_BuyLinkTimes(int buyNum)
    {
        Launch.session.Send(make_C1763_Puzzle_BuyLinkTimes.Make(buyNum));
    }

    /// <summary>
    /// 获取最强传承排行榜
    /// </summary>
    public void Send_C1764_Puzzle_GetRankList()
    {
        Launch.session.Send(make_C1764_Puzzle_GetRankList.Make());
    }

    /// <summary>
    /// 获取连斩奖励日志列表
    /// </summary>
    public void Send_C1765_Puzzle_GetPrizeLogList()
    {
        Launch.session.Send(make_C1765_Puzzle_GetPrizeLogList.Make());
    }

    /// <summary>
    /// 开宝箱
    /// </summary>
    public void Send_C1766_Puzzle_OpenTreasureBox(PuzzleColor color, int index)
    {
        Launch.session.Send(make_C1766_Puzzle_OpenTreasureBox.Make(color , index));
    }
    #endregion
}
