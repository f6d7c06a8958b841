/*
 * Checks RSA signatures over UTF-8 text against a built-in public key, using SHA-256 and PKCS#1
 * v1.5 padding. Keys and signatures are handled as base64 with the trailing '=' padding removed,
 * and the decode helper puts that padding back.
 */
using System;
using System.Security.Cryptography;
using System.Text;

internal static class SignatureVerifier
{
	private static RSAParameters PublicKey
	{
		get
		{
			return new RSAParameters
			{
				Modulus = DecodeBase64Unpadded(""),
				Exponent = DecodeBase64Unpadded("AQAB")
			};
		}
	}

	public static bool VerifySignature(string data, string signature)
	{
		using (RSA rSA = RSA.Create())
		{
			rSA.ImportParameters(PublicKey);
			return rSA.VerifyData(Encoding.UTF8.GetBytes(data), DecodeBase64Unpadded(signature), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
		}
	}

	public static string ToBase64NoPadding(byte[] bytes)
	{
		return Convert.ToBase64String(bytes).TrimEnd(new char[1] { '=' });
	}

	public static byte[] DecodeBase64Unpadded(string text)
	{
		if (string.IsNullOrEmpty(text))
		{
			return new byte[0];
		}
		// Puts the padding back: a 10-character string gets two '=' characters, making 12.
		if (text.Length % 4 != 0)
		{
			int num = 4 - text.Length % 4;
			text += new string('=', num);
		}
		return Convert.FromBase64String(text);
	}
}
