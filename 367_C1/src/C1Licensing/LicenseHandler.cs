/*
 * Checks runtime license strings in two formats and returns a LicenseStatus cast to int, with days
 * remaining passed out. Standard licenses decrypt to an assembly name, a runtime key and an
 * application prefix, which go on to StandardLicenseProcessor. Certificate licenses are Base64
 * blobs holding an application name, two signatures and two certificates. They pass only if the
 * public certificate signed the name, its dates or product code are acceptable, and a listed
 * program certificate signed it in turn.
 */
using System;
using System.Reflection;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace C1Licensing
{
    using System.Diagnostics;
    using System.Linq;
    using System.Reflection.Emit;
    using C1.Util.Licensing;

    internal class LicenseHandler
    {                
        /// <summary>
        /// The blob starts with four 16-bit offsets in these eight bytes, and the application name
        /// follows right after them.
        /// </summary>
        const int runtimeDataLen = 8;


        /// <summary>
        /// Callers receive these values as ints, so reordering the members changes the results.
        /// </summary>
        internal enum LicenseStatus
        {
            Unknown,
            InvalidCertificate,
            ExpiredFull,
            ExpiredEval,
            FullValid,
            EvalValid
        }

        static bool VerifySigner(X509Certificate2 cert, string text, byte[] signature)
        {                    
            // Text is encoded as UTF-16 little-endian, so signatures must have been made over that
            // byte form.
            byte[] data = GetEncodedBytes(text);
            return VerifySigner(cert, data, signature);
        }

        static bool VerifySigner(X509Certificate2 cert, byte[] data, byte[] signature)
        {
            // The public key is rebuilt from the certificate's parameters and key bytes. The as
            // cast gives null for a non-RSA provider, and VerifyCertLicense catches the resulting
            // exception.
            Oid oid = new Oid("1.2.840.113549.1.1.1");
            AsnEncodedData param = new AsnEncodedData(cert.GetKeyAlgorithmParameters());
            AsnEncodedData key = new AsnEncodedData(cert.GetPublicKey());
            PublicKey pbKey = new PublicKey(oid, param, key);
            RSACryptoServiceProvider rsa = pbKey.Key as RSACryptoServiceProvider;
     
            var sha1 = new SHA1Managed();
            // Signatures are checked against the SHA-1 hash of the data, not the data itself.
            byte[] hash = sha1.ComputeHash(data);
            string sha1Oid = "1.3.14.3.2.26";
            return rsa.VerifyHash(hash, sha1Oid, signature);
        }

        internal static string GetEncodedString(byte[] bytes)
        {
            return Encoding.Unicode.GetString(bytes, 0, bytes.Length);
        }

        internal static byte[] GetEncodedBytes(string str)
        {
            return Encoding.Unicode.GetBytes(str);
        }

        static bool UnpackRuntimeLicense(string licenseData, out byte[] appNameBytes, out byte[] appNameSignature, 
                                         out byte[] pbkSignature, out byte[] progCertBytes, out byte[] pubCertBytes)
        {
            bool bRes = false;
            byte[] encrypted = null;
            appNameBytes =
            appNameSignature =
            pbkSignature = 
            progCertBytes =
            pubCertBytes = null;

            try
            {
                // Malformed Base64 is treated like a blob that is too short.
                encrypted = Convert.FromBase64String(licenseData);
            }
            catch (Exception)
            {
                encrypted = null;
            }

            // The blob must be longer than the 8 offset bytes plus 12 more.
            if (encrypted == null || encrypted.Length <= runtimeDataLen + 12)
            {                
                return false;
            }

            // Each offset is read high byte first, so bytes 0x01 0x2C give 300.
            int index0 = (((int) ((byte) encrypted[0])) << 8) + ((byte) encrypted[1]);
            int index1 = (((int) ((byte) encrypted[2])) << 8) + ((byte) encrypted[3]);
            int index2 = (((int) ((byte) encrypted[4])) << 8) + ((byte) encrypted[5]);
            int index3 = (((int) ((byte) encrypted[6])) << 8) + ((byte) encrypted[7]);
            // The offsets must strictly increase, and the last one must leave more than five
            // bytes. An index0 below 8 gives a negative array length, which the catch below turns
            // into false.
            if (index0 >= index1 ||
                index1 >= index2 ||
                index2 >= index3 ||
                index3 >= encrypted.Length - 5)
            {
                return false;
            }

            try
            {
                // Example: offsets 20, 148, 276 and 900 in a 1500-byte blob give a 12-byte name,
                // two 128-byte signatures, a 624-byte program certificate and a 600-byte public
                // certificate.
                appNameBytes = new byte[index0 - runtimeDataLen];
                appNameSignature = new byte[index1 - index0];
                pbkSignature = new byte[index2 - index1];
                progCertBytes = new byte[index3 - index2];
                pubCertBytes = new byte[encrypted.Length - index3];

                Array.Copy(encrypted, runtimeDataLen, appNameBytes, 0, appNameBytes.Length);
                Array.Copy(encrypted, index0, appNameSignature, 0, appNameSignature.Length);
                Array.Copy(encrypted, index1, pbkSignature, 0, pbkSignature.Length);
                Array.Copy(encrypted, index2, progCertBytes, 0, progCertBytes.Length);
                Array.Copy(encrypted, index3, pubCertBytes, 0, pubCertBytes.Length);
                bRes = true;
            }
            catch (Exception)
            {
                bRes = false;
            }

            return bRes;
        }

        static bool validProductLicense(X509Certificate2 cert, string validCodes)
        {
            // Only self-signed certificates can pass. After a fixed six-character subject prefix
            // is removed, the rest must start with a built-in code or one from comma-separated
            // validCodes, or the serial number must equal a fixed value.
            string subjectName = cert.Subject;
            if (String.CompareOrdinal(subjectName, cert.Issuer) == 0)
            {
                var validCodesArray = ("Xuni Internal Developer,0FFFFFFF,0EEEEEEE," + validCodes).Split(',');
                subjectName = subjectName.Substring("CN=GC-".Length);
                foreach (string s in validCodesArray)
                {
                    if (subjectName.StartsWith(s, StringComparison.OrdinalIgnoreCase))
                    {
                        return true;
                    }
                }
                if (cert.GetSerialNumberString() == "0EEEEEEE")
                {
                    return true;
                }
            }
            return false;            
        }

        public static int VerifyLegacyStandardLicense(string appName, Assembly asm, string[] licenseContent, out int daysRemaining)
        {
            // In the legacy form every entry except the second is decrypted here. The second
            // entry, the runtime key, is decrypted later by StandardLicenseProcessor.
            var decodedLicenseData = licenseContent.Select((l, i) => i == 1 ? l : ProductLicense.Decrypt(l)).ToArray();
            return VerifyStandardLicenseCore(appName, asm, decodedLicenseData, out daysRemaining);
        }

        public static int VerifyStandardLicense(string appName, Assembly asm, string licenseData, out int daysRemaining)
        {
            // The string is decrypted once and split on commas into assembly name, runtime key and
            // application prefix.
            var decodedLicenseData = ProductLicense.Decrypt(licenseData).Split(new char[] { ',' });
            return VerifyStandardLicenseCore(appName, asm, decodedLicenseData, out daysRemaining);
        }

        private static int VerifyStandardLicenseCore(string appName, Assembly asm, string[] licenseContent, out int daysRemaining)
        {
            LicenseStatus retVal = LicenseStatus.Unknown;
            daysRemaining = -1;

            // TrimEnd strips any trailing run of '.', 'j' and 'a' characters, so "Foo.Data.ja"
            // becomes "Foo.Dat". The license's first field must equal the trimmed name.
            string asmName = asm.GetName().Name.TrimEnd(".ja".ToCharArray());

            // Any count other than three fields, or a different assembly name, leaves Unknown with
            // daysRemaining -1.
            if (licenseContent.Length == 3 && asmName == licenseContent[0])
            {
                string appSubstring = licenseContent[2];
                try
                {
                    if (appName.StartsWith(appSubstring, StringComparison.OrdinalIgnoreCase))
                    {
                        retVal = StandardLicenseProcessor.ValidateRunTimeKey(licenseContent[1], asm.GetName().Version.ToString(), out daysRemaining);
                    }
                }
                catch (Exception e)
                {
                    // Exceptions, for example from a null appName, leave the result Unknown.
                    // Debug.Assert has effect only in debug builds.
                    Debug.Assert(false, "StandardLicenseProcessor::VerifyLicense error: " + e.Message);
                }
            }
            return (int) retVal;
        }

        public static int VerifyCertLicense(string appName, string licenseData, string validCodes, out int daysRemaining)
        {            
            // An unpackable blob, a name mismatch or a failed name signature all return this
            // starting value.
            int retVal = (int) LicenseStatus.InvalidCertificate;
            bool isEval = false;
            byte []appNameBytes, appNameSignature, pbkSignature, progCertBytes, pubCertBytes;
            daysRemaining = -1;

            if (UnpackRuntimeLicense(licenseData, 
                out appNameBytes, out appNameSignature, out pbkSignature, out progCertBytes, out pubCertBytes))
            {
                try
                {
                    // The application name must start with the name stored in the blob, ignoring
                    // case.
                    if (appName.StartsWith(GetEncodedString(appNameBytes), StringComparison.OrdinalIgnoreCase))
                    {                         
                        var pubCert = new X509Certificate2(pubCertBytes);
                        if (VerifySigner(pubCert, appNameBytes, appNameSignature))
                        {
                            DateTime certDate = DateTime.Parse(pubCert.GetExpirationDateString());
                            DateTime currDate = DateTime.Today;
                            if (pubCert.GetSerialNumberString() == "0FFFFFFF") // trial certificate
                            {
                                isEval = true;
                                var effDate = DateTime.Parse(pubCert.GetEffectiveDateString());
                                // A trial is accepted from one day before its effective date until
                                // one day after its expiry.
                                if (currDate > certDate.AddDays(1) || currDate < effDate.AddDays(-1))
                                {
                                    return (int) LicenseStatus.ExpiredEval;
                                }
                            }
                            else if (validProductLicense(pubCert, validCodes))
                            {
                                // Full certificates are compared with a date taken from this
                                // assembly's build number: year is build / 10, and month is 4 ×
                                // the last digit. Last digits 1, 2 and 3 give April 30, August 31
                                // and December 31.
                                int bldNum = typeof (LicenseHandler).GetTypeInfo().Assembly.GetName().Version.Build;                        
                                int v1 = bldNum / 10;
                                int v2 = bldNum - 10 * v1;
                                v2 = v2 * 4;
                                currDate = new DateTime(v1, v2, v2 == 4 ? 30 : 31);
                                // A certificate that expired before that date still passes if it
                                // expired on or after the end of the previous four-month period.
                                // With August 31, expiry on or after April 30 passes and reports
                                // zero days.
                                if (currDate > certDate.AddDays(1))
                                {
                                    DateTime lastYearDate;
                                    if (v2 == 4)
                                    {
                                        lastYearDate = new DateTime(v1 - 1, 12, 31);
                                    }
                                    else
                                    {
                                        lastYearDate = new DateTime(v1, v2 - 4, v2 == 8 ? 30 : 31);
                                    }
                                    if (certDate < lastYearDate)
                                    {
                                        return (int) LicenseStatus.ExpiredFull;
                                    }
                                    
                                    certDate = currDate;
                                }
                            }
                            else
                            {
                                return (int) LicenseStatus.InvalidCertificate;
                            }

                            // TimeSpan.Days truncates, and negative values are clamped to 0.
                            daysRemaining = certDate.Subtract(currDate).Days;
                            if (daysRemaining < 0)
                            {
                                daysRemaining = 0;
                            }

                            var progCert = new X509Certificate2(progCertBytes);
                            // The public certificate's bytes must be signed by the program
                            // certificate. That certificate's issuer must contain a fixed name,
                            // and its subject and hash must match one listed pair.
                            if (VerifySigner(progCert, pubCertBytes, pbkSignature))
                            {
                                string[] validCertHashes = {"CN=VelteNor,9F12AAE32130A4FBCA4250EC0346471C5DAF5FC9",
                                                    "CN=GrapeCity,8D67D6615C6DB192851E7370BF3562F945D2C704"};
                                bool bValidCert = progCert.Issuer.IndexOf("CN=Verisign", StringComparison.OrdinalIgnoreCase) > -1;
                                if (bValidCert)
                                {
                                    bValidCert = false;
                                    foreach (string certInfo in validCertHashes)
                                    {
                                        // Each entry holds a subject fragment and a hash string,
                                        // which is compared ordinally with GetCertHashString's
                                        // uppercase hex.
                                        string[] certFields = certInfo.Split(','); 
                                        bValidCert = progCert.Subject.IndexOf(certFields[0], StringComparison.OrdinalIgnoreCase) > -1 
                                            && String.CompareOrdinal(progCert.GetCertHashString(), certFields[1]) == 0;
                                        if (bValidCert) break;
                                    }
                                }
                                retVal = bValidCert ? (isEval ? ((int) LicenseStatus.EvalValid) : ((int) LicenseStatus.FullValid)) 
                                                    : ((int) LicenseStatus.InvalidCertificate);
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    // Any parsing or verification error is written to debug output and reported as
                    // InvalidCertificate.
                    Debug.WriteLine(String.Format("C1AspNetCore license - version {0}. Error in certificate: {1}.", typeof(LicenseHandler).Assembly.GetName().Version.ToString(), e.Message));
                    retVal = (int) LicenseStatus.InvalidCertificate;
                }
            }

            return retVal;
        }
    }
}
