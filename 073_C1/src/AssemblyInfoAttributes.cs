/*
 * Defines four single-use, non-inherited assembly attributes that keep the values given to their
 * constructors and expose them through read-only internal properties. The build-date attribute
 * parses a fixed-position date string. The product-id attribute splits a list of ids and flags
 * which of three constant ids it contains. The other two attributes hold plain strings, plus one
 * flag.
 */
using System;
using System.Globalization;

/// <summary>
/// Holds the build date of the assembly, given as "MM/dd/yyyy".
/// </summary>
[AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
internal class BuildDateAttribute : Attribute
{
	private DateTime buildDate;

	public BuildDateAttribute(string date)
	{
		// Reads fixed positions: characters 6-9 are the year, 0-1 the month and 3-4 the day.
		// Separators are never checked. A string shorter than ten characters makes Substring
		// throw, and non-digits make int.Parse throw.
		buildDate = new DateTime(
			int.Parse(date.Substring(6, 4), CultureInfo.InvariantCulture),
			int.Parse(date.Substring(0, 2), CultureInfo.InvariantCulture),
			int.Parse(date.Substring(3, 2), CultureInfo.InvariantCulture));
	}

	internal DateTime BuildDate
	{
		get { return buildDate; }
	}
}

/// <summary>
/// Holds the product ids of the assembly.
/// </summary>
[AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
internal class ProductIdAttribute : Attribute
{
	private const string DesignerGuid = "21B11D57-9478-420e-A2B2-4C6AAEF98E46";
	private const string RuntimeGuid = "08F7D405-7096-4b5f-A288-F749B8C83E6A";
	private const string LicenseGuid = "5C114645-719C-4545-891F-1DE9152952A4";

	private string[] guids;
	internal bool hasDesignerGuid;
	internal bool hasRuntimeGuid;
	internal bool hasLicenseGuid;

	internal static bool IsKnownGuid(string guid)
	{
		// Equals is ordinal and case-sensitive, so an id in a different letter case does not
		// match.
		return guid != null && (guid.Equals(DesignerGuid) || guid.Equals(RuntimeGuid) || guid.Equals(LicenseGuid));
	}

	internal bool HasKnownGuid()
	{
		// Needs a non-null ids argument in the constructor; otherwise guids stays null and this
		// loop throws.
		foreach (string guid in guids)
		{
			if (IsKnownGuid(guid))
				return true;
		}
		return false;
	}

	public ProductIdAttribute(string ids)
	{
		if (ids != null)
		{
			// Adjacent separators produce empty entries, so "A, B" yields "A", "", "B". Empty
			// entries match no constant, and a repeated id only sets its flag again.
			guids = ids.Split(new char[] { ',', ' ', ';' });
			foreach (string guid in guids)
			{
				if (guid.Equals(DesignerGuid))
					hasDesignerGuid = true;
				else if (guid.Equals(RuntimeGuid))
					hasRuntimeGuid = true;
				else if (guid.Equals(LicenseGuid))
					hasLicenseGuid = true;
			}
		}
	}

	internal string FirstGuid
	{
		get
		{
			if (guids == null)
				return null;
			// Split always returns at least one element, so index 0 exists whenever guids is
			// non-null. For an empty ids string it is "".
			return guids[0];
		}
	}

	internal string[] CloneGuids
	{
		// Changes made to the returned shallow copy do not reach the stored array. The getter
		// throws when guids is null.
		get { return (string[])guids.Clone(); }
	}
}

/// <summary>
/// Holds three product description values.
/// </summary>
[AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
internal class ProductInfoAttribute : Attribute
{
	private string primary;
	private string secondary;
	private string tertiary;

	public ProductInfoAttribute(string primaryValue, string secondaryValue, string tertiaryValue)
	{
		// Null arguments become "", so none of the three getters ever returns null.
		primary = primaryValue != null ? primaryValue : "";
		secondary = secondaryValue != null ? secondaryValue : "";
		tertiary = tertiaryValue != null ? tertiaryValue : "";
	}

	internal string PrimaryValue
	{
		get { return primary; }
	}

	internal string SecondaryValue
	{
		get { return secondary; }
	}

	internal string TertiaryValue
	{
		get { return tertiary; }
	}
}

/// <summary>
/// Holds licensing information of the assembly.
/// </summary>
[AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
internal class LicenseInfoAttribute : Attribute
{
	private string keyName;
	private string keyValue;
	private bool enabled;

	public LicenseInfoAttribute(string name, string value)
	{
		keyName = name;
		keyValue = value;
	}

	/// <summary>
	/// The two-argument constructor leaves enabled at its default of false.
	/// </summary>
	public LicenseInfoAttribute(string name, string value, bool isEnabled) : this(name, value)
	{
		enabled = isEnabled;
	}

	internal string KeyName
	{
		get { return keyName; }
	}

	internal string KeyValue
	{
		get { return keyValue; }
	}

	internal bool IsEnabled
	{
		get { return enabled; }
	}
}
