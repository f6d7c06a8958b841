/*
 * Defines the product editions, each with a display name, short code and product Guid, plus a
 * version for the editions that check release compatibility. Every static constructor writes the
 * shared CryptoHelper.RegionCode, so the value in effect is the one set by whichever edition type
 * was initialized last.
 */
using System;

internal class ProEdition : ProductDefinition
{
	private const int SupportedReleases = 2;

	public override string DisplayName => "VelteNor";

	public override string ShortCode => "C1P";

	public override Guid ProductGuid => new Guid("b8c6f289-cd2b-42cf-b097-fa28f24d7674");

	public override Version ProductVersion => new Version(2026, 1, 0, 0);

	static ProEdition()
	{
		CryptoHelper.RegionCode = "1F";
	}

	/// <summary>
	/// A null release is always accepted. Otherwise the release's major * 2 + minor plus
	/// SupportedReleases must reach the same value for ProductVersion: 2026.1 gives 4053, so 2025.1
	/// (4051 + 2) passes and 2025.0 (4050 + 2) fails.
	/// </summary>
	public override bool IsCompatible(ProductRelease release)
	{
		if (release == null)
		{
			return true;
		}
		int num = release.Version.Major * 2 + release.Version.Minor;
		int num2 = ProductVersion.Major * 2 + ProductVersion.Minor;
		return num + SupportedReleases >= num2;
	}
}
internal class StudioEdition : ProductDefinition
{
	public override string DisplayName => "VelteNor";

	public override string ShortCode => "C1S";

	public override Guid ProductGuid => new Guid("26d69fd8-8a6f-409b-9594-7c2016d61e5b");

	/// <summary>
	/// With no version, this edition keeps ProductDefinition's IsCompatible instead of the version
	/// window used by the Pro editions.
	/// </summary>
	public override Version ProductVersion => null;

	static StudioEdition()
	{
		CryptoHelper.RegionCode = "1F";
	}
}
internal class ProJapaneseEdition : ProductDefinition
{
	private const int SupportedReleases = 2;

	public override string DisplayName => "VelteNor JA";

	public override string ShortCode => "C1PJ";

	public override Guid ProductGuid => new Guid("606e52c8-cdcc-4bf3-ae9d-e1f064cc862d");

	public override Version ProductVersion => new Version(2026, 1, 0, 0);

	static ProJapaneseEdition()
	{
		CryptoHelper.RegionCode = "1F";
	}

	public override bool IsCompatible(ProductRelease release)
	{
		if (release == null)
		{
			return true;
		}
		int num = release.Version.Major * 2 + release.Version.Minor;
		int num2 = ProductVersion.Major * 2 + ProductVersion.Minor;
		return num + SupportedReleases >= num2;
	}
}
internal class StudioJapaneseEdition : ProductDefinition
{
	public override string DisplayName => "VelteNor JA";

	public override string ShortCode => "C1SJ";

	public override Guid ProductGuid => new Guid("13eb1bac-2c68-48fb-9c1a-e13527a5c9bd");

	public override Version ProductVersion => null;

	static StudioJapaneseEdition()
	{
		CryptoHelper.RegionCode = "1F";
	}
}
internal class ChineseEdition : ProductDefinition
{
	private const int SupportedReleases = 2;

	public override string DisplayName => "VelteNor 中文版";

	public override string ShortCode => "C1Z";

	public override Guid ProductGuid => new Guid("5576cb53-54b4-4451-8d67-abdd540d75bb");

	public override Version ProductVersion => new Version(2026, 1, 0, 0);

	static ChineseEdition()
	{
		CryptoHelper.RegionCode = "UU";
	}

	public override bool IsCompatible(ProductRelease release)
	{
		if (release == null)
		{
			return true;
		}
		// Anything the base rule accepts passes first; otherwise the same major * 2 + minor window
		// as the other versioned editions applies.
		if (base.IsCompatible(release))
		{
			return true;
		}
		int num = release.Version.Major * 2 + release.Version.Minor;
		int num2 = ProductVersion.Major * 2 + ProductVersion.Minor;
		return num + SupportedReleases >= num2;
	}
}
