/*
 * Keeps values that players should not edit by hand (coins, XP, mystery cases, won counts) in
 * PlayerPrefs under an encoded key, with the value encrypted. toBase encodes a key name; simpleEncrypt
 * and simpleDecrypt turn a value into stored text and back. The int helpers store under toBase(key)
 * the same way and read 0 when nothing is stored.
 */
using System;
using System.Text;
using UnityEngine;

public class SecuredData
{
    private static readonly string secret = "c4s3-0p3n3r/s3cur3d";

    public static string toBase(string s)
    {
        return Convert.ToBase64String(Encoding.UTF8.GetBytes(s));
    }

    // Each byte is XORed with the secret and the result is written as Base64.
    public static string simpleEncrypt(string s)
    {
        return Convert.ToBase64String(xor(Encoding.UTF8.GetBytes(s)));
    }

    public static string simpleDecrypt(string s)
    {
        try
        {
            return Encoding.UTF8.GetString(xor(Convert.FromBase64String(s)));
        }
        catch (FormatException)
        {
            return string.Empty;
        }
    }

    private static byte[] xor(byte[] data)
    {
        byte[] key = Encoding.UTF8.GetBytes(secret);
        for (int i = 0; i < data.Length; i++)
        {
            data[i] ^= key[i % key.Length];
        }
        return data;
    }

    public static int getSecuredData(string key)
    {
        string code = toBase(key);
        if (PlayerPrefs.HasKey(code))
        {
            return StringUtils.parseInt(simpleDecrypt(PlayerPrefs.GetString(code)));
        }
        return 0;
    }

    public static void setSecuredData(string key, int value)
    {
        PlayerPrefs.SetString(toBase(key), simpleEncrypt(value.ToString()));
        PlayerPrefs.Save();
    }

    public static void increaseSecuredData(string key)
    {
        setSecuredData(key, getSecuredData(key) + 1);
    }
}
