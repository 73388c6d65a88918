/*
 * Supplies the current time, using network time while the device is reachable and the local clock
 * otherwise. The network value is fetched at Awake and again on each return from offline. A
 * coroutine then moves it forward by five seconds every five seconds, so it can lag by up to five
 * seconds between steps.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Runtime.Serialization;

public class TimeManager : MonoBehaviour {

    NetworkTime networkTime;

    DateTime date= DateTime.Now;
    bool online = false;


    public void Awake()
    {
   
        networkTime = new NetworkTime();
        if(Application.internetReachability != NetworkReachability.NotReachable)
        {
            date = networkTime.GetDateTime();
        }
        StartCoroutine(timeAdd());
    }

    public static TimeManager getInstance()
    {
        return GameObject.Find("GameManager").GetComponent<TimeManager>();
    }

    public DateTime getTime()
    {
        // online starts false, so the first call fetches network time again even if Awake already
        // did.
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            if(!online)
            {
                date = networkTime.GetDateTime();
            }
            online = true;
            return date;
        }
        else
        {
            online = false;
            return DateTime.Now;
        }


        
    }

    IEnumerator timeAdd()
    {
        while(true)
        {
            yield return new WaitForSeconds(5);
            date = date.AddSeconds(5);
        }
    }
}

public class NoServerFoundException : Exception
{
    public NoServerFoundException()
    {
    }
    public NoServerFoundException(string message)
        : base(message)
    {
    }
    public NoServerFoundException(string message, Exception inner)
        : base(message, inner)
    {
    }
    protected NoServerFoundException(SerializationInfo info, StreamingContext context)
    {
    }
}
