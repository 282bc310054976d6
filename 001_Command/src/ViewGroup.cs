/*
 * Card, card-fragment, skill and break-attribute display groups built on UIGroup: each InitGroup
 * binds child widgets by hierarchy path, and a setter fills them from data or falls back to
 * ClearGroup when the data is missing. ViewGroup holds the shared card layout of star rows, camp,
 * name, type, skill icon and a model preview tied to the parent's drag and click.
 * ViewCardchipGroup and ViewCardGroup override SetStar to restyle their frame sprites from the
 * maximum star count, and ViewCardGroup adds level, element, quality and a quality effect.
 * InitGroup must run before any setter, since the setters use the bound fields.
 */
using UnityEngine;


public class ViewGroup : UIGroup
{
	public UILabelEx labelName;
	public UISprite spriteSkill;
	public UISprite spriteCamp;
	public UILabelEx lblType;

    public GameObject containerStar;

    /// <summary>
    /// Both arrays are sized by the configured maximum card star level when the object is built,
    /// and InitGroup fills one slot per entry.
    /// </summary>
    public GameObject[] spriteAvatarStar = new GameObject[PluginSingleton<GeneralDefine>.Instance.MaxCardStarLevel];
    public GameObject[] spriteAvatarStarBg = new GameObject[PluginSingleton<GeneralDefine>.Instance.MaxCardStarLevel];

    public UITexture avatarBg;
    public UITexture avatar;
    public ModelPreview preview;
    public bool defaultAnim;

    public override void InitGroup (GameObject _parent)
	{	
		base.InitGroup (_parent);
		groupButton = NGUITools.AddMissingComponent<UIEventTrigger>(_parent);
		labelName = UnityEngineExtends.GetChildControl<UILabelEx>(_parent, "Lbl_CardName");
		spriteSkill = UnityEngineExtends.GetChildControl<UISprite>(_parent, "Spt_Skill");
		lblType = UnityEngineExtends.GetChildControl<UILabelEx>(_parent, "Lbl_Type");
		
		containerStar = UnityEngineExtends.GetChildControl<Transform>(_parent, "Container_StarLevel").gameObject;
		// Child names are one-based, so slot 0 binds Spt_Star1, slot 1 binds Spt_Star2, and so on,
		// under both the star and the star background containers.
		for (int i = 0; i != spriteAvatarStar.Length; i++)
		{
		    string pathAvatar = string.Format("Container_StarLevel/Spt_Star{0}", i + 1);
            spriteAvatarStar[i] = UnityEngineExtends.GetChildControl<Transform>(_parent, pathAvatar).gameObject;
            pathAvatar = string.Format("Container_StarLevelBg/Spt_Star{0}", i + 1);
            spriteAvatarStarBg[i] = UnityEngineExtends.GetChildControl<Transform>(_parent, pathAvatar).gameObject;
		}
        avatarBg = UnityEngineExtends.GetChildControl<UITexture>(_parent, "Spt_Bg");
        avatar = UnityEngineExtends.GetChildControl<UITexture>(_parent, "Tex_Avatar");

        spriteCamp = UnityEngineExtends.GetChildControl<UISprite>(_parent, "Spt_Team");
	}
	
