/// <summary>
/// Verifies RSA signatures over UTF-8 text against a fixed public key using SHA-256 and PKCS#1 v1.5
/// padding; base64 may arrive without trailing '=', which DecodeBase64 restores, and
/// EncodeBase64Unpadded emits that form.
/// </summary>
internal static class SignatureVerifier {
    private static System.Security.Cryptography.RSAParameters PublicKey {
        get {
            return new System.Security.Cryptography.RSAParameters(){Modulus = DecodeBase64(""), Exponent = DecodeBase64("AQAB")};
        }
    }
    public static bool Verify(string data, string signature) {
        using (System.Security.Cryptography.RSA rsa = System.Security.Cryptography.RSA.Create()) {
            rsa.ImportParameters(PublicKey);
            // A mismatched signature yields false, while malformed base64 in the signature throws
            // FormatException from DecodeBase64.
            return rsa.VerifyData(System.Text.Encoding.UTF8.GetBytes(data), DecodeBase64(signature), System.Security.Cryptography.HashAlgorithmName.SHA256, System.Security.Cryptography.RSASignaturePadding.Pkcs1);
        }
    }
    public static string EncodeBase64Unpadded(byte[] bytes) {
        return System.Convert.ToBase64String(bytes).TrimEnd(new char[]{'='});
    }
    public static byte[] DecodeBase64(string text) {
        if (string.IsNullOrEmpty(text)) {
            return new byte[0];
        }
        // Example: a 6-character input gets two '=' appended, making 8.
        if (text.Length % 4 != 0) {
            int padding = 4 - text.Length % 4;
            text += new string('=', padding);
        }
        return System.Convert.FromBase64String(text);
    }
}
