using System.Collections.Generic;

/// <summary>
/// One square of the board: its tile (x, y), its kind, the event row that draws it (reward, shop
/// and event squares), the rival on a bandit square, the goods of a shop square, and the squares a
/// step from it leads to (next).
/// </summary>
public class RichRiskNode
{
    public int x;
    public int y;
    public core.ProtoEnum.RichRiskNodeType eventType;
    public RefRichRiskEvent nodeEvent;
    public core.RichRisk.Avatar avatar;
    public List<RichRiskExchange> goods = new List<RichRiskExchange>();
    public List<RichRiskNode> next = new List<RichRiskNode>();

    /// <summary>
    /// Takes the square's state from the server record; the links (next) are set by the map.
    /// </summary>
    public void SetData(core.RichRisk.NodeInfo _data)
    {
        x = _data.x;
        y = _data.y;
        eventType = _data.type;
        nodeEvent = null;
        RefRichRiskEvent.richRiskEvent.TryGetValue(_data.eventId, out nodeEvent);
        avatar = _data.avatar;
        goods.Clear();
        for (int i = 0; i < _data.goods.Count; i++)
        {
            RichRiskExchange exchange = new RichRiskExchange();
            exchange.SetData(_data.goods[i]);
            goods.Add(exchange);
        }
    }
}
