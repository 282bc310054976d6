/*
 * Runs the login scene: once the base stage setup finishes and one more frame passes, it shows the
 * login window and starts LoginMgr's login flow.
 */
using UnityEngine;
using System.Collections;

public class LoginStage : Stage
{
	public LoginStage()
	{

	}

    public static LoginStage inst = null;

    void Awake()
    {
        // A later instance fails the debug assert and returns before base.Awake, leaving inst
        // unchanged.
        mgDebug.Assert(inst == null);
        if (inst != null)
            return;
        base.Awake();
        inst = this;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }

    protected override IEnumerator OnPreRun()
    {
        yield return CoDelegator.Coroutine(base.OnPreRun());

        yield return null;

        BaseWindowWrapper<EnterGameWindow>.instance.ShowLogin();

        Singleton<LoginMgr>.Instance.StartLogin();
    }

    protected override void OnPrePause()
    {
        
    }

    protected override void OnPreResume()
    {

    }
}
