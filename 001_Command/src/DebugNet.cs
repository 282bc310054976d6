/*
 * Draws a debug overlay for network and login settings with Unity's immediate-mode GUI, but only
 * while the static isOpen flag is set. Its static properties read and write LocalSave keys, so
 * toggles and text fields persist between runs, and the two warning toggles also update the
 * mgDebug print flags. The right column edits the center server address in Config and can log out
 * or connect the MJ session. The left column edits forced server values and hands them to
 * LoginMgr.DebugLoginSever.
 */
using UnityEngine;

public class DebugNet : MonoBehaviour
{
    /// <summary>
    /// Shared by all instances; OnGUI draws nothing until it is true, and the Close button sets it
    /// back to false.
    /// </summary>
    public static bool isOpen = false;

    public static bool Warning_Recv
    {
        get { return LocalSave.GetBool("Warning_Recv"); }
        // Writing both saves the value and switches mgDebug.Print_Rev so it takes effect at once;
        // reading returns only the saved value.
        set
        {
            LocalSave.SetBool("Warning_Recv", value);
            mgDebug.Print_Rev = value;
        }
    }
    public static bool Warning_Send
    {
        get { return LocalSave.GetBool("Warning_Send"); }
        set
        {
            LocalSave.SetBool("Warning_Send", value);
            mgDebug.Print_Send = value;
        }
    }
    public static string Force_ServerIP { 
        get { return LocalSave.GetString("Force_ServerIP"); }
        set { LocalSave.SetString("Force_ServerIP", value); }
    }
    public static string Force_ServerPort { 
        get { return LocalSave.GetString("Force_ServerPort"); }
        set { LocalSave.SetString("Force_ServerPort", value); }

    }
    public static string Force_UserName { 
        get { return LocalSave.GetString("Force_UserName"); }
        set { LocalSave.SetString("Force_UserName", value); }

    }
    public static string Force_Pid { 
        get { return LocalSave.GetString("Force_Pid"); }
        set { LocalSave.SetString("Force_Pid", value); }

    }
    
    /// <summary>
    /// Stored as an int, unlike the other forced values, which are strings.
    /// </summary>
    public static int Server_Pid
    {
        get { return LocalSave.GetInt("Server_Pid"); }
        set { LocalSave.SetInt("Server_Pid", value); }
    }

    public static string Force_LoginPsw { 
        get { return LocalSave.GetString("Force_LoginPsw"); }
        set { LocalSave.SetString("Force_LoginPsw", value); }

    }

    /// <summary>
    /// Unity calls OnGUI several times per frame for layout and input events, so the whole panel is
    /// rebuilt on every call.
    /// </summary>
    public void OnGUI()//Unity UI Event
    {
        if (!isOpen)
        {
            return;
        }
        Show_Open();
    }

    private void Show_Open()
    {
        int x = Screen.width - 150;
        int y = 10;
        int width = 100;
        // Row height scales with screen height against a base of 640, for example 40 * 1280 / 640
        // = 80 on a 1280-pixel-high screen; integer division drops any fraction.
        int height = 40 * Screen.height / 640;

        if (GUI.Button(new Rect(x, y, width, height), "Close"))
        {
            isOpen = false;
        }
        // The second increment leaves one empty row below Close.
        y += height;
        //下列都是值设定的
        y += height;

        // Because the result is assigned on every GUI pass, LocalSave and mgDebug are written each
        // time, even when the toggle did not change.
        Warning_Recv = GUI.Toggle(new Rect(x, y, width, height), Warning_Recv, "Warning_Recv");
        y += height;
        Warning_Send = GUI.Toggle(new Rect(x, y, width, height), Warning_Send, "Warning_Send");
        y += height;

        if (GUI.Button(new Rect(x, y, width, height), "SendSign"))
        {
            Singleton<ClientVersionMgr>.Instance.SendDynamicKey();
        }
        y += height;

        if (GUI.Button(new Rect(x, y, width, height), "ClearCacheUser"))
        {
            Singleton<Account_MJ>.Instance.ClearRecord();
        }
        y += height;

        if (GUI.Button(new Rect(x, y, width, height), "RestIpPort"))
        {
            // Takes only dev_serverIP from the Config_Dev asset in Resources; the port is reset to
            // the fixed string "8000".
            Config cfg = Resources.Load("Config/Config_Dev") as Config;
            Config.Center_IP = cfg.dev_serverIP;
            Config.Center_PORT = "8000";
        }
        y += height;

        GUI.Label(new Rect(x, y, width, height), "IP:   ");
        Config.Center_IP = GUI.TextField(new Rect(x + 40, y, width, height), Config.Center_IP);
        y += height;

        GUI.Label(new Rect(x-30, y, width, height), "MJ PORT: ");
        Config.Center_PORT = GUI.TextField(new Rect(x + 40, y, width, height), Config.Center_PORT);
        y += height;

        if (GUI.Button(new Rect(x, y, width, height), "DissConnect"))
        {
            Launch.MJSession.Logout();
        }
        y += height;

        if (GUI.Button(new Rect(x, y, width, height), "Connect"))
        {
            Launch.MJSession.Connect(Config.Center_IP, Config.Center_PORT);
        }

         // The second column starts 350 pixels from the right edge and restarts near the top, with
         // each label on its own row above its field.
         x = Screen.width - 350;
         y = 10;
         width = 100;
         height = 40 * Screen.height / 640;
        y += height;

        GUI.Label(new Rect(x, y, width * 2, height), "Force_ServerIP:");
        y += height;
        Force_ServerIP = GUI.TextField(new Rect(x + 40, y, width * 2, height), Force_ServerIP);
        y += height;

        GUI.Label(new Rect(x - 30, y, width, height), "Force_ServerPort:");
        y += height;
        Force_ServerPort = GUI.TextField(new Rect(x + 40, y, width * 2, height), Force_ServerPort);
        y += height;

        GUI.Label(new Rect(x - 30, y, width, height), "Force_Cid:");
        y += height;
        Force_Pid = GUI.TextField(new Rect(x + 40, y, width * 2, height), Force_Pid);
        y += height;

        GUI.Label(new Rect(x - 30, y, width, height), "Server_Pid:");
        y += height;
        int serverPid;
        // The field shows the stored int; text that fails to parse leaves Server_Pid unchanged, so
        // typing letters has no effect.
        if (int.TryParse(GUI.TextField(new Rect(x + 40, y, width * 2, height), Server_Pid.ToString()), out serverPid))
        {
            Server_Pid = serverPid;
        }
        y += height;

        GUI.Label(new Rect(x - 30, y, width, height), "Force_LoginPsw:");
        y += height;
        Force_LoginPsw = GUI.TextField(new Rect(x + 40, y, width * 2, height), Force_LoginPsw);
        y += height;

        if (GUI.Button(new Rect(x, y, width, height), "Force_Login"))
        {
            // Only the forced IP, the forced port and Server_Pid are passed; Force_Pid and
            // Force_LoginPsw are not used in this call.
            Singleton<LoginMgr>.Instance.DebugLoginSever(Force_ServerIP, Force_ServerPort, Server_Pid);
        } 

    }
}