	/// <summary>
	/// A card without cardData counts as empty and only clears the group; the window argument is
	/// not used here but is forwarded by ViewCardGroup to its quality effect.
	/// </summary>
	public virtual void SetCardGroupValue(CardInfo _card, BaseWindow _window)
	{
		if (_card == null || _card.cardData == null)
		{
			ClearGroup();
			return;
		}
        
        this.sid = _card.sId;

        // The card's own star level sets the lit stars, and the second entry of cardData.StarLevel
        // sets how many background slots are shown and which frame style subclasses pick.
        SetStar(_card.starLevel, _card.cardData.StarLevel[1]);
        
        RefIcon.SetSprite(spriteCamp, PluginSingleton<GeneralDefine>.Instance.GetCampIcon(_card.cardData.CampType));

        SetPreview(_card.cardData);

		if (labelName != null)
		{
		    // Under the VersionMgr dealSpecialWord flag, every "ー" in the name is replaced with
		    // "丨" before display; "[b]" is NGUI markup that renders the label in bold.
		    if (PluginSingleton<VersionMgr>.Instance.dealSpecialWord)
		    {
                labelName.text = "[b]" + _card.cardData.GetName().Replace("ー", "丨");
		    }
            else
		    {
                labelName.text = "[b]" + _card.cardData.GetName();
		    }
		}
		if (lblType != null)
		{
			// The combat type id, turned into a string, is used as the language key for the type
			// label.
			lblType.text = "[b]" + GameMessage.GetLang(_card.cardData.CombatTypeID.ToString());
		}

        // When no skill info exists for the active skill id, spriteSkill is not touched and keeps
        // its earlier icon.
        RefSkillInfo skillInfo = RefSkillInfo.GetRefSkillInfo(_card.cardData.ActiveSkillID);
		if(skillInfo != null)
			RefIcon.SetSprite (spriteSkill, skillInfo.IconId);
	}
	
	/// <summary>
	/// Only the sid and the model preview are reset here; the labels and sprites are left to the
	/// base UIGroup behaviour.
	/// </summary>
	protected override void ClearGroup ()
	{
		base.ClearGroup ();

        this.sid = 0;
        ModelPreviewManager.Instance.DestroyModelPreview(preview, this.parent, this.avatar);
        preview = null;
	}

    /// <summary>
    /// The old preview is destroyed before a new one is made, so calling this for each new card
    /// leaves at most one preview on the avatar texture.
    /// </summary>
    protected void SetPreview(RefCard _cardData)
    {
        ModelPreviewManager.Instance.DestroyModelPreview(preview, this.parent, this.avatar);
        preview = null;
        // defaultAnim decides the two trailing flags passed to CreateModelPreview: both true when
        // set, both false otherwise.
        if (defaultAnim)
        {
            preview = ModelPreviewManager.Instance.CreateModelPreview(_cardData, this.avatar, this.avatarBg, true, true, true, null);
        }
        else
        {
            preview = ModelPreviewManager.Instance.CreateModelPreview(_cardData, this.avatar, this.avatarBg, true, false, false, null);
        }
        // Drag and click on the parent object are routed to the new preview only when one was
        // created.
        if (preview != null)
        {
            UIEventListener.Get(parent).onDrag = preview.DragAvatar;
            UIEventListener.Get(parent).onClick = preview.ClickAvatar;
        }
    }

    /// <summary>
    /// The first _starValue entries of each row are shown and the rest hidden; with 7 slots, a star
    /// value of 3 and a max of 5 light stars 0 to 2 and backgrounds 0 to 4. Both values must lie
    /// between zero and the array length.
    /// </summary>
    protected virtual void SetStar(int _starValue, int _maxStar)
    {
        for (int i = 0; i != _starValue; i++)
        {
            spriteAvatarStar[i].SetActive(true);
        }
        for (int i = _starValue; i != spriteAvatarStar.Length; i++)
        {
            spriteAvatarStar[i].SetActive(false);
        }

        for (int i = 0; i != _maxStar; i++)
        {
            spriteAvatarStarBg[i].SetActive(true);
        }
        for (int i = _maxStar; i != spriteAvatarStarBg.Length; i++)
        {
            spriteAvatarStarBg[i].SetActive(false);
        }
    }

    /// <summary>
    /// Does nothing in the base group; ViewCardchipGroup overrides it to fill its number label.
    /// </summary>
    public virtual void SetNumber(int _num)
    {
        
    }
}

/// <summary>
/// Card fragment view whose seven frame edges switch between gold and silver styles by the card's
/// maximum star count.
/// </summary>
public class ViewCardchipGroup : ViewGroup
{
    public UILabelEx labelNumber;

    public UISprite edgeLeft;
    public UISprite edgeTop;
    public UISprite edgeTopRight;
    public UISprite edgeRight;
    public UISprite edgeBottmRight;
    public UISprite edgeBottm;
    public UISprite edgeBottmLeft;

