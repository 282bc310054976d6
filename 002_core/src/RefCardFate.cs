/*
 * Holds a fate row: the heroes and equipment it needs, plus fixed or ratio bonuses to attack,
 * defense and HP. GetFateViewString builds its text from three parts, the needed heroes, the
 * needed equipment and the bonus list, each resolved through the card, equipment and language
 * tables. Fates are read by ID through GetCardFate from the cardFate dictionary.
 */
using System.Collections.Generic;
using UnityEngine;

public class RefCardFate : RefBase
{
    //　缘分ID
    public int ID;
    //　描述
    public string Name;
    //　活动ICON
    public string IconID;
    //　缘分提供的攻击力加成固定值
    public int ATKFixed;
    //　缘分提供的攻击力加成比例
    public int ATKRatio;
    //　缘分提供的防御力加成固定值
    public int DEFFixed;
    //　缘分提供的防御力加成比例
    public int DEFRatio;
    //　缘分提供的生命值加成固定值
    public int HPFixed;
    //　缘分提供的生命值加成比例
    public int HPRatio;
    //　缘分需要的英雄ID
    public List<int> NeedCardID = new List<int>();
    //　缘分需要的装备ID
    public List<int> NeedEquipID = new List<int>();

    public override string GetFirstKeyName()
    {
        return "ID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        ID = GetInt("ID");
        Name = GetString("Name");
        IconID = GetString("IconID");
        ATKFixed = GetInt("ATKFixed");
        ATKRatio = GetInt("ATKRatio");
        DEFFixed = GetInt("DEFFixed");
        DEFRatio = GetInt("DEFRatio");
        HPFixed = GetInt("HPFixed");
        HPRatio = GetInt("HPRatio");
        NeedCardID = GetList<int>("NeedCardID", typeof(int));
        NeedEquipID = GetList<int>("NeedEquipID", typeof(int));
    }

    public static Dictionary<int, RefCardFate> cardFate = new Dictionary<int, RefCardFate>();

    //卡牌缘分
    public static RefCardFate GetCardFate(int _id)
    {
        RefCardFate refCardFate = null;
        // ID 0 returns a fresh empty fate instead of a lookup, so fate slots holding 0 give no
        // bonuses and no equipment. Any other missing ID logs an error and returns null.
        if (_id == 0)
        {
            return new RefCardFate(); //　Zero　!　
        }
        if (!cardFate.TryGetValue(_id, out refCardFate))
        {
            Debug.LogError(string.Format("缘分ID ： {0} 没有填啊...", _id));
        }
        return refCardFate;
    }
    
    //返回缘分的描述
    public string GetFateViewString()
    {
        string cardfatestring = string.Empty;

        //需要的英雄
        if (NeedCardID.Count > 0)
        {
            cardfatestring += GetNeedCardString();
        }
        //需要的装备
        if (NeedEquipID.Count > 0)
        {
            cardfatestring += GetNeedEquipString();
        }
        //提供的加成属性
        return cardfatestring + GetAdditionString();
    }
    
    //需要的英雄
    public string GetNeedCardString()
    {
        List<string> cardFateString = new List<string>();
        // NeedCardID[0] is the hero the text is about and must name an existing card. The loop
        // from index 1 collects the other heroes' names and skips missing ones.
        for (int i = 1, imax = NeedCardID.Count; i < imax; i++ )
        {
            RefCard card = RefCard.GetCardData(NeedCardID[i]);
            if (card == null) continue;
            cardFateString.Add(card.GetName());
        }
        string space = null;
        // VersionMgr flags pick the layout. enSpace puts a space before and after the first name
        // and joins with ", ". Otherwise fateDescriptionSymbol joins with " + " after one space,
        // and the fallback joins with "、 " with no space.
        if (PluginSingleton<VersionMgr>.Instance.enSpace)
        {
            space = " ";
            return (space + RefCard.GetCardData(NeedCardID[0]).GetName() + space + GameMessage.GetLang("FateNeedHero", string.Join(", ", cardFateString.ToArray())));
        }
        else
        {
            if (PluginSingleton<VersionMgr>.Instance.fateDescriptionSymbol)
                return RefCard.GetCardData(NeedCardID[0]).GetName() +" "+ GameMessage.GetLang("FateNeedHero", string.Join(" + ", cardFateString.ToArray()));
            space = "";
        }
        return (RefCard.GetCardData(NeedCardID[0]).GetName() + space + GameMessage.GetLang("FateNeedHero", string.Join("、 ", cardFateString.ToArray())));
    }
    
    //需要的装备
    public string GetNeedEquipString()
    {
        List<string> itemfatestring = new List<string>();
        for (int i = 0, imax = NeedEquipID.Count; i != imax; i++)
        {
            // Equipment that can't be resolved is left out of the joined names.
            RefEquipInfo item = RefEquipInfo.GetRefEquip(NeedEquipID[i]);
            if (item == null) continue;
            itemfatestring.Add(item.GetName());
        }
        return RefLanguage.GetLang("FateNeedEquip", string.Join("、 ", itemfatestring.ToArray()));
    }
    
    //技能提供的属性
    private string GetAdditionString()
    {
        List<string> forandaddstring = new List<string>();
        // Only positive values appear, joined with "," and no space, and fixed and ratio bonuses
        // for one stat share a label. Ratios are in ten-thousandths: ATKRatio 1500 becomes 0.15
        // and prints through P0 as a whole percent, 15%.
        if (ATKFixed > 0)
        {
            forandaddstring.Add(RefLanguage.GetLang("FateAtkAddition") + ATKFixed);
        }
        if (ATKRatio > 0)
        {
            forandaddstring.Add(RefLanguage.GetLang("FateAtkAddition") + string.Format("{0:P0}", ATKRatio / 10000f));
        }
        if (DEFFixed > 0)
        {
            forandaddstring.Add(RefLanguage.GetLang("FateDefAddition") + DEFFixed);
        }
        if (DEFRatio > 0)
        {
            forandaddstring.Add(RefLanguage.GetLang("FateDefAddition") + string.Format("{0:P0}", DEFRatio / 10000f));
        }
        if (HPFixed > 0)
        {
            forandaddstring.Add(RefLanguage.GetLang("FateHpAddition") + HPFixed);
        }
        if (HPRatio > 0)
        {
            forandaddstring.Add(RefLanguage.GetLang("FateHpAddition") + string.Format("{0:P0}", HPRatio / 10000f));
        }
        return string.Join(",", forandaddstring.ToArray());
    }

    public string GetName()
    {
        return RefLanguage.GetLang(Name);
    }
}
