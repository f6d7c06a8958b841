/*
 * Holds one validation outcome whose ItemKind decides its state: Default means licensed, Primary
 * means expired, and any other kind means neither.
 */
using System.ComponentModel;

/// <summary>
/// Holds the result of a license validation.
/// </summary>
internal class LicenseInfo : License
{
	internal const int TrialDays = 30;

	private string _key;
	private ItemKind _type;
	private System.Type _targetType;
	private bool _isPaidPlan;
	private bool _isChecked;

	internal int Expiry = int.MaxValue;
	private int _daysRemaining = int.MinValue;

	internal LicenseInfo(System.Type targetType, ItemKind type)
	{
		TargetType = targetType;
		Type = type;
	}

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

	internal string Key
	{
		get
		{
			return _key;
		}
		set
		{
			_key = value;
		}
	}

	internal ItemKind Type
	{
		get
		{
			return _type;
		}
		set
		{
			_type = value;
		}
	}

	internal System.Type TargetType
	{
		get
		{
			return _targetType;
		}
		set
		{
			_targetType = value;
		}
	}

	/// <summary>
	/// Default results report -1; other results report Expiry, which stays int.MaxValue unless
	/// assigned.
	/// </summary>
	internal int Limit
	{
		get
		{
			if (Type != ItemKind.Default)
				return Expiry;
			return -1;
		}
	}

	internal bool IsPaidPlan
	{
		get
		{
			return _isPaidPlan;
		}
		set
		{
			_isPaidPlan = value;
		}
	}

	internal bool IsLicensed
	{
		get
		{
			return Type == ItemKind.Default;
		}
	}

	internal bool IsExpired
	{
		get
		{
			return Type == ItemKind.Primary;
		}
	}

	internal bool IsChecked
	{
		get
		{
			return _isChecked;
		}
		set
		{
			_isChecked = value;
		}
	}

	internal int DaysRemaining
	{
		get
		{
			// Computed once on first read; for a licensed result this is 30 - (-1) = 31 days.
			if (_daysRemaining == int.MinValue)
				_daysRemaining = TrialDays - Limit;
			return _daysRemaining;
		}
		set
		{
			_daysRemaining = value;
			// Zero is stored as -1, and any non-positive value marks the result expired, which
			// also clears IsLicensed; positive values leave the kind unchanged.
			if (_daysRemaining <= 0)
			{
				if (_daysRemaining == 0)
					_daysRemaining = -1;
				Type = ItemKind.Primary;
			}
		}
	}
}
