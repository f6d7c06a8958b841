/*
 * Checks license signatures with RSA over the UTF-8 bytes of the data using SHA-256. It also
 * converts Base64 in a form with the trailing '=' padding stripped, which DecodeBase64 restores
 * before decoding.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace GrapeCity.Common
{
	internal static class LicenseCrypto
	{
		public static bool VerifySignature(string data, string signature)
		{
			bool result;
			using (RSACryptoServiceProvider rsacryptoServiceProvider = new RSACryptoServiceProvider())
			{
				rsacryptoServiceProvider.ImportParameters(LicenseCrypto.GetPublicKey());
				result = rsacryptoServiceProvider.VerifyData(Encoding.UTF8.GetBytes(data), "SHA256", LicenseCrypto.DecodeBase64(signature));
			}
			return result;
		}

		public static string EncodeBase64(byte[] data)
		{
			// Padding is stripped: for example two bytes encode to "AAA=" and are returned as
			// "AAA".
			return Convert.ToBase64String(data).TrimEnd(new char[]
			{
				'='
			});
		}

		public static byte[] DecodeBase64(string text)
		{
			if (string.IsNullOrEmpty(text))
			{
				return new byte[0];
			}
			// Restores the stripped padding, so a 6-character input gets two '=' and becomes 8
			// characters long. A null or empty input yields an empty array.
			if (text.Length % 4 != 0)
			{
				int num = 4 - text.Length % 4;
				text += new string('=', num);
			}
			return Convert.FromBase64String(text);
		}

		private static RSAParameters GetPublicKey()
		{
			return new RSAParameters
			{
				Modulus = LicenseCrypto.DecodeBase64(""),
				Exponent = LicenseCrypto.DecodeBase64("AQAB")
			};
		}
	}
}
