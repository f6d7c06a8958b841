/*
 * Holds a license's key, kind, target type and limit, and works out the days left on first read;
 * setting the days left to zero or below switches the kind to B.
 */
using System;
using System.ComponentModel;

internal class RuntimeLicense : License
{
	internal const int TrialDays = 30;

	public override void Dispose()
	{
	}

	public override string LicenseKey
	{
		get
		{
			return Key;
		}
	}

	internal string Key { get; set; }

	internal int Limit = int.MaxValue;

	/// <summary>
	/// int.MinValue marks the days left as not yet computed, and the getter replaces it on first
	/// read.
	/// </summary>
	private int daysLeft = int.MinValue;

	internal RuntimeLicense(Type targetType, LicenseKind kind)
	{
		TargetType = targetType;
		Kind = kind;
	}

	internal LicenseKind Kind { get; set; }

	internal Type TargetType { get; set; }

	internal int EffectiveLimit
	{
		get
		{
			if (Kind != default(LicenseKind))
			{
				return Limit;
			}
			return -1;
		}
	}

	internal bool IsActivated { get; set; }

	internal bool IsKindA
	{
		get
		{
			return Kind == LicenseKind.A;
		}
	}

	internal bool IsKindB
	{
		get
		{
			return Kind == LicenseKind.B;
		}
	}

	internal bool IsSealed { get; set; }

	internal int DaysLeft
	{
		get
		{
			if (daysLeft == int.MinValue)
			{
				// With the default kind, EffectiveLimit is -1, so this gives 30 - (-1) = 31.
				daysLeft = TrialDays - EffectiveLimit;
			}
			return daysLeft;
		}
		set
		{
			daysLeft = value;
			if (daysLeft <= 0)
			{
				// A stored zero becomes -1, so setting 0 reads back as -1.
				if (daysLeft == 0)
				{
					daysLeft = -1;
				}
				Kind = LicenseKind.B;
			}
		}
	}
}
