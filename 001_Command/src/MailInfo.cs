/*
 * Builds one client-side mail record from either a full server mail entry or a template-based
 * add-mail packet, resolving the localized title, body, sender and reward list. The first
 * constructor takes text or language keys from the packet; the second takes them from a RefMail
 * template found by mail id. MailMgr stores these records by sId, reads pickUpTime to count
 * unclaimed mail, and calls HasCard and HasEquip before asking the server to claim one.
 */
using System;
using System.Collections.Generic;
using core;
using UnityEngine;

public class MailInfo
{
    public long sId;
    public int mailId;

    public string title;
    public string messageContent;
    public MailType mailType;

    /// <summary>
    /// Zero while the mail is unclaimed; MailMgr.GetRemainMail counts only mails with zero here,
    /// and OnPickUpMail overwrites it with the server's claim time.
    /// </summary>
    public long pickUpTime;
    public int pickUpTimeLimit;
    public int readRemainTime;
    public string senderName;
    public long sendTime;
    /// <summary>
    /// Holds the raw title text or language key as sent, before formatting, so MailMgr can match it
    /// against a fixed title string.
    /// </summary>
    public string titleId;
    public string facebookID;
    public bool isRecvEnergy;
    public List<RewardStruct> rewardList = new List<RewardStruct>();

    public MailInfo(core.MailInfo.data data)
    {
        sId = data.sId;
        mailId = data.mailId;
        // Parsed case-insensitively from the packet's type name; a name not in MailType makes
        // Enum.Parse throw.
        mailType = (MailType)Enum.Parse(typeof(MailType), data.mailType, true);
        // Custom mail carries literal text that is used directly as the format string; every other
        // type carries language keys that are looked up first and then filled with args.
        if(mailType == MailType.Custom)
        {
            title = string.Format(data.title, data.args.ToArray());
            messageContent = string.Format(data.messageContent, data.args.ToArray());
        }
        else
        {
            title = string.Format(RefLanguage.GetLang(data.title), data.args.ToArray());
            messageContent = string.Format(RefLanguage.GetLang(data.messageContent), data.args.ToArray());
        }
        titleId = data.title;
        rewardList.Clear();
        senderName = "GM";

        switch (mailType)
        {
            case MailType.Custom:
            case MailType.CopyReward:
                // itemIdList and itemCountList are read as parallel lists, indexed up to the count
                // list's length; ids without a RefUniformItem entry are skipped, so rewardList can
                // be shorter than the lists.
                int count = data.itemCountList.Count;
                for (int i = 0; i < count; i++)
                {
                    int itemId = data.itemIdList[i];
                    int itemCount = data.itemCountList[i];
                    RefUniformItem refUniformItem = RefUniformItem.GetRef(itemId);
                    if(refUniformItem == null)
                    {
                        continue;
                    }

                    RewardStruct reward = new RewardStruct(refUniformItem, itemCount);
                    rewardList.Add(reward);
                }

                // Custom mail shows the sender name as sent, while CopyReward treats it as a
                // language key.
                if(mailType == MailType.Custom)
                {
                    senderName = data.senderName;
                }
                else
                {
                    senderName = RefLanguage.GetLang(data.senderName);
                }

                break;
            case MailType.PrizeId:
                // The list is replaced by the prize table's rewards, so the packet's item lists
                // are not read for this type.
                rewardList = RefReward.GetRewardList(data.prizeId);
                break;
        }
        // With both Facebook flags on, an args[0] of "send" or "accept" marks a friend energy mail
        // and args[1] holds the friend's Facebook id; any other first argument leaves facebookID
        // null.
        if (PluginSingleton<VersionMgr>.Instance.enFaceBook && PluginSingleton<VersionMgr>.Instance.enFacebookFriend && data.args[0]!= null)
        {
            //如果根据参数判断是否是Facebook邮件， 是，取出主角名，否则用邮件里的名字
            if (data.args[0].Equals("send"))
            {
                isRecvEnergy = false;
                facebookID = data.args[1];
            }
            else if (data.args[0].Equals("accept"))
            {
                isRecvEnergy = true;
                facebookID = data.args[1];
            }
        }
        if(PluginSingleton<VersionMgr>.Instance.enFaceBook && PluginSingleton<VersionMgr>.Instance.enFacebookFriend && facebookID != null)
        {
            string _name = null;
            // When the id is a known friend, the sender becomes the friend's name and the body is
            // rebuilt from the language key with that name as its only argument, replacing the
            // args-based text.
            if(PluginSingleton<PlayerInforMgr>.Instance.facebookBindInfo.faceBookFriendNameDic.TryGetValue(facebookID, out _name))
            {
                senderName = _name;
                messageContent = string.Format(GameMessage.GetLang(data.messageContent),senderName);
            }

        }
        // Every sender name gets the localized MailSendName prefix; for example, "GM" becomes that
        // prefix followed by "GM".
        senderName = RefLanguage.GetLang("MailSendName") + senderName;
        pickUpTime = data.pickUpTime;
        pickUpTimeLimit = data.pickUpTimeLimit;
        readRemainTime = data.readRemainTime;
        sendTime = data.sendTime;
    }

    public MailInfo(c2g.S_AddMail.data data)
    {
        mailId = data.mailID;
        sId = data.sId;
        pickUpTime = data.pickUpTime;
        sendTime = data.sendTime;
        // Without a template, only ids and times are set: title, body and sender stay null,
        // mailType keeps its default, and rewards are filled only for PrizeId templates.
        RefMail mail = RefMail.GetRef(data.mailID);
        if (mail == null)
        {
            return;
        }
        rewardList.Clear();
        mailType = (MailType)mail.MailType;
        if(mailType == MailType.PrizeId)
        {
            rewardList = RefReward.GetRewardList(mail.PrizeID);
        }
        mailType = (MailType)mail.MailType;
        messageContent = string.Format(mail.GetMessageContent(), data.args.ToArray());
        pickUpTimeLimit = mail.PickUpTimeLimit;
        readRemainTime = mail.ReadRemainTime;
        senderName = GameMessage.GetLang("MailSendName") + "GM";
        title = string.Format(mail.GetTitle(), data.args.ToArray());
        
    }

    /// <summary>
    /// Stops at the first card reward; MailMgr.Send_PickUpMail uses this to decide whether to check
    /// the card limit.
    /// </summary>
    public bool HasCard()
    {
        int count = rewardList.Count;
        for (int i = 0; i < count; i++)
        {
            RewardStruct reward = rewardList[i];
            if (reward.ItemType == PrizeType.Card)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Same scan as HasCard, for equipment rewards.
    /// </summary>
    public bool HasEquip()
    {
        for (int i = 0; i < rewardList.Count; i++)
        {
            RewardStruct reward = rewardList[i];
            if (reward.ItemType == PrizeType.Equip)
            {
                return true;
            }
        }

        return false;
    }
}
