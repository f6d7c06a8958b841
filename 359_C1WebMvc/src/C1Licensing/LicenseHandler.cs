/*
 * Verifies product licenses in two formats and reports the result as an integer LicenseStatus
 * value. The certificate path unpacks a Base64 blob into an application name, two signatures and
 * two certificates. It checks the name against the caller, verifies both RSA/SHA-1 signatures and
 * applies date windows, then requires the signing certificate's issuer and thumbprint to match
 * fixed entries. The standard path decrypts comma-separated fields through ProductLicense.Decrypt,
 * matches the calling assembly and application name, and hands the key to
 * StandardLicenseProcessor.ValidateRunTimeKey. All members are static and keep no state between
 * calls.
 */
using System;
using System.IO;


using System.Linq;
using System.Text;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Reflection;
using System.Runtime.InteropServices;

namespace C1Licensing
{
	/// <summary>
	/// Contains methods for verifying license. Only use by C1 internal system.
	/// </summary>
	internal class LicenseHandler
	{
		/// <summary>
		/// Size of the blob header: four big-endian 16-bit section offsets, so the application name
		/// always starts at byte 8.
		/// </summary>
		private const int runtimeDataLen = 8;

		#region public methods
		/// <summary>
		/// The text is encoded as UTF-16 little-endian before hashing, so the signature must have
		/// been made over that same encoding.
		/// </summary>
		private static bool VerifySigner(X509Certificate2 cert, string text, byte[] signature)
		{
			byte[] data = GetEncodedBytes(text);

			return VerifySigner(cert, data, signature);
		}

		/// <summary>
		/// Hashes the data with SHA-1 and checks the signature with the certificate's RSA public
		/// key using PKCS#1 v1.5 padding. A mismatch returns false; a certificate without an RSA
		/// key gives a null key, and the resulting exception is caught by VerifyCertLicense.
		/// </summary>
		private static bool VerifySigner(X509Certificate2 cert, byte[] data, byte[] signature)
		{
			RSA key = cert.GetRSAPublicKey();

			var sha = SHA1.Create();
			byte[] hash = sha.ComputeHash(data);

			return key.VerifyHash(hash, signature, HashAlgorithmName.SHA1, RSASignaturePadding.Pkcs1);
		}
        
		/// <summary>
		/// Inverse of GetEncodedBytes; both use UTF-16 little-endian, so the application name
		/// stored in the blob decodes to a .NET string for comparison.
		/// </summary>
		internal static string GetEncodedString(byte[] bytes)
		{
			return Encoding.Unicode.GetString(bytes, 0, bytes.Length);
		}

		internal static byte[] GetEncodedBytes(string str)
		{
			return Encoding.Unicode.GetBytes(str);
		}

