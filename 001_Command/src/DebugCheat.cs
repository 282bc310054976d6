using UnityEngine;
using c2g;

public class DebugCheat : MonoBehaviour {
    public static bool isOpen = false;
    float lastEnter = 0f;
    string cheatString = string.Empty;
    string recordString = string.Empty;
    Vector2 scrollValue = Vector2.zero;
    int boxHeight = 300;

    private void Awake()
    {
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(NetProtoKind.eNetLogic_client, 3, GetCheatResult);
    }
    private void OnDestroy()
    {
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(NetProtoKind.eNetLogic_client, 3, GetCheatResult);
    }
    private void OnGUI()
    {
        if (!isOpen)
            return;
        Show_Open();
    }
    private void Update()
    {
        
    }
    private void Show_Open()
    {
        int toggle_x = Screen.width - 90 - 60;

        int toggle_y = 10;
        int toggle_width = 100;
        int toggle_height = (40 * Screen.height / 640);

        if (GUI.Button(new Rect(toggle_x, toggle_y, toggle_width, toggle_height), "Close"))
        {
            isOpen = false;
        }

        toggle_y += toggle_height;

        GUILayout.BeginHorizontal();
        {
            GUILayout.Space(toggle_x - 200);
            GUILayout.BeginVertical();
            {
                GUILayout.Space(toggle_y);
                scrollValue = GUILayout.BeginScrollView(scrollValue, false, true, GUILayout.Width(toggle_width + 200), GUILayout.Height(boxHeight));
                {
                    GUILayout.TextArea(recordString);
                }
                GUILayout.EndScrollView();
            }
            GUILayout.EndVertical();
        }
        GUILayout.EndHorizontal();
        
        toggle_y += boxHeight;
        GUI.Label(new Rect(toggle_x - 150, toggle_y, toggle_width, toggle_height), "命令:");
        cheatString = GUI.TextField(new Rect(toggle_x - 100, toggle_y, toggle_width + 100, toggle_height), cheatString);
        toggle_y += toggle_height;
        if (GUI.Button(new Rect(toggle_x, toggle_y, toggle_width, toggle_height), "Send"))
        {
            SendCheatMessage(cheatString);
        }
        toggle_y += toggle_height;
        if (GUI.Button(new Rect(toggle_x, toggle_y, toggle_width, toggle_height), "Clear"))
        {
            recordString = string.Empty;
        }
#if !(UNITY_IOS || UNITY_ANDROID)
        if(Time.time - lastEnter > 0.3f && Event.current.keyCode == KeyCode.Return)
        {
            lastEnter = Time.time;
            SendCheatMessage(cheatString);
        }
#endif
    }
    
    private void GetCheatResult(CrystalNetClient.NetworkPacket _msg)
    {
        c2g.S_GMCmd.data dataMsg = _msg.GetPacketData<c2g.S_GMCmd.data>();
        Debug.Log(dataMsg.res);
        dataMsg.res = dataMsg.res.Insert(0, "from server:\n");
        recordString += dataMsg.res + "\n";
        scrollValue = new Vector2(1, 1);
    }
    private void SendCheatMessage(string _cheat)
    {
        Launch.session.Send(make_C0103_GMCmd.Make(_cheat));
        _cheat = _cheat.Insert(0, "from client:\n");
        recordString += _cheat + "\n";
    }
}