    public override void InitGroup (GameObject _parent)
	{	
		base.InitGroup (_parent);
		labelNumber = UnityEngineExtends.GetChildControl<UILabelEx>(_parent, "Lbl_Number");
		edgeLeft = UnityEngineExtends.GetChildControl<UISprite>(_parent, "CardsBackGround/Spt_LeftEdge");
		edgeTop = UnityEngineExtends.GetChildControl<UISprite>(_parent, "CardsBackGround/Spt_TopEdge");
		edgeRight = UnityEngineExtends.GetChildControl<UISprite>(_parent, "CardsBackGround/Spt_RightEdge");
		edgeBottm = UnityEngineExtends.GetChildControl<UISprite>(_parent, "CardsBackGround/Spt_BottomEdge");
        edgeBottmLeft = UnityEngineExtends.GetChildControl<UISprite>(_parent, "CardsBackGround/Spt_BottomLeftEdge");
        edgeBottmRight = UnityEngineExtends.GetChildControl<UISprite>(_parent, "CardsBackGround/Spt_BottomRightEdge");
        edgeTopRight = UnityEngineExtends.GetChildControl<UISprite>(_parent, "CardsBackGround/Spt_TopRightEdge");
    }
	
	public override void SetCardGroupValue(CardInfo _card, BaseWindow _window)
	{
        base.SetCardGroupValue(_card, _window);
	}

    protected override void SetStar(int _starValue, int _maxStar)
    {
        base.SetStar(_starValue, _maxStar);

        // A maximum of 7 selects the gold edge sprites and 6 the silver ones; any other value
        // leaves the edges as they were.
        if (_maxStar == 7)
        {
            RefIcon.SetSprite(edgeLeft, "GoldFragLeftBorder");
            RefIcon.SetSprite(edgeTop, "GoldFragTopBorder");
            RefIcon.SetSprite(edgeTopRight, "GoldFragTopRightBorder");
            RefIcon.SetSprite(edgeRight, "GoldFragRightBorder");
            RefIcon.SetSprite(edgeBottmRight, "GoldFragBottomRightBorder");
            RefIcon.SetSprite(edgeBottm, "GoldFragBottomBorder");
            RefIcon.SetSprite(edgeBottmLeft, "GoldFragBottomLeftBorder");
        }
        else if(_maxStar == 6)
        {
            RefIcon.SetSprite(edgeLeft, "SliverFragLeftBorder");
            RefIcon.SetSprite(edgeTop, "SliverFragTopBorder");
            RefIcon.SetSprite(edgeTopRight, "SliverFragTopRightBorder");
            RefIcon.SetSprite(edgeRight, "SliverFragRightBorder");
            RefIcon.SetSprite(edgeBottmRight, "SliverFragBottomRightBorder");
            RefIcon.SetSprite(edgeBottm, "SliverFragBottomBorder");
            RefIcon.SetSprite(edgeBottmLeft, "SliverFragBottomLeftBorder");
        }
    }
    /// <summary>
    /// The label text is built from sprite-style tokens: "LegendX" followed by "Legend" plus each
    /// character of the number, so 25 gives "LegendXLegend2Legend5".
    /// </summary>
    public override void SetNumber(int _num)
    {
        base.SetNumber(_num);
        string sprite = "LegendX";
        string numStr = _num.ToString();
        for (int i = 0; i < numStr.Length; i++)
        {
            sprite = sprite + "Legend" + numStr[i];
        }
        labelNumber.text = sprite;
    }
}
/// <summary>
/// Full card view that adds a level label, element and quality icons, a quality effect and nine
/// frame sprites styled by maximum star count.
/// </summary>
public class ViewCardGroup : ViewGroup
{
	public UILabelEx labelLevel;
	public UISprite spriteQuality;
	public UISprite spriteElement;

    public UISprite qualityLeft;
    public UISprite qualityRight;
    public UISprite qualityCenter;
    public UISprite edgeRight;
    public UISprite edgeBottm;
    public UISprite edgeLeft;
    public UISprite circleLeft;
    public UISprite circleRight;
    public UISprite edgeType;

