using System;
using System.Collections.Generic;

using System.Reflection;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;


namespace C1.Android.Core
{
    /// <summary>
    /// A general purpose class for handling the license.
    /// </summary>
    internal class LicenseHandler
    {
        /// <summary>
        /// Length of the data containing appName Bytes, AppName Signature, pbkSignature, prog cert Bytes stored in the byte array at the beginning.
        /// </summary>
        private const int runtimeDataLen = 8;
        /// <summary>
        /// License status.  Unknown value undetermined status.
        /// </summary>
        private enum LicenseStatus
        {
            Unknown = 0, //Unknown Certificate
            InvalidCertificate = 1,
            ExpiredFull = 2,
            ExpiredEval = 3,
            FullValid = 4,
            EvalValid = 5
        }

        /// <summary>
        /// Verifies the certificate's signed data using its subject key and signature.
        /// This proves that the signature hasn't been tampered with by some outside force.
        /// This just proves that the contents of the license have not been tampered with.
        /// This does not mean the license is valid or current in any way.
        /// This is just a step in the validation of the license.
        /// </summary>
        private static bool VerifySigner(X509Certificate cert, string text, byte[] signature)
        {
            byte[] bytes = GetEncodedBytes(text);
            return VerifySigner(cert, bytes, signature);
        }

        /// <summary>
        /// Verifies the certificate's signed data using its subject key and signature.
        /// This proves that the signature hasn't been tampered with by some outside force.
        /// This just proves that the contents of the license have not been tampered with.
        /// This does not mean the license is valid or current in any way.
        /// This is just a step in the validation of the license.
        /// </summary>
        private static bool VerifySigner(X509Certificate cert, byte[] data, byte[] signature)
        {
            Oid oid = new Oid("1.2.840.113549.1.1.1");
            AsnEncodedData encParams = new AsnEncodedData(cert.GetKeyAlgorithmParameters());
            AsnEncodedData encKeyValue = new AsnEncodedData(cert.GetPublicKey());
            PublicKey pub = new PublicKey(oid, encParams, encKeyValue);

            RSACryptoServiceProvider csp = pub.Key as RSACryptoServiceProvider;
            byte[] hash = new SHA1Managed().ComputeHash(data);
            string shaName = "1.3.14.3.2.26";
            return csp.VerifyHash(hash, shaName, signature);
        }


        /// <summary>
        /// Gets the encoded string which is decoded by a call to GetEncodedString
        /// </summary>
        internal static string GetEncodedString(byte[] bytes)
        {
            return Encoding.Unicode.GetString(bytes, 0, bytes.Length);
        }

        /// <summary>
        ///Gets the byte that will be encoded with GetEncodedByte
        /// </summary>
        internal static byte[] GetEncodedBytes(string str)
        {
            return Encoding.Unicode.GetBytes(str);
        }

      

        /// <summary>
        /// Takes the base64 licenseData and unpacks the different items in it.
        /// The start of the byte array has appName, Signatures, and Certificate locations stored in it
        /// Those locations are used a dividers to separate the array into its separate components.
        /// </summary>
        private static bool UnpackRuntimeLicense(
            string licenseData,
            out byte[] appNameBytes,
            out byte[] appNameSignature,
            out byte[] pbkSignature,
            out byte[] progCertBytes,
            out byte[] pubCertBytes)
        {
            bool success = false;
            byte[] bytes;
            appNameBytes = appNameSignature = pbkSignature = progCertBytes = pubCertBytes = null;

            try
            {
                bytes = Convert.FromBase64String(licenseData);
            }
            catch
            {
                bytes = null;
            }

            if (bytes != null && bytes.Length > (20))
            {
                // The first 8 bytes hold four big-endian 16-bit end offsets. For example, bytes
                // 0x01 0x02 give 258. The sections run from byte 8 to mark 1, then mark 1 to mark
                // 2, mark 2 to mark 3, and mark 3 to mark 4, and the rest is the public
                // certificate.
                int appNameMark = (bytes[0] << 8) + bytes[1];
                int appNameSignatureMark = (bytes[2] << 8) + bytes[3];
                int pbkSignatureMark = (bytes[4] << 8) + bytes[5];
                int progCertMark = (bytes[6] << 8) + bytes[7];

                // The marks must rise strictly and leave more than 5 bytes for the public
                // certificate. A first mark below 8 makes a negative size, which the catch turns
                // into failure.
                if (appNameMark < appNameSignatureMark &&
                    appNameSignatureMark < pbkSignatureMark &&
                    pbkSignatureMark < progCertMark &&
                    progCertMark < bytes.Length - 5)
                {
                    try
                    {
                        appNameBytes = new byte[appNameMark - runtimeDataLen];
                        appNameSignature = new byte[appNameSignatureMark - appNameMark];
                        pbkSignature = new byte[pbkSignatureMark - appNameSignatureMark];
                        progCertBytes = new byte[progCertMark - pbkSignatureMark];
                        pubCertBytes = new byte[bytes.Length - progCertMark];

                        Array.Copy(bytes, runtimeDataLen, appNameBytes, 0, appNameBytes.Length);
                        Array.Copy(bytes, appNameMark, appNameSignature, 0, appNameSignature.Length);
                        Array.Copy(bytes, appNameSignatureMark, pbkSignature, 0, pbkSignature.Length);
                        Array.Copy(bytes, pbkSignatureMark, progCertBytes, 0, progCertBytes.Length);
                        Array.Copy(bytes, progCertMark, pubCertBytes, 0, pubCertBytes.Length);

                        success = true;
                    }
                    catch
                    {
                        success = false;
                    }
                }
            }
            return success;
        }

