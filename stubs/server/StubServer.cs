// Stub server standing in for the game's web services: settings, Steam market, jackpot pool, rates, time and images.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;

namespace StubServer
{
    public class StubServer
    {
        public string settingsFile;
        public string ratesFile;
        private readonly string gameDataDir;
        private Catalogue catalogue;
        private TcpListener listener;

        public StubServer(string gameDataDir, string settingsFile, string ratesFile)
        {
            this.gameDataDir = gameDataDir;
            this.settingsFile = settingsFile;
            this.ratesFile = ratesFile;
        }

        // Load the catalogue, bind a free port on 127.0.0.1 and accept in the background.
        public int start()
        {
            catalogue = new Catalogue(gameDataDir);
            listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            new Thread(acceptLoop) { IsBackground = true }.Start();
            return ((IPEndPoint)listener.LocalEndpoint).Port;
        }

        public void stop()
        {
            listener?.Stop();
        }

        private void acceptLoop()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return;
                }
                new Thread(() => serve(client)) { IsBackground = true }.Start();
            }
        }

        private class Response
        {
            public int status = 200;
            public string type = "application/json";
            public byte[] body;
        }

        private void serve(TcpClient client)
        {
            using (client)
            {
                try
                {
                    NetworkStream stream = client.GetStream();
                    BufferedStream input = new BufferedStream(stream);
                    string[] request = readLine(input).Split(' ');
                    string host = "";
                    for (string line = readLine(input); line.Length > 0; line = readLine(input))
                    {
                        if (line.StartsWith("Host:", StringComparison.OrdinalIgnoreCase))
                        {
                            host = line.Substring(5).Trim();
                        }
                    }
                    string target = request.Length > 1 ? request[1] : "/";
                    Response r = route(target);
                    string reason = r.status == 200 ? "OK" : r.status == 404 ? "Not Found" : "Internal Server Error";
                    string head = "HTTP/1.1 " + r.status + " " + reason + "\r\nContent-Type: " + r.type
                        + "\r\nContent-Length: " + r.body.Length + "\r\nDate: " + DateTime.UtcNow.ToString("R")
                        + "\r\nConnection: close\r\n\r\n";
                    stream.Write(Encoding.ASCII.GetBytes(head));
                    stream.Write(r.body);
                    stream.Flush();
                    string url = target.StartsWith("/") ? "http://" + host + target : target;
                    Console.Error.WriteLine(request[0] + " " + url + " " + r.status);
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine("connection error: " + e.Message);
                }
            }
        }

        // One CRLF-terminated header line (bytes as Latin-1).
        private static string readLine(Stream stream)
        {
            StringBuilder sb = new StringBuilder();
            for (int b = stream.ReadByte(); b >= 0 && b != '\n'; b = stream.ReadByte())
            {
                if (b != '\r')
                {
                    sb.Append((char)b);
                }
            }
            return sb.ToString();
        }

        // Route by path, ignoring scheme and host of an absolute-form target.
        private Response route(string target)
        {
            int scheme = target.IndexOf("://", StringComparison.Ordinal);
            if (scheme >= 0)
            {
                int slash = target.IndexOf('/', scheme + 3);
                target = slash < 0 ? "/" : target.Substring(slash);
            }
            int q = target.IndexOf('?');
            string path = q < 0 ? target : target.Substring(0, q);
            Dictionary<string, string> query = parseQuery(q < 0 ? "" : target.Substring(q + 1));
            try
            {
                if (path.EndsWith("/RoboticaBallWeb/opener.json") || path.EndsWith("/RoboticaBallWeb/openerWindows.json"))
                {
                    string today = DateTime.Now.ToString("dd/MM", CultureInfo.InvariantCulture);
                    return text(File.ReadAllText(settingsFile).Replace("{today}", today));
                }
                if (path == "/market/priceoverview/")
                {
                    return marketPrice(query.GetValueOrDefault("market_hash_name"));
                }
                if (path == "/cheap_expensive")
                {
                    return jackpotPool(number(query, "limit"), number(query, "expensive_treshold"), number(query, "expensive_count"));
                }
                if (path == "/latest")
                {
                    // The rates are read from a fixed file on each request rather than coming from
                    // live exchange rates.
                    return text(File.ReadAllText(ratesFile));
                }
                if (path == "/api/timezone/Etc/UTC")
                {
                    // Only unixtime and utc_datetime are returned. The public time service also
                    // sends fields such as the timezone and day of week, which this stub leaves
                    // out.
                    DateTimeOffset now = DateTimeOffset.UtcNow;
                    return text("{\"unixtime\":" + now.ToUnixTimeSeconds() + ",\"utc_datetime\":\"" + now.ToString("yyyy-MM-dd'T'HH:mm:ss.ffffff'+00:00'", CultureInfo.InvariantCulture) + "\"}");
                }
                // Any .png or .jpg path gets a 16x16 PNG of one colour taken from a hash of the
                // path, served as image/png even for .jpg, instead of the real picture.
                if (path.EndsWith(".png") || path.EndsWith(".jpg"))
                {
                    return new Response { type = "image/png", body = png(Catalogue.hash(path)) };
                }
                return new Response { status = 404, type = "text/plain", body = Encoding.UTF8.GetBytes("Not Found") };
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("error: " + e.Message);
                return failure();
            }
        }

        private static Response failure()
        {
            return new Response { status = 500, body = Encoding.UTF8.GetBytes("{\"success\":false}") };
        }

        private static Response text(string s)
        {
            return new Response { body = Encoding.UTF8.GetBytes(s) };
        }

        private static Dictionary<string, string> parseQuery(string query)
        {
            Dictionary<string, string> result = new Dictionary<string, string>();
            foreach (string pair in query.Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = pair.IndexOf('=');
                string key = WebUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq));
                result[key] = WebUtility.UrlDecode(eq < 0 ? "" : pair.Substring(eq + 1));
            }
            return result;
        }

        private static double number(Dictionary<string, string> query, string key)
        {
            return double.TryParse(query.GetValueOrDefault(key), NumberStyles.Float, CultureInfo.InvariantCulture, out double v) && double.IsFinite(v) ? v : 0;
        }

        private Response marketPrice(string name)
        {
            if (!catalogue.parse(name, out Item item, out int wear, out bool statTrak, out bool souvenir))
            {
                return failure();
            }
            // Unlike the Steam market endpoint, which reports real listings, the lowest price here
            // is always the median less five percent. The volume is 3 to 2002, taken from a hash
            // of the name, so the same name always gets the same answer.
            double p = Catalogue.price(item, wear, statTrak, souvenir);
            long volume = 3 + Catalogue.hash(name) % 2000;
            return text("{\"success\":true,\"lowest_price\":\"" + Catalogue.euro(Catalogue.cents(p * 0.95))
                + "\",\"volume\":\"" + volume + "\",\"median_price\":\"" + Catalogue.euro(p) + "\"}");
        }

        // Random distinct cheap (< threshold USD) and expensive (>= threshold USD) items.
        private Response jackpotPool(double limit, double threshold, double expensiveCount)
        {
            double usd = 1.0;
            using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(ratesFile)))
            {
                if (doc.RootElement.TryGetProperty("rates", out JsonElement rates) && rates.TryGetProperty("USD", out JsonElement u))
                {
                    usd = u.GetDouble();
                }
            }
            List<string> cheap = new List<string>();
            List<string> expensive = new List<string>();
            HashSet<string> used = new HashSet<string>();
            for (int attempt = 0; attempt < 50000 && catalogue.items.Count > 0 && (cheap.Count < limit || expensive.Count < expensiveCount); attempt++)
            {
                Item item = catalogue.items[Random.Shared.Next(catalogue.items.Count)];
                int wear = Random.Shared.Next(Catalogue.wears.Length);
                bool statTrak = item.rarity < 6 && Random.Shared.NextDouble() < 0.1;
                double value = Math.Round(Catalogue.price(item, wear, statTrak, false) * usd, 2, MidpointRounding.AwayFromZero);
                List<string> list = value < threshold ? cheap : expensive;
                string name = (statTrak ? "StatTrak " : "") + item.weapon + " | " + item.skin + " (" + Catalogue.wears[wear] + ")";
                if (list.Count < (value < threshold ? limit : expensiveCount) && used.Add(name))
                {
                    list.Add("{" + JsonSerializer.Serialize(name) + ":{\"value\":" + value.ToString("0.00", CultureInfo.InvariantCulture) + "}}");
                }
            }
            return text("{\"cheap\":[" + string.Join(",", cheap) + "],\"expensive\":[" + string.Join(",", expensive) + "]}");
        }

        // 16x16 RGBA PNG in one solid colour.
        private static byte[] png(uint colour)
        {
            byte[] pixels = new byte[16 * 16 * 4];
            for (int i = 0; i < pixels.Length; i++)
            {
                pixels[i] = i % 4 == 3 ? (byte)255 : (byte)(colour >> (8 * (i % 4)));
            }
            MemoryStream stream = new MemoryStream();
            new StbImageWriteSharp.ImageWriter().WritePng(pixels, 16, 16, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream);
            return stream.ToArray();
        }
    }
}