	public override void InitGroup (GameObject _parent)
	{	
		base.InitGroup (_parent);

		labelLevel = UnityEngineExtends.GetChildControl<UILabelEx>(_parent, "Lbl_HeroLevel");
		spriteQuality = UnityEngineExtends.GetChildControl<UISprite>(_parent, "Spt_Quality");
		spriteElement = UnityEngineExtends.GetChildControl<UISprite>(_parent, "Spt_Element");
        qualityLeft = UnityEngineExtends.GetChildControl<UISprite>(_parent, "CardsBackGround/Spt_LeftLace");
        qualityRight = UnityEngineExtends.GetChildControl<UISprite>(_parent, "CardsBackGround/Spt_RightLace");
        qualityCenter = UnityEngineExtends.GetChildControl<UISprite>(_parent, "CardsBackGround/Spt_MiddleLace");
        edgeRight = UnityEngineExtends.GetChildControl<UISprite>(_parent, "CardsBackGround/Spt_RightEdge");
        edgeBottm = UnityEngineExtends.GetChildControl<UISprite>(_parent, "CardsBackGround/Spt_BottomEdge");
        edgeLeft = UnityEngineExtends.GetChildControl<UISprite>(_parent, "CardsBackGround/Spt_LeftEdge");
        circleLeft = UnityEngineExtends.GetChildControl<UISprite>(_parent, "CardsBackGround/Spt_Border01");
        circleRight = UnityEngineExtends.GetChildControl<UISprite>(_parent, "CardsBackGround/Spt_Border02"); 
        edgeType = UnityEngineExtends.GetChildControl<UISprite>(_parent, "CardsBackGround/Spt_TypeBg");
    }
	
	/// <summary>
	/// The base call clears the group on a missing card, and the early return here then skips the
	/// element, quality and level widgets.
	/// </summary>
	public override void SetCardGroupValue(CardInfo _card, BaseWindow _window)
	{
        base.SetCardGroupValue(_card, _window);
		if (_card == null || _card.cardData == null){
			return ;
		}
		
		RefIcon.SetSprite (spriteElement, PluginSingleton<GeneralDefine>.Instance.GetElementIcon (_card.cardData.ElementID ));
		RefIcon.SetSprite (spriteQuality, PluginSingleton<GeneralDefine>.Instance.GetDetailQualityIcon(_card.quality  ));
		
		// The effect is started on the quality sprite's object, named by "UI_Card" plus the
		// quality mapped through GetCardQualityToQuality, and attached to the given window.
		UIWidgetEffect.BeginEffect(_window, "UI_Card" + PluginSingleton<GeneralDefine>.Instance.GetCardQualityToQuality(_card.quality) , spriteQuality.gameObject, true);

		if (labelLevel != null)
		{
			labelLevel.text = "[b]Lv." + _card.level;
		}
	}
	
	/// <summary>
	/// Stops the quality effect started in SetCardGroupValue so it does not keep playing on an
	/// empty slot.
	/// </summary>
	protected override void ClearGroup ()
	{
		base.ClearGroup ();
		UIWidgetEffect.StopEffect(spriteQuality.gameObject);
	}

