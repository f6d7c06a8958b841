/*
 * Holds a license key, the licensed type and a LicenseState, and derives a usage limit and a
 * remaining count from that state. Remaining is computed on its first read, and setting it to zero
 * or less marks the license expired.
 */
using System;

internal class ProductLicense2 : System.ComponentModel.License
{
	internal const int DefaultDays = 30;

	private string key;

	private LicenseState state;

	private Type licensedType;

	private bool isValidated;

	private bool isRevoked;

	public override void Dispose()
	{
	}

	public override string LicenseKey
	{
		get
		{
			return this.Key;
		}
	}

	internal string Key
	{
		get
		{
			return this.key;
		}
		set
		{
			this.key = value;
		}
	}

	internal int Limit = int.MaxValue;

	/// <summary>
	/// int.MinValue means "not yet computed"; the Remaining getter replaces it on first read.
	/// </summary>
	private int remaining = int.MinValue;

	internal ProductLicense2(Type licensedType, LicenseState state)
	{
		this.LicensedType = licensedType;
		this.State = state;
	}

	internal LicenseState State
	{
		get
		{
			return this.state;
		}
		set
		{
			this.state = value;
		}
	}

	internal Type LicensedType
	{
		get
		{
			return this.licensedType;
		}
		set
		{
			this.licensedType = value;
		}
	}

	internal int EffectiveLimit
	{
		get
		{
			// A valid license reports -1; any other state reports Limit.
			if (this.State != LicenseState.Valid)
			{
				return this.Limit;
			}
			return -1;
		}
	}

	internal bool IsValidated
	{
		get
		{
			return this.isValidated;
		}
		set
		{
			this.isValidated = value;
		}
	}

	internal bool IsValid
	{
		get
		{
			return this.State == LicenseState.Valid;
		}
	}

	internal bool IsExpired
	{
		get
		{
			return this.State == LicenseState.Expired;
		}
	}

	internal bool IsRevoked
	{
		get
		{
			return this.isRevoked;
		}
		set
		{
			this.isRevoked = value;
		}
	}

	internal int Remaining
	{
		get
		{
			if (this.remaining == -2147483648)
			{
				// For example, a valid license gives 30 - (-1) = 31, while another state with the
				// default Limit gives 30 - int.MaxValue, a large negative number.
				this.remaining = 30 - this.EffectiveLimit;
			}
			return this.remaining;
		}
		set
		{
			this.remaining = value;
			if (this.remaining <= 0)
			{
				// Zero is stored as -1, so an expired count is always negative.
				if (this.remaining == 0)
				{
					this.remaining = -1;
				}
				this.State = LicenseState.Expired;
			}
		}
	}
}
