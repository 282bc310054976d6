/*
 * Bridges each platform call to the running Android activity through Unity's JNI wrappers. Every
 * override looks up the UnityPlayer Java class, reads its static currentActivity, and calls a Java
 * method of the same name with the same argument. The int and string methods return the Java
 * result. Nothing is cached, so each call repeats the lookup, and the using blocks release the
 * local Java references before returning. getIPv6, BtnEnterGame and sendFaceBookSelectInfo are not
 * overridden here, so they keep the base class defaults.
 */
#define MJ_DEBUG

using UnityEngine;

public class CrystalForAndroid : TThirdPlatform
{
    /*
     SDK包通过反射的方式调用
     */
    /// <summary>
    /// SDK版本更新接口
    /// </summary>
    /// <returns>The SD kversion update.</returns>
    public override int processSDKVersionUpdate()
    {
        // The same two-step lookup is repeated in every method below, so a change to how the
        // activity is reached has to be made in each of them.
        using (AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            // currentActivity is read fresh on each call, so the call goes to whichever activity
            // is current at that moment.
            using (AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                // Call<int> needs a Java method named processSDKVersionUpdate on the activity that
                // takes no parameters and returns int. The value comes back unchanged, and its
                // meaning is set by the Java side.
                return obj_Activity.Call<int>("processSDKVersionUpdate");
            }
        }
    }

    /// <summary>
    /// SDK登陆
    /// </summary>
    public override void processSDKLogin()
    {
        using (AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                // The non-generic Call discards any Java return value. The method name and the
                // zero arguments must match a Java method on the activity.
                obj_Activity.Call("processSDKLogin");
            }
        }
    }

    /// <summary>
    /// sdk切换账号
    /// </summary>
    /// <param name="isSwitchAccount">If set to <c>true</c> is switch account.</param>
    public override void processSDKReLogin(int isSwitchAccount)
    {
        using (AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                // The value crosses JNI as a Java int, so the Java method must take an int
                // parameter, not a boolean, despite the wording of the doc comment.
                obj_Activity.Call("processSDKReLogin", isSwitchAccount);
            }
        }
    }

    /// <summary>
    /// 游戏返回登陆界面
    /// </summary>
    public override void processGameRetureLoginScreen()
    {
        using (AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                obj_Activity.Call("processGameRetureLoginScreen");
            }
        }
    }

    /// <summary>
    /// 用户进入游戏
    /// </summary>
    public override void processEnterCreationRole()
    {
        using (AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                obj_Activity.Call("processEnterCreationRole");
            }
        }
    }

    /// <summary>
    /// 账号相关信息，通知google服务器使用
    /// </summary>
    /// <param name="accountMSG">Account M.</param>
    public override void processEnterGame(string accountMSG)
    {
        using (AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                // The account string is handed over as a Java String with no formatting here; its
                // layout is whatever the Java method expects.
                obj_Activity.Call("processEnterGame", accountMSG);
            }
        }
    }

    public override void processUserLevelUp(int level)
    {
        using (AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                // The level is passed as-is; no range check is made on the C# side.
                obj_Activity.Call("processUserLevelUp", level);
            }
        }
    }

    public override int getSDKUserCenterAmount()
    {
        using (AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                // The count comes straight from Java on each call; nothing is cached on the C#
                // side.
                return obj_Activity.Call<int>("getSDKUserCenterAmount");
            }
        }
    }

    public override string getSDKUserCenterCententForIndex(int index)
    {
        using (AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                // The index is not checked against getSDKUserCenterAmount here, so any bounds
                // handling rests with the Java method.
                return obj_Activity.Call<string>("getSDKUserCenterCententForIndex", index);
            }
        }
    }

    public override void processSDKUserCenterForIndex(int index)
    {
        using (AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                obj_Activity.Call("processSDKUserCenterForIndex", index);
            }
        }
    }

    /// <summary>
    /// 是否支持调起第三方支付页面
    /// </summary>
    /// <returns>The is open platform screen.</returns>
    /// <param name="payMSG">Pay M.</param>
    public override int getIsOpenPlatformScreen(string payMSG)
    {
        using (AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                // The pay message goes out unchanged, and the int answer comes back as-is; this
                // class gives it no meaning.
                return obj_Activity.Call<int>("getIsOpenPlatformScreen", payMSG);
            }
        }
    }

    /// <summary>
    /// 设置支付订单ID
    /// </summary>
    /// <param name="orderID">Order I.</param>
    public override void setPlatformPayOrderID(string orderID)
    {
        using (AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                // The order ID is passed through unchanged; this class keeps no copy of it.
                obj_Activity.Call("setPlatformPayOrderID", orderID);
            }
        }
    }

    /// <summary>
    /// 发起第三方支付
    /// </summary>
    /// <param name="payMSG">Pay M.</param>
    public override void processPlatformPay(string payMSG)
    {
        using (AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                obj_Activity.Call("processPlatformPay", payMSG);
            }
        }
    }

    public override void processExitGame()
    {

        using (AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                // This only notifies Java; no Unity-side shutdown is done here.
                obj_Activity.Call("processExitGame");
            }
        }
    }

    public override void statisticalInterface(string statisticalStr)
    {

        using (AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                obj_Activity.Call("statisticalInterface", statisticalStr);
            }
        }
    }

    public override string getSDKConfig(string configStr)
    {
        using (AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                // This is a synchronous round trip: the Java method must return a String, which is
                // handed back unchanged.
                return obj_Activity.Call<string>("getSDKConfig", configStr);
            }
        }
    }

    /// <summary>
    /// 安卓本地推送
    /// </summary>
    /// <param name="content">Content.</param>
    public override void pushLocalNotification(string content)
    {
        using (AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                // The content is passed as one Java String; any parsing of it happens in Java.
                obj_Activity.Call("pushLocalNotification", content);
            }
        }
    }
}
