/// <summary>
/// Verifies RSA signatures over UTF-8 text against a public key built into the class, using SHA-256
/// with PKCS#1 v1.5 padding. Both the key parts and the signature pass through FromBase64Url, which
/// restores trimmed '=' padding before standard Base64 decoding, while ToBase64Url does the reverse
/// trimming.
/// </summary>
internal static class SignatureVerifier {
    private static System.Security.Cryptography.RSAParameters PublicKey {
        get {
            return new System.Security.Cryptography.RSAParameters {Modulus = FromBase64Url(""), Exponent = FromBase64Url("AQAB")};
        }
    }

    public static bool VerifySignature(string data, string signature) {
        using (System.Security.Cryptography.RSA rsa = System.Security.Cryptography.RSA.Create()) {
            rsa.ImportParameters(PublicKey);
            // VerifyData hashes the UTF-8 bytes itself and reports a mismatched signature by
            // returning false rather than throwing.
            return rsa.VerifyData(System.Text.Encoding.UTF8.GetBytes(data), FromBase64Url(signature), System.Security.Cryptography.HashAlgorithmName.SHA256, System.Security.Cryptography.RSASignaturePadding.Pkcs1);
        }
    }

    public static string ToBase64Url(byte[] data) {
        return System.Convert.ToBase64String(data).TrimEnd('=');
    }

    public static byte[] FromBase64Url(string text) {
        if (string.IsNullOrEmpty(text)) {
            return new byte[0];
        }
        // Pads to a multiple of four, e.g. 6 characters gives 6 % 4 = 2, so two '=' are added; a
        // remainder of 1 still leaves input that FromBase64String rejects with a FormatException.
        if (text.Length % 4 != 0) {
            int length = 4 - text.Length % 4;
            text += new string('=', length);
        }
        return System.Convert.FromBase64String(text);
    }
}
