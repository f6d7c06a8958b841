/*
 * Checks an RSA signature over a string's UTF-8 bytes against a public key fixed in the code, with
 * signatures and key parts carried as base64 that may lack trailing '=' padding. VerifySignature
 * loads the key from PublicKey into a new provider on each call and checks a SHA-256 signature
 * decoded by FromUnpaddedBase64; ToUnpaddedBase64 produces the matching unpadded text.
 */
using System;
using System.Drawing.Design;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Security.Cryptography;
using System.Text;

internal static class RsaSignatureVerifier
{
    private static RSAParameters PublicKey
    {
        get
        {
            return new RSAParameters
            {
                Modulus = FromUnpaddedBase64("r2LAE0+Zgl1nyofvwYRs029pG8kPjBvuQ0q9nivR+lX8qkyJwuo6+XmW3cCJ+LMIEtxMALpWcc7UeQhISorH1TFm9A6nnYpbFuj+O4/6wIy9GQ1i9mhD/FP3LWd2syet53Yq5CX9t1wKs4kiXnN1+6rwYYA+5KH5/+mu0lRjO1Ps/3n90M8i2sAncEK/9YFt9GSFnlogUPjpx2ZhxMOkZ8Dj/Y/3lZdqoWvLCTaj5antJDirjUlFJRFlwbvuHeZS+3Shtr8KeAJnDeXvpAu/XbgrLSxrvP/MdK5Ov/XU8R7iLsvedoqSHSXRKgMQxkEqTGui2+2eLg29cP7q0iCw7Q=="),
                Exponent = FromUnpaddedBase64("AQAB")
            };
        }
    }

    public static bool VerifySignature(string Data, string Signature)
    {
        using (RSACryptoServiceProvider rsaProvider = new RSACryptoServiceProvider())
        {
            rsaProvider.ImportParameters(PublicKey);
            // A mismatch returns false, while invalid base64 throws from FromUnpaddedBase64.
            return rsaProvider.VerifyData(Encoding.UTF8.GetBytes(Data), "SHA256", FromUnpaddedBase64(Signature));
        }
    }
    public static string ToUnpaddedBase64(byte[] inputBytes)
    {
        return Convert.ToBase64String(inputBytes).TrimEnd('=');
    }
    public static byte[] FromUnpaddedBase64(string base64String)
    {
        if (String.IsNullOrEmpty(base64String))
            return new byte[0];

        // Restore the '=' characters if needed
        if (base64String.Length % 4 != 0)
        {
            // A 10-character input gives 10 % 4 = 2, so two '=' are added.
            int paddingLength = 4 - (base64String.Length % 4);
            base64String += new string('=', paddingLength);
        }

        return Convert.FromBase64String(base64String);
    }
}
