/*
 * Popup for renaming the player. It trims the input, checks it locally, then sends a rename
 * request through GameSettingMgr. When changeNameNum is above zero the rename costs crystal, at
 * the RefFactor "RenamePlayerCost" value, and the player must confirm first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PlayerChangeNameWindow : BaseWindowWrapper<PlayerChangeNameWindow>
{
    private const int MAX_NAME_LENGTH = 6;

    private UIInput newNameInput;

    private UIButton randomNameButton;

    private UIButton cancelButton;

    private UIButton confirmButton;

    private UILabel tipLabel;

    private int maxNameLength = 7;

    public PlayerChangeNameWindow()
    {
    }

    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();
        newNameInput = UnityEngineExtends.GetChildControl<UIInput>(uiPrefab, "Ipt_NewName");
        randomNameButton = UnityEngineExtends.GetChildControl<UIButton>(uiPrefab, "Btn_Random");
        // The random-name button is hidden unless the VersionMgr flag is on; when shown it fills
        // the input from RefRoleName.RandomName.
        if (!PluginSingleton<VersionMgr>.Instance.openRandomName)
        {
            randomNameButton.gameObject.SetActive(false);
        }
        else
        {
            EventDelegate.Set(randomNameButton.onClick, delegate()
            {
                newNameInput.value = RefRoleName.RandomName();
            });
        }

        cancelButton = UnityEngineExtends.GetChildControl<UIButton>(uiPrefab, "Btn_Cancel");
        EventDelegate.Set(cancelButton.onClick, Close);
        confirmButton = UnityEngineExtends.GetChildControl<UIButton>(uiPrefab, "Btn_Sure");
        EventDelegate.Set(confirmButton.onClick, OnChangeNameButtonClick);
        tipLabel = UnityEngineExtends.GetChildControl<UILabel>(uiPrefab, "Lbl_Tip");

    }

    protected override void OnPreOpen()
    {
        base.OnPreOpen();

        EventDelegate.Add(Launch.OnClickReturn, DoClose);

        // Input is cleared on every open so an earlier attempt does not carry over.
        newNameInput.value = string.Empty;
        RefreshUI();
    }

    protected override void OnPreClose()
    {
        base.OnPreClose();

		EventDelegate.Remove(Launch.OnClickReturn, DoClose);
    }

    private void RefreshUI()
    {
        // changeNameNum above zero shows the cost message filled with the rename cost; otherwise
        // the free-rename tip.
        if (PluginSingleton<GameSettingMgr>.Instance.changeNameNum > 0)
        {
            tipLabel.text = string.Format(GameMessage.GetLang("ChangeNameCost"), RefFactor.GetRefFactor("RenamePlayerCost").Value);
        }
        else
        {
            tipLabel.text = GameMessage.GetLang("$Win_PlayerChangeName_Tip3");
        }
    }

    private void OnChangeNameButtonClick()
    {
        var changeName = newNameInput.value.Trim();
        maxNameLength = RefGeneral.GetIntValue("RoleNameLength", 7);
        maxNameLength = RefGeneral.GetIntValue("RoleNameLength", 0);
        // Ordinal comparison, so only an exact, case-sensitive match with the current name is
        // rejected.
        if (string.CompareOrdinal(PluginSingleton<PlayerInforMgr>.Instance.playerInfo.name, changeName) == 0)
        {
            GameMessage.ShowSystemNotice(GameMessage.GetLang("$nameequal"), MessageWindowType.OneBtn);
            return;
        }
        if (changeName.Length == 0)
        {
            GameMessage.ShowSystemNotice(GameMessage.GetLang("$nameempty"), MessageWindowType.OneBtn);
            return;
        }
        // Accepted lengths run from 2 to maxNameLength inclusive; with RoleNameLength at 7, names
        // of 2 to 7 characters pass and 1 or 8 fail.
        if (maxNameLength < changeName.Length || changeName.Length < 2)
        {
            GameMessage.ShowSystemNotice(GameMessage.GetLang("$nametolong"), MessageWindowType.OneBtn);
            return;
        }

        // Names flagged by FilterWord are refused before anything is sent.
        if (PluginSingleton<FilterWord>.Instance.CheckInvaild(changeName, false))
        {
            GameMessage.ShowSystemNotice(GameMessage.GetLang("$namenotpass"), MessageWindowType.OneBtn);
            return;
        }
        if (PluginSingleton<GameSettingMgr>.Instance.changeNameNum > 0)
        {
            // Crystal is checked against the cost before the confirm dialog opens; the confirm
            // callback reads and trims the input again when pressed.
            if (PluginSingleton<PlayerInforMgr>.Instance.playerInfo.crystal < RefFactor.GetRefFactor("RenamePlayerCost").Value)
            {
                GameMessage.ShowSystemNotice(GameMessage.GetLang("NOT_ENOUGH_CRYSTAL"), MessageWindowType.OneBtn);
            }
            else
            {
                BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(string.Format(GameMessage.GetLang("ConfirmCostChangeName"), RefFactor.GetRefFactor("RenamePlayerCost").Value), delegate()
                {
                    PluginSingleton<GameSettingMgr>.Instance.SendChangePlayerName(newNameInput.value.Trim());
                }, delegate(){}, false);
            }
        }
        else
        {
            // No paid rename pending, so the request is sent without confirmation.
            PluginSingleton<GameSettingMgr>.Instance.SendChangePlayerName(newNameInput.value.Trim());
        }
    }
}
