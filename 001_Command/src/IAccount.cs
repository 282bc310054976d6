/*
 * Account contract: init, clear, login or relogin with a callback, and logout.
 */
using UnityEngine;
using System;

public interface IAccount
{
	void Init();
	void Clear();

    void StartLogin(Action<string,Int64, string> callback);
	void ReLogin(Action<string, Int64, string> callback);
    void Logout();
}
