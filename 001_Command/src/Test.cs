/*
 * Arena UI windows and the rows they fill. The two grade-change windows fade in the old grade,
 * play an effect, swap to the new grade, then fade out and close. Each step starts from the
 * previous tween's or effect's finish callback. The reward-rule window builds its daily and weekly
 * tables once, by cloning template rows and filling them through GradeRewardGroup and
 * RankRewardGroup. The names those groups give their rows decide the tables' alphabetic order.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Grades index ArenaMgr.ArenaGradeLabel and ArenaMgr.ArenaGradeMat directly, so both preGrade and
/// nowGrade must be valid indices into those arrays.
/// </summary>
public class ChangeGradeWindow : BaseWindowWrapper<ChangeGradeWindow>
{
    TweenAlpha   tween;
    UITexture    texGrade;
    UILabelEx    lblGrade;

    /// <summary>
    /// Set only by BeginGradeChange and read by BeginChange and GradeUpEffectEnd after the window
    /// opens; until set they stay 0.
    /// </summary>
    int preGrade;
    int nowGrade;

    public ChangeGradeWindow() { }

    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();

        // The alpha tween sits on the container that holds the texture and label, so fading it
        // shows and hides the whole grade display.
        tween = uiPrefab.GetChildControl<TweenAlpha>("Container_Grade");      
        texGrade = uiPrefab.GetChildControl<UITexture>("Container_Grade/Tex_Grade");
        lblGrade = uiPrefab.GetChildControl<UILabelEx>("Container_Grade/Lbl_Grade");     
    }

    protected override void OnOpen()
    {
        base.OnOpen();

        BeginChange();
    }

    void BeginChange()
    {
        lblGrade.text = ArenaMgr.ArenaGradeLabel[preGrade];
        texGrade.mainTexture = PluginSingleton<LocalAssetMgr>.Instance.Load_UIAsset<Material>(ArenaMgr.ArenaGradeMat[preGrade] + ".mat").mainTexture;

        // Restarts the fade-in from its beginning with no delay. The onFinished handler is added
        // as one-shot, so ChangeGrade runs once per open and handlers do not pile up across
        // reopenings.
        tween.PlayForward();
        tween.delay = 0f;
        tween.ResetToBeginning();
        EventDelegate.Add(tween.onFinished, ChangeGrade, true);
    }

    void ChangeGrade()
    {
        // The effect plays on the grade texture's object; its finish callback starts
        // GradeUpEffectEnd, which swaps in the new grade.
        UINormalEffect effect = UINormalEffect.BeginEffect(this,
            "UI_ArenaGradeUp", this.texGrade.gameObject, 0.25f, 1.5f, true);
        EventDelegate.Add(effect.OnFinished, GradeUpEffectEnd);
    }

    void GradeUpEffectEnd()
    {
        lblGrade.text = ArenaMgr.ArenaGradeLabel[nowGrade];
        texGrade.mainTexture = PluginSingleton<LocalAssetMgr>.Instance.Load_UIAsset<Material>(ArenaMgr.ArenaGradeMat[nowGrade] + ".mat").mainTexture;

        // Reversing with a 2 second delay keeps the new grade visible for two seconds before
        // fading out. Only then does the one-shot DoClose run.
        tween.PlayReverse();
        tween.delay = 2f;
        tween.ResetToBeginning();
        EventDelegate.Add(tween.onFinished, DoClose, true);
    }

    /// <summary>
    /// Grades must be stored before DoOpen, because OnOpen calls BeginChange, which reads preGrade
    /// right away.
    /// </summary>
    public void BeginGradeChange(int _preGrade, int _nowGrade)
    {
        preGrade = _preGrade;
        nowGrade = _nowGrade;
        DoOpen();
    }
}

/// <summary>
/// Runs the same fade, effect, swap and fade-out chain as ChangeGradeWindow. Here the grade data
/// comes from RefLadderGrade, and the grade shows as a sprite icon plus a texture.
/// </summary>
public class ChangeLadderGradeWindow : BaseWindowWrapper<ChangeLadderGradeWindow>
{
    TweenAlpha   tween;
    UITexture    gradeTex;
    UISprite     gradeIcon;

    int preGrade;
    int nowGrade;

    public ChangeLadderGradeWindow() { }

    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();

        tween = uiPrefab.GetChildControl<TweenAlpha>("Container_Grade");
        gradeTex = uiPrefab.GetChildControl<UITexture>("Container_Grade/Tex_Grade");
        gradeIcon = uiPrefab.GetChildControl<UISprite>("Container_Grade/Spt_Icon");
    }

    protected override void OnOpen()
    {
        base.OnOpen();

        BeginChange();
    }

    void BeginChange()
    {
        RefLadderGrade refLadderGrade = RefLadderGrade.GetLadderGrade(preGrade);
        RefIcon.SetSprite(gradeIcon, refLadderGrade.Icon);

        Material material = PluginSingleton<LocalAssetMgr>.Instance.Load_UIAsset<Material>(refLadderGrade.Material + ".mat");
        // When no material loads, the texture keeps whatever it showed before while the icon still
        // updates.
        if (material != null)
        {
            gradeTex.mainTexture = material.mainTexture;
        }

        tween.PlayForward();
        tween.delay = 0f;
        tween.ResetToBeginning();
        EventDelegate.Add(tween.onFinished, ChangeGrade, true);
    }

    void ChangeGrade()
    {
        // Picks the effect by direction. With pre 3 and now 5 it plays "UI_ArenaGradeUp"; with pre
        // 5 and now 3 it plays "UI_ArenaGradeDown". Equal grades also take the down effect.
        string effectName = preGrade < nowGrade ? "UI_ArenaGradeUp" : "UI_ArenaGradeDown";
        UINormalEffect effect = UINormalEffect.BeginEffect(this, effectName, this.gradeTex.gameObject, 0.25f, 1.5f, true);
        EventDelegate.Add(effect.OnFinished, GradeUpEffectEnd);
    }

    void GradeUpEffectEnd()
    {
        RefLadderGrade refLadderGrade = RefLadderGrade.GetLadderGrade(nowGrade);
        RefIcon.SetSprite(gradeIcon, refLadderGrade.Icon);

        Material material = PluginSingleton<LocalAssetMgr>.Instance.Load_UIAsset<Material>(refLadderGrade.Material + ".mat");

        if (material != null)
        {
            gradeTex.mainTexture = material.mainTexture;
        }

        tween.PlayReverse();
        tween.delay = 2f;
        tween.ResetToBeginning();
        EventDelegate.Add(tween.onFinished, DoClose, true);
    }

    public void BeginGradeChange(int _preGrade, int _nowGrade)
    {
        preGrade = _preGrade;
        nowGrade = _nowGrade;
        DoOpen();
    }
}

/// <summary>
/// Rows are created only in OnInitUIControlLogic, so opening the window again reuses them instead
/// of adding duplicates. OnOpen only asks both tables to lay out again.
/// </summary>
public class ArenaRewardRuleWindow : BaseWindowWrapper<ArenaRewardRuleWindow>
{
    UIButton     btnClose;
    UITable      tableDaliy;
    UITable      tableWeekly;
    UIPanel      panel;

    GameObject   rewardTemp;
    GameObject   rankTemp;

    public ArenaRewardRuleWindow() { }

    protected override void OnInitUIControlLogic()
    {
        btnClose = uiPrefab.GetChildControl<UIButton>("Btn_Out");
        EventDelegate.Add(btnClose.onClick, DoClose);

        tableDaliy = uiPrefab.GetChildControl<UITable>("UISv_RankList/Panel/UIGrid");
        tableWeekly = uiPrefab.GetChildControl<UITable>("UISv_RankList/Panel/UIRankGrid");
        panel = uiPrefab.GetChildControl<UIPanel>("UISv_RankList/Panel");
        subUIPanels.Add(panel);

        // These template objects are cloned once per reference row, and each clone is activated.
        rewardTemp = uiPrefab.GetChildControl<Transform>("UISv_RankList/Panel/Container_Reward").gameObject;
        rankTemp = uiPrefab.GetChildControl<Transform>("UISv_RankList/Panel/Container_Rank").gameObject;

        // With alphabetic sorting, each table orders its rows by GameObject name. GradeRewardGroup
        // and RankRewardGroup set those names to encode the intended order.
        tableDaliy.sorting = UITable.Sorting.Alphabetic;
        tableWeekly.sorting = UITable.Sorting.Alphabetic;

        RefreshDaliy();
        RefreshWeekly();
    }

    protected override void OnPreOpen()
    {
        base.OnPreOpen();
        // The return handler is added just before opening and removed just before closing, so it
        // only closes the window while it is open.
        EventDelegate.Add(Launch.OnClickReturn, DoClose);
    }

    protected override void OnPreClose()
    {
        base.OnPreClose();
        EventDelegate.Remove(Launch.OnClickReturn, DoClose);
    }

    protected override void OnOpen()
    {
        base.OnOpen();

        tableDaliy.repositionNow = true;
        tableWeekly.repositionNow = true;
    }

    void RefreshDaliy()
    {
        List<RefArenaScoreGrade> rowsList = new List<RefArenaScoreGrade>(RefArenaScoreGrade.arenascoregrade.Values);

        // Rows go in from last to first. The table's name sort still sets the final display order.
        for (var i = rowsList.Count - 1; i >= 0; i--)
        {
            var row = rowsList[i];

            GameObject item = NGUITools.AddChild(tableDaliy.gameObject, rewardTemp);
            item.SetActive(true);

            var rewardGroup = new GradeRewardGroup();
            rewardGroup.InitGroup(item);
            rewardGroup.SetData(row);    
        }
    }

    void RefreshWeekly()
    {
        List<RefArenaRankingPrize> rowsList = new List<RefArenaRankingPrize>(RefArenaRankingPrize.arenaRankingPrize.Values);

        // Each weekly row passes through RankRewardGroup's overload for RefArenaRankingPrize.
        for (var i = 0; i < rowsList.Count; i++)
        {
            RefArenaRankingPrize row = rowsList[i];

            GameObject item = NGUITools.AddChild(tableWeekly.gameObject, rankTemp);
            item.SetActive(true);

            var rewardGroup = new RankRewardGroup();
            rewardGroup.InitGroup(item);
            rewardGroup.SetData(row);   
        }
    }
}

public class ArenaRuleWindow : BaseWindowWrapper<ArenaRuleWindow>
{
    public ArenaRuleWindow()
    {

    }

    protected override void OnInitUIControlLogic()
    {
    }

    protected override void OnPreOpen()
    {
        base.OnPreOpen();
        // Same open/close pairing of the return handler as in ArenaRewardRuleWindow.
        EventDelegate.Add(Launch.OnClickReturn, DoClose);
    }

    protected override void OnPreClose()
    {
        base.OnPreClose();
        EventDelegate.Remove(Launch.OnClickReturn, DoClose);
    }

    protected override void OnOpen()
    {
        base.OnOpen();
    }

    void RewardOrRule(bool _openReward)
    {
    }

    /// <summary>
    /// ViewRule and ViewReward call RewardOrRule on the shared instance before Open, passing false
    /// and true respectively.
    /// </summary>
    public static void ViewRule()
    {
        instance.RewardOrRule(false);
        Open();
    }

    public static void ViewReward()
    {
        instance.RewardOrRule(true);
        Open();
    }
}

public class GradeRewardGroup : UIGroup
{
    UILabelEx lblGrade;
    UISprite sptGrade;
    UILabelEx lblCrystal;
    UILabelEx lblGold;
    UILabelEx lblFame;

    public GradeRewardGroup() { }

    public override void InitGroup(GameObject _parent)
    {
        base.InitGroup(_parent);

        lblGrade = _parent.GetChildControl<UILabelEx>("Lbl_Grade");
        sptGrade = _parent.GetChildControl<UISprite>("Lbl_Grade/Spt_LevelPicture");
        lblCrystal = _parent.GetChildControl<UILabelEx>("Lbl_Crystal");
        lblGold = _parent.GetChildControl<UILabelEx>("Lbl_Gold");
        lblFame = _parent.GetChildControl<UILabelEx>("Lbl_Coin");
    }

    public void SetData(RefArenaScoreGrade refArenaScoreGrade)
    {
        // The reward is found through the mail row's PrizeID. If either lookup fails, the method
        // returns before changing any text or the object name. The row then keeps the template's
        // content and its cloned name.
        var refMail = RefMail.GetRef(refArenaScoreGrade.MailID);

        if (refMail == null)
            return;

        var reward = RefReward.GetReward(refMail.PrizeID);

        if (reward == null)
            return;

        lblGrade.text = ArenaMgr.ArenaGradeLabel[refArenaScoreGrade.Grades];
        RefIcon.SetSprite(sptGrade, ArenaMgr.ArenaGradeIcon[refArenaScoreGrade.Grades]);

        lblGold.text = RefReward.GetValue(reward, PrizeType.Silver).ToString();
        lblCrystal.text = RefReward.GetValue(reward, PrizeType.Crystal).ToString();
        lblFame.text = RefReward.GetValue(reward, PrizeType.Honor).ToString();

        // Higher grades get smaller names, so they sort first. Grade 1 gives "9999999" and grade
        // 12 gives "9999988", which sorts earlier. Names stay seven digits wide, and compare like
        // numbers, only for grades 1 through 9000000.
        parent.name = (10000000 - refArenaScoreGrade.Grades).ToString();
    }
}

/// <summary>
/// The three public SetData overloads resolve a mail row from different prize tables and pass a
/// rank pair to the private SetData. The guild overloads pass RankLowerLimit as the rank and
/// RankUpperLimit as the upper end.
/// </summary>
public class RankRewardGroup : UIGroup
{
    UILabelEx    ranking;
    UILabelEx    lblOther;
    UILabelEx    lblCrystal;
    UILabelEx    lblGold;
    UILabelEx    lblFame;
    UISprite     sptRanking;

    public RankRewardGroup() { }

    public override void InitGroup(GameObject _parent)
    {
        base.InitGroup(_parent);

        ranking = _parent.GetChildControl<UILabelEx>("Lbl_Rank");
        lblOther = _parent.GetChildControl<UILabelEx>("Lbl_Other2");
        lblCrystal = _parent.GetChildControl<UILabelEx>("Lbl_Crystal");
        lblGold = _parent.GetChildControl<UILabelEx>("Lbl_Gold");
        lblFame = _parent.GetChildControl<UILabelEx>("Lbl_Coin");
        sptRanking = _parent.GetChildControl<UISprite>("Spt_Rank");
    }

    public void SetData(RefArenaRankingPrize _rankingPrize)
    {
        var refMail = RefMail.GetRef(_rankingPrize.MailID);

        if (refMail == null)
            return;     

        SetData(_rankingPrize.Ranking, _rankingPrize.MaxRanking, RefReward.GetReward(refMail.PrizeID));
    }

    public void SetData(RefGuildWarRankPrize _rankingPrize)
    {
        var refMail = RefMail.GetRef(_rankingPrize.MailID);

        if (refMail == null)
            return;            

        SetData(_rankingPrize.RankLowerLimit, _rankingPrize.RankUpperLimit, RefReward.GetReward(refMail.PrizeID));
    }

    public void SetData(RefGuildSingleRankPrize _rankingPrize)
    {
        var refMail = RefMail.GetRef(_rankingPrize.MailID);

        if (refMail == null)
            return;

        SetData(_rankingPrize.RankLowerLimit, _rankingPrize.RankUpperLimit, RefReward.GetReward(refMail.PrizeID));
    }

    void SetData(int _ranking, int _maxRanking, RefReward _reward)
    {
        if (_reward == null)
            return;

        // A single rank, for example 2 to 2, shows only the sprite. Ranks up to 3 use
        // ArenaMgr.ArenaRankIcon; higher ones use "ArenaRankBg". The hidden rank label still gets
        // its text.
        if (_ranking == _maxRanking)
        {
            ranking.gameObject.SetActive(false);
            lblOther.gameObject.SetActive(false);
            sptRanking.gameObject.SetActive(true);

            ranking.text = GeneralDefine.GetRankString(_ranking);
            RefIcon.SetSprite(sptRanking, _ranking <= 3 ? ArenaMgr.ArenaRankIcon[_ranking] : "ArenaRankBg");
        }
        else if (_maxRanking == 9999999 || _maxRanking <= 0)
        {
            // An upper end of 9999999, or one of zero or below, is treated as open-ended. Only
            // lblOther is shown, and its text is left unchanged.
            ranking.gameObject.SetActive(false);
            lblOther.gameObject.SetActive(true);
            sptRanking.gameObject.SetActive(false);
        }
        else
        {
            // A bounded range, for example 4 to 10, shows the rank label. Its text joins
            // GetRankString(4), "ArenaRank~" and GetRankString(10).
            ranking.gameObject.SetActive(true);
            lblOther.gameObject.SetActive(false);
            sptRanking.gameObject.SetActive(false);

            ranking.text = GeneralDefine.GetRankString(_ranking) + "ArenaRank~" + GeneralDefine.GetRankString(_maxRanking);
        }

        // Silver goes to the gold label and Honor to lblFame, whose object is named "Lbl_Coin".
        lblGold.text = RefReward.GetValue(_reward, PrizeType.Silver).ToString();
        lblCrystal.text = RefReward.GetValue(_reward, PrizeType.Crystal).ToString();
        lblFame.text = RefReward.GetValue(_reward, PrizeType.Honor).ToString();

        // "D8" pads the name to eight digits, so rank 4 becomes "00000004". Alphabetic sorting
        // then matches numeric order for ranks from 0 to 99999999.
        parent.name = _ranking.ToString("D8");
    }
}
