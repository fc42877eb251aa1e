/*
 * Reports a named event over HTTP. UEvent stores the id, then a coroutine sends a GET request with
 * the device id, game version and event id, and logs the result.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Networking;
using System;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;
using TMPro;

public class EventMgr : MonoSingleton<EventMgr>
{
    private string EventId = "";

    /// <summary>
    /// 统计点击动作
    /// </summary>
    /// <param name="id"></param>
    public void UEvent(string id)
    {
        EventId = id;
        
        // The coroutine runs until its first yield right away, so the URL is built with this id
        // before another UEvent can change it.
        StartCoroutine("SendRequest_report");
    }

    private IEnumerator SendRequest_report()
    {
        string device = SystemInfo.deviceUniqueIdentifier;
        string version = GlobalConst.Version;
        string url = String.Format("https://stats.example/game/report.php?device={0}&version={1}&eventid={2}", device,version,EventId);
        Debug.Log(url);
        Uri uri = new Uri(url);
        UnityWebRequest webRequest = new UnityWebRequest(uri);
        // The request gives up after 5 seconds; failures are only logged.
        webRequest.timeout = 5;
        yield return webRequest.SendWebRequest();

        if (webRequest.isHttpError || webRequest.isNetworkError)
            Debug.LogError(webRequest.error);
        else
        {
            Debug.Log("请求成功--report");
        }
    }
}
