/// <summary>
/// Listener of the WinMsg and OnTimeMsg buses: receives the arguments the sender passed.
/// </summary>
public delegate void BroadcastCallBack(params object[] _objs);
