/*
 * Holds licensing state for one target type as a License subclass: a mode set at construction, a
 * key, activation and block flags, and a trial countdown. RemainingTrialDays is computed from Days
 * on first read and cached, and setting it to zero or below switches State to LicenseMode.b, which
 * IsExpired reports.
 */
using System;
using System.ComponentModel;

internal class ComponentLicense : License
{
	public override void Dispose()
	{
	}

	public override string LicenseKey
	{
		get { return this.Key; }
	}

	internal const int TrialDays = 30;

	private string key;
	internal bool IsActivated
	 {
		get { return isActivated; }
		set { isActivated = value; }
	}

	private LicenseMode state;
	internal LicenseMode State
	{
		get { return state; }
		set { state = value; }
	}

	private Type targetType;
	internal Type TargetType
	{
		get { return targetType; }
		set { targetType = value; }
	}

	private bool isActivated;
	internal bool IsTrial
	{
		get { return this.State == LicenseMode.a; }
	}

	private bool isBlocked;
	internal bool IsBlocked
	{
		get
		{
			return isBlocked;
		}
		set
		{
			isBlocked = value;
		}
	}

	/// <summary>
	/// int.MinValue marks the value as not yet computed.
	/// </summary>
	private int remainingTrialDays = int.MinValue;

	internal int Days
	{
		get
		{
			// For the zero LicenseMode value Days is -1, so RemainingTrialDays first reads as 30 -
			// (-1) = 31.
			if (this.State != 0)
			{
				return this.LicensedDays;
			}
			else
			{
				return -1;
			}
		}
	}

	internal ComponentLicense(Type a, LicenseMode b)
	{
		this.TargetType = a;
		this.State = b;
	}

	internal int RemainingTrialDays
	{
		get
		{
			if (this.remainingTrialDays == int.MinValue)
			{
				// With LicensedDays left at int.MaxValue this gives 30 - 2147483647 = -2147483617,
				// which still fits in an int.
				this.remainingTrialDays = TrialDays - this.Days;
			}
			return this.remainingTrialDays;
		}
		set
		{
			this.remainingTrialDays = value;
			if (this.remainingTrialDays <= 0)
			{
				// A set of 0 is stored and read back as -1.
				if (this.remainingTrialDays == 0)
					this.remainingTrialDays = -1;
				this.State = LicenseMode.b;
			}
		}
	}

	internal bool IsExpired
	{
		get { return this.State == LicenseMode.b; }
	}

	internal string Key
	{
		get { return key; }
		set { key = value; }
	}

	internal int LicensedDays = int.MaxValue;
}
