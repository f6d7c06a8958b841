using System;
using System.ComponentModel;

/// <summary>
/// Holds the state of a license and exposes its key as public.
/// </summary>
internal class LicenseInfo : License
{
	#region ** constants

	internal const int TrialDays = 30;

	#endregion

	#region ** fields

	private string _licenseKey;
	private LicenseLevel _licType;
	// type which the license is attached to
	private Type _type;
	private bool _maxElab;
	private bool _runTimeWarns;

	#endregion

	#region ** implementation

	public override void Dispose()
	{
		// nothing
	}
	public override string LicenseKey
	{
		get
		{
			return Key;
		}
	}

	/// <summary>
	/// The constructor never sets this, so LicenseKey stays null until Key is assigned.
	/// </summary>
	internal string Key
	{
		get { return _licenseKey; }
		set { _licenseKey = value; }
	}

	internal int Limit = Int32.MaxValue;

	/// <summary>
	/// Int32.MinValue marks the value as not yet known; the getter fills it in once.
	/// </summary>
	private int _daysLeft = Int32.MinValue;  //like NaN for clarity

	internal LicenseInfo(Type type, LicenseLevel ty)
	{
		this._type = type;
		this._licType = ty;
	}
	internal LicenseLevel Level
	{
		get { return _licType; }
		set { _licType = value; }
	}
	internal Type TargetType
	{
		get { return _type; }
		set { _type = value; }
	}

	/// <summary>
	/// Gets the limit.
	/// </summary>
	/// <value>
	/// The value of <see cref="Limit"/>, or -1 when the license is fully licensed.
	/// </value>
	internal int EffectiveLimit
	{
		get
		{
			if (this.Level != LicenseLevel.Licensed)
				return this.Limit;
			else
				return -1;
		}
	}

	/// <summary>
	/// Gets or sets a flag stored with this license.
	/// </summary>
	internal bool Flagged
	{
		get { return this._maxElab; }
		set { this._maxElab = value; }
	}

	/// <summary>
	/// Gets a value indicating whether this instance is fully licensed.
	/// </summary>
	/// <value>
	/// <c>True</c> if this instance is fully licensed, else false.
	/// </value>
	internal bool IsLicensed
	{
		get
		{
			return (this.Level == LicenseLevel.Licensed);
		}
	}

	/// <summary>
	/// Gets a value indicating whether this instance is trial expired.
	/// </summary>
	/// <value>
	/// <c>True</c> if this instance is trial expired, else false.
	/// </value>
	internal bool IsExpired
	{
		get
		{
			return (this.Level == LicenseLevel.TrialExpired);
		}
	}

	/// <summary>
	/// Gets or sets a flag stored with this license.
	/// </summary>
	internal bool Suppressed
	{
		get { return _runTimeWarns; }
		set { _runTimeWarns = value; }
	}

	/// <summary>
	/// Read/Write. Gets and sets the days left for the license.
	/// </summary>
	/// <remarks>When not set, the value is computed from <see cref="EffectiveLimit"/>.
	/// Assigning a value of zero or less marks the license as an expired trial.</remarks>
	internal int RemainingDays
	{
		get
		{
            if (this._daysLeft == Int32.MinValue)
            {
                // Computed once, then stored. A Licensed level has EffectiveLimit -1, giving 30 -
                // (-1) = 31; any other level with the default Limit gives 30 - 2147483647 =
                // -2147483617.
                this._daysLeft = 30 - EffectiveLimit;
            }

			return this._daysLeft;
		}
		set
		{
			this._daysLeft = value;

			// <= 0 means the trial has expired.
			if (this._daysLeft <= 0)
			{
				// a value of zero is stored as -1
				if (this._daysLeft == 0)
				{
					// Stored as -1 so the getter never returns 0; every expired value reads as
					// negative.
					this._daysLeft = -1;
				}

				this.Level = LicenseLevel.TrialExpired;

			}
		}
	}
	#endregion
}
