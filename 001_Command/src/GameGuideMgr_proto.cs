/*
 * Carries guide state over the network: OnLoadGuideData applies the server's group, trigger and
 * finish lists through SetGuideData, and Send_SaveGuideData writes the current values back.
 */
using UnityEngine;
using CrystalNetClient;
using c2g;

public partial class GameGuideMgr
{
    /// <summary>
    /// 收到后台发送的引导单元
    /// </summary>
    /// <param name="msg"></param>
    private void OnLoadGuideData(NetworkPacket msg)
    {
        var dat = msg.GetPacketData<S_LoadClientGuide.data>();
        SetGuideData(dat.groupId, dat.triggerList, dat.finishList);
        // Set after SetGuideData, so the data is applied once the flag is true.
        isRevGuideData = true;
    }

    /// <summary>
    /// 后台回复客户端已保存
    /// </summary>
    /// <param name="msg"></param>
    private void OnSaveGuideData(NetworkPacket msg)
    {
    }
    /// <summary>
    /// 请求引导数据
    /// </summary>
    public void Send_RequireGuideData()
    {
        Session.session.Send(
            make_C0219_LoadClientGuide.Make(
                ));
    }
    /// <summary>
    /// 保存引导数据
    /// </summary>
    public void Send_SaveGuideData()
    {
        // Lists are joined with semicolons, e.g. [101, 205] gives "101;205" and an empty list
        // gives ""; finish is sent before trigger, the reverse of SetGuideData's order.
        System.Collections.Generic.List<string> fs = new System.Collections.Generic.List<string>();
        for(int i = 0; i < finishList.Count; i++)
        {
            fs.Add(finishList[i].ToString());
        }
        System.Collections.Generic.List<string> ts = new System.Collections.Generic.List<string>();
        for(int i = 0; i < triggerList.Count; i++)
        {
            ts.Add(triggerList[i].ToString());
        }
        Session.session
            .Send(
                make_C021a_SaveClientGuide.Make(
                    curGroup,
                    string.Join(";", fs.ToArray()),
                    string.Join(";",ts.ToArray())));
    }
}
