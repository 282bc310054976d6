/*
 * Turns the server's list of board squares into linked node objects and indexes them two ways: by
 * tile, in a row-then-column dictionary, and by square kind, in separate lists. SetData runs in
 * two passes. The first creates and files every node; the second resolves each square's next tiles
 * through GetNode into direct references, so path searches only walk node.next. Both GetNode
 * overloads return null rather than throwing for a missing tile or position.
 */
using System.Collections.Generic;

/// <summary>
/// The board of the current chapter: every square by tile (nodeMap[y][x]), the start and end
/// squares, and the squares of each kind in the order the server sent them.
/// </summary>
public class RichRiskMapInfo
{
    /// <summary>
    /// The outer key is y (the row) and the inner key is x, so a lookup is nodeMap[y][x], not
    /// [x][y].
    /// </summary>
    public Dictionary<int, Dictionary<int, RichRiskNode>> nodeMap = new Dictionary<int, Dictionary<int, RichRiskNode>>();
    public RichRiskNode start;
    public RichRiskNode end;
    public List<RichRiskNode> luckyNodeList = new List<RichRiskNode>();
    public List<RichRiskNode> eventNodeList = new List<RichRiskNode>();
    public List<RichRiskNode> barrierNodeList = new List<RichRiskNode>();
    public List<RichRiskNode> rewardNodeList = new List<RichRiskNode>();
    public List<RichRiskNode> shopNodeList = new List<RichRiskNode>();
    public List<RichRiskNode> transferNodeList = new List<RichRiskNode>();
    public List<RichRiskNode> emptyNodeList = new List<RichRiskNode>();

    /// <summary>
    /// Builds the board from the server's squares (new node objects) and links each square to the
    /// squares its record names as next.
    /// </summary>
    public void SetData(List<core.RichRisk.NodeInfo> _nodes)
    {
        // Everything is reset first, so a new chapter's board never keeps squares or a start or
        // end from the previous one.
        nodeMap.Clear();
        start = null;
        end = null;
        luckyNodeList.Clear();
        eventNodeList.Clear();
        barrierNodeList.Clear();
        rewardNodeList.Clear();
        shopNodeList.Clear();
        transferNodeList.Clear();
        emptyNodeList.Clear();
        for (int i = 0; i < _nodes.Count; i++)
        {
            RichRiskNode node = new RichRiskNode();
            node.SetData(_nodes[i]);
            if (!nodeMap.ContainsKey(node.y))
            {
                nodeMap[node.y] = new Dictionary<int, RichRiskNode>();
            }
            // A later square on the same tile replaces the earlier one here.
            nodeMap[node.y][node.x] = node;
            // If several squares carry Start or End, the last one wins; any type not listed goes
            // to emptyNodeList.
            switch (node.eventType)
            {
                case core.ProtoEnum.RichRiskNodeType.Start:
                    start = node;
                    break;
                case core.ProtoEnum.RichRiskNodeType.End:
                    end = node;
                    break;
                case core.ProtoEnum.RichRiskNodeType.Lucky:
                    luckyNodeList.Add(node);
                    break;
                case core.ProtoEnum.RichRiskNodeType.Event:
                    eventNodeList.Add(node);
                    break;
                case core.ProtoEnum.RichRiskNodeType.Bandit:
                    barrierNodeList.Add(node);
                    break;
                case core.ProtoEnum.RichRiskNodeType.Reward:
                    rewardNodeList.Add(node);
                    break;
                case core.ProtoEnum.RichRiskNodeType.Shop:
                    shopNodeList.Add(node);
                    break;
                case core.ProtoEnum.RichRiskNodeType.Teleport:
                    transferNodeList.Add(node);
                    break;
                default:
                    emptyNodeList.Add(node);
                    break;
            }
        }
        // Linking needs a second pass because a next tile may belong to a square that comes later
        // in the list and would not exist yet during the first pass.
        for (int i = 0; i < _nodes.Count; i++)
        {
            RichRiskNode node = GetNode(_nodes[i].x, _nodes[i].y);
            for (int j = 0; j < _nodes[i].nextList.Count; j++)
            {
                RichRiskNode next = GetNode(_nodes[i].nextList[j].x, _nodes[i].nextList[j].y);
                // Next tiles with no square on the board are skipped, so node.next holds only real
                // nodes.
                if (next != null)
                {
                    node.next.Add(next);
                }
            }
        }
    }

    /// <summary>
    /// The square on tile (x, y); null when the board has none there.
    /// </summary>
    public RichRiskNode GetNode(int _x, int _y)
    {
        Dictionary<int, RichRiskNode> line;
        RichRiskNode node;
        // For example, GetNode(3, 5) looks in row 5 and then in column 3; a missing row or column
        // gives null.
        if (nodeMap.TryGetValue(_y, out line) && line.TryGetValue(_x, out node))
        {
            return node;
        }
        return null;
    }

    public RichRiskNode GetNode(core.RichRisk.Node _pos)
    {
        return _pos != null ? GetNode(_pos.x, _pos.y) : null;
    }
}
