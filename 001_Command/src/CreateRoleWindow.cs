/*
 * Runs the character-creation screen, where four toggles pick one of four starter characters and a
 * name is either generated or typed and checked. A toggle can change by a click or by a horizontal
 * swipe on the background. Each change moves the stage camera, fills the info panel and stores the
 * chosen card ID in PlayerInforMgr.creatSelectId, which CreateRole later sends with the name. When
 * a friend code is entered, creation waits for the server's reply, and OnUseEntertainCode sends
 * the same create request on success. That reply handler is registered in OnOpen and removed in
 * OnClose.
 */
using System.Text;
using UnityEngine;
using c2g;

public class CreateRoleWindow : BaseWindowWrapper<CreateRoleWindow>
{
    #region UI COMPONENT

    private UIWidget avatarPlane;

    private UIEventTrigger bgEvent; //随机侧滑事件

    private UIButton randomName;
    private UIButton enterGame;

    private UIInputEx iptName;           //名字
    private UIEventTrigger nameEvent;

    private UILabelEx errorTips;  //提示

    private UIInputEx iptCallFriend;            //召唤码

    //职业介绍
    private UISprite element;
    private UISprite charName;
    private UILabelEx cardType;
    private UILabelEx description;

    #endregion

    /// <summary>
    /// Position 0 to 3 of the selected toggle. SwitchCharacter sets it, and OnReleaseBg steps it
    /// with wraparound.
    /// </summary>
    private int currentIndex;
    /// <summary>
    /// CheckName sets this and RandomName clears it. CreateRole refuses to send while it is true.
    /// </summary>
    private bool isErrorName;

    /// <summary>
    /// Pairs one toggle object with its "Spt_Role" portrait child. InitGroup must run before either
    /// field is read.
    /// </summary>
    public class Role : UIGroup 
    {
        //单个角色
        public UIToggle toggle;
        public UISprite portrait;
        public Role() { }

        public override void InitGroup(GameObject _parent)
        {
            base.InitGroup(_parent);

            toggle = parent.GetComponent<UIToggle>();
            portrait = parent.GetChildControl<UISprite>("Spt_Role");
        }
    }

    /// <summary>
    /// Holds four entries, matching the hard-coded 4 in the setup loop and the wraparound in
    /// OnReleaseBg.
    /// </summary>
    private Role[] toggleGroup = new Role[4];

    //召唤码
    private string callFriendCode = string.Empty;

    //初始化组件
    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();

        for (int i = 0; i < 4; i++)
        {
            // Copies the loop variable so that each onChange lambda captures its own index rather
            // than the shared i.
            int index = i;

            if (toggleGroup[index] == null)
                toggleGroup[index] = new Role();

            // Toggle objects are named Tge_Role01 to Tge_Role04; for i = 0, "{0:D2}" of 1 gives
            // "01".
            toggleGroup[index].InitGroup(uiPrefab.GetChildControl<Transform>("Container_RoleToggle/Tge_Role" + string.Format("{0:D2}", i + 1)).gameObject);
            // onChange fires when a toggle turns off as well as on, so SwitchCharacter checks
            // toggle.value.
            EventDelegate.Add(toggleGroup[index].toggle.onChange, () => SwitchCharacter(index));
        }

        enterGame = uiPrefab.GetChildControl<UIButton>("Btn_Begin");
        EventDelegate.Set(enterGame.onClick, CreateRole);
        randomName = uiPrefab.GetChildControl<UIButton>("Ipt_InputName/Btn_Dice");
        EventDelegate.Set(randomName.onClick, RandomName);
        iptName = uiPrefab.GetChildControl<UIInputEx>("Ipt_InputName");
        EventDelegate.Add(iptName.onChange, ChangeName);
        // Validates the name when the field loses focus, through a trigger added to the input
        // object.
        nameEvent = NGUITools.AddMissingComponent<UIEventTrigger>(iptName);
        EventDelegate.Set(nameEvent.onDeselect, CheckName);
        errorTips = uiPrefab.GetChildControl<UILabelEx>("Lbl_Tpis");
        bgEvent = NGUITools.AddMissingComponent<UIEventTrigger>(uiPrefab.GetChildControl<Transform>("Event_Bg"));
        EventDelegate.Set(bgEvent.onRelease, OnReleaseBg);
        avatarPlane = uiPrefab.GetChildControl<UIWidget>("RoleModel");
        element = uiPrefab.GetChildControl<UISprite>("Container_RoleInfo/Spt_Element");
        charName = uiPrefab.GetChildControl<UISprite>("Container_RoleInfo/Spt_RoleName");
        cardType = uiPrefab.GetChildControl<UILabelEx>("Container_RoleInfo/Lbl_Type");
        description = uiPrefab.GetChildControl<UILabelEx>("Container_RoleInfo/Lbl_Des");

