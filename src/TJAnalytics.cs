/*
 * Sends analytics events as HTTP GET requests. Each event is serialized to JSON with a timestamp
 * and joined with device and account JSON into a query string. A coroutine then fetches that
 * string and only logs the server's reply or error. Account info is rebuilt for every send, while
 * device info is cached after the first one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Net.NetworkInformation;

/// <summary>//版本 0.1.0
/// 统计脚本主类，所有事件通过调用此类函数来进行，
/// 此类控制事件的发送.
/// </summary>
public class TJAnalytics : MonoSingleton<TJAnalytics>
{
    /// <summary>//日志URL
    /// 默认日志url，最后会替换为动态地址.
    /// </summary>
    public const string TJLogUrl = "http://stat.analytics.example:8010/log/index?";
    //设备信息
    private TJDevice DeviceInfo = new TJDevice();
    //账户信息
    private TJAccount AccountInfo = new TJAccount();
    //版本信息
    public const string Version = "0.1.0";
    //事件日志
    private List<Dictionary<string, object>> Logs = new List<Dictionary<string, object>>();



    #region API

    #region EventAPI
    /// <summary>
    /// 账户登录失败事件函数.
    /// </summary>
    /// <param name="account">账户名称</param>
    /// <param name="errorCode">错误码</param>
    public void  OnLoginEvent(string account,int errorCode)
    {
        // The account reaches the sent user info, which is built again for each log.
        AccountInfo.Account = account;
        // Passes no event parameters, so the event name maps to null in the JSON, and the error
        // code is also sent as the errInfo text.
        OnEvent("loginfailed", null, 1, errorCode.ToString());

    }

    #endregion
    #region LogAPI
    /// <summary>//
    /// 事件API，重载用于辅助方便理解.
    /// </summary>
    /// <param name="eventName">Event name.</param>
    /// <param name="eventParam">Event parameter.</param>
    /// <param name="errCode">Error code.</param>
    /// <param name="errInfo">Error info.</param>
	
    public void OnEvent(string eventName, Dictionary<string, string> eventParam = null, int errCode = 0, string errInfo = null)
    {
        Dictionary<string, object> tempdict = new Dictionary<string, object>();
        // Each log object holds exactly two keys: the timestamp, and the event name whose value is
        // the parameter dictionary.
        tempdict.Add("time", System.DateTime.Now);
        tempdict.Add(eventName, eventParam);
        Send(MiniJSON.Json.Serialize(tempdict), errCode, errInfo);
    }
    #endregion

    #endregion
    #region Method
    /// <summary>
    /// 获取设备IP.
    /// </summary>
    /// <returns>The device IP.</returns>
    public static string GetDeviceIp()
    {
        string localIP = string.Empty;
        NetworkInterface[] fNetworkCards = NetworkInterface.GetAllNetworkInterfaces();
        foreach (NetworkInterface card in fNetworkCards)
        {
            if (card.Supports(NetworkInterfaceComponent.IPv4))
            {
                UnicastIPAddressInformationCollection cCollection = card.GetIPProperties().UnicastAddresses;

                if (cCollection.Count > 0)
                {
                    foreach (UnicastIPAddressInformation c in cCollection)
                    {

                        // Every matching IPv4 address overwrites localIP, so the last one found
                        // across all interfaces is returned; if there is none, the result is the
                        // empty string.
                        if (c.Address.AddressFamily == AddressFamily.InterNetwork)
                        {
                            localIP = c.Address.ToString();
                        }

                    }
                }
            }
        }
        return localIP;

    }
    /// <summary>
	/// 发送log
	/// </summary>
	/// <param name="logString">Log string.</param>
	/// <param name="errCode">Error code.</param>
	/// <param name="errInfo">Error info.</param>
	private void Send(string logString, int errCode = 0, string errInfo = null)
    {
        // Escaping happens later in SendLog. A null errInfo adds nothing, so a call with errCode 0
        // ends in "&errCode=0&errInfo=".
        string temp = "deviceInfo=" + DeviceInfo.GetDeviceInfo() + "&userInfo="
            + AccountInfo.GetAccountInfo() + "&operateInfo="
            + logString + "&errCode=" + errCode + "&errInfo="
            + errInfo;
        Debug.Log("content : " + temp);
        // The coroutine runs on this MonoBehaviour, so the request stops if the object is
        // destroyed or deactivated.
        base.StartCoroutine(SendLog(temp));
    }
    #endregion
    #region Core function
    /// <summary>
	/// 发送日志函数。
	/// </summary>
	/// <returns>描述</returns>
	/// <param name="logString">发送字符串.</param>
	IEnumerator SendLog(string logString)
    {
        // A URL saved in PlayerPrefs under "TJLogUrl" overrides the default constant; the base
        // ends in "?", so the query string follows directly.
        string URL = System.Uri.EscapeUriString(PlayerPrefs.GetString("TJLogUrl", TJLogUrl) + logString);

        WWW req = new WWW(URL);

		// Yielding the WWW suspends the coroutine until the request completes or fails.
		yield return req;
        if (req.error != null)
        {
            Debug.Log("connect error: " + req.error);
        }
        else
        {
            Debug.Log("发送内容：" + req.text);
        }
    }

      
    #endregion
}
