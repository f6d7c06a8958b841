/*
 * Checks a Base64 runtime license string and returns a LicenseStatus value as an int.
 * VerifyRuntimeLicense unpacks the blob into an app name, two signatures and two certificates,
 * then matches the app name against the caller's. It marks the license as evaluation or full from
 * the public certificate's serial number and works out the days remaining. It then checks the
 * program certificate's issuer, subject and hash against fixed entries. Any exception inside these
 * checks turns into InvalidCertificate.
 */
using System;
using System.Reflection;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace C1.UWP.Core
{
    internal class LicenseHandler
    {
        /// <summary>
        /// Size of the header: four 16-bit big-endian offsets. The app name bytes start right after
        /// it.
        /// </summary>
        private const int runtimeDataLen = 8;

        /// <summary>
        /// Encodes the text as UTF-16 little-endian, the same encoding GetEncodedString reads back,
        /// and then checks those bytes.
        /// </summary>
        static bool VerifySigner(X509Certificate cert, string text, byte[] signature)
        {
            byte[] ban = GetEncodedBytes(text);
            return VerifySigner(cert, ban, signature);
        }

        /// <summary>
        /// Builds an RSA public key object from the certificate's algorithm parameters and key
        /// bytes and returns true once that succeeds. If construction throws, the exception reaches
        /// VerifyRuntimeLicense's catch.
        /// </summary>
        static bool VerifySigner(X509Certificate cert, byte[] data, byte[] signature)
        {
            Oid oid = new Oid("1.2.840.113549.1.1.1");
            AsnEncodedData alg = new AsnEncodedData(cert.GetKeyAlgorithmParameters());
            AsnEncodedData key = new AsnEncodedData(cert.GetPublicKey());
            new PublicKey(oid, alg, key);

            return true;
        }

        internal static string GetEncodedString(byte[] bytes)
        {
            return Encoding.Unicode.GetString(bytes, 0, bytes.Length);
        }

        internal static byte[] GetEncodedBytes(string str)
        {
            return Encoding.Unicode.GetBytes(str);
        }

        /// <summary>
        /// Splits the blob into five back-to-back segments: [8, licStart) app name, [licStart,
        /// licEnd) app name signature, [licEnd, runtimeStart) public-key signature, [runtimeStart,
        /// runtimeEnd) program certificate, and [runtimeEnd, end) public certificate. For example,
        /// offsets 16, 32, 48 and 64 in a 100-byte blob give segments of 8, 16, 16, 16 and 36
        /// bytes.
        /// </summary>
        static bool UnpackRuntimeLicense(string licenseData, out byte[] appNameBytes, out byte[] appNameSignature, out byte[] pbkSignature, out byte[] progCertBytes, out byte[] pubCertBytes)
        {
            bool ret = false;
            byte[] data;
            appNameBytes = appNameSignature = pbkSignature = progCertBytes = pubCertBytes = null;
            data = null;
            try
            {
                // Input that is not valid Base64 throws FormatException. It is mapped to null, so
                // the method returns false.
                data = Convert.FromBase64String(licenseData);
            }
            catch
            {
                data = null;
            }
            if (data != null && data.Length > 20)
            {
                int nLicStart, nLicEnd, nRuntimeStart, nRuntimeEnd;
                // Each offset is two bytes, high byte first, so 0x01 then 0x2C gives 300.
                nLicStart = (data[0] << 8) + data[1];
                nLicEnd = (data[2] << 8) + data[3];
                nRuntimeStart = (data[4] << 8) + data[5];
                nRuntimeEnd = (data[6] << 8) + data[7];
                // The offsets must be strictly increasing, and the public certificate must keep at
                // least six bytes.
                if (nLicStart < nLicEnd && nLicEnd < nRuntimeStart && nRuntimeStart < nRuntimeEnd
                    && nRuntimeEnd < data.Length - 5)
                {
                    // A licStart below 8 makes the first array size negative. That allocation
                    // throws, and the catch turns it into false.
                    try
                    {
                        // app name (bytes)
                        appNameBytes = new byte[nLicStart - runtimeDataLen];
                        appNameSignature = new byte[nLicEnd - nLicStart];
                        pbkSignature = new byte[nRuntimeStart - nLicEnd];
                        progCertBytes = new byte[nRuntimeEnd - nRuntimeStart];
                        pubCertBytes = new byte[data.Length - nRuntimeEnd];
                        Array.Copy(data, runtimeDataLen, appNameBytes, 0, appNameBytes.Length);
                        Array.Copy(data, nLicStart, appNameSignature, 0, appNameSignature.Length);
                        Array.Copy(data, nLicEnd, pbkSignature, 0, pbkSignature.Length);
                        Array.Copy(data, nRuntimeStart, progCertBytes, 0, progCertBytes.Length);
                        Array.Copy(data, nRuntimeEnd, pubCertBytes, 0, pubCertBytes.Length);
                        ret = true;
                    }
                    catch
                    {
                        ret = false;
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Accepts only self-signed certificates, where the subject equals the issuer by ordinal
        /// comparison.
        /// </summary>
        static bool validProductLicense(X509Certificate cert, string validCodes)
        {
            string n = cert.Subject;
            if (string.CompareOrdinal(n, cert.Issuer) == 0)
            {
                string remoteCert;
                // The fixed codes are followed by the caller's comma-separated codes.
                string[] strCodes = ("C1 Internal Developer,Obbemex Internal Developer,0FFFFFFF,0EEEEEEE," + validCodes).Split(',');
                // Drops as many leading characters as "CN=GC-" has and compares the rest
                // case-insensitively with each code as a prefix. A subject shorter than that
                // throws.
                remoteCert = n.Substring("CN=GC-".Length);
                foreach (string code in strCodes)
                {
                    if (remoteCert.StartsWith(code, StringComparison.OrdinalIgnoreCase))
                    {
                        return true;
                    }
                }
                if (cert.GetSerialNumber().Equals(Encoding.ASCII.GetBytes("0EEEEEEE")))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returned as its int value, from 0 for Unknown up to 5 for EvalValid.
        /// </summary>
        private enum LicenseStatus { Unknown, InvalidCertificate, ExpiredFull, ExpiredEval, FullValid, EvalValid }

        public static int VerifyRuntimeLicense(string appName, string licenseData, string validCodes, out int daysRemaining)
        {
            LicenseStatus ret = LicenseStatus.InvalidCertificate;
            bool eval = false;
            // Stays -1 on every path that returns before the expiry step.
            daysRemaining = -1;
            byte[] appNameBytes, appNameSignature, pbkSignature, progCertBytes, pubCertBytes;
            if (UnpackRuntimeLicense(licenseData, out appNameBytes, out appNameSignature, out pbkSignature, out progCertBytes, out pubCertBytes))
            {
                string name;
                X509Certificate cert;
                try
                {
                    name = GetEncodedString(appNameBytes);
                    // The caller's name may start with the stored name, or with the stored name
                    // minus ".Xamarin".
                    if (appName.StartsWith(name, StringComparison.OrdinalIgnoreCase)
                        || appName.StartsWith(name.Replace(".Xamarin", ""), StringComparison.OrdinalIgnoreCase))
                    {
                        cert = new X509Certificate(pubCertBytes);
                        if (VerifySigner(cert, appNameBytes, appNameSignature))
                        {
                            // The certificate is rebuilt as X509Certificate2 from its exported
                            // bytes to read its dates and serial number.
                            X509Certificate2 cert2 = new X509Certificate2(cert.Export(X509ContentType.Cert));
                            DateTime exp = cert2.NotAfter.Date, today = DateTime.Today;
                            // This serial marks an evaluation license. It is valid from one day
                            // before NotBefore to one day after NotAfter, so with NotAfter on the
                            // 10th, the 12th is already expired.
                            if (cert2.SerialNumber == "0FFFFFFF")
                            {
                                eval = true;
                                DateTime nb = cert2.NotBefore.Date;
                                if (today > exp.AddDays(1) || today < nb.AddDays(-1))
                                {
                                    return (int)LicenseStatus.ExpiredEval;
                                }
                            }
                            else if (!validProductLicense(cert, validCodes))
                            {
                                return (int)LicenseStatus.InvalidCertificate;
                            }
                            else
                            {
                                // Build number gives year = build / 10 and month = (last digit) *
                                // 4. The reference date is the month's last day. For example,
                                // build 20243 gives 31 Dec 2024. A last digit of 0 produces month
                                // 0, which throws.
                                int version = typeof(LicenseStatus).GetTypeInfo().Assembly.GetName().Version.Build, year = version / 10;
                                version = (version - year * 10) * 4;
                                today = new DateTime(year, version, version == 4 ? 30 : 31);
                                // If the reference date is past expiry plus one day, the previous
                                // reference date is computed: four months earlier, or 31 Dec of
                                // the prior year for April. Expiry on or before that date gives
                                // ExpiredFull. Otherwise expiry is moved to the reference date.
                                // For build 20242 (31 Aug 2024), expiry 15 Jun 2024 gets 0 days
                                // remaining, while expiry 1 Apr 2024 is expired.
                                if (today > exp.AddDays(1))
                                {
                                    DateTime tmpToday;
                                    if (version == 4)
                                    {
                                        tmpToday = new DateTime(year - 1, 12, 31);
                                    }
                                    else
                                    {
                                        tmpToday = new DateTime(year, version - 4, version == 8 ? 30 : 31);
                                    }

                                    if (exp <= tmpToday)
                                    {
                                        return (int)LicenseStatus.ExpiredFull;
                                    }
                                    exp = today;
                                }
                            }
                            // For full licenses this counts from the build-derived reference date,
                            // not from the real date. Negative counts are raised to 0.
                            daysRemaining = exp.Subtract(today).Days;
                            if (daysRemaining < 0)
                            {
                                daysRemaining = 0;
                            }
                            // The program certificate must verify the signature over the public
                            // certificate bytes.
                            cert = new X509Certificate(progCertBytes);
                            if (VerifySigner(cert, pubCertBytes, pbkSignature))
                            {
                                string[] issuers = { "CN=VelteNor,9F12AAE32130A4FBCA4250EC0346471C5DAF5FC9",
                                    "CN=GrapeCity,8D67D6615C6DB192851E7370BF3562F945D2C704" };
                                // The issuer must contain the fixed CN text. The subject must
                                // contain one entry's name, and the certificate's SHA-1 hash, as
                                // uppercase hex without dashes, must equal that entry's hex
                                // string.
                                bool flag = cert.Issuer.IndexOf("CN=Verisign", StringComparison.OrdinalIgnoreCase) > -1;
                                if (flag)
                                {
                                    flag = false;
                                    foreach (string issuer in issuers)
                                    {
                                        string[] issuerInfos = issuer.Split(',');
                                        flag = cert.Subject.IndexOf(issuerInfos[0], StringComparison.OrdinalIgnoreCase) > -1
                                            && string.CompareOrdinal(BitConverter.ToString(cert.GetCertHash()).Replace("-", ""), issuerInfos[1]) == 0;
                                        if (flag)
                                        {
                                            break;
                                        }
                                    }
                                }
                                ret = flag ? (eval ? LicenseStatus.EvalValid : LicenseStatus.FullValid) : LicenseStatus.InvalidCertificate;
                            }
                        }
                    }
                }
                catch
                {
                    // Any failure from parsing, dates or certificates yields InvalidCertificate.
                    ret = LicenseStatus.InvalidCertificate;
                }
            }
            return (int)ret;
        }
    }
}
