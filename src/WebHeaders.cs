/*
 * Builds HTTP headers that ask for JSON and send a mobile-browser user agent containing the
 * device's operating system and model.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class WebHeaders
{
    private static StringBuilder builder;

    public static string getUserAgent()
    {
        // A new builder is created on each call, with 256 initial and 8192 maximum capacity.
        // Clearing it afterwards leaves the static builder empty between calls.
        builder = new StringBuilder(256, 8192);
        string model = SystemInfo.deviceModel;
        string compabilityMode = "compatible";
        string opsys = SystemInfo.operatingSystem;

        builder.Append("Mozilla/5.0 (");
        builder.Append(compabilityMode);
        builder.Append("; MSIE 10.0; ");
        builder.Append(opsys);
        builder.Append("; Trident/6.0; IEMobile/10.0; ARM; Touch; "+model+" )");

        string s = builder.ToString();
        builder.Length = 0;

        return s;
    }

    public static Dictionary<string, string> getHeaders()
    {
        Dictionary<string, string> h = new Dictionary<string, string>();
        h.Add("Accept", "application/json");
        h.Add("User-Agent", getUserAgent());

        return h;
    }
}
