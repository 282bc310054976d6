/*
 * Holds the client's mailbox, keyed by each mail's sId, and keeps it in step with server packets.
 * Init registers one handler per mail packet and Clear unregisters the same set; the two Facebook
 * energy handlers are added and removed only while both Facebook flags are on, so the flags should
 * not change between the two calls. Handlers rebuild, add, stamp or delete MailInfo records and
 * then broadcast UpdateMailCount so windows refresh. The Send_ methods only issue requests, and
 * their results arrive through those handlers.
 */
using System.Collections.Generic;
using c2g;
using core;
using CrystalNetClient;
using UnityEngine;
using ProtoEnum = core.ProtoEnum;

public class MailMgr : Singleton<MailMgr>
{
    //邮件相关
    public Dictionary<long, MailInfo> mailInfoList = new Dictionary<long, MailInfo>();

    public void Init()
    {
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(2, 48, OnLoadMailList, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(2, 53, OnAddCustomMail, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(2, 49, OnAddMail, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(2, 50, OnPickUpMail, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(2, 51, OnUpdateMail, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(2, 52, OnPickUpAllMail, true);

        if (PluginSingleton<VersionMgr>.Instance.enFaceBook && PluginSingleton<VersionMgr>.Instance.enFacebookFriend)
        {
            PluginSingleton<ProtolHandler>.Instance.RegisterHandler(19, 8, OnFacebookMailSendEnergy, true);
            PluginSingleton<ProtolHandler>.Instance.RegisterHandler(19, 9, OnFacebookMailRecvEnergy, true);
        }
    }

    public void Clear()
    {

        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(2, 48, OnLoadMailList);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(2, 53, OnAddCustomMail);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(2, 49, OnAddMail);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(2, 50, OnPickUpMail);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(2, 51, OnUpdateMail);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(2, 52, OnPickUpAllMail);

        if (PluginSingleton<VersionMgr>.Instance.enFaceBook && PluginSingleton<VersionMgr>.Instance.enFacebookFriend)
        {
            PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(19, 8, OnFacebookMailSendEnergy);
            PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(19, 9, OnFacebookMailRecvEnergy);
        }
    }

    /// <summary>
    /// Replaces the whole mailbox: existing records are dropped before the list is rebuilt, so
    /// mails absent from the packet disappear.
    /// </summary>
    protected void OnLoadMailList(NetworkPacket _packet)
    {
        mailInfoList.Clear();
        S_LoadMailList.data loadMailList = _packet.GetPacketData<S_LoadMailList.data>();
        foreach (core.MailInfo.data mailData in loadMailList.mailList)
        {
            MailInfo mailInfo = new MailInfo(mailData);
            mailInfoList.Add(mailInfo.sId, mailInfo);
        }
        WinMsg.SendMsg(WinMsgType.UpdateMailCount);
    }

    /// <summary>
    /// Builds the record from a mail template; an sId already held is overwritten rather than
    /// duplicated.
    /// </summary>
    void OnAddMail(NetworkPacket _packet)
    {
        S_AddMail.data addMail = _packet.GetPacketData<S_AddMail.data>();
        MailInfo mail = new MailInfo(addMail);
        if (mailInfoList.ContainsKey(mail.sId))
        {
            mailInfoList[mail.sId] = mail;
        }
        else
        {
            mailInfoList.Add(mail.sId, mail);
        }
        WinMsg.SendMsg(WinMsgType.UpdateMailCount);
    }

    void OnAddCustomMail(NetworkPacket _packet)
    {
        S_AddCustomMail.data addCustomMail = _packet.GetPacketData<S_AddCustomMail.data>();
        // Custom mail arrives as a full mail entry, so it goes through the constructor that uses
        // packet text instead of a template.
        MailInfo mail = new MailInfo(addCustomMail.newMail);
        mailInfoList.Add(mail.sId, mail);
        WinMsg.SendMsg(WinMsgType.UpdateMailCount);
    }

    void OnPickUpMail(NetworkPacket _packet)
    {
        S_PickUpMail.data pickUpMail = _packet.GetPacketData<S_PickUpMail.data>();
        // A failed claim is logged and returns before the UpdateMailCount broadcast, leaving the
        // mailbox unchanged.
        if (!pickUpMail.success)
        {
            Debug.LogError("pick up mail fail:" + pickUpMail.sId);
            return;
        }
        MailInfo mail;
        if (mailInfoList.TryGetValue(pickUpMail.sId, out mail))
        {
            // The mail stays in the dictionary; its non-zero pickUpTime is what drops it from
            // GetRemainMail's count.
            mail.pickUpTime = pickUpMail.pickUpTime;
        }
        else
        {
            Debug.LogError("不存在的邮件sid：" + pickUpMail.sId);
        }
        // Claiming a mail whose raw title is "First Recharge Pack" reports statistic "14" to the
        // third-party platform; the null check covers an sId not held locally.
        if (mail != null && "First Recharge Pack".Equals(mail.titleId))
            PluginSingleton<ThirdPlatformMgr>.Instance.statisticalInterface("14");
        WinMsg.SendMsg(WinMsgType.UpdateMailCount);
    }

    void OnUpdateMail(NetworkPacket _packet)
    {
        S_UpdateMail.data updateMail = _packet.GetPacketData<S_UpdateMail.data>();
        // Only a Delete result removes the mail; other results, or an unknown sId, still trigger a
        // count refresh.
        if (mailInfoList.ContainsKey(updateMail.sId) && updateMail.res == ProtoEnum.UpdateMailType.Delete)
        {
            mailInfoList.Remove(updateMail.sId);
        }
        WinMsg.SendMsg(WinMsgType.UpdateMailCount);
    }

    void OnPickUpAllMail(NetworkPacket _packet)
    {
        S_PickUpAllMail.data pickUpAllMail = _packet.GetPacketData<S_PickUpAllMail.data>();
        if (!pickUpAllMail.success)
            return;

        // Each listed sId still held has its rewards appended and is then removed; sIds not held
        // are ignored. Rewards are not merged, so two mails with 2 and 1 rewards yield a 3-entry
        // list, which is sent with MailPickAll before the count refresh.
        List<long> sIds = pickUpAllMail.sIds;
        List<RewardStruct> rewardInfo = new List<RewardStruct>();
        foreach (long sid in sIds)
        {
            if (mailInfoList.ContainsKey(sid))
            {
                MailInfo mail = mailInfoList[sid];
                if ("First Recharge Pack".Equals(mail.titleId))
                    PluginSingleton<ThirdPlatformMgr>.Instance.statisticalInterface("14");
                rewardInfo.AddRange(mail.rewardList);
                mailInfoList.Remove(sid);

            }

        }


        WinMsg.SendMsg(WinMsgType.MailPickAll, rewardInfo);
        WinMsg.SendMsg(WinMsgType.UpdateMailCount);
    }
    void OnFacebookMailSendEnergy(NetworkPacket _packet)
    {
        S_FacebookMailSendEnergy.data sendEnergy = _packet.GetPacketData<S_FacebookMailSendEnergy.data>();
        // Success shows a message, and the count refresh is sent whatever the result; the receive
        // handler below follows the same pattern.
        if (sendEnergy.result == ProtoEnum.GeneralErrorResult.ErrorNone)
        {
            Debug.Log("OnFacebookMailSendEnergy");
            GameMessage.ShowMessage("FacebookMailSendEnergySuccess");
        }
        WinMsg.SendMsg(WinMsgType.UpdateMailCount);
    }

    void OnFacebookMailRecvEnergy(NetworkPacket _packet)
    {
        S_FacebookMailRecvEnergy.data sendEnergy = _packet.GetPacketData<S_FacebookMailRecvEnergy.data>();
        if (sendEnergy.result == ProtoEnum.GeneralErrorResult.ErrorNone)
        {
            GameMessage.ShowMessage("rgySuccess", sendEnergy.recvEnergy);
        }
        WinMsg.SendMsg(WinMsgType.UpdateMailCount);
    }

    public void Send_LoadMailList()
    {
        Session.session.Send(make_C0230_LoadMailList.Make());
    }

    public void Send_PickUpMail(long sid)
    {
        MailInfo mail;
        if (mailInfoList.TryGetValue(sid, out mail))
        {
            // A held mail with card rewards is not requested when CardListMgr.CheckLimitCard
            // returns true, and likewise for equipment with ItemMgr.CheckEquipLimit; an sId not
            // held is logged, but the request is still sent.
            if (mail.HasCard() && PluginSingleton<CardListMgr>.Instance.CheckLimitCard(true))
                return;
            if (mail.HasEquip() && PluginSingleton<ItemMgr>.Instance.CheckEquipLimit(true))
                return;
        }
        else
        {
            Debug.LogError("不存在的邮件sid：" + sid);
        }

        Session.session.Send(make_C0232_PickUpMail.Make(sid));
    }


    public void Send_PickUpAllMail()
    {
        Session.session.Send(make_C0234_PickUpAllMail.Make());
    }

    /// <summary>
    /// Counts mails whose pickUpTime is zero; for example, three held mails with one claimed gives
    /// 2.
    /// </summary>
    public int GetRemainMail()

    {
        int count = 0;
        foreach (MailInfo info in mailInfoList.Values)
        {
            if (info.pickUpTime == 0)
            {
                count++;
            }
        }
        return count;

    }
}
