/*
 * Validates a license file for one product and turns it into a LicenseFile. Read takes the header
 * line and hands the rest of the stream to ReadFormatL2. That method checks the signed license
 * line through ParseLicenseLine and prepares the user's key. ValidateKeys then tries the remaining
 * lines as encrypted key entries, each bound to a slot derived from the environment and license
 * kind, and to a month. DecodeExpiration checks both and yields the expiry, while Parse runs the
 * same checks on a license line and token supplied directly.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Text;

internal class LicenseFile
{
	private string format;

	private Guid productId;

	private string productCode;

	private Version version;

	private string customerName;

	private string customerEmail;

	private LicenseState state;

	private Guid licenseId;

	private LicenseKind licenseKind;

	private string keyPrefix;

	private int revision;

	private string filePath;

	private string token;

	/// <summary>
	/// Splits a packed key number into a slot (the value modulo 100) and a year-month (the value
	/// divided by 100), in both CollectKeys and DecodeExpiration.
	/// </summary>
	private static int KeyModulus => 100;

	public string Format
	{
		get
		{
			return format;
		}
		set
		{
			format = value;
		}
	}

	public Guid ProductId
	{
		get
		{
			return productId;
		}
		set
		{
			productId = value;
		}
	}

	public string ProductCode
	{
		get
		{
			return productCode;
		}
		set
		{
			productCode = value;
		}
	}

	public Version Version
	{
		get
		{
			return version;
		}
		set
		{
			version = value;
		}
	}

	public string CustomerName
	{
		get
		{
			return customerName;
		}
		set
		{
			customerName = value;
		}
	}

	public string CustomerEmail
	{
		get
		{
			return customerEmail;
		}
		set
		{
			customerEmail = value;
		}
	}

	public LicenseState State
	{
		get
		{
			return state;
		}
		set
		{
			state = value;
		}
	}

	public Guid LicenseId
	{
		get
		{
			return licenseId;
		}
		set
		{
			licenseId = value;
		}
	}

	public LicenseKind LicenseKind
	{
		get
		{
			return licenseKind;
		}
		set
		{
			licenseKind = value;
		}
	}

	public string KeyPrefix
	{
		get
		{
			return keyPrefix;
		}
		set
		{
			keyPrefix = value;
		}
	}

	public int Revision
	{
		get
		{
			return revision;
		}
		set
		{
			revision = value;
		}
	}

	public string FilePath
	{
		get
		{
			return filePath;
		}
		set
		{
			filePath = value;
		}
	}

	public string Token
	{
		get
		{
			return token;
		}
		set
		{
			token = value;
		}
	}

	/// <summary>
	/// Returns Valid with license set only when the header, license line, product code, key and a
	/// matching key entry all pass; on other results license may be null or partly filled.
	/// Exceptions thrown while reading the body, such as malformed fields in ParseLicenseLine,
	/// become ReadError.
	/// </summary>
	internal static LicenseResult Read(StreamReader reader, string productCode, string key, int keyCode, LicenseEnvironment environment, out LicenseFile license)
	{
		license = null;
		LicenseResult result;
		string fileFormat;
		result = ReadHeader(reader, productCode, out fileFormat);
		if (result != LicenseResult.Valid)
		{
			return result;
		}
		try
		{
			LicenseResult formatResult;
			// ReadHeader has already upper-cased the format, so "l2" in a file is accepted as
			// well.
			if (fileFormat == "L2")
			{
				formatResult = ReadFormatL2(reader, productCode, key, keyCode, environment, out license);
			}
			else
			{
				formatResult = LicenseResult.InvalidFormat;
			}
			return formatResult;
		}
		catch
		{
			return LicenseResult.ReadError;
		}
	}

	/// <summary>
	/// Expects a first line of exactly two non-empty parts split on ':', the format and a product
	/// code; a missing line or a third part gives InvalidFormat. Both codes are normalized with the
	/// same options and then compared ordinally, so case still matters here, unlike in
	/// ProductCodeMatches.
	/// </summary>
	private static LicenseResult ReadHeader(StreamReader reader, string productCode, out string fileFormat)
	{
		fileFormat = "";
		string[] parts = reader.ReadLine()?.Split(new char[1] { ':' });
		if (parts == null || parts.Length != 2)
		{
			return LicenseResult.InvalidFormat;
		}
		fileFormat = parts[0];
		string headerCode = parts[1];
		if (string.IsNullOrEmpty(fileFormat) || string.IsNullOrEmpty(headerCode))
		{
			return LicenseResult.InvalidFormat;
		}
		fileFormat = fileFormat.ToUpperInvariant();
		TextNormalizer.Normalize(ref productCode, trimWhiteSpace: true, stripDashes: true, "");
		TextNormalizer.Normalize(ref headerCode, trimWhiteSpace: true, stripDashes: true, "");
		if (string.CompareOrdinal(productCode, headerCode) != 0)
		{
			return LicenseResult.WrongProduct;
		}
		return LicenseResult.Valid;
	}

	private static LicenseResult ReadFormatL2(StreamReader reader, string productCode, string key, int keyCode, LicenseEnvironment environment, out LicenseFile license)
	{
		// The second line is the signed license line; everything after it is read lazily as key
		// entries.
		string line = reader.ReadLine();
		if (string.IsNullOrEmpty(line))
		{
			license = null;
			return LicenseResult.InvalidFormat;
		}
		LicenseResult result = ParseLicenseLine(line, out license);
		if (result != LicenseResult.Valid || license == null)
		{
			return result;
		}
		if (!ProductCodeMatches(license.ProductCode, productCode))
		{
			return LicenseResult.WrongProduct;
		}
		// The user key must begin with the prefix stored in the license; only the 16 characters
		// after it are kept.
		if (!TryExtractKey(license.KeyPrefix, ref key))
		{
			return LicenseResult.InvalidKey;
		}
		try
		{
			// A negative keyCode leaves the extracted key unchanged; otherwise its bits are mixed
			// with the code by MaskKeyCode.
			if (keyCode >= 0)
			{
				key = ProductKeys.MaskKeyCode(key, keyCode);
			}
		}
		catch
		{
			return LicenseResult.InvalidKey;
		}
		result = ValidateKeys(ReadLines(reader), key, license, environment);
		if (result != LicenseResult.Valid)
		{
			return result;
		}
		return LicenseResult.Valid;
	}

	/// <summary>
	/// Yields lines lazily until end of stream, so CollectKeys reads only as far as it needs before
	/// it stops.
	/// </summary>
	private static IEnumerable<string> ReadLines(StreamReader source)
	{
		string line;
		while ((line = source.ReadLine()) != null)
		{
			yield return line;
		}
	}

	/// <summary>
	/// Both codes go through TextNormalizer and are compared ignoring case; a false result from
	/// either normalization call counts as a mismatch.
	/// </summary>
	private static bool ProductCodeMatches(string licenseCode, string productCode)
	{
		return TextNormalizer.Normalize(ref licenseCode, trimWhiteSpace: true, stripDashes: true, "")
			&& TextNormalizer.Normalize(ref productCode, trimWhiteSpace: true, stripDashes: true, "")
			&& string.Compare(licenseCode, productCode, StringComparison.OrdinalIgnoreCase) == 0;
	}

	private static bool TryExtractKey(string prefix, ref string key)
	{
		key = ProductKeys.ExtractSuffix(prefix, key);
		return !string.IsNullOrEmpty(key);
	}

	/// <summary>
	/// Expects three parts after splitting on both ':' and ';'. The first is not inspected, the
	/// second is the payload and the third its signature, both decoded by ByteCodec, and the
	/// signature is checked before the payload is read. The payload is UTF-8 text of nine
	/// comma-separated fields: license id, key prefix, product code, product id (ids in Guid "N"
	/// form), kind number, trial flag, packed version or "U", then encoded name and email.
	/// Unparseable ids or numbers throw.
	/// </summary>
	private static LicenseResult ParseLicenseLine(string line, out LicenseFile license)
	{
		license = null;
		if (string.IsNullOrEmpty(line))
		{
			return LicenseResult.InvalidFormat;
		}
		string[] parts = line.Split(new char[2] { ':', ';' });
		if (parts.Length != 3)
		{
			return LicenseResult.InvalidFormat;
		}
		byte[] data = ByteCodec.Decode(parts[1]);
		byte[] signature = ByteCodec.Decode(parts[2]);
		if (!CryptoHelper.VerifySignature(data, signature))
		{
			return LicenseResult.BadSignature;
		}
		string[] fields = Encoding.UTF8.GetString(data).Split(new char[1] { ',' });
		if (fields.Length != 9)
		{
			return LicenseResult.InvalidFormat;
		}
		Guid id = Guid.ParseExact(fields[0], "N");
		string prefix = fields[1];
		string code = fields[2];
		Guid product = Guid.ParseExact(fields[3], "N");
		LicenseKind kind = (LicenseKind)int.Parse(fields[4], NumberStyles.Integer, CultureInfo.InvariantCulture);
		// Any value other than "T", in any case, marks a non-trial license.
		bool isTrial = string.Compare("T", fields[5], StringComparison.OrdinalIgnoreCase) == 0;
		Version productVersion = null;
		// Each 16-bit quarter of the number, high to low, is one version part; for example
		// 562954248388608, which is 2 shifted left by 48 plus 1 shifted left by 32, gives 2.1.0.0.
		if (string.Compare("U", fields[6], StringComparison.OrdinalIgnoreCase) != 0)
		{
			ulong packedVersion = ulong.Parse(fields[6], NumberStyles.Integer, CultureInfo.InvariantCulture);
			productVersion = new Version((int)(packedVersion >> 48) & 0xFFFF, (int)(packedVersion >> 32) & 0xFFFF, (int)(packedVersion >> 16) & 0xFFFF, (int)(packedVersion & 0xFFFF));
		}
		string name = DecodeField(fields[7]);
		string email = DecodeField(fields[8]);
		// State starts with no enforcement and the current UTC time in the position that
		// ValidateKeys or Parse later replaces with the decoded expiration; FilePath holds the
		// license line itself.
		license = new LicenseFile
		{
			FilePath = line,
			Format = "L2",
			LicenseId = id,
			KeyPrefix = prefix,
			ProductCode = code,
			ProductId = product,
			LicenseKind = kind,
			Version = productVersion,
			CustomerName = name,
			CustomerEmail = email,
			State = new LicenseState(isTrial, enforcePercent: false, enforceExpiration: false, expired: false, DateTimeOffset.UtcNow, null)
		};
		return LicenseResult.Valid;
	}

	private static string DecodeField(string value)
	{
		return CryptoHelper.DecodeString(value);
	}

	/// <summary>
	/// CollectKeys keeps only entries for this slot that are not dated after the current month.
	/// They are tried from last to first, and the first that decrypts and passes DecodeExpiration
	/// wins. Decryption uses the product code, the prepared key and the license id, with 1000 and
	/// SHA-256 as further arguments. On success Revision gets the slot and Token the decrypted
	/// text. No candidates gives NoKeys; candidates that all fail give InvalidKey.
	/// </summary>
	private static LicenseResult ValidateKeys(IEnumerable<string> lines, string key, LicenseFile license, LicenseEnvironment environment)
	{
		LicenseKind kind = license.LicenseKind;
		int modulus = KeyModulus;
		int slot = KeyCalculator.ComputeSlot(KeyCalculator.FromEnvironment(environment), kind);
		List<string> keys = CollectKeys(lines, modulus, slot);
		if (keys.Count == 0)
		{
			return LicenseResult.NoKeys;
		}
		int index = keys.Count - 1;
		while (index >= 0)
		{
			string encodedKey = keys[index];
			string decoded = string.Empty;
			DateTimeOffset? expiration = null;
			try
			{
				decoded = CryptoHelper.DecryptToken(ByteCodec.Decode(encodedKey), license.ProductCode, key, license.LicenseId, 1000, HashAlgorithmName.SHA256);
				expiration = DecodeExpiration(decoded, license.LicenseId, modulus, slot);
			}
			catch
			{
			}
			if (expiration.HasValue)
			{
				// Year 9999 marks a key with no expiry and is stored as a null expiration.
				if (expiration.Value.Year == 9999)
				{
					expiration = null;
				}
				LicenseState current = license.State;
				license.Revision = slot;
				license.State = new LicenseState(current.IsTrial, current.EnforcePercent, current.EnforceExpiration, current.Expired, expiration, current.UsagePercent);
				license.Token = decoded;
				return LicenseResult.Valid;
			}
			index--;
		}
		return LicenseResult.InvalidKey;
	}

	/// <summary>
	/// The decoded token must be longer than 20 bytes: bytes 0 to 15 are the license Guid, bytes 16
	/// to 19 a 32-bit number, and the rest a signature over those first 20 bytes. The number is
	/// (year * 100 + month) * modulus + slot, so with modulus 100 and slot 7, year Y and month M
	/// are stored as Y * 10000 + M * 100 + 7. The result is midnight on the first day of that
	/// month. A month outside 1 to 12 or any other exception gives null.
	/// </summary>
	private static DateTimeOffset? DecodeExpiration(string encoded, Guid licenseId, int modulus, int slot)
	{
		DateTimeOffset? result;
		try
		{
			byte[] bytes = CryptoHelper.DecodeToken(encoded);
			if (bytes.Length <= 20)
			{
				result = null;
			}
			else if (!CryptoHelper.VerifySignature(Slice(bytes, 0, 20), Slice(bytes, 20, bytes.Length - 20)))
			{
				result = null;
			}
			else
			{
				if (new Guid(Slice(bytes, 0, 16)) != licenseId)
				{
					return null;
				}
				int num = BitConverter.ToInt32(bytes, 16);
				if (num % modulus != slot)
				{
					return null;
				}
				num /= modulus;
				int year = num / 100;
				int month = num % 100;
				result = CultureInfo.InvariantCulture.Calendar.ToDateTime(year, month, 1, 0, 0, 0, 0);
			}
		}
		catch
		{
			result = null;
		}
		return result;
	}

	/// <summary>
	/// Copies count bytes from offset, shortening count when it would run past the end of source.
	/// </summary>
	private static byte[] Slice(byte[] source, int offset, int count)
	{
		if (offset + count > source.Length)
		{
			count = source.Length - offset;
		}
		byte[] array = new byte[count];
		Array.Copy(source, offset, array, 0, count);
		return array;
	}

	/// <summary>
	/// Each line must be "number:key". The number modulo modulus must equal the slot for the key to
	/// be kept, and the quotient is a year * 100 + month value. Reading stops at the first
	/// malformed line or the first entry dated after the current local month, so later entries are
	/// seen only if months ascend. In month 5 of year Y the limit is Y * 100 + 5, and a quotient of
	/// Y * 100 + 6 ends the scan.
	/// </summary>
	private static List<string> CollectKeys(IEnumerable<string> lines, int modulus, int slot)
	{
		DateTime now = DateTime.Now;
		int year = CultureInfo.InvariantCulture.Calendar.GetYear(now);
		int month = CultureInfo.InvariantCulture.Calendar.GetMonth(now);
		int currentMonth = year * 100 + month;
		List<string> keys = new List<string>();
		foreach (string item in lines)
		{
			if (item == null)
			{
				break;
			}
			string[] array = item.Split(new char[1] { ':' });
			if (array.Length != 2)
			{
				break;
			}
			int result;
			if (!int.TryParse(array[0], out result))
			{
				break;
			}
			if (result / modulus > currentMonth)
			{
				break;
			}
			if (result % modulus == slot)
			{
				keys.Add(array[1]);
			}
		}
		return keys;
	}

	/// <summary>
	/// Validates a license line with one encoded token instead of a file. The slot comes from the
	/// product Guid and identity rather than the environment. DecodeExpiration reads the token
	/// directly, without a decryption step, and Token is left unset. A failing token gives
	/// KeyRejected, and exceptions from malformed fields are not caught here.
	/// </summary>
	internal static LicenseResult Parse(string fileFormat, string licenseLine, string encodedToken, Guid product, string identity, out LicenseFile license)
	{
		if (string.Compare(fileFormat, "L2", StringComparison.OrdinalIgnoreCase) != 0)
		{
			license = null;
			return LicenseResult.InvalidFormat;
		}
		LicenseResult result = ParseLicenseLine(licenseLine, out license);
		if (result != LicenseResult.Valid || license == null)
		{
			return result;
		}
		LicenseKind kind = license.LicenseKind;
		int modulus = KeyModulus;
		int slot = KeyCalculator.ComputeSlot(KeyCalculator.FromIdentity(product, identity), kind);
		DateTimeOffset? expiration = DecodeExpiration(encodedToken, license.LicenseId, modulus, slot);
		if (expiration.HasValue)
		{
			if (expiration.Value.Year == 9999)
			{
				expiration = null;
			}
			LicenseState current = license.State;
			license.Revision = slot;
			license.State = new LicenseState(current.IsTrial, current.EnforcePercent, current.EnforceExpiration, current.Expired, expiration, current.UsagePercent);
			return LicenseResult.Valid;
		}
		return LicenseResult.KeyRejected;
	}
}
