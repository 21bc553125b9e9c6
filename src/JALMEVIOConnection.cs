using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using System.Text.RegularExpressions;

/// <summary>
/// Sends a form request and reports the body or an "error,reason" string to the callback.
/// </summary>
public class JALMEVIOConnection : MonoBehaviour
{
	/// <summary>
	/// DRサーバー通信処理
	/// </summary>
	/// <param name="url">通信URL</param>
	/// <param name="form">送信データ</param>
	/// <param name="callback">受信処理</param>
	public void Connection(string url, WWWForm form, Action<string> callback)
	{
		StartCoroutine(Connecting(url, form, callback));
	}

	/// <summary>
	/// 通信処理コルーチン
	/// </summary>
	/// <param name="url">通信URL</param>
	/// <param name="form">送信データ</param>
	/// <param name="callBackFunc">受信処理</param>
	/// <returns></returns>
	IEnumerator Connecting(string url, WWWForm form, Action<string> callBackFunc)
	{
		var www = new WWW(url, form);
		// The request object exists before this check, so an offline device still starts it, disposes
		// it and gets the callback at once.
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			www.Dispose();
			callBackFunc("error,internet_not_reacable");
			yield break;
		}
		
		float startTime = Time.time;
		bool bTimeout = false;
		
		while (!bTimeout)
		{
			if (www.isDone)
				break;
			
			float currentTime = Time.time;
			// Gives up after 15 seconds of game time and disposes the request.
			if ((currentTime - startTime) > 15f)
			{
				bTimeout = true;
				break;
			}
			yield return 0;
		}
		
		if (bTimeout)
		{
			www.Dispose();
			callBackFunc("error,time_out");
			yield break;
		}
		
		// Resolution and reachability failures map to internet_ploblem, 400 to bad_request, and
		// anything else to service_unavailable.
		if (www.error != null)
		{
			//接続不可能
			Regex regx = new Regex("Could not resolve host");
			if (regx.IsMatch(www.error))
			{
				callBackFunc("error,internet_ploblem");
				yield break;
			}
			//Internet接続ない
			regx = new Regex(" Network is unreachable");
			if (regx.IsMatch(www.error))
			{
				callBackFunc("error,internet_ploblem");
				yield break;
			}
			//Bad Request
			regx = new Regex("400 Bad Request");
			if (regx.IsMatch(www.error))
			{
				callBackFunc("error,bad_request");
				yield break;
			}
			//Service Unavailable
			regx = new Regex("No address associated with hostname");
			if (regx.IsMatch(www.error))
			{
				callBackFunc("error,internet_ploblem");
				yield break;
			}
			callBackFunc("error,service_unavailable");
			yield break;
		}
		
		// An empty body with no error is handed on too, so the caller always gets an answer.
		if (www.error == null)
		{
			callBackFunc(www.text);
			yield break;
		}
	}
}
