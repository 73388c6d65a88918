// Stub server standing in for the game's web services: item catalogue and Steam market prices.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace StubServer
{
    public record Item(string weapon, string skin, int rarity);

    public class Catalogue
    {
        public static readonly string[] wears = { "Factory New", "Minimal Wear", "Field-Tested", "Well-Worn", "Battle-Scarred" };
        private static readonly double[] wearFactors = { 1.6, 1.25, 1.0, 0.85, 0.7 };
        private static readonly double[] basePrices = { 0.04, 0.08, 0.15, 0.90, 4.50, 18.00, 120.00 };

        public readonly List<Item> items = new List<Item>();
        private readonly Dictionary<string, Item> byName = new Dictionary<string, Item>(StringComparer.OrdinalIgnoreCase);

        // Load <dir>/cases/*.json (rarity from file) and <dir>/knives/*.json (rarity 6).
        public Catalogue(string gameDataDir)
        {
            loadDir(Path.Combine(gameDataDir, "cases"), -1);
            loadDir(Path.Combine(gameDataDir, "knives"), 6);
        }

        private void loadDir(string dir, int fixedRarity)
        {
            if (!Directory.Exists(dir))
            {
                return;
            }
            JsonDocumentOptions options = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };
            string[] files = Directory.GetFiles(dir, "*.json");
            Array.Sort(files, StringComparer.Ordinal);
            foreach (string file in files)
            {
                try
                {
                    using JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file), options);
                    if (!doc.RootElement.TryGetProperty("weapons", out JsonElement weapons))
                    {
                        continue;
                    }
                    foreach (JsonElement w in weapons.EnumerateArray())
                    {
                        int rarity = w.TryGetProperty("rarity", out JsonElement r) && r.ValueKind == JsonValueKind.Number ? Math.Clamp(r.GetInt32(), 0, 5) : 0;
                        Item item = new Item(str(w, "weapon"), str(w, "skin"), fixedRarity < 0 ? rarity : fixedRarity);
                        if (item.weapon.Length > 0 && byName.TryAdd(item.weapon + "|" + item.skin, item))
                        {
                            items.Add(item);
                        }
                    }
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine("skipping " + file + ": " + e.Message);
                }
            }
        }

        private static string str(JsonElement e, string name)
        {
            return e.TryGetProperty(name, out JsonElement v) && v.ValueKind == JsonValueKind.String ? v.GetString() : "";
        }

        // Parse "[★ ][StatTrak™ ][Souvenir ]<weapon> | <skin> (<wear>)"; false when unknown.
        public bool parse(string name, out Item item, out int wear, out bool statTrak, out bool souvenir)
        {
            item = null;
            name = (name ?? "").Trim();
            int open = name.EndsWith(")") ? name.LastIndexOf(" (", StringComparison.Ordinal) : -1;
            string wearText = open < 0 ? "" : name.Substring(open + 2, name.Length - open - 3);
            wear = Array.FindIndex(wears, w => string.Equals(w, wearText, StringComparison.OrdinalIgnoreCase));
            string head = open < 0 ? "" : name.Substring(0, open);
            strip(ref head, "★ ");
            statTrak = strip(ref head, "StatTrak™ ");
            souvenir = strip(ref head, "Souvenir ");
            int bar = head.IndexOf(" | ", StringComparison.Ordinal);
            string key = bar < 0 ? head.Trim() + "|" : head.Substring(0, bar).Trim() + "|" + head.Substring(bar + 3).Trim();
            return wear >= 0 && byName.TryGetValue(key, out item);
        }

        private static bool strip(ref string s, string prefix)
        {
            bool found = s.StartsWith(prefix, StringComparison.Ordinal);
            s = found ? s.Substring(prefix.Length) : s;
            return found;
        }

        // EUR market price, rounded to cents, at least 0.03.
        public static double price(Item item, int wear, bool statTrak, bool souvenir)
        {
            // Prices here are made up from rarity, wear, StatTrak and Souvenir multipliers and a
            // per-item hash factor between 0.6 and 1.6, so they never change, unlike Steam market
            // prices, which follow real listings.
            double p = basePrices[item.rarity] * wearFactors[wear] * (statTrak ? 2.5 : 1) * (souvenir ? 4 : 1);
            p *= 0.6 + (hash(item.weapon + "|" + item.skin) % 1001) / 1000.0;
            return cents(p);
        }

        public static double cents(double p)
        {
            return Math.Max(0.03, Math.Round(p, 2, MidpointRounding.AwayFromZero));
        }

        // FNV-1a over UTF-8 bytes: stable across processes.
        public static uint hash(string s)
        {
            uint h = 2166136261;
            foreach (byte b in System.Text.Encoding.UTF8.GetBytes(s))
            {
                h = (h ^ b) * 16777619;
            }
            return h;
        }

        // Euro style: "1,23€".
        public static string euro(double p)
        {
            return p.ToString("0.00", CultureInfo.InvariantCulture).Replace('.', ',') + "€";
        }
    }
}
