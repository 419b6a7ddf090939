using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// 网络请求: fetches a URL in a coroutine through WWW.
/// </summary>
public static class HttpManager
{
    /// <summary>
    /// Fetches url and then calls callback with the finished WWW, or with null when the request
    /// failed (the failure is logged). Run it with StartCoroutine.
    /// </summary>
    public static IEnumerator RequestURL(string url, Action<WWW> callback)
    {
        WWW www = new WWW(url);
        yield return www;
        if (string.IsNullOrEmpty(www.error))
        {
            if (callback != null)
            {
                callback(www);
            }
        }
        else
        {
            Debuger.LogWarning("HttpManager: request to " + url + " failed: " + www.error);
            if (callback != null)
            {
                callback(null);
            }
        }
    }
}
