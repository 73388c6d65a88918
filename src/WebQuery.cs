/*
 * Runs HTTP GET requests and image downloads as coroutines on the GameManager object and returns
 * results through callbacks. Both kinds share one running flag. A request marked blockMultiTask is
 * dropped while any other request is in progress, while unmarked requests start anyway. Each
 * request checks reachability and polls until it finishes or times out. It then calls the success
 * or error callback and clears the flag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WebQuery : MonoBehaviour
{
    // true if some query is already running
    private bool running = false;

    private void Start()
    {

    }

    public static WebQuery getInstance()
    {
        return GameObject.Find("GameManager").GetComponent<WebQuery>();
    }


    public void sendQuery(string url, Action<string> successCallback, Action<string> errorCallback, bool blockMultiTask)
    {
        // A dropped request calls neither callback, so the caller gets no result at all.
        if (blockMultiTask && running)
        {
            print("Skipping query...");
            return;
        }

        StartCoroutine(webCoroutine(url, successCallback, errorCallback, blockMultiTask));
    }

    public void downloadSprite(string url, Action<Sprite> successCallback, Action<string> errorCallback, bool blockMultiTask)
    {
        if (blockMultiTask && running)
        {
            print("Skipping query...");
            return;
        }

        StartCoroutine(downloadImage(url, successCallback, errorCallback, blockMultiTask));
    }

    
    /// <summary>
    /// successCallback is called without a null check, so it must be supplied. errorCallback may be
    /// null.
    /// </summary>
    private IEnumerator webCoroutine(string url, Action<string> successCallback, Action<string> errorCallback, bool blockMultiTask)
    {
        running = true;

        // sleep to avoid any frame freezes caused by coroutine
        yield return new WaitForSeconds(0.01f);

        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            Debug.Log("Sending query " + url);
            // Time.time follows scaled game time, so the 7-second timeout lasts longer if
            // timeScale is lowered and does not advance while it is zero.
            float time = Time.time;

            WWW www = new WWW(url);

            while (!www.isDone)
            {
                // A timeout reports the same "internet not available" message as an unreachable
                // network, so callers cannot tell the two apart.
                if (Time.time - time > 7)
                {
                    print("Connection timeout - " + url);
                    www.Dispose();
                    www = null;
                    if (errorCallback != null)
                        errorCallback("internet not available");
                    running = false;
                    yield break;
                }

                yield return null;
            }
            yield return www;

            if (www.error == null)
            {
                successCallback(www.text);              
            }
            else
            {
                Debug.LogError("Query fail: " + www.error);
                if (errorCallback != null)
                    errorCallback(www.error);     

                // running stays true during this short pause, so blocking requests started
                // meanwhile are dropped.
                yield return new WaitForSeconds(0.1f);
            }

            www.Dispose();       
            www = null;
            running = false;
        }
        else
        {
            Debug.Log("Query fail. Internet is not available.");

            if (errorCallback != null)
                errorCallback("internet not available");

            running = false;
        }
    }

    private IEnumerator downloadImage(string url, Action<Sprite> successCallback, Action<string> errorCallback, bool blockMultiTask)
    {
        running = true;
        yield return new WaitForSeconds(0.01f);
        print("Downloading image from " + url);

        if (Application.internetReachability !=  NetworkReachability.NotReachable)
        {
            float time = Time.time;

            WWW www = new WWW(url);

            while (!www.isDone)
            {
                // Images get an 8-second limit, one second more than text queries.
                if (Time.time - time > 8)
                {
                    print("Connection timeout - " + url);
                    www.Dispose();
                    www = null;
                    if (errorCallback != null)
                        errorCallback("internet not available");
                    running = false;
                    yield break;
                }

                yield return null;
            }
            yield return www;

            if (www.error == null)
            {
                // A response with no error but no texture is passed to errorCallback instead.
                if (www.texture != null)
                {
                    Debug.Log("Image downloaded. Time: " + (Time.time - time));
                    successCallback(ImageHelper.toSprite(www.texture));
                }
                else
                {
                    if (errorCallback != null)
                        errorCallback("no image in this url");
                }
            }
            else
            {
                Debug.LogError("Query fail: " + www.error);
                if (errorCallback != null)
                    errorCallback(www.error);
                yield return new WaitForSeconds(0.1f);
            }
            www.Dispose();
            www = null;
            running = false;
        }
        else
        {
            Debug.Log("Query fail. Internet is not available.");

            if (errorCallback != null)
                errorCallback("internet not available");

            running = false;
        }
    }
}