        iptCallFriend = uiPrefab.GetChildControl<UIInputEx>("Ipt_InputCode");
        // The code field is shown only when VersionMgr.openCallFriend is on.
        iptCallFriend.gameObject.SetActive(PluginSingleton<VersionMgr>.Instance.openCallFriend);
        EventDelegate.Add(iptCallFriend.onChange, ChangeCallFriendName);

        iptCallFriend = uiPrefab.GetChildControl<UIInputEx>("Ipt_InputCode");
    }

    //开启窗口
    protected override void OnOpen()
    {
        base.OnOpen();
        if (PluginSingleton<VersionMgr>.Instance.openRandomName)
        {
            RandomName();       //随机名字
        }

        randomName.gameObject.SetActive(PluginSingleton<VersionMgr>.Instance.openRandomName);

        // Turning the first toggle on goes through its onChange handler, so SwitchCharacter can
        // select the first character on each open.
        toggleGroup[0].toggle.value = true;
        errorTips.text = string.Empty;

        UIWidgetEffect.BeginEffect(this, "UI_StartButton", enterGame.gameObject);

        //监听消息
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler((int)PacketType.GameServerType.ST_G2C, (int)G2C_Protocol.R_USE_ENTERTAIN_CODE, OnUseEntertainCode);

       

        //上报启动观察点事件
        PluginSingleton<ThirdPlatformMgr>.Instance.processEnterCreationRole();

        // Builds a semicolon-separated record of '5', the user ID, the selected server and the
        // server name, such as "5;user;srv;name".
        string statisticalData = string.Format("{0};{1};{2};{3}", '5', Singleton<Account_ThirdPlatform>.Instance.UserID, Singleton<LoginMgr>.Instance.selectServer, Singleton<LoginMgr>.Instance.serverName);
        PluginSingleton<ThirdPlatformMgr>.Instance.statisticalInterface(statisticalData);
    }

    //窗口关闭
    protected override void OnClose()
    {
        base.OnClose();
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((int)PacketType.GameServerType.ST_G2C,(int)G2C_Protocol.R_USE_ENTERTAIN_CODE, OnUseEntertainCode);
    }

    private void RandomName()
    {
        iptName.value = RefRoleName.RandomName();
        isErrorName = false;
    }

    /// <summary>
    /// Checks run in order: empty, then length outside 2 to the limit, then the word filter. Each
    /// failure writes its own tip and leaves isErrorName true.
    /// </summary>
    private void CheckName()
    {
        int length = 7;
        if (PluginSingleton<VersionMgr>.Instance.enRoleName15Char)
        {
            length = 15;
        }

        // The limit used below comes from RefGeneral's "RoleNameLength" entry, or 7 when that
        // entry is absent. With 7, "A" fails as too short and an 8-character name fails as too
        // long.
        length = RefGeneral.GetIntValue("RoleNameLength", 7);

        // The value is not trimmed here, so leading or trailing spaces count toward the length.
        string str = iptName.value;
        isErrorName = true;

        if (str.Length == 0)
        {
            errorTips.text = "$nameempty";
            return;
        }

        if (str.Length > length || str.Length < 2)
        {
            errorTips.text = "$rolenamefail";
            return;
        }

        if (PluginSingleton<FilterWord>.Instance.CheckInvaild(str, false))
        {
            errorTips.text = "$namenotpass";
            return;
        }

        isErrorName = false;
    }

    /// <summary>
    /// Clears the tip once non-whitespace text is typed. isErrorName is left unchanged until the
    /// next CheckName or RandomName.
    /// </summary>
    private void ChangeName()
    {
        if (iptName.value.Trim().Length != 0)
            errorTips.text = string.Empty;
    }

    private void ChangeCallFriendName()
    {
        callFriendCode = iptCallFriend.value;
    }

    /// <summary>
    /// With random names enabled, CheckName is not run here, so isErrorName keeps whatever the last
    /// deselect or RandomName left.
    /// </summary>
    private void CreateRole()
    {
        if (!PluginSingleton<VersionMgr>.Instance.openRandomName)
        {
            CheckName();
        }

        if(isErrorName)
        {
            GameMessage.ShowMessage("$rolenamefail");
            return;
        }

        // A non-empty code sends only the code. The create request then goes out from
        // OnUseEntertainCode after a successful reply.
        if (PluginSingleton<VersionMgr>.Instance.openCallFriend && callFriendCode != string.Empty)
        {
            PluginSingleton<CallFriendMgr>.Instance.Send_UseEntertainCode(callFriendCode);
            return;
        }

        try
        {
            string name = iptName.value.Trim();

            // 将string转化为Byte
            byte[] bname = Encoding.UTF8.GetBytes(name);

            // creatSelectId is the card ID that SetOtherInfo stored for the current toggle.
            PluginSingleton<PlayerInforMgr>.Instance.Send_CreateNickName(name, PluginSingleton<PlayerInforMgr>.Instance.creatSelectId);

            //本地存储玩家数据
            LocalSave.SetInt("PrimaryRoleID", PluginSingleton<PlayerInforMgr>.Instance.creatSelectId);

        }
        catch
        {
            // Any exception from building, sending or saving the request shows the error text
            // instead.
            GameMessage.ShowMessage("$errorname");
        }
    }

    //接受召唤码验证
    private void OnUseEntertainCode(CrystalNetClient.NetworkPacket _msg)
    {
        if (!PluginSingleton<VersionMgr>.Instance.openCallFriend)
            return;

        S_UseEntertainCode.data data = _msg.GetPacketData<S_UseEntertainCode.data>();

        if (data.success)
        {
            // Reads the name field when the reply arrives, so edits made while waiting are what
            // gets sent.
            PluginSingleton<PlayerInforMgr>.Instance.Send_CreateNickName(iptName.value.Trim(), PluginSingleton<PlayerInforMgr>.Instance.creatSelectId);

            //本地存储玩家数据
            LocalSave.SetInt("PrimaryRoleID", PluginSingleton<PlayerInforMgr>.Instance.creatSelectId);
        }
        else
        {
            GameMessage.ShowMessage("UseCallFriendCodeFail");
        }
    }

    /// <summary>
    /// The sprite is chosen by position alone; for example, _index 2 gives "New_Avatar_03".
    /// </summary>
    public void SetPortrait(int _index, int _id)
    {
        UISprite sp = toggleGroup[_index].portrait;
        RefIcon.SetSprite(sp, "New_Avatar_0" + (_index + 1));
    }

    /// <summary>
    /// 设置各角色可用性：手动滑屏时不可点击
    /// </summary>
    public void SetToggleState(bool canClick)
    {
        // Disabling the toggles also disables bgEvent, so neither a tap nor a swipe can change the
        // selection.
        foreach (var r in toggleGroup)
        {
            r.toggle.enabled = canClick;
            bgEvent.enabled = canClick;
        }
    }

    /// <summary>
    /// 监听切换角色
    /// </summary>
    private void SwitchCharacter(int _index)
    {
        // Switch requests that arrive while the stage camera is moving are ignored.
        if (toggleGroup[_index].toggle.value && !CharacterCreationStage.inst.isCameraMoving)
        {
            currentIndex = _index;
            CharacterCreationStage.inst.SwitchCamera(_index);
            SetOtherInfo(_index);

            var go = avatarPlane.gameObject;

            // Assigning with = replaces the previous character's click and drag handlers on the
            // avatar plane with those of the chosen preview.
            UIEventListener.Get(go).onClick = CharacterCreationStage.inst.preview[_index].ClickAvatar;
            UIEventListener.Get(go).onDrag = CharacterCreationStage.inst.preview[_index].DragAvatar;
        }
    }

    /// <summary>
    /// 设置：描述、图标等显示
    /// </summary>
    private void SetOtherInfo(int _index)
    {
        // startsCharIDs maps a toggle position to a card ID. A missing card leaves the panel and
        // creatSelectId unchanged.
        var card = RefCard.GetCardData( CharacterCreationStage.inst.startsCharIDs[_index] );
        if (card != null)
        {
            RefIcon.SetSprite( element, PluginSingleton<GeneralDefine>.Instance.GetElementIcon( card.ElementID ) );
            RefIcon.SetSprite( charName, "Name_" + card.ID );
            cardType.text = "[b]" + GameMessage.GetLang( card.CombatTypeID.ToString() );
            // Resizes the sprite to the native size of the new name image.
            charName.MakePixelPerfect();

            description.text = card.GetDescription();
            PluginSingleton<PlayerInforMgr>.Instance.creatSelectId = card.ID;
        }        
    }

    /// <summary>
    /// 确认侧滑
    /// </summary>
    void OnReleaseBg()
    {
        if (CharacterCreationStage.inst.isCameraMoving)
        {
            return;
        }

        // A drag must total more than 300 in x to count as a swipe. Shorter drags leave
        // currentIndex as it is and just reselect the current toggle.
        if (UICamera.currentTouch.totalDelta.x > 300)       //右滑
        {
            currentIndex--;
        }
        else if (UICamera.currentTouch.totalDelta.x < -300) //左滑
        {
            currentIndex++;
        }

        // Wraps the index, so a right swipe from 0 gives -1 and then 3, and a left swipe from 3
        // gives 4 and then 0.
        if (currentIndex < 0)
        {
            currentIndex += 4;
        }
        else if (currentIndex > 3)
        {
            currentIndex -= 4;
        }

        // Turning the toggle on reaches SwitchCharacter through its onChange handler.
        toggleGroup[currentIndex].toggle.value = true;
    }
}