        /// <summary>
        /// Checks the program cert to see if it is valid and is the same or higher level
        /// e.g. WPF license will work with a limited license for Express WPF.
        /// This just checks that the correct product code is used in the signing of the certificate.
        /// The certificate is signed by the reseller
        /// </summary>
        private static bool validProductLicense(X509Certificate cert, string validCodes)
        {
            //The passed in codes might contain additional codes
            string subject = cert.Subject;
            // Only self-issued certificates qualify. The subject after "CN=GC-" must start with
            // one of the codes.
            if (string.CompareOrdinal(subject, cert.Issuer) == 0)
            {
                //a list of valid license code.
                //two of them are for internal developers.
                string[] codes = ("C1 Internal Developer,Xuni Internal Developer,0FFFFFFF,0EEEEEEE," + validCodes).Split(',');
                // Remove the "CN=GC-"
                subject = subject.Substring("CN=GC-".Length);
                foreach (string ocode in codes)
                {
                    if (subject.StartsWith(ocode, StringComparison.OrdinalIgnoreCase))
                        return true;
                }
                if (cert.GetSerialNumberString() == "0EEEEEEE")
                    return true;
            }
            return false;
        }

        public static int VerifyRuntimeLicense(string appName, string licenseData, string validCodes, out int daysRemaining)
       {
           int retVal = (int)LicenseStatus.InvalidCertificate;
           bool evalcert = false;
           daysRemaining = -1;

      
       
           byte[] appNameBytes, pbkSignature, progCertBytes,
               appNameSignature,
               pubCertBytes;

           if (UnpackRuntimeLicense(licenseData,
                   out appNameBytes, out appNameSignature, out pbkSignature,
                   out progCertBytes, out pubCertBytes))
           {
               try
               {
                   string appNameLicense = GetEncodedString(appNameBytes);
                   // The app name must start with the licensed name. For example, a license for
                   // "Foo.exe" also matches "Foo App" through the extension-less retry below.
                   bool nameMatches = appName.StartsWith(appNameLicense, StringComparison.OrdinalIgnoreCase);

                   // Check whether the .exe name (w/o filename extension) match.
                   if (!nameMatches)
                   {
                       // If the licensed name has no '.', Remove throws, and the outer catch
                       // reports InvalidCertificate.
                       int len = appNameLicense.LastIndexOf('.');
                       string rootName = appNameLicense.Remove(len, appNameLicense.Length - len);
                       nameMatches = appName.StartsWith(rootName, StringComparison.OrdinalIgnoreCase);
                   }


                   if (nameMatches)
                   {
                       
                       X509Certificate pub;

                       pub = new X509Certificate(pubCertBytes);
                       if (VerifySigner(pub, appNameBytes, appNameSignature))
                       {

                           //Check to see if the period is valid
                           DateTime expirationDate = DateTime.Parse(pub.GetExpirationDateString());
                           DateTime expirationDateOnly = expirationDate.Date;
                           DateTime currentDateOnly = DateTime.Today;
       

                           // An evaluation certificate is accepted from one day before its
                           // effective date until one day after its expiry.
                           if (pub.GetSerialNumberString() == "0FFFFFFF")
                           {
                               //Temporary license
                               evalcert = true;
                               //Checks against the beginnning date for temporary licenses
                               expirationDate = DateTime.Parse(pub.GetEffectiveDateString());
                               DateTime effectiveDateOnly = expirationDate.Date;

                               if (currentDateOnly > expirationDateOnly.AddDays(1) ||
                                   currentDateOnly < effectiveDateOnly.AddDays(-1))
                               {
                                   //Evaluation License has expired
                                   retVal = (int)LicenseStatus.ExpiredEval;
                                   return retVal;
                               }
                           }
                           else if (!validProductLicense(pub, validCodes))
                           {
                               //Not a valid product
                               retVal = (int)LicenseStatus.InvalidCertificate;
                               return retVal;
                           }
                           else
                           {
                               Version ver = Assembly.GetExecutingAssembly().GetName().Version;
                               int buildVersion = ver.Build;

                               // The Build field encodes year*10 plus a digit that is scaled by 4
                               // to a month. For example, Build 20203 gives year 2020, month 12,
                               // and a build date of Dec 31, 2020.
                               int build_year = buildVersion / 10;
                               int build_month = buildVersion - (build_year * 10);

                               //q1 4, q2 8, 12
                               build_month = build_month * 4;

                               // Full licenses are judged against this build date, not today's
                               // date, so an app keeps working after the license lapses.
                               currentDateOnly = new DateTime(build_year, build_month, build_month == 4 ? 30 : 31);

                               if (currentDateOnly > expirationDateOnly.AddDays(1))
                               {

                                   // A license that expired before the build is still accepted if
                                   // it ended after the previous period's end. For example, with
                                   // build month 8 the floor is Apr 30 of the same year, and with
                                   // build month 4 it is Dec 31 of the year before.
                                   if (build_month == 4)
                                   {
                                       //Oct. 1, 2006 can use May 2006 till Dec 2006
                                       DateTime floorDate = new DateTime(build_year - 1, 12, 31);
                                       if (expirationDateOnly <= floorDate)
                                       {
                                           retVal = (int)LicenseStatus.ExpiredFull;
                                           return retVal;
                                       }
                                   }
                                   else
                                   {
                                       //Oct. 1, 2006 can use May 2006 till Dec 2006
                                       DateTime floorDate = new DateTime(build_year, build_month - 4, build_month == 8 ? 30 : 31);
                                       if (expirationDateOnly <= floorDate)
                                       {
                                           retVal = (int)LicenseStatus.ExpiredFull;
                                           return retVal;
                                       }
                                   }


                                   // An accepted lapsed license counts as ending at the build
                                   // date, which gives 0 days remaining.
                                   expirationDateOnly = currentDateOnly;
                               }
                           }

                           // Negative spans are clamped, so the reported days are never below
                           // zero.
                           daysRemaining = expirationDateOnly.Subtract(currentDateOnly).Days;
                           if (daysRemaining < 0)
                               daysRemaining = 0;


                           //Check the signature of the PBK including the public keycert using the licensing keycert
                           pub = new X509Certificate(progCertBytes);
                           bool valid;
                           if (VerifySigner(pub, pubCertBytes, pbkSignature))
                           {
                               var validKeys = new[] 
                               {
                                   "CN=VelteNor,9F12AAE32130A4FBCA4250EC0346471C5DAF5FC9", 
                                   "CN=GrapeCity,8D67D6615C6DB192851E7370BF3562F945D2C704" 
                               };

                               valid = -1 < pub.Issuer.IndexOf("CN=Verisign", StringComparison.OrdinalIgnoreCase);
                               if (valid)
                               {
                                   valid = false;
                                   foreach (var key in validKeys)
                                   {
                                       var keyParts = key.Split(',');
                                       valid = -1 < pub.Subject.IndexOf(keyParts[0], StringComparison.OrdinalIgnoreCase) &&
                                            string.CompareOrdinal(pub.GetCertHashString(), keyParts[1]) == 0;

                                       if (valid)
                                           break;
                                   }
                               }

                               // Up to this point retVal stays InvalidCertificate on every failed
                               // check, so only full success yields 4 or 5.
                               retVal = valid ? (evalcert ? (int)LicenseStatus.EvalValid : (int)LicenseStatus.FullValid) : (int)LicenseStatus.InvalidCertificate;
                           }
                       }
                   }

               }
               catch
               {
                   retVal = (int)LicenseStatus.InvalidCertificate;
               }
           }

           return retVal;
       }
    }
}
