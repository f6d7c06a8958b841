namespace GrapeCity.Common
{
  using System;
  using System.Security.Cryptography;
  using System.Text;

  internal static class LicenseCrypto
  {
    private static RSAParameters PublicKey
    {
      get
      {
        return new RSAParameters
        {
          Modulus = DecodeBase64Url("O9Ym0QR4TXwR6m0_pLadv1COcg2arVulDuegZ8UOhxue9Xe-vrvAI0xuNlK3uKbjXzGbVu4Q8T0aknc7wETcy2EU_uMU3BiZzod7Z_Piyvna5XKqBAPVZ9dwCU_PPEPvD2JWIKJ10QsHPkFYuO4XS-ZSKeKW22wiOttUQqpndRLoCG-YJ_Br8r1uDDQRV_ATzyaivD41Pz4U9kDUbXW-GLAVy5UbumF_LSTgKplV8tyaszivafVxp0LzMNBbmDM1IeNPqQOVXvJfgoMpGBdzPQryddhJZX0qCNobu52YKJFtoAeQHQ1pAWjs0FJRS5tYEcwLitQQFhlyT2TMgd4SyQ"),
          Exponent = DecodeBase64Url("AQAB")
        };
      }
    }

    /// <summary>
    ///   Code to verify the signature of a string using an RSA public key and an RSA
    ///   Cryptographic Server Provider.
    /// </summary>
    public static bool VerifySignature(string s, string sig)
    {
      using (var rsa = new RSACryptoServiceProvider())
      {
        // load the public key and user data into the provider
        rsa.ImportParameters(PublicKey);

        // check the data
        var bytes = Encoding.UTF8.GetBytes(s);
        var buff = DecodeBase64Url(sig);
        return rsa.VerifyData(bytes, "SHA256", buff);
      }
    }

    /// <summary>
    ///   Converts a byte array into a base64-like encoded string.
    /// </summary>
    public static string EncodeBase64Url(byte[] src)
    {
      // strip padding
      return Convert.ToBase64String(src).TrimEnd(new char[] { '=' });
    }

    /// <summary>
    ///   Converts a base64-like encoded string into a byte array.
    /// </summary>
    public static byte[] DecodeBase64Url(string src)
    {
      if (string.IsNullOrEmpty(src))
      {
        return new byte[0];
      }

      // pad with '=' characters if needed
      if (src.Length % 4 != 0)
      {
        var padLen = 4 - src.Length % 4;
        src += new string('=', padLen);
      }

      return Convert.FromBase64String(src);
    }
  }
}