    /// <summary>
    /// Unlike the fragment view, every branch sets all nine frame sprites: 7 gives gold, 6 silver,
    /// and any other maximum bronze.
    /// </summary>
    protected override void SetStar(int _starValue, int _maxStar)
    {
        base.SetStar(_starValue, _maxStar);
        if (_maxStar == 7)
        {
            RefIcon.SetSprite(qualityCenter, "QualityGoldBorder");
            RefIcon.SetSprite(qualityLeft, "QualityGoldEdge");
            RefIcon.SetSprite(qualityRight, "QualityGoldEdge");
            RefIcon.SetSprite(edgeRight, "GoldLeftBorder");
            RefIcon.SetSprite(edgeBottm, "GoldBottomLine");
            RefIcon.SetSprite(edgeLeft, "GoldLeftBorder");
            RefIcon.SetSprite(circleLeft, "GoldRoundFrame");
            RefIcon.SetSprite(circleRight, "GoldRoundFrame");
            RefIcon.SetSprite(edgeType, "GoldTypeBg");
        }
        else if(_maxStar == 6)
        {
            RefIcon.SetSprite(qualityCenter, "QualitySilverBorder");
            RefIcon.SetSprite(qualityLeft, "QualitySilverEdge");
            RefIcon.SetSprite(qualityRight, "QualitySilverEdge");
            RefIcon.SetSprite(edgeRight, "SliverLeftBorder");
            RefIcon.SetSprite(edgeBottm, "SliverBottomLine");
            RefIcon.SetSprite(edgeLeft, "SliverLeftBorder");
            RefIcon.SetSprite(circleLeft, "SliverRoundFrame");
            RefIcon.SetSprite(circleRight, "SliverRoundFrame");
            RefIcon.SetSprite(edgeType, "SliverTypeBg");
        }
        else
        {
            RefIcon.SetSprite(qualityCenter, "QualityBronzeBorder");
            RefIcon.SetSprite(qualityLeft, "QualityBronzeEdge");
            RefIcon.SetSprite(qualityRight, "QualityBronzeEdge");
            RefIcon.SetSprite(edgeRight, "BronzeLeftBorder");
            RefIcon.SetSprite(edgeBottm, "BronzeBottomLine");
            RefIcon.SetSprite(edgeLeft, "BronzeLeftBorder");
            RefIcon.SetSprite(circleLeft, "BronzeRoundFrame");
            RefIcon.SetSprite(circleRight, "BronzeRoundFrame");
            RefIcon.SetSprite(edgeType, "BronzeTypeBg");
        }
    }
}

/// <summary>
/// Skill slot showing a skill icon and an optional level label.
/// </summary>
public class UISkillGroup : UIGroup, SkillGroupInterface
{
    UILabelEx skilllevel;
    UISprite skillSprite;

    int skillLv;

	public override void InitGroup (GameObject _parent)
	{
		base.InitGroup (_parent);
		groupButton = NGUITools.AddMissingComponent<UIEventTrigger>(_parent);
        skilllevel = UnityEngineExtends.GetChildControl<UILabelEx>(_parent, "Lbl_Lv");
		skillSprite = UnityEngineExtends.GetChildControl<UISprite>(_parent, "Spt_Skill");
    }
	
	/// <summary>
	/// An empty sprite name is passed to blank the skill icon; the level label is optional and
	/// cleared only when it was bound.
	/// </summary>
	protected override void ClearGroup ()
	{
		base.ClearGroup ();
		RefIcon.SetSprite (this.skillSprite, string.Empty);
        if (this.skilllevel != null)
        {
            this.skilllevel.text = string.Empty;
		}
	}
	
    /// <summary>
    /// A null skill or one with SkillId 0 leaves sid at 0 and clears the slot; the level is stored
    /// before that check, so it is kept even for an empty slot.
    /// </summary>
    public void SetSkillGroupValue(RefSkillInfo skill, int _skillLv)
	{
        sid = skill != null ? skill.SkillId : 0;
        this.skillLv = _skillLv;
        if (this.sid == 0)
        {
            ClearGroup();
            return;
        }
        
        if (this.skilllevel != null)
        {
            this.skilllevel.text = "Lv." + _skillLv;
        }
		
		RefIcon.SetSprite (skillSprite, skill.IconId);
	}

    
	
}

/// <summary>
/// Row showing one break attribute's name and added value.
/// </summary>
public class UIBreakAttrGroup : UIGroup
{
    UILabelEx lblName;
    UILabelEx lblAddValue;

	public override void InitGroup (GameObject _parent)
	{
		base.InitGroup (_parent);
		this.lblName = UnityEngineExtends.GetChildControl<UILabelEx>(_parent, "Lbl_Name");
        this.lblAddValue = UnityEngineExtends.GetChildControl<UILabelEx>(_parent, "Lbl_Value");
    }

    /// <summary>
    /// The whole row is hidden for a null break info and shown otherwise, so callers can pass null
    /// to hide unused rows.
    /// </summary>
    public void SetGroup(CardBreakInfo _breakInfo)
    {
        parent.SetActive(_breakInfo != null);
        if (_breakInfo == null)
        {
            return;
        }
        this.lblName.text = _breakInfo.GetBreakProName(); 
        this.lblAddValue.text = _breakInfo.GetBreakProDetail(); 
    }
    
}