		/// <summary>
		/// Sections follow the header in a fixed order: application name, its signature, the
		/// signature over the public certificate, the program certificate, and the public
		/// certificate running to the end. Example: a 600-byte blob with offsets 40, 168, 296 and
		/// 450 gives a 32-byte name, two 128-byte signatures, a 154-byte program certificate and a
		/// 150-byte public certificate. Returns false on bad Base64, on data of 20 bytes or fewer,
		/// or on offsets that fail the ordering check.
		/// </summary>
		private static bool UnpackRuntimeLicense(string licenseData, out byte[] appNameBytes, out byte[] appNameSignature, out byte[] pbkSignature, out byte[] progCertBytes, out byte[] pubCertBytes)
		{
			bool ret = false;
			byte[] data;
			// Nulling first means any false return before allocation leaves every output null.
			appNameBytes = appNameSignature = pbkSignature = progCertBytes = pubCertBytes = null;

			try
			{
                data = Convert.FromBase64String(licenseData);
			}
			catch
			{
                data = null;
			}

			// runtimeDataLen + 12 makes 20 bytes the shortest blob that is accepted.
			if (data != null && data.Length > runtimeDataLen + 12)
            {
				// Each offset is (high << 8) + low, e.g. bytes 0x01 and 0x2C give 300, so no
				// section can start beyond 65535.
				int nPosAppNameSignature = (data[0] << 8) + data[1];
				int nPosPbkSignature = (data[2] << 8) + data[3];
				int nPosProgCert = (data[4] << 8) + data[5];
				int nPosPubCert = (data[6] << 8) + data[7];

				//add an empty tail (5 bytes).
                if (nPosAppNameSignature < nPosPbkSignature &&
					nPosPbkSignature < nPosProgCert &&
					nPosProgCert < nPosPubCert &&
					nPosPubCert < data.Length - 5)
				{
					// A first offset below 8 gives a negative array size, which throws; the catch
					// turns that into a false return.
					try
					{
						appNameBytes = new byte[nPosAppNameSignature - runtimeDataLen];
						appNameSignature = new byte[nPosPbkSignature - nPosAppNameSignature];
						pbkSignature = new byte[nPosProgCert - nPosPbkSignature];
						progCertBytes = new byte[nPosPubCert - nPosProgCert];
						pubCertBytes = new byte[data.Length - nPosPubCert];

						Array.Copy(data, runtimeDataLen, appNameBytes, 0, appNameBytes.Length);
						Array.Copy(data, nPosAppNameSignature, appNameSignature, 0, appNameSignature.Length);
						Array.Copy(data, nPosPbkSignature, pbkSignature, 0, pbkSignature.Length);
						Array.Copy(data, nPosProgCert, progCertBytes, 0, progCertBytes.Length);
						Array.Copy(data, nPosPubCert, pubCertBytes, 0, pubCertBytes.Length);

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
		/// Accepts a certificate only if it is self-signed, i.e. its subject and issuer compare
		/// equal ordinally. Before matching, the subject loses its first six characters, the length
		/// of the prefix literal. It then passes if it starts, case-insensitively, with any
		/// comma-separated entry, or if its serial number equals the literal below. A subject
		/// shorter than six characters makes Substring throw, and VerifyCertLicense catches that.
		/// </summary>
		private static bool validProductLicense(X509Certificate2 cert, string validCodes)
		{
			string subject = cert.Subject;
			if (String.CompareOrdinal(subject, cert.Issuer) == 0)
			{
				// The caller's validCodes are appended after the built-in entries, so they extend
				// the list rather than replace it.
				var validClientNames = ("Xuni Internal Developer,0FFFFFFF,0EEEEEEE,"+ validCodes).Split(',');
				subject = subject.Substring("CN=GC-".Length);

				foreach (string vName in validClientNames)
				{
					if (subject.StartsWith(vName, StringComparison.OrdinalIgnoreCase))
					{
						return true;
					}
				}

				if (cert.SerialNumber == "0EEEEEEE")
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// The input is already split into fields. Every field except index 1 is decrypted here;
		/// the key at index 1 is left as is because ValidateRunTimeKey decrypts it itself.
		/// </summary>
		public static int VerifyLegacyStandardLicense(string appName, Assembly asm, string[] licenseContent, out int daysRemaining)
		{
			string[] licenseData = licenseContent.Select((l, i) => (i == 1) ? l : C1.Util.Licensing.ProductLicense.Decrypt(l)).ToArray();
			return VerifyStandardLicenseCore(appName, asm, licenseData, out daysRemaining);
		}

		/// <summary>
		/// The whole string is decrypted once and split on commas; the second field is still an
		/// encrypted key that ValidateRunTimeKey decrypts again.
		/// </summary>
		public static int VerifyStandardLicense(string appName, Assembly asm, string licenseData, out int daysRemaining)
		{
			string[] licenseContent = C1.Util.Licensing.ProductLicense.Decrypt(licenseData).Split(',');
			return VerifyStandardLicenseCore(appName, asm, licenseContent, out daysRemaining);
		}

		/// <summary>
		/// Expects exactly three fields: registered assembly name, runtime key and application-name
		/// prefix. Any other count returns Unknown (0) with daysRemaining -1. The assembly name is
		/// trimmed with TrimEnd on the characters '.', 'j' and 'a', so any trailing run of those
		/// characters is removed, e.g. "Foo.ja" becomes "Foo".
		/// </summary>
		private static int VerifyStandardLicenseCore(string appName, Assembly asm, string[] licenseContent, out int daysRemaining)
		{
			LicenseStatus status = LicenseStatus.Unknown;
			daysRemaining = -1;

			//Verify current dll
			string dllName = asm.GetName().Name.TrimEnd(".ja".ToCharArray());

			if (licenseContent.Length == 3)
			{
				string registeredDll = licenseContent[0];

				if (dllName == registeredDll)
				{
					//Verify app name
					string registeredAppName = licenseContent[2];
					// A null appName or a failure inside key validation is swallowed here, leaving
					// the status Unknown.
					try
					{
						if (appName.StartsWith(registeredAppName, StringComparison.OrdinalIgnoreCase))
						{
							//Verify key
							var asmVersion = asm.GetName().Version.ToString();
							// ValidateRunTimeKey also sets daysRemaining, overwriting the -1 set
							// above.
							status = StandardLicenseProcessor.ValidateRunTimeKey(licenseContent[1], asmVersion, out daysRemaining);
						}
					}
					catch (Exception)
					{
					}
				}
			}

			return (int)status;
		}

		/// <summary>
		/// Runs checks in order and returns InvalidCertificate unless every one passes. First the
		/// blob is unpacked. Then the licensed name must prefix appName, and the public
		/// certificate's key must verify the signature over the name bytes. Next come the date
		/// checks, then the program certificate must verify the public certificate, and last the
		/// issuer and thumbprint must match. A matching serial number selects the evaluation branch
		/// instead of the full-license branch.
		/// </summary>
		public static int VerifyCertLicense(string appName, string licenseData, string validCodes, out int daysRemaining)
		{
			int retVal = (int)LicenseStatus.InvalidCertificate;
			bool isDevLicense = false;
			daysRemaining = -1;

            byte[] appNameBytes, appNameSignature, pbkSignature, progCertBytes, pubCertBytes;
			if (UnpackRuntimeLicense(licenseData, out appNameBytes, out appNameSignature,
				out pbkSignature, out progCertBytes, out pubCertBytes))
            {

                //Verify whether the license is assigned to the current application
                try
                {
	                // The licensed name is compared case-insensitively as a prefix, so any appName
	                // that begins with it passes.
	                if (appName.StartsWith(GetEncodedString(appNameBytes), StringComparison.OrdinalIgnoreCase))
	                {
		                //Verify whether the product license certificate was signed with the vendor key
		                X509Certificate2 progCert = new X509Certificate2(pubCertBytes);
		                // The signature is checked over the raw stored name bytes, not over the
		                // decoded and re-encoded string.
		                if (VerifySigner(progCert, appNameBytes, appNameSignature))
		                {
			                //Verify whether the certificate is expired
			                DateTime expired = DateTime.Parse(progCert.GetExpirationDateString());
			                // GetExpirationDateString returns local time as text; parsing it and
			                // converting it to UTC gives the date the later comparisons use.
			                expired = expired.ToUniversalTime();

			                DateTime now = DateTime.Today;

			                // Evaluation certificates compare today's date with the certificate's
			                // validity window, allowing one day of slack at each end. Outside that
			                // window the method returns ExpiredEval at once.
			                if (progCert.SerialNumber == "0FFFFFFF")
			                {
				                isDevLicense = true;

				                DateTime start = DateTime.Parse(progCert.GetEffectiveDateString());
				                start = start.ToUniversalTime();

				                if (now > expired.AddDays(+1) || now < start.AddDays(-1))
				                {
					                retVal = (int)LicenseStatus.ExpiredEval;
					                return retVal;
				                }
			                }
			                else
			                {
				                //Check validity of product license
				                if (!validProductLicense(progCert, validCodes))
				                {
					                // Full-license certificates must pass validProductLicense
					                // before any date is examined.
					                return (int)LicenseStatus.InvalidCertificate;
				                }

				                //Verify whether the certificate is in one year
				                int version = typeof(LicenseHandler).GetTypeInfo().Assembly.GetName().Version.Build;
				                // This assembly's build number is read as year * 10 + period, and
				                // each period is four months. Example: build 20232 gives year
				                // 2023, period 2 and month 8, so the reference date becomes
				                // 2023-08-31. Period 1 gives April 30 and period 3 gives December
				                // 31. Period 0 gives month 0, which makes DateTime throw and ends
				                // in InvalidCertificate.
				                int year = version / 10;
				                int month = version - 10 * year;
				                month *= 4;
				                // Full licenses are measured against the build's reference date,
				                // not against the clock.
				                now = new DateTime(year, month, month == 4 ? 30 : 31);

				                // A certificate that expired before the previous period's end
				                // returns ExpiredFull. Otherwise it is treated as expiring on the
				                // reference date, giving 0 days remaining. Example: with reference
				                // 2023-08-31 the previous end is 2023-04-30; an expiry of
				                // 2023-06-15 still passes, while 2023-03-01 fails.
				                if (now > expired.AddDays(+1))
				                {
					                DateTime monthBegin;
					                if (month == 4)
					                {
						                monthBegin = new DateTime(year - 1, 12, 31);
					                }
					                else
					                {
						                monthBegin = new DateTime(year, month - 4, month == 8 ? 30 : 31);
					                }
					                if (expired < monthBegin)
					                {
						                return (int)LicenseStatus.ExpiredFull;
					                }
					                else
					                {
						                expired = now;
					                }
				                }
			                }

			                // Counts whole days only, dropping any partial day, and clamps the
			                // result at zero. The value is set even if the later certificate
			                // checks fail.
			                daysRemaining = expired.Subtract(now).Days;
			                if (daysRemaining < 0)
			                {
				                daysRemaining = 0;
			                }

			                // The second stage uses the program certificate's key to verify
			                // pbkSignature over the raw public-certificate bytes, chaining the two
			                // certificates.
			                progCert = new X509Certificate2(progCertBytes);
			                if (VerifySigner(progCert, pubCertBytes, pbkSignature))
			                {
				                // Each entry is a subject fragment and a thumbprint separated by a
				                // comma.
				                string[] trustedCerts = { "CN=VelteNor,9F12AAE32130A4FBCA4250EC0346471C5DAF5FC9", "CN=GrapeCity,8D67D6615C6DB192851E7370BF3562F945D2C704" };

				                // Unless the issuer contains the fixed CN fragment, rightVerified
				                // stays false and the result is InvalidCertificate.
				                bool leftVerified = (progCert.Issuer.IndexOf("CN=Verisign", StringComparison.OrdinalIgnoreCase) > -1);
				                bool rightVerified = false;
				                if (leftVerified)
				                {
					                bool isOSX = false;
					                // On macOS the subject-fragment test is skipped and only the
					                // thumbprint must match. GetCertHashString gives hex text, and
					                // it is compared ordinally, so case matters.
					                isOSX = RuntimeInformation.IsOSPlatform(OSPlatform.OSX);

					                rightVerified = false;
					                foreach (string cert in trustedCerts)
					                {
						                var certNV = cert.Split(',');
						                rightVerified = ((isOSX || progCert.Subject.IndexOf(certNV[0], StringComparison.OrdinalIgnoreCase) > -1)
							                && String.CompareOrdinal(progCert.GetCertHashString(), certNV[1]) == 0);

						                if (rightVerified) break;
					                }
				                }

				                // When both checks pass, the evaluation branch yields EvalValid
				                // and the full branch yields FullValid.
				                retVal = leftVerified && rightVerified ? (isDevLicense ? (int)LicenseStatus.EvalValid : (int)LicenseStatus.FullValid) : (int)LicenseStatus.InvalidCertificate;
			                }
		                }
	                }
                }
                catch
                {
	                // Any failure, such as a malformed certificate, an unparseable date, an
	                // invalid reference date or a missing key, ends as InvalidCertificate.
	                retVal = (int)LicenseStatus.InvalidCertificate;
                }
            }

			return retVal;
		}
		#endregion

		#region
		/// <summary>
		/// The public methods return these values cast to int, Unknown = 0 through EvalValid = 5,
		/// so reordering them changes what callers receive.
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
		#endregion
	}

	internal class StandardLicenseProcessor
	{
		/// <summary>
		/// Length of an evaluation period in days.
		/// </summary>
		private const int EVAL_DURATION = 30;

		/// <summary>
		/// The decrypted key must split on tabs into exactly three fields. A two-character first
		/// field is a product key: items[1] is checked against assemblyVersion, and a valid key
		/// always reports 365 days. "EVAL" means items[1] holds DateTime.ToBinary data; the days
		/// elapsed are subtracted from 30. Example: 12 days elapsed gives 18, and 31 gives -1,
		/// which returns ExpiredEval without clamping. Every other shape returns Unknown.
		/// </summary>
		internal static LicenseHandler.LicenseStatus ValidateRunTimeKey(string key, string assemblyVersion, out int daysRemaining)
		{
			daysRemaining = -1;
			var serialKey = C1.Util.Licensing.ProductLicense.Decrypt(key);
			if (serialKey != null)
			{
				var items = serialKey.Split('\t');
				if (items.Length == 3)
				{
					if (items[0].Length == 2)
					{
						// Product license key
						var pl = new C1.Util.Licensing.ProductLicense()
						{
							Key = items[1]
						};

						pl.CheckExpirationDate(assemblyVersion);
						if (pl.IsExpired)
						{
							return LicenseHandler.LicenseStatus.ExpiredFull;
						}
						daysRemaining = 365;
						return LicenseHandler.LicenseStatus.FullValid;
					}
					else if (items[0] == "EVAL")
					{
						// Evaluation key
						var tickStr = items[1];
						long nTick = 0;
						if (Int64.TryParse(tickStr, out nTick))
						{
							DateTime timeNow = DateTime.UtcNow;
							TimeSpan diff = timeNow.Subtract(DateTime.FromBinary(nTick));
							// Duration makes the difference absolute, so a start stamp in the
							// future also counts down.
							int days = diff.Duration().Days;
							daysRemaining = EVAL_DURATION - days;

							if (daysRemaining < 0)
							{
								return LicenseHandler.LicenseStatus.ExpiredEval;
							}
							return LicenseHandler.LicenseStatus.EvalValid;
						}
					}
				}
			}

			return LicenseHandler.LicenseStatus.Unknown;
		}
	}
}
