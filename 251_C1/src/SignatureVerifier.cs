/*
 * Checks an RSA SHA-256 signature over a string's UTF-8 bytes against a built-in public key, with
 * base64 helpers that strip and restore '=' padding.
 */
using System;
using System.Security.Permissions;
using System.Text;

internal static class SignatureVerifier
{
    private static System.Security.Cryptography.RSAParameters PublicKey
    {
        get
        {
            return new System.Security.Cryptography.RSAParameters
            {
                Modulus = DecodeBase64(""),
                Exponent = DecodeBase64("AQAB")
            };
        }
    }
    public static bool VerifySignature(string data, string signature)
    {
        using (var rsa = new System.Security.Cryptography.RSACryptoServiceProvider())
        {
            rsa.ImportParameters(PublicKey);
            // VerifyData hashes the bytes with SHA-256 itself, so callers pass the raw string
            // rather than a digest.
            return rsa.VerifyData(
              Encoding.UTF8.GetBytes(data),
              "SHA256",
              DecodeBase64(signature)
            );
        }
    }
    public static string ToBase64NoPadding(byte[] bytes)
    {
        return Convert.ToBase64String(bytes).TrimEnd('=');
    }
    public static byte[] DecodeBase64(string value)
    {
        // Null or empty input gives an empty array instead of throwing.
        if (string.IsNullOrEmpty(value)) return new byte[0];
        if (value.Length % 4 != 0)
        {
            // Example: a 6-character value gets 4 - 6 % 4 = 2 '=' signs, making 8.
            int padding = 4 - value.Length % 4;
            value += new string('=', padding);
        }
        return Convert.FromBase64String(value);
    }
}
