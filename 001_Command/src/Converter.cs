using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Hash and encoding helpers: MD5 and SHA-256 as lowercase hex of the UTF-8 bytes, Base64 of the
/// UTF-8 bytes.
/// </summary>
public class Converter
{
    public static string getMD5Hash(string _input)
    {
        using (MD5 md5 = MD5.Create())
        {
            return ToHex(md5.ComputeHash(Encoding.UTF8.GetBytes(_input ?? string.Empty)));
        }
    }

    public static string getSHA256Hash(string _input)
    {
        using (SHA256 sha = SHA256.Create())
        {
            return ToHex(sha.ComputeHash(Encoding.UTF8.GetBytes(_input ?? string.Empty)));
        }
    }

    public static string base64_encode(string _input)
    {
        return Convert.ToBase64String(Encoding.UTF8.GetBytes(_input ?? string.Empty));
    }

    private static string ToHex(byte[] _bytes)
    {
        StringBuilder sb = new StringBuilder(_bytes.Length * 2);
        for (int i = 0; i < _bytes.Length; i++)
        {
            sb.Append(_bytes[i].ToString("x2"));
        }
        return sb.ToString();
    }
}
