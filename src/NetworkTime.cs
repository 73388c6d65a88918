/*
 * Asks a time server on the network for the current time. GetDateTime returns the server's time in
 * the local time zone, and throws NoServerFoundException (TimeManager.cs) when no server answers.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;

public class NetworkTime
{
    private readonly string timeServer = "http://worldtimeapi.org/api/timezone/Etc/UTC";

    public DateTime GetDateTime()
    {
        try
        {
            using (HttpClient client = new HttpClient())
            {
                client.Timeout = TimeSpan.FromSeconds(5);
                string text = client.GetStringAsync(timeServer).Result;
                Dictionary<string, object> data = MiniJSON.Json.Deserialize(text) as Dictionary<string, object>;
                return DateTimeOffset.FromUnixTimeSeconds((long)data["unixtime"]).LocalDateTime;
            }
        }
        catch (Exception ex)
        {
            throw new NoServerFoundException("No time server answered: " + timeServer, ex);
        }
    }
}
